/*
 * Lays out the sub port's task notices byte for byte with no padding (Pack = 1). Unlike the main
 * port messages, they open with a single message type byte instead of MsgHeadDef, then the seat.
 */
using System;
using System.Runtime.InteropServices;

namespace Happy_BuYu.Game
{
	// task start (66); a class because the player keeps the current task or null.
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MissionStartNotice
	{
		public byte cMsgType;
		public byte cPos;
		public byte cMissionID;
		public byte cMissionType;
		public int iTimeLimit;
		[MyAttribute(3)]
		public ushort[] sKillTypeOrCollectPropID = new ushort[3];
		[MyAttribute(3)]
		public byte[] cKillNumOrCollectNum = new byte[3];
		public int iRewardGoldNum;
		[MyAttribute(3)]
		public int[] iPropID = new int[3];
		[MyAttribute(3)]
		public int[] iPropNum = new int[3];
	}

	// task end (67)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MissionFinishNotice
	{
		public byte cMsgType;
		public byte cPos;
		public byte cResultFlag;
		public int iRewardGoldNum;
		[MyAttribute(3)]
		public short[] sPropID = new short[3];
		[MyAttribute(3)]
		public short[] sPropNum = new short[3];
	}

	// beginner task start (68) and end (69)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class UdpNewPlayerTaskMsg
	{
		public byte cMsgType;
		public byte cPos;
		public byte cTaskID;
		public byte cTaskType;
		public ushort usTargetID;
		public ushort usTargetNum;
		public ushort usRewardID;
		public ushort usRewardNum;
	}
}
