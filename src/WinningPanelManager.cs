/*
 * Plays a timed win sequence each time the panel is enabled: YouText after 0.1 seconds, WinText
 * 0.4 seconds later, then NotText 7.5 seconds after that as the win music stops, and the panel
 * hides 3 seconds later.
 */
using UnityEngine;
using System.Collections;

public class WinningPanelManager : MonoBehaviour {

    [SerializeField]
    private GameObject YouText;
    [SerializeField]
    private GameObject WinText;
    [SerializeField]
    private GameObject NotText;

    void OnEnable() {
        StartCoroutine("YouWinAnimation");
    }

    private IEnumerator YouWinAnimation() {
        yield return new WaitForSeconds(0.1f);
        YouText.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        WinText.SetActive(true);
        yield return new WaitForSeconds(7.5f);
        NotText.SetActive(true);
        AudioManager.instance.StopWinMusic();
        yield return new WaitForSeconds(3);
        gameObject.SetActive(false);

        // The text objects are hidden again so the next enable starts from an empty panel.
        YouText.SetActive(false);
        WinText.SetActive(false);
        NotText.SetActive(false);
    }
}
