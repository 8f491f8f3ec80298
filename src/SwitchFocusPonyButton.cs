/*
 * During DRESSUP, a mouse press or touch start resets a 6-second idle countdown. When it runs out,
 * the TweenScale plays to draw attention, and the next tap stops it and restores the start scale.
 * A click raises the static onPushedButton, which this component handles to show the switch-pony
 * GUI and hide the back arrow. PonyTap's dressup event swaps the two back.
 */
using UnityEngine;

public class SwitchFocusPonyButton : MonoBehaviour
{
	public GameObject switchPonyGui;
	public GameObject backArrowGui;
	
	public delegate void pushedButtonHandler(bool pushedButton);
	public static event pushedButtonHandler onPushedButton;

	void OnClick()
	{
		onPushedButton(true);
	}

	TweenScale tweenScale;

	/// <summary>
	/// Seconds left before the idle pulse starts; it is reset to noTapTimer on each tap.
	/// </summary>
	float noTapCountdown;
	float noTapTimer = 6f;

	void Start () 
	{
		tweenScale = GetComponent<TweenScale>();

		noTapCountdown = noTapTimer;
	}
	
	void Update () 
	{
		if(StateMachine.gameState == StateMachine.GameState.DRESSUP)
		{	
			if(Input.GetMouseButtonDown(0))		
			{						
				noTapCountdown = noTapTimer;
				
				if(tweenScale.enabled)
				{
					tweenScale.enabled = false;
					// Disabling the tween leaves the scale wherever the animation stopped, so it
					// is reset to the start value.
					gameObject.transform.localScale = tweenScale.from;
				}
			}
			
			if(Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
			{	
				noTapCountdown = noTapTimer;
				
				if(tweenScale.enabled)
				{
					tweenScale.enabled = false;
					gameObject.transform.localScale = tweenScale.from;
				}
			}
			
			// The tween is started once, when the countdown reaches zero, and not restarted while
			// it is still enabled.
			if(noTapCountdown > 0)
			{
				noTapCountdown -= Time.deltaTime;
			}
			else if (!tweenScale.enabled)
			{
				tweenScale.enabled = true;
				tweenScale.Play(true);
			}	
		}
	}

	void OnEnable ()
	{
		onPushedButton += onSwitchFocusPony;
		CameraDrag.onSetExplore += onSetExplore;
		PonyTap.onSetDressup += onSetDressup;
	}
	
	void OnDisable ()	
	{
		onPushedButton -= onSwitchFocusPony;
		CameraDrag.onSetExplore -= onSetExplore;
		PonyTap.onSetDressup -= onSetDressup;
	}

	void onSwitchFocusPony (bool tapped)
	{	
		switchPonyGui.SetActive(true);
		backArrowGui.SetActive(false);
	}

	void onSetExplore (bool tapped)
	{	
	}

	void onSetDressup (bool tapped)
	{	
		switchPonyGui.SetActive(false);
		backArrowGui.SetActive(true);
	}

}
