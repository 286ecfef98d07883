/*
 * Publishes itself through the static instance field on wake and holds a fixed list of short
 * notification messages.
 */
using UnityEngine;

using UnityEngine.UI;


public class NotificationsManager : MonoBehaviour {
    public static NotificationsManager instance;

    private string[] messages = {
        // basic
        "Smash some balls!",
        "Raise Hellfire!",
        "Burn!",
        "Watches those flames get higher and higher!",
        "Show no mercy!",
        "Tennis hell awaits you...",
        "Lift the gleaming racket!",
    };

    void Awake() {
        // A later-woken copy replaces this reference.
        instance = this;
    }

    public void SetNotifications() {
    }

}
