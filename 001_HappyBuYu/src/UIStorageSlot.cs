using UnityEngine;

/// <summary>
/// Inventory slot specialized for displaying and modifying item storage.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot;

	protected override InvGameItem observedItem
	{
		get
		{
			// With no storage assigned, the slot shows as empty.
			return (storage != null) ? storage.GetItem(slot) : null;
		}
	}

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Returning the incoming item means the drop is refused.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
