/*
 * Raises its object 5 units after a one-second delay, optionally turning it toward the main camera
 * first. Each frame covers 15% of the remaining distance, so the first step is 0.75 units.
 */
using UnityEngine;

public class LerpUp : MonoBehaviour {

	Transform tr;

	Vector3 desiredPosition;

	public bool faceCamera = true;

	float speed = 0.15f;
	float delay = 1f;

	void Start()
	{
		tr = transform;

		desiredPosition = new Vector3(tr.position.x, tr.position.y+5f, tr.position.z);

		if(faceCamera)
		{
			transform.LookAt(Camera.main.transform);
		}
	}

	void Update()
	{
		if(delay < 0f)
		{
			float x = Mathf.Lerp(tr.position.x, desiredPosition.x, speed);
			float y = Mathf.Lerp(tr.position.y, desiredPosition.y, speed);
			float z = Mathf.Lerp(tr.position.z, desiredPosition.z, speed);

			tr.position = new Vector3(x, y, z);
		}
		else
		{
			delay -= Time.deltaTime;
		}
	}
}
