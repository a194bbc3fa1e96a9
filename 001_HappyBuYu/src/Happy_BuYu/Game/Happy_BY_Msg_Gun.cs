using System;
using System.Runtime.InteropServices;

namespace Happy_BuYu.Game
{
	// 开炮 (5 上行与下行); a class because it travels boxed in inside messages.
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class UdpShotReqDef
	{
		public byte cMsgType;
		public byte cPos;
		public byte cShotID;
		public short sAngleValue;
		public ushort usShotLevel;
	}

	// 渔网打中 (6 上行与下行, 10 世界BOSS, 39 炸弹), followed by the fish count of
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

	// 特殊子弹 (84 下行)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpSpeShotReqDef
	{
		public byte cMsgType;
		public byte cShotID;
		public UInt32 iAngleValueTypePos;
	}

	// 特殊子弹打中 (84, 85 上行), followed by UdpShotDeadFishInfoDef records
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpSpeShotNetReqDef
	{
		public byte cMsgType;
		public byte cShotID;
		public ushort iPosAndFishNum;
	}

	// 买子弹 (16); a class because the table keeps the last one or null.
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class UdpBuyShotReqDef
	{
		public byte cMsgType;
		public byte cPos;
		public int iGoldNum;
	}

	// 开炮失败 (4)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpShotFailNoticeDef
	{
		public byte cMsgType;
		public byte cPos;
		public byte cShotID;
	}

	// 换炮 (9)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpChangeGunReqDef
	{
		public byte cMsgType;
		public byte cPos;
		public byte cChangGunLevel;
	}

	// 玩家附加信息 (19)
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

	// 血量 (27)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct LifeBloodNoticeDef
	{
		public byte cMsgType;
		public byte cPos;
		public UInt32 sLifeBloodValue;
	}

	// 能量 (28)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct EnergyNoticeDef
	{
		public byte cMsgType;
		public byte cPos;
		public byte cEnergyValue;
	}

	// 炮台状态消失 (33)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GunStatusDisappearNoticeDef
	{
		public byte cMsgType;
		public byte cPos;
		public byte cRemoveGunStatus;
	}

	// 炮台状态出现 (34)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GunStatusAppearNoticeDef
	{
		public byte cMsgType;
		public UInt32 iExtraData;
		public byte cContinuedTime;
		public byte cExtraDataB;
		public short sInstantBloodChange;
	}

	// 使用技能 (37)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UseSkillReqDef
	{
		public byte cMsgType;
		public byte cPos;
		public byte cSkillId;
		public byte cIfExtraShotInfo;
	}

	// 使用技能回应 (38), followed by UseSkilExtraInfoDef for the ice skill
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

	// 被动技能 (121)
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

	// 鱼子弹打中炮台 (32)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct FishShotHitGunDef
	{
		public byte cMsgType;
		public byte cShotID;
		public byte cIndex;
	}

	// 支援炸弹炸鱼 (39), followed by UdpShotDeadFishInfoDef records
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BombFishReq
	{
		public byte cMsgType;
		public byte cPosAndcNum;
		public byte cShotId;
		public ushort sPropId;
	}

	// 后勤支援 (40)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SupportReq
	{
		public byte cMsgType;
		public byte cPosAndAimPos;
		public ushort sPropId;
	}

	// 选座 (98)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SelectSeatReq
	{
		public byte cMsgType;
		public byte cPos;
		public sbyte cSelectSeat;
		public sbyte cCostMoney;
	}

	// 最高炮等级 (110)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetMaxGunLevelReq
	{
		public byte cMsgType;
		public byte cPos;
		public ushort usMaxGunLevel;
	}

	// 血量上限 (115)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BlooUpperLimitdNoticeDef
	{
		public byte cMsgType;
		public short sBlooUpperLimit;
	}

	// 踢出子端口 (26)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct KickOutFishServerDef
	{
		public byte cMsgType;
		public byte cPos;
		public byte cType;
	}

	// 波克币兑换 (113)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct InfullMoneyReq
	{
		public byte cMsgType;
		public UInt32 iPokerMoney;
		public UInt32 iMoney;
		public UInt32 iAddMility;
		public UInt32 iPreActIcon;
	}

	// 锁定金钱以便充值 (0x72)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct HappyLockMoneyReq
	{
		public byte cMsgType;
	}

	// 离开原因 (118)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RecordLeaveReasonDef
	{
		public byte cMsgType;
		public byte cReason;
	}

	// 购买场景记录 (119); a class because the sender fills the array of a new message.
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class RecordBuySceneMsgDef
	{
		public byte cMsgType;
		public byte cBuyID;
		[MyAttribute(7)]
		public ushort[] cSceneCnt = new ushort[7];
	}

	// 聊天 (29)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PlayerTalkInfoReqDef
	{
		public byte cMsgType;
		public byte cPos;
		[MyAttribute(64)]
		public string szTalkInfo;
	}

	// 表情 (30)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PlayerExpressionReqDef
	{
		public byte cMsgType;
		public byte cPos;
		public byte cExpressionIndex;
	}

	// 累计抽奖 (117)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct LeijiLotteryMsg
	{
		public byte cMsgType;
		public byte cBetVlaue;
		public byte cRes;
		public byte cLotteryIndex;
		public UInt32 iLeijiMoney;
	}

	// 世界BOSS排行 (129), followed by cRankInfoNum WorldBossRankInfo records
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

	// 小游戏准备 (131)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpLittleGameReadyMsg
	{
		public byte cMsgType;
		public byte cPos;
	}
}
