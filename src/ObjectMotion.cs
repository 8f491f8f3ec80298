/*
 * Moves the object around a looping list of waypoints at a speed that eases toward desiredSpeed,
 * turning it only about the vertical axis toward the current target. Other components change
 * desiredSpeed at run time, and desiredSpeedInit keeps the inspector value so OnEnable can restore
 * it.
 */
using UnityEngine;

public class ObjectMotion : MonoBehaviour 
{
	public Transform[] waypoints;
	public float rangeThreshold;
	public float desiredSpeed;
	private float speed;
	public float desiredSpeedInit;
	
	private int currentWaypoint;
	
	public float rotSpeed;
	public Vector3 forwardEulerOffset;
	
	private Transform tr;
	private Rigidbody rb;

	void Awake()
	{
		desiredSpeedInit = desiredSpeed;
	}

	void Start () 
	{
		if(rigidbody)
		{
			rb = rigidbody;
		}
		
		tr = transform;
	}
	
	void OnEnable()
	{
		speed = 0;
		desiredSpeed = desiredSpeedInit;
	}
	
	void OnDrawGizmos()
	{
		iTween.DrawLine(waypoints, Color.yellow);
	}
	
	void Update () 
	{
		if(waypoints == null)
			return;
		if(waypoints.Length == 0)
			return;
		
		// Check if we're close enough to target
		if((tr.position - waypoints[currentWaypoint].position).sqrMagnitude < rangeThreshold * rangeThreshold)
		{
			currentWaypoint++;
			// Wraps back to the first waypoint, so the route loops; the index advances at most one
			// step per frame.
			if(currentWaypoint > (waypoints.Length - 1))
				currentWaypoint = 0;
		}
		
		Vector3 toVec = (waypoints[currentWaypoint].position - tr.position);
		Vector3 facingVec = Vector3.zero;
		
		Quaternion destRot = Quaternion.LookRotation(toVec);
		
		// Closes 30% of the remaining gap each frame, so from 0 toward 10 the speed goes 3, 5.1,
		// 6.57.
		speed = Mathf.Lerp(speed, desiredSpeed, 0.3f);
		tr.position += (toVec / toVec.magnitude) * Time.deltaTime * speed;
		
		// Turning waits until speed passes a tenth of the initial speed, so a stopped or slowing
		// object keeps its heading.
		if(speed > desiredSpeedInit * 0.1f)
		{
			facingVec.x = 0.0f + forwardEulerOffset.x;
			// Only the yaw of the look rotation is kept; pitch and roll come solely from
			// forwardEulerOffset.
			facingVec.y = destRot.eulerAngles.y + forwardEulerOffset.y;
			facingVec.z = 0.0f + forwardEulerOffset.z;
			destRot = Quaternion.Euler(facingVec);
			tr.rotation = Quaternion.Slerp(tr.rotation, destRot, Time.deltaTime * rotSpeed);
		}
	}
}
