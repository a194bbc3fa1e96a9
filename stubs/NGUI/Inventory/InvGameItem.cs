// Stand-in for NGUI's inventory example InvGameItem: one item a player holds, of an item kind
// (baseItem), with a quality and an item level.
using UnityEngine;

[System.Serializable]
public class InvGameItem
{
    /// <summary>
    /// Twelve grades, worst first.
    /// </summary>
    public enum Quality
    {
        Junk,
        Poor,
        Worn,
        Plain,
        Sturdy,
        Fine,
        Improved,
        Crafted,
        Superior,
        Enchanted,
        Epic,
        Legendary,
    }

    [SerializeField] private int mBaseItemID = 0;
    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;

    private InvBaseItem m_baseItem;

    public InvGameItem(int id, InvBaseItem bi)
    {
        mBaseItemID = id;
        m_baseItem = bi;
    }

    public int baseItemID
    {
        get { return mBaseItemID; }
    }

    /// <summary>
    /// The item kind, looked up by id when not given.
    /// </summary>
    public InvBaseItem baseItem
    {
        get
        {
            if (m_baseItem == null)
                m_baseItem = InvDatabase.FindByID(mBaseItemID);
            return m_baseItem;
        }
    }

    /// <summary>
    /// Quality and kind, e.g. "Epic Sword".
    /// </summary>
    public string name
    {
        get { return (baseItem == null) ? null : quality + " " + baseItem.name; }
    }

    /// <summary>
    /// Color of the item's name: grey for the worst grades, through white, green and blue, to
    /// purple and orange for the best.
    /// </summary>
    public Color color
    {
        get
        {
            if (quality <= Quality.Worn) return new Color(0.6f, 0.6f, 0.6f, 1f);
            if (quality <= Quality.Fine) return Color.white;
            if (quality <= Quality.Crafted) return new Color(0.2f, 1f, 0.2f, 1f);
            if (quality <= Quality.Enchanted) return new Color(0.3f, 0.5f, 1f, 1f);
            if (quality == Quality.Epic) return new Color(0.7f, 0.3f, 1f, 1f);
            return new Color(1f, 0.6f, 0.1f, 1f);
        }
    }
}
