/*
 * Sets the net on fire for three seconds after any collision, restarting the timer on each new
 * hit. The fire object and its sound are switched on and off together through the AudioManager.
 */
using UnityEngine;
using System.Collections;

public class NetColliderBehavior : MonoBehaviour
{
	[SerializeField] private GameObject NetFire;
	private float timer;
	private float netOnFireTime = 3;

	void OnCollisionEnter2D()
	{
		StopCoroutine("FireTimer");
		StartCoroutine("FireTimer");
	}

	IEnumerator FireTimer()
	{
		timer = 0;
		TurnFireOn();
		while (timer < netOnFireTime)
		{
			timer += Time.deltaTime;
			yield return null;
		}
		TurnFireOff();
	}

	public void TurnFireOff()
	{
		AudioManager.instance.NetOnFireSounds(false);
		NetFire.SetActive(false);
	}

	void TurnFireOn()
	{
		AudioManager.instance.NetOnFireSounds(true);
		NetFire.SetActive(true);
	}

}
