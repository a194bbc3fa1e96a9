/*
 * Sequential layout with Pack = 1 puts each request's fields one after another in declaration
 * order with no padding. The fields after msgHead therefore form the request body in wire order,
 * and moving, adding or resizing a field shifts every later offset. Arrays and strings take the
 * sizes given by MyAttribute. Header-only requests, such as the props, match, mail-less info and
 * room-less queries, carry no body at all.
 */
using System;
using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;
using PokerUtil;

namespace Happy_BuYu.Lobby
{
	// Lobby web requests: each begins with an LBMsgHeadDef that HttpLogicDataPackDefault fills with type, user id and token.
	// The types are the ones BY_LbHttpMsgReq sends.

	// 1 authentication
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UserAuthenReqDef
	{
		/// <summary>
		/// Under Pack = 1 the body starts right after the header's last byte, so szVersion,
		/// iPlatform and szMac must keep this order and these MyAttribute sizes.
		/// </summary>
		public LBMsgHeadDef msgHead;
		[MyAttribute(16)]
		public string szVersion;
		public int iPlatform;
		[MyAttribute(40)]
		public string szMac;
	}

	// 3 props and equipment
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetPropAndEquipmentReqDef
	{
		/// <summary>
		/// Header only: this request has no body, so it is as long as LBMsgHeadDef alone.
		/// </summary>
		public LBMsgHeadDef msgHead;
	}

	// 4 equip medals
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct EquipMedalReqDef
	{
		public LBMsgHeadDef msgHead;
		/// <summary>
		/// Both slot arrays have the size in MyAttribute(5). In a struct they start null, since
		/// struct fields take no initializers, so a sender fills them in. PropOpenReqDef below is a
		/// class for that reason of allocation.
		/// </summary>
		[MyAttribute(5)]
		public int[] iEquipUUID;
		[MyAttribute(5)]
		public int[] iUnEquipUUID;
	}

	// 5 collect exchange ticket
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CollectExchangeTicketReqDef
	{
		public LBMsgHeadDef msgHead;
		/// <summary>
		/// Parallel arrays: iCollectPropNum[i] is the count for iCollectPropID[i], four slots each.
		/// </summary>
		[MyAttribute(4)]
		public int[] iCollectPropID;
		[MyAttribute(4)]
		public int[] iCollectPropNum;
	}

	// 7 sell goods
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SellGoodsReqDef
	{
		public LBMsgHeadDef msgHead;
		/// <summary>
		/// A sold item carries both an id and a uuid. BY_LbPlayerNode keys props by id and
		/// equipment by uuid, and iGoodsType travels with them.
		/// </summary>
		public int iGoodsType;
		public int iSellGoodsId;
		public int iUUID;
		public int iSellNum;
	}

	// 8 open a gift box: two prop ids and counts, allocated on construction
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class PropOpenReqDef
	{
		public LBMsgHeadDef msgHead;
		/// <summary>
		/// As a class, this type can create its arrays in initializers, sized 2 to match
		/// MyAttribute(2). Slot i of iPropNum goes with slot i of iPropID.
		/// </summary>
		[MyAttribute(2)]
		public int[] iPropID = new int[2];
		[MyAttribute(2)]
		public int[] iPropNum = new int[2];
	}

	// 9 exchange points
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ExchangeHappyPointReqDef
	{
		public LBMsgHeadDef msgHead;
		public int iHappyPointNum;
	}

	// 12 medal experience
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct AddMedalExpReqDef
	{
		public LBMsgHeadDef msgHead;
		/// <summary>
		/// The medal is named by uuid, the key BY_LbPlayerNode uses for equipment, while the prop
		/// is named by id.
		/// </summary>
		public int iUUID;
		public int iPropID;
		public int iPropNum;
	}

	// 13 collect info
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetCollectInfoReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 14 match info
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetMatchInfoReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 15 award info
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetAwardInfoReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 16 take a virtual award
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveVirtualAwardReqDef
	{
		public LBMsgHeadDef msgHead;
		/// <summary>
		/// Takes the award of ReceiveAwardInfo.iActivityID. The virtual form needs no delivery
		/// fields, unlike ReceiveRealAwardReqDef below.
		/// </summary>
		public int iActivityID;
	}

	// 17 take a real award
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveRealAwardReqDef
	{
		public LBMsgHeadDef msgHead;
		public int iActivityID;
		[MyAttribute(32)]
		public string szName;
		[MyAttribute(20)]
		public string szIDCard;
		[MyAttribute(16)]
		public string szPhone;
		[MyAttribute(8)]
		public string szPostCode;
		[MyAttribute(128)]
		public string szAddress;
	}

	// 18 point totals
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetPokerPointReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 19 monthly sign-in info
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetDailySignInfoReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 20 take the sign-in award
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveDailySignAwardReqDef
	{
		public LBMsgHeadDef msgHead;
		[MyAttribute(16)]
		public string szMonth;
	}

	// 25 refill blood
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct AddFullBloodReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 26 munition info
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetMunitionInfoReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 27 munition exchange
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MunitionExchangeReqDef
	{
		public LBMsgHeadDef msgHead;
		public int iTaskID;
	}

	// 30 gift exchange code
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetGiftsAwardReqDef
	{
		public LBMsgHeadDef msgHead;
		[MyAttribute(32)]
		public string szExchangCode;
	}

	// 31 shop goods
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetShopGoodsReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 32 buy goods
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BuyGoodsReqDef
	{
		public LBMsgHeadDef msgHead;
		/// <summary>
		/// The buy carries the client's current prop count and money next to the cost, not just the
		/// goods id.
		/// </summary>
		public int iGoodsID;
		public int iCurPropNum;
		public int iCurMoney;
		public int iCostMoney;
	}

	// 33 friend list
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetFriendListReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 34 present a gift
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PresentGiftReqDef
	{
		public LBMsgHeadDef msgHead;
		[MyAttribute(32)]
		public string szMyNickName;
		/// <summary>
		/// The receiver is named by id, nickname and user name, the fields a FriendInfoDetail
		/// holds, though in another order here.
		/// </summary>
		public int iFriendID;
		[MyAttribute(32)]
		public string szNickName;
		[MyAttribute(32)]
		public string szUserName;
		public int iPropId;
		public int iPropNum;
		/// <summary>
		/// As in BuyGoodsReqDef, the sender's own current count of the given prop travels with the
		/// gift.
		/// </summary>
		public int iCurPropNum;
		[MyAttribute(128)]
		public string szMessage;
	}

	// 35 mail
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetMailReqDef
	{
		public LBMsgHeadDef msgHead;
		[MyAttribute(32)]
		public string szNickName;
		public int iReceiveType;
	}

	// 36 gift bag info
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GiftBagReq
	{
		public LBMsgHeadDef msgHead;
	}

	// 37 buy a gift bag; szCurrentNums holds the current balances as "n|n|"
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BuyGiftBag
	{
		public LBMsgHeadDef msgHead;
		public int iGiftID;
		public int iGiftPrice;
		public int iCurrentMoney;
		/// <summary>
		/// iLastEndTime sits between the money fields and the balance string. Its four bytes are
		/// part of the body even when unused.
		/// </summary>
		public int iLastEndTime;
		[MyAttribute(128)]
		public string szCurrentNums;
	}

	// 38 take a gift bag
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetGiftBag
	{
		public LBMsgHeadDef msgHead;
		public int iGiftID;
		[MyAttribute(128)]
		public string szCurrentNums;
	}

	// 39 equip a gun skin
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct EquipGunSkinReqMsg
	{
		public LBMsgHeadDef msgHead;
		public int iUsePropID;
		public int iEquipSkinID;
		public int iCurrentNum;
		public int iLastEndTime;
	}

	// 42 room list
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetRoomListInfoReqDef
	{
		public LBMsgHeadDef msgHead;
		public int iGameID;
	}

	// 44 order query
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct OrdersQueryReq
	{
		public LBMsgHeadDef msgHead;
		/// <summary>
		/// Both order numbers are MyAttribute(64), the size RequestOrdersRes uses for
		/// sCenterOrderNo, so one taken from that answer fits this field's size.
		/// </summary>
		[MyAttribute(64)]
		public string sPlatformOrderNo;
		[MyAttribute(64)]
		public string sCenterOrderNo;
	}

	// 45 place an order
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RequestOrdersReq
	{
		public LBMsgHeadDef msgHead;
		public int iInfullAmount;
		public int iInfullType;
		public int iPlatform;
		[MyAttribute(40)]
		public string sMac;
		[MyAttribute(32)]
		public string sImsi;
		[MyAttribute(16)]
		public string sVersion;
		[MyAttribute(32)]
		public string sSource;
		[MyAttribute(64)]
		public string sThirdOrderNo;
		public int iAgentID;
		[MyAttribute(128)]
		public string sProductInfo;
		/// <summary>
		/// iInfullId and sProductName follow sProductInfo, so they come last in the body despite
		/// naming the product.
		/// </summary>
		public int iInfullId;
		[MyAttribute(64)]
		public string sProductName;
	}

	// 46 submit an iOS receipt; the receipt itself goes as "&data="
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct IOSSubmitReceiptReq
	{
		public LBMsgHeadDef msgHead;
		/// <summary>
		/// Only the order number is in the struct. The receipt itself is appended outside this
		/// layout, as noted above.
		/// </summary>
		[MyAttribute(64)]
		public string sCenterOrderNo;
	}

	// 47 activity share
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ActivityShareReqDef
	{
		public LBMsgHeadDef msgHead;
		/// <summary>
		/// The activity id and period pair appears in the same order in requests 47, 48 and 51.
		/// </summary>
		public int iActivityId;
		public int iActivityPeriod;
	}

	// 48 share info
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetShareInfoDef
	{
		public LBMsgHeadDef msgHead;
		public int iActivityId;
		public int iActivityPeriod;
	}

	// 49 gun strengthen
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GunStrengthenReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 50 prop award
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetPropAwardReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 51 activity rank
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ActivityRankReqDef
	{
		public LBMsgHeadDef msgHead;
		public int iActivityId;
		public int iActivityPeriod;
	}

	// 52 level gift info
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct LevelGiftBagInfoReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 53 take a level gift
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveLevelGiftBagReqDef
	{
		public LBMsgHeadDef msgHead;
		public int iGiftLevel;
	}

	// 54 open the integral box
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct OpenIntegralBoxReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 56 proxy info
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetProxyInfoReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 57 take the military rank award
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveMRAwardReqDef
	{
		public LBMsgHeadDef msgHead;
		/// <summary>
		/// szCurrentNums has the same name and MyAttribute(128) size as the balance string of
		/// BuyGiftBag.
		/// </summary>
		[MyAttribute(128)]
		public string szCurrentNums;
	}

	// 64 take the comment award
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveCommentAwardReqDef
	{
		public LBMsgHeadDef msgHead;
		/// <summary>
		/// This relates to BY_LbPlayerNode.m_bCanComment, which offers the award only while
		/// m_iLastCommentVersion is below BY_CenterServerManage.GetSubVersion(). For example, a
		/// last version of 3 against sub version 4 allows one take.
		/// </summary>
		public int iCommentVersion;
		[MyAttribute(128)]
		public string szCurrentNums;
	}
}
