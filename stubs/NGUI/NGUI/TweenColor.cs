// Stand-in for NGUI's TweenColor: tweens the color of the widget on the same object.
using UnityEngine;

/// <summary>
/// Blends each channel from toward to by factor into the widget's color, if any.
/// </summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    private UIWidget m_widget;

    public Color value
    {
        get
        {
            UIWidget w = Widget();
            return (w != null) ? w.color : Color.white;
        }
        set
        {
            UIWidget w = Widget();
            if (w != null)
                w.color = value;
        }
    }

    private UIWidget Widget()
    {
        if (m_widget == null)
            m_widget = GetComponent<UIWidget>();
        return m_widget;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = new Color(
            from.r + (to.r - from.r) * factor,
            from.g + (to.g - from.g) * factor,
            from.b + (to.b - from.b) * factor,
            from.a + (to.a - from.a) * factor);
    }
}
