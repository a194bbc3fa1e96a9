/*
 * Equipment-use request packed to 11 bytes: three single bytes, then two UInt32 values at offsets
 * 3 and 7.
 */
using System;
using System.Runtime.InteropServices;

namespace Happy_BuYu.Game
{
	// 使用装备请求
	[StructLayout(LayoutKind.Sequential, Pack=1)]
	public struct UseEquipmentReq
	{
		public byte cMsgType;
		public byte cPos;
		public byte cErrorType;
		public UInt32 iWillUseEquipUWID;
		public UInt32 iUnUseEquipUWID;
	}
}
