/*
 * Launches one firework each time its object is enabled: after a random delay of up to 0.3 seconds
 * the held body is released with an upward impulse, Update watches its height, and a little past
 * the peak it freezes, plays a randomly chosen Skull or Guitar animation and switches itself off
 * 1.5 seconds later.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class SingleFireworkController : MonoBehaviour {
    [SerializeField]
    private new Rigidbody2D rigidbody = null;
    [SerializeField]
    private Animator animator = null;

    public Vector2 direction = new Vector2 (0.1f, 1f);
    private float? lastPosition = null;
    private float? explodePoint = null;

    public String animationType;
    private bool hasLaunched = false;
    private readonly string[] animationTypes = { "Skull", "Guitar" };

    void OnEnable () {
        rigidbody.isKinematic = true;
        hasLaunched = false;
        explodePoint = null;
        lastPosition = null;
        Invoke ("LaunchIt", Random.Range (0, 0.3f));
        // Random.value rounded gives index 0 or 1.
        animationType = animationTypes [Mathf.RoundToInt (Random.value)];
    }

    private void LaunchIt () {
        rigidbody.isKinematic = false;
        rigidbody.AddForce (direction * 14, ForceMode2D.Impulse);
        lastPosition = transform.position.y;
        hasLaunched = true;
    }

    void OnDisable () {
        // Clears any trigger still pending before the object is reused.
        animator.ResetTrigger (animationType);
    }

    void Update () {
        if (!hasLaunched) {
            return;
        }

        if (explodePoint != null) {
            if (explodePoint != null && transform.position.y <= explodePoint) {
                Explode ();
            }
            return;
        }

        // Height dropped since last frame, so the peak is passed; explode once 0.2 units lower.
        if (lastPosition != null && transform.position.y < lastPosition) {
            explodePoint = transform.position.y - 0.2f;
            return;
        }

        lastPosition = transform.position.y;
    }

    private void Explode () {
        hasLaunched = false;
        rigidbody.isKinematic = true;
        animator.SetTrigger (animationType);
        Invoke ("TurnOff", 1.5f);
    }

    private void TurnOff () {
        gameObject.SetActive(false);
    }

    public void PlaySound () {
        AudioManager.instance.FireworksSoundSound();
    }
}
