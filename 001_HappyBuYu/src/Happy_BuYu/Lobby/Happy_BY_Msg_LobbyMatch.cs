using System;
using System.Runtime.InteropServices;
using PokerUtil;

namespace Happy_BuYu.Lobby
{
	// 比赛、奖励与好友记录(BY_LbData持有；比赛信息14、奖励信息15、好友列表33的记录)

	// 赛程预告
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MatchNoticeInfo
	{
		public int iMatchID;
		public int iBeginTime;
		public int iEndTime;
	}

	// 名次区间的奖励
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MatchAwardInfo
	{
		public int iRankBegin;
		public int iRankEnd;
		public int iPropID;
		public int iPropNum;
	}

	// 比赛规则条目
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class MatchRuleInfo
	{
		[MyAttribute(128)]
		public string szRule;
	}

	// 正式比赛中的成绩
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class InMatchInfo
	{
		public int iMatchID;
		public int iScore;
		public int iRank;
	}

	// 可领取的活动奖励(领取见ReceiveVirtualAwardReqDef/ReceiveRealAwardReqDef)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class ReceiveAwardInfo
	{
		public int iActivityID;
		public int iAwardType;
		public int iPropID;
		public int iPropNum;
		public int iReceived;
	}

	// 好友，赠送时用作PresentGiftReqDef的对象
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
