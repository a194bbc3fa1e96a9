// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget on the same object, or of the
// panel when the object holds a panel and no widget.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private UIWidget m_widget;
    private UIPanel m_panel;

    public float value
    {
        get
        {
            Cache();
            if (m_widget != null)
                return m_widget.alpha;
            if (m_panel != null)
                return m_panel.alpha;
            return 1f;
        }
        set
        {
            Cache();
            if (m_widget != null)
                m_widget.alpha = value;
            else if (m_panel != null)
                m_panel.alpha = value;
        }
    }

    private void Cache()
    {
        if (m_widget != null || m_panel != null)
            return;
        m_widget = GetComponent<UIWidget>();
        if (m_widget == null)
            m_panel = GetComponent<UIPanel>();
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from + (to - from) * factor;
    }
}
