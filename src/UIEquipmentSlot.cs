using UnityEngine;

/// <summary>
/// Slot container that represents an equipped item.
/// The supplied target equipment can be either a List&lt;InvGameItem&gt; or a player.
/// The uses InvEquipment.equipment list as the item list.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// Target equipment is the equipment that this equipment slot will be showing.
	/// </summary>

	public InvEquipment equipment;

	/// <summary>
	/// Equipment slot represents the type of item that this slot will be accepting.
	/// </summary>

	public InvBaseItem.Slot slot = InvBaseItem.Slot.None;

	/// <summary>
	/// Without an equipment target, the slot always shows as empty.
	/// </summary>
	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// Without an equipment target, the item is handed back unchanged, so it stays with the caller.
	/// </summary>
	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
