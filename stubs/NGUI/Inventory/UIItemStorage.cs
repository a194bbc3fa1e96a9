// Stand-in for NGUI's inventory example UIItemStorage: a bag of maxItemCount numbered places that
// UIStorageSlots show and swap items with.
using System.Collections.Generic;
using UnityEngine;

public class UIItemStorage : MonoBehaviour
{
    public int maxItemCount = 8;

    private List<InvGameItem> m_lisItems = new List<InvGameItem>();

    /// <summary>
    /// The places of the bag, maxItemCount of them, null where empty.
    /// </summary>
    public List<InvGameItem> items
    {
        get
        {
            while (m_lisItems.Count < maxItemCount)
                m_lisItems.Add(null);
            return m_lisItems;
        }
    }

    /// <summary>
    /// What the place holds, or null (also for a place outside the bag).
    /// </summary>
    public InvGameItem GetItem(int slot)
    {
        return (slot >= 0 && slot < items.Count) ? m_lisItems[slot] : null;
    }

    /// <summary>
    /// Puts the item into the place and returns what was there. Outside the bag the item is
    /// refused and returned as it came.
    /// </summary>
    public InvGameItem Replace(int slot, InvGameItem item)
    {
        if (slot < 0 || slot >= items.Count)
            return item;
        InvGameItem prev = m_lisItems[slot];
        m_lisItems[slot] = item;
        return prev;
    }
}
