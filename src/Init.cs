/*
 * Requests a target frame rate of 30 as soon as it awakes.
 */
using UnityEngine;

public class Init : MonoBehaviour {

	void Awake()
	{
		Application.targetFrameRate = 30;
	}
}
