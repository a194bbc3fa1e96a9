// Stand-in for NGUI's UITable: lays its active children out in rows of `columns` (0: one row),
// each cell as large as the widgets of its child, cells `padding` apart, downward.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIChildLayout
{
    public int columns = 0;
    public Vector2 padding = Vector2.zero;

    protected virtual void LateUpdate()
    {
        RepositionIfAsked();
    }

    protected override void Place(List<Transform> children)
    {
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
