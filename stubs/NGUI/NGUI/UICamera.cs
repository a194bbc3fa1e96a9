// Stand-in for NGUI's UICamera: the event source of NGUI. NGUI's camera raycasts the pointer
// against colliders and sends OnHover/OnPress/OnClick/OnDrag/OnDrop/OnSelect to the object hit.
// Here the Player (or a test) names the object: Click/Hover/Select act as the pointer would,
// Notify sends one message as NGUI does.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>
    /// The object last clicked or selected; UIInput has focus while it is this object.
    /// </summary>
    public static GameObject selectedObject
    {
        get { return s_selected; }
        set { Select(value); }
    }

    private static GameObject s_selected;
    private static GameObject s_hovered;

    /// <summary>
    /// Sends the event message to the object, as NGUI does: nothing when the object is missing or
    /// inactive, no error when nothing on it answers. obj is the message's argument (or null).
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// True when the pointer could hit the object: it is active and has an enabled collider.
    /// </summary>
    public static bool IsHittable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
            return false;
        Collider c = go.GetComponent<Collider>();
        return c != null && c.enabled;
    }

    /// <summary>
    /// Moves the pointer onto the object (null: off everything): OnHover(false) to the object left,
    /// OnHover(true) to the new one.
    /// </summary>
    public static bool Hover(GameObject go)
    {
        if (go != null && !IsHittable(go))
            return false;
        if (s_hovered != go)
        {
            if (s_hovered != null)
                Notify(s_hovered, "OnHover", false);
            s_hovered = go;
            if (s_hovered != null)
                Notify(s_hovered, "OnHover", true);
        }
        return true;
    }

    /// <summary>
    /// A click as the pointer makes it: hover, OnPress(true), OnPress(false), selection, OnClick.
    /// False (and nothing sent) when the object cannot be hit: missing, inactive, or without an
    /// enabled collider, as a disabled button cannot be clicked in NGUI.
    /// </summary>
    public static bool Click(GameObject go)
    {
        if (!IsHittable(go))
            return false;
        Hover(go);
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Select(go);
        Notify(go, "OnClick", null);
        return true;
    }

    /// <summary>
    /// Gives the object the selection (keyboard focus): OnSelect(false) to the old one,
    /// OnSelect(true) to the new one.
    /// </summary>
    public static void Select(GameObject go)
    {
        if (s_selected == go)
            return;
        GameObject old = s_selected;
        s_selected = go;
        if (old != null)
            Notify(old, "OnSelect", false);
        if (go != null)
            Notify(go, "OnSelect", true);
    }

    protected virtual void OnDestroy()
    {
        s_selected = null;
        s_hovered = null;
    }
}
