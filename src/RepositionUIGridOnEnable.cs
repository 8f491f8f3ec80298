/*
 * Each time it is enabled, sets repositionNow on the UIGrid attached to the same object.
 */
using UnityEngine;

public class RepositionUIGridOnEnable : MonoBehaviour 
{
	UIGrid grid;

	void OnEnable()
	{
		grid = GetComponent<UIGrid>();
		grid.repositionNow = true;
	}

}
