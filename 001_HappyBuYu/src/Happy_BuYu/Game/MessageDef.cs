/*
 * Holds the cIfMissBefore value that marks an earlier miss.
 */
namespace Happy_BuYu.Game
{
	public class MessageDef
	{
		// LittleGameHitFishDef.cIfMissBefore
		public enum STOC_LITTLEGAME
		{
			MISS_BEFORE = 1,
		}
	}
}
