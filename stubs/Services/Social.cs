// Stand-in for Unity's social platform (Game Center). There is no Game Center here: the
// leaderboard says so and progress reports fail.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static void ShowLeaderboardUI() { Debug.Log("Social: no Game Center here, no leaderboard to show"); }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
    }
}
