/*
 * Drives one pooled ball. Each physics step it points the ball along its velocity. On collision it
 * decides whether the ball scores a racket hit, disappears at a boundary or evaporates. Every
 * non-racket hit is reported through the "machine hit" message, with whether the machine was
 * struck. OnEnable resets the per-flight flags each time the pool reactivates the ball.
 */
using UnityEngine;
using System.Collections;

public class BallController : MonoBehaviour
{
	[SerializeField] private Animator animator;

	[HideInInspector] public bool hasDamagedMachine;
	[HideInInspector] public bool hasTouchedRacket;

	private Rigidbody2D rb;
	private Transform trans;
	private bool hasTouchedSomething;


	private void Awake()
	{
		trans = transform;
		rb = GetComponent<Rigidbody2D>();
	}

	void OnEnable()
	{
		hasTouchedSomething = false;
		hasTouchedRacket = false;
		hasDamagedMachine = false;
	}

	void FixedUpdate()
	{
		if (hasTouchedSomething)
		{
			return;
		}
		Vector3 tempVel = rb.velocity;
		// A ball at rest keeps its last rotation instead of snapping to angle 0.
		if (tempVel != Vector3.zero)
		{
			
			float angle = Mathf.Atan2(tempVel.y, tempVel.x) * Mathf.Rad2Deg;
			trans.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		}

	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.gameObject.CompareTag("Racket"))
		{
			StartCoroutine("HitRacketWithCheck");
		}
		else if (collision.gameObject.tag == "Boundary")
		{
			gameObject.SetActive(false);
		}
		else if (collision.gameObject.tag != "Machine" || hasTouchedRacket)
		{
			Evaporate();
			hasTouchedSomething = true;
		}

		if (collision.gameObject.CompareTag("Machine"))
		{
			CameraShake.instance.Shake(0.3f);
		}

		if (collision.gameObject.CompareTag("Character"))
		{
			collision.gameObject.GetComponent<CharacterController>().Die();
		}

        if (collision.gameObject.tag == "Machine")
        {
            Messenger.Broadcast<bool>("machine hit", true);
        }
        else if(!collision.gameObject.CompareTag("Racket"))
        {
            Messenger.Broadcast<bool>("machine hit", false);
        }

	}


	/// <summary>
	/// Makes the ball kinematic so physics stops moving it and plays the Hit animation. After 0.35
	/// s it deactivates, which returns it to the pool.
	/// </summary>
	public void Evaporate()
	{
		trans.Rotate(new Vector3(0, 0, 320));
		rb.isKinematic = true;
		animator.SetTrigger("Hit");
		Invoke("turnOff", 0.35f);
	}

	private void turnOff()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Waits one frame so the velocity read is the post-bounce one. Only a ball moving right (x
	/// &gt; 0) scores, and only once per flight.
	/// </summary>
	private IEnumerator HitRacketWithCheck()
	{
		yield return null;
		if (!hasTouchedRacket && rb.velocity.x > 0)
		{
			hasTouchedRacket = true;
			ScoreManager.instance.RacketHit();
			AudioManager.instance.RacketSound();
		}
	}
}
