/*
 * Runs the lives panel: while enabled it refreshes its texts every second from LivesManager,
 * showing a wait countdown when no lives remain. Its earn button plays a Unity Ads video that
 * grants lives only once watched to the end, and a screen lock covers the panel between showing
 * the ad and its result callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class LivesPanelManager : MonoBehaviour {
    [SerializeField]
    private Text TimeToNextText = null;
    [SerializeField]
    private Text OrText = null;
    
    [SerializeField]
    private Text EarnButtonText = null;

    [SerializeField]
    private GameObject EarnButton = null;

    [SerializeField]
    private GameObject noAdsMessagePanel = null;

    [SerializeField]
    private GameObject screenLock = null;

    void OnEnable () {
        Messenger.Broadcast ("UI:click", "livesPanel");
		// The two top values count as unlimited lives, so the earn button is hidden.
		if (LivesManager.instance.GetLivesLeft() == int.MaxValue || LivesManager.instance.GetLivesLeft() == int.MaxValue - 1) {
            EarnButton.SetActive (false);
        }
        // First call runs immediately, then once per second until OnDisable cancels it.
        InvokeRepeating ("ShowTimeToLives", 0.0f, 1.0f);
    }

    void OnDisable () {
        CancelInvoke ("ShowTimeToLives");
    }

    void SetTexts () {
		// Three states: unlimited, some lives left, or none left, which adds the "- OR -"
		// separator and relabels the button.
		if (LivesManager.instance.GetLivesLeft() == int.MaxValue || LivesManager.instance.GetLivesLeft() == int.MaxValue - 1) {
            OrText.text = string.Empty;
            EarnButtonText.text = "EARN MORE LIVES";
        } else if (LivesManager.instance.GetLivesLeft() > 0) {
            OrText.text = "\r\nWATCH AN AD TO";
            EarnButtonText.text = "EARN MORE LIVES";
		} else {			
			OrText.text = "- OR -\r\nWATCH AN AD TO";
			EarnButtonText.text = "CONTINUE NOW";
        }
    }

    public void OnEarnButtonClick () {
        var options = new ShowOptions { resultCallback = OnAdFinished };

        Messenger.Broadcast ("UI:click", "watchAd");

        if (Advertisement.IsReady ()) {
            Advertisement.Show (null, options);
            screenLock.SetActive (true);
        } else {
            ShowNoAdsMessage ();
        }
    }

    /// <summary>
    /// Only a finished video earns lives and closes the panel; a skipped one just logs, and a
    /// failed one shows the no-ads panel.
    /// </summary>
    private void OnAdFinished (ShowResult result) {
        screenLock.SetActive (false);
        switch (result) {
            case ShowResult.Finished:
                Debug.Log ("Video completed.");
                LivesManager.instance.EarnLives ();
                gameObject.SetActive (false);
                break;
            case ShowResult.Skipped:
                Debug.LogWarning ("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError ("Video failed to show.");
                ShowNoAdsMessage ();
                break;
        }
    }

    void ShowTimeToLives () {
        SetTexts ();
        string text;
		// The countdown is shown only when zero or fewer lives remain.
		if (LivesManager.instance.GetLivesLeft() > 0) {
            text = string.Empty;
        } else {
            text = string.Format ("WAIT {0}", LivesManager.instance.GetDisplayTimeToLives ());
        }
        TimeToNextText.text = text; 
    }

    private void ShowNoAdsMessage () {
        noAdsMessagePanel.SetActive (true);
    }
}
