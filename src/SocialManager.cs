/*
 * Signs in to Google Play Games when the scene starts and submits scores to the leaderboard;
 * sign-in results are only logged.
 */
using UnityEngine;




using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SocialManager : MonoBehaviour {

    // Use this for initialization
    void Start () {
        PlayGamesPlatform.Instance.Authenticate(ProcessAuthentication);
	}


    void ProcessAuthentication(bool success) {
        if(success) {
            Debug.Log("Authenticated!");
        } else {
            Debug.Log("Failed to authenticate");
        }
    }

    private void ProcessLoadedAchievements(UnityEngine.SocialPlatforms.IAchievement[] achievements) {
        if (achievements.Length == 0) {
            Debug.Log("Error: no achievements found");
        } else {
            Debug.Log("Got " + achievements.Length + " achievements");
        }
        // Reports full progress, 100, on "Achievement01" after logging how many achievements were
        // loaded.
        Social.ReportProgress("Achievement01", 100.0f, (bool result) => {
            if (result) {
                Debug.Log("Successfully reported achievement progress");
            } else {
                Debug.Log("Failed to report achievement");
            }
        });
    }

    /// <summary>
    /// Static, so ScoreManager.Save can call it without an instance; the score goes to the
    /// leaderboard_score id.
    /// </summary>
    public static void ReportScore(int score) {
        PlayGamesPlatform.Instance.ReportScore(score, GPGSIds.leaderboard_score, HighScoreCheck);
    }

    private static void HighScoreCheck(bool result) {
        
    }

}
