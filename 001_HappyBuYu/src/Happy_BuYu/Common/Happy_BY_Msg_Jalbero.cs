using System;
using System.Runtime.InteropServices;
using PokerUtil;

namespace Happy_BuYu.Common
{
	// 大厅网站(登录、快速注册、日志)与购买网站的消息。它们的分发器不加LBMsgHeadDef，
	// 消息类型由iMsgType自带；应答不带头，以结果码开头。

	// 40965 用户登录，szPasswd为密码的MD5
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

	// iLoginResult 0成功，2密码错误，其它为登录错误
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UserLoginResDef
	{
		public uint iLoginResult;
		public uint iUserID;
		[MyAttribute(32)]
		public string szUserToken;
	}

	// 26 快速注册一个随机帐号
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

	// 注册得到的帐号和明文密码；失败时szMsgText为原因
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

	// 40966 登录日志 / 40967 打开应用日志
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

	// 日志、元宝兑换、赞助领取共用的应答头
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct JalberoCommonResDef
	{
		public int iResult;
	}

	// 购买网站：1001 用元宝兑换波克点，1002 领取赞助波克点
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct JalberoWebMoneyReqDef
	{
		public int iMsgType;
		public int iUserID;
		[MyAttribute(32)]
		public string szUserToken;
		public int iGameID;
		// 兑换消耗的元宝数，领取赞助时为0
		public int iYBNum;
	}

	// iMoney为得到的波克点
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct JalberoWebMoneyResDef
	{
		public int iResult;
		public int iMoney;
	}
}
