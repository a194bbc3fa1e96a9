namespace Happy_BuYu.Game
{
	// upstream message types of the sub port
	public enum enumClientKey
	{
		UDP_BUY_PROP_REQ = 100,
		UDP_INFULL_MONEY_REQ = 113,
		UDP_RECORD_LEAVE_REASON = 118,
	}
}
