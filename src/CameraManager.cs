/*
 * Sets the orthographic size for screens within 0.1 of 4:3 or 3:2 (1024x768 gives 1.333); other
 * ratios keep the scene's size.
 */
using UnityEngine;
using System;

public class CameraManager : MonoBehaviour
{
	[SerializeField] private Camera camera;

	void Awake()
	{
		double currentRatio = (double)Screen.width / Screen.height;

		if (Math.Abs(currentRatio - (4.0 / 3.0)) < 0.1)
		{
			camera.orthographicSize = 6.66f;
		}
		else if (Math.Abs(currentRatio - (3.0 / 2.0)) < 0.1)
		{
			camera.orthographicSize = 5.61f;
		}

	}
}
