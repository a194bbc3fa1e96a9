namespace Happy_BuYu.Game
{
	// 离开原因 (RecordLeaveReasonDef.cReason)
	public enum enumLeaveType
	{
		TIME_OUT = 2,
	}
}
