// Stand-in for NGUI's UITable: lays its active children out in rows of `columns` (0: one row),
// each cell as large as the widgets of its child, cells `padding` apart, downward.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public int columns = 0;
    public Vector2 padding = Vector2.zero;
    public bool sorted = false;
    public bool hideInactive = true;
    public bool repositionNow = false;

    private bool m_bStarted;

    protected virtual void Start()
    {
        m_bStarted = true;
        Reposition();
    }

    protected virtual void LateUpdate()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>
    /// Places the children now. Before Start it only asks for it, as NGUI does.
    /// </summary>
    public void Reposition()
    {
        if (!m_bStarted)
        {
            repositionNow = true;
            return;
        }

        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf)
                children.Add(t);
        }
        if (sorted)
            children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

        int count = children.Count;
        Vector2[] mins = new Vector2[count];
        Vector2[] maxs = new Vector2[count];
        for (int i = 0; i < count; ++i)
            NGUIMath.CalculateRelativeWidgetBounds(children[i], children[i], out mins[i], out maxs[i]);

        int cols = (columns > 0) ? columns : count;
        int rows = (cols > 0) ? (count + cols - 1) / cols : 0;

        // Each column is as wide as its widest cell, each row as tall as its tallest.
        float[] colWidth = new float[Mathf.Max(cols, 1)];
        float[] rowHeight = new float[Mathf.Max(rows, 1)];
        for (int i = 0; i < count; ++i)
        {
            int c = i % cols;
            int r = i / cols;
            colWidth[c] = Mathf.Max(colWidth[c], maxs[i].x - mins[i].x);
            rowHeight[r] = Mathf.Max(rowHeight[r], maxs[i].y - mins[i].y);
        }

        float y = 0f;
        for (int r = 0; r < rows; ++r)
        {
            float x = 0f;
            for (int c = 0; c < cols; ++c)
            {
                int i = r * cols + c;
                if (i >= count)
                    break;
                Transform t = children[i];
                // The cell's top-left corner sits at (x + padding, y - padding).
                Vector3 pos = t.localPosition;
                pos.x = x + padding.x - mins[i].x;
                pos.y = y - padding.y - maxs[i].y;
                t.localPosition = pos;
                x += colWidth[c] + padding.x * 2f;
            }
            y -= rowHeight[r] + padding.y * 2f;
        }
    }
}
