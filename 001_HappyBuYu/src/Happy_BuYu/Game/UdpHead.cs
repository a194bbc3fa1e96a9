namespace Happy_BuYu.Game
{
	// 支援单位的上行消息号
	public enum UdpHead
	{
		CS_SHOT_SUPPORT_MINE = 39,
		CS_SHOT_SUPPORT_LOGISTIC = 40,
	}
}
