/*
 * Switches the scene's top-level panels between the start, in-game, pause, winning and game-over
 * states, and reports some button clicks. Starting a game needs at least one life from
 * LivesManager. After a lost game, the game-over screen appears after a short delay, compares the
 * score with the stored highscore and then saves the score.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIManager : MonoBehaviour {

    [SerializeField]
    private GameObject StartPanel;
    [SerializeField]
    private GameObject GameOverPanel;
    [SerializeField]
    private GameObject gameOverPanelScore;
    [SerializeField]
    private GameObject InGamePanel;
    [SerializeField]
    private GameObject WinningPanel;
    [SerializeField]
    private GameObject PausePanel;
    [SerializeField]
    private GameObject LivesPanel;
    [SerializeField]
    private Animator gameOverAnimator;

    public static UIManager instance;

    void Awake() {
        instance = this;
    }

    void Start() {
        ShowStartScreen();
    }

    public void ShowStartScreen() {
        InGamePanel.SetActive(false);
        StartPanel.SetActive(true);
        GameOverPanel.SetActive(false);
        WinningPanel.SetActive(false);
    }

    public void StartGame() {
        // With no lives left, only the lives panel opens and the game does not start.
        if (LivesManager.instance.GetLivesLeft() < 1) {
            LivesPanel.SetActive(true);
        } else {
            InGamePanel.SetActive(true);
            StartPanel.SetActive(false);
            GameOverPanel.SetActive(false);

            GameManager.instance.StartGame();
        }
    }

    public void ShowWinPanel() {
        WinningPanel.SetActive(true);
    }

    /// <summary>
    /// reset returns straight to the start screen. A win changes no panels here; ShowWinPanel is
    /// the separate way to show the win panel.
    /// </summary>
    public void GameEnded(bool winning, bool reset = false) {
        if (reset) {
            ShowStartScreen();
            return;
        }
        if (!winning) {
            // Delay of 0.7 seconds before the game-over screen appears.
            Invoke("ShowDelayedGameOverScreen", 0.7f);
        }
    }

    private void ShowDelayedGameOverScreen() {
        InGamePanel.SetActive(false);
        int score = ScoreManager.instance.GetCurrent();
        // Read before the Save below, so the comparison uses the highscore stored before this
        // game; a tie does not count as a new highscore.
        int highscore = HighscoreManager.GetHighscore();
        GameOverPanel.SetActive(true);

        if (score <= highscore) {
            gameOverPanelScore.SetActive(true);
            gameOverPanelScore.GetComponent<Text>().text = string.Format("SCORE: {0}  / HIGH SCORE: {1}", score, highscore);
        } else {
            gameOverAnimator.SetTrigger("BlinkingScore");
            gameOverPanelScore.GetComponent<Text>().text = string.Format("NEW HIGH SCORE: {0}", score);
        }

        ScoreManager.instance.Save();
    }

    public void OpenSettings() {
        Debug.Log("OpenSettings");
    }

    public void Rate() {
        Messenger.Broadcast<string>("UI:click", "rate");
        Application.OpenURL("market://details?id=com.bridevo.hmtt");
    }

    public void OpenHighscore() {
        Debug.Log("OpenHighscore");
    }

    public void RemoveAds() {
        Debug.Log("RemoveAds");
    }

    public void OpenShop() {
        Debug.Log("OpenShop");
    }

    public void OpenPause(bool showPausePanel) {
        // The pause and in-game panels are always set to opposite states.
        PausePanel.SetActive(showPausePanel);
        InGamePanel.SetActive(!showPausePanel);
    }

}
