namespace Happy_BuYu.Game
{
	// upstream message types of the support units
	public enum UdpHead
	{
		CS_SHOT_SUPPORT_MINE = 39,
		CS_SHOT_SUPPORT_LOGISTIC = 40,
	}
}
