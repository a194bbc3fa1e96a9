// Stand-in for NGUI's UIGrid: lays its active children out in cells of cellWidth x cellHeight,
// left to right (or top to bottom), maxPerLine to a line, in child order or sorted by name.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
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
    public bool sorted = false;
    public bool hideInactive = true;
    public bool repositionNow = false;

    private bool m_bStarted;

    protected virtual void Start()
    {
        m_bStarted = true;
        Reposition();
    }

    protected virtual void Update()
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
        {
            // A stable sort by name, so equal names keep their child order.
            List<Transform> byName = new List<Transform>();
            foreach (Transform t in children)
            {
                int at = byName.Count;
                while (at > 0 && string.CompareOrdinal(byName[at - 1].name, t.name) > 0)
                    --at;
                byName.Insert(at, t);
            }
            children = byName;
        }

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
