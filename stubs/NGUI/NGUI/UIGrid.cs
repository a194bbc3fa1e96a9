// Stand-in for NGUI's UIGrid: lays its active children out in cells of cellWidth x cellHeight,
// left to right (or top to bottom), maxPerLine to a line, in child order or sorted by name.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIChildLayout
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    protected virtual void Update()
    {
        RepositionIfAsked();
    }

    protected override void Place(List<Transform> children)
    {
        int x = 0;
        int y = 0;
        foreach (Transform t in children)
        {
            float z = t.localPosition.z;
            t.localPosition = (arrangement == Arrangement.Horizontal)
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);

            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}
