/*
 * Moves the main game camera according to StateMachine.gameState. In follow mode it trails the
 * focused pony. In dressup mode it eases to a fixed close-up while turning the pony. In explore
 * mode it pans with drags inside a clamped X/Z box. A long enough drag while following raises
 * onSetExplore, which switches the state to EXPLORE.
 */
using UnityEngine;

public class CameraDrag : MonoBehaviour {

	/// <summary>
	/// Captured once in Awake from the camera's scene pose. Explore panning keeps the camera at
	/// worldCameraPosition.y, and follow mode reuses the starting rotation.
	/// </summary>
	public static Vector3 worldCameraEuler;
	public static Vector3 worldCameraPosition;
	
	public float cameraMinX = -500;
	public float cameraMaxX = 500;
	public float cameraMinZ = -500;
	public float cameraMaxZ = 500;
	

	Vector3 initFingerPositionScreen = Vector3.zero;
	Vector3 currentFingerPositionScreen = Vector3.zero;
	Vector3 cameraPosition = Vector3.zero;


	Vector3 ponyFollowOffset;

	Vector3 worldEuler;
	Vector3 desiredPos;
	Vector3 desiredEuler;

	public Vector3 dressupOffset;
	public Vector3 dressupEuler;

	Vector3 dressupPonyOrientation;

	float lerpSpeed = .2f;

	public delegate void setExploreHandler(bool setExplore);
	public static event setExploreHandler onSetExplore;

	Transform tr;
	Transform focusPonyTr;

	void Awake()
	{
		tr = transform;
		worldCameraPosition = tr.position;
		worldCameraEuler = tr.eulerAngles;
	}

	void Start()
	{
		tr = transform;
		focusPonyTr = StateMachine.focusPony.transform;
		ponyFollowOffset = tr.position - focusPonyTr.position;

		worldEuler = worldCameraEuler;

		dressupOffset = new Vector3(0, 6.3f, -11);
		dressupEuler = new Vector3(23,0,0);

		desiredPos = tr.position;
		desiredEuler = tr.rotation.eulerAngles;

		dressupPonyOrientation = new Vector3(0,-120,0);
	}
	
	void Update()
	{ 
		focusPonyTr = StateMachine.focusPony.transform;

		if(StateMachine.gameState == StateMachine.GameState.FOLLOW_PONY)
		{
			//camera moves with the pony
			desiredPos = focusPonyTr.position + ponyFollowOffset;
			desiredEuler = worldEuler;

			// A lerp factor of 0.2 per frame closes a fifth of the remaining gap, so 10 units away
			// becomes 8, then 6.4, and the camera eases in rather than snapping.
			tr.position = Vector3.Lerp(tr.position, desiredPos, lerpSpeed);
			tr.rotation = Quaternion.Lerp(tr.rotation, Quaternion.Euler(desiredEuler), lerpSpeed);
		}
		else if (StateMachine.gameState == StateMachine.GameState.DRESSUP)
		{
			desiredPos = focusPonyTr.position + dressupOffset;
			desiredEuler = dressupEuler;

			tr.position = Vector3.Lerp(tr.position, desiredPos, lerpSpeed);
			tr.rotation = Quaternion.Lerp(tr.rotation, Quaternion.Euler(desiredEuler), lerpSpeed);

			focusPonyTr.rotation = Quaternion.Lerp(focusPonyTr.rotation, Quaternion.Euler(dressupPonyOrientation), lerpSpeed);
		}

		if(Input.GetMouseButtonDown(0))
		{	
			initFingerPositionScreen = Input.mousePosition;
			cameraPosition = tr.position;
		}

		if(Input.GetMouseButton(0))
		{
			currentFingerPositionScreen = Input.mousePosition;
			CheckForDrag();
		}
	}

	void CheckForDrag()
	{
		// Using the camera height as the screen z makes ScreenToWorldPoint project both points
		// that far from the camera, so their difference is the drag in world units.
		currentFingerPositionScreen.z = cameraPosition.y;
		initFingerPositionScreen.z = cameraPosition.y;
		
		Vector3 worldCurrentPosition = Camera.main.ScreenToWorldPoint(currentFingerPositionScreen) - Camera.main.ScreenToWorldPoint(initFingerPositionScreen);

		float magnitude = 2f;
		worldCurrentPosition = new Vector3(worldCurrentPosition.x * magnitude, worldCurrentPosition.y * magnitude, worldCurrentPosition.z * magnitude * magnitude);
		
		
		// X and y were doubled and z quadrupled, and negating makes the view move against the
		// finger: a world drag of (1,0,1) becomes a camera offset of (-2,0,-4).
		worldCurrentPosition *= -1f;
		
		// Scaled drags whose squared length is 1 or less keep follow mode. StateMachine's handler
		// sets EXPLORE during this call, so the block below already pans on the same frame.
		if(worldCurrentPosition.sqrMagnitude > 1f && StateMachine.gameState == StateMachine.GameState.FOLLOW_PONY)
		{
			onSetExplore(true);//"setExplore" == switch to explore state
		}
		
		if(StateMachine.gameState == StateMachine.GameState.EXPLORE)
		{	
			desiredPos = cameraPosition + worldCurrentPosition;
			desiredPos = new Vector3(desiredPos.x, worldCameraPosition.y, desiredPos.z);
			desiredEuler = worldEuler;
			
			if(desiredPos.x < cameraMinX)
				desiredPos.x = cameraMinX;
			else if(desiredPos.x > cameraMaxX)
				desiredPos.x = cameraMaxX;
			
			if(desiredPos.z < cameraMinZ)
				desiredPos.z = cameraMinZ;
			else if(desiredPos.z > cameraMaxZ)
				desiredPos.z = cameraMaxZ;
			
			tr.position = Vector3.Lerp(tr.position, desiredPos, lerpSpeed*2);
			tr.rotation = Quaternion.Euler(desiredEuler);
		}
	}
}
