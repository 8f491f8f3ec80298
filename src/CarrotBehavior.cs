/*
 * Removes a carrot after 3.8 seconds, leaving a particle effect at its last position.
 */
using UnityEngine;

public class CarrotBehavior : MonoBehaviour {

	public GameObject carrotParticles;

	float lifetime = 3.8f;

	// Use this for initialization
	void Start () 
	{
		Invoke("Die", lifetime);
	}
	
	void Die()
	{
		Instantiate(carrotParticles, transform.position, Quaternion.identity);

		Destroy(gameObject);
	}
	
}
