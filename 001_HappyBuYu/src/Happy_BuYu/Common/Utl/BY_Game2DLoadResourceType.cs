namespace Happy_BuYu.Common.Utl
{
    /// <summary>
    /// Asset groups of AssetUtil; the common data files are loaded under group 0.
    /// </summary>
    public enum BY_Game2DLoadResourceType
    {
        GL_LOAD_TYPE_COMMON = 0,
    }
}
