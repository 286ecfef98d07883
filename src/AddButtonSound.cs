/*
 * At wake, walks every descendant of this object depth-first and adds a click listener to each
 * Button found, so any click plays AudioManager's button sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddButtonSound : MonoBehaviour {
    
    void Awake() {
        AddSoundToChildrenButtons(transform);
    }

    void AddSoundToChildrenButtons(Transform obj) {
        foreach (Transform t in obj) {
            Button but = t.GetComponent<Button>();
            if(but != null) {
                but.onClick.AddListener(PlaySound);
            }

            AddSoundToChildrenButtons(t);
        }
    }

    void PlaySound() {
        AudioManager.instance.ButtonSound();
    }
}
