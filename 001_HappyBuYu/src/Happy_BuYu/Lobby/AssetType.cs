namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// AssetUtil groups of the lobby's assets: BY_LobbyMain loads the scene's assets, the common
    /// gun textures among them, into group 0.
    /// </summary>
    public class AssetType
    {
        public const int LB_COMMON = 0;
    }
}
