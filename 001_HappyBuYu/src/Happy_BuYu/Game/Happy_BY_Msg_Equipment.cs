using System;
using System.Runtime.InteropServices;

namespace Happy_BuYu.Game
{
	// equipment (a medal); a class because the player's list entries are updated in place.
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class UserWeapon
	{
		public UInt32 iUWID;
		public int iLastTime;
		public short sPropID;
		public short sWearNum;
		public byte cLevelNum;
		public byte cPropUsed;
		public short sExperienceNum;
	}

	// equipment list (main port 0x4f, child message 12), followed by iAllWeaponNum UserWeapon records
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UserWeaponRes
	{
		public int iAllWeaponNum;
	}

	// equipment gained (main port 0x4f, child message 0x13)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UserAddEquipment
	{
		public int iPos;
		public UserWeapon userWeapon;
	}

	// another player's equipment (106), followed by usEquipmentNum UserWeapon records
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UseEquipmentNotice
	{
		public byte cMsgType;
		public byte cPos;
		public UInt32 iUserID;
		public ushort usEquipmentNum;
	}

	// equipment upgrade (107)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct EquipmentUpgradeNotice
	{
		public byte cMsgType;
		public byte cPos;
		public UserWeapon oneWeapon;
	}

	// equipment experience (109), followed by usEquipmentNum EquipmentExpInfo records
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetEquipmentExpRes
	{
		public byte cMsgType;
		public byte cPos;
		public ushort usEquipmentNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct EquipmentExpInfo
	{
		public UInt32 iUWID;
		public int iExperienceNum;
	}
}
