/*
 * Spawns a sparkle effect at this object and parents it here, so the sparkles follow the object
 * and vanish with it.
 */
using UnityEngine;

public class CarrotInChestBehavior : MonoBehaviour 
{
	public GameObject sparklesPrefab;

	GameObject sparklesPrefabInstance;

	Transform tr;
	void Start () 
	{
		tr = transform;
		sparklesPrefabInstance = Instantiate(sparklesPrefab, tr.position, Quaternion.identity) as GameObject;
		sparklesPrefabInstance.transform.parent = tr;
	}
}
