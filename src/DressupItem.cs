/*
 * Shows or hides a dressup item by unlock progress. During dressup, items whose itemIndex exceeds
 * the saved highest unlocked index deactivate, while outside dressup each one gains parented
 * sparkles. The check runs again when the item is enabled and on each PonyTap dressup event.
 */
using UnityEngine;

public class DressupItem : MonoBehaviour {

	public GameObject sparklesPrefab;
	GameObject sparklesPrefabInstance;

	public int itemIndex;
	Transform tr;

	void Start () 
	{
		
	}

	void OnEnable()
	{
		SetActiveState();
		
		PonyTap.onSetDressup += onSetDressup;
	}
	
	void OnDisable()
	{
		PonyTap.onSetDressup -= onSetDressup;
	}
	
	void onSetDressup(bool setDressup)
	{
		SetActiveState();
	}

	void SetActiveState()
	{
		tr = transform;

		if(StateMachine.gameState == StateMachine.GameState.DRESSUP)
		{
			int activeItemIndex = PlayerPrefs.GetInt("highestUnlockedDressupItem", 0);
			
			if(itemIndex > activeItemIndex)
			{
				gameObject.SetActive(false);
			}
		}
		else
		{
			sparklesPrefabInstance = Instantiate(sparklesPrefab, tr.position, Quaternion.identity) as GameObject;
			sparklesPrefabInstance.transform.parent = tr;
		}
	}
}
