using UnityEngine;
using System.Collections;

public class MachineShootingController : MonoBehaviour {
    public Transform origin;
    public Transform target;
    private ShootingPhase[] shootingCycles;

	[SerializeField]
	private Animator animator = null;

    public void StartShooting(ShootingPhase[] _shootingCycles) {
        shootingCycles = _shootingCycles;
		// String-based so StopCoroutine("ShootLoop") can stop it; 0.2 s is the delay before the
		// first phase.
		StartCoroutine("ShootLoop", 0.2f);
    }

    public void StopShooting() {
        StopCoroutine("ShootLoop");
    }

    /// <summary>
    /// Restarts with no delay, so after the last phase the sequence repeats from the first phase
    /// with no end.
    /// </summary>
    private void RestartShooting() {
        StopCoroutine("ShootLoop");
        StartCoroutine("ShootLoop", 0.0f);    
    }

    IEnumerator ShootLoop(float delayTime) {       
		yield return new WaitForSeconds(delayTime);
		for (int cycle = 0; cycle < shootingCycles.Length; cycle++) {
			// A non-positive time in a phase means a random value. It is drawn once per phase and
			// shared by all its shots.
			float timeInTheAir = shootingCycles[cycle].timeInTheAir > 0 ? shootingCycles[cycle].timeInTheAir : Random.Range (0.4f, 1.2f);
			float timeToWait = shootingCycles[cycle].timeToWait > 0 ? shootingCycles[cycle].timeToWait : Random.Range (0.6f, 1.2f);
			for (int shot = 0; shot < shootingCycles[cycle].amountOfShots; shot++) {
				// Each shot runs as its own coroutine, so a new shot can begin while an earlier
				// one is still waiting out its frames.
				StartCoroutine ("Shoot", timeInTheAir);
				yield return new WaitForSeconds (timeToWait);
			}
		}
        RestartShooting();
    }

    IEnumerator Shoot(float timeInTheAir) {
        GameObject ballClone = BallPool.instance.GetAvailableObject();
        ballClone.transform.position = origin.transform.position;
        ballClone.transform.rotation = origin.transform.rotation;

		// display animation
		animator.SetTrigger("Shoot");

		// add delay so that shot will be synchronous with animation
		yield return null;
		// Six yields mean six rendered frames, not a fixed time, so the real delay depends on
		// frame rate.
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;

		ballClone.SetActive (true);
		ballClone.GetComponent<Rigidbody2D> ()
			.AddForce (calculateBestThrowSpeed ((Vector2) origin.position, (Vector2) target.position, timeInTheAir, ballClone.GetComponent<Rigidbody2D>().gravityScale), ForceMode2D.Impulse);
    }

	/// <summary>
	/// Result is a velocity, but it is applied as an impulse, which changes velocity by impulse /
	/// mass. They match only for mass 1.
	/// </summary>
	Vector2 calculateBestThrowSpeed(Vector2 origin, Vector2 target, float timeToTarget, float gravitationalScale = 1) {
    // calculate vectors
        Vector2 toTarget = target - origin;
        Vector2 toTargetXZ = toTarget;
        // Only horizontal distance remains; the normalized direction later restores its sign.
        toTargetXZ.y = 0;

    // calculate xz and y
        float y = toTarget.y;
        float xz = toTargetXZ.magnitude;

    // calculate starting speeds for xz and y. Physics forumulase deltaX = v0 * t + 1/2 * a * t * t
    // where a is "-gravity" but only on the y plane, and a is 0 in xz plane
    // so xz = v0xz * t => v0xz = xz / t
    // and y = v0y * t - 1/2 * gravity * t * t => v0y * t = y + 0.5 * gravity * t * t => v0y = y / t + 0.5 * gravity * t
        Vector2 gravity = Physics.gravity * gravitationalScale;
        float t = timeToTarget;
        float v0y = y / t + 0.5f * gravity.magnitude * t;
        float v0xz = xz / t;

    // create result vector for calculated starting speeds
        Vector2 result = toTargetXZ.normalized;        // get direction of xz but with magnitude 1
        result *= v0xz;                                // set magnitude of xz to v0xz (starting speed in xz plane)
        result.y = v0y;                                // set y to v0y (starting speed of y plane)

        return result;
    }

}

/// <summary>
/// Serializable so phases can be edited in the inspector; zero times mean random values in
/// ShootLoop.
/// </summary>
[System.Serializable]
public class ShootingPhase {
    public float timeInTheAir;
    public float timeToWait;
    public int amountOfShots;

    public ShootingPhase(float _timeInTheAir, float _timeToWait, int _amountOfShots) {
        timeInTheAir = _timeInTheAir;
        timeToWait = _timeToWait;
        amountOfShots = _amountOfShots;
    }
}
