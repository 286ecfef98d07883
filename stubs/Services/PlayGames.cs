// Stand-in for the Play Games plugin: sign-in makes a local player, scores are kept per board
// (the best one), and a board's leaderboard is printed. The empty types are those the plugin
// files in src/ name.
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        /// <summary>The best score reported to each board.</summary>
        public static readonly Dictionary<string, long> boards = new Dictionary<string, long>();

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!boards.TryGetValue(board, out best) || score > best) boards[board] = score;
            callback(true);
        }

        public void ShowLeaderboardUI(string board)
        {
            long best;
            UnityEngine.Debug.Log(boards.TryGetValue(board, out best)
                ? "Leaderboard " + board + ": local player " + best
                : "Leaderboard " + board + ": no scores");
        }
    }
}

namespace GooglePlayGames.Native.PInvoke { public class PlatformConfiguration { } }
namespace GooglePlayGames.BasicApi { public enum ResponseStatus { Success = 1 } }
namespace GooglePlayGames.BasicApi.Multiplayer { public class Invitation { } public class TurnBasedMatch { } }
namespace GooglePlayGames.BasicApi.Events { public interface IEvent { } }
namespace GooglePlayGames.BasicApi.Nearby { public class EndpointDetails { } }
namespace Com.Google.Android.Gms.Common.Api { public class Status { } }
