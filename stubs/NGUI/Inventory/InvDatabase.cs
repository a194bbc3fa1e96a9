// Stand-in for NGUI's inventory example InvDatabase: a list of item kinds on a scene object. Every
// enabled database is in InvDatabase.list; FindByID looks an item up across them.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
    private static List<InvDatabase> s_lisDatabases = new List<InvDatabase>();

    /// <summary>
    /// Identifies this database in 32-bit item ids (the high 16 bits).
    /// </summary>
    public int databaseID = 0;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    /// <summary>
    /// Every enabled database, in the order they were enabled.
    /// </summary>
    public static List<InvDatabase> list
    {
        get { return s_lisDatabases; }
    }

    protected virtual void OnEnable()
    {
        if (!s_lisDatabases.Contains(this))
            s_lisDatabases.Add(this);
    }

    protected virtual void OnDisable()
    {
        s_lisDatabases.Remove(this);
    }

    private InvBaseItem GetItem(int id16)
    {
        for (int i = 0; i < items.Count; ++i)
        {
            if (items[i] != null && items[i].id16 == id16)
                return items[i];
        }
        return null;
    }

    /// <summary>
    /// The item kind of a 32-bit id: database (databaseID) in the high 16 bits, id16 in the low.
    /// </summary>
    public static InvBaseItem FindByID(int id32)
    {
        int dbID = (id32 >> 16) & 0xFFFF;
        int id16 = id32 & 0xFFFF;
        for (int i = 0; i < s_lisDatabases.Count; ++i)
        {
            InvDatabase db = s_lisDatabases[i];
            if (db != null && db.databaseID == dbID)
                return db.GetItem(id16);
        }
        return null;
    }
}
