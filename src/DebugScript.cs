/*
 * When shouldBreak is set, pauses the editor as soon as a Ball-tagged object enters this trigger.
 */
using UnityEngine;

public class DebugScript : MonoBehaviour
{
	[SerializeField] private bool shouldBreak;

	void OnTriggerEnter2D(Collider2D other)
	{
		if (!shouldBreak)
		{
			return;
		}
		if (other.tag == "Ball")
		{
			Debug.Break();
		}
	}
}
