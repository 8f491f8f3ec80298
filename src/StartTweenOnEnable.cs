/*
 * Each time the object is enabled, rewinds its TweenPosition and plays it forward from the start.
 */
using UnityEngine;

public class StartTweenOnEnable : MonoBehaviour 
{	
	void OnEnable()
	{
		GetComponent<TweenPosition>().Reset();
		GetComponent<TweenPosition>().Play(true);
	}
}
