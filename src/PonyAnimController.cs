/*
 * Drives a pony's Animator from game events and keeps its ObjectMotion speed in step with the
 * animation state. Event handlers set GoInto* bools to request states, and Update clears each bool
 * once layer 0 reaches that state. Trot restores the walking speed and the idle states stop it.
 * While trotting, a countdown sends the pony to world idle at random intervals. Taps in dressup
 * mode play a shuffled series of seven reaction animations with matching voice clips.
 */
using UnityEngine;

public class PonyAnimController : MonoBehaviour 
{
	private Animator anim;
	private ObjectMotion objectMotion;
	private AnimatorStateInfo currentBaseState;
	/// <summary>
	/// Full-path hashes compared against the nameHash of layer 0's current state.
	/// </summary>
	static int idleWorldState = Animator.StringToHash("Base Layer.IdleWorld");
	static int trotState = Animator.StringToHash("Base Layer.Trot");
	static int idleDressupState = Animator.StringToHash("Base Layer.IdleDressup");
	static int dressupTransState = Animator.StringToHash("Base Layer.DressupTrans");
	static int eatState =  Animator.StringToHash("Base Layer.Eat");
	private float nextWorldIdleTime;
	private int dressupAnimationIndex;
	private int[] dressupAnimationSlots;
	/// <summary>
	/// Reaction animations are numbered 0 to 6, matching the cases of the switch in onPonyTap.
	/// </summary>
	private static int dressupAnimationNum = 7;
	static int beautifyState = Animator.StringToHash("Base Layer.Beautify");
	static int friendState = Animator.StringToHash("Base Layer.Friend");
	static int niceState = Animator.StringToHash("Base Layer.Nice");
	static int prettyState = Animator.StringToHash("Base Layer.Pretty");
	static int playingState = Animator.StringToHash("Base Layer.Playing");
	static int greatState = Animator.StringToHash("Base Layer.Great");
	static int flyState = Animator.StringToHash("Base Layer.Fly");
	public GameObject[] wings;
	public AudioClip ponyEatVoice, beautifyVoice, friendVoice, niceVoice, prettyVoice, playingVoice, greatVoice, flyVoice;

	void Start()
	{
		this.anim = GetComponent<Animator>();
		objectMotion = GetComponent<ObjectMotion>();
		DoWorldIdle();
		// Starting the index at the count makes the first dressup tap shuffle the slots before
		// drawing.
		dressupAnimationIndex = dressupAnimationNum;
		dressupAnimationSlots = new int[dressupAnimationNum];
		for(int i = 0; i < dressupAnimationNum; i++)
		{
			dressupAnimationSlots[i] = i;
		}
	}
	
	void OnEnable()
	{
		PonyTap.onSetDressup += this.onPonyTap;
		SwitchFocusPonyButton.onPushedButton += this.onSwitchFocusPony;
		CarrotButton.onPushedButton += this.onEatCarrot;
	}
	
	void OnDisable()
	{
		PonyTap.onSetDressup -= this.onPonyTap;
		SwitchFocusPonyButton.onPushedButton -= this.onSwitchFocusPony;
		CarrotButton.onPushedButton -= this.onEatCarrot;
	}
	
	void Update()
	{
		// Each branch clears the bool that requested the state now playing, so the request does
		// not stay set after the transition.
		this.currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
		
		if(this.currentBaseState.nameHash == idleWorldState)
		{
			anim.SetBool("GoIntoIdleWorld", false);
			objectMotion.desiredSpeed = 0;
		}
		else if(this.currentBaseState.nameHash == trotState)
		{
			anim.SetBool("GoIntoTrot", false);
			objectMotion.desiredSpeed = objectMotion.desiredSpeedInit;
		}
		else if(this.currentBaseState.nameHash == idleDressupState)
		{
			anim.SetBool("GoIntoIdleDressup", false);
			objectMotion.desiredSpeed = 0;
		}
		else if(this.currentBaseState.nameHash == eatState)
		{
			anim.SetBool("GoIntoEat", false);
		}
		else if(this.currentBaseState.nameHash == beautifyState)
		{
			anim.SetBool("GoIntoBeautify", false);
		}
		else if(this.currentBaseState.nameHash == friendState)
		{
			anim.SetBool("GoIntoFriend", false);
		}
		else if(this.currentBaseState.nameHash == niceState)
		{
			anim.SetBool("GoIntoNice", false);
		}
		else if(this.currentBaseState.nameHash == prettyState)
		{
			anim.SetBool("GoIntoPretty", false);
		}
		else if(this.currentBaseState.nameHash == playingState)
		{
			anim.SetBool("GoIntoPlaying", false);
		}
		else if(this.currentBaseState.nameHash == greatState)
		{
			anim.SetBool("GoIntoGreat", false);
		}
		else if(this.currentBaseState.nameHash == flyState)
		{
			anim.SetBool("GoIntoFly", false);
		}
		
		// The countdown runs only while trotting; once it drops below zero outside dressup,
		// DoWorldIdle requests idle and resets it.
		if(nextWorldIdleTime < 0 && StateMachine.gameState != StateMachine.GameState.DRESSUP)
		{
			DoWorldIdle();
		}
		else if(this.currentBaseState.nameHash == trotState)
		{
			nextWorldIdleTime -= Time.deltaTime;
		}
	}
	
	private void DoWorldIdle()
	{
		anim.SetBool("GoIntoIdleWorld", true);
		// Picks the next idle delay between 10 and 25 seconds.
		nextWorldIdleTime = Random.Range(10.0f, 25.0f);
	}
	
	private void onPonyTap(bool inDressupMode)
	{
		if(inDressupMode && this.currentBaseState.nameHash != eatState)
		{
			// When all seven slots have been drawn, seven random pair swaps reorder the
			// permutation, so each animation is drawn once per seven counted taps.
			if(dressupAnimationIndex >= dressupAnimationNum)
			{
				dressupAnimationIndex = 0;
				for(int i = 0; i < dressupAnimationNum; i++)
				{
					int index1 = Random.Range(0, dressupAnimationNum);
					int index2 = Random.Range(0, dressupAnimationNum);
					if(index1 != index2)
					{
						int initValue = dressupAnimationSlots[index1];
						dressupAnimationSlots[index1] = dressupAnimationSlots[index2];
						dressupAnimationSlots[index2] = initValue;
					}
				}
			}
			
			int currentAnimationIndex = dressupAnimationSlots[dressupAnimationIndex];
			
			// If we draw fly, but pony has no wings on, then fly anim becomes body mod
			if(currentAnimationIndex == 6)
			{
				int numWingsOn = 0;
				for(int i = 0; i < wings.Length; i++)
				{
					if(wings[i].activeSelf)
					{
						numWingsOn++;
					}
				}
				
				if(numWingsOn == 0)
				{
					currentAnimationIndex = 0;
				}
			}
			
			// Plays only on the focus pony while it idles in dressup; the index still advances
			// when nothing plays, so that slot is used up.
			if(this.gameObject == StateMachine.focusPony &&
			   this.currentBaseState.nameHash != dressupTransState &&
			   this.currentBaseState.nameHash == idleDressupState)
			{
				switch(currentAnimationIndex)
				{
				case 0:
					anim.SetBool("GoIntoBeautify", true);
					audio.PlayOneShot(beautifyVoice);
					break;
				case 1:
					anim.SetBool("GoIntoFriend", true);
					audio.PlayOneShot(friendVoice);
					break;
				case 2:
					anim.SetBool("GoIntoNice", true);
					audio.PlayOneShot(niceVoice);
					break;
				case 3:
					anim.SetBool("GoIntoPretty", true);
					audio.PlayOneShot(prettyVoice);
					break;
				case 4:
					anim.SetBool("GoIntoPlaying", true);
					audio.PlayOneShot(playingVoice);
					break;
				case 5:
					anim.SetBool("GoIntoGreat", true);
					audio.PlayOneShot(greatVoice);
					break;
				case 6:
					anim.SetBool("GoIntoFly", true);
					audio.PlayOneShot(flyVoice);
					break;
				default:
					break;
				}
			}
			dressupAnimationIndex++;
		}
		else
		{
			// Reached when PonyTap sends false on entering dressup, or when a dressup tap arrives
			// while eating.
			anim.SetBool("GoIntoIdleDressup", true);
		}
	}
	
	private void onSwitchFocusPony(bool switchPonyPressed)
	{
		// Every enabled pony handles this event; any pony not in world idle is sent back to
		// trotting.
		if(this.currentBaseState.nameHash != idleWorldState)
		{
			anim.SetBool("GoIntoTrot", true);
		}
	}
	
	private void onEatCarrot(bool carrotButtonPushed)
	{
		// Every enabled pony receives the carrot event, whether or not it is the focus pony.
		anim.SetBool("GoIntoEat", true);
		audio.PlayOneShot(ponyEatVoice);
	}
}
