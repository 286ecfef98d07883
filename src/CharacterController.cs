/*
 * Controls the player character's animator flags and forwards animation events to the
 * AudioManager. Die is the one method here that removes a life and ends the game. It does nothing
 * while death is disabled or GameManager reports no game in progress.
 */
using UnityEngine;
using System.Collections;

public class CharacterController : MonoBehaviour
{
	public Animator animator;
	public Collider2D racketCollider;
	private bool isDisabled;

	void Awake()
	{
		Messenger.AddListener("reset character animation", ResetAnimation);
	}

	public void Stroke()
	{
		animator.SetTrigger("Stroke");
	}

	public void Revive()
	{
		animator.SetBool("Dead", false);
		animator.SetBool("Idle", true);
	}

	public void Die()
	{
		if (isDisabled)
		{
			return;
		}

		if (!GameManager.instance.isPlaying)
		{
			return;
		}

		animator.SetBool("Idle", false);
		animator.SetBool("Dead", true);
		LivesManager.instance.RemoveLife();

		GameManager.instance.EndGame(false, false);

	}

	public void Win()
	{
		animator.SetBool("Celebrate", true);
	}

	public void StopCelebration()
	{
		animator.SetBool("Celebrate", false);
	}

	public void DebugDisableDeath(bool _isDisabled)
	{
		isDisabled = _isDisabled;
	}

	public void SwingSound()
	{
		AudioManager.instance.SwingSound();
	}

	public void DeathSound()
	{
		AudioManager.instance.StopMusic();
		AudioManager.instance.PlayerDeathSound();
	}

	public void SetBounciness(float value)
	{
		racketCollider.sharedMaterial.bounciness = value;
	}


	public void AfterDeath()
	{
		AudioManager.instance.PlayMenuMusic();
	}


	private void ResetAnimation()
	{
		animator.SetBool("Intro", true);
		StartCoroutine("ResetDead");
	}

	/// <summary>
	/// Waits one frame after Intro is set before clearing Dead and Intro, so the animator sees
	/// Intro for at least one frame.
	/// </summary>
	IEnumerator ResetDead()
	{
		yield return false;
		animator.SetBool("Dead", false);
		animator.SetBool("Intro", false);
	}
}
