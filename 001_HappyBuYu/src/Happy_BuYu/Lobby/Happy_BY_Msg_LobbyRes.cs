using System;
using System.Runtime.InteropServices;
using PokerUtil;

namespace Happy_BuYu.Lobby
{
	// Lobby web answers: no header, HttpDispatcher hands them over under the type of their request. Each starts with a result;
	// an answer whose first byte is 255 is a CommonRes error (iResult -1). Variable answers start with the header below; its counts
	// give how many records follow it.

	// Error answer
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CommonRes
	{
		public int iResult;
		[MyAttribute(256)]
		public string szMsgText;
	}

	// 1 authentication
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UserAuthenResDef
	{
		public int iResult;
		public int iPokerMoney;
		public int iHappyPoint;
		public int iTicket;
		public int iBuYuLevel;
		public int iBuYuExperience;
		public int iVipType;
		public int iCenterServerID;
		public int iSubServerID;
		public int iMilitaryRankVal;
		public int iChargeCount;
		public int iIntegralNum;
		public int iPurpleStarMedal;
		public int iLuckVal;
		public int iReceiveMRAward;
		public int iLastCommentVersion;
		public int iNewPlayer;
		// Purchase tiers that had double points; -1 turns doubling off, 0 is an empty slot
		[MyAttribute(8)]
		public int[] iBuyPointDouble;
		public int iMaxHP;
		public int iGunLev;
		public int iUserGender;
		public int iUserIcon;
		public int iIconInvalidTime;
		[MyAttribute(20)]
		public string szNoticeTime;
		public int iBlood;
		public int iRecoverSpeed;
		public int iRecoverCost;
		public int iCollectEndTime;
		public int iServerTime;
		[MyAttribute(32)]
		public string szNickName;
		[MyAttribute(32)]
		public string szUserName;
		public int iNextMonthLeftTime;
		public int iSignLeftTime;
		public int iSignDay;
		// starts with "yyyy-MM"
		[MyAttribute(16)]
		public string szMonth;
	}

	// 3 props and equipment: header, iPropNum UserPropDef, iEquipmentNum EquipmentInfoDef
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetPropAndEquipmentResDef
	{
		public int iResult;
		public int iPropNum;
		public int iEquipmentNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UserPropDef
	{
		public int iPropID;
		public int iPropNum;
		public int iPropUsed;
		public int iLastTime;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct EquipmentInfoDef
	{
		public int iUUID;
		public int iEquipmentID;
		public int iLevel;
		public int iExp;
	}

	// 7 sell goods
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SellGoodsResDef
	{
		public int iErrorType;
		public int iGoodsType;
		public int iGoodsID;
		public int iUUID;
		public int iSellNum;
		public int iGetType;
		public int iGetNum;
	}

	// 8 open a gift box
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PropOpenResDef
	{
		public int iErrorType;
		[MyAttribute(2)]
		public int[] iPropID;
		public int iAwardType;
		public int iAwardValue;
		public int iAwardPropID;
		public int iUUID;
	}

	// 9 exchange points
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ExchangeHappyPointResDef
	{
		public int iResult;
		public int iPokerMoneyNum;
		public int iHappyPointNum;
		public int iMilitaryRankVal;
		public int iActivityGold;
	}

	// 18 point totals
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetPokerPointResDef
	{
		public int iResult;
		public int iHappyPoint;
		public int iPokerMoney;
		public int iIntegral;
	}

	// 19 monthly sign-in info: header, iTotalDays DailySignInfo
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetDailySignInfoResDef
	{
		public int iResult;
		[MyAttribute(16)]
		public string szMonth;
		public int iTotalDays;
	}

	// Award of one sign-in day; iPropID -1 means several gifts
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct DailySignInfo
	{
		public int iPropID;
		public int iPropNum;
	}

	// 20 sign-in award: header, iGiftNum PropInfo
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveDailySignAwardResDef
	{
		public int iResult;
		public int iLeftTime;
		public int iMonthLeftTime;
		public int iGiftNum;
	}

	// An award; iPropID 0 stands for points
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PropInfo
	{
		public int iPropID;
		public int iRewardNum;
	}

	// 25 refill blood
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct AddFullBloodResDef
	{
		public int iResult;
		public int iCostMoney;
	}

	// 26 munition info: header, iCollectGroupNum MunitionInfoDef
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetMunitionInfoResDef
	{
		public int iResult;
		public int iLeftTime;
		public int iCollectGroupNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MunitionInfoDef
	{
		public int iTaskID;
		[MyAttribute(5)]
		public int[] iMunitionPropID;
		[MyAttribute(5)]
		public int[] iMunitionPropNum;
		public int iRewardType;
		public int iPropID;
		public int iRewardNum;
		public int iIfReceived;
	}

	// 27 munition exchange: five spent slots, iType 1 a prop id, 2 an equipment uuid
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MunitionExchangeResDef
	{
		public int iResult;
		[MyAttribute(5)]
		public int[] iType;
		[MyAttribute(5)]
		public int[] iPropIdOrUUID;
		[MyAttribute(5)]
		public int[] iCollectPropNum;
		public int iRewardType;
		public int iPropID;
		public int iUUID;
		public int iRewardNum;
	}

	// 30 gift exchange code: header, iGoodsNum PropInfo
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GiftAwardInfoResDef
	{
		public int iResult;
		public int iGoodsNum;
	}

	// 31 shop goods: header, iSysSellGoodsNum ShopGoodsInfo
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetShopGoodsResDef
	{
		public int iResult;
		public int iSysSellGoodsNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ShopGoodsInfo
	{
		public int iGoodsID;
		public int iGoodsType;
		public int iPropID;
		public int iSellNum;
		public int iPriceType;
		public int iSellPrice;
		public int iSalePrice;
		public int iSaleEndTime;
	}

	// 32 buy goods
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BuyGoodsResDef
	{
		public int iErrorType;
		public int iGoodsType;
		public int iBuyGoodsId;
		public int iBuyNum;
		public int iUUID;
		public int iCostType;
		public int iCostNum;
	}

	// 34 present a gift
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PresentGiftResDef
	{
		public int iResult;
	}

	// 35 mail: header, iMailNum MailInfo
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetMailResDef
	{
		public int iResult;
		public int iMailNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MailInfo
	{
		public int iSenderUserID;
		[MyAttribute(32)]
		public string szUserName;
		[MyAttribute(32)]
		public string szNickName;
		public int iPropID;
		public int iPropNum;
		[MyAttribute(32)]
		public string szPropName;
	}

	// 36 gift bag info: header; per bag a GiftBagDef and iGiftBagContentNum entries. Each entry is a
	// GiftBagType; monthly rights add a RightTypeGiftBagInfo and RightsQty GiftBagNormalGood, any other kind one GiftBagTimevalGood
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GiftBagRes
	{
		public int iRes;
		public int iGiftBagNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GiftBagDef
	{
		public int iGiftID;
		public int iMoney;
		public int iGiftBagContentNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GiftBagType
	{
		public int iType;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RightTypeGiftBagInfo
	{
		public int RightsStartTime;
		public int RightsEndTime;
		public int iDailyReceiveTimes;
		public int LastReciveTime;
		public int RightsQty;
	}

	// A daily right; iPropID 0 stands for points
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GiftBagNormalGood
	{
		public int iPropID;
		public int iReceiveNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GiftBagTimevalGood
	{
		public int iPropID;
		public int iGetNum;
	}

	// 37/38 buy, take a gift bag: header, iEquiNum BuyEquipmentType
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BuyGiftRes
	{
		public int iRes;
		public int iEquiNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BuyEquipmentType
	{
		public int iPropid;
		public int iUuid;
	}

	// 39 equip a gun skin
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct EquipGunSkinResMsg
	{
		public int iRes;
		public int iLastTime;
	}

	// 42 room list: header, iSingleServersIPNum SingleServersIPDef2, iSingleRoomsNum SingleRoomsDef2,
	// iSingleRoomOnlineNum SingleRoomOnlineDef2, iSingleServersIPNum SingleServersIPDef3 (intranet addresses),
	// one ProxyInfoResDef, iCount ProxyInfoDef. An IP is a host-order uint, first octet in the high byte
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RoomListInfoResDef
	{
		public int iResult;
		public int iSingleServersIPNum;
		public int iSingleRoomsNum;
		public int iSingleRoomOnlineNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SingleServersIPDef2
	{
		public int iServerId;
		public uint iServerIp;
		public int iServerPort;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SingleRoomsDef2
	{
		public int iRoomId;
		public int iMoneyLimit;
		public int iMaxMoneyLimit;
		public int iChecked;
		public int iIfFreeRoom;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SingleRoomOnlineDef2
	{
		public int iServerId;
		public int iRoomTypeId;
		public int iBegineTime;
		public int iEndTime;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SingleServersIPDef3
	{
		public uint iServerIp;
		public int iServerPort;
	}

	// 56 proxy info uses these two as well: header, iCount ProxyInfoDef
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ProxyInfoResDef
	{
		public int iCount;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ProxyInfoDef
	{
		public uint iProxyIp;
		public int iProxyPort;
	}

	// 44 order query
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct OrdersQueryRes
	{
		public int iRes;
		public int iRt;
		public int iDataSync;
		public int iHappyMoney;
		public int iPokerMoney;
		public int iIntegral;
		public int iAddMilitaryVal;
		public int iAddActivityNum;
	}

	// 45 place an order: followed by iExtraInfoLen bytes of extra info
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct RequestOrdersRes
	{
		public int iRes;
		[MyAttribute(64)]
		public string sCenterOrderNo;
		[MyAttribute(64)]
		public string sProductOrderNo;
		public int iExtraInfoLen;
	}

	// 46 submit an iOS receipt
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct IOSSubmitReceiptRes
	{
		public int iRes;
	}

	// 47 activity share
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ActivityShareResDef
	{
		public int iResult;
		public int iActivityMoney;
	}

	// 48 share info
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetShareInfoResDef
	{
		public int iResult;
		public int iShareNum;
	}

	// 49 gun strengthen
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GunStrengthenResDef
	{
		public int iResult;
		public int iGunLev;
		public int iLuckVal;
	}

	// 50 prop award: iActivityGoodsTypes 0 activity coins, 1 yuanbao, else iActivityGoodsId
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetPropAwardResDef
	{
		public int iResult;
		public int iActivityGoodsTypes;
		public int iActivityGoodsId;
		public int iReceiveNum;
		public int iRemainReceiveTimes;
	}

	// 51 activity rank: header, iRankSize ActivityRankInfoDef
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ActivityRankResDef
	{
		public int iResult;
		public int iShareNum;
		public int iServerTime;
		[MyAttribute(32)]
		public string szCyclePeriod;
		[MyAttribute(32)]
		public string szWeekWinnerName;
		public int iWeekWinnerPoint;
		public int iWeekWinnerLevel;
		public int iMyScore;
		public int iMyRank;
		public int iRankSize;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ActivityRankInfoDef
	{
		public int iRankNum;
		[MyAttribute(32)]
		public string szNickName;
		public int iRankPoint;
		public int iMilitaryLevel;
		public int iAwardNum;
	}

	// 52 level gift info: header; per gift a LevelGiftBagInfoDef and iContentNum LevelGiftBagAwardInfoDef
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct LevelGiftBagInfoResDef
	{
		public int iResult;
		public int iGiftNum;
	}

	// a class: the client sets iReceiveFlag to 1 in its list once taken
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class LevelGiftBagInfoDef
	{
		public int iLevel;
		public int iReceiveFlag;
		public int iContentNum;
	}

	// iAwardType 0 points, 1 yuanbao, else prop iAwardId; iInvalidTime is the lifetime of a timed prop in seconds
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct LevelGiftBagAwardInfoDef
	{
		public int iAwardType;
		public int iAwardId;
		public int iAwardNum;
		public int iInvalidTime;
	}

	// 53 take a level gift
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveLevelGiftBagResDef
	{
		public int iResult;
	}

	// 54 open the integral box
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct OpenIntegralBoxResDef
	{
		public int iResult;
		public int iCostPropNum;
		public int iAwardIntegral;
	}

	// 57 take the military rank award
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveMRAwardResDef
	{
		public int iResult;
	}

	// 64 take the comment award
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveCommentAwardResDef
	{
		public int iResult;
	}

	// Notice (the hex text BY_LbNoicePanel reads from a web page): NoticeInfo, one NoticeContent, iContentLen bytes of UTF-8 text.
	// A text starting "0000" (iNoticeNum 0) means no notice
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct NoticeInfo
	{
		public int iNoticeNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct NoticeContent
	{
		[MyAttribute(64)]
		public string szTitle;
		[MyAttribute(32)]
		public string szContentDate;
		public int iContentLen;
	}
}
