using UnityEngine;

public class ItemClick : MonoBehaviour 
{
	public delegate void itemClickHandler(ItemTypes itemTypePassed, string itemNamePassed, Material itemMaterialPassed, int itemIndex);
	public static event itemClickHandler onItemClick;
	
	public enum ItemTypes
	{
		BODY,
		HAIR,
		TAIL,
		HORN,
		LASHES,
		EYES,
		WINGS,
		SHOES,
		MARK,
		/// <summary>
		/// Count marker rather than a wearable type; keep it last.
		/// </summary>
		NUM_ITEMS
	}
	
	public ItemTypes itemType;
	public string itemName;
	public Material itemMaterial;
	
	/// <summary>
	/// Needs a DressupItem on this object and at least one subscriber.
	/// </summary>
	void OnClick() 
	{
		// pass info on what item to wear and what the name is
		
		onItemClick(itemType, itemName, itemMaterial, GetComponent<DressupItem>().itemIndex);
	}
}
