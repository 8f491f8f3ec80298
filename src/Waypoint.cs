/*
 * Draws a yellow wire sphere of radius 1 at the object's position in the editor scene view.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour 
{	
	void OnDrawGizmos() 
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, 1.0f);
	}	
}
