namespace Happy_BuYu.Game
{
	// leave reasons (RecordLeaveReasonDef.cReason)
	public enum enumLeaveType
	{
		TIME_OUT = 2,
	}
}
