/*
 * Keeps a component registered with an enclosing UIPanel under a sortable depth value. Start sets
 * mStarted and registers. OnEnable registers again only after Start has run, and OnDisable
 * unregisters. Registration goes through CreatePanel, and Update retries it while no panel is
 * held. Changing depth removes and re-adds the component, and DepthUICompareFunc orders components
 * by ascending depth.
 */
using UnityEngine;
[ExecuteInEditMode]
public class UIDepth : MonoBehaviour
{
    [HideInInspector][SerializeField]
    protected bool mStarted = false;
    [HideInInspector][SerializeField]
    protected int mRenderQueue = 0;
    [HideInInspector][SerializeField]
    protected int mDepth = 10;
    [System.NonSerialized]
    public UIPanel panel;
    /// <summary>
    /// Frame of the last lookup attempt in Update, so the lookup runs at most once per frame.
    /// </summary>
    int mUpdateFrame = -1;
    #region OverRide

    protected void Start()
    {
        mStarted = true;
        OnStart();
    }
    protected virtual void OnEnable()
    {
        if (mStarted)
        {
            OnStart();
        }
    }
#endregion
    protected void RemoveFromPanel()
    {
        if (panel != null)
        {
            panel.RemoveDepthUI(this);
            panel = null;
        }
    }
    protected virtual void OnStart()
    {
        // Drops any held panel first, so the panel == null check in CreatePanel passes and a fresh
        // lookup runs.
        RemoveFromPanel();
        CreatePanel();
    }
  
    /// <summary>
    /// 获取或设置游戏对象的渲染设备队列中的位置。
    /// </summary>
    /// <value>The render queue.</value>
    public int renderQueue
    {
        get
        {
            return mRenderQueue;
        }
        set
        {
            if (mRenderQueue != value)
            {
                mRenderQueue = value;
                // Only the shared material changes, so every renderer using that material gets the
                // new queue.
                if (renderer != null && renderer.sharedMaterial != null)
                {
                    renderer.sharedMaterial.renderQueue = mRenderQueue;
                }
            }
        }
    }
    /// <summary>
    /// Create the panel that would be containing it, if necessary.
    /// 在UI面板上创建UIDepth，添加进去
    /// </summary>
    /// <returns></returns>
    public UIPanel CreatePanel()
    {
        // Nothing happens before Start, while disabled or inactive, or when a panel is already
        // held; the current panel, possibly null, is returned.
        if (mStarted && panel == null && enabled && NGUITools.GetActive(gameObject))
        {
            panel = UIPanel.Find(transform, true, gameObject.layer);
            if (panel != null)
            {
                panel.AddDepthUI(this);
                CheckLayer();
            }
        }
        return panel;
    }
    /// <summary>
    /// 检测的层级
    /// </summary>
    public void CheckLayer()
    {
        if (panel != null && panel.gameObject.layer != this.gameObject.layer)
        {
            Debug.LogWarning("You can't place widgets on a layer different than the UIPanel that manages them.\n" +
                              "If you want to move widgets to a different layer, parent them to a new panel instead.", this);
            gameObject.layer = panel.gameObject.layer;
        }
    }
   
    [System.Diagnostics.DebuggerHidden]
    [System.Diagnostics.DebuggerStepThrough]
    public static int DepthUICompareFunc(UIDepth left, UIDepth right)
    {
        // For example, depths 5 and 10 give -1, so the lower depth sorts first.
        if (left.mDepth < right.mDepth) return -1;
        else if (left.mDepth > right.mDepth) return 1;
        return 0;
    }
    /// <summary>
    /// 满足受它的面板控制的示例的渲染命令和渲染的次序
    /// </summary>
    /// <value>The depth.</value>
    public int depth
    {
        get
        {
            return mDepth;
        }
        set
        {
            if (mDepth != value)
            {
                // Removing before the change and re-adding after it lets the panel place this
                // component under its new depth.
                if (panel != null)
                    panel.RemoveDepthUI(this);
                mDepth = value;
                if (panel != null)
                {
                    panel.AddDepthUI(this);
                    if (!Application.isPlaying)
                        panel.SortWidgets();
                }
            }
        }
    }
   
    /// <summary>
    /// 在禁用窗口部件时移除此UIDepth。
    /// </summary>
    void OnDisable()
    {
        RemoveFromPanel();
    }
    /// <summary>
    /// 保证小部件可以自己寻找自己的面板如果有的话
    /// </summary>
    void Update()
    {
        // Retries every frame until CreatePanel finds a panel.
        if (panel == null)
        {
            int current = Time.frameCount;
            if (mUpdateFrame != current)
            {
                mUpdateFrame = current;
                CreatePanel();
            }
        }
    }
}
