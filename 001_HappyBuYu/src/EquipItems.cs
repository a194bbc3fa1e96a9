using UnityEngine;

/// <summary>
/// This script makes setting up items simple, allowing you to specify item IDs rather than attach references.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equip = GetComponent<InvEquipment>();
			if (equip == null) equip = gameObject.AddComponent<InvEquipment>();

			// Random.Range with ints excludes the maximum, so quality is 0 to 11.
			int maxQuality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];

				InvBaseItem iBase = InvDatabase.FindByID(id);

				if (iBase != null)
				{
					InvGameItem item = new InvGameItem(id, iBase);
					item.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, maxQuality);
					item.itemLevel = NGUITools.RandomRange(
						iBase.minItemLevel, 
						iBase.maxItemLevel);
					equip.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// Removes only this component once setup is done. It also runs when no IDs are set.
		Destroy(this);
	}
}
