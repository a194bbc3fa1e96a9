namespace Happy_BuYu
{
    /// <summary>
    /// Asset groups of AssetUtil: the game's assets are all loaded under group 0.
    /// </summary>
    public class GameType
    {
        public const int JHBY = 0;
    }
}
