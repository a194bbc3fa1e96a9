namespace Happy_BuYu.Game
{
	public enum EventInfo
	{
		// fish hit by a special shot's blast, same body as the passive freeze shot
		SEND_SHOT_SPECIAL_EXPLOSION = 85,
	}
}
