/*
 * Handles a treasure chest. On start it may move to a random spawn point. A short tap on its own
 * collider opens it and awards either the next dressup item or a carrot, recorded in PlayerPrefs.
 * It raises onChestTap so StateMachine can spawn a replacement, then removes itself six seconds
 * later behind a particle burst.
 */
using UnityEngine;

public class ChestTap : MonoBehaviour {

	public GameObject chestPrefab;
	public GameObject carrotInChestPrefab;
	public GameObject destroyParticles;

	private int chestMask;
	private Vector3 initFingerPositionScreen;
	private Vector3 touchPosition;

	static int chestOpenState = Animator.StringToHash("Base Layer.ChestOpen");
	private Animator anim;
	private AnimatorStateInfo currentBaseState;

	private StateMachine stateMachineRef;

	public bool randomStartingPoint = true;

	public delegate void chestTappedHandler(bool onChestTap);
	public static event chestTappedHandler onChestTap;

	Transform tr;

	void Start()
	{
		tr = transform;

		chestMask = 1 << LayerMask.NameToLayer("Chest");
		anim = GetComponent<Animator>();

		stateMachineRef = GameObject.Find("StateMachine").GetComponent<StateMachine>();

		if(randomStartingPoint)
		{
			int chestIndex = StateMachine.currentChestIndex;
			// Rerolls until the index differs from the one stored for the previous chest, so
			// consecutive chests appear at different points; Random.Range excludes its upper
			// bound.
			while(chestIndex == StateMachine.currentChestIndex)
			{
				chestIndex = Random.Range(0, stateMachineRef.itemSpawnPoints.Length);
			}
			StateMachine.currentChestIndex = chestIndex;

			tr.position = stateMachineRef.itemSpawnPoints[chestIndex].position;
		}

	}

	void Update()
	{
		if(Input.touchCount > 0)
		{
			if(Input.touches[0].phase == TouchPhase.Began)
			{
				initFingerPositionScreen = new Vector3(Input.touches[0].position.x,Input.touches[0].position.y,0);
			}

			if(Input.touches[0].phase == TouchPhase.Ended)
			{
				// Counts as a tap only if the finger lifted less than one pixel from where it went
				// down, so any drag is ignored.
				if((initFingerPositionScreen - new Vector3(Input.touches[0].position.x,Input.touches[0].position.y,0)).sqrMagnitude < 1f)
				{
					touchPosition = new Vector3(Input.touches[0].position.x,Input.touches[0].position.y,0);
					HandleTap();
				}
			}
		}
	}

	void HandleTap()
	{
		if(StateMachine.gameState == StateMachine.GameState.DRESSUP)
			return;
		
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(touchPosition);
		
		currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
		
		// The ray reaches 100 units and only the Chest layer. It must hit this chest's own
		// collider, and the tap is skipped while the animator is already in the open state.
		if(Physics.Raycast(ray, out hit, 100, chestMask) && hit.collider == collider && currentBaseState.nameHash != chestOpenState)
		{
			onChestTap(true);

			int currentHighestUnlocked = PlayerPrefs.GetInt("highestUnlockedDressupItem", StateMachine.startingDressupItemIndex);


			// Random.Range(0,3) yields 0, 1 or 2, a one-in-three chance. With 10 items and 7
			// unlocked, a 0 saves 8 and spawns item 8; once item 9 is unlocked, only carrots are
			// given.
			if( currentHighestUnlocked <  stateMachineRef.dressupItems.Length-1 && Random.Range(0,3) == 0)
			{
				PlayerPrefs.SetInt("highestUnlockedDressupItem", currentHighestUnlocked + 1);
				Instantiate(stateMachineRef.dressupItems[currentHighestUnlocked+1], tr.position, Quaternion.identity);
			}
			else
			{
				Instantiate(carrotInChestPrefab, tr.position, Quaternion.Euler(new Vector3(0,-90f,-180f)));

				int carrotNum = PlayerPrefs.GetInt("carrotNum", 0);
				PlayerPrefs.SetInt("carrotNum", carrotNum+1);
			}

			anim.SetBool("ChestOpen", true);
			anim.SetBool("Reset", false);

			audio.Play();

			Invoke("NewChest", 6);
			collider.enabled = false;
		}
	}

	public void NewChest()
	{
		Vector3 pos = new Vector3(tr.position.x, tr.position.y+3.5f, tr.position.z);
		Instantiate(destroyParticles, pos, Quaternion.identity);
		Destroy(gameObject);
	}
}
