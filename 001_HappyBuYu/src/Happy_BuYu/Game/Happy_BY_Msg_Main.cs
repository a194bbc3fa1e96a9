using System;
using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;

namespace Happy_BuYu.Game
{
	// Messages of the main (TCP) port; each starts with the common MsgHeadDef.

	// 捕鱼道具 (0x25), followed by iAllPropNum PropInfoDef records
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BuYuUserPropInfoResDef
	{
		public MsgHeadDef msgHeadInfo;
		public int iAllPropNum;
	}

	// 捕鱼主信息 (0x4f); the child message follows
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct FishMainInfoResDef
	{
		public MsgHeadDef msgHeadInfo;
		public byte cChildTypeMsg;
	}

	// 玩家第二昵称 (8)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PlayerExtraInfoMsg
	{
		public MsgHeadDef msgHeadInfo;
		public byte cPos;
		[MyAttribute(32)]
		public string szNickName2;
	}

	// 玩家波克币 (3)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UserExtraInfoMsg
	{
		public MsgHeadDef msgHeadInfo;
		public int iPokerMoney;
	}

	// 子端口信息 (4)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ServerUdpInfoRes
	{
		public MsgHeadDef msgHeadInfo;
		public int iMaxTableForOnePort;
		public int iClientKickLimit;
	}

	// 查询充值后的金钱 (6 上行与下行)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct HappySeeMoneyReq
	{
		public MsgHeadDef msgHeadInfo;
		public byte cResult;
		public UInt32 iMoney;
	}

	// 波克币兑换欢乐点 (0x44)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct HappyClientExchangeRes
	{
		public MsgHeadDef msgHeadInfo;
		public int iResult;
		public int iPokerMoney;
		public int iPokerPoint;
	}

	// 小游戏开始 (0x40 上行与下行), followed by iGameFishNum LittleGameFishDef records
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct LittleGameStartMsgDef
	{
		public MsgHeadDef msgHeadInfo;
		public int iRes;
		public int iTime;
		public int iGameFishNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct LittleGameFishDef
	{
		public int iFishType;
	}

	// 小游戏打中鱼 (0x41 上行与下行)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct LittleGameHitFishDef
	{
		public MsgHeadDef msgHeadInfo;
		public int iIndex;
		public byte cIfMissBefore;
		public int iScore;
		public int iComboScore;
		public int iComboTime;
	}

	// 小游戏结束 (0x42 上行与下行)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct LittleGameEndMsgDef
	{
		public MsgHeadDef msgHeadInfo;
		public int iTotalScore;
	}
}
