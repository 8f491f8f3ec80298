/*
 * Spends one saved carrot per click: it raises onPushedButton, spawns the carrot prefab at the
 * focus pony's CarrotSpawnPoint, lowers the "carrotNum" PlayerPrefs count and refreshes the label.
 * Each press hides the button's collider and child images. They come back after a delay only if
 * carrots remain. OnEnable matches that state to the saved count.
 */
using UnityEngine;

public class CarrotButton : MonoBehaviour 
{
	public delegate void pushedButtonHandler(bool pushedButton);
	public static event pushedButtonHandler onPushedButton;
	
	public GameObject carrotPrefab;
	public GameObject[] childrenImages;
	
	public UILabel carrotNumLabel;
	
	private Transform focusPonyTr;
	private Transform carrotSpawnTr;	
	/// <summary>
	/// Seconds before the button may be shown again after a press.
	/// </summary>
	private float timeBetweenPresses = 6.5f;
	
	void OnEnable () 
	{
		CheckForButtonDisable();
	}
	
	void OnClick()
	{		
		focusPonyTr = StateMachine.focusPony.transform;
		carrotSpawnTr = focusPonyTr.FindChild("CarrotSpawnPoint");
		
		onPushedButton(true);
		// spawn carrot
		GameObject newCarrot = Instantiate(carrotPrefab, carrotSpawnTr.position, Quaternion.identity) as GameObject;
		newCarrot.transform.rotation = carrotSpawnTr.rotation;
		
		int carrotNum = PlayerPrefs.GetInt("carrotNum", 0);
		
		DisableButtonChildren(); // disable child object components upon button press
		
		// The count is read before the decrement. With 1 carrot the re-enable is still scheduled,
		// but the count falls to 0, so EnableButtonChildren's own check keeps the button hidden.
		if(carrotNum > 0)
		{
			Invoke("EnableButtonChildren", timeBetweenPresses);
		}
		
		if(carrotNum > 0) 
		{
			PlayerPrefs.SetInt("carrotNum", carrotNum - 1);
		}
		
		carrotNumLabel.text = PlayerPrefs.GetInt("carrotNum", 0).ToString();
	}

	void CheckForButtonDisable ()
	{	
		carrotNumLabel.text = PlayerPrefs.GetInt("carrotNum", 0).ToString();

		if(PlayerPrefs.GetInt("carrotNum", 0) < 1)
		{
			DisableButtonChildren();
		}
		else 
		{
			EnableButtonChildren();
		}
	}
	
	void DisableButtonChildren ()
	{
		collider.enabled = false;
		
		for(int i = 0; i < childrenImages.Length; i++)
		{
			childrenImages[i].SetActive(false);
		}
	}
	
	void EnableButtonChildren ()
	{
		// This check stops a delayed call from reviving the button once the count has run out.
		if(PlayerPrefs.GetInt("carrotNum", 0) > 0)
		{
			collider.enabled = true;
			
			for(int i = 0; i < childrenImages.Length; i++)
			{
				childrenImages[i].SetActive(true);
			}
		}
	}	
}
