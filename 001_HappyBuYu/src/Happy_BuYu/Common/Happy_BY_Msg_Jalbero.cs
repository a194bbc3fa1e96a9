using System;
using System.Runtime.InteropServices;
using PokerUtil;

namespace Happy_BuYu.Common
{
	// Messages of the lobby web (sign-in, fast registration, logs) and of the purchase web. Their dispatchers add no LBMsgHeadDef:
	// the type travels in iMsgType. Answers have no header and start with a result.

	// 40965 sign-in; szPasswd is the MD5 of the password
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UserLoginMsgDef
	{
		public int iMsgType;
		[MyAttribute(16)]
		public byte[] szUserName;
		[MyAttribute(36)]
		public byte[] szPasswd;
		[MyAttribute(40)]
		public byte[] szMac;
		[MyAttribute(12)]
		public byte[] szOsName;
	}

	// iLoginResult 0 success, 2 wrong password, else a sign-in error
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UserLoginResDef
	{
		public uint iLoginResult;
		public uint iUserID;
		[MyAttribute(32)]
		public string szUserToken;
	}

	// 26 fast registration of a random account
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RandRegMsgDef
	{
		public int iMsgType;
		[MyAttribute(40)]
		public byte[] szMac;
		[MyAttribute(36)]
		public byte[] szUdid;
		public int iAgentId;
		[MyAttribute(16)]
		public byte[] cSpreadName;
		public int iRegFlag;
		[MyAttribute(36)]
		public byte[] szChannelUser;
	}

	// The registered account and its plain password; szMsgText is the reason of a failure
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RandRegResDef
	{
		public int iResult;
		[MyAttribute(16)]
		public string szUserName;
		[MyAttribute(36)]
		public string szPasswd;
		[MyAttribute(128)]
		public string szMsgText;
	}

	// 40966 login log / 40967 app-open log
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CellPhoneLogMsgDef
	{
		public int iMsgType;
		public int iUserID;
		public int iGameID;
		public int iAgentID;
		public int iPlatform;
		[MyAttribute(40)]
		public string szMac;
		[MyAttribute(16)]
		public string szVersion;
	}

	// Answer of the logs
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct JalberoCommonResDef
	{
		public int iResult;
	}

	// Purchase web: 1001 exchanges yuanbao for points, 1002 takes the sponsor points
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct JalberoWebMoneyReqDef
	{
		public int iMsgType;
		public int iUserID;
		[MyAttribute(32)]
		public string szUserToken;
		public int iGameID;
		// yuanbao to spend, 0 for the sponsor points
		public int iYBNum;
	}

	// iMoney is the points won
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct JalberoWebMoneyResDef
	{
		public int iResult;
		public int iMoney;
	}
}
