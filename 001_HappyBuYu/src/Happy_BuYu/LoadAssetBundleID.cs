namespace Happy_BuYu
{
    /// <summary>
    /// Asset groups of AssetUtil; the game scene loads its assets under group 0.
    /// </summary>
    public enum LoadAssetBundleID
    {
        load_asset_game = 0,
    }
}
