/*
 * Animates a store character by switching between its first two sprites every spriteToggleSpeed
 * seconds. productName is the key that the store and the promotions use.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreCharacter : MonoBehaviour {
    [SerializeField]
    private Sprite[] imageSprites;
    [SerializeField]
    private Image currentImage;

    private int currentImageId = 0;

    public string productName;
    public string productId;

    [SerializeField]
    private float spriteToggleSpeed = 0.5f;

    // Use this for initialization
    void Start() {
        currentImageId = 0;
        ToggleImage();
    }

    void ToggleImage() {
        // Because Start sets the index to 0, the first call shows sprite 1; Invoke then repeats
        // the switch indefinitely.
        currentImageId = (currentImageId == 0) ? 1 : 0;

        currentImage.sprite = imageSprites[currentImageId];

        Invoke("ToggleImage", spriteToggleSpeed);
    }

}
