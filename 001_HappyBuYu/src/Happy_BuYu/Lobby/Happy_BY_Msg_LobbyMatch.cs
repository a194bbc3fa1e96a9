using System;
using System.Runtime.InteropServices;
using PokerUtil;

namespace Happy_BuYu.Lobby
{
	// Match, award and friend records held by BY_LbData (records of match info 14, award info 15, friend list 33)

	// A coming match
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MatchNoticeInfo
	{
		public int iMatchID;
		public int iBeginTime;
		public int iEndTime;
	}

	// Award of a rank range
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MatchAwardInfo
	{
		public int iRankBegin;
		public int iRankEnd;
		public int iPropID;
		public int iPropNum;
	}

	// One match rule
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MatchRuleInfo
	{
		[MyAttribute(128)]
		public string szRule;
	}

	// Standing in a running match
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class InMatchInfo
	{
		public int iMatchID;
		public int iScore;
		public int iRank;
	}

	// An activity award to take (see ReceiveVirtualAwardReqDef/ReceiveRealAwardReqDef)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class ReceiveAwardInfo
	{
		public int iActivityID;
		public int iAwardType;
		public int iPropID;
		public int iPropNum;
		public int iReceived;
	}

	// A friend, the receiver of a PresentGiftReqDef
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class FriendInfoDetail
	{
		public int iFriendID;
		[MyAttribute(32)]
		public string szUserName;
		[MyAttribute(32)]
		public string szNickName;
	}
}
