using UnityEngine;

public class ScaleAfterNoInput : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
}
