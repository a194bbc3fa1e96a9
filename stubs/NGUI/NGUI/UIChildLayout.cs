// Stand-in part shared by UIGrid and UITable: which children they lay out and when; each of them
// places the children its own way.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIChildLayout : MonoBehaviour
{
    public bool sorted = false;
    public bool hideInactive = true;
    public bool repositionNow = false;

    private bool m_bStarted;

    protected virtual void Start()
    {
        m_bStarted = true;
        Reposition();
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
        Place(children);
    }

    /// <summary>
    /// Repositions once when repositionNow was set; the subclass calls it from its frame method.
    /// </summary>
    protected void RepositionIfAsked()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    protected abstract void Place(List<Transform> children);
}
