/*
 * Keeps a client-side table of lobby HTTP requests that are awaiting a reply, and builds and sends
 * each lobby request through DispatcherUtil. Most request methods fill a request object and pass
 * it, with a fixed byte message type, to HttpSendMsg. HttpSendMsg sends only if no request of that
 * type is pending, then records the send time under that type. An entry leaves the table when
 * GetMsgRes is called for its type or when Update finds it older than 20 seconds, so Update must
 * run repeatedly for stale entries to expire. Callers poll WhetherWaitReponses,
 * MsgTypeWhetherSendReq and GetReqMsgLongTime to learn whether replies are outstanding.
 */
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using UnityEngine;
using Happy_BuYu.Lobby;
using Utilities;

namespace Happy_BuYu.Lobby
{

/// <summary>
/// All members are static, so one pending table is shared by every caller in the process, and
/// ClearReqMsg affects all of them.
/// </summary>
public class BY_LbHttpMsgReq
{
    /// <summary>
    /// Pending requests keyed by message type, each holding the Time.time at which it was sent;
    /// because a key holds one entry, each message type can have at most one outstanding request.
    /// </summary>
    static Dictionary<int, float> m_dicSendReqMsg = new Dictionary<int, float>();
    
    /// <summary>
    /// These counters are only reset by ClearReqMsg within this class; nothing in this class reads
    /// or increments them.
    /// </summary>
    static public int m_iCReciveHeartTestCount = 0;
	static public int m_iSReciveHeartTestCount = 0;
    static public int m_iHeartTestOutTime = 0;
	
	
	/// <summary>
	/// Forgets every pending request and zeroes the counters, so afterwards any message type can be
	/// sent again at once.
	/// </summary>
	static public void ClearReqMsg()
	{
        m_dicSendReqMsg.Clear();
		
		m_iCReciveHeartTestCount = 0;
		m_iSReciveHeartTestCount = 0;
        m_iHeartTestOutTime = 0;
    }
	
	/// <summary>
	/// Marks a message type as answered by removing its pending entry, which lets HttpSendMsg send
	/// that type again; a type with no entry is ignored, so repeated calls have no further effect.
	/// </summary>
	static public void GetMsgRes( int byMsgType)
	{
		if (m_dicSendReqMsg.ContainsKey(byMsgType))
		{
			m_dicSendReqMsg.Remove(byMsgType);
		}
    }
	
	/// <summary>
	/// Expires requests whose reply has not come within 20 seconds of sending, so a lost reply does
	/// not block its message type forever.
	/// </summary>
	static public void Update()
	{
        if (m_dicSendReqMsg.Count > 0)
        {
            // Time.time is read once so every entry is compared against the same moment in this
            // pass.
            float fTime = Time.time;
            // Expired keys are collected first and removed afterwards, because removing from a
            // Dictionary while enumerating it invalidates the enumerator and throws
            // InvalidOperationException.
            List<int> list = new List<int>();
            foreach (KeyValuePair<int, float> item in m_dicSendReqMsg)
            {
                // The comparison is strict: a request sent at 5.0 is still pending at exactly 25.0
                // and is removed on the first call after that, for example at 25.1.
                if (fTime > item.Value + 20.0f)
                {
                    list.Add(item.Key);
                }
            }
            for (int i = 0; i < list.Count;i++ )
            {
                // Reuses GetMsgRes to drop each expired key, so expiry and an explicit clear leave
                // the table in the same state.
                GetMsgRes( (byte)list[i]);
            }
        }
    }
	
	/// <summary>
	/// Returns true when any pending request has waited at least one second; a request sent at 10.0
	/// makes this true from 11.0 until it is cleared or expires, and an empty table gives false.
	/// </summary>
	static public bool GetReqMsgLongTime()
	{
        float fTime = Time.time;
        foreach (KeyValuePair<int, float> item in m_dicSendReqMsg)
        {
            if (fTime - item.Value >= 1.0f)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Central send path: a request goes out only if its type has no pending entry; otherwise it is
    /// dropped with an error log, nothing is sent, and the earlier send time is kept unchanged.
    /// </summary>
    private static void HttpSendMsg(byte byMsgType, object obj)
    {
        if (!m_dicSendReqMsg.ContainsKey(byMsgType))
        {
            PokerCommon.Util.DispatcherUtil.SendMsg(byMsgType, obj);

            // The timestamp is written after SendMsg returns, so if SendMsg throws, no entry is
            // recorded and the type stays free to send.
            m_dicSendReqMsg[byMsgType] = Time.time;
        }
        else
        {
            Debug.LogError("HttpMsgReq 上一个请求没有回应，别再请求了 byMsgType = " + byMsgType);
        }
    }
    /// <summary>
    /// Same duplicate guard as the two-argument overload, but lets the caller choose a dispatcher
    /// key; the timestamp is still stored per message type only, so two requests of one type block
    /// each other even under different keys.
    /// </summary>
    private static void HttpSendMsg(byte byMsgType, object obj, string dispatcherKey)
    {
        if (!m_dicSendReqMsg.ContainsKey(byMsgType))
        {
            // An empty key, which is the default of the public order methods, falls back to the
            // plain SendMsg overload.
            if (dispatcherKey == string.Empty)
                PokerCommon.Util.DispatcherUtil.SendMsg(byMsgType, obj);
            else
                PokerCommon.Util.DispatcherUtil.SendMsg(byMsgType, obj, dispatcherKey);

            m_dicSendReqMsg[byMsgType] = Time.time;
        }
        else
        {
            Debug.LogError("HttpMsgReq 上一个请求没有回应，别再请求了 byMsgType = " + byMsgType);
        }
    }
	
	/// <summary>
	/// The byte argument widens implicitly to the int key, so this finds entries stored both by
	/// HttpSendMsg and by SummitIosChargeReceipt.
	/// </summary>
	public static bool MsgTypeWhetherSendReq(byte byMsgType)
	{
		if (m_dicSendReqMsg.ContainsKey(byMsgType))
		{
			return true;
		}
		return false;
	}

    /// <summary>
    /// 是否正在等待
    /// </summary>
    public static bool  WhetherWaitReponses()
    {
        // True while at least one request of any type is still in the table, that is, neither
        // answered through GetMsgRes nor expired by Update.
        if (m_dicSendReqMsg.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
	
	#region 用户鉴权dispathcher
  
    /// <summary>
    /// 请求 用户鉴权
    /// </summary>
    public static void SendUserAuthenReq()
    {
		// Event tracking is recorded before the request is built, so it happens even when the send
		// is later rejected as a duplicate.
		BY_GlobalData.RegisterEventTrack();
		BY_GlobalData.GameSubEventTrack(LOBBY_RECORD_STATE.STATE_FIELD3,1);
        
		UserAuthenReqDef msgReq = new UserAuthenReqDef();
		msgReq.szVersion = BY_CenterServerManage.GetMainVersion();
        msgReq.iPlatform = BY_CenterServerManage.m_iLoginType;
        // Version, login type and MAC address are read at call time from their sources, so the
        // values current at this call are the ones sent.
        msgReq.szMac = PlatformAPI.GetMacAddress();
        Debug.Log("SendAuthenReq szVersion:" + msgReq.szVersion + " platform:" + msgReq.iPlatform + " mac:" + msgReq.szMac);
        // Authentication goes through the same duplicate guard, so a second attempt before a reply
        // or the 20-second expiry is dropped.
        HttpSendMsg((byte)1, (object)msgReq);
    }
	#endregion

    #region 获取房间列表
    public static void SendGetRoomListInfoReq()
    {
        GetRoomListInfoReqDef msgReq = new GetRoomListInfoReqDef();
        // The game ID is read from BY_CenterServerManage when this runs, so whatever value it
        // holds at the call is what is sent.
        msgReq.iGameID = BY_CenterServerManage.m_iGameID;
        HttpSendMsg((byte)42, (object)msgReq);
    }
    #endregion

    #region 大厅登陆请求dispathcher
  
    /// <summary>
    /// 请求 大厅登陆
    /// </summary>
    public static void SendGetPropAndEquipmentReq()
    {
        Debug.Log("SendGetPropAndEquipmentReq");
        GetPropAndEquipmentReqDef msgReq = new GetPropAndEquipmentReqDef();
        HttpSendMsg((byte)3, (object)msgReq);
    }
    #endregion

	#region 装备勋章请求dispathcher
  
    /// <summary>
    /// 请求 装备勋章
    /// </summary>
	public static void SendEquipMedalReq(int[] iEquipUUID,int[] iUnEquipUUID)
	{
		Debug.Log("SendEquipMedalReq");
		EquipMedalReqDef msgReq = new EquipMedalReqDef();
		// The caller's array references are stored in the request as they are, not copied element
		// by element.
		msgReq.iEquipUUID         = iEquipUUID;
		msgReq.iUnEquipUUID       = iUnEquipUUID;
		HttpSendMsg((byte)4, (object)msgReq);
	}
	#endregion
	
    #region 物品兑换券请求dispathcher
  
    /// <summary>
    /// 请求 物品兑换券
    /// </summary>
    public static void SendCollectExchangeTicketReq(int[] iCollectPropID, int[] iCollectPropNum)
    {
        Debug.Log("SendCollectExchangeTicketReq");
        CollectExchangeTicketReqDef msgReq = new CollectExchangeTicketReqDef();
        msgReq.iCollectPropID = iCollectPropID;
        msgReq.iCollectPropNum = iCollectPropNum;

        // Logs the first four entries of each array, so both arrays need at least four elements or
        // indexing throws IndexOutOfRangeException before anything is sent.
        for (int i = 0; i < 4; i++)
        {
            Debug.Log("msgReq.iCollectPropID[i]" + msgReq.iCollectPropID[i]);
            Debug.Log("msgReq.iCollectPropNum[i]" + msgReq.iCollectPropNum[i]);
        }

        HttpSendMsg((byte)5, (object)msgReq);
    }
    #endregion
	
    #region 购买物品请求dispathcher
  
    /// <summary>
    /// 请求 购买物品
    /// </summary>
    public static void SendBuyGoodsReq(int  iGoodsID, int  iCurPropNum, int iCurMoney, int icostMoney)
    {
        Debug.Log("SendBuyGoodsReq");
		BuyGoodsReqDef msgReq = new BuyGoodsReqDef();
		msgReq.iGoodsID = iGoodsID;
		msgReq.iCurPropNum = iCurPropNum;
        // The caller supplies the current prop count and money along with the goods ID and cost;
        // nothing here checks them before sending.
        msgReq.iCurMoney = iCurMoney;
		msgReq.iCostMoney = icostMoney;
        Debug.Log("msgReq.iGoodsID" + msgReq.iGoodsID);
        Debug.Log("msgReq.iCurPropNum" + msgReq.iCurPropNum);
        Debug.Log("msgReq.iCurMoney" + msgReq.iCurMoney);
        Debug.Log("msgReq.iCostMoney" + msgReq.iCostMoney);

        HttpSendMsg((byte)32, (object)msgReq);
    }
    #endregion
	
	
    #region 出售物品请求dispathcher
    /// <summary>
    /// 请求出售物品
    /// </summary>
    public static void SendSellGoodsReq(int iGoodsType, int iSellGoodsId, int iUUID, int iSellNum)
    {
        Debug.Log("SendSellGoodsReq");
        SellGoodsReqDef msgReq = new SellGoodsReqDef();
        Debug.Log("iGoodsType" + iGoodsType);
        Debug.Log("iSellGoodsId" + iSellGoodsId);
        Debug.Log("iUUID"+ iUUID);
        Debug.Log("iSellNum" + iSellNum);
        msgReq.iGoodsType = iGoodsType;
        msgReq.iSellGoodsId = iSellGoodsId;
        msgReq.iUUID = iUUID;
        msgReq.iSellNum = iSellNum;
        HttpSendMsg((byte)7, (object)msgReq);
    }
    #endregion
	
    #region 开启礼品包(一种是法宝礼包 另一种是捕鱼炮礼包)请求dispathcher

    /// <summary>
    /// 请求 开启礼品包(一种是法宝礼包 另一种是捕鱼炮礼包)
    /// </summary>
    public static void SendPropOpenReq(int[] iPropID, int[] iPropNum)
    {
        Debug.Log("SendPropOpenReq");
        PropOpenReqDef msgReq = new PropOpenReqDef();
		// Only the first two elements of each input array are copied, so both arrays need at least
		// two elements, and any further elements are ignored.
		msgReq.iPropID[0] = iPropID[0];
		msgReq.iPropID[1] = iPropID[1];
		msgReq.iPropNum[0] = iPropNum[0];
		msgReq.iPropNum[1] = iPropNum[1];
        Debug.Log("msgReq.iPropID[0]" + msgReq.iPropID[0]);
        Debug.Log("msgReq.iPropID[1]" + msgReq.iPropID[1]);
        Debug.Log("msgReq.iPropNum[0]" + msgReq.iPropNum[0]);
        Debug.Log("msgReq.iPropNum[1]" + msgReq.iPropNum[1]);

        HttpSendMsg((byte)8, (object)msgReq);
    }
    #endregion


    #region 兑换欢乐点请求dispathcher

    /// <summary>
    /// 请求 兑换欢乐点
    /// </summary>
    public static void SendExchangeHappyPointReq( int iHappyPointNum)
    {
        Debug.Log("SendExchangeHappyPointReq iHappyPointNum:" + iHappyPointNum);
        ExchangeHappyPointReqDef msgReq = new ExchangeHappyPointReqDef();
        msgReq.iHappyPointNum = iHappyPointNum;
        HttpSendMsg((byte)9, (object)msgReq);
    }
    #endregion

    #region 请求商品列表信息dispathcher

    /// <summary>
    /// 请求 请求商品列表信息(辅助道具、捕鱼炮)
    /// </summary>
    public static void SendGetShopGoodsReq()
    {
        Debug.Log("SendGetShopGoodsReq");
        GetShopGoodsReqDef msgReq = new GetShopGoodsReqDef();
        HttpSendMsg((byte)31, (object)msgReq);
    }
    #endregion
	
	#region 加成勋章等级请求dispathcher

    /// <summary>
    /// 请求 加成勋章等级
    /// </summary>
    public static void SendAddMedalExpReq(int iUUID, int iPropID, int iPropNum)
    {
        Debug.Log("SendAddMedalExpReq");
        AddMedalExpReqDef msgReq = new AddMedalExpReqDef();
        msgReq.iUUID = iUUID;
        msgReq.iPropID = iPropID;
        msgReq.iPropNum = iPropNum;

        Debug.Log("msgReq.iUUID" + msgReq.iUUID);
        Debug.Log("msgReq.iPropID" + msgReq.iPropID);
        Debug.Log("msgReq.iPropNum" + msgReq.iPropNum);
        
        HttpSendMsg((byte)12, (object)msgReq);
    }
    #endregion

    #region 请求勋章兑换券信息dispathcher

    /// <summary>
    /// 请求 勋章兑换券信息
    /// </summary>
    public static void SendGetCollectInfoReq()
    {
        Debug.Log("SendGetCollectInfoReq");
        GetCollectInfoReqDef msgReq = new GetCollectInfoReqDef();
        HttpSendMsg((byte)13, (object)msgReq);
    }
    #endregion

    #region 请求比赛信息
    /// <summary>
    /// 请求比赛信息
    /// </summary>
    public static void SendGetMatchInfoReq()
    {
        Debug.Log("SendGetMatchInfoReq");
        GetMatchInfoReqDef msgReq = new GetMatchInfoReqDef();
        HttpSendMsg((byte)14, (object)msgReq);
    }
    #endregion

    #region 获取奖励信息
    /// <summary>
    /// 获取奖励信息
    /// </summary>
    public static void SendGetAwardInfoReq()
    {
        Debug.Log("SendGetAwardInfoReq");
        GetAwardInfoReqDef msgReq = new GetAwardInfoReqDef();
        HttpSendMsg((byte)15, (object)msgReq);
    }
    #endregion

    #region 领取虚拟物品奖励
    /// <summary>
    /// 领取虚拟物品奖励
    /// </summary>
    public static void SendReceiveVirtualAwardReq(int iActivityID)
    {
        Debug.Log("SendReceiveVirtualAwardReq");

        ReceiveVirtualAwardReqDef msgReq = new ReceiveVirtualAwardReqDef();
        msgReq.iActivityID = iActivityID;

        HttpSendMsg((byte)16, (object)msgReq);
    }
    #endregion

    #region 领取实物物品奖励
    /// <summary>
    /// 领取实物物品奖励
    /// </summary>
    public static void SendReceiveRealAwardReq(int iActivityID, string szName, string szIDCard, string szPhone, string szPostCode, string szAddress)
    {
        Debug.Log("SendReceiveRealAwardReq");

        ReceiveRealAwardReqDef msgReq = new ReceiveRealAwardReqDef();
        msgReq.iActivityID = iActivityID;
        msgReq.szName = szName;
        msgReq.szIDCard = szIDCard;
        msgReq.szPhone = szPhone;
        msgReq.szPostCode = szPostCode;
        msgReq.szAddress = szAddress;

        HttpSendMsg((byte)17, (object)msgReq);
    }
    #endregion

    #region 翻牌子请求数据
    /// <summary>
    /// 翻牌子请求数据
    /// </summary>
    public static void SendGetPokerPointReq(int iInfullWay)
    {
        // The fill-in way is stored on the player node before the send, so it changes even when
        // HttpSendMsg drops this request because one of the same type is still pending; the
        // request itself carries no fields.
        BY_LbData.m_pLbPlayerNode.m_iInfullWay = iInfullWay;
        Debug.Log("SendGetPokerPointReq iInfullWay:" + iInfullWay);
        GetPokerPointReqDef msgReq = new GetPokerPointReqDef();
        HttpSendMsg((byte)18, (object)msgReq);
    }
    #endregion

    #region 好友赠送道具请求
    /// <summary>
    /// 好友赠送道具请求
    /// </summary>
    public static void SendGetPresentPropReq()
    {

        Debug.Log("SendGetPresentPropReq");
    }
    #endregion
	
	#region 获取好友列表请求
    /// <summary>
    /// 获取好友列表请求
    /// </summary>
    public static void SendGetFriendListReq()
    {

        Debug.Log("SendGetFriendListReq");
		GetFriendListReqDef msgReq = new GetFriendListReqDef();
		HttpSendMsg((byte)33, (object)msgReq);
    }
	#endregion
	
	#region 发送赠送礼物请求
    /// <summary>
    /// 发送赠送礼物请求
    /// </summary>
    public static void SendPresentGiftReq(string myNick,int iFriendID,string szNickName,string szUserName,int iPropId,int iPropNum,int iCurNum,string msg)
    {
        Debug.Log("SendPresentGiftReq fid:" + iFriendID + " nick:" + szUserName + " propid:" + iPropId + " num:" + iPropNum + " msg:" + msg);
        PresentGiftReqDef msgReq = new PresentGiftReqDef();
		msgReq.szMyNickName = myNick;
		msgReq.iFriendID = iFriendID;
		msgReq.szNickName = szNickName;
		msgReq.szUserName = szUserName;
		msgReq.iPropId = iPropId;
		msgReq.iPropNum = iPropNum;
        // Every argument maps to one request field; note that iCurNum is sent as iCurPropNum and
        // myNick as szMyNickName.
        msgReq.iCurPropNum = iCurNum;
		msgReq.szMessage = msg;
		HttpSendMsg((byte)34, (object)msgReq);
    }
	#endregion
	
	#region 发送获取留言邮件请求
    /// <summary>
    /// 发送获取留言邮件请求
    /// </summary>
    public static void SendGetMailReq(string nickName)
    {
        Debug.Log("SendGetMailReq");
        GetMailReqDef msgReq = new GetMailReqDef();
		msgReq.szNickName = nickName;
		// The receive type is fixed at 1 for every call; only the nickname varies.
		msgReq.iReceiveType = 1;
		HttpSendMsg((byte)35, (object)msgReq);
    }
	#endregion
	
	#region 发送领取留言邮件请求
    /// <summary>
    /// 发送领取留言邮件请求
    /// </summary>
    public static void SendReceiveMailReq()
    {
        Debug.Log("SendReceiveMailReq");
    }
	#endregion
	
	#region 使用复仇请求
    /// <summary>
    /// 使用复仇请求
    /// </summary>
    public static void SendAddFullBloodReq()
    {
        Debug.Log("SendAddFullBloodReq");
		AddFullBloodReqDef msgReq = new AddFullBloodReqDef();
		HttpSendMsg((byte)25, (object)msgReq);
    }
	#endregion

    #region 获取当前军火库信息
    /// <summary>
    /// 获取当前军火库信息
    /// </summary>
    public static void SendGetMunitionInfoReq()
    {
        
        GetMunitionInfoReqDef msgReq = new GetMunitionInfoReqDef();
        HttpSendMsg((byte)26, (object)msgReq);
    }
    #endregion

    #region 军火库兑换请求
    /// <summary>
    /// 军火库兑换
    /// </summary>
    public static void SendMunitionExchangeReq(int iTaskID)
    {
        Debug.Log("SendMunitionExchangeReq");

        MunitionExchangeReqDef msgReq = new MunitionExchangeReqDef();
        msgReq.iTaskID = iTaskID;
        HttpSendMsg((byte)27, (object)msgReq);
    }
    #endregion

    #region 获取月签到信息

    /// <summary>
    /// 获取月签到信息
    /// </summary>
    public static void SendGetDailySignInfoReq()
    {
        Debug.Log("SendGetDailySignInfoReq");
        GetDailySignInfoReqDef msgReq = new GetDailySignInfoReqDef();
        
        HttpSendMsg((byte)19, (object)msgReq);
    }
    #endregion

    #region 领取月签到奖励
    /// <summary>
    /// 领取月签到奖励
    /// </summary>
    /// <param name="szMonth"></param>
    public static void SendReceiveDailySignAwardReq(string szMonth)
    {
        Debug.Log("SendReceiveDailySignAwardReq :" + szMonth);
        ReceiveDailySignAwardReqDef msgReq = new ReceiveDailySignAwardReqDef();
        msgReq.szMonth = szMonth;
        HttpSendMsg((byte)20, (object)msgReq);
    }

    #endregion

    #region 礼品兑换请求
    /// <summary>
    /// 礼品兑换请求
    /// </summary>
    /// <param name="szExchangCode"></param>
    public static void SendGetExchangeGiftReq(string szExchangCode)
    {
        Debug.Log("SendExchangeGiftReq");

        GetGiftsAwardReqDef msgReq = new GetGiftsAwardReqDef();
        msgReq.szExchangCode = szExchangCode;
        HttpSendMsg((byte)30, (object)msgReq);
    }
    #endregion

    #region 使用炮皮请求
    /// <summary>
    /// 使用炮皮请求
    /// </summary>
    public static void UseGunSkinReq(int iSkinID,int iUsedSkinID,int iCurNum,int iLastTime)
    {
        Debug.Log("UseGunSkinReq skinid:" + iSkinID + " curNum:" + iCurNum + " usedSkinid:" + iUsedSkinID + " lastTime:" + iLastTime);
        // Note the argument mapping: iSkinID becomes iUsePropID and iUsedSkinID becomes
        // iEquipSkinID, so swapping the two arguments at a call site would swap what the request
        // reports.
        EquipGunSkinReqMsg msgReq = new EquipGunSkinReqMsg();
        msgReq.iCurrentNum = iCurNum;
        msgReq.iEquipSkinID = iUsedSkinID;
        msgReq.iLastEndTime = iLastTime;
        msgReq.iUsePropID = iSkinID;
        HttpSendMsg((byte)39, (object)msgReq);
    }
    #endregion

    #region 获取月度礼包信息
    /// <summary>
    /// 获取月度礼包信息
    /// </summary>
    public static void GetGiftBagReq()
    {
        GiftBagReq msgReq = new GiftBagReq();
        HttpSendMsg((byte)36, (object)msgReq);
    }
    #endregion

    #region 购买月度礼包请求
    /// <summary>
    /// 购买月度礼包请求
    /// </summary>
    public static void BuyGiftBagReq(int iGiftID, int iPrice, int iCurMoney, int iLastTime, string sCurNum)
    {
        Debug.Log("BuyGiftBagReq fitid:" + iGiftID + " price:" + iPrice + " money:" + iCurMoney + " lastTime:" + iLastTime + " curNum:" + sCurNum);
        // The gift ID is stored in BY_LbData before sending, so it is set even if the request is
        // dropped as a duplicate.
        BY_LbData.m_iGiftID = iGiftID;
        BuyGiftBag msg = new BuyGiftBag();
        msg.iGiftID = iGiftID;
        msg.iGiftPrice = iPrice;
        msg.iCurrentMoney = iCurMoney;
        msg.iLastEndTime = iLastTime;
        // The current numbers are passed through unchanged as a string; nothing here parses or
        // checks them.
        msg.szCurrentNums = sCurNum;
        HttpSendMsg((byte)37, (object)msg);
    }
    #endregion

    #region 领取月度礼包请求
    /// <summary>
    /// 领取月度礼包请求
    /// </summary>
    public static void SendGetGiftBagReq(int iGiftID, string num)
    {
        Debug.Log("SendGetGiftBagReq giftid:" + iGiftID + " num:" + num);
        // As in BuyGiftBagReq, the gift ID is written to BY_LbData before the send; the two
        // methods use different message types, so a buy and a receive can be pending together
        // while both write this one field.
        BY_LbData.m_iGiftID = iGiftID;
        GetGiftBag msg = new GetGiftBag();
        msg.iGiftID = iGiftID;
        msg.szCurrentNums = num;
        HttpSendMsg((byte)38, (object)msg);
    }
    #endregion


    #region 请求礼物分享信息请求dispathcher

    /// <summary>
    /// 请求 请求礼物分享信息
    /// </summary>
    public static void SendGetShareInfo(int iActivityId, int iActivityPeriod)
    {
        Debug.Log("SendGetShareInfo iActivityId:" + iActivityId + ",iActivityPeriod:" + iActivityPeriod);
        GetShareInfoDef msgReq = new GetShareInfoDef();
        msgReq.iActivityId = iActivityId;
        msgReq.iActivityPeriod = iActivityPeriod;
        HttpSendMsg((byte)48, (object)msgReq);
    }
    #endregion

    #region 请求道具奖励
    /// <summary>
    /// 请求道具奖励
    /// </summary>
    public static void SendGetPropAwardReq()
    {
        Debug.Log("SendGetPropAwardReq");
        GetPropAwardReqDef msgReq = new GetPropAwardReqDef();
        HttpSendMsg((byte)50, (object)msgReq);
    }
    #endregion
	
	#region 获取活动排名请求dispathcher
  
    /// <summary>
    /// 获取活动排名
    /// </summary>
    public static void SendActivityRankReq(int iActivityId, int iActivityPeriod)
    {
        Debug.Log("SendActivityRankReq iActivityId:" + iActivityId + ",iActivityPeriod:" + iActivityPeriod);
        ActivityRankReqDef msgReq = new ActivityRankReqDef();
        msgReq.iActivityId = iActivityId;
        msgReq.iActivityPeriod = iActivityPeriod;
        HttpSendMsg((byte)51, msgReq);
    }
    #endregion

    /// <summary>
    /// 请求 请求强化信息
    /// </summary>
    public static void SendStrengthenReq()
    {
        Debug.Log("SendStrengthenReq");
        GunStrengthenReqDef msgReq = new GunStrengthenReqDef();
        HttpSendMsg((byte)49, msgReq);
    }

	#region 请求分享信息dispathcher

    /// <summary>
    /// 请求 请求分享信息
    /// </summary>
    public static void SendActivityShareReq(int iActivityId, int iActivityPeriod)
    {
        Debug.Log("SendActivityShareReq iActivityId:" + iActivityId + ",iActivityPeriod:" + iActivityPeriod);
        ActivityShareReqDef msgReq = new ActivityShareReqDef();
        msgReq.iActivityId = iActivityId;
        msgReq.iActivityPeriod = iActivityPeriod;
        HttpSendMsg((byte)47, (object)msgReq);
    }
    #endregion

	#region 请求生成订单信息

	/// <summary>
	/// 请求生成订单信息
    /// </summary>
    public static void SendRequestOrderReq(object msgContent, string dispatcherKey = "")
	{
        // The caller builds the order request object itself; this method only adds the fixed
        // message type, the duplicate guard and the optional dispatcher key.
        HttpSendMsg((byte)45, msgContent, dispatcherKey);
	}
	#endregion

    #region 请求订单查询信息

    /// <summary>
    /// 请求订单查询信息
    /// </summary>
    public static void SendQueryOrderReq(string sPlatformOrderNo, string sCenterOrderNo, string dispatcherKey = "")
    {
        OrdersQueryReq msgReq = new OrdersQueryReq();
        msgReq.sPlatformOrderNo = sPlatformOrderNo;
        msgReq.sCenterOrderNo = sCenterOrderNo;
        // Uses the keyed overload, so a non-empty dispatcherKey is passed through to
        // DispatcherUtil and an empty one uses the plain overload.
        HttpSendMsg((byte)44, msgReq, dispatcherKey);
    }
    #endregion

    #region 请求提交Ios收据信息

    /// <summary>
    /// 请求提交Ios收据信息
    /// </summary>
    public static void SummitIosChargeReceipt(string strCenterOrder, string strRecipt)
    {
        // The receipt length is read before the duplicate check, so a null receipt throws
        // NullReferenceException even when a submission is already pending.
        Debug.LogError("SummitIosChargeReceipt order:" + strCenterOrder + " datalen:" + strRecipt.Length);
        // Bypasses HttpSendMsg because the receipt goes out through SendOtherMsg with extra
        // payload, so the pending check here and the timestamp below repeat HttpSendMsg's rules by
        // hand for this type.
        if(m_dicSendReqMsg.ContainsKey(46))
        {
            Debug.LogError("SummitIosChargeReceipt repetition Error!!!");
            return;
        }

        IOSSubmitReceiptReq msgReq = new IOSSubmitReceiptReq();
        msgReq.sCenterOrderNo = strCenterOrder;
        // The receipt is appended as a separate data parameter rather than placed in the request
        // object, and the web key from BY_GlobalData is passed along with it.
        DispatcherUtil.SendOtherMsg(46, msgReq, "&data=" + strRecipt, "appleInfull", BY_GlobalData.g_strWebKey);
        // Recorded only after SendOtherMsg returns, matching HttpSendMsg, so this submission
        // expires through Update and is cleared through GetMsgRes like any other type.
        m_dicSendReqMsg[46] = Time.time;
    }
    #endregion
	
	#region 请求升级礼包信息
    /// <summary>
    /// 请求升级礼包信息
    /// </summary>
    public static void SendLevelGiftBagInfoReq()
    {
        Debug.Log("SendLevelGiftBagInfoReq");
        LevelGiftBagInfoReqDef msgReq = new LevelGiftBagInfoReqDef();
        HttpSendMsg((byte)52, (object)msgReq);
    }
	#endregion
	
	#region 领取等级升级请求
    /// <summary>
    /// 领取升级礼包请求
    /// </summary>
    public static void SendReceiveLevelGiftBagReq(int iGiftLevel)
    {
        // The requested level is stored in BY_LbData before the send, so it changes even if an
        // earlier request of this type is still pending and this one is dropped.
        BY_LbData.m_iReceiveLevel = iGiftLevel;
        Debug.Log("SendReceiveLevelGiftBagReq iGiftLevel:" + iGiftLevel);
		ReceiveLevelGiftBagReqDef msgReq = new ReceiveLevelGiftBagReqDef();
		msgReq.iGiftLevel = iGiftLevel;
		HttpSendMsg((byte)53, (object)msgReq);
    }
	#endregion
	
	#region 积分兑换箱请求
    /// <summary>
    /// 积分兑换箱请求
    /// </summary>
    public static void SendOpenIntegralBoxReq()
    {
        Debug.Log("SendOpenIntegralBoxReq");
		OpenIntegralBoxReqDef msgReq = new OpenIntegralBoxReqDef();
		HttpSendMsg((byte)54, (object)msgReq);
    }
	#endregion

    #region 请求代理商信息
    /// <summary>
    /// 请求代理商信息
    /// </summary>
    public static void SendGetProxyInfoReq()
    {
        Debug.Log("SendGetProxyInfoReq");
        GetProxyInfoReqDef msgReq = new GetProxyInfoReqDef();
        HttpSendMsg((byte)56, (object)msgReq);
    }
    #endregion

    #region 领取月度红包
    /// <summary>
    /// 领取月度红包
    /// </summary>
    public static void SendReceiveMRAwardReq(string num)
    {
        Debug.Log("SendReceiveMRAwardReq num:" + num);
        ReceiveMRAwardReqDef msgReq = new ReceiveMRAwardReqDef();
        // The numbers string is sent unchanged as szCurrentNums, the same field name the gift bag
        // requests use.
        msgReq.szCurrentNums = num;
        HttpSendMsg((byte)57, (object)msgReq);
    }
    #endregion

    #region 领取评论奖励
    /// <summary>
    /// 领取评论奖励
    /// </summary>
    /// <param name="commentVersion"></param>
    /// <param name="num"></param>
    public static void SendReceiveCommentAwardReq(int commentVersion, string num)
    {
        Debug.Log("SendReceiveCommentAwardReq commentVersion:" + commentVersion);
        ReceiveCommentAwardReqDef msgReq = new ReceiveCommentAwardReqDef();
        // Both the comment version and the numbers string are sent, though only the version is
        // logged.
        msgReq.iCommentVersion = commentVersion;
        msgReq.szCurrentNums = num;
        HttpSendMsg((byte)64, (object)msgReq);
    }
    #endregion
}
}
