/*
 * Keeps the five best scores in PlayerPrefs as one comma-separated string, highest first.
 * SaveScore merges a score in and trims the list, GetHighscore reads its head, and enabling the
 * panel announces a "highscore" UI click and writes the ranked list into the text field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class HighscoreManager : MonoBehaviour {
    [SerializeField]
    private Text HighscoreListText = null;
    [SerializeField]
    private GameObject GameCenterButton = null;
    [SerializeField]
    private GameObject GooglePlayButton = null;

    void OnEnable() {
        Messenger.Broadcast("UI:click", "highscore");
        DisplayList();
        GooglePlayButton.SetActive(true);
	}

    private static List<int> GetHighscoreList () {
        // An unset key reads as an empty string, which yields an empty list instead of parsing a
        // blank entry.
        if (PlayerPrefs.GetString ("Highscores").Length > 0) {
            return PlayerPrefs.GetString ("Highscores").Split (',').Select (s => int.Parse (s)).ToList ();
        }
        return new List<int> ();
    }

    private void DisplayList () {
        string text = string.Empty;
        List<int> scores = GetHighscoreList ();
        scores.OrderByDescending (i => i);

        // Always five lines; ranks without a score stay blank, e.g. two scores give "1. 90", "2.
        // 40", then "3. " to "5. ".
        for (int i = 0; i < 5; i++) {
            text += (i + 1) + ". ";
            if (scores.Count > i) {
                text += scores [i];
            }
            text += "\n";
        }
        HighscoreListText.text = text;
    }

    public static void SaveScore (int score) {
        // Scores below 1 are never stored.
        if (score < 1) {
            return;
        }

        List<int> scores = GetHighscoreList ();
        scores.Add (score);

        // Example: stored 50,40,30,20,10 plus 35 saves 50,40,35,30,20.
        PlayerPrefs.SetString ("Highscores", string.Join (",", scores.OrderByDescending (i => i).Take (5).Select (x => x.ToString ()).ToArray ()));
    }

    public static int GetHighscore () {
        List<int> scores = GetHighscoreList ();

        if (scores.Count > 0) {
            return scores [0];
        }
        return 0;
    }

    #region Authentication

    public void OpenGameCenter () {
		Social.ShowLeaderboardUI ();
    }

    public void OpenGooglePlay () {
        GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI (GPGSIds.leaderboard_score);
    }
    #endregion
}
