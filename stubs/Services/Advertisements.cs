// Stand-in for the Unity Ads service: an ad "plays" for a few seconds of unscaled time, then its
// result reaches the callback. A test may make it not ready, skipped or failed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public const float AdSeconds = 3;
        public static bool ready = true;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady() { return ready; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Ad playing");
            var answer = result;
            Player.AfterUnscaled(AdSeconds, () =>
            {
                if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(answer);
            });
        }
    }
}
