/*
 * Removes a chest reward when it is clicked or touched, ignoring input for the first second while
 * its collider stays off.
 */
using UnityEngine;

public class DestroyChestItemOnTap : MonoBehaviour {

	private int chestMask;
	private float activateColliderAfter = 1f;

	private Vector3 touchPosition;

	void Start()
	{
		collider.enabled = false;
		chestMask = 1 << LayerMask.NameToLayer("Chest");
		
		Invoke("ActivateCollider", activateColliderAfter);
	}

	void Update()
	{
		if(Input.GetMouseButtonUp(0))
		{
			touchPosition = Input.mousePosition;
			HandleTap();
		}
		
		if(Input.touchCount > 0)
		{
			if(Input.touches[0].phase == TouchPhase.Stationary || Input.touches[0].phase == TouchPhase.Ended )
			{
				touchPosition = new Vector3(Input.touches[0].position.x,Input.touches[0].position.y,0);
				HandleTap();
			}
		}

	}
	
	void HandleTap()
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(touchPosition);
		
		// Only hits on the Chest layer count, so this object's collider must sit on that layer for
		// a tap to register.
		if(Physics.Raycast(ray, out hit, 100, chestMask) && hit.collider == collider)
		{
			Destroy(gameObject);
		}
	}

	void ActivateCollider()
	{
		collider.enabled = true;
	}

}
