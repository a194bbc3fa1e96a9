// Stand-in for NGUI's NGUITools: helpers for active state, layers, random numbers and hierarchy.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// True when the object exists and is active in the hierarchy.
    /// </summary>
    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    /// <summary>
    /// Puts the object and everything below it on the layer.
    /// </summary>
    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null)
            return;
        go.layer = layer;
        SetChildLayer(go.transform, layer);
    }

    /// <summary>
    /// Puts everything below t (not t itself) on the layer.
    /// </summary>
    public static void SetChildLayer(Transform t, int layer)
    {
        if (t == null)
            return;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }

    /// <summary>
    /// A random integer from min to max, both included.
    /// </summary>
    public static int RandomRange(int min, int max)
    {
        if (min >= max)
            return min;
        return Random.Range(min, max + 1);
    }

    /// <summary>
    /// True when child is parent or lies below it.
    /// </summary>
    public static bool IsChild(Transform parent, Transform child)
    {
        if (parent == null || child == null)
            return false;
        while (child != null)
        {
            if (child == parent)
                return true;
            child = child.parent;
        }
        return false;
    }
}
