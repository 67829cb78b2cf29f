using UnityEngine;

/// <summary>
/// To be able to equip items, check out the Item Wizard example in the demos folder.
/// </summary>
[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	/// <summary>
	/// Inventory that will receive the item when this object is clicked.
	/// </summary>

	public InvEquipment equipment;

	void OnClick () 
	{
		if (equipment == null) return;

		// List of items
		var itemsList = InvDatabase.list[0].items;

		if (itemsList.Count == 0) return;

		// Random.Range with ints excludes the upper bound, so quality is 0 to 11.
		int qualityCount = 12;

		// Create a random item
		var index = Random.Range(0, itemsList.Count);
		var baseItem = itemsList[index];
		// The position in the first database's item list is used as the item's ID.
		var item = new InvGameItem(index, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		// Equip this random item
		equipment.Equip(item);
	}
}
