/*
 * Floats a score number for each "points added" message using a pool of eight indicator objects
 * made in Awake. Each message prepares a free indicator and queues it; a coroutine running while
 * enabled releases one queued indicator every 0.3 seconds, so a burst of scores appears staggered
 * rather than all at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class PointSystemIndicator : MonoBehaviour {
    [SerializeField]
    private GameObject indicatiorPrefab = null;
    [SerializeField]
    private Transform indicatorPosition = null;
    [SerializeField]
    private Color machineColor;
    [SerializeField]
    private Color racketColor;
    [SerializeField]
    private Color destroyColor;
    [SerializeField]
    private Color comboColor;

    private Queue<GameObject> queue;
    private List<GameObject> indicators;

    void Awake() {
        indicators = new List<GameObject>();
        queue = new Queue<GameObject>();

        Messenger.AddListener<int, string>("points added", indicateLeft);

        for (int i = 0; i < 8; i++) {
            GameObject obj = Instantiate(indicatiorPrefab);
            obj.transform.SetParent(transform, false);
            obj.SetActive(false);

            indicators.Add(obj);
        }
    }

    void OnEnable() {
        StartCoroutine("ManageQueue");
    }

    GameObject GetAvailable() {
        for (int i = 0; i < indicators.Count; i++) {
            // Queued indicators stay inactive until released, so the queue check keeps one object
            // from being handed out twice.
            if (!indicators[i].activeSelf && !queue.Contains(indicators[i])) {
                return indicators[i];
            }
        }
        // Reached when all eight are showing or waiting; the caller then gets null.
        Debug.LogError("Not enough indicator objects");

        return null;
    }

    void indicateLeft(int points, string name) {
        GameObject obj = GetAvailable();
        Vector2 pos = indicatorPosition.GetComponent<RectTransform>().anchoredPosition;

        // Integer overload: horizontal jitter from -30 to 29 units around the anchor.
        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x + Random.Range(-30, 30), pos.y);
        Text text = obj.transform.FindChild("Text").GetComponent<Text>();
        text.text = points.ToString();

        switch (name) {
            case "machine":
                text.color = machineColor;
                break;
            case "racket":
                text.color = racketColor;
                break;
            case "destroy":
                text.color = destroyColor;
                break;
            case "combo":
                text.color = comboColor;
                break;
            // Other names keep whatever colour the pooled text last had.
            default:
                break;
        }

        queue.Enqueue(obj);
    }

    IEnumerator ManageQueue() {       
        while(true) {
            // Example: three messages in one frame appear about 0.3, 0.6 and 0.9 seconds later.
            yield return new WaitForSeconds(0.3f);
            if (queue.Count > 0) {
                GameObject obj = queue.Dequeue();
                obj.SetActive(true);
                // start animation
                obj.GetComponent<Animator>().SetTrigger("Go");
            }
        }
    }

    /// <summary>
    /// Hides every pooled indicator and stops the release loop; OnEnable restarts it.
    /// </summary>
    void OnDisable() {
        for (int i = 0; i < indicators.Count; i++) {
            indicators[i].SetActive(false);
        }
        StopCoroutine("ManageQueue");

    }
}
