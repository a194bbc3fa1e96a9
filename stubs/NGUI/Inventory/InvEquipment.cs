// Stand-in for NGUI's inventory example InvEquipment: the items a character wears, one a slot.
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
    private InvGameItem[] m_arrItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse - 1];

    /// <summary>
    /// Puts the item into the slot and returns what was there (null if empty). An item of another
    /// slot is refused and returned as it came. A null item empties the slot.
    /// </summary>
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (slot == InvBaseItem.Slot.None || slot == InvBaseItem.Slot._LastDoNotUse)
        {
            if (item != null)
                Debug.LogWarning("Can't equip \"" + item.name + "\" without an item slot");
            return item;
        }

        InvBaseItem baseItem = (item != null) ? item.baseItem : null;
        if (baseItem != null && baseItem.slot != slot)
            return item;

        int index = (int)slot - 1;
        InvGameItem prev = m_arrItems[index];
        m_arrItems[index] = item;
        return prev;
    }

    /// <summary>
    /// Puts the item into the slot of its kind and returns what was there.
    /// </summary>
    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null)
            return null;
        InvBaseItem baseItem = item.baseItem;
        if (baseItem == null)
        {
            Debug.LogWarning("Can't equip an item of unknown kind " + item.baseItemID);
            return item;
        }
        return Replace(baseItem.slot, item);
    }

    /// <summary>
    /// What the slot holds, or null.
    /// </summary>
    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        if (slot == InvBaseItem.Slot.None || slot == InvBaseItem.Slot._LastDoNotUse)
            return null;
        return m_arrItems[(int)slot - 1];
    }
}
