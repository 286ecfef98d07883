/*
 * Hides its own GameObject when the public Disable method is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class EncouragementText : MonoBehaviour {

    public void Disable() {
        gameObject.SetActive(false);
    }
}
