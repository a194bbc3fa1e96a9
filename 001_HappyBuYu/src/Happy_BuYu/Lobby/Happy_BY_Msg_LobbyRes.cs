using System;
using System.Runtime.InteropServices;
using PokerUtil;

namespace Happy_BuYu.Lobby
{
	// 大厅HTTP应答：不带消息头，HttpDispatcher按请求的消息类型分发。每个应答以结果码开头；
	// 第一个字节为255的应答是CommonRes错误(iResult = -1)。变长应答先是下面的头，头里的个数
	// 决定其后紧跟的记录条数。

	// 错误应答
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CommonRes
	{
		public int iResult;
		[MyAttribute(256)]
		public string szMsgText;
	}

	// 1 用户鉴权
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
		// 已享受双倍的购买档位，-1表示关闭双倍，0为空位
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
		// "yyyy-MM"开头
		[MyAttribute(16)]
		public string szMonth;
	}

	// 3 道具和装备：头，iPropNum条UserPropDef，iEquipmentNum条EquipmentInfoDef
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

	// 7 出售物品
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

	// 8 开启礼品包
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

	// 9 兑换欢乐点
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ExchangeHappyPointResDef
	{
		public int iResult;
		public int iPokerMoneyNum;
		public int iHappyPointNum;
		public int iMilitaryRankVal;
		public int iActivityGold;
	}

	// 18 查询点数
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetPokerPointResDef
	{
		public int iResult;
		public int iHappyPoint;
		public int iPokerMoney;
		public int iIntegral;
	}

	// 19 月签到信息：头，iTotalDays条DailySignInfo
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetDailySignInfoResDef
	{
		public int iResult;
		[MyAttribute(16)]
		public string szMonth;
		public int iTotalDays;
	}

	// 每日签到奖励，iPropID为-1表示多件礼物
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct DailySignInfo
	{
		public int iPropID;
		public int iPropNum;
	}

	// 20 领取签到奖励：头，iGiftNum条PropInfo
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveDailySignAwardResDef
	{
		public int iResult;
		public int iLeftTime;
		public int iMonthLeftTime;
		public int iGiftNum;
	}

	// 奖励物品，iPropID为0表示波克点
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PropInfo
	{
		public int iPropID;
		public int iRewardNum;
	}

	// 25 补满血量
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct AddFullBloodResDef
	{
		public int iResult;
		public int iCostMoney;
	}

	// 26 军火库信息：头，iCollectGroupNum条MunitionInfoDef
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

	// 27 军火库兑换：五格消耗，iType 1为道具ID，2为装备UUID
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

	// 30 礼品兑换码：头，iGoodsNum条PropInfo
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GiftAwardInfoResDef
	{
		public int iResult;
		public int iGoodsNum;
	}

	// 31 商品列表：头，iSysSellGoodsNum条ShopGoodsInfo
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

	// 32 购买物品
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

	// 34 赠送礼物
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PresentGiftResDef
	{
		public int iResult;
	}

	// 35 留言邮件：头，iMailNum条MailInfo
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

	// 36 月度礼包信息：头；每个礼包一条GiftBagDef，接iGiftBagContentNum个内容。每个内容先是
	// GiftBagType；月度权益为RightTypeGiftBagInfo，接RightsQty条GiftBagNormalGood；其它为一条GiftBagTimevalGood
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

	// 每日可领的权益物品，iPropID为0表示波克点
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

	// 37/38 购买、领取月度礼包：头，iEquiNum条BuyEquipmentType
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

	// 39 使用炮皮
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct EquipGunSkinResMsg
	{
		public int iRes;
		public int iLastTime;
	}

	// 42 房间列表：头，iSingleServersIPNum条SingleServersIPDef2，iSingleRoomsNum条SingleRoomsDef2，
	// iSingleRoomOnlineNum条SingleRoomOnlineDef2，iSingleServersIPNum条SingleServersIPDef3(内网地址)，
	// 一个ProxyInfoResDef，iCount条ProxyInfoDef。IP为主机序的uint，高字节是第一段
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

	// 56 代理商信息也用这两个：头，iCount条ProxyInfoDef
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

	// 44 订单查询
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

	// 45 生成订单：其后是iExtraInfoLen字节的附加信息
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

	// 46 提交iOS收据
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct IOSSubmitReceiptRes
	{
		public int iRes;
	}

	// 47 活动分享
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ActivityShareResDef
	{
		public int iResult;
		public int iActivityMoney;
	}

	// 48 分享信息
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetShareInfoResDef
	{
		public int iResult;
		public int iShareNum;
	}

	// 49 炮台强化
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GunStrengthenResDef
	{
		public int iResult;
		public int iGunLev;
		public int iLuckVal;
	}

	// 50 道具奖励：iActivityGoodsTypes 0为活动币，1为元宝，其它为iActivityGoodsId
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetPropAwardResDef
	{
		public int iResult;
		public int iActivityGoodsTypes;
		public int iActivityGoodsId;
		public int iReceiveNum;
		public int iRemainReceiveTimes;
	}

	// 51 活动排名：头，iRankSize条ActivityRankInfoDef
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

	// 52 升级礼包信息：头；每个礼包一条LevelGiftBagInfoDef，接iContentNum条LevelGiftBagAwardInfoDef
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct LevelGiftBagInfoResDef
	{
		public int iResult;
		public int iGiftNum;
	}

	// 领取后客户端把iReceiveFlag改为1，所以是类
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class LevelGiftBagInfoDef
	{
		public int iLevel;
		public int iReceiveFlag;
		public int iContentNum;
	}

	// iAwardType 0为波克点，1为元宝，其它为道具iAwardId；iInvalidTime为限时道具的有效秒数
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct LevelGiftBagAwardInfoDef
	{
		public int iAwardType;
		public int iAwardId;
		public int iAwardNum;
		public int iInvalidTime;
	}

	// 53 领取升级礼包
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveLevelGiftBagResDef
	{
		public int iResult;
	}

	// 54 开启积分宝箱
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct OpenIntegralBoxResDef
	{
		public int iResult;
		public int iCostPropNum;
		public int iAwardIntegral;
	}

	// 57 领取军衔奖励
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveMRAwardResDef
	{
		public int iResult;
	}

	// 64 领取评论奖励
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveCommentAwardResDef
	{
		public int iResult;
	}

	// 公告数据(BY_LbNoicePanel)：NoticeInfo头，一条NoticeContent，接iContentLen字节UTF-8正文
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct NoticeInfo
	{
		public int iResult;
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
