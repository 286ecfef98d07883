/*
 * Keeps the running score and refreshes the on-screen text on each change. It awards machine-hit,
 * combo and first-hit bonuses and announces each award through the "points added" Messenger event.
 * Save passes the final score to local highscore storage, the leaderboard and the "score saved"
 * event.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {
    public static ScoreManager instance;

    [SerializeField]
    private Text scoreText;
    [HideInInspector]
    public int racketHitPoints;
    [HideInInspector]
    public int machineHitPoints;
    [HideInInspector]
    public int machineDestroyPoints;

    [HideInInspector]
    public int comboPoints = 6;
    [HideInInspector]
    public int firstHitPoints = 5;

    /// <summary>
    /// -1 means no machine hit since the last ResetHitCount; 0 means a miss broke the streak.
    /// </summary>
    private int hitsInARow = -1;

    private string textEvent;


    /// <summary>
    /// The setter refreshes scoreText, so every change to the score should go through this
    /// property.
    /// </summary>
    private int score {
        get {
            return _score;
        }

        set {
            _score = value;
            scoreText.text = score.ToString();
        }
    }

    private int _score;

    void Awake() {
        instance = this;
        Messenger.AddListener<bool>("machine hit", OnMachineHit);
    }

    /// <summary>
    /// Trace with the defaults: the first hit after a reset gives the 5-point perfect start and
    /// leaves hitsInARow at 2. The next hit raises it to 3 and adds a combo of 6 * 2 = 12. After a
    /// miss, the next hit reaches 1 and earns plain machine points, and the one after that earns a
    /// 6-point combo.
    /// </summary>
    void OnMachineHit(bool isHit) {
        textEvent = string.Empty;
        if(isHit) {
            if(hitsInARow == -1) {
                textEvent = "perfect start";
                score += firstHitPoints;
                hitsInARow = 1;
            }
            hitsInARow++;
        } else {
            hitsInARow = 0;
        }

        // Combo points replace machine points: MachineHit below runs only when neither bonus
        // applied.
        if(hitsInARow > 1 && textEvent != "perfect start") {
            textEvent = "combo";
            score += comboPoints * (hitsInARow - 1);
        }

        if(isHit) {
            if (textEvent == "combo") {
                Messenger.Broadcast<int, string>("points added", comboPoints * (hitsInARow - 1),  "combo");
            } else if(textEvent == "perfect start") {
                Messenger.Broadcast<int, string>("points added", firstHitPoints, "perfect start");
            } else {
                MachineHit();
            }
        }
    }

    public void Reset() {
        score = 0;
    }

    public void RacketHit() {
        Messenger.Broadcast<int, string>("points added", racketHitPoints, "racket");
        score += racketHitPoints;
    }

    public void MachineHit() {
        Messenger.Broadcast<int, string>("points added", machineHitPoints, "machine");
        score += machineHitPoints;
    }

    public void MachineDestroyed() {
        Messenger.Broadcast<int, string>("points added", machineDestroyPoints, "destroy");
        score += machineDestroyPoints;
     }

    /// <summary>
    /// Called by the game-over screen. PromotionManager checks challenge thresholds when it
    /// receives "score saved".
    /// </summary>
    public void Save() {
        HighscoreManager.SaveScore(score);
        SocialManager.ReportScore(score);
        Messenger.Broadcast<int>("score saved", score);
    }

    public int GetCurrent() {
        return _score;
    }

    public void ResetHitCount() {
        hitsInARow = -1;
    }
}
