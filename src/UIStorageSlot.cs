using UnityEngine;

/// <summary>
/// Inventory slot container that represents an item stored in some list of items, such as a backpack.
/// The needed script to complete the setup is InvBaseItemStorage.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	/// <summary>
	/// Inventory that will be displayed using this tile.
	/// </summary>

	public UIItemStorage storage;

	/// <summary>
	/// Item slot index that this slot represents.
	/// </summary>

	public int slot = 0;

	protected override InvGameItem observedItem
	{
		get
		{
			return (storage != null) ? storage.GetItem(slot) : null;
		}
	}

	/// <summary>
	/// Without storage, the item is handed back unchanged and nothing is stored.
	/// </summary>
	protected override InvGameItem Replace (InvGameItem item)
	{
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
