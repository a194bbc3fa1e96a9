namespace Happy_BuYu.Game
{
	// Asset groups of AssetUtil.GetAsset: the game's assets are all under group 0.
	public class eResource
	{
		public const int OTHER = 0;
	}
}
