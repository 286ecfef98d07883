/*
 * Runs the character store as a looping carousel. Each character prefab is cloned into the
 * gallery, with an extra clone of the last character before the first and an extra clone of the
 * first after the last. Arrow buttons animate the gallery over half a second. When an animation
 * lands on an extra clone, Update jumps instantly to the matching real slot, so scrolling wraps
 * around. The buy button sprite and the click action depend on whether PurchaseManager reports the
 * centered character as bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour {

    public GameObject[] characters;

    [SerializeField]
    private PurchaseManager purchaseManager;
    [SerializeField]
    private Image buyButtonImage;
    [SerializeField]
    private Sprite[] buyButtonSprites;

    [SerializeField]
    private string[] characterProductIds;

    [SerializeField]
    private Transform gallery;
    [SerializeField]
    private float startPosition;
    [SerializeField]
    private float spacing;

    public AnimationCurve animationCurve;

    private float oldPos;
    private float newPos;

    private float lerpBegin;

    /// <summary>
    /// Carousel slot: 1 to characters.Length are real characters, and 0 and characters.Length + 1
    /// are the wrap clones.
    /// </summary>
    private int galleryIndex = 1;
    private bool isAnimating;

    // Use this for initialization
    void Start () {
        Messenger.Broadcast<string>("UI:click", "store");
        Messenger.AddListener<string>("PurchaseManager:product:bought", OnProductBought);
        galleryIndex = 1;
        lerpBegin = 0;
        SetupCarousel();
    }

    // Update is called once per frame
    void Update () {
        // Seconds since the last AnimateToGalleryIndex; the curve is sampled with this value
        // during the first 0.5 seconds.
        float lerpProcess = Time.time - lerpBegin;

        isAnimating = (lerpProcess > 0.5f) ? false : true;

        if (isAnimating) {
            gallery.localPosition = Vector2.left * Mathf.Lerp(oldPos, newPos, animationCurve.Evaluate(lerpProcess));
        } else {
            // For example, with 3 characters, moving right from slot 3 lands on slot 4, a clone of
            // the first character, and the carousel then jumps to slot 1.
            if (galleryIndex == 0) {
                AnimateToGalleryIndex(characters.Length, true);
            } else if (galleryIndex == (characters.Length + 1)) {
                AnimateToGalleryIndex(1, true);
            }
        }

        // Instant moves set oldPos equal to newPos, so they do not block arrow input for the half
        // second.
        if(oldPos == newPos) isAnimating = false;
    }


    private void SetupCarousel() {
        // Slot 0 holds a clone of the last character.
        SetupCharacter((characters.Length - 1), 0);
        for(int i = 0; i < characters.Length; i++) {
            
            SetupCharacter(i, i + 1);

            // Makes the carousel open on the currently selected character.
            if (characters[i].GetComponent<StoreCharacter>().productName == CharacterManager.instance.currentCharacter) {
                galleryIndex = i + 1;
            }

        }

        SetupCharacter(0, (characters.Length + 1));

        AnimateToGalleryIndex(galleryIndex, true);
    }

    private void SetupCharacter(int arrIndex, int galleryPosIndex) {
        GameObject character = Instantiate(characters[arrIndex]);
        character.SetActive(true);
        character.transform.SetParent(gallery);
        character.transform.localScale = Vector3.one;
        // Slot n sits at startPosition + n * spacing. The gallery shifts left by spacing * index,
        // which keeps the selected slot at startPosition.
        character.transform.localPosition = Vector2.right * startPosition + (Vector2.right * galleryPosIndex * spacing);

        character.GetComponent<Button>().onClick.AddListener(SelectCharacterOrBuy);
    }

    private void AnimateToGalleryIndex(int index, bool instantly = false) {
        // oldPos must be computed before galleryIndex changes.
        oldPos = (spacing * galleryIndex);
        newPos = (spacing * index);
        galleryIndex = index;

        if (instantly) {
            oldPos = newPos;
        }

        UpdateBuyButton();

        lerpBegin = Time.time;
    }

    public void OnGalleryArrow(int direction) {
        if (isAnimating) return;
        AnimateToGalleryIndex(galleryIndex + direction);
    }

    private void UpdateBuyButton() {
        int realIndex = GetRealIndex();
        string productName = characters[realIndex].GetComponent<StoreCharacter>().productName;

        if (purchaseManager.HasBoughtItem(productName)) {
            buyButtonImage.sprite = buyButtonSprites[1];
        } else {
            buyButtonImage.sprite = buyButtonSprites[0];
        }
    }

    /// <summary>
    /// Maps slots to array indices; with 3 characters, slot 0 gives 2, slot 4 gives 0 and slot 2
    /// gives 1.
    /// </summary>
    private int GetRealIndex() {
        int realIndex = 0;
        if(galleryIndex < 1) {
            realIndex = characters.Length - 1;
        } else if (galleryIndex > characters.Length) {
            realIndex = 0;
        } else {
            realIndex = galleryIndex - 1;
        }
        return realIndex;
    }

    /// <summary>
    /// Ignored during an animation. An owned character is selected and the store closes; otherwise
    /// a purchase starts.
    /// </summary>
    public void SelectCharacterOrBuy() {
        if (isAnimating) return;

        int realIndex = GetRealIndex();
        StoreCharacter currentCharacter = characters[realIndex].GetComponent<StoreCharacter>();
        string productName = currentCharacter.productName;

        if (purchaseManager.HasBoughtItem(productName)) {
            SelectCharacter(productName);
            gameObject.SetActive(false);
        } else {
            purchaseManager.BuyProduct(productName);
        }
    }

    public void SelectCharacter(string productName) {
        if (purchaseManager.HasBoughtItem(productName)) {
            CharacterManager.instance.LoadCharacterByName(productName);

            Messenger.Broadcast<string>("UI:click", "selectCharacter:" + productName);

            Messenger.Broadcast("reset character animation");
            Debug.Log("BrooadCAST!!!");
        }
    }

    /// <summary>
    /// Listener for the purchase event registered in Start; refreshes the button for the centered
    /// character and loads the bought one.
    /// </summary>
    private void OnProductBought(string productName) {
        Debug.Log("StoreManager: productId: " + productName);
        UpdateBuyButton();
        CharacterManager.instance.LoadCharacterByName(productName);
    }
}
