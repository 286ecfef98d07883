/*
 * The collision handler's body is empty, so hitting this collider triggers nothing here.
 */
using UnityEngine;

public class GoundLeftColliderBehavior : MonoBehaviour
{

	void OnCollisionEnter2D()
	{
	}
}
