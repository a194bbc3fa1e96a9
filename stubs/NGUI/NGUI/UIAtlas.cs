// Stand-in for NGUI's UIAtlas: the named sprites one texture holds. No texture is kept: only the
// sprite names and, where known, their sizes in pixels (spriteSizes[i] is the size of
// spriteNames[i]), which sprites and sprite animations look up.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public List<string> spriteNames = new List<string>();
    public List<Vector2> spriteSizes = new List<Vector2>();

    /// <summary>
    /// Size of the named sprite; false when the atlas does not know it.
    /// </summary>
    public bool GetSpriteSize(string name, out int width, out int height)
    {
        width = 0;
        height = 0;
        int i = string.IsNullOrEmpty(name) ? -1 : spriteNames.IndexOf(name);
        if (i < 0 || i >= spriteSizes.Count || spriteSizes[i].x <= 0f || spriteSizes[i].y <= 0f)
            return false;
        width = Mathf.RoundToInt(spriteSizes[i].x);
        height = Mathf.RoundToInt(spriteSizes[i].y);
        return true;
    }

    /// <summary>
    /// Names of the sprites that start with the prefix, in name order.
    /// </summary>
    public List<string> GetListOfSprites(string prefix)
    {
        List<string> names = new List<string>();
        foreach (string n in spriteNames)
        {
            if (!string.IsNullOrEmpty(n) && (string.IsNullOrEmpty(prefix) || n.StartsWith(prefix)))
                names.Add(n);
        }
        names.Sort(string.CompareOrdinal);
        return names;
    }
}
