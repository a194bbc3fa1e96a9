using UnityEngine;

/// <summary>
/// Inventory slot specialized for displaying and modifying equipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	protected override InvGameItem observedItem
	{
		get
		{
			// With no equipment assigned, the slot shows as empty.
			return (equipment != null) ? equipment.GetItem(slot) : null;
		}
	}

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Returning the incoming item unchanged means nothing is swapped.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
