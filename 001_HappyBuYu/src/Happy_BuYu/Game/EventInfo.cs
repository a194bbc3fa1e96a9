namespace Happy_BuYu.Game
{
	public enum EventInfo
	{
		// 特殊子弹爆炸打中的鱼, same body as the passive freeze shot
		SEND_SHOT_SPECIAL_EXPLOSION = 85,
	}
}
