/*
 * Shows the remaining lives, or an infinity image when the count is int.MaxValue or one less. It
 * reads LivesManager directly on enable, then follows the "LifeManager:lives:change" message.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeIndicatorBehavior : MonoBehaviour {
    [SerializeField]
    private Text lifeText = null;
    [SerializeField]
    private GameObject infinityImage = null;

    void Start() {
        Messenger.AddListener<int>("LifeManager:lives:change", UpdateLifeText);
    }

    void OnEnable() {
        UpdateLifeText(LivesManager.instance.GetLivesLeft());
    }

    private void UpdateLifeText(int lives) {  
		if (lives == int.MaxValue || lives == int.MaxValue - 1) {
            infinityImage.SetActive(true);
            lifeText.text = string.Empty;
        } else {
            lifeText.text = lives.ToString();
            infinityImage.SetActive(false);
        }
    }

}
