/*
 * Shows one mesh per item type on a pony and persists each choice in PlayerPrefs. A clicked item
 * is applied only to the focus pony: the mesh whose name matches is activated with the given
 * material, the rest of that type are hidden, and the item index is saved under the pony's name
 * plus the type. On Start the saved indices are read back and turned into items through the
 * StateMachine's list of dressup buttons.
 */
using UnityEngine;

public class PonyDressup : MonoBehaviour 
{
	StateMachine stateMachineRef;
	
	// open fill array and fill these in editor with all the meshes for the item type
	public GameObject[] bodyMeshes, hairMeshes, tailMeshes, hornMeshes, lashMeshes, eyeMeshes, wingMeshes, shoeMeshes, markMeshes;
	
	void Start()
	{
		// Requires a scene object named StateMachine with a StateMachine component when Start
		// runs.
		stateMachineRef = GameObject.Find("StateMachine").GetComponent<StateMachine>();
		LoadPonySettings();
	}
	
	void OnEnable()
	{
		ItemClick.onItemClick += this.onItemClick;
	}
	
	void OnDisable()
	{
		ItemClick.onItemClick -= this.onItemClick;
	}
	
	void onItemClick(ItemClick.ItemTypes itemTypePassed, string itemNamePassed, Material itemMaterialPassed, int itemIndex)
	{
		// Every pony subscribes to item clicks; only the focus pony applies them.
		if(this.gameObject == StateMachine.focusPony)
		{
			ApplyDressup(itemTypePassed, itemNamePassed, itemMaterialPassed, itemIndex);
		}
	}
	
	private void ApplyDressup(ItemClick.ItemTypes itemTypePassed, string itemNamePassed, Material itemMaterialPassed, int itemIndex)
	{
		// With no name match every mesh of that type is hidden; if several share the name, all are
		// shown.
		switch(itemTypePassed)
		{
		case ItemClick.ItemTypes.BODY:
			for(int i = 0; i < bodyMeshes.Length; i++)
			{
				if(bodyMeshes[i].name == itemNamePassed)
				{
					bodyMeshes[i].SetActive(true);
					bodyMeshes[i].renderer.material = itemMaterialPassed;
				}
				else
				{
					bodyMeshes[i].SetActive(false);
				}
			}
			break;
		case ItemClick.ItemTypes.HAIR:
			for(int i = 0; i < hairMeshes.Length; i++)
			{
				if(hairMeshes[i].name == itemNamePassed)
				{
					hairMeshes[i].SetActive(true);
					hairMeshes[i].renderer.material = itemMaterialPassed;
				}
				else
				{
					hairMeshes[i].SetActive(false);
				}
			}
			break;
		case ItemClick.ItemTypes.TAIL:
			for(int i = 0; i < tailMeshes.Length; i++)
			{
				if(tailMeshes[i].name == itemNamePassed)
				{
					tailMeshes[i].SetActive(true);
					tailMeshes[i].renderer.material = itemMaterialPassed;
				}
				else
				{
					tailMeshes[i].SetActive(false);
				}
			}
			break;
		case ItemClick.ItemTypes.HORN:
			for(int i = 0; i < hornMeshes.Length; i++)
			{
				if(hornMeshes[i].name == itemNamePassed)
				{
					hornMeshes[i].SetActive(true);
					hornMeshes[i].renderer.material = itemMaterialPassed;
				}
				else
				{
					hornMeshes[i].SetActive(false);
				}
			}
			break;
		case ItemClick.ItemTypes.LASHES:
			for(int i = 0; i < lashMeshes.Length; i++)
			{
				if(lashMeshes[i].name == itemNamePassed)
				{
					lashMeshes[i].SetActive(true);
					lashMeshes[i].renderer.material = itemMaterialPassed;
				}
				else
				{
					lashMeshes[i].SetActive(false);
				}
			}
			break;
		case ItemClick.ItemTypes.EYES:
			for(int i = 0; i < eyeMeshes.Length; i++)
			{
				if(eyeMeshes[i].name == itemNamePassed)
				{
					eyeMeshes[i].SetActive(true);
					eyeMeshes[i].renderer.material = itemMaterialPassed;
				}
				else
				{
					eyeMeshes[i].SetActive(false);
				}
			}
			break;
		case ItemClick.ItemTypes.WINGS:
			for(int i = 0; i < wingMeshes.Length; i++)
			{
				if(wingMeshes[i].name == itemNamePassed)
				{
					wingMeshes[i].SetActive(true);
					wingMeshes[i].renderer.material = itemMaterialPassed;
				}
				else
				{
					wingMeshes[i].SetActive(false);
				}
			}
			break;
		case ItemClick.ItemTypes.SHOES:
			for(int i = 0; i < shoeMeshes.Length; i++)
			{
				if(shoeMeshes[i].name == itemNamePassed)
				{
					shoeMeshes[i].SetActive(true);
					shoeMeshes[i].renderer.material = itemMaterialPassed;
				}
				else
				{
					shoeMeshes[i].SetActive(false);
				}
			}
			break;
		case ItemClick.ItemTypes.MARK:
			for(int i = 0; i < markMeshes.Length; i++)
			{
				if(markMeshes[i].name == itemNamePassed)
				{
					markMeshes[i].SetActive(true);
					markMeshes[i].renderer.material = itemMaterialPassed;
				}
				else
				{
					markMeshes[i].SetActive(false);
				}
			}
			break;
		}
		
		// Also runs during loading, which rewrites the value just read.
		SavePonySettings(this.name, itemTypePassed.ToString(), itemIndex);
	}
	
	private void SavePonySettings(string ponyName, string meshType, int itemIndex)
	{
		// The key joins the pony object's name with the enum name, so a pony named A choosing HAIR
		// stores under AHAIR.
		string combinedKey = ponyName + meshType;
		PlayerPrefs.SetInt(combinedKey, itemIndex);
	}
	
	private void LoadPonySettings()
	{
		for(int p = 0; p < stateMachineRef.ponies.Length; p++)
		{
			// Assumes the item types from BODY to MARK have consecutive enum values.
			for(ItemClick.ItemTypes itemType = ItemClick.ItemTypes.BODY; itemType <= ItemClick.ItemTypes.MARK; itemType++)
			{
				string combinedKey = stateMachineRef.ponies[p].name + itemType.ToString();
				// Minus one marks a type with nothing saved.
				int index = PlayerPrefs.GetInt(combinedKey, -1);
				if(index != -1)
				{
					// Only entries for this pony's own name are applied; the other ponies load
					// theirs in their own Start.
					if(stateMachineRef.ponies[p].name == this.name)
					{
						// The saved index is a position in dressupItemButtons, so the itemIndex
						// sent with each click must be that button's position in the same list.
						ItemClick currentTypeItemClick = stateMachineRef.dressupItemButtons[index].GetComponent<ItemClick>();
						
						ApplyDressup(itemType, currentTypeItemClick.itemName, currentTypeItemClick.itemMaterial, index);
					}
				}
			}
		}
	}
}
