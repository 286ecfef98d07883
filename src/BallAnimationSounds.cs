/*
 * Relays an animation event to the shared AudioManager's ball-evaporate sound.
 */
using UnityEngine;

public class BallAnimationSounds : MonoBehaviour {

	public void BallEvaporateSound()
	{
		AudioManager.instance.BallEvaporateSound();
	}
}
