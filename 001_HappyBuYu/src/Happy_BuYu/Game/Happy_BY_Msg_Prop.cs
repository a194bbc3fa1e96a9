/*
 * Byte-packed message layouts for activity config, scores, box opening, free equipment and gun
 * skin changes. With Pack = 1 each field follows the previous one with no padding, so the fixed
 * fields of ActivityScoreMsg take 3 + 2 + 12 = 17 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace Happy_BuYu.Game
{

	// 活动获取免费装备
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ActivityConfigMsg
	{
		public byte cMsgType;
		/// <summary>
		/// The struct layout alone does not fix the array length; MyAttribute is given 3 here and 7
		/// for cMilitaryAddition.
		/// </summary>
		[MyAttribute(3)]
		public byte[] cActivityBuyPrice;
		public byte cActivityBuyNum;

		public byte cRoomAddition;
		[MyAttribute(7)]
		public byte[] cMilitaryAddition;

		public ushort usMatchShotNum;
		public UInt32 uiScoreBeginTime;
		public UInt32 uiScoreEndTime;
		
		public int iActivityBulletNum;
		public int iActivityBagNum;
		public int iActivityBoxNum;
	}
	
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ActivityScoreMsg
	{
		public byte cMsgType;
		public byte cPos;
		public byte cMatchStatus;
		
		public ushort usShotNum;		
		public UInt32 uiActivityScore;
		public UInt32 uiActivityFinalScore;
		public UInt32 uiActivityTodayMaxScore;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ActivityOpenBoxMsg
	{
		public byte cMsgType;
		public byte cPos;
		public byte cRes;
		public byte cOpenBoxNum;
		public byte cOpenSocksNum;
		public ushort usBoxID;
		public ushort usSocksID;
	}
	
	/// <summary>
	/// Unlike the other structs here it has no cMsgType byte, and it packs to 4 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ActivityPropInfo
	{
		public ushort usPropID;
		public ushort usPropNum;
	}
	
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetFreeEquipMsg
	{
		public byte cMsgType;
		public byte cRes;
		public byte cPos;
		public ushort usGetEquipID;
		public ushort usNextEquipID;
		public ushort usLeftTime;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ChangeGunSkinMsg
	{
		public byte cMsgType;
		public byte cPos;
		public byte cGunSkin;
	}

}
