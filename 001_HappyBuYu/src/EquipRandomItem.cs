using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Demonstration script -- pressing the 'spawn' button will select a random item from the database and equip it.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		// Make sure we're referencing the equipment
		if (equipment == null) return;

		// Get the list of items from the player's database
		List<InvBaseItem> items = InvDatabase.list[0].items;

		// Ensure that we have items to retrieve
		if (items.Count == 0) return;

		int maxQuality = 12;

		// Retrieve a random index
		int index = Random.Range(0, items.Count);

		// Grab the item
		InvBaseItem baseItem = items[index];

		// Create an inventory item
		InvGameItem item = new InvGameItem(index, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		item.itemLevel = NGUITools.RandomRange(
			baseItem.minItemLevel,
			baseItem.maxItemLevel);

		// Equip the item
		equipment.Equip(item);
	}
}
