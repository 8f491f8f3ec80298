/*
 * Plays spoken tutorial prompts every 14 seconds after a 7-second wait, one per check and only
 * outside dressup: tap a pony, then the treasure chest, then the switch-pony button. For the chest
 * step it shows a tutorial chest and forces EXPLORE so follow mode stops moving the camera. It
 * then eases the camera toward chestCamPosition for three seconds.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {

	public AudioClip tapAPonyClip;
	public AudioClip ponyButtonClip;
	public AudioClip treasureChestClip;


	public GameObject switchPonyTutGui;
	public Vector3 chestCamPosition;
	public GameObject tutorialChest;

	bool tapAPonyTutDone;
	bool tapItemTutDone;
	bool tapStyleTutDone;
	bool treasureTutDone;
	bool tapSwitchPonyTutDone;

	bool runningChestTut;

	enum CurrentTutorial{TAPAPONY, TAPITEM, TAPSTYLE, SWITCHPONY, TREASURECHEST, DONE, NUM};

	Transform camTr;

	private CurrentTutorial currentTutorial;

	void Start()
	{
		InvokeRepeating("CheckTutorials", 7f, 14f);
		camTr = Camera.mainCamera.transform;
	}

	void OnEnable()
	{
		PonyTap.onSetDressup += onSetDressup;
	}

	void OnDisable()
	{
		PonyTap.onSetDressup -= onSetDressup;
	}

	void Update()
	{
		if(runningChestTut && StateMachine.gameState != StateMachine.GameState.DRESSUP)
		{
			float lerpSpeed = 0.2f;
			camTr.position = Vector3.Lerp(camTr.position, chestCamPosition, lerpSpeed);
		}
	}

	void CheckTutorials()
	{
		if(StateMachine.gameState != StateMachine.GameState.DRESSUP)
		{
			// Once more than three items beyond the starting index are unlocked, the tutorial
			// removes itself.
			if(StateMachine.highestUnlockedDressupItem > StateMachine.startingDressupItemIndex+3)
			{
				Destroy(gameObject);
				return;
			}
			
			if(!tapAPonyTutDone)
			{
				audio.PlayOneShot(tapAPonyClip);
				tapAPonyTutDone = true;
			}
			else if(!treasureTutDone)
			{
				audio.PlayOneShot(treasureChestClip);
				runningChestTut = true;
				tutorialChest.SetActive(true);
				StateMachine.gameState = StateMachine.GameState.EXPLORE;

				Invoke("ChestTutTimeout", 3f);
			}
			else if(!tapSwitchPonyTutDone)
			{
				switchPonyTutGui.SetActive(true);
				audio.PlayOneShot(ponyButtonClip);
				tapSwitchPonyTutDone = true;
			}
		}
	}

	void ChestTutTimeout()
	{
		runningChestTut = false;
		treasureTutDone = true;
	}

	void onSetDressup(bool tapped)
	{
		// Entering dressup also counts as completing the tap-a-pony prompt, so that prompt is not
		// played.
		tapAPonyTutDone = true;
	}
}
