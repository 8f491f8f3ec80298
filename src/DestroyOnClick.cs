/*
 * On click, destroys killMe if one is assigned, otherwise its own object.
 */
using UnityEngine;

public class DestroyOnClick : MonoBehaviour 
{
	public GameObject killMe;

	void OnClick()
	{
		if(killMe == null)
		{
			Destroy(gameObject);
		}
		else
		{
			Destroy(killMe);
		}
	}
}
