/*
 * Routes lobby events and server replies to handlers that update the shared lobby state. The
 * constructor fills two lookup tables. One maps inside event names to handlers that take an object
 * payload. The other maps reply type codes to handlers that take the raw reply bytes.
 * HandleInsideMsg and HandleNetMsg look up a key and call the handler, and an unregistered key
 * does nothing. Net handlers decode a fixed-size header with XConvert, then read repeated records
 * either at header size plus index times record size, or one after another through a shared ref
 * offset. Results land in the static BY_LbData, BY_GlobalData and BY_CenterServerManage holders,
 * in the player node, and for some replies in per-user PlayerPrefs entries.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerCommon.MsgIntercept.Interface;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using PokerCommon.Net;
using PokerCommon.Net.Interface;
using PokerCommon.Net.HttpImpl;
using PokerUtil;
using System;
using Utilities;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// One instance holds both dispatch tables. Several handlers read values that HandleAuthenRes
    /// stores, such as the server time, the login time and the sign month, so their results depend
    /// on an authentication reply having been handled first.
    /// </summary>
    public class BY_LbMainNetCmd : IGameLogicCommand
    {
        /// <summary>
        /// Keyed by event name. The payload type depends on the event: an object array for
        /// WebAddMoney, OrdersQuery and lbOpenBoxFinal, a boxed int for InfullRefresh, and a
        /// SocketDetailInfo or BaseErrorInfo for the error events.
        /// </summary>
        private Dictionary<string, InsideDelegate> m_dicInsideMsgFunction = new Dictionary<string, InsideDelegate>();
        /// <summary>
        /// Keyed by a BSMsgType member cast to int. Some keys are Req-named members, yet they are
        /// registered and dispatched exactly like the Res-named ones.
        /// </summary>
        private Dictionary<int, NetDelegate> m_dicNetMsgFunction = new Dictionary<int, NetDelegate>();

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key. Each event name and each
        /// reply code can therefore be registered only once, and a second registration would fail
        /// while the object is being constructed.
        /// </summary>
        public BY_LbMainNetCmd()
        {
            m_dicInsideMsgFunction.Add("socketLinkSuccess", HandleInLinkSuccess);
            m_dicInsideMsgFunction.Add("socketNotLink", HandleInSocketError);
            // socketNotLink and socketError share one handler, so both kinds of failure are
            // treated alike.
            m_dicInsideMsgFunction.Add("socketError", HandleInSocketError);
            m_dicInsideMsgFunction.Add("baseErrorInfo", HandleInCommonError);
            m_dicInsideMsgFunction.Add("lbOpenBoxFinal", HandleInLBOpenBoxFinal);
            m_dicInsideMsgFunction.Add("WebAddMoney", HandleInWebAddMoney);
            m_dicInsideMsgFunction.Add("InfullRefresh", HandleInInfullRefresh);
            m_dicInsideMsgFunction.Add("RequestOrders", HandleRequestOrders);
            m_dicInsideMsgFunction.Add("OrdersQuery", HandleRefreshOrders);
            m_dicInsideMsgFunction.Add("LoginSuccess", HandleInLoginSuccess);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Authentication_Res, HandleAuthenRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Daily_Sign_Info_Req, HandleGetSignInfoRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Own_Prop_Equ_Res, HandleGetPropAndEquipmentRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Collect_Op_Get_Munition_Res, HandleGetMunitionInfoRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Mail_Get_Res, HandleGetMailRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Get_Room_List_Info_Res, HandleGetRoomListInfoRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Shop_Sell_Goods_Res, HandleSellGoodsRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Shop_Gun_Skin_Equip_Req, EquipGunSkin);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_GiftBag_Get_Info_Res, GetGiftBagInfo);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_SignIn_Receive_Exchange_Award_Res, HandleReceiveExchangeGiftAward);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_SignIn_Receive_DailySign_Award_Res, HandleReceiveDailySignAwardRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Shop_Gift_Buy_Gift_Req, HandleBuyGiftBagReq);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Shop_Gift_Receive_Gift_Req, HandleReceiveGiftBagReq);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Collect_Op_Req, HandleMunitionExchangeRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Shop_Get_Goods_Res, HandleGetShopGoodsRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Shop_ExchangePoker_Req, HandleExchangeHappyPointRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Shop_Buy_Goods_Res, HandleBuyGoodsRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Shop_BuyOxygen_Res, HandleAddFullBloodRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Shop_GetNumeralCardInfo_Res, HandleGetShareInfo);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Gun_Strengthen_Res, HandleGunStrengthenRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Activity_Share_Res, HandleActivityShareRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Receive_Prop_Award_Res, HandleGetPropAwardRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Activity_Rank_Res, HandleActivityRankRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_LevelGift_Get_Info_Res, HandleLevelGiftBagInfoRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_LevelGift_Receive_Gift_Res, HandleReceiveLevelGiftBagRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Collect_Op_Open_Box_Res, HandleOpenIntegralBoxRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Receive_PurpleStarMedal_Award_Res, HandleReceiveMRAwardRes);
            m_dicNetMsgFunction.Add((int)BSMsgType.E_Receive_CommentAward_Res, HandleReceiveCommentAwardRes);
        }

        /// <summary>
        /// A name with no entry is ignored without logging or throwing. A matching handler runs
        /// synchronously on the caller's thread.
        /// </summary>
        public void HandleInsideMsg(string strMsgType, System.Object msgContent)
        {
            InsideDelegate pFunc;
            if (m_dicInsideMsgFunction.TryGetValue(strMsgType, out pFunc))
            {
                pFunc(msgContent);
            }
        }

        /// <summary>
        /// Runs each time the socket connects. If lobby authentication already succeeded, it
        /// refreshes global data and persists the first-login-today marker. Otherwise it picks a
        /// login route: account login, a random-account request, or authentication by user id.
        /// </summary>
        private void HandleInLinkSuccess(System.Object msgContent)
        {
            Debug.Log("网络连接成功");
            if (BY_GlobalData.g_bLobbyAuthenSuccess)
            {
                BY_GlobalData.LBGetGlobalDate(BY_LbData.m_pLbPlayerNode);

                // HandleAuthenRes sets this flag when the stored day key differs from today.
                // Clearing it here means the day key is written once per run, on the first connect
                // after authentication.
                if (BY_LbData.m_pLbPlayerNode.m_bTodayFirstLogin)
                {
                    BY_LbData.m_pLbPlayerNode.m_bTodayFirstLogin = false;
                    // Stores UTC Year*1000 + DayOfYear. For example, day 45 of year Y is saved as
                    // Y*1000 + 45, which gives one distinct number per UTC day. HandleAuthenRes
                    // builds the same number to compare against.
                    PlayerPrefs.SetInt("TodayFirstLogin" + BY_GlobalData.g_iUserID, DateTime.UtcNow.Year * 1000 + DateTime.UtcNow.DayOfYear);
                    PlayerPrefs.Save();
                }
            }
            else
            {
                // g_bUserNameLogin chooses between the account route and id-based authentication.
                if (BY_GlobalData.g_bUserNameLogin)
                {
                    // A non-empty user name logs in with the stored password. An empty one sends a
                    // random-account request instead.
                    if (BY_GlobalData.g_szUserName != string.Empty)
                    {
                        Common.BY_JalberoLobbyCmd.Login(BY_GlobalData.g_szUserName, BY_GlobalData.g_szPassword);
                    }
                    else
                    {
                        Common.BY_JalberoLobbyCmd.RandReq();
                    }
                }
                else if (BY_GlobalData.g_iUserID > 0)
                {
                    BY_LbHttpMsgReq.SendUserAuthenReq();
                }
                else
                {
                    Debug.LogError("Can Not Login!!!");
                }
            }
        }

        /// <summary>
        /// A socket failure carries the type of the request that failed. Passing it to GetMsgRes
        /// matches what HandleNetMsg does for every reply, so a pending request ends in the same
        /// call whether it was answered or failed. A payload of another type is ignored.
        /// </summary>
        private void HandleInSocketError(System.Object msgContent)
        {
            SocketDetailInfo pSockErrorInfo = msgContent as SocketDetailInfo;
            if (null != pSockErrorInfo)
            {
                // The cast to byte keeps only the low eight bits of reqType before it reaches
                // GetMsgRes.
                BY_LbHttpMsgReq.GetMsgRes((byte)pSockErrorInfo.reqType);
            }
        }

        private void HandleInCommonError(System.Object msgContent)
        {
            BaseErrorInfo pCommonErrorInfo = msgContent as BaseErrorInfo;
            // Unlike the socket error path, reqType is passed on here without a byte cast.
            BY_LbHttpMsgReq.GetMsgRes(pCommonErrorInfo.reqType);
        }

        /// <summary>
        /// The payload is an object array holding an amount and a sale type. Each element must be a
        /// boxed int, because unboxing to int throws InvalidCastException for any other boxed type.
        /// </summary>
        private void HandleInWebAddMoney(System.Object msgContent)
        {
            object[] para = (object[])msgContent;
            int iNum = (int)para[0];
            int iSaleType = (int)para[1];

            // A zero or negative amount leaves Money unchanged. The sale type is still checked
            // afterwards.
            if (iNum > 0)
            {
                BY_LbData.m_pLbPlayerNode.Money += iNum;
            }

            // Sale type 2 also consumes 600 of prop 1. This happens whatever the amount is,
            // including when the amount was not added.
            if (iSaleType == 2)
            {
                BY_LbData.m_pLbPlayerNode.UseProp(1, 600);
            }
        }

        /// <summary>
        /// The payload must be a boxed int. Only type 0 triggers a poker point request, with
        /// argument 2. Every value is logged at error level, whether or not it triggers the
        /// request.
        /// </summary>
        private void HandleInInfullRefresh(System.Object msgContent)
        {
            int iInfullType = (int)msgContent;
            Debug.LogError("HandleInInfullRefresh iInfullType:" + iInfullType);
            if (iInfullType == 0)
            {
                BY_LbHttpMsgReq.SendGetPokerPointReq(2);
            }
        }

        private void HandleRequestOrders(System.Object msgContent)
        {
            // Forwards the payload unchanged, with an empty string as the second argument.
            BY_LbHttpMsgReq.SendRequestOrderReq(msgContent, string.Empty);
        }

        private void HandleRefreshOrders(System.Object msgContent)
        {
            // Expects a two-element object array holding the trade id string first and the order
            // info string second.
            object[] objArr = msgContent as object[];
            string strTradeId = (string)objArr[0];
            string strOrderInfo = (string)objArr[1];
            BY_LbHttpMsgReq.SendQueryOrderReq(strTradeId, strOrderInfo, string.Empty);
        }

        /// <summary>
        /// After login, installs a new HTTP packer built from the current user id and token, and
        /// copies both values into GDUtil.globalParams. It then reinitialises lobby data and
        /// finally sends the authentication request, so the credentials and lobby data are set up
        /// before that request is sent.
        /// </summary>
        private void HandleInLoginSuccess(System.Object msgContent)
        {
            // The dispatcher is looked up by the web key held in BY_GlobalData.
            HttpDispatcher pDis = DispatcherUtil.GetDispatcher(BY_GlobalData.g_strWebKey) as HttpDispatcher;
            pDis.ResetLogicDataPacker(new HttpLogicDataPackDefault(BY_GlobalData.g_iUserID, BY_GlobalData.g_szUserToken));
            GDUtil.globalParams.m_iUserId = BY_GlobalData.g_iUserID;
            GDUtil.globalParams.m_strUserToken = BY_GlobalData.g_szUserToken;
            BY_LbData.InitLobbyData();
            BY_LbHttpMsgReq.SendUserAuthenReq();
        }

        /// <summary>
        /// The payload is five values in order: prop type, count, prop id, equipment UUID as uint,
        /// and a key number. The key is spent first. Then type 0 adds money, types 2 and 4 add a
        /// prop, and type 3 adds equipment by UUID. Any other type only spends the key.
        /// </summary>
        private void HandleInLBOpenBoxFinal(System.Object msgContent)
        {
            object[] objArr = msgContent as object[];
            int iPropType = (int)objArr[0];
            int iPropNum = (int)objArr[1];
            int iPropID = (int)objArr[2];
            uint uiUUID = (uint)objArr[3];
            int iKeyUceNum = (int)objArr[4];

            BY_LbPlayerNode pNode = BY_LbData.m_pLbPlayerNode;

            // A non-zero key number consumes one each of two consecutive prop ids. For example,
            // key 5 uses one of prop 5 and one of prop 6.
            if (iKeyUceNum != 0)
            {
                pNode.UseProp(iKeyUceNum, 1);
                pNode.UseProp(iKeyUceNum + 1, 1);
            }

            if (iPropType == 0)
            {
                pNode.Money += iPropNum;
            }
            else if (iPropType == 2 || iPropType == 4)
            {
                // Type 4 ignores the prop id in the payload and always adds to prop 1.
                if (iPropType == 4)
                {
                    iPropID = 1;
                }
                pNode.AddProp(iPropID, iPropNum, 0, 0);
            }
            else if (iPropType == 3)
            {
                pNode.AddEquipmentInfo(uiUUID, iPropID);
            }
        }

        /// <summary>
        /// GetMsgRes is called for every incoming type before the table lookup, so it also runs for
        /// codes that have no handler.
        /// </summary>
        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            BY_LbHttpMsgReq.GetMsgRes(iMsgType);
            NetDelegate pFunc;
            if (m_dicNetMsgFunction.TryGetValue(iMsgType, out pFunc))
            {
                // None of the handlers in this class read iLen or the dispatcher key. Each one
                // decodes from pMsg alone.
                pFunc(pMsg, iLen, strSocketDispatcherKey);
            }
        }

        /// <summary>
        /// Advances the server time in whole seconds, for a caller polling every fifty
        /// milliseconds. Ticks/10000 gives milliseconds. The sync point moves on by whole seconds
        /// only, so any leftover fraction of a second carries over: an elapsed 1999 ms adds 1
        /// second and keeps 999 ms. Nothing happens until a server time above zero is known.
        /// </summary>
        public void UpdateFiftyMs()
        {
            // Uses the same UtcNow milliseconds scale that HandleAuthenRes stores in
            // g_iLastSynServerTime, so the difference is elapsed wall-clock time.
            long lCurrTime = DateTime.UtcNow.Ticks / 10000;
            if (BY_GlobalData.g_iServerTime > 0 && (lCurrTime - BY_GlobalData.g_iLastSynServerTime) >= 1000)
            {
                BY_GlobalData.g_iServerTime += (int)(lCurrTime - BY_GlobalData.g_iLastSynServerTime) / 1000;
                // Worked case: sync point 10000 and now 12500 give 2500 ms elapsed. The server
                // time gains 2 seconds and the sync point moves to 12000.
                BY_GlobalData.g_iLastSynServerTime = lCurrTime - (lCurrTime - BY_GlobalData.g_iLastSynServerTime) % 1000;
            }
        }

        /// <summary>
        /// A non-zero result clears the lobby authentication flag and returns without touching any
        /// other state. On success, the global data is cleared, the flag is set, and the player
        /// node is filled from the reply. Time, name, sign and buy-double state are stored in the
        /// globals, and the first-login-today flag is derived. The method ends by sending the cell
        /// phone login log.
        /// </summary>
        private void HandleAuthenRes(byte[] pMsg, int iLen, string strKey)
        {
            UserAuthenResDef msg = XConvert.ToObject<UserAuthenResDef>(pMsg);
            if (msg.iResult != 0)
            {
                BY_GlobalData.g_bLobbyAuthenSuccess = false;
                Debug.LogError("大厅认证失败！msg.sResult = " + msg.iResult);
                return;
            }

            // BY_GlobalData.Clear runs before every write in this method, so all the values below
            // are stored after it.
            BY_GlobalData.Clear();
            // GetLbPlayerNode supplies the node that every field below is written to.
            BY_LbPlayerNode pNode = BY_LbData.GetLbPlayerNode();
            BY_GlobalData.g_bLobbyAuthenSuccess = true;
            pNode.m_iPokerMoney = msg.iPokerMoney;
            pNode.Money = msg.iHappyPoint;
            pNode.m_iTicket = msg.iTicket;
            pNode.m_iBuYuLevel = msg.iBuYuLevel;
            pNode.m_iBuYuExperience = msg.iBuYuExperience;
            pNode.m_iUserVipType = msg.iVipType;
            pNode.m_iCenterServerID = msg.iCenterServerID;
            pNode.m_iSubServerID = msg.iSubServerID;
            pNode.m_iMilitaryRankVal = msg.iMilitaryRankVal;
            BY_GlobalData.g_iChargeCount = msg.iChargeCount;
            // Prop 1's count comes from the integral number in this reply.
            // HandleGetPropAndEquipmentRes later keeps this count and skips prop 1 records in its
            // own list.
            pNode.ResetPropNum(1, msg.iIntegralNum);
            pNode.m_iPurpleStarMedal = msg.iPurpleStarMedal;
            pNode.m_iLuckVal = msg.iLuckVal;
            pNode.m_iReceiveMRAward = msg.iReceiveMRAward;
            pNode.m_iLastCommentVersion = msg.iLastCommentVersion;
            BY_GlobalData.g_iNewPlayer = msg.iNewPlayer;
            // The scan stops at the first -1, which disables buy-point doubling. Positive entries
            // are appended and zeros are skipped. For example, {300, 0, -1, 500} appends 300,
            // clears the flag and never reads 500. The list is not emptied in this method.
            for (int i = 0; i < msg.iBuyPointDouble.Length; i++)
            {
                if (msg.iBuyPointDouble[i] == -1)
                {
                    BY_GlobalData.g_bBuyPointDouble = false;
                    break;
                }
                else if (msg.iBuyPointDouble[i] > 0)
                {
                    BY_GlobalData.g_lisBuyPointDouble.Add(msg.iBuyPointDouble[i]);
                }
            }
            // The maximum blood stored here is the cap that HandleGetPropAndEquipmentRes applies
            // to the current blood.
            pNode.m_iMaxBlood = msg.iMaxHP;
            pNode.m_iMaxGunLev = msg.iGunLev;
            Debug.Log("m_iMaxBlood:" + pNode.m_iMaxBlood + " m_iMaxGunLev:" + pNode.m_iMaxGunLev);
            BY_GlobalData.g_iGender = msg.iUserGender;
            BY_GlobalData.g_iIconIndex = msg.iUserIcon;
            BY_GlobalData.g_iIconInvalidTime = msg.iIconInvalidTime;
            Debug.Log("m_iGender:" + msg.iUserGender + " Icon:" + msg.iUserIcon + " InTime:" + msg.iIconInvalidTime + " now:" + msg.iServerTime);
            BY_LbData.m_szNoticeTime = msg.szNoticeTime;
            pNode.m_iBlood = msg.iBlood;
            BY_LbData.m_iRecoverSpeed = msg.iRecoverSpeed;
            Debug.Log("m_iRecoverSpeed:" + BY_LbData.m_iRecoverSpeed);
            BY_LbData.m_iRecoverCost = msg.iRecoverCost;
            BY_LbData.m_dtCollectEnd = BY_LbCommMethod.GetNoralTime(msg.iCollectEndTime);


            // The server time, the login time and the local sync point are set together.
            // UpdateFiftyMs advances the server time from this point. HandleGetSignInfoRes uses
            // g_iServerTime minus g_iLoginTime as the seconds elapsed since this reply.
            BY_GlobalData.g_iServerTime = msg.iServerTime;
            BY_GlobalData.g_iLoginTime = msg.iServerTime;
            BY_GlobalData.g_iLastSynServerTime = DateTime.UtcNow.Ticks / 10000;
            BY_GlobalData.g_szNickName = StringUtils.EraseZeroTail(msg.szNickName);
            // If the nickname is empty once its zero tail is removed, the trimmed user name is
            // used in its place.
            if (BY_GlobalData.g_szNickName.Length == 0)
            {
                BY_GlobalData.g_szNickName = StringUtils.EraseZeroTail(msg.szUserName);
            }
            BY_GlobalData.g_szUserName = StringUtils.EraseZeroTail(msg.szUserName);
            BY_GlobalData.g_iPokerMoney = msg.iPokerMoney;

            Debug.Log("Authen Success uid=" + BY_GlobalData.g_iUserID + " uname:" + BY_GlobalData.g_szUserName + " nName=:" + BY_GlobalData.g_szNickName);
            Debug.Log(msg.iNextMonthLeftTime + " " + msg.iSignLeftTime + " " + msg.iSignDay + " " + msg.szMonth);
            BY_LbData.m_iSignDay = msg.iSignDay;
            BY_LbData.m_iSignLeftTime = msg.iSignLeftTime;
            BY_LbData.m_iSignMonthLastTime = msg.iNextMonthLeftTime;
            BY_LbData.m_strSignMonth = msg.szMonth;
            // Stamps the sign data with the current server time as the moment it was received.
            BY_LbData.m_iLastSignTime = BY_GlobalData.g_iServerTime;
            Debug.Log("SignDay:" + msg.iSignDay + " LeftTime:" + msg.iSignLeftTime + " MonthLeftTime:" + msg.iNextMonthLeftTime + " Month:" + msg.szMonth);

            // Reads the stored day key, or 0 when it is missing. A missing key or a different day
            // sets the flag. This method only ever sets the flag to true, and HandleInLinkSuccess
            // clears it.
            int iTodayFirstLogin = PlayerPrefs.GetInt("TodayFirstLogin" + BY_GlobalData.g_iUserID, 0);
            // Built in the same Year*1000 + DayOfYear UTC form that HandleInLinkSuccess writes.
            int iToday = DateTime.UtcNow.Year * 1000 + DateTime.UtcNow.DayOfYear;
            if (iTodayFirstLogin == 0 || iTodayFirstLogin != iToday)
            {
                pNode.m_bTodayFirstLogin = true;
            }
            Debug.Log("TodayFirstLogin:" + pNode.m_bTodayFirstLogin);

            // 发送登录日志
            Common.BY_JalberoLobbyCmd.SendCellPhoneLoginLog();
        }

        /// <summary>
        /// Registered under a Req-named code, though it decodes a sign info reply. On success, the
        /// month is compared and reset if needed, the raw reply is cached, and the daily list is
        /// rebuilt from iTotalDays records that follow the header.
        /// </summary>
        private void HandleGetSignInfoRes(byte[] pMsg, int iLen, string strKey)
        {
            Debug.Log("HandleGetDailySignInfoRes");
            GetDailySignInfoResDef msg = XConvert.ToObject<GetDailySignInfoResDef>(pMsg);
            if (msg.iResult == 0)
            {
                // Compares the first seven characters of the stored and received months. Both
                // strings need at least seven characters, or Substring throws
                // ArgumentOutOfRangeException.
                if (BY_LbData.m_strSignMonth.Substring(0, 7) != msg.szMonth.Substring(0, 7))
                {
                    BY_LbData.m_iSignDay = 0;
                    BY_LbData.m_strSignMonth = msg.szMonth.Substring(0, 7);
                    // Time left in the month is the seconds since login plus the month's days in
                    // seconds. For example, 600 s since login and 30 days give 600 + 2592000 =
                    // 2592600.
                    BY_LbData.m_iSignMonthLastTime = BY_GlobalData.g_iServerTime - BY_GlobalData.g_iLoginTime + msg.iTotalDays * 24 * 3600;
                }

                // Caches the full month string and the whole raw reply as Base64, both under keys
                // suffixed with the user id.
                PlayerPrefs.SetString("SignMonthNew" + BY_GlobalData.g_iUserID, msg.szMonth);
                PlayerPrefs.SetString("SignInfoNew" + BY_GlobalData.g_iUserID, Convert.ToBase64String(pMsg));
                PlayerPrefs.Save();

                int iOffset = 0;
                int iSizeGetDailySignInfoResDef = XConvert.GetObjectSize<GetDailySignInfoResDef>();
                int iSizeDayly = XConvert.GetObjectSize<DailySignInfo>();
                int iBegin = iSizeGetDailySignInfoResDef;
                iOffset = iBegin;
                // Cleared before refilling, so this reply's days replace the earlier list.
                BY_LbData.m_listDailySignInfo.Clear();
                for (int i = 0; i < msg.iTotalDays; i++)
                {
                    // iOffset is reset to the computed start before every read, so how far
                    // ToObject advances it does not matter. With a 16-byte header and 12-byte
                    // records, the reads would start at 16, 28 and 40.
                    iOffset = iBegin;
                    DailySignInfo pInfo = XConvert.ToObject<DailySignInfo>(pMsg, ref iOffset);
                    BY_LbData.m_listDailySignInfo.Add(pInfo);
                    iBegin += iSizeDayly;
                }
            }
        }

        /// <summary>
        /// A failed result shows an exit box whose callback is ExitGame, then returns. Otherwise
        /// the reply is read as consecutive blocks. The blocks are the header, then server IP
        /// records, room records, online records, a second server IP block of the same count, a
        /// proxy header and proxy records. A three-way join then builds the lobby entries.
        /// </summary>
        private void HandleGetRoomListInfoRes(byte[] pMsg, int iLen, string strKey)
        {
            int iOffset = 0;
            // The header is read from offset 0. Each later block sets iOffset from iBegin before
            // reading, so the offset left after the header is not used.
            RoomListInfoResDef msg = XConvert.ToObject<RoomListInfoResDef>(pMsg, ref iOffset);
            if (msg.iResult != 0)
            {
                global::Common.Panel.BY_MessageBoxPanel.Instance.ExitBox("获取房间列表验证失败！", Common.GamePlatform.Instance().ExitGame);
                return;
            }

            int iSizeGetRoomListInfoResDef = XConvert.GetObjectSize<RoomListInfoResDef>();
            int iSizeSingleServersIPDef2 = XConvert.GetObjectSize<SingleServersIPDef2>();
            int iSizeSingleRoomsDef2 = XConvert.GetObjectSize<SingleRoomsDef2>();
            int iSizeSingleRoomOnlineInfoDef2 = XConvert.GetObjectSize<SingleRoomOnlineDef2>();
            int iSizeSingleServersIPDef3 = XConvert.GetObjectSize<SingleServersIPDef3>();

            int iSizeProxyInfoResDef = XConvert.GetObjectSize<ProxyInfoResDef>();
            int iSizeProxyInfoDef = XConvert.GetObjectSize<ProxyInfoDef>();

            List<SingleServersIPDef2> singleServersIPDef2 = new List<SingleServersIPDef2>();
            List<SingleRoomsDef2> singleRoomsDef2 = new List<SingleRoomsDef2>();
            List<SingleRoomOnlineDef2> singleRoomOnlineDef2 = new List<SingleRoomOnlineDef2>();
            List<SingleServersIPDef3> singleServersIPDef3 = new List<SingleServersIPDef3>();

            // iBegin runs across all the loops, so the loops must stay in the same order as the
            // blocks in the reply.
            int iBegin = iSizeGetRoomListInfoResDef;
            for (int i = 0; i < msg.iSingleServersIPNum; i++)
            {
                iOffset = iBegin;
                SingleServersIPDef2 _data = XConvert.ToObject<SingleServersIPDef2>(pMsg, ref iOffset);
                singleServersIPDef2.Add(_data);
                iBegin += iSizeSingleServersIPDef2;
            }
            for (int i = 0; i < msg.iSingleRoomsNum; i++)
            {
                iOffset = iBegin;
                SingleRoomsDef2 _data = XConvert.ToObject<SingleRoomsDef2>(pMsg, ref iOffset);
                singleRoomsDef2.Add(_data);

                iBegin += iSizeSingleRoomsDef2;
            }
            for (int i = 0; i < msg.iSingleRoomOnlineNum; i++)
            {
                iOffset = iBegin;
                SingleRoomOnlineDef2 _data = XConvert.ToObject<SingleRoomOnlineDef2>(pMsg, ref iOffset);
                singleRoomOnlineDef2.Add(_data);

                iBegin += iSizeSingleRoomOnlineInfoDef2;
            }

            // This second server block reuses iSingleServersIPNum. Index k in the Def3 list
            // therefore lines up with index k in the Def2 list, and the join relies on that.
            for (int i = 0; i < msg.iSingleServersIPNum; i++)
            {
                iOffset = iBegin;
                SingleServersIPDef3 _data = XConvert.ToObject<SingleServersIPDef3>(pMsg, ref iOffset);
                singleServersIPDef3.Add(_data);
                iBegin += iSizeSingleServersIPDef3;
            }

            iOffset = iBegin;
            ProxyInfoResDef pProxyRes = XConvert.ToObject<ProxyInfoResDef>(pMsg, ref iOffset);
            // The proxy header size is added only after the header is read, so the proxy records
            // start right after it.
            iBegin += iSizeProxyInfoResDef;

            for (int i = 0; i < pProxyRes.iCount; i++)
            {
                iOffset = iBegin;
                ProxyInfoDef pProxy = XConvert.ToObject<ProxyInfoDef>(pMsg, ref iOffset);
                FishProxyInfoDef info = new FishProxyInfoDef();

                info.szProxyIp = IpToString(pProxy.iProxyIp);
                info.iProxyPort = pProxy.iProxyPort;
                // Proxy entries are appended to the static list. This method does not clear it
                // first.
                BY_CenterServerManage.m_lisProxyInfo.Add(info);
                iBegin += iSizeProxyInfoDef;
            }

            // Only rooms with iChecked above zero take part. Each online entry whose room type id
            // equals the room id, paired with each server whose id equals that entry's server id,
            // yields one lobby entry. For example, a checked room 3 with online entries on servers
            // 10 and 11, both listed, yields two entries.
            for (int i = 0; i < singleRoomsDef2.Count; i++)
            {
                if (singleRoomsDef2[i].iChecked > 0)
                {
                    for (int j = 0; j < singleRoomOnlineDef2.Count; ++j)
                    {
                        if (singleRoomOnlineDef2[j].iRoomTypeId == singleRoomsDef2[i].iRoomId)
                        {
                            for (int k = 0; k < singleServersIPDef2.Count; ++k)
                            {
                                if (singleServersIPDef2[k].iServerId == singleRoomOnlineDef2[j].iServerId)
                                {
                                    FishLobbyInfoDef info = new FishLobbyInfoDef();
                                    info.iServerId = singleServersIPDef2[k].iServerId;
                                    info.szServerIp = IpToString(singleServersIPDef2[k].iServerIp);
                                    info.iServerPort = singleServersIPDef2[k].iServerPort;

                                    // The intranet address and port come from the Def3 record at
                                    // the same index k as the matched Def2 server.
                                    info.szIntranetIp = IpToString(singleServersIPDef3[k].iServerIp);
                                    info.iIntranetPort = singleServersIPDef3[k].iServerPort;

                                    info.iRoomId = singleRoomsDef2[i].iRoomId;
                                    info.iMoneyLimit = singleRoomsDef2[i].iMoneyLimit;
                                    info.iMaxMoneyLimit = singleRoomsDef2[i].iMaxMoneyLimit;

                                    info.sChecked = (short)singleRoomsDef2[i].iChecked;
                                    info.sIfFreeRoom = (short)singleRoomsDef2[i].iIfFreeRoom;
                                    info.iBegineTime = singleRoomOnlineDef2[j].iBegineTime;
                                    info.iEndTime = singleRoomOnlineDef2[j].iEndTime;
                                    Debug.Log("RoomList iServerId:" + info.iServerId + " RoomID:" + info.iRoomId + " roomType:" + info.sIfFreeRoom + " onlineNum:" + info.sRoomOnLineNum + " start:" + info.iBegineTime + " endt:" + info.iEndTime);
                                    this.AddFishLobbyInfo(info);
                                }
                            }
                        }
                    }
                }
            }
        }

        private string IpToString(uint ip)
        {
            uint ip1 = (ip & 0xff000000) >> 24;
            uint ip2 = (ip & 0x00ff0000) >> 16;
            uint ip3 = (ip & 0x0000ff00) >> 8;
            uint ip4 = ip & 0x000000ff;
            return ip1 + "." + ip2 + "." + ip3 + "." + ip4;
        }

        /// <summary>
        /// Groups lobby entries in the static map, keyed by the free-room value. A key's list is
        /// created on its first entry and appended to afterwards. Nothing is removed here.
        /// </summary>
        private void AddFishLobbyInfo(FishLobbyInfoDef pInfo)
        {
            int iFreeRoom = pInfo.sIfFreeRoom;
            if (BY_CenterServerManage.m_mapFishLobbyInfo.ContainsKey(iFreeRoom))
            {
                BY_CenterServerManage.m_mapFishLobbyInfo[iFreeRoom].Add(pInfo);
            }
            else
            {
                List<FishLobbyInfoDef> pTempList = new List<FishLobbyInfoDef>();
                pTempList.Add(pInfo);
                BY_CenterServerManage.m_mapFishLobbyInfo.Add(iFreeRoom, pTempList);
            }
        }

        /// <summary>
        /// Rebuilds the player's props and equipment from the reply. Prop records start right after
        /// the header, and equipment records follow the prop records. The count of prop 1 is
        /// carried across the clear, and current blood is capped at the maximum afterwards.
        /// </summary>
        private void HandleGetPropAndEquipmentRes(byte[] pMsg, int iLen, string strKey)
        {
            Debug.Log("HandleGetPropAndEquipmentRes");
            int iOffset = 0;
            GetPropAndEquipmentResDef msg = XConvert.ToObject<GetPropAndEquipmentResDef>(pMsg, ref iOffset);
            int iSizeGetPropAndEquipmentResDef = XConvert.GetObjectSize<GetPropAndEquipmentResDef>();
            int iSizeUserPropDef = XConvert.GetObjectSize<UserPropDef>();
            int iSizeEquipmentResDef = XConvert.GetObjectSize<EquipmentInfoDef>();

            int iBegin = iSizeGetPropAndEquipmentResDef;

            BY_LbPlayerNode pNode = BY_LbData.GetLbPlayerNode();
            // Prop 1's count is saved before ClearUserProp and restored after it. A count of 0 is
            // not restored. Prop 1 records in the reply are skipped below, so the count set during
            // authentication survives.
            int iInt = pNode.GetPropNum(1);
            pNode.ClearUserProp();
            if (iInt > 0)
            {
                pNode.ResetPropNum(1, iInt);
            }
            // m_bPropReceived is set to true before any record is parsed.
            pNode.m_bPropReceived = true;
            for (int i = 0; i < msg.iPropNum; i++)
            {
                iOffset = iBegin;
                UserPropDef userProp = XConvert.ToObject<UserPropDef>(pMsg, ref iOffset);
                // A skipped prop 1 record still advances iBegin below, so the records that follow
                // stay aligned.
                if (userProp.iPropID != 1)
                {
                    // This AddProp call passes an extra true argument that the other AddProp calls
                    // in this class do not pass.
                    pNode.AddProp(userProp.iPropID, userProp.iPropNum, userProp.iPropUsed, userProp.iLastTime, true);
                }
                iBegin += iSizeUserPropDef;
            }

            // Equipment reading continues from the iBegin the prop loop left off at.
            pNode.ClearEquipmentInfo();
            for (int i = 0; i < msg.iEquipmentNum; i++)
            {
                iOffset = iBegin;
                EquipmentInfoDef pEquInfo = XConvert.ToObject<EquipmentInfoDef>(pMsg, ref iOffset);
                pNode.AddEquipmentInfo((uint)pEquInfo.iUUID, pEquInfo.iEquipmentID, pEquInfo.iLevel, pEquInfo.iExp);
                iBegin += iSizeEquipmentResDef;
            }

            // Caps current blood at the maximum from authentication. A lower value is left
            // unchanged.
            if (pNode.m_iBlood > pNode.m_iMaxBlood)
            {
                pNode.m_iBlood = pNode.m_iMaxBlood;
            }
        }

        /// <summary>
        /// On success, the poker money spent is subtracted, and money and military rank are added,
        /// followed by SetMaxBlood. The first buy entry with a matching happy point and zero iYBNum
        /// sets the icon. Activity gold is added as prop 5, and the current buy-point amount is
        /// recorded once in the double list.
        /// </summary>
        private void HandleExchangeHappyPointRes(byte[] pMsg, int iLen, string strKey)
        {
            ExchangeHappyPointResDef pInfo = XConvert.ToObject<ExchangeHappyPointResDef>(pMsg);
            Debug.Log("HandleExchangeHappyPointRes res:" + pInfo.iResult + " addactivity:" + pInfo.iActivityGold);
            if (pInfo.iResult == 0)
            {
                BY_LbPlayerNode pNode = BY_LbData.GetLbPlayerNode();
                pNode.m_iPokerMoney -= pInfo.iPokerMoneyNum;
                pNode.Money += pInfo.iHappyPointNum;
                pNode.m_iMilitaryRankVal += pInfo.iMilitaryRankVal;
                pNode.SetMaxBlood();
                for (int i = 0; i < BY_BuyProfiles.m_listBuyAttri.Count; i++)
                {
                    // Only the first match is used, because the loop breaks right after setting
                    // the icon.
                    if (pInfo.iHappyPointNum == BY_BuyProfiles.m_listBuyAttri[i].iHappyPoint && BY_BuyProfiles.m_listBuyAttri[i].iYBNum == 0)
                    {
                        BY_GlobalData.g_iIconIndex = BY_BuyProfiles.m_listBuyAttri[i].iIconID;
                        // The icon expires 2592000 seconds (30 days) after the current server
                        // time.
                        BY_GlobalData.g_iIconInvalidTime = BY_GlobalData.g_iServerTime + 30 * 24 * 3600;
                        break;
                    }
                }
                if(pInfo.iActivityGold>0)
                {
                    BY_LbData.m_pLbPlayerNode.AddProp(5, pInfo.iActivityGold, 0, 0);
                }

                // The amount is added only when it is positive, doubling is still enabled and the
                // list does not already hold it. This keeps the list free of duplicates.
                if(BY_GlobalData.g_iBuyPointPokerMoney>0&&BY_GlobalData.g_bBuyPointDouble&&!BY_GlobalData.g_lisBuyPointDouble.Contains(BY_GlobalData.g_iBuyPointPokerMoney))
                {
                    BY_GlobalData.g_lisBuyPointDouble.Add(BY_GlobalData.g_iBuyPointPokerMoney);
                }
            }
        }

        /// <summary>
        /// With no error, equipment goods add a UUID entry and prop goods add iBuyNum of the bought
        /// id. The cost is then taken from Money for the point cost type or from poker money for
        /// the poker point type. Any other cost type deducts nothing.
        /// </summary>
        private void HandleBuyGoodsRes(byte[] pMsg, int iLen, string strKey)
        {
            BuyGoodsResDef pInfo = XConvert.ToObject<BuyGoodsResDef>(pMsg);
            BY_LbPlayerNode pNode = BY_LbData.GetLbPlayerNode();
            if (pInfo.iErrorType == 0)
            {
                if (pInfo.iGoodsType == eGoods_Type.E_Goods_Type_Equip)
                {
                    pNode.AddEquipmentInfo((uint)pInfo.iUUID, pInfo.iBuyGoodsId);
                }
                else if (pInfo.iGoodsType == eGoods_Type.E_Goods_Type_Prop)
                {
                    pNode.AddProp(pInfo.iBuyGoodsId, pInfo.iBuyNum);
                }

                if (pInfo.iCostType == eBuy_Type.E_Buy_Type_Point)
                {
                    pNode.Money -= pInfo.iCostNum;
                }
                else if (pInfo.iCostType == eBuy_Type.E_Buy_Type_Poker_Point)
                {
                    pNode.m_iPokerMoney -= pInfo.iCostNum;
                }
            }
        }

        /// <summary>
        /// On success, the cost is subtracted from Money and blood is set to the maximum.
        /// </summary>
        private void HandleAddFullBloodRes(byte[] pMsg, int iLen, string strKey)
        {
            AddFullBloodResDef pInfo = XConvert.ToObject<AddFullBloodResDef>(pMsg);
            Debug.Log("HandleAddFullBloodRes res:" + pInfo.iResult);
            if (pInfo.iResult == 0)
            {
                BY_LbPlayerNode pNode = BY_LbData.GetLbPlayerNode();
                pNode.Money -= pInfo.iCostMoney;
                pNode.m_iBlood = pNode.m_iMaxBlood;
            }
        }

        private void HandleGetShareInfo(byte[] pMsg, int iLen, string strKey)
        {
            GetShareInfoResDef pInfo = XConvert.ToObject<GetShareInfoResDef>(pMsg);
            Debug.Log("HandleGetShareInfo iResult:" + pInfo.iResult);
            if (pInfo.iResult == 0)
            {
                // The share count is replaced only on success. A failed reply leaves the old
                // value.
                BY_LbData.m_iShareNum = pInfo.iShareNum;
            }
        }

        /// <summary>
        /// On success, m_bStrengthenSuccess is true only when the new level exceeds the old
        /// maximum. Materials are consumed in either case.
        /// </summary>
        private void HandleGunStrengthenRes(byte[] pMsg, int iLen, string strKey)
        {
            GunStrengthenResDef pInfo = XConvert.ToObject<GunStrengthenResDef>(pMsg);
            Debug.Log("HandleGunStrengthenRes iResult:" + pInfo.iResult);
            if (pInfo.iResult == 0)
            {
                BY_LbPlayerNode pNode = BY_LbData.GetLbPlayerNode();
                pNode.m_bStrengthenSuccess = false;
                if (pInfo.iGunLev > pNode.m_iMaxGunLev)
                {
                    pNode.m_bStrengthenSuccess = true;
                }
                // The material list is looked up with the gun level from before this reply. That
                // is why m_iMaxGunLev is overwritten only after the loop.
                StrengthenAttribute pAttri = BY_StrengthenProfiles.GetStrengthen(pNode.m_iMaxGunLev);
                // m_listPropID and m_listPropNum are read in parallel, so they must have the same
                // length.
                for (int i = 0; i < pAttri.m_listPropID.Count; i++)
                {
                    pNode.UseProp(pAttri.m_listPropID[i], pAttri.m_listPropNum[i]);
                }
                pNode.m_iMaxGunLev = pInfo.iGunLev;

                pNode.m_iLuckVal = pInfo.iLuckVal;
            }
        }

        private void HandleActivityShareRes(byte[] pMsg, int iLen, string strKey)
        {
            ActivityShareResDef pInfo = XConvert.ToObject<ActivityShareResDef>(pMsg);
            Debug.Log("ActivityShareResDef iResult:" + pInfo.iResult);
            if (pInfo.iResult == 0)
            {
                // A successful share sets the count to 1 and adds the activity money as prop 5.
                BY_LbData.m_iShareNum = 1;
                BY_LbData.GetLbPlayerNode().AddProp(5, pInfo.iActivityMoney, 0, 0);
            }
        }

        private void HandleGetPropAwardRes(byte[] pMsg, int iLen, string strKey)
        {
            GetPropAwardResDef pInfo = XConvert.ToObject<GetPropAwardResDef>(pMsg);
            Debug.Log("HandleGetPropAwardRes iResult:" + pInfo.iResult);
            // Nothing changes unless the result is 0 and the received count is positive. Goods
            // type 0 adds to prop 5, type 1 adds to prop 1, and any other type adds to the id
            // given in the reply.
            if (pInfo.iResult == 0 && pInfo.iReceiveNum > 0)
            {
                if (pInfo.iActivityGoodsTypes == 0)
                {
                    BY_LbData.GetLbPlayerNode().AddProp(5, pInfo.iReceiveNum, 0, 0);
                }
                else if (pInfo.iActivityGoodsTypes == 1)
                {
                    BY_LbData.GetLbPlayerNode().AddProp(1, pInfo.iReceiveNum, 0, 0);
                }
                else
                {
                    BY_LbData.GetLbPlayerNode().AddProp(pInfo.iActivityGoodsId, pInfo.iReceiveNum, 0, 0);
                }
            }
        }


        /// <summary>
        /// Reads sequentially. The rank records start where the header read left iOffset, and each
        /// record follows the previous one. The list is cleared first on success.
        /// </summary>
        private void HandleActivityRankRes(byte[] pMsg, int iLen, string strKey)
        {
            int iOffset = 0;
            ActivityRankResDef pInfo = XConvert.ToObject<ActivityRankResDef>(pMsg, ref iOffset);
            Debug.Log("HandleActivityRankRes iResult:" + pInfo.iResult);
            if (pInfo.iResult == 0)
            {
                BY_LbData.m_iShareNum = pInfo.iShareNum;
                BY_LbData.m_iServerTime = pInfo.iServerTime;
                BY_LbData.m_szCyclePeriod = pInfo.szCyclePeriod;
                BY_LbData.m_szWeekWinnerName = pInfo.szWeekWinnerName;
                BY_LbData.m_iWeekWinnerPoint = pInfo.iWeekWinnerPoint;
                BY_LbData.m_iWeekWinnerLevel = pInfo.iWeekWinnerLevel;
                BY_LbData.m_iMyScore = pInfo.iMyScore;
                BY_LbData.m_iMyRank = pInfo.iMyRank;
                BY_LbData.m_lisActivityRankInfo.Clear();
                for (int i = 0; i < pInfo.iRankSize; i++)
                {
                    ActivityRankInfoDef pRankInfo = XConvert.ToObject<ActivityRankInfoDef>(pMsg, ref iOffset);
                    BY_LbData.m_lisActivityRankInfo.Add(pRankInfo);
                }
            }
        }

        /// <summary>
        /// With no error, equipment is removed by UUID or the prop count is reduced by iSellNum.
        /// Proceeds are credited to Money only when the get type is the point type.
        /// </summary>
        private void HandleSellGoodsRes(byte[] pMsg, int iLen, string strKey)
        {
            SellGoodsResDef pInfo = XConvert.ToObject<SellGoodsResDef>(pMsg);
            BY_LbPlayerNode pNode = BY_LbData.GetLbPlayerNode();
            if (pInfo.iErrorType == 0)
            {
                if (pInfo.iGoodsType == eGoods_Type.E_Goods_Type_Equip)
                {
                    pNode.DeleteEquipment((uint)pInfo.iUUID);
                }
                else if (pInfo.iGoodsType == eGoods_Type.E_Goods_Type_Prop)
                {
                    pNode.UseProp(pInfo.iGoodsID, pInfo.iSellNum);
                }

                if (pInfo.iGetType == eBuy_Type.E_Buy_Type_Point)
                {
                    pNode.Money += pInfo.iGetNum;
                }
            }
        }

        /*
         * 商城物品信息反馈(历史遗留问题，不知道起什么名)
         */
        private void HandleGetShopGoodsRes(byte[] pMsg, int iLen, string strKey)
        {
            // Clears the system sell list and rebuilds it from iSysSellGoodsNum records after the
            // header. iSellNum becomes m_iSellGroupNum.
            Debug.Log("HandleGetShopGoodsRes");
            // The header is read from the start of the buffer. The record offsets below are
            // computed from its size, not from this read.
            GetShopGoodsResDef pInfo = XConvert.ToObject<GetShopGoodsResDef>(pMsg);
            int iOffset = 0;
            int iSizeGetShopGoodsResDef = XConvert.GetObjectSize<GetShopGoodsResDef>();
            int iSizeShopGoodsInfo = XConvert.GetObjectSize<ShopGoodsInfo>();
            int iBegin = iSizeGetShopGoodsResDef;

            BY_ShopProfiles.m_listSysLbSellAttri.Clear();
            for (int i = 0; i < pInfo.iSysSellGoodsNum; i++)
            {
                iOffset = iBegin;
                // iBegin is advanced before the read, which gives the same stride as advancing it
                // afterwards.
                iBegin += iSizeShopGoodsInfo;
                ShopGoodsInfo pShopGoodsInfo = XConvert.ToObject<ShopGoodsInfo>(pMsg, ref iOffset);
                BY_ShopProfiles.AddSysLbSellGoods(new SysSellAttribute()
                {
                    m_iGoodsID = pShopGoodsInfo.iGoodsID,
                    m_iGoodsType = pShopGoodsInfo.iGoodsType,
                    m_iPropID = pShopGoodsInfo.iPropID,
                    m_iSellGroupNum = pShopGoodsInfo.iSellNum,
                    m_iPriceType = pShopGoodsInfo.iPriceType,
                    m_iSellPrice = pShopGoodsInfo.iSellPrice,
                    m_iSalePrice = pShopGoodsInfo.iSalePrice,
                    m_iSaleEndTime = pShopGoodsInfo.iSaleEndTime
                });
            }
        }
        /// <summary>
        /// With a zero result and at least one mail, each mail's prop is added to the player, and
        /// one message box is shown. Under three mails it lists one line per mail with sender,
        /// count and prop name. From three mails up it shows a single summary that totals counts
        /// per prop id.
        /// </summary>
        private void HandleGetMailRes(byte[] pMsg, int iLen, string strKey)
        {
            int iOffset = 0;
            GetMailResDef pInfo = XConvert.ToObject<GetMailResDef>(pMsg);
            if (pInfo.iResult == 0 && pInfo.iMailNum > 0)
            {
                int iSizeGetMailResDef = XConvert.GetObjectSize<GetMailResDef>();
                int iSizeMailInfo = XConvert.GetObjectSize<MailInfo>();
                int iBegin = iSizeGetMailResDef;
                string strMsg = string.Empty;
                Dictionary<int, int> pDic = new Dictionary<int, int>();
                for (int i = 0; i < pInfo.iMailNum; i++)
                {
                    iOffset = iBegin;
                    iBegin += iSizeMailInfo;
                    MailInfo pMail = XConvert.ToObject<MailInfo>(pMsg, ref iOffset);
                    BY_LbPlayerNode pNode = BY_LbData.GetLbPlayerNode();
                    pNode.AddProp(pMail.iPropID, pMail.iPropNum, 0, 0);
                    // The mail count decides which message style is built. The prop is added the
                    // same way in both styles.
                    if (pInfo.iMailNum < 3)
                    {
                        char[] nName = pMail.szNickName.ToCharArray();
                        // A nickname longer than three characters whose first two characters are
                        // both zero is treated as empty. In that case the line uses the trimmed
                        // user name.
                        if (nName.Length > 3)
                        {
                            if (nName[0] == 0 && nName[1] == 0)
                            {
                                pMail.szNickName = string.Empty;
                            }
                        }

                        if (pMail.szNickName != string.Empty)
                            strMsg += string.Format("{0}送了您{1}个{2}", StringUtils.EraseZeroTail(pMail.szNickName), pMail.iPropNum, StringUtils.EraseZeroTail(pMail.szPropName));
                        else
                            strMsg += string.Format("{0}送了您{1}个{2}", StringUtils.EraseZeroTail(pMail.szUserName), pMail.iPropNum, StringUtils.EraseZeroTail(pMail.szPropName));
                        // A newline goes between lines, and none follows the last one.
                        if (i < pInfo.iMailNum - 1)
                            strMsg += "\n";
                        Debug.Log(pMail.iPropID + " " + pMail.iPropNum + " " + pMail.iSenderUserID + " " + pMail.szNickName + " " + pMail.iSenderUserID + " " + pMail.szUserName + " " + pMail.szNickName);
                    }
                    else
                    {
                        // Counts for the same prop id are summed. For example, mails of prop 5
                        // with 10 and 20 give one entry of 30.
                        if (pDic.ContainsKey(pMail.iPropID))
                        {
                            pDic[pMail.iPropID] += pMail.iPropNum;
                        }
                        else
                        {
                            pDic.Add(pMail.iPropID, pMail.iPropNum);
                        }
                    }
                }
                if (pInfo.iMailNum >= 3)
                {
                    strMsg = string.Empty;
                    int i = 0;
                    // The summary follows dictionary enumeration order, which the framework does
                    // not guarantee to be insertion order.
                    foreach (KeyValuePair<int, int> kvp in pDic)
                    {
                        // The separator goes before every item except the first, and the prefix
                        // only before the first.
                        if (i > 0)
                            strMsg += "，";
                        if (i == 0)
                            strMsg += "获赠";

                        strMsg += kvp.Value + "个" + BY_PropManage.GetPropDes(kvp.Key).GetPropName();
                        i++;
                    }
                }
                // -1 is passed as NormalBox's second argument.
                global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox(strMsg, -1);
            }
        }

        /// <summary>
        /// Registered under a Req-named code. It acts only when the result is 0 and the returned
        /// last time is positive. It then sets that time on prop 312 and consumes one of prop 222.
        /// </summary>
        private void EquipGunSkin(byte[] pMsg, int iLen, string strKey)
        {
            EquipGunSkinResMsg msg = XConvert.ToObject<EquipGunSkinResMsg>(pMsg);
            Debug.Log("EquipGunSkin res:" + msg.iRes + " lastTime:" + msg.iLastTime);
            if (msg.iRes == 0 && msg.iLastTime > 0)
            {
                BY_LbPlayerNode pNode = BY_LbData.GetLbPlayerNode();
                pNode.UpdatePropLastTIme(312, msg.iLastTime);
                pNode.UseProp(222, 1);
            }
        }
        /// <summary>
        /// 获取研究数据
        /// </summary>
        private void HandleGetMunitionInfoRes(byte[] pMsg, int iLen, string strKey)
        {
            // Rebuilds the research list from iCollectGroupNum records after the header. It then
            // stores the left time with the current server time and caches both values and the raw
            // reply in PlayerPrefs under keys suffixed with the user id.
            GetMunitionInfoResDef poInfo = XConvert.ToObject<GetMunitionInfoResDef>(pMsg);
            int iOffset = 0;
            int iSizeGetMunitionInfoResDef = XConvert.GetObjectSize<GetMunitionInfoResDef>();
            int iSizeMunitionInfoDef = XConvert.GetObjectSize<MunitionInfoDef>();
            int iBegin = iSizeGetMunitionInfoResDef;
            Debug.Log("HandleGetMunitionInfoRes iCollectGroupNum" + poInfo.iCollectGroupNum);
            BY_LbData.m_listResearchInfo.Clear();
            for (int i = 0; i < poInfo.iCollectGroupNum; i++)
            {
                iOffset = iBegin;
                iBegin += iSizeMunitionInfoDef;
                MunitionInfoDef poNextInfo = XConvert.ToObject<MunitionInfoDef>(pMsg, ref iOffset);
                MunitionAttribute pCollect = new MunitionAttribute();
                pCollect.m_iTaskID = poNextInfo.iTaskID;
                // Each record has five fixed slots. A slot is kept only when its prop id is
                // positive, so the id and count lists keep matching indices. For example, ids
                // {101, 0, 205, 0, 0} give two entries.
                for (int j = 0; j < 5; ++j)
                {
                    if (poNextInfo.iMunitionPropID[j] > 0)
                    {
                        pCollect.m_listPropID.Add(poNextInfo.iMunitionPropID[j]);
                        pCollect.m_listPropNum.Add(poNextInfo.iMunitionPropNum[j]);
                    }
                }
                pCollect.m_iRewardType = poNextInfo.iRewardType;
                pCollect.m_iPropID = poNextInfo.iPropID;
                pCollect.m_iRewardValue = poNextInfo.iRewardNum;
                pCollect.m_iIfReceived = poNextInfo.iIfReceived;
                BY_LbData.m_listResearchInfo.Add(pCollect);
                // Sorting after each add still leaves the list fully ordered by CompareMunition
                // when the loop ends.
                BY_LbData.m_listResearchInfo.Sort(BY_CollectProfiles.CompareMunition);
            }

            BY_LbData.m_iResearLeftTime = poInfo.iLeftTime;
            BY_LbData.m_iLastResearTime = BY_GlobalData.g_iServerTime;
            PlayerPrefs.SetInt("ReLeftTime" + BY_GlobalData.g_iUserID, BY_LbData.m_iResearLeftTime);
            PlayerPrefs.SetInt("ReLastTime" + BY_GlobalData.g_iUserID, BY_LbData.m_iLastResearTime);
            PlayerPrefs.SetString("ResearchInfo" + BY_GlobalData.g_iUserID, Convert.ToBase64String(pMsg));
        }

        /// <summary>
        /// On success, five slots are checked. Type 1 with a non-zero count consumes that many of
        /// the prop. Type 2 with a count of exactly 1 deletes the equipment whose UUID is held in
        /// the same field. The reward is then added by type, and types other than 1, 2 and 4 add
        /// nothing.
        /// </summary>
        private void HandleMunitionExchangeRes(byte[] pMsg, int iLen, string strKey)
        {
            Debug.Log("HandleMunitionExchangeRes");
            MunitionExchangeResDef msg = XConvert.ToObject<MunitionExchangeResDef>(pMsg);
            Debug.Log("msg.iResult" + msg.iResult);
            Debug.Log("msg.iRewardNum" + msg.iRewardNum);
            Debug.Log("msg.iRewardType" + msg.iRewardType);
            if (msg.iResult == 0)
            {
                BY_LbPlayerNode pNode = BY_LbData.GetLbPlayerNode();
                for (int i = 0; i < 5; i++)
                {
                    Debug.Log("msg.iPropIdOrUUID[i]" + msg.iPropIdOrUUID[i]);
                    if (msg.iType[i] == 1 && msg.iCollectPropNum[i] != 0)
                    {
                        pNode.UseProp(msg.iPropIdOrUUID[i], msg.iCollectPropNum[i]);
                    }
                    else if (msg.iType[i] == 2 && msg.iCollectPropNum[i] == 1)
                    {
                        pNode.DeleteEquipment((uint)msg.iPropIdOrUUID[i]);
                    }
                }
                if (msg.iRewardType == 1)
                {//道具
                    pNode.AddProp(msg.iPropID, msg.iRewardNum, 0, 0);
                }
                else if (msg.iRewardType == 2)
                {//装备
                    pNode.AddEquipmentInfo((uint)msg.iUUID, msg.iPropID);
                }
                else if (msg.iRewardType == 4)
                {//充值券
                    // Reward type 4 goes to prop 1 and ignores iPropID.
                    pNode.AddProp(1, msg.iRewardNum, 0, 0);
                }
            }
        }

        /// <summary>
        /// On success, the sign day is incremented, the left times are replaced and the sign time
        /// is stamped. Then iGiftNum prop records that follow the header are added.
        /// </summary>
        private void HandleReceiveDailySignAwardRes(byte[] pMsg, int iLen, string strKey)
        {
            Debug.Log("HandleReceiveDailySignAwardRes");
            ReceiveDailySignAwardResDef pInfo = XConvert.ToObject<ReceiveDailySignAwardResDef>(pMsg);
            if (pInfo.iResult == 0)
            {
                BY_LbPlayerNode pNode = BY_LbData.GetLbPlayerNode();
                BY_LbData.m_iSignDay++;
                BY_LbData.m_iSignLeftTime = pInfo.iLeftTime;
                BY_LbData.m_iSignMonthLastTime = pInfo.iMonthLeftTime;
                BY_LbData.m_iLastSignTime = BY_GlobalData.g_iServerTime;

                int iOffset = 0;
                int iBegin = 0;
                int iSizeReceiveDailySignAwardResDef = XConvert.GetObjectSize<ReceiveDailySignAwardResDef>();
                int iSizePropInfo = XConvert.GetObjectSize<PropInfo>();
                iBegin = iSizeReceiveDailySignAwardResDef;
                iOffset = iBegin;
                for (int i = 0; i < pInfo.iGiftNum; i++)
                {
                    iOffset = iBegin;
                    PropInfo pPropInfo = XConvert.ToObject<PropInfo>(pMsg, ref iOffset);
                    pNode.AddProp(pPropInfo.iPropID, pPropInfo.iRewardNum, 0, 0);
                    iBegin += iSizePropInfo;
                }
            }
        }

        /// <summary>
        /// Uses the same layout as the daily sign award: on success, iGoodsNum prop records follow
        /// the header, each adding its reward count to the player.
        /// </summary>
        private void HandleReceiveExchangeGiftAward(byte[] pMsg, int iLen, string strKey)
        {
            Debug.Log("HandleReceiveExchangeGiftAward");
            GiftAwardInfoResDef pInfo = XConvert.ToObject<GiftAwardInfoResDef>(pMsg);
            if (pInfo.iResult == 0)
            {
                int iOffset = 0;
                int iBegin = 0;
                int iSizeGiftAwardInfoResDef = XConvert.GetObjectSize<GiftAwardInfoResDef>();
                int iSizePropInfo = XConvert.GetObjectSize<PropInfo>();
                iBegin = iSizeGiftAwardInfoResDef;
                iOffset = iBegin;

                BY_LbPlayerNode pNode = BY_LbData.GetLbPlayerNode();
                for (int i = 0; i < pInfo.iGoodsNum; i++)
                {
                    iOffset = iBegin;
                    PropInfo pPropInfo = XConvert.ToObject<PropInfo>(pMsg, ref iOffset);
                    pNode.AddProp(pPropInfo.iPropID, pPropInfo.iRewardNum, 0, 0);
                    iBegin += iSizePropInfo;
                }
            }
        }

        /// <summary>
        /// Reads sequentially through one offset: each gift bag, then each content header, then the
        /// content body chosen by its type. A failed result or zero bags only logs.
        /// </summary>
        private void GetGiftBagInfo(byte[] pMsg, int iLen, string strKey)
        {
            int iOffset = 0;
            GiftBagRes pInfo = XConvert.ToObject<GiftBagRes>(pMsg, ref iOffset);
            Debug.Log("GetGiftBagInfo res:" + pInfo.iRes + " giftBagNum" + pInfo.iGiftBagNum + " len:" + pMsg.Length);
            if (pInfo.iRes == 0 && pInfo.iGiftBagNum > 0)
            {
                // A reply replaces the contents an earlier one listed (the lobby asks at each start).
                BY_LbData.m_lMapGiftBagProp.Clear();
                BY_LbData.m_lMapGiftBagReProp.Clear();
                for (int i = 0; i < pInfo.iGiftBagNum; i++)
                {
                    GiftBagDef pGiftBagDef = XConvert.ToObject<GiftBagDef>(pMsg, ref iOffset);
                    // Each bag overwrites the gift id and price, so with several bags the last
                    // one's values remain.
                    BY_LbData.m_iGiftID = pGiftBagDef.iGiftID;
                    BY_LbData.m_iGiftBagPrice = pGiftBagDef.iMoney;

                    for (int j = 0; j < pGiftBagDef.iGiftBagContentNum; j++)
                    {
                        GiftBagType pType = XConvert.ToObject<GiftBagType>(pMsg, ref iOffset);
                        if (pType.iType == (int)eGiftBag_Content_Type.E_Month_Rights)
                        {
                            RightTypeGiftBagInfo pRight = XConvert.ToObject<RightTypeGiftBagInfo>(pMsg, ref iOffset);
                            BY_LbData.m_iGiftBagStartTime = pRight.RightsStartTime;    
                            BY_LbData.m_iGiftBagEndTime = pRight.RightsEndTime;
                            // A positive daily receive count first marks today's prop as taken.
                            if(pRight.iDailyReceiveTimes>0)
                            {
                                BY_LbData.m_bTodayGetBagProp = true;
                            }
                            else
                            {
                                BY_LbData.m_bTodayGetBagProp = false;
                            }
                            // While the rights are still running and the flag is set, the flag is
                            // reset if the last receive falls on a different calendar day from the
                            // current server time. A receive the day before clears it, and one on
                            // the same day keeps it.
                            if (pRight.RightsEndTime > BY_GlobalData.g_iServerTime && BY_LbData.m_bTodayGetBagProp)
                            {
                                DateTime oldDateTime = BY_GlobalMethod.GetTimeByTimestamp(pRight.LastReciveTime);
                                DateTime nowDateTime = BY_GlobalMethod.GetTimeByTimestamp(BY_GlobalData.g_iServerTime);
                                if (oldDateTime.Year != nowDateTime.Year || oldDateTime.DayOfYear != nowDateTime.DayOfYear)
                                {
                                    BY_LbData.m_bTodayGetBagProp = false;
                                }
                            }
                            // RightsQty normal goods follow the rights body directly and are
                            // appended to the receive list.
                            for (int k = 0; k < pRight.RightsQty; k++)
                            {
                                GiftBagNormalGood pBagProp = XConvert.ToObject<GiftBagNormalGood>(pMsg, ref iOffset);
                                BY_LbData.m_lisGiftBagReProp.Add(pBagProp);
                            }
                        }
                        else
                        {
                            // Every content type other than monthly rights is followed by exactly
                            // one timed good record.
                            GiftBagTimevalGood pProp = XConvert.ToObject<GiftBagTimevalGood>(pMsg, ref iOffset);
                            GiftBagGoodDef pBagGoodDef = new GiftBagGoodDef();
                            pBagGoodDef.iType = pType.iType;
                            pBagGoodDef.m_GiftBag = pProp;
                            BY_LbData.m_lisGiftBagProp.Add(pBagGoodDef);
                        }
                    }
                }
            }
            else
            {
                Debug.LogError("GetGiftBagInfo res:" + pInfo.iRes + " giftBagNum" + pInfo.iGiftBagNum + " len:" + pMsg.Length);
            }
        }

        /// <summary>
        /// The success flag is cleared first and set only on a zero result, so it always reflects
        /// the latest reply. On success, it records equipment UUIDs and sets the rights period. It
        /// applies the contents that GetGiftBagInfo listed and deducts the price. It then sends a
        /// gift bag request with the gift id and a snapshot of current counts.
        /// </summary>
        private void HandleBuyGiftBagReq(byte[] pMsg, int iLen, string strKey)
        {
            int iOffset = 0;
            BuyGiftRes pInfo = XConvert.ToObject<BuyGiftRes>(pMsg, ref iOffset);
            Debug.Log("HandleBuyGiftBagReq res:" + pInfo.iRes);
            BY_LbData.m_bSuccessBuyGiftBag = false;
            if (pInfo.iRes == 0)
            {
                BY_LbData.m_bSuccessBuyGiftBag = true;
                BY_LbPlayerNode pNode = BY_LbData.GetLbPlayerNode();
                // The prop id to UUID map is emptied and refilled from this reply. Dictionary.Add
                // throws if the same prop id appears twice.
                pNode.m_dicEquipByUuid.Clear();
                for(int i=0;i<pInfo.iEquiNum;++i)
                {
                    BuyEquipmentType pProp = XConvert.ToObject<BuyEquipmentType>(pMsg, ref iOffset);
                    pNode.m_dicEquipByUuid.Add(pProp.iPropid, (uint)pProp.iUuid);
                }
                BY_LbData.m_iGiftBagStartTime = BY_GlobalData.g_iServerTime;
                DateTime nowDateTime = BY_GlobalMethod.GetTimeByTimestamp(BY_GlobalData.g_iServerTime);
                // ToLocalTime leaves a Local-kind value as it is, so this is 23:59:59 on
                // nowDateTime's calendar day.
                DateTime nowDateTime1 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(nowDateTime.Year, nowDateTime.Month, nowDateTime.Day, 23, 59, 59, DateTimeKind.Local));

                // The end is 29 days plus the seconds left today. For example, if nowDateTime
                // reads 20:00:00, 2505600 + 14399 = 2519999 seconds are added to the server time.
                int iTime = BY_GlobalData.g_iServerTime + (29 * 24 * 3600) + (int)(nowDateTime1 - nowDateTime).TotalSeconds;
                BY_LbData.m_iGiftBagEndTime = iTime;
                for(int i=0;i<BY_LbData.m_lisGiftBagProp.Count;++i)
                {
                    if(BY_LbData.m_lisGiftBagProp[i].iType == (int)eGiftBag_Content_Type.E_Prop_Hotpowervalue_Lastedtime
                        || BY_LbData.m_lisGiftBagProp[i].iType == (int)eGiftBag_Content_Type.E_Prop_Gun_Skin_Lastedtime)
                    {
                        // Props 312 and 313 get their last time set to the rights end. Other timed
                        // props are added by count instead.
                        if (BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID == 312)
                        {
                            pNode.UpdatePropLastTIme(312, iTime);
                            
                        }
                        else if(BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID == 313)
                        {
                            pNode.UpdatePropLastTIme(313, iTime);
                        }
                        else
                        {
                            pNode.AddProp(BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID, BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iGetNum, 0, 0);
                        }
                    }
                    else if(BY_LbData.m_lisGiftBagProp[i].iType == (int)eGiftBag_Content_Type.E_Equipment)
                    {
                        // Equipment is added only when this reply supplied a UUID for its prop id.
                        // Otherwise it is skipped.
                        if(pNode.m_dicEquipByUuid.ContainsKey(BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID))
                        {
                            pNode.AddEquipmentInfo(pNode.m_dicEquipByUuid[BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID], BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID);
                        }
                    }
                    else if(BY_LbData.m_lisGiftBagProp[i].iType == (int)eGiftBag_Content_Type.E_Milltary_Rank_Prop)
                    {
                        // The old rank value is saved before each addition. With two rank entries
                        // it ends up holding the value after the first one.
                        pNode.m_iOldMilitaryRankVal = pNode.m_iMilitaryRankVal;
                        pNode.m_iMilitaryRankVal += BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iGetNum;
                    }
                }

                pNode.m_iPokerMoney -= BY_LbData.m_iGiftBagPrice;
                string strProp = string.Empty;
                // Builds a pipe-terminated list of current counts, one per receive entry, where
                // prop id 0 stands for Money. For example, money 1200 and 3 of a prop give
                // "1200|3|".
                for(int i=0;i<BY_LbData.m_lisGiftBagReProp.Count;++i)
                {
                    if (BY_LbData.m_lisGiftBagReProp[i].iPropID == 0)
                    {
                        strProp += pNode.Money + "|";
                    }
                    else
                    {
                        strProp += pNode.GetPropNum(BY_LbData.m_lisGiftBagReProp[i].iPropID) + "|";
                    }
                }
                BY_LbHttpMsgReq.SendGetGiftBagReq(BY_LbData.m_iGiftID, strProp);
            }
        }

        private void HandleReceiveGiftBagReq(byte[] pMsg,int iLen, string strKey)
        {
            BuyGiftRes pInfo = XConvert.ToObject<BuyGiftRes>(pMsg);
            Debug.Log("HandleReceiveGiftBagReq res:" + pInfo.iRes);
            // On success, today's receive flag is set and each receive entry's count is added as a
            // prop.
            if(pInfo.iRes == 0)
            {
                BY_LbData.m_bTodayGetBagProp = true;
                BY_LbPlayerNode pNode = BY_LbData.GetLbPlayerNode();

                for(int i=0;i<BY_LbData.m_lisGiftBagReProp.Count;++i)
                {
                    int iPropID = BY_LbData.m_lisGiftBagReProp[i].iPropID;
                    int iCount = BY_LbData.m_lisGiftBagReProp[i].iReceiveNum;
                    pNode.AddProp(iPropID, iCount, 0, 0);
                }
            }
        }

        /// <summary>
        /// Reads sequentially: each bag header is followed by its iContentNum award records. The
        /// two lists are appended in pairs, so index i of one matches index i of the other. They
        /// are not cleared here.
        /// </summary>
        private void HandleLevelGiftBagInfoRes(byte[] pMsg, int iLen, string strKey)
        {
            int iOffset = 0;
            LevelGiftBagInfoResDef pInfo = XConvert.ToObject<LevelGiftBagInfoResDef>(pMsg, ref iOffset);
            Debug.Log("HandleLevelGiftBagInfoRes res:" + pInfo.iResult);
            if(pInfo.iResult == 0)
            {
                for(int i=0;i<pInfo.iGiftNum;++i)
                {
                    LevelGiftBagInfoDef pGiftBg = XConvert.ToObject<LevelGiftBagInfoDef>(pMsg, ref iOffset);
                    List<LevelGiftBagAwardInfoDef> pList = new List<LevelGiftBagAwardInfoDef>();
                    for(int j=0;j<pGiftBg.iContentNum;++j)
                    {
                        LevelGiftBagAwardInfoDef pInfoDef = XConvert.ToObject<LevelGiftBagAwardInfoDef>(pMsg, ref iOffset);
                        pList.Add(pInfoDef);
                    }
                    BY_LbData.m_lisLevelGiftBagInfo.Add(pGiftBg);
                    BY_LbData.m_lisLevelGiftBagAwardInfo.Add(pList);
                }
            }
        }

        //领取等级大礼包回复
        private void HandleReceiveLevelGiftBagRes(byte[] pMsg, int iLen, string strKey)
        {
            // Finds the first bag whose level equals m_iReceiveLevel, applies its awards, marks it
            // received and stops. If no level matches, nothing changes.
            ReceiveLevelGiftBagResDef pInfo = XConvert.ToObject<ReceiveLevelGiftBagResDef>(pMsg);
            Debug.Log("HandleReceiveLevelGiftBagRes res:" + pInfo.iResult);
            if(pInfo.iResult == 0)
            {
                for(int i=0;i<BY_LbData.m_lisLevelGiftBagInfo.Count;++i)
                {
                    if(BY_LbData.m_lisLevelGiftBagInfo[i].iLevel == BY_LbData.m_iReceiveLevel)
                    {
                        for(int j=0;j<BY_LbData.m_lisLevelGiftBagAwardInfo[i].Count;++j)
                        {
                            // Award types are checked before ids. A type 0 or type 1 award goes to
                            // prop 0 or prop 1 even if its id is 309 to 311.
                            if(BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardType == 0)
                            {
                                BY_LbData.GetLbPlayerNode().AddProp(0, BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardNum, 0, 0);
                            }
                            else if(BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardType == 1)
                            {
                                BY_LbData.GetLbPlayerNode().AddProp(1, BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardNum, 0, 0);
                            }
                            else if(BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardId == 309||
                                BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardId == 310||
                                BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardId == 311
                                )
                            {
                                // Ids 309 to 311 are added with 1 as the third argument and an
                                // expiry equal to the current server time plus iInvalidTime.
                                BY_LbData.GetLbPlayerNode().AddProp(BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardId, BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardNum, 1, BY_GlobalData.g_iServerTime+BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iInvalidTime);
                            }
                            else
                            { 
                                BY_LbData.GetLbPlayerNode().AddProp(BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardId, BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardNum, 0, 0);
                            }
                        }
                        // The flag is written through the list element, so the stored bag is
                        // marked as received.
                        BY_LbData.m_lisLevelGiftBagInfo[i].iReceiveFlag = 1;
                        break;
                    }
                }
            }
        }

        //开启积分宝箱回复
        private void HandleOpenIntegralBoxRes(byte[] pMsg, int iLen, string strKey)
        {
            // On success, poker money drops by exactly 1, prop 606 drops by the cost count, and
            // prop 1 grows by the awarded integral.
            OpenIntegralBoxResDef pInfo = XConvert.ToObject<OpenIntegralBoxResDef>(pMsg);
            Debug.Log("HandleOpenIntegralBoxRes res:" + pInfo.iResult);
            if(pInfo.iResult == 0)
            {
                BY_LbData.GetLbPlayerNode().m_iPokerMoney --;
                BY_LbData.GetLbPlayerNode().UseProp(606, pInfo.iCostPropNum);
                BY_LbData.GetLbPlayerNode().AddProp(1, pInfo.iAwardIntegral, 0, 0);
            }
        }


        //领取紫星勋章回复
        private void HandleReceiveMRAwardRes(byte[] pMsg, int iLen, string strKey)
        {
            // On success, the award flag becomes 1 and the gift id becomes 7. Each receive entry
            // that GetGiftBagInfo stored is then added as a prop.
            ReceiveMRAwardResDef pInfo = XConvert.ToObject<ReceiveMRAwardResDef>(pMsg);
            Debug.Log("HandleReceiveMRAwardRes res:" + pInfo.iResult);
            if(pInfo.iResult == 0)
            {
                BY_LbData.GetLbPlayerNode().m_iReceiveMRAward = 1;
                BY_LbData.m_iGiftID = 7;
                for (int i = 0; i < BY_LbData.m_lisGiftBagReProp.Count; ++i)
                {
                    int iPropID = BY_LbData.m_lisGiftBagReProp[i].iPropID;
                    int iCount = BY_LbData.m_lisGiftBagReProp[i].iReceiveNum;
                    BY_LbData.GetLbPlayerNode().AddProp(iPropID, iCount, 0, 0);
                }
            }
        }

        //领取评论奖励回复
        private void HandleReceiveCommentAwardRes(byte[] pMsg, int iLen, string strKey)
        {
            // On success, the last comment version becomes the current sub version and the gift id
            // becomes 8. Every entry of the gift bag list is then added by its prop id and count,
            // whatever its content type, unlike the type-based handling in HandleBuyGiftBagReq.
            ReceiveCommentAwardResDef pInfo = XConvert.ToObject<ReceiveCommentAwardResDef>(pMsg);
            Debug.Log("HandleReceiveCommentAwardRes res:" + pInfo.iResult);
            if(pInfo.iResult == 0)
            {
                BY_LbData.GetLbPlayerNode().m_iLastCommentVersion = BY_CenterServerManage.GetSubVersion();
                BY_LbData.m_iGiftID = 8;
                for (int i = 0; i < BY_LbData.m_lisGiftBagProp.Count; ++i)
                {
                    int iPropID = BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID;
                    int iCount = BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iGetNum;
                    BY_LbData.GetLbPlayerNode().AddProp(iPropID, iCount, 0, 0);
                }
            }
        }
        
    }
}
