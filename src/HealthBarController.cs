/*
 * Holds a 0–100 health value and animates the inner bar's x scale toward it over about one second
 * each time the value is set.
 */
using UnityEngine;
using System.Collections;

public class HealthBarController : MonoBehaviour {
  [SerializeField] Transform healthBarInner;
  int _health;

  public int percentage {
    get {
      return _health;
    }
    set {
      // Clamps first: 130 becomes 100 (scale 1) and -5 becomes 0.
      if (value < 0) {
        value = 0;
      } else if (value >= 100) {
        value = 100;
      }
      StartCoroutine("UpdateHealthBar", value);
      _health = value;
    }
  }

  IEnumerator UpdateHealthBar(int percentage) {
    var timeElapsed = 0f;
    var startScale = healthBarInner.localScale.x;
    while (timeElapsed < 1) {
      timeElapsed += Time.deltaTime;
      // The lerp parameter is elapsed seconds, so the tween lasts one second before snapping to
      // the target.
      healthBarInner.localScale = new Vector3(Mathf.Lerp(startScale, percentage / 100f, timeElapsed), 1, 1);
      yield return null;
    }
    healthBarInner.localScale = new Vector3(percentage/100f, 1, 1);
  }

  public void ActivateHealthBar() {
    gameObject.SetActive(true);
    percentage = 100;
  }

  public void DeactivateHealthBar() {
    gameObject.SetActive(false);
  }
}
