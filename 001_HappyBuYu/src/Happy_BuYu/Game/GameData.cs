/*
 * Holds constant prop ids, nested under PropsVO, for game code.
 */
namespace Happy_BuYu.Game
{
	public class GameData
	{
		public class PropsVO
		{
			// mine, nuclear bomb
			public const int BOMB_365 = 365;
			public const int BOMB_368 = 368;
		}
	}
}
