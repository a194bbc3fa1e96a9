namespace Happy_BuYu
{
    /// <summary>
    /// Asset groups of AssetUtil.GetAsset: objects from the asset bundles are kept under group 0.
    /// </summary>
    public class ResLoadMethodEnum
    {
        public const int BYASSETBUNDLEOBJ = 0;
    }
}
