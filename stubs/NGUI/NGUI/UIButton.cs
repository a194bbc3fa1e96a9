// Stand-in for NGUI's UIButton: a clickable widget. Whether it can be clicked is whether its
// collider is enabled; it tints the color (not the alpha) of its widget while hovered, pressed or disabled.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    private static readonly Color s_hoverColor = new Color(0.88f, 0.78f, 0.59f, 1f);
    private static readonly Color s_pressedColor = new Color(0.72f, 0.64f, 0.48f, 1f);
    private static readonly Color s_disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    private UIWidget m_widget;
    private Color m_defaultColor;
    private bool m_bInit;

    /// <summary>
    /// Enabled while the button's collider is; setting it turns the collider on or off.
    /// </summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled)
                return false;
            Collider c = GetComponent<Collider>();
            return c != null && c.enabled;
        }
        set
        {
            Collider c = GetComponent<Collider>();
            if (c != null)
                c.enabled = value;
            SetColor(value ? DefaultColor() : s_disabledColor);
        }
    }

    private Color DefaultColor()
    {
        Init();
        return m_defaultColor;
    }

    private void Init()
    {
        if (m_bInit)
            return;
        m_bInit = true;
        m_widget = GetComponent<UIWidget>();
        m_defaultColor = (m_widget != null) ? m_widget.color : Color.white;
    }

    private void SetColor(Color c)
    {
        Init();
        if (m_widget != null)
        {
            // The tint leaves the widget's alpha as it is.
            c.a = m_widget.color.a;
            m_widget.color = c;
        }
    }

    void OnHover(bool isOver)
    {
        if (isEnabled)
            SetColor(isOver ? s_hoverColor : DefaultColor());
    }

    void OnPress(bool isPressed)
    {
        if (isEnabled)
            SetColor(isPressed ? s_pressedColor : DefaultColor());
    }
}
