namespace PokerCommon.Util
{
    /// <summary>
    /// The groups AssetUtil caches assets under.
    /// </summary>
    public class AssetCacheUtil
    {
        public class AssetType
        {
            // UI textures are loaded with the rest of the scene's assets, in group 0.
            public const int ASSET_UI_TEXTURE = 0;
        }
    }
}
