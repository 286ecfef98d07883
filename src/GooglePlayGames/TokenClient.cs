/*
 * Internal contract for reading the email and access token, requesting an ID token through a
 * callback, and setting a rationale string.
 */
using System;

namespace GooglePlayGames
{
  internal interface TokenClient {
    string GetEmail();

    string GetAccessToken();

    void GetIdToken(string serverClientId, Action<string> idTokenCallback);

    void SetRationale(string rationale);
  }
}
