/*
 * Keeps a growing set of reusable ball objects parented under this object. amountPooled balls are
 * created inactive at start. GetAvailableObject hands out an inactive one or creates another, and
 * a ball returns to the pool by deactivating itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallPool : MonoBehaviour
{
	public static BallPool instance;

	public GameObject prefab;
	public int amountPooled = 5;
	private List<GameObject> pooledObjects;


	void Awake()
	{
		if (!instance)
		{
			instance = this;
			PoolBalls();
		}
	}

	void PoolBalls()
	{
		pooledObjects = new List<GameObject>();
		for (int i = 0; i < amountPooled; i++)
		{
			CreateOneAndAdd();
		}
	}

	public GameObject GetAvailableObject()
	{
		for (int i = 0; i < pooledObjects.Count; i++)
		{
			// Turns physics back on, because Evaporate left the ball kinematic.
			if (!pooledObjects[i].activeInHierarchy)
			{
				pooledObjects[i].GetComponent<Rigidbody2D>().isKinematic = false;
				return pooledObjects[i];
			}
		}

		return CreateOneAndAdd();
	}

	private GameObject CreateOneAndAdd()
	{
		GameObject obj = Instantiate(prefab);
		obj.SetActive(false);
		obj.transform.parent = transform;
		pooledObjects.Add(obj);
		return obj;
	}

	public void EvaporateAllActiveBalls(bool isFirstTry=false)
	{
		for (int i = 0; i < pooledObjects.Count; i++)
		{
			if (pooledObjects[i].activeSelf)
			{
				pooledObjects[i].GetComponent<BallController>().Evaporate();
			}
		}
		// A first-try call schedules a second sweep 0.5 s later, which evaporates any balls that
		// became active in between.
		if (isFirstTry)
		{
			Invoke("CallEvaporateAllActiveBalls", 0.5f);
		}
	}

	private void CallEvaporateAllActiveBalls()
	{ 
		EvaporateAllActiveBalls(false);
	}
}
