using System;
using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;

namespace Happy_BuYu.Game
{
	// Messages of the main (TCP) port; each starts with the common MsgHeadDef.

	// fishing props (0x25), followed by iAllPropNum PropInfoDef records
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BuYuUserPropInfoResDef
	{
		public MsgHeadDef msgHeadInfo;
		public int iAllPropNum;
	}

	// fishing main info (0x4f); the child message follows
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct FishMainInfoResDef
	{
		public MsgHeadDef msgHeadInfo;
		public byte cChildTypeMsg;
	}

	// player's second nickname (8)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PlayerExtraInfoMsg
	{
		public MsgHeadDef msgHeadInfo;
		public byte cPos;
		[MyAttribute(32)]
		public string szNickName2;
	}

	// player's poker coins (3)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UserExtraInfoMsg
	{
		public MsgHeadDef msgHeadInfo;
		public int iPokerMoney;
	}

	// sub port info (4)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ServerUdpInfoRes
	{
		public MsgHeadDef msgHeadInfo;
		public int iMaxTableForOnePort;
		public int iClientKickLimit;
	}

	// money query after a charge (6, up and down)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct HappySeeMoneyReq
	{
		public MsgHeadDef msgHeadInfo;
		public byte cResult;
		public UInt32 iMoney;
	}

	// poker coins to happy points (0x44)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct HappyClientExchangeRes
	{
		public MsgHeadDef msgHeadInfo;
		public int iResult;
		public int iPokerMoney;
		public int iPokerPoint;
	}

	// little game start (0x40, up and down), followed by iGameFishNum LittleGameFishDef records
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

	// little game fish hit (0x41, up and down)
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

	// little game end (0x42, up and down)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct LittleGameEndMsgDef
	{
		public MsgHeadDef msgHeadInfo;
		public int iTotalScore;
	}
}
