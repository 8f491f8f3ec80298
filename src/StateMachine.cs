/*
 * Holds shared game state in statics that other components read: the current mode, the focused
 * pony and the last chest spawn index. It changes mode in response to events from the pony switch
 * button, CameraDrag, PonyTap and ChestTap. Along the way it shows the dressup GUIs and hides or
 * restores the other ponies, and it schedules a new chest six seconds after each chest opens.
 */
using UnityEngine;

public class StateMachine : MonoBehaviour {

	public static int highestUnlockedPonyNum;
	public static int highestUnlockedDressupItem;
	public static int startingDressupItemIndex = 144;

	public GameObject chestPrefab;

	public enum GameState{FOLLOW_PONY, EXPLORE, DRESSUP, NUM_STATES}
	public static GameState gameState;
	
	public GameObject[] ponies;
	public GameObject[] dressupStateGuis;
	public Transform[] ponyStartPoints;
	public Transform[] itemSpawnPoints;
	public GameObject[] dressupItems;
	public GameObject[] dressupItemButtons;
	
	public static GameObject focusPony;

	public static int currentChestIndex;
	
	
	private int focusPonyIndex;

	void OnEnable()
	{
		SwitchFocusPonyButton.onPushedButton += onSwitchFocusPony;
		CameraDrag.onSetExplore += onSetExplore;
		PonyTap.onSetDressup += onSetDressup;
		ChestTap.onChestTap += onChestTap;
	}
	
	void OnDisable()
	{
		SwitchFocusPonyButton.onPushedButton -= onSwitchFocusPony;
		CameraDrag.onSetExplore -= onSetExplore;
		PonyTap.onSetDressup -= onSetDressup;
		ChestTap.onChestTap -= onChestTap;
	}

	void Awake () 
	{
		gameState = GameState.FOLLOW_PONY;
		highestUnlockedPonyNum = 4;
		highestUnlockedDressupItem = PlayerPrefs.GetInt("highestUnlockedDressupItem", startingDressupItemIndex);
		// Writing the value back stores the key even on the first run, so readers that use a
		// different default, such as DressupItem, see the same starting index.
		PlayerPrefs.SetInt("highestUnlockedDressupItem", highestUnlockedDressupItem);
		
		for(int i=0; i<highestUnlockedPonyNum-1; i++)
		{
			ponies[i].transform.position = ponyStartPoints[i].position;		
		}
		
		focusPonyIndex = 0;
		focusPony = ponies[focusPonyIndex];
		
		// dressupItemButtons needs at least as many entries as dressupItems. Each item and its
		// button share index i, which DressupItem compares with the unlocked index.
		for(int i=0; i<dressupItems.Length; i++)
		{
			DressupItem item = dressupItems[i].GetComponent<DressupItem>();
			DressupItem itemButton = dressupItemButtons[i].GetComponent<DressupItem>();
			item.itemIndex = i;
			itemButton.itemIndex = i;
		}
	}

	void Start()
	{
		
	}
	
	void onSwitchFocusPony(bool switchFocusPony)
	{
		if( gameState != GameState.DRESSUP )
		{
			// Cycles through the unlocked ponies: with 4 unlocked, index 3 wraps to 0. During
			// dressup the same pony stays focused, and below the state returns to follow while
			// hidden ponies are shown again.
			focusPonyIndex++;
			if(focusPonyIndex > highestUnlockedPonyNum-1)
			{
				focusPonyIndex = 0;
			}		
			
			focusPony = ponies[focusPonyIndex];
		}
		
		gameState = GameState.FOLLOW_PONY;		
		
		for(int i=0; i<ponies.Length; i++)
		{
			if(!ponies[i].activeInHierarchy)
				ponies[i].SetActive(true);
		}
		
		
	}
	
	void onSetExplore(bool setExplore)
	{
		gameState = GameState.EXPLORE;
	}
	
	void onSetDressup(bool setDressup)
	{
		gameState = GameState.DRESSUP;

		for(int i=0; i<dressupStateGuis.Length; i++)
		{
			dressupStateGuis[i].SetActive(true);
		}

		
		for(int i=0; i<ponies.Length; i++)
		{
			if(ponies[i] != focusPony)
				ponies[i].SetActive(false);
		}
	}
	
	void onChestTap(bool chestTapped)
	{
		Invoke("NewChest", 6f);
	}
	
	void NewChest()
	{
		Instantiate(chestPrefab);
	}
}
