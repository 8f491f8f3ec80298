/*
 * Detects a short tap on this pony and raises onSetDressup. A tap outside dressup makes this pony
 * the focus pony, stops its walking and plays a random voice clip; a tap inside dressup raises the
 * event with true. Pressing the focus switch button re-enables walking.
 */
using UnityEngine;
 
public class PonyTap : MonoBehaviour
{	
	public delegate void setDressupHandler(bool setDressup);
	public static event setDressupHandler onSetDressup;
	
	public ObjectMotion ponyObjectMotion;
	public AudioClip[] dressupModeVoices;
	
	private int ponyMask;
	
	private Vector3 initFingerPositionScreen;
	private Vector3 touchPosition;
	
	private bool allowPonyTap;

	void Start() 
	{
		// 256 is 1 << 8, so the raycast only hits layer 8.
		ponyMask = 256; // Pony layer is "8"
		
		// Taps are ignored for the first 0.3 seconds.
		Invoke("AllowPonyTap", 0.3f);
	}
	
	private void AllowPonyTap()
	{
		allowPonyTap = true;
	}

	void OnEnable()
	{
		SwitchFocusPonyButton.onPushedButton += this.onSwitchFocusPony;
	}
	
	void OnDisable()
	{
		SwitchFocusPonyButton.onPushedButton -= this.onSwitchFocusPony;
	}

	void Update()
	{
		if(!allowPonyTap)
			return;
	
		if(Input.touchCount > 0)
		{				
			if(Input.touches[0].phase == TouchPhase.Began)
			{
				initFingerPositionScreen = new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0);
			}
			
			if(Input.touches[0].phase == TouchPhase.Ended)
			{
				// Only the first touch is read, and it counts as a tap if it moved less than one
				// pixel between Began and Ended.
				if((initFingerPositionScreen - (new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0))).sqrMagnitude < 1.0f)
				{
					touchPosition = new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0);
					HandlePonyTap();
				}
			}
		}
	}
	
	void onSwitchFocusPony(bool pushedButton)
	{
		if(ponyObjectMotion != null)
		{
			ponyObjectMotion.enabled = true;
		}
	}
	
	void HandlePonyTap()
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(touchPosition);
		
		if(Physics.Raycast(ray, out hit, 200, ponyMask))
		{
			// The ray stops at the nearest collider on the layer within 200 units, so only the
			// pony actually in front reacts.
			if(hit.collider == collider)
			{
				if(StateMachine.gameState != StateMachine.GameState.DRESSUP)
				{
					StateMachine.focusPony = this.gameObject;
					// Sends false on entry, which PonyAnimController turns into an IdleDressup
					// request.
					onSetDressup(false);
					ponyObjectMotion.enabled = false;
					int randomIndex = Random.Range(0, dressupModeVoices.Length);
					audio.PlayOneShot(dressupModeVoices[randomIndex]);
				}
				else
				{
					onSetDressup(true);
				}
			}
		}
	}
}
