// Stand-in for NGUI's UIPanel: holds the widgets below it with one alpha for them all, gives them
// their draw order and render queues, and may clip them to a region. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public const int startingRenderQueue = 3000;

    [SerializeField] protected float mAlpha = 1f;
    [SerializeField] protected int mDepth = 0;
    [SerializeField] protected UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] protected Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

    private List<UIWidget> m_lisWidgets = new List<UIWidget>();
    private List<Component> m_lisDepthUIs = new List<Component>();
    private bool m_bRebuild = true;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    /// <summary>
    /// Clip region: x and y are its center, z and w its width and height.
    /// </summary>
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    /// <summary>
    /// Size of the visible area: the clip region when clipping, the screen otherwise.
    /// </summary>
    public Vector2 GetViewSize()
    {
        if (mClipping != UIDrawCall.Clipping.None)
            return new Vector2(mClipRange.z, mClipRange.w);
        return new Vector2(Screen.width, Screen.height);
    }

    public void AddWidget(UIWidget w)
    {
        if (w != null && !m_lisWidgets.Contains(w))
        {
            m_lisWidgets.Add(w);
            m_bRebuild = true;
        }
    }

    public void RemoveWidget(UIWidget w)
    {
        if (m_lisWidgets.Remove(w))
        {
            w.drawCall = null;
            m_bRebuild = true;
        }
    }

    /// <summary>
    /// Adds a depth-sorted element that is not a widget (the game's UIDepth) to this panel.
    /// </summary>
    public void AddDepthUI(Component ui)
    {
        if (ui != null && !m_lisDepthUIs.Contains(ui))
        {
            m_lisDepthUIs.Add(ui);
            m_bRebuild = true;
        }
    }

    public void RemoveDepthUI(Component ui)
    {
        if (m_lisDepthUIs.Remove(ui))
            m_bRebuild = true;
    }

    /// <summary>
    /// Orders the widgets by depth (equal depths keep their order) and rebuilds their draw calls.
    /// </summary>
    public void SortWidgets()
    {
        m_lisWidgets.RemoveAll(w => w == null);
        List<UIWidget> sorted = new List<UIWidget>(m_lisWidgets);
        m_lisWidgets.Clear();
        // A stable insertion keeps widgets of equal depth in the order they joined.
        foreach (UIWidget w in sorted)
        {
            int i = m_lisWidgets.Count;
            while (i > 0 && m_lisWidgets[i - 1].depth > w.depth)
                --i;
            m_lisWidgets.Insert(i, w);
        }
        m_bRebuild = true;
    }

    /// <summary>
    /// Rebuilds the draw calls at once rather than at the end of the frame.
    /// </summary>
    public void Refresh()
    {
        SortWidgets();
        FillDrawCalls();
    }

    private void FillDrawCalls()
    {
        // One draw call a widget, queued from startingRenderQueue in depth order.
        for (int i = 0; i < m_lisWidgets.Count; ++i)
        {
            UIWidget w = m_lisWidgets[i];
            if (w.drawCall == null || w.drawCall.panel != this)
                w.drawCall = new UIDrawCall(this, startingRenderQueue + i);
            else
                w.drawCall.renderQueue = startingRenderQueue + i;
        }
        m_bRebuild = false;
    }

    protected virtual void LateUpdate()
    {
        if (m_bRebuild)
        {
            SortWidgets();
            FillDrawCalls();
        }
    }

    protected virtual void OnDisable()
    {
        foreach (UIWidget w in m_lisWidgets)
        {
            if (w != null)
                w.drawCall = null;
        }
        m_bRebuild = true;
    }

    /// <summary>
    /// The panel responsible for the given transform: the nearest one on it or its parents.
    /// </summary>
    public static UIPanel Find(Transform trans)
    {
        return Find(trans, false, -1);
    }

    /// <summary>
    /// As Find; with createIfMissing, a panel is added to the top of the hierarchy when none is
    /// found (on the given layer when layer is not -1).
    /// </summary>
    public static UIPanel Find(Transform trans, bool createIfMissing, int layer)
    {
        if (trans == null)
            return null;

        Transform t = trans;
        Transform top = trans;
        while (t != null)
        {
            UIPanel p = t.GetComponent<UIPanel>();
            if (p != null)
                return p;
            top = t;
            t = t.parent;
        }

        if (!createIfMissing)
            return null;

        UIPanel created = top.gameObject.AddComponent<UIPanel>();
        if (layer != -1)
            top.gameObject.layer = layer;
        return created;
    }
}
