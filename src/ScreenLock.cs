/*
 * Shows the device's small native activity spinner while this object is enabled and stops it when
 * the object is disabled.
 */
using UnityEngine;

public class ScreenLock : MonoBehaviour {

    // Use this for initialization
    void Awake () {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
    }

    public void OnEnable() {
        gameObject.SetActive(true);
        Handheld.StartActivityIndicator();
    }

    public void OnDisable() {
        Handheld.StopActivityIndicator();
        gameObject.SetActive(false);
    }
}
