/*
 * Shows short praise banners when points are scored. Awake builds one plain banner and one combo
 * banner from prefabs, caches their Text and Animator, hides them and subscribes to the "points
 * added" message. Each message picks a banner by the point source name, sets its text, recentres
 * it and triggers its "Go" animation. Disabling this component hides both banners.
 */
using UnityEngine;
using UnityEngine.UI;

public class EncouragementController : MonoBehaviour {
    [SerializeField]
    private GameObject prefab = null;
    private GameObject obj;
    private Text text;
    private Animator animator;

    [SerializeField]
    private GameObject comboPrefab = null;
    private GameObject comboObj;
    private Animator comboAnimator;
    private Text comboText;

    private readonly string[] texts = new string[] {
        "YES!",
        "NICE",
        "BURN!",
        "HARDER",
    };

	// Use this for initialization
	void Awake () {
        obj = Instantiate(prefab);
        text = obj.transform.FindChild("Text").GetComponent<Text>();
        animator = obj.GetComponent<Animator>();
        // Passing false keeps the prefab's local layout instead of preserving its world position
        // under the new parent.
        obj.transform.SetParent(transform, false);
        obj.SetActive(false);

        comboObj = Instantiate(comboPrefab);
        comboText = comboObj.transform.FindChild("Text").GetComponent<Text>();
        comboAnimator = comboObj.GetComponent<Animator>();
        comboObj.transform.SetParent(transform, false);
        comboObj.SetActive(false);

        Messenger.AddListener<int, string>("points added", OnPointsAdded);
    }

    void OnDisable() {
        obj.SetActive(false);
        comboObj.SetActive(false);
    }

    void OnPointsAdded(int points, string name) {
        // Only these three source names show anything; any other name, such as "racket", is
        // ignored here.
        if (name == "perfect start") {
            comboText.text = "FIRST HIT!";
            comboObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            comboObj.SetActive(true);
            comboAnimator.SetTrigger("Go");
        } else if(name == "combo") {
            comboText.text = "COMBO!";

		
			comboObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            comboObj.SetActive(true);
            comboAnimator.SetTrigger("Go");
        } else if (name == "machine") {
            // The integer overload excludes the upper bound, so the index stays within 0..3.
            text.text = texts[Random.Range(0, texts.Length)];
            obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            obj.SetActive(true);
            animator.SetTrigger("Go");
        }
    }
}
