using System;
using System.Runtime.InteropServices;

namespace Happy_BuYu.Game
{
	// prop use (24); the seat in the high nibble of cPosResult, the result in the low one.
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

	// prop bought (100)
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

	// support released (99)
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

	// prop picked up
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PickPropReq
	{
		public byte cMsgType;
		public byte cPos;
		public byte iClickId;
	}
}
