namespace Happy_BuYu
{
    /// <summary>
    /// Asset groups of AssetUtil; particles are loaded with the rest of the game's assets, group 0.
    /// </summary>
    public enum EAssetType
    {
        EAT_Particle = 0,
    }
}
