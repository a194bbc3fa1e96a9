/*
 * Two message structs without a StructLayout attribute; both begin with a cMsgType byte, and the
 * notice also carries text.
 */
using System;

namespace Happy_BuYu.Game
{
	public struct GameBullNotice
	{
		public byte cMsgType;
		public byte cMilitaryLev;
		public byte cRoomType;
		[MyAttribute(200)]
		public string szBullContent;
	}

	public struct PlayerInfoUpdateMsg
	{
		public byte cMsgType;
		public byte cPos;
		public UInt32 iMoney;
		public UInt32 iMilitaryValue;
	}
}
