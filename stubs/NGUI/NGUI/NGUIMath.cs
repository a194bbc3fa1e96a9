// Stand-in for NGUI's NGUIMath: the few math helpers the other NGUI stand-ins share.
using UnityEngine;

public static class NGUIMath
{
    /// <summary>
    /// Where the pivot sits inside a widget: (0,0) bottom-left, (1,1) top-right.
    /// </summary>
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        float x = 0.5f;
        float y = 0.5f;
        if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.BottomLeft)
            x = 0f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight)
            x = 1f;
        if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight)
            y = 1f;
        else if (pv == UIWidget.Pivot.BottomLeft || pv == UIWidget.Pivot.Bottom || pv == UIWidget.Pivot.BottomRight)
            y = 0f;
        return new Vector2(x, y);
    }

    /// <summary>
    /// The share of the remaining distance a spring of the given strength covers in deltaTime.
    /// </summary>
    public static float SpringLerp(float strength, float deltaTime)
    {
        return 1f - Mathf.Exp(-strength * deltaTime);
    }

    /// <summary>
    /// The rectangle the widgets under child take, in the local space of root (rotation ignored):
    /// min is its bottom-left corner, max its top-right. False when there are no active widgets.
    /// </summary>
    public static bool CalculateRelativeWidgetBounds(Transform root, Transform child, out Vector2 min, out Vector2 max)
    {
        min = Vector2.zero;
        max = Vector2.zero;
        bool found = false;
        UIWidget[] ws = child.gameObject.GetComponentsInChildren<UIWidget>();
        foreach (UIWidget w in ws)
        {
            if (!w.enabled || !w.gameObject.activeInHierarchy)
                continue;
            Vector2 po = w.pivotOffset;
            float x0 = -po.x * w.width;
            float y0 = -po.y * w.height;
            Vector2 a = ToRoot(root, w.transform, new Vector2(x0, y0));
            Vector2 b = ToRoot(root, w.transform, new Vector2(x0 + w.width, y0 + w.height));
            Vector2 lo = new Vector2(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y));
            Vector2 hi = new Vector2(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
            if (!found)
            {
                min = lo;
                max = hi;
                found = true;
            }
            else
            {
                min = new Vector2(Mathf.Min(min.x, lo.x), Mathf.Min(min.y, lo.y));
                max = new Vector2(Mathf.Max(max.x, hi.x), Mathf.Max(max.y, hi.y));
            }
        }
        return found;
    }

    // A point in t's local space carried up to root's, through the positions and scales between.
    private static Vector2 ToRoot(Transform root, Transform t, Vector2 p)
    {
        while (t != null && t != root)
        {
            Vector3 s = t.localScale;
            Vector3 lp = t.localPosition;
            p = new Vector2(p.x * s.x + lp.x, p.y * s.y + lp.y);
            t = t.parent;
        }
        return p;
    }
}
