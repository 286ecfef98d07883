/*
 * Offers character-unlock challenges and a cross-promotion panel after lost games. Purchase state
 * for Uzzi and Queen is cached in Awake, and game results arrive through the Messenger events "end
 * game" and "score saved". The active challenge name is kept in PlayerPrefs, so it survives
 * restarts. When a lost game's count equals showNextChallenge, the Uzzi offer appears, or the
 * Queen offer once Uzzi is owned. Accepting an offer stores the challenge; a later saved score
 * that reaches its threshold unlocks the character, shows a success panel and clears the
 * challenge.
 */
using UnityEngine;

public class PromotionManager : MonoBehaviour {

    [SerializeField]
    private PurchaseManager purchaseManager;
    [SerializeField]
    private StoreManager storeManager;
    [SerializeField]
    private GameObject uzziChallengerPanel;
    [SerializeField]
    private GameObject queenChallengerPanel;
    [SerializeField]
    private GameObject uzziSuccessPanel;
    [SerializeField]
    private GameObject queenSuccessPanel;
    [SerializeField]
    private GameObject queenStoreCharacter;
    [SerializeField]
    private GameObject uzziStoreCharacter;
    [SerializeField]
    private GameObject tinyPassengersPromoPanel;
    [SerializeField]
    private Animator animator;

    /// <summary>
    /// Set once in Awake and again by the Finish methods, so an owned character's offer stops
    /// without asking PurchaseManager again.
    /// </summary>
    private bool hasUnlockedUzzi = false;
    private bool hasUnlockedQueen = false;

    /// <summary>
    /// Stored under the PlayerPrefs key "activeChallenge". An empty string means no challenge is
    /// running; the values checked elsewhere are "uzzi" and "queen".
    /// </summary>
    public string activeChallenge {
        get {
            if (!PlayerPrefs.HasKey("activeChallenge")) return string.Empty;
            return PlayerPrefs.GetString("activeChallenge");
        }
        set {
            PlayerPrefs.SetString("activeChallenge", value);
        }
    }

    /// <summary>
    /// Game count at which the next challenge offer appears. It is not persisted, so Start
    /// recomputes it in each session.
    /// </summary>
    private int showNextChallenge = 5;

    void Awake() {
        hasUnlockedUzzi = purchaseManager.HasBoughtItem("Uzzi");
        hasUnlockedQueen = purchaseManager.HasBoughtItem("Queen");

        Messenger.AddListener<bool>("end game", OnGameOver);
        Messenger.AddListener<int>("score saved", OnScoreSaved);
    }

    // Use this for initialization
    void Start () {
        // If the default offer point has already passed and no challenge is running, the offer
        // moves to the next game; for example, gameCount 8 gives showNextChallenge 9.
        if (GameManager.instance.gameCount > showNextChallenge && activeChallenge == string.Empty) {
            showNextChallenge = GameManager.instance.gameCount + 1;
        }
    }

    private void OnGameOver(bool winning) {
        // Promos appear only after lost games.
        if (winning) return;

        int gameCount = GameManager.instance.gameCount;
        // The match is exact, so an offer point that passes on a winning game is not shown again
        // in this session.
        if (gameCount == showNextChallenge) {
            if (!hasUnlockedUzzi) {
                ShowUzziPromo();
            } else {
                // ShowQueenPromo shows nothing once Queen is owned as well.
                ShowQueenPromo();
            }

        } else if (gameCount == 11 || gameCount % 38 == 0) {
            // The cross-promotion panel opens on game 11 and on each multiple of 38, but only when
            // no challenge offer was due on that game.
            OpenTinyPassengersPromoPanel();
        }
    }

    private void OnScoreSaved(int score) {
        Debug.Log("OnScoreSaved score: "+ score + " activeChallenge:" + activeChallenge);
        // The Uzzi challenge needs a saved score of at least 100 and the Queen challenge at least
        // 200. For example, a score of 150 completes uzzi but not queen.
        if(activeChallenge == "uzzi" && score >= 100) {
            FinishUzziChallenge();
        } else if(activeChallenge == "queen" && score >= 200) {
            FinishQueenChallenge();
        }
    }

    private void ShowUzziPromo() {
        if(!hasUnlockedUzzi)
            uzziChallengerPanel.SetActive(true);
    }

    private void ShowQueenPromo() {
        if(!hasUnlockedQueen)
            queenChallengerPanel.SetActive(true);
    }

    public void ActivateQueenChallenge() {
        queenChallengerPanel.SetActive(false);
        activeChallenge = "queen";
    }

    public void ActivateUzziChallenge() {
        uzziChallengerPanel.SetActive(false);
        activeChallenge = "uzzi";
    }

    public void FinishUzziChallenge() {
        UnlockCharacter(uzziStoreCharacter.GetComponent<StoreCharacter>());

        // Schedules the Queen offer two games later; finishing at game 7 makes a loss on game 9
        // show it.
        showNextChallenge = GameManager.instance.gameCount + 2;
        uzziSuccessPanel.SetActive(true);
        animator.SetTrigger("UzziUnlocked");
        activeChallenge = string.Empty;
        hasUnlockedUzzi = true;
    }

    public void FinishQueenChallenge() {
        UnlockCharacter(queenStoreCharacter.GetComponent<StoreCharacter>());

        queenSuccessPanel.SetActive(true);
        animator.SetTrigger("QueenUnlocked");
        activeChallenge = string.Empty;
        hasUnlockedQueen = true;
    }

    /// <summary>
    /// productName is the shared key for loading the character, selecting it in the store and
    /// recording it as bought.
    /// </summary>
    private void UnlockCharacter(StoreCharacter character) {
        CharacterManager.instance.LoadCharacterByName(character.productName);
        storeManager.SelectCharacter(character.productName);
        purchaseManager.SetBoughtItems(character.productName);
    }

    public void ResetCharacterAnimation() {
        Messenger.Broadcast("reset character animation");
    }

    private void OpenTinyPassengersPromoPanel() {
        tinyPassengersPromoPanel.SetActive(true);
    }

    public void OpenTinyPassengersInAppStore() {
        Application.OpenURL("market://details?id=com.bridevo.wheee");
    }

    /// <summary>
    /// Forwards a UI click name to every "UI:click" listener.
    /// </summary>
    public void TrackClick(string name) {
        Messenger.Broadcast<string>("UI:click", name);
    }
}
