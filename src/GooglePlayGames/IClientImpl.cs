/*
 * Internal factory contract for a PlatformConfiguration and for a TokenClient, which takes a reset
 * flag.
 */
using GooglePlayGames;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
  internal interface IClientImpl {
    PlatformConfiguration CreatePlatformConfiguration();

    TokenClient CreateTokenClient(bool reset);
  }
}
