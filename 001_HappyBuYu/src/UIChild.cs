/*
 * Searches the childs list in order for the first GameObject whose name equals goName.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI元素
/// </summary>
public class UIChild : MonoBehaviour
{
    public List<GameObject> childs = new List<GameObject>();
    public GameObject GetChild(string goName)
    {
        for (int i = 0; i < childs.Count; i++)
        {
            if (childs[i].name == goName)
            {
                return childs[i];
            }
        }
        // Reached when nothing matches or the list is empty.
        return null;
    }
}
