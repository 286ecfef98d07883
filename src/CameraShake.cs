/*
 * Shakes the camera by jittering its local position around the position captured in OnEnable. It
 * also briefly dips Time.timeScale for a slow-motion effect. Both run as coroutines started by
 * name, and triggering either again restarts it.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
	public static CameraShake instance;
	public Transform camTransform;
	float shake;
	Vector3 originalPos;

	[SerializeField] float shakeAmount = 0.7f;
	[SerializeField] float decreaseFactor = 1.0f;

	void Awake()
	{
		instance = this;
		if (camTransform == null)
		{
			camTransform = GetComponent(typeof(Transform)) as Transform;
		}
	}

	void OnEnable()
	{
		originalPos = camTransform.localPosition;
	}

	public void Shake(float shakeTime)
	{
		StopCoroutine("ShakeLoop");
		StartCoroutine("ShakeLoop", shakeTime);
	}

	IEnumerator ShakeLoop(float time)
	{
		while (time > 0)
		{
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			// The shake counts down by scaled delta time times decreaseFactor, so a shake lasts
			// longer while time is slowed.
			time -= Time.deltaTime * decreaseFactor;
			yield return null;
		}

		camTransform.localPosition = originalPos;
		yield return null;
	}

	public void TimeSlowMo()
	{
		StopCoroutine("SloMo");
		StartCoroutine("SloMo");
	}

	/// <summary>
	/// Eases timeScale from 1 toward 0.2 over 0.1 s of scaled time. It then eases back as time
	/// counts down, and ends at exactly 1.
	/// </summary>
	IEnumerator SloMo()
	{
		float lerpTime = 0.2f;
		float time = 0;

		while (time < lerpTime / 2f)
		{
			Time.timeScale = Mathf.SmoothStep(1, 0.2f, time * (1 / (lerpTime / 2f)));
			time += Time.deltaTime;
			yield return null;
		}
		while (time > 0)
		{
			Time.timeScale = Mathf.SmoothStep(1, 0.2f, time * (1 / (lerpTime / 2f)));
			time -= Time.deltaTime;
			yield return null;
		}
		Time.timeScale = 1;
		yield return null;
	}


}
