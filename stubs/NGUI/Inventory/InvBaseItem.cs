// Stand-in for NGUI's inventory example InvBaseItem: an item kind of a database (its name, the
// equipment slot it goes in, the level range it drops at, its icon).
[System.Serializable]
public class InvBaseItem
{
    public enum Slot
    {
        None,
        Weapon,
        Shield,
        Body,
        Shoulders,
        Bracers,
        Boots,
        Trinket,
        _LastDoNotUse,
    }

    /// <summary>
    /// Id within its database; InvDatabase.FindByID takes (databaseID << 16) | id16.
    /// </summary>
    public int id16 = 0;
    public string name = "New Item";
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
    public UIAtlas iconAtlas;
    public string iconName = "";
}
