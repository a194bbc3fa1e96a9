using System;
using System.Runtime.InteropServices;

namespace Happy_BuYu.Game
{
	// 使用道具 (24); the seat in the high nibble of cPosResult, the result in the low one.
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UsePropReq
	{
		public byte cMsgType;
		public byte cPosResult;
		public ushort iPropID;
		public short sExtraDataA;
		public short sExtraDataB;
		public int iExtraDataC;
	}

	// 购买道具 (100)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BuyPropReq
	{
		public byte cMsgType;
		public byte cErrorType;
		public byte cCostType;
		public ushort usBuyPropID;
		public ushort usBuyPropNum;
		public UInt32 uiCostMoney;
	}

	// 释放支援 (99)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RealseFishReq
	{
		public byte cMsgType;
		public byte cPos;
		public byte cErrorType;
		public byte cUseType;
		public ushort usUseID;
		public byte cThrowPoint;
	}

	// 拾取道具
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PickPropReq
	{
		public byte cMsgType;
		public byte cPos;
		public byte iClickId;
	}
}
