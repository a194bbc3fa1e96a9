using System;
using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;
using PokerUtil;

namespace Happy_BuYu.Lobby
{
	// 大厅HTTP请求：每个请求以LBMsgHeadDef开头，HttpLogicDataPackDefault在发送时填入消息类型、用户ID和令牌。
	// 消息类型见BY_LbHttpMsgReq。

	// 1 用户鉴权
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct UserAuthenReqDef
	{
		public LBMsgHeadDef msgHead;
		[MyAttribute(16)]
		public string szVersion;
		public int iPlatform;
		[MyAttribute(40)]
		public string szMac;
	}

	// 3 道具和装备
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetPropAndEquipmentReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 4 装备勋章
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct EquipMedalReqDef
	{
		public LBMsgHeadDef msgHead;
		[MyAttribute(5)]
		public int[] iEquipUUID;
		[MyAttribute(5)]
		public int[] iUnEquipUUID;
	}

	// 5 物品兑换券
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CollectExchangeTicketReqDef
	{
		public LBMsgHeadDef msgHead;
		[MyAttribute(4)]
		public int[] iCollectPropID;
		[MyAttribute(4)]
		public int[] iCollectPropNum;
	}

	// 7 出售物品
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SellGoodsReqDef
	{
		public LBMsgHeadDef msgHead;
		public int iGoodsType;
		public int iSellGoodsId;
		public int iUUID;
		public int iSellNum;
	}

	// 8 开启礼品包：两格道具ID和数量，构造时分配
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class PropOpenReqDef
	{
		public LBMsgHeadDef msgHead;
		[MyAttribute(2)]
		public int[] iPropID = new int[2];
		[MyAttribute(2)]
		public int[] iPropNum = new int[2];
	}

	// 9 兑换欢乐点
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ExchangeHappyPointReqDef
	{
		public LBMsgHeadDef msgHead;
		public int iHappyPointNum;
	}

	// 12 加成勋章等级
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct AddMedalExpReqDef
	{
		public LBMsgHeadDef msgHead;
		public int iUUID;
		public int iPropID;
		public int iPropNum;
	}

	// 13 勋章兑换券信息
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetCollectInfoReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 14 比赛信息
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetMatchInfoReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 15 奖励信息
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetAwardInfoReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 16 领取虚拟物品奖励
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveVirtualAwardReqDef
	{
		public LBMsgHeadDef msgHead;
		public int iActivityID;
	}

	// 17 领取实物奖励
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

	// 18 查询点数
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetPokerPointReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 19 月签到信息
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetDailySignInfoReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 20 领取月签到奖励
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveDailySignAwardReqDef
	{
		public LBMsgHeadDef msgHead;
		[MyAttribute(16)]
		public string szMonth;
	}

	// 25 补满血量
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct AddFullBloodReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 26 军火库信息
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetMunitionInfoReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 27 军火库兑换
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct MunitionExchangeReqDef
	{
		public LBMsgHeadDef msgHead;
		public int iTaskID;
	}

	// 30 礼品兑换码
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetGiftsAwardReqDef
	{
		public LBMsgHeadDef msgHead;
		[MyAttribute(32)]
		public string szExchangCode;
	}

	// 31 商品列表
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetShopGoodsReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 32 购买物品
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BuyGoodsReqDef
	{
		public LBMsgHeadDef msgHead;
		public int iGoodsID;
		public int iCurPropNum;
		public int iCurMoney;
		public int iCostMoney;
	}

	// 33 好友列表
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetFriendListReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 34 赠送礼物
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PresentGiftReqDef
	{
		public LBMsgHeadDef msgHead;
		[MyAttribute(32)]
		public string szMyNickName;
		public int iFriendID;
		[MyAttribute(32)]
		public string szNickName;
		[MyAttribute(32)]
		public string szUserName;
		public int iPropId;
		public int iPropNum;
		public int iCurPropNum;
		[MyAttribute(128)]
		public string szMessage;
	}

	// 35 留言邮件
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetMailReqDef
	{
		public LBMsgHeadDef msgHead;
		[MyAttribute(32)]
		public string szNickName;
		public int iReceiveType;
	}

	// 36 月度礼包信息
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GiftBagReq
	{
		public LBMsgHeadDef msgHead;
	}

	// 37 购买月度礼包；szCurrentNums为"数量|数量|"形式的当前余额
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct BuyGiftBag
	{
		public LBMsgHeadDef msgHead;
		public int iGiftID;
		public int iGiftPrice;
		public int iCurrentMoney;
		public int iLastEndTime;
		[MyAttribute(128)]
		public string szCurrentNums;
	}

	// 38 领取月度礼包
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetGiftBag
	{
		public LBMsgHeadDef msgHead;
		public int iGiftID;
		[MyAttribute(128)]
		public string szCurrentNums;
	}

	// 39 使用炮皮
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct EquipGunSkinReqMsg
	{
		public LBMsgHeadDef msgHead;
		public int iUsePropID;
		public int iEquipSkinID;
		public int iCurrentNum;
		public int iLastEndTime;
	}

	// 42 房间列表
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetRoomListInfoReqDef
	{
		public LBMsgHeadDef msgHead;
		public int iGameID;
	}

	// 44 订单查询
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct OrdersQueryReq
	{
		public LBMsgHeadDef msgHead;
		[MyAttribute(64)]
		public string sPlatformOrderNo;
		[MyAttribute(64)]
		public string sCenterOrderNo;
	}

	// 45 生成订单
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
		public int iInfullId;
		[MyAttribute(64)]
		public string sProductName;
	}

	// 46 提交iOS收据，收据本身随"&data="附加
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct IOSSubmitReceiptReq
	{
		public LBMsgHeadDef msgHead;
		[MyAttribute(64)]
		public string sCenterOrderNo;
	}

	// 47 活动分享
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ActivityShareReqDef
	{
		public LBMsgHeadDef msgHead;
		public int iActivityId;
		public int iActivityPeriod;
	}

	// 48 分享信息
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetShareInfoDef
	{
		public LBMsgHeadDef msgHead;
		public int iActivityId;
		public int iActivityPeriod;
	}

	// 49 炮台强化
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GunStrengthenReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 50 道具奖励
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetPropAwardReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 51 活动排名
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ActivityRankReqDef
	{
		public LBMsgHeadDef msgHead;
		public int iActivityId;
		public int iActivityPeriod;
	}

	// 52 升级礼包信息
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct LevelGiftBagInfoReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 53 领取升级礼包
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveLevelGiftBagReqDef
	{
		public LBMsgHeadDef msgHead;
		public int iGiftLevel;
	}

	// 54 开启积分宝箱
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct OpenIntegralBoxReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 56 代理商信息
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct GetProxyInfoReqDef
	{
		public LBMsgHeadDef msgHead;
	}

	// 57 领取军衔奖励
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveMRAwardReqDef
	{
		public LBMsgHeadDef msgHead;
		[MyAttribute(128)]
		public string szCurrentNums;
	}

	// 64 领取评论奖励
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ReceiveCommentAwardReqDef
	{
		public LBMsgHeadDef msgHead;
		public int iCommentVersion;
		[MyAttribute(128)]
		public string szCurrentNums;
	}
}
