/*
 * Loads the scene at build index 1 as soon as it starts.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour {

	void Start()
	{
		Application.LoadLevel(1);
	}
}
