/*
 * Deactivates its object duration seconds after each time it is enabled.
 */
using UnityEngine;

public class DeactivateAfterTime : MonoBehaviour {

	public float duration = 1.5f;

	void OnEnable()
	{
		Invoke("Disable", duration);
	}

	void Disable()
	{
		gameObject.SetActive(false);
	}
}
