/*
 * Defines the sub port's stage messages as packed structs (Pack = 1), each opening with a one-byte
 * cMsgType and holding its fields in wire order with no padding. Several are headers only: a count
 * in them (the low six bits of cFishNumDataLen, cNum, usFishTypeNum) says how many of the record
 * structs placed next in this file follow. Arrays and strings carry their length in MyAttribute.
 * ElectricFishNotice is a class, so its array exists as soon as it is built, while the struct
 * arrays stay null in a new value until assigned.
 */
using System;
using System.Runtime.InteropServices;

namespace Happy_BuYu.Game
{
	// sub port login request (1)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpLoginReqDef
	{
		public byte cMsgType;
		public int iUserID;
		public UInt32 iTableID;
		[MyAttribute(32)]
		public string szUserToken;
	}

	// sub port login answer (2), followed by (cFishNumDataLen & 63) UdpFishInTollGateDef records;
	// bits 6-15 of cFishNumDataLen hold the whole message length.
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpLoginResDef
	{
		public byte cMsgType;
		public byte cResutAndTGID;
		public ushort cTGSwatchAndLineup;
		public UInt32 iTGNowFrameIndex;
		/// <summary>
		/// Two values share this field: mask with 63 for the fish count and shift right by 6 for
		/// the message length. A 22-byte header plus three 17-byte fish gives 73 bytes, sent as 73
		/// &lt;&lt; 6 | 3 = 4675; then 4675 &amp; 63 = 3 and 4675 &gt;&gt; 6 = 73. The count can
		/// reach 63 and the length 1023.
		/// </summary>
		public ushort cFishNumDataLen;
		public byte cDupLeftTime;
		public UInt32 iLotteryLeijiMoney;
		public byte cTodayLotteryLeftCnt;
		public ushort usFreeEquipID;
		public ushort usFreeEquipLeftTime;
		public ushort usFreeEquipTotalTime;
	}

	// a fish already in the stage
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpFishInTollGateDef
	{
		/// <summary>
		/// Each record takes 17 bytes (four UInt32 and one byte), so record n starts 17 × n bytes
		/// after the end of UdpLoginResDef.
		/// </summary>
		public UInt32 iMainIDAndFishType;
		public UInt32 iMultiFishFlag;
		public UInt32 iTrackAndExtra;
		public UInt32 iScriptAndExtra;
		public byte cCarrySkill;
	}

	// heartbeat (3)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpHeartBeatNoticeDef
	{
		public byte cMsgType;
		/// <summary>
		/// A UInt32 frame count, like iTGNowFrameIndex in the login answer.
		/// </summary>
		public UInt32 iFrameInServer;
	}

	// stage change (8)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpTollGateNoticeDef
	{
		public byte cMsgType;
		public byte cShowEffect;
		public ushort cTGSwatchAndLineup;
	}

	// special fish appears (21)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SpeFishCreateNoticeDef
	{
		public byte cMsgType;
		public int iCreateFrame;
		public UInt32 iTrackOrScript;
		public short sFishType;
		public UInt32 iMainID;
		public UInt32 iMultiFishFlag;
		public byte cCarrySkill;
		public byte cIfGroupFish;
		public byte cFishLifeTime;
		public byte cCycle;
	}

	// fish attacks a gun (31)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct FishAttackNoticeDef
	{
		public byte cMsgType;
		public byte cAttackPos;
		public byte cShotID;
		public byte cShotType;
		public UInt32 iFishInfo;
	}

	// melee fish attack (35 up, 36 down)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpMeleeAttackDef
	{
		public byte cMsgType;
		public byte cPos;
		public UInt32 sMainID;
		public ushort usFishType;
		public byte cIntervalTime;
		public byte cFishNum;
		public byte cChangeNum;
	}

	// boss appears (41), followed by cNum BossDetail records
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BossAppearNotice
	{
		public byte cMsgType;
		public byte cStoryId;
		/// <summary>
		/// A byte, so one notice can list at most 255 bosses; each BossDetail record after it is 12
		/// bytes.
		/// </summary>
		public byte cNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BossDetail
	{
		public UInt32 iMainID;
		public UInt32 iFishType;
		public UInt32 iTrackID;
	}

	// player level (42)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CurrentPlayerLevel
	{
		public byte cMsgType;
		public byte cPlayerPos;
		public int iPlayerLevel;
		public int iPlayerExp;
	}

	// electric eel shock (44); a class because the sender fills the array of a new message.
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class ElectricFishNotice
	{
		public byte cMsgType;
		public byte cPos;
		public UInt32 iFish;
		/// <summary>
		/// Ten slots, matching MyAttribute(10), are made with each new notice.
		/// </summary>
		[MyAttribute(10)]
		public UInt32[] iAttackedFish = new UInt32[10];
	}

	// dungeon start (48)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct DupModelStartDef
	{
		public byte cMsgType;
		public byte cDupType;
		public UInt32 iDupLastTime;
		public UInt32 iWorldBossFrame;
	}

	// dungeon fish tide (50)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct DupFishRoundNotiDef
	{
		public byte cMsgType;
		public byte cCurRound;
		public byte cClearFish;
		public int iLastTime;
	}

	// fish status ends (54)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct FishStatusDisappearNoticeDef
	{
		public byte cMsgType;
		public UInt32 iMainID;
		public byte cSubID;
		public byte cRemoveFishSpeStatus;
	}

	// fish status begins (55)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct FishStatusAppearNoticeDef
	{
		public byte cMsgType;
		public UInt32 iMainID;
		public byte cSubID;
		public byte cContinuedTime;
		public UInt32 iExtraData;
	}

	// fish types kept out of random swatches (102)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ForbidRandSwatchCreateFish
	{
		public byte cMsgType;
		/// <summary>
		/// Has no initializer, so it is null in a new struct until a ten-entry array is assigned.
		/// </summary>
		[MyAttribute(10)]
		public ushort[] usFishType;
	}

	// fish types affected by the player count (104), followed by usFishTypeNum InfulenceFishDataInfo records
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PlayerNumInfluenceFishType
	{
		public byte cMsgType;
		/// <summary>
		/// Each InfulenceFishDataInfo after this header is one byte, so the records take
		/// usFishTypeNum bytes in all, and a fish type above 255 cannot be listed.
		/// </summary>
		public ushort usFishTypeNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct InfulenceFishDataInfo
	{
		public byte cFishType;
	}

	// player count factors (105)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PlayerNumInfluenceCoefficient
	{
		public byte cMsgType;
		public byte cCoefficient;
		public ushort usStartFrameIndex;
	}

	// room rate info (112)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BetValueInfoNotice
	{
		public byte cMsgType;
		public byte cBetValue;
		public byte cMinGunLev;
		public byte cMaxGunLev;
		public byte cLotteryLev;
		public byte cShowLottery;
		public UInt32 iServerTime;
		public byte cShendengPrice;
		public byte c99GunPrice;
		public byte cSkillStonePrice;
		public byte cSpeedSkillStone;
		public byte cViolentSkillStone;
		public byte cBloodSkillSkillStone;
		public byte cLockSkillStone;
		public byte cIceSkillStone;
		public byte cMiniHPValue;
		/// <summary>
		/// Five room amounts followed by five lists of six values; like every array of this struct,
		/// none is allocated in a new value.
		/// </summary>
		[MyAttribute(5)]
		public UInt32[] iLotteryRoomMoney;
		[MyAttribute(6)]
		public UInt32[] iLotteryPropIDNum1;
		[MyAttribute(6)]
		public UInt32[] iLotteryPropIDNum2;
		[MyAttribute(6)]
		public UInt32[] iLotteryPropIDNum3;
		[MyAttribute(6)]
		public UInt32[] iLotteryPropIDNum4;
		[MyAttribute(6)]
		public UInt32[] iLotteryPropIDNum5;
	}

	// world boss killed (130)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UdpWorldBossKilledNotice
	{
		public byte cMsgType;
		public UInt32 iMainID;
		public int iKillerID;
		[MyAttribute(32)]
		public string szKillerName;
		public byte cMilitaryLev;
		public int iGold;
		/// <summary>
		/// sDropProp and sDropPropNum both hold five shorts, so the two lists have the same length.
		/// </summary>
		[MyAttribute(5)]
		public short[] sDropProp;
		[MyAttribute(5)]
		public short[] sDropPropNum;
	}
}
