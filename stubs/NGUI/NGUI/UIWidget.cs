// Stand-in for NGUI's UIWidget: the base of everything NGUI shows (sprites, labels, textures):
// color and alpha, size, pivot, depth, and the panel that holds it.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    [System.NonSerialized] public UIDrawCall drawCall;

    private UIPanel m_panel;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = Mathf.Clamp01(value); }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public virtual int width
    {
        get { return mWidth; }
        set { mWidth = Mathf.Max(value, 0); }
    }

    public virtual int height
    {
        get { return mHeight; }
        set { mHeight = Mathf.Max(value, 0); }
    }

    public int depth
    {
        get { return mDepth; }
        set
        {
            if (mDepth != value)
            {
                mDepth = value;
                if (m_panel != null)
                    m_panel.SortWidgets();
            }
        }
    }

    /// <summary>
    /// Offset of the pivot inside the widget rectangle: (0,0) bottom-left to (1,1) top-right.
    /// </summary>
    public Vector2 pivotOffset
    {
        get { return NGUIMath.GetPivotOffset(mPivot); }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    /// <summary>
    /// Snaps the widget to whole pixels. Sprites, labels and textures also take their natural size.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        pos.z = Mathf.Round(pos.z);
        transform.localPosition = pos;
    }

    protected void CreatePanel()
    {
        UIPanel p = UIPanel.Find(transform);
        if (p != m_panel)
        {
            if (m_panel != null)
                m_panel.RemoveWidget(this);
            m_panel = p;
            drawCall = null;
            if (m_panel != null)
                m_panel.AddWidget(this);
        }
    }

    protected virtual void OnEnable()
    {
        CreatePanel();
    }

    protected virtual void Start()
    {
        CreatePanel();
    }

    protected virtual void Update()
    {
        // A widget moved under another panel follows it, as NGUI does when the parent changes.
        if (m_panel == null || !NGUITools.IsChild(m_panel.transform, transform))
            CreatePanel();
    }

    protected virtual void OnDisable()
    {
        if (m_panel != null)
            m_panel.RemoveWidget(this);
        m_panel = null;
        drawCall = null;
    }
}
