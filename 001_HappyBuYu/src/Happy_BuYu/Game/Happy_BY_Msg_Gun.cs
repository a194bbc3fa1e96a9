using System;
using System.Runtime.InteropServices;

namespace Happy_BuYu.Game
{
	// shot (5, up and down); a class because it travels boxed in inside messages.
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class UdpShotReqDef
	{
		public byte cMsgType;
		public byte cPos;
		public byte cShotID;
		public short sAngleValue;
		public ushort usShotLevel;
	}

	// net hit (6 up and down, 10 world boss, 39 bomb), followed by the fish count of
	// UdpShotDeadFishInfoDef records, then one UdpDeadFishExtraInfoDef for each record with cExtraInfo set.
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpShotNetReqDef
	{
		public byte cMsgType;
		public byte cShotID;
		public UInt32 iPosAndGoldNum;
		public ushort sBetAndFishNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpShotDeadFishInfoDef
	{
		public UInt32 iFishMainID;
		public byte cFishSubID;
		public ushort sFishType;
		public byte cExtraInfo;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpDeadFishExtraInfoDef
	{
		[MyAttribute(5)]
		public UInt32[] iDropPropInfo;
		public UInt32 iRewardGoldNum;
	}

	// special shot (84 down)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpSpeShotReqDef
	{
		public byte cMsgType;
		public byte cShotID;
		public UInt32 iAngleValueTypePos;
	}

	// special shot hit (84, 85 up), followed by UdpShotDeadFishInfoDef records
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpSpeShotNetReqDef
	{
		public byte cMsgType;
		public byte cShotID;
		public ushort iPosAndFishNum;
	}

	// bullets bought (16); a class because the table keeps the last one or null.
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class UdpBuyShotReqDef
	{
		public byte cMsgType;
		public byte cPos;
		public int iGoldNum;
	}

	// shot failed (4)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpShotFailNoticeDef
	{
		public byte cMsgType;
		public byte cPos;
		public byte cShotID;
	}

	// gun change (9)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpChangeGunReqDef
	{
		public byte cMsgType;
		public byte cPos;
		public byte cChangGunLevel;
	}

	// player's extra info (19)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PlayerExtraInfoNoticeDef
	{
		public byte cMsgType;
		public byte cPos;
		public UInt32 iUserID;
		public byte cBlood;
		public short sBloodUpperLimit;
		public byte cCurGunLevel;
		public byte cMaxGunLevel;
		public UInt32 iGoldNum;
		public byte cCurExpLevel;
		public UInt32 iCurExpValue;
		public byte cDisplayPos;
		public byte cEnergyValue;
		public UInt32 iIceGunSkinLastTime;
		public UInt32 iFashGunBaseSkinLastTime;
		public UInt32 iMilitaryValue;
		public byte cGunSkin;
		public byte cHeadIcon;
	}

	// blood (27)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct LifeBloodNoticeDef
	{
		public byte cMsgType;
		public byte cPos;
		public UInt32 sLifeBloodValue;
	}

	// energy (28)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct EnergyNoticeDef
	{
		public byte cMsgType;
		public byte cPos;
		public byte cEnergyValue;
	}

	// gun status ends (33)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GunStatusDisappearNoticeDef
	{
		public byte cMsgType;
		public byte cPos;
		public byte cRemoveGunStatus;
	}

	// gun status begins (34)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GunStatusAppearNoticeDef
	{
		public byte cMsgType;
		public UInt32 iExtraData;
		public byte cContinuedTime;
		public byte cExtraDataB;
		public short sInstantBloodChange;
	}

	// skill use (37)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UseSkillReqDef
	{
		public byte cMsgType;
		public byte cPos;
		public byte cSkillId;
		public byte cIfExtraShotInfo;
	}

	// skill use answer (38), followed by UseSkilExtraInfoDef for the ice skill
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UseSkillNoticeDef
	{
		public byte cMsgType;
		public byte cPos;
		public byte SkillId;
		public byte cMsgInfo;
		public byte cCostSkillStone;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UseSkilExtraInfoDef
	{
		[MyAttribute(12)]
		public byte[] cExtraInfo;
	}

	// passive skill (121)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PassiveSkillExecuteMsg
	{
		public byte cMsgType;
		public byte cPos;
		public byte cSkillType;
		public byte cExtraInfo;
		public ushort usTargetX;
		public ushort usTargetY;
	}

	// fish bullet hits a gun (32)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct FishShotHitGunDef
	{
		public byte cMsgType;
		public byte cShotID;
		public byte cIndex;
	}

	// support bomb hits fish (39), followed by UdpShotDeadFishInfoDef records
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BombFishReq
	{
		public byte cMsgType;
		public byte cPosAndcNum;
		public byte cShotId;
		public ushort sPropId;
	}

	// logistic support (40)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SupportReq
	{
		public byte cMsgType;
		public byte cPosAndAimPos;
		public ushort sPropId;
	}

	// seat choice (98)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SelectSeatReq
	{
		public byte cMsgType;
		public byte cPos;
		public sbyte cSelectSeat;
		public sbyte cCostMoney;
	}

	// highest gun level (110)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetMaxGunLevelReq
	{
		public byte cMsgType;
		public byte cPos;
		public ushort usMaxGunLevel;
	}

	// maximum blood (115)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BlooUpperLimitdNoticeDef
	{
		public byte cMsgType;
		public short sBlooUpperLimit;
	}

	// kicked out of the sub port (26)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct KickOutFishServerDef
	{
		public byte cMsgType;
		public byte cPos;
		public byte cType;
	}

	// poker coin exchange (113)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct InfullMoneyReq
	{
		public byte cMsgType;
		public UInt32 iPokerMoney;
		public UInt32 iMoney;
		public UInt32 iAddMility;
		public UInt32 iPreActIcon;
	}

	// money locked for a charge (0x72)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct HappyLockMoneyReq
	{
		public byte cMsgType;
	}

	// leave reason (118)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RecordLeaveReasonDef
	{
		public byte cMsgType;
		public byte cReason;
	}

	// buy scene record (119); a class because the sender fills the array of a new message.
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class RecordBuySceneMsgDef
	{
		public byte cMsgType;
		public byte cBuyID;
		[MyAttribute(7)]
		public ushort[] cSceneCnt = new ushort[7];
	}

	// chat (29)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PlayerTalkInfoReqDef
	{
		public byte cMsgType;
		public byte cPos;
		[MyAttribute(64)]
		public string szTalkInfo;
	}

	// emote (30)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PlayerExpressionReqDef
	{
		public byte cMsgType;
		public byte cPos;
		public byte cExpressionIndex;
	}

	// accumulated lottery (117)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct LeijiLotteryMsg
	{
		public byte cMsgType;
		public byte cBetVlaue;
		public byte cRes;
		public byte cLotteryIndex;
		public UInt32 iLeijiMoney;
	}

	// world boss ranking (129), followed by cRankInfoNum WorldBossRankInfo records
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct WorldBossRankListNotice
	{
		public byte cMsgType;
		public byte cMyRank;
		public int iMyBombMoney;
		public int iTotalBombMoney;
		public byte cRankInfoNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct WorldBossRankInfo
	{
		[MyAttribute(32)]
		public string szNickName;
		public int iBombMoney;
	}

	// little game ready (131)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpLittleGameReadyMsg
	{
		public byte cMsgType;
		public byte cPos;
	}
}
