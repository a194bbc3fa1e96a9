// Stand-in for NGUI's inventory example UIItemSlot: the base of UIEquipmentSlot and UIStorageSlot.
// It shows the item it observes (icon, background color, label) and moves items with the pointer:
// a click or drag picks the item up, a click or drop on another slot puts it there (swapping with
// what was there, which is then carried on).
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
    public UISprite icon;
    public UIWidget background;
    public UILabel label;

    // The item being carried by the pointer, shared by all slots.
    private static InvGameItem s_draggedItem;

    private InvGameItem m_item;
    private string m_strText = "";

    /// <summary>
    /// The item this slot shows.
    /// </summary>
    protected abstract InvGameItem observedItem { get; }

    /// <summary>
    /// Puts the item into the slot and returns what the slot gives back: the previous item, or
    /// the same item when refused.
    /// </summary>
    protected abstract InvGameItem Replace(InvGameItem item);

    protected virtual void OnClick()
    {
        if (s_draggedItem != null)
            OnDrop(null);
        else if (m_item != null)
            s_draggedItem = Replace(null);
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (s_draggedItem == null && m_item != null)
            s_draggedItem = Replace(null);
    }

    protected virtual void OnDrop(GameObject go)
    {
        if (s_draggedItem == null)
            return;
        InvGameItem item = Replace(s_draggedItem);
        // A refused item stays with the pointer; otherwise the pointer takes what was here.
        if (item != s_draggedItem)
            s_draggedItem = item;
    }

    protected virtual void Update()
    {
        InvGameItem item = observedItem;
        if (m_item != item)
        {
            m_item = item;
            InvBaseItem baseItem = (item != null) ? item.baseItem : null;

            if (label != null)
            {
                string text = (item != null) ? item.name : null;
                if (string.IsNullOrEmpty(m_strText))
                    m_strText = label.text;
                label.text = (text != null) ? text : m_strText;
            }

            if (icon != null)
            {
                if (baseItem == null || baseItem.iconAtlas == null)
                {
                    icon.enabled = false;
                }
                else
                {
                    icon.atlas = baseItem.iconAtlas;
                    icon.spriteName = baseItem.iconName;
                    icon.enabled = true;
                    icon.MakePixelPerfect();
                }
            }

            if (background != null)
                background.color = (item != null) ? item.color : Color.white;
        }
    }
}
