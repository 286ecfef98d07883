/*
 * Lets its own GameObject be switched off through Disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointIndicatorController : MonoBehaviour {

    public void Disable() {
        gameObject.SetActive(false);
    }
}
