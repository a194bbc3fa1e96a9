/*
 * Routes lobby messages to their handlers. One shared mediator keeps two lookup tables. The first
 * maps inside-message names to handlers that take an object payload. The second maps network
 * response codes to handlers that take the raw response bytes. HandleInsideMsg and HandleNetMsg
 * dispatch through these tables. The handlers decode responses with XConvert, update the static
 * player data in BY_LbData and BY_GlobalData, and refresh the panels of the panel manager, which
 * SetLbPanelManager has to supply before any of those handlers runs. After authentication the
 * mediator sends several data requests and records their response codes in a pending list; each
 * response or error counts its code off, and when the list is empty the loading screen is removed
 * and the lobby is prepared for display.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using PokerCommon.MsgIntercept.Interface;
using PokerUtil;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Common;
using PokerCommon.Net.Interface;
using PokerCommon.Music;
using Utilities;
using Common.Panel;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// Mediator for the lobby scene. The constructor is private, so the object is obtained only
    /// through CreateInstance and read back through Instance. Its handlers read and write the
    /// static player data directly, and they call the panel manager and lobby object stored in its
    /// fields.
    /// </summary>
    public class BY_LbMainMediator : IGameLogicMediator
    {
        /// <summary>
        /// Shared instance. It is null until CreateInstance runs and null again after
        /// ReleaseInstance.
        /// </summary>
        private static BY_LbMainMediator g_sLbMainMediator = null;
        /// <summary>
        /// Message-name constants for other code. ADD_MONEY is registered in the inside-message
        /// table in the constructor; MAIN_TIPS_SHOW is not registered in this mediator's table.
        /// </summary>
        public const string MAIN_TIPS_SHOW = "mainTipsShow";
        public const string ADD_MONEY = "AddMoney";

        /// <summary>
        /// Panel manager assigned through SetLbPanelManager. Handlers use this field directly with
        /// no check, so it must be assigned before messages that touch panels are dispatched.
        /// </summary>
        private BY_LbPanelManager m_LbPanelManager;
        /// <summary>
        /// Lobby object given to CreateInstance. It drives the loading screen through DestroyLoad,
        /// LoadDestoryed and SetExtraLoadingProcess, and those calls decide when pending startup
        /// requests still count.
        /// </summary>
        private BY_LobbyMain m_pLobbyMain;
        //需要增加额外处理的Loading
        private List<int> m_lisAuthenExtraType = new List<int>();
        //内部消息调用函数
        private Dictionary<string, InsideDelegate> m_dicInsideMsgFunction = new Dictionary<string, InsideDelegate>();
        //网络消息调用函数
        private Dictionary<int, NetDelegate> m_dicNetMsgFunction = new Dictionary<int, NetDelegate>();

        /// <summary>
        /// 构造的初始化
        /// </summary>
        private BY_LbMainMediator(BY_LobbyMain pLobbyMain)
        {
            // Keeps the lobby object given on first creation. A later CreateInstance call with a
            // different object does not replace it while this instance lives.
            m_pLobbyMain = pLobbyMain;
            // Starts with no pending loading requests. Codes are added to this list only in
            // HandleAuthenRes and removed through RemoveAuthenExtraType.
            m_lisAuthenExtraType.Clear();

            // Dictionary.Add throws on a duplicate key, so every inside-message name and every
            // response code below may be registered only once. socketNotLink and socketError share
            // one handler. Names that are never registered are silently ignored by
            // HandleInsideMsg.
            m_dicInsideMsgFunction.Add("socketLinkSuccess", HandleInLinkSuccess);
            m_dicInsideMsgFunction.Add("socketNotLink", HandleInSocketError);
            m_dicInsideMsgFunction.Add("socketError", HandleInSocketError);
            m_dicInsideMsgFunction.Add("DestoryLoading", HandleInDestroyLoad);
            m_dicInsideMsgFunction.Add("baseErrorInfo", HandleInCommonError);
            // ADD_MONEY, SHOW_SHOP, SHOW_MASK and SHOW_INFULL are keyed by public constants, so
            // senders and this table agree on the exact strings.
            m_dicInsideMsgFunction.Add(ADD_MONEY, HandleInAddMoney);
            m_dicInsideMsgFunction.Add("lbOpenBoxFinal", HandleInLBOpenBoxFinal);
            m_dicInsideMsgFunction.Add("WebAddMoney", HandleInWebAddMoney);
            m_dicInsideMsgFunction.Add("PresentProp", HandleInPresentProp);
            m_dicInsideMsgFunction.Add(BY_LbShopPanel.SHOW_SHOP, HandleInShowShop);
            m_dicInsideMsgFunction.Add(BY_LbShopPanel.SHOW_MASK, HandleShowShopMask);
            m_dicInsideMsgFunction.Add("StartEnterGame", HandleInEnterGame);
            m_dicInsideMsgFunction.Add("PLAY_LEAVE_ANI", HandleInPlayLeaveAni);
            m_dicInsideMsgFunction.Add("ShowGainPanel", HandleInShowGainPanel);
            m_dicInsideMsgFunction.Add(BY_LbInfullPanel.SHOW_INFULL, HandleInShowInfullPanel);
            m_dicInsideMsgFunction.Add("LoginSuccess", HandleInLoginSuccess);
            m_dicInsideMsgFunction.Add("LoginFailed", HandleInLoginFailed);

            // Response codes map to handlers with the signature (bytes, length, dispatcher key).
            // HandleNetMsg passes these values through unchanged, and several handlers read only
            // the bytes.
            m_dicNetMsgFunction.Add(DefCommon.LOGIN_RESPONSE, HandleAuthenRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_DAILY_SIGN_INFO_RES, HandleGetSignInfoRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_PROP_EQUIPMENT_INFO_RES, HandleGetPropAndEquipmentRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_MUNITION_INFO_RES, HandleGetMunitionInfoRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_GET_MAIL_RES, HandleGetMailRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_GET_ROOM_LIST_INFO_RES, HandleGetRoomListInfoRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_SELL_GOODS_RES, HandleSellGoodsRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_EQUIP_GUN_SKIN_RES, EquipGunSkin);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_OPEN_PROP_RES, HandlePropOpenRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_GIFT_BAG_BUY_RES, GetGiftBagInfo);            
            m_dicNetMsgFunction.Add(DefCommon.HTTP_RECEIVE_GIFT_GOODS_RES, HandleReceiveExchangeGiftAward);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_RECEIVE_DAILY_SIGN_AWARD_RES, HandleReceiveDailySignAwardRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_BUY_GIFT_BAG_RES, HandleBuyGiftBagReq);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_RECEIVE_GIFT_BAG_RES, HandleReceiveGiftBagReq);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_PRESENT_GIFT_RES, HandlePresentGiftRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_MUNITION_EXCHANGE_RES, HandleMunitionExchangeRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_SHOP_LIST_RES, HandleGetShopGoodsRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_EXCHANGE_HAPPY_POINT_RES, HandleExchangeHappyPointRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_BUY_GOODS_RES, HandleBuyGoodsRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_ADD_FULL_BLOOD_RES, HandleAddFullBloodRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_GET_POKER_POINT_RES, HandleGetPokerPointRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_GET_SHARE_INFO_RES, HandleGetShareInfo);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_GUN_STRENGTHEN_RES, HandleGunStrengthenRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_ACTIVITY_SHARE_RES, HandleActivityShareRes);
            // HTTP_REQUEST_ORDERS and HTTP_ORDERS_QUERY_RES are registered here as response codes.
            // Both error handlers also test them as request types, so a failure of either ends the
            // payment flow there instead of showing the generic error box.
            m_dicNetMsgFunction.Add(DefCommon.HTTP_REQUEST_ORDERS, HandleRequestOrders);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_ORDERS_QUERY_RES, HandleOrdersQueryRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_IOS_SUBMIT_RECEIPT_RES, HandleIosSubmitReceiptRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_GET_PROP_AWARD_RES, HandleGetPropAwardRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_ACTIVITY_RANK_RES, HandleActivityRankRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_LEVEL_GIFT_BAG_INFO_RES, HandleLevelGiftBagInfoRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_RECEIVE_LEVEL_GIFT_BAG_RES, HandleReceiveLevelGiftBagRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_OPEN_INTEGRAL_BOX_RES, HandleOpenIntegralBoxRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_GET_PROXY_INFO_RES, HandleGetProxyInfoRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_RECEIVE_MR_AWARD_RES, HandleReceiveMRAwardRes);
            m_dicNetMsgFunction.Add(DefCommon.HTTP_RECEIVE_COMMMENT_AWARD_RES, HandleReceiveCommentAwardRes);
        }

        /// <summary>
        /// 得到中介实例
        /// </summary>
        public static BY_LbMainMediator Instance
        {
            // Returns null before CreateInstance and after ReleaseInstance. Code outside this
            // class reaches the mediator only through this property.
            get { return BY_LbMainMediator.g_sLbMainMediator; }
        }

        /// <summary>
        /// 生成中介实例
        /// </summary>
        public static BY_LbMainMediator CreateInstance(BY_LobbyMain pLobbyMain)
        {
            // The mediator is created only once. On later calls the argument is ignored and the
            // existing mediator is returned with its original lobby object.
            if (BY_LbMainMediator.g_sLbMainMediator == null)
            {
                BY_LbMainMediator.g_sLbMainMediator = new BY_LbMainMediator(pLobbyMain);
            }

            return BY_LbMainMediator.g_sLbMainMediator;
        }

        /// <summary>
        /// 清楚中介实例
        /// </summary>
        public static void ReleaseInstance()
        {
            if (BY_LbMainMediator.g_sLbMainMediator != null)
            {
                // Dropping the reference lets the next CreateInstance build a fresh mediator with
                // new tables and an empty pending list. The panel manager then has to be set
                // again, because it is stored only on the instance.
                BY_LbMainMediator.g_sLbMainMediator = null;
            }
        }

        /// <summary>
        /// 得到GameMain
        /// </summary>
        public BY_LobbyMain GetLobbyMain()
        {
            return m_pLobbyMain;
        }

        /// <summary>
        /// 设置PanelManager
        /// </summary>
        public void SetLbPanelManager(BY_LbPanelManager pPanelManager)
        {
            // Must run before any handler that uses panels. The handlers dereference this field
            // without checking it.
            m_LbPanelManager = pPanelManager;
        }

        /// <summary>
        /// Returns whatever SetLbPanelManager stored, which is null until that call.
        /// </summary>
        public BY_LbPanelManager GetLbPanelManager()
        {
            return m_LbPanelManager;
        }

        /// <summary>
        /// 50ms刷新
        /// </summary>
        public void UpdateFiftyMs()
        {
        }

        /// <summary>
        /// 处理内部消息
        /// </summary>
        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
            // Looks the handler up by the exact message name, using the default case-sensitive
            // string comparison. A name with no entry does nothing. The payload is passed on
            // uncast, and each handler casts it to the shape it expects, so a wrong payload type
            // throws inside that handler.
            InsideDelegate _delegate = null;
            if (m_dicInsideMsgFunction.TryGetValue(strMsgType, out _delegate))
            {
                _delegate(msgContent);
            }
        }

        /// <summary>
        /// 连接服务器成功
        /// </summary>
        private void HandleInLinkSuccess(object msgContent)
        {
            // Acts only once the lobby authentication flag is set. Before that, a link success
            // does nothing here, and the authentication response path in HandleAuthenRes handles
            // the outcome.
            if (BY_GlobalData.g_bLobbyAuthenSuccess)
            {
                // The order matters. Loading is removed and every panel is initialised before
                // HandleGameToLobby runs, because that method opens the shop, gain, welfare or
                // comment panels and needs them ready.
                GetLobbyMain().DestroyLoad();
                m_LbPanelManager.InitPanel();
                HandleGameToLobby();   

                // Sets the shop display as the military rank panel's confirm callback.
                // HandleAuthenRes makes the same registration.
                BY_MilitaryRankPanel.Instance.SetConfirmFun(m_LbPanelManager.m_lbShopPanel.Display);
            }
        }
        /// <summary>
        /// 从游戏场回到游戏大厅
        /// </summary>
        private void HandleGameToLobby()
        {
            // Chooses what to show after returning from a game. If the player left because of a
            // military rank, that reason is consumed: it is reset to a normal exit and the shop
            // opens. Any other reason goes to the checks below, which show at most one prompt in
            // priority order.
            switch (BY_GlobalData.g_leaveReason)
            {
                case BY_GlobalData.LeaveReason.GET_MILITARY_RANK:
                    BY_GlobalData.g_leaveReason = BY_GlobalData.LeaveReason.NORAML_EXIT;
                    m_LbPanelManager.m_lbShopPanel.Display();
                    break;
                default:
                    // First priority: a military rank level of 7 or more, with m_iReceiveMRAward
                    // still 0, marks the rank as upgraded and lets the gain panel offer the rank
                    // award. For example, level 7 with the flag at 0 takes this branch and skips
                    // the level gift and comment checks.
                    if (BY_MilitaryRankProfiles.GetMilitaryRankLevel(BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal) >=
                        7 && BY_LbData.m_pLbPlayerNode.m_iReceiveMRAward == 0)
                    {
                        BY_LbData.m_pLbPlayerNode.m_bMilitaryRankUpgrade = true;
                        m_LbPanelManager.m_lbGainPanel.WhetherMRAwardReceive();
                    } else if (BY_LbData.m_pLbPlayerNode.m_iBuYuLevel == 5 && BY_LbData.m_pLbPlayerNode.m_bUpgrade &&
                        BY_VersionProfiles.m_iShowLevelGift == 1)
                    {
                        // Second priority: game level exactly 5, the upgraded flag set and the
                        // level gift enabled in the version settings. The box asks whether to view
                        // the level gift, and its callback opens the welfare panel at the level
                        // gift.
                        BY_MessageBoxPanel.Instance.NormalBox("您有超值等级礼包待领取，\n去“福利中心”看看吗？",
                            m_LbPanelManager.m_lbWelfarePanel.DisplayLeveGift, -1);
                    }
                    else if (BY_LbData.m_pLbPlayerNode.m_bCanComment)
                    {
                        // Third priority: when commenting is allowed, a per-user PlayerPrefs
                        // counter, keyed by the login-day prefix plus the user id, must be at
                        // least 2. Opening the comment view resets it to 0 and saves, so the
                        // counter must reach 2 again before the prompt can reappear.
                        if (PlayerPrefs.GetInt("ForLoginDay" + BY_GlobalData.g_iUserID, 0) >= 2)
                        {
                            this.m_LbPanelManager.m_pLbPlayEffectPanel.OpenComment();
                            PlayerPrefs.SetInt("ForLoginDay" + BY_GlobalData.g_iUserID, 0);
                            PlayerPrefs.Save();
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Same rank-award check as the first branch of HandleGameToLobby, without the other
        /// prompts. It is set as the rank-up panel's confirm callback after exchanges, gift bags
        /// and payments, so the award is offered once that panel is confirmed.
        /// </summary>
        private void HandleReceiveMRAward()
        {
            if (BY_MilitaryRankProfiles.GetMilitaryRankLevel(BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal) >=
                7 && BY_LbData.m_pLbPlayerNode.m_iReceiveMRAward == 0)
            {
                BY_LbData.m_pLbPlayerNode.m_bMilitaryRankUpgrade = true;
                m_LbPanelManager.m_lbGainPanel.WhetherMRAwardReceive();
            }
        }
        /// <summary>
        /// 处理Http错误
        /// </summary>
        private void HandleInSocketError(object msgContent)
        {
            // The payload must be a SocketDetailInfo. Anything else fails the as-cast and is
            // ignored by the null check.
            SocketDetailInfo socketDetail = msgContent as SocketDetailInfo;
            if (socketDetail != null)
            {
                // The request type, HTTP status and error text are always logged before a reaction
                // is chosen.
                Debug.LogError(string.Format("SOCKET_ERROR：reqType={0},reqHttpStatus={1},errorContent={2}",
                    socketDetail.reqType, socketDetail.reqHttpStatus, socketDetail.errorContent));
                // A socket failure removes loading and offers only an exit. Failures of the
                // payment query and of the order request end the payment flow with a message. An
                // iOS receipt failure gets no reaction here. Every other request type runs its
                // error hook, shows the error text with the type in brackets, and is counted off
                // the pending list.
                if (socketDetail.reqType == DefCommon.SOCKET)
                {
                    GetLobbyMain().DestroyLoad();
                    BY_MessageBoxPanel.Instance.ExitBox("连接服务器失败，请检查网络连接", GamePlatform.Instance().ExitGame);
                }
                else if (socketDetail.reqType == DefCommon.HTTP_ORDERS_QUERY_RES)
                {
                    GamePlatform.Instance().InfullEnd("购买失败，如扣款成功，请联系在线客服！");
                }
                else if (socketDetail.reqType == DefCommon.HTTP_REQUEST_ORDERS)
                {
                    GamePlatform.Instance().InfullEnd("请求下单失败");
                }
                else if (socketDetail.reqType == DefCommon.HTTP_IOS_SUBMIT_RECEIPT_RES)
                {
                    
                }
                else
                {
                    // HandleMsgErrorRes runs before the box, so a failed gun strengthening lets
                    // the knapsack panel react first.
                    HandleMsgErrorRes(socketDetail.reqType);
                    BY_MessageBoxPanel.Instance.NormalBox(socketDetail.errorContent + "[" + socketDetail.reqType + "]", -1);
                    // Counting the failed type off means a failed startup request counts as
                    // finished for the loading screen. If it was the last pending code, the lobby
                    // is shown anyway.
                    RemoveAuthenExtraType(socketDetail.reqType);
                }

                // These follow-ups run after the branch above and do not depend on it. A failed
                // point query clears the payment way on the player node, the same reset
                // HandleGetPokerPointRes does on success. A failed room list during an account
                // switch still rebuilds the panels, but it leaves m_bChangeAccount set.
                if (socketDetail.reqType == DefCommon.HTTP_GET_POKER_POINT_RES)
                {//充值查询出错
                    BY_LbData.m_pLbPlayerNode.m_iInfullWay = 0;
                }
                else if (socketDetail.reqType == DefCommon.HTTP_GET_ROOM_LIST_INFO_RES &&
                    BY_LbData.m_bChangeAccount)
                {
                    m_LbPanelManager.InitPanel();
                }
            }
        }

        /// <summary>
        /// 处理服务器返回的错误码
        /// </summary>
        private void HandleInCommonError(object msgContent)
        {
            // The payload must be a BaseErrorInfo whose data decodes to a CommonRes. Its text is
            // what gets shown or logged below.
            BaseErrorInfo error = msgContent as BaseErrorInfo;
            CommonRes msg = XConvert.ToObject<CommonRes>(error.data);
            // Routes by request type in the same way as HandleInSocketError, but uses the server's
            // own message text. A socket error only removes loading and logs, and payment errors
            // end the payment flow with that text.
            if (error.reqType == DefCommon.SOCKET)
            {
                GetLobbyMain().DestroyLoad();
                Debug.LogError(msg.szMsgText);
            }
            else if (error.reqType == DefCommon.HTTP_ORDERS_QUERY_RES)
            {
                GamePlatform.Instance().InfullEnd(msg.szMsgText);
            }
            else if (error.reqType == DefCommon.HTTP_REQUEST_ORDERS)
            {
                GamePlatform.Instance().InfullEnd(msg.szMsgText);
            }
            else if (error.reqType == DefCommon.HTTP_IOS_SUBMIT_RECEIPT_RES)
            {
                
            }
            else
            {
                // Unlike the socket error handler, no box is shown while the type is still in the
                // pending startup list. Errors for startup requests therefore pass without a box
                // while loading is counting them.
                HandleMsgErrorRes(error.reqType);
                if (!m_lisAuthenExtraType.Contains(error.reqType))
                {
                    BY_MessageBoxPanel.Instance.NormalBox(msg.szMsgText, -1);
                }
                // Removal comes after the Contains check. In the reverse order every pending type
                // would already be gone and the box would always show.
                RemoveAuthenExtraType(error.reqType);
            }
        }

        /// <summary>
        /// 处理添加Money InsideMsg
        /// </summary>
        private void HandleInAddMoney(object msgContent)
        {
            // The payload is an object array: [0] is the change to Money (int), [1] is the change
            // to m_iPokerMoney (int), and [2] is a source text (string). Each element is unboxed
            // with a direct cast, so the exact types are required.
            object[] msn = (object[])msgContent;
            int money = (int)msn[0];
            int pokerMoney = (int)msn[1];
            // Both changes are added, not assigned, so a negative value lowers the balance. For
            // example, Money 1000 with [0] = -200 becomes 800. The user info panel is refreshed
            // right after.
            BY_LbData.m_pLbPlayerNode.Money += money;
            BY_LbData.m_pLbPlayerNode.m_iPokerMoney += pokerMoney;
            m_LbPanelManager.m_lbUserInfoPanel.Init();
            string strFrom = (string)msn[2];
            // A source text of length 0 or 1 only goes to the log; a longer text is also shown in
            // a message box.
            if (strFrom.Length > 1)
            {
                BY_MessageBoxPanel.Instance.NormalBox(strFrom, 10);
            }
            Debug.Log(">>>Update Money<<< Money:" + money + " Total:" + BY_LbData.m_pLbPlayerNode.Money + " PokerMoney:" + pokerMoney + " Total:" + BY_LbData.m_pLbPlayerNode.m_iPokerMoney + " From:" + strFrom);
        }

        /// <summary>
        /// 处理开箱子响应结束
        /// </summary>
        /// <param name="msgContent"></param>
        private void HandleInLBOpenBoxFinal(object msgContent)
        {
            // Refreshes everything an opened box can change: balances on the user info panel, then
            // props and equipment in the knapsack, then the reselection of the opened item.
            m_LbPanelManager.m_lbUserInfoPanel.Init();
            m_LbPanelManager.m_lbKnapsackPanel.RefreshPropInfo();
            m_LbPanelManager.m_lbKnapsackPanel.RefreshEquipInfo();
            m_LbPanelManager.m_lbKnapsackPanel.SelectOpenProp();
        }

        /// <summary>
        /// 处理加点网页完成，客户端发来的处理包
        /// </summary>
        private void HandleInWebAddMoney(object msgContent)
        {
            // The payload is an object array of [0] amount and [1] kind, both int. Kind 1 passes
            // the amount to the settings panel as free money. Kind 2 refreshes balances and props
            // and reports the amount. Any other kind does nothing.
            object[] msn = (object[])msgContent;
            int num = (int)msn[0];
            int type = (int)msn[1];
            if (type == 1)//试玩奖励
            {
                m_LbPanelManager.m_lbSettingPanel.ReceiveFreeMoney(num);
            }
            else if (type == 2)//话费券
            {
                m_LbPanelManager.m_lbUserInfoPanel.Init();
                m_LbPanelManager.m_lbKnapsackPanel.RefreshPropInfo();
                BY_MessageBoxPanel.Instance.NormalBox("成功兑换" + num + "波克点", -1);
            }
        }

        private void HandleInPresentProp(object msgContent)
        {
            // Array elements [0] and [1] go straight to the present panel as two ints.
            object[] msn = (object[])msgContent;
            m_LbPanelManager.m_lbPresentPanel.DisplayPresentPanel((int)msn[0], (int)msn[1]);
        }

        /// <summary>
        /// Shows the shop panel, whatever the payload.
        /// </summary>
        private void HandleInShowShop(object msgContent)
        {
            m_LbPanelManager.m_lbShopPanel.SetVisible(true);
        }

        private void HandleShowShopMask(object msgContent)
        {
            // The payload is a boxed int passed on as the mask value. A payload of any other type
            // throws at the unboxing cast.
            int iShow = (int)msgContent;
            m_LbPanelManager.m_lbShopPanel.SetMaskVisible(iShow);
        }

        /// <summary>
        /// 处理进入游戏
        /// </summary>
        /// <param name="msgContent"></param>
        private void HandleInEnterGame(object msgContent)
        {
            // Plays the success sound before the panel manager starts entering the game.
            MusicManage.Play2DEffMusic("bg/lab_suc");

            m_LbPanelManager.StartEnterGame();
        }

        /// <summary>
        /// Starts the leave animation panel. The payload is not read.
        /// </summary>
        private void HandleInPlayLeaveAni(object msgContent)
        {
            m_LbPanelManager.m_lbLeaveAniPanel.ShowLeaveAnimation();
        }

        private void HandleInShowGainPanel(object msgContent)
        {
            // Array elements [0] and [1] are shown on the gain panel as a research gain.
            object[] msgValue = (object[])msgContent;
            m_LbPanelManager.m_lbGainPanel.ShowGainPropInfo((int)msgValue[0],
                                                (int)msgValue[1], BY_LbGainPanel.GainType.RESEARCH);
        }

        /// <summary>
        /// Shows the payment panel. The payload is not read.
        /// </summary>
        private void HandleInShowInfullPanel(object msgContent)
        {
            m_LbPanelManager.m_lbInfullPanel.SetVisible(true);
        }

        private void HandleInLoginSuccess(object msgContent)
        {
            // If loading is already gone, this login happened after the lobby was shown, which is
            // an account switch. m_bChangeAccount is set and every panel is hidden, and
            // HandleGetRoomListInfoRes later clears the flag and rebuilds the panels. In both
            // cases the name and password are added to the saved logins.
            if (GetLobbyMain().LoadDestoryed())//已经销毁
            {
                BY_LbData.m_bChangeAccount = true;
                m_LbPanelManager.HideAllForLogin();
            }
            BY_LoginPanel.Instance.AddSavedUserLoginInfo(BY_GlobalData.g_szUserName, BY_GlobalData.g_szPassword);
        }

        /// <summary>
        /// The payload is the failure text, cast directly to string.
        /// </summary>
        private void HandleInLoginFailed(object msgContent)
        {
            string msgValue = (string)msgContent ;
            // While loading is still shown, it is removed. If relogin is allowed and an account
            // switch is in progress, the login panel reopens; otherwise only an exit is offered.
            // After loading, the text is shown in a plain box and the lobby stays.
            if (!GetLobbyMain().LoadDestoryed())//未销毁
            {
                GetLobbyMain().DestroyLoad();
                if (BY_VersionProfiles.ReLoginValid && GamePlatform.Instance().m_bSwitchAccount)
                {
                    BY_LoginPanel.Instance.SetVisible(true);
                }
                else
                {
                    BY_MessageBoxPanel.Instance.ExitBox(msgValue, GamePlatform.Instance().ExitGame);
                }
            }//已经销毁
            else
            {
                BY_MessageBoxPanel.Instance.NormalBox(msgValue,-1);
            }
        }

        /// <summary>
        /// Runs when loading is destroyed. Panels start showing, and if the version settings enable
        /// the login prompt, a box shows the configured text with ClientLoginPrompt as its confirm
        /// callback.
        /// </summary>
        private void HandleInDestroyLoad(object msgContent)
        {
            //开始显示
            m_LbPanelManager.StartShow();

            if (BY_VersionProfiles.m_iLoginPrompt == 1)
            {
                BY_MessageBoxPanel.Instance.NormalBox(BY_VersionProfiles.m_strPromptContent, ClientLoginPrompt,-1);
            }
        }

        private void ClientLoginPrompt()
        {
            // Setting 1 opens the configured URL in an in-game web view. Setting 2 passes it to
            // the system through Application.OpenURL. Any other value does nothing.
            if (BY_VersionProfiles.m_iPromptOpenUrl == 1)
            {
                PlatformAPI.OpenWebView(BY_VersionProfiles.m_strPromptUrl, "提示|1", true);
            }
            else if (BY_VersionProfiles.m_iPromptOpenUrl == 2)
            {
                Application.OpenURL(BY_VersionProfiles.m_strPromptUrl);
            }
        }

        /// <summary>
        /// 处理NetMsg
        /// </summary>
        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            // Unregistered response codes are ignored. The raw bytes, their length and the
            // dispatcher key go to the handler unchanged.
            NetDelegate _delegate = null;
            if (m_dicNetMsgFunction.TryGetValue(iMsgType, out _delegate))
            {
                _delegate(pMsg, iLen, strSocketDispatcherKey);
            }
        }

        /// <summary>
        /// 处理连接服务器成功响应
        /// </summary>
        private void HandleAuthenRes(byte[] pMsg, int iLen, string strKey)
        {
            // Two phases share this method. Before the authentication flag is set, the response is
            // a failure path: loading is removed and every result ends in an exit box. Result 99
            // means the version is too old, codes known to MsgExitGameDisplay show their own box,
            // and anything else shows a generic authentication failure.
            if (BY_GlobalData.g_bLobbyAuthenSuccess == false)
            {
                GetLobbyMain().DestroyLoad();
                UserAuthenResDef msg = XConvert.ToObject<UserAuthenResDef>(pMsg);
                if (msg.iResult == 99)
                {
                    BY_MessageBoxPanel.Instance.ExitBox("版本过旧，请更新游戏", GamePlatform.Instance().ExitGame);
                }
                else if (!MsgExitGameDisplay(msg.iResult))
                {
                    BY_MessageBoxPanel.Instance.ExitBox("认证失败，请退出重试", GamePlatform.Instance().ExitGame);
                }
            }
            else
            {//请求游戏内容
                // Any reachability other than local-area, including no network, shows a sub tip
                // suggesting Wi-Fi.
                if (Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
                {
                    BY_TipsPanel.Instance.DisplaySubTips("wifi环境下可得到最佳游戏体验");
                }
                m_LbPanelManager.m_lbUserInfoPanel.Init();

                BY_MilitaryRankPanel.Instance.SetConfirmFun(m_LbPanelManager.m_lbShopPanel.Display);

                // Each startup request below adds its response code to the pending list right
                // after sending, and loading stays until RemoveAuthenExtraType has counted all of
                // them off. Sign, research and gift bag data are requested only when their panels
                // report a need. Mail and the room list are always requested, so each run adds
                // between 2 and 5 codes.
                bool hasReqSignInfo = m_LbPanelManager.m_lbWelfarePanel.CheckNeedDownLoadInfo();

                if (hasReqSignInfo)
                {
                    BY_LbHttpMsgReq.SendGetDailySignInfoReq();
                    m_lisAuthenExtraType.Add(DefCommon.HTTP_DAILY_SIGN_INFO_RES);
                    Debug.Log("加载服务器签到信息");
                }
                else
                {
                    Debug.Log("加载缓存签到信息");
                }

                bool _downLoadNewData = m_LbPanelManager.m_lbResearchPanel.NeedDownloadResearchInfo();
                if (_downLoadNewData)
                {
                    BY_LbHttpMsgReq.SendGetMunitionInfoReq();
                    m_lisAuthenExtraType.Add(DefCommon.HTTP_MUNITION_INFO_RES);
                    Debug.Log("加载服务器研究信息");
                }
                else
                {
                    Debug.Log("加载缓存研究信息");
                }

                bool needGetGiftBagInfo = m_LbPanelManager.m_lbMonthCardPanel.NeedDownNobelInfo();

                if (needGetGiftBagInfo)
                {
                    BY_LbHttpMsgReq.GetGiftBagReq();
                    // The gift bag request is tracked under HTTP_GIFT_BAG_BUY_RES, the code that
                    // GetGiftBagInfo counts off.
                    m_lisAuthenExtraType.Add(DefCommon.HTTP_GIFT_BAG_BUY_RES);
                    Debug.Log("加载服务器月卡大礼包信息");
                }
                else
                {
                    Debug.Log("加载缓存月卡礼包信息");
                }

                BY_LbHttpMsgReq.SendGetMailReq(BY_GlobalData.g_szNickName);
                // Mail and the room list are requested every time. The room list response also
                // completes an account switch in HandleGetRoomListInfoRes.
                m_lisAuthenExtraType.Add(DefCommon.HTTP_GET_MAIL_RES);
                Debug.Log("加载服务器赠送信息");

                BY_LbHttpMsgReq.SendGetRoomListInfoReq();
                m_lisAuthenExtraType.Add(DefCommon.HTTP_GET_ROOM_LIST_INFO_RES);
                Debug.Log("加载服务器房间信息");
            }
        }

        /// <summary>
        /// 处理得到每日签到信息响应
        /// </summary>
        private void HandleGetSignInfoRes(byte[] pMsg, int iLen, string strKey)
        {
            // The code is counted off before the sign panel is initialised. If it was the last
            // one, the lobby is prepared first and the sign info is initialised afterwards.
            RemoveAuthenExtraType(DefCommon.HTTP_DAILY_SIGN_INFO_RES);
            m_LbPanelManager.m_lbWelfarePanel.InitSignInfo();
        }

        /// <summary>
        /// 处理玩家道具装备基本信息响应
        /// </summary>
        private void HandleGetPropAndEquipmentRes(byte[] pMsg, int iLen, string strKey)
        {
            // HTTP_PROP_EQUIPMENT_INFO_RES is not added in HandleAuthenRes. List.Remove of an
            // absent code changes nothing, but the count check in RemoveAuthenExtraType still
            // runs.
            RemoveAuthenExtraType(DefCommon.HTTP_PROP_EQUIPMENT_INFO_RES);
            m_LbPanelManager.HandleGetPropAndEquip();
            m_LbPanelManager.m_lbKnapsackPanel.InitKanpsack();
        }

        /// <summary>
        /// 处理部分消息withError事件
        /// DefCommon.HTTP_ + "Res"
        /// </summary>
        /// <param name="iType"></param>
        private void HandleMsgErrorRes(int iType)
        {
            // Only gun strengthening has an error hook; other types pass through with no effect.
            // Both error handlers call this before their message box.
            switch (iType)
            {
                case DefCommon.HTTP_GUN_STRENGTHEN_RES://强化错误
                    m_LbPanelManager.m_lbKnapsackPanel.OnStrengthenError();
                    break;
            }
        }

        /// <summary>
        /// 从额外的认证中解除一个类型
        /// </summary>
        private void RemoveAuthenExtraType(int iType)
        {
            // Once loading is destroyed, pending bookkeeping stops. Later responses and errors
            // neither change the list nor prepare the lobby again.
            if (GetLobbyMain().LoadDestoryed())
            {
                return;
            }

            // List.Remove drops only the first match, so a code added twice needs two removals. An
            // absent code leaves the list unchanged.
            m_lisAuthenExtraType.Remove(iType);

            // At zero, loading is removed, the panel manager prepares for display, and a tracking
            // event is sent whose fields depend on whether g_iNewPlayer is 1. Otherwise the
            // remaining count goes to the loading screen; for example, 3 codes still open calls
            // SetExtraLoadingProcess(3).
            if (m_lisAuthenExtraType.Count == 0)
            {
                GetLobbyMain().DestroyLoad();
                m_LbPanelManager.BeforeShow();
                if (BY_GlobalData.g_iNewPlayer == 1)
                {
                    BY_GlobalData.GameSubEventTrack(LOBBY_RECORD_STATE.STATE_FIELD2, (int)LOBBY_RECORD_STATE.STATE_VALUE22);
                }
                else
                {
                    BY_GlobalData.GameSubEventTrack(LOBBY_RECORD_STATE.STATE_FIELD3, (int)LOBBY_RECORD_STATE.STATE_VALUE2);
                }

            }
            else
            {
                Debug.Log("剩余Loading :" + m_lisAuthenExtraType.Count);
                GetLobbyMain().SetExtraLoadingProcess(m_lisAuthenExtraType.Count);
            }
        }
        /// <summary>
        /// 请求补充血量
        /// </summary>
        private void HandleAddFullBloodRes(byte[] pMsg, int iLen, string strKey)
        {
            // Only refreshes the user info panel; the response body is not read.
            m_LbPanelManager.m_lbUserInfoPanel.Init();
        }

        /// <summary>
        /// 处理Get Poker Point
        /// </summary>
        private void HandleGetPokerPointRes(byte[] pMsg, int iLen, string strKey)
        {
            // Each balance change is the server value minus the local value, taken before the
            // local value is overwritten. For example, a server value of 15000 against a local
            // 5000 gives _temp = 10000.
            GetPokerPointResDef msg = XConvert.ToObject<GetPokerPointResDef>(pMsg);
            BY_LbPlayerNode _playerNode = BY_LbData.GetLbPlayerNode();
            if (msg.iResult == 0)
            {
                int _temp = msg.iHappyPoint - _playerNode.Money;
                int _temp2 = msg.iPokerMoney - _playerNode.m_iPokerMoney;
                // m_iInfullWay records why the query was made. The normal way shows tip 1, and
                // counts a charge, only when both balances rose; otherwise it shows tip 2. The
                // first-charge way always reports _temp and counts a charge. The award way adds 30
                // military rank value only when the point gain is exactly 10000.
                if (_playerNode.m_iInfullWay == DefCommon.INFULL_NORMAL)//支持充值渠道提示
                {
                    if (_temp > 0 && _temp2 > 0)
                    {
                        m_LbPanelManager.m_lbFirstChargePanel.DisplayChargeResTip(1);
                        ++BY_GlobalData.g_iChargeCount;
                    }
                    else
                    {
                        m_LbPanelManager.m_lbFirstChargePanel.DisplayChargeResTip(2);
                    }
                }
                else if (_playerNode.m_iInfullWay == DefCommon.INFULL_FIRST)//为第一次充值5元的查询
                {
                    GamePlatform.Instance().InfullEnd("成功充值" + _temp + "波克点");                    
                    ++BY_GlobalData.g_iChargeCount;
                }
                else if (_playerNode.m_iInfullWay == DefCommon.INFULL_AWARD)
                {
                    if (_temp == 10000)
                    {
                        _playerNode.m_iMilitaryRankVal += 30;
                    }
                }
                else
                {
                }
                // Whatever the way, it is cleared, and the local balances and PROP_YUAN_BAO count
                // are replaced by the server values, so the differences above must be computed
                // first. A non-zero result leaves everything unchanged, including the way.
                _playerNode.m_iInfullWay = 0;
                _playerNode.m_iPokerMoney = msg.iPokerMoney;
                _playerNode.Money = msg.iHappyPoint;
                _playerNode.ResetPropNum(DefCommon.PROP_YUAN_BAO, msg.iIntegral);
                m_LbPanelManager.m_lbUserInfoPanel.Init();
            }
        }

        /// <summary>
        /// 处理获取活动获取次数信息
        /// </summary>
        private void HandleGetShareInfo(byte[] pMsg, int iLen, string strKey)
        {
            // A positive share count is written under the per-user key only when the stored value
            // is 0, so an existing non-zero value is kept. The activity room panel opens whatever
            // the result.
            GetShareInfoResDef msg = XConvert.ToObject<GetShareInfoResDef>(pMsg);
            if (msg.iResult == 0)
            {
                if (msg.iShareNum > 0)
                {
                    int _value = PlayerPrefs.GetInt("ActivityShareInfo" + BY_GlobalData.g_iUserID, 0);
                    if (_value == 0)
                    {
                        PlayerPrefs.SetInt("ActivityShareInfo" + BY_GlobalData.g_iUserID, msg.iShareNum);
                        PlayerPrefs.Save();
                    }
                }
            }
            m_LbPanelManager.m_lbActivityRoomPanel.SetVisible(true);
        }

        /// <summary>
        /// 处理Gun Strengthen Response
        /// </summary>
        private void HandleGunStrengthenRes(byte[] pMsg, int iLen, string strKey)
        {
            // Only a zero result notifies the knapsack; non-zero results get no handling in this
            // method.
            GunStrengthenResDef msg = XConvert.ToObject<GunStrengthenResDef>(pMsg);
            if (msg.iResult == 0)
            {
                m_LbPanelManager.m_lbKnapsackPanel.OnStrengthen();
            }
        }

        /// <summary>
        /// 处理Activity Share Response
        /// </summary>
        private void HandleActivityShareRes(byte[] pMsg, int iLen, string strKey)
        {
            // On success the room panel records the share. The coin tip appears only when coins
            // were awarded.
            ActivityShareResDef msg = XConvert.ToObject<ActivityShareResDef>(pMsg);
            if (msg.iResult == 0)
            {
                m_LbPanelManager.m_lbActivityRoomPanel.ShareSuccess();
                if (msg.iActivityMoney > 0)
                {
                    BY_TipsPanel.Instance.DisplayMainTips("分享成功，获得" + msg.iActivityMoney + "活动币");
                }
            }
        }

        /// <summary>
        /// 处理玩家购买商品响应
        /// </summary>
        private void HandleBuyGoodsRes(byte[] pMsg, int iLen, string strKey)
        {
            // iErrorType 0 means success. The tip names the item from the equipment or prop
            // profiles, depending on the goods type; props show the name, then X and the count,
            // for example X3. If the lookup fails or the type is neither, the tip falls back to
            // the plain success text. Balances refresh in every success case.
            BuyGoodsResDef msg = XConvert.ToObject<BuyGoodsResDef>(pMsg);
            Debug.Log("msg.iErrorType" + msg.iErrorType);
            if (msg.iErrorType == 0)
            {
                string _temp = string.Empty;
                if (msg.iGoodsType == DefCommon.GOODS_EQUIPMENT)
                {
                    BaseAtt _baseAtt = BY_EquipmentProfiles.GetEquipmentBaseAtt(msg.iBuyGoodsId);
                    if (_baseAtt != null)
                    {
                        _temp = _baseAtt.m_szName;
                    }
                    m_LbPanelManager.m_lbKnapsackPanel.RefreshEquipInfo();
                    m_LbPanelManager.m_lbKnapsackPanel.RefreshStrengthen();
                }
                else if (msg.iGoodsType == DefCommon.GOODS_PROP)
                {
                    PropDescription _prop = BY_PropManage.GetPropDes(msg.iBuyGoodsId);
                    if (_prop != null)
                    {
                        _temp = _prop.GetPropName() + "X" + msg.iBuyNum;
                    }

                    m_LbPanelManager.m_lbKnapsackPanel.RefreshPropInfo();
                }

                if (_temp != string.Empty)
                {
                    BY_TipsPanel.Instance.DisplayMainTips("购买成功，获得" + _temp);
                }
                else
                {
                    BY_TipsPanel.Instance.DisplayMainTips("购买成功");
                }
                m_LbPanelManager.m_lbUserInfoPanel.Init();
            }
            else
            {
                // Known purchase errors map to texts, and anything else falls back to a
                // connection-failure text. The box is skipped when MsgExitGameDisplay has already
                // shown an exit box for 102, 103, 104 or 998.
                string _strTemp = string.Empty;
                if (msg.iErrorType == DefCommon.BUY_GOODS_ERROR_DISCOUNT_NOUP)
                {
                    _strTemp = "特价商品还未上架";
                }
                else if (msg.iErrorType == DefCommon.BUY_GOODS_ERROR_DISCOUNT_NODOWN)
                {
                    _strTemp = "特价商品已下架";
                }
                else if (msg.iErrorType == DefCommon.BUY_GOODS_ERROR_NUM_ERROR)
                {
                    _strTemp = "购买道具数目非法";
                }
                else if (msg.iErrorType == DefCommon.BUY_GOODS_ERROR_MONEY_NOT_ENOUGH)
                {
                    _strTemp = "波克点不足，无法购买";
                }
                else if (msg.iErrorType == DefCommon.BUY_GOODS_ERROR_GOODS_NOT_FOUND)
                {
                    _strTemp = "商品已下架";
                }
                else
                {
                    _strTemp = "连接服务器失败，请检查网络连接";
                }
                if (!MsgExitGameDisplay(msg.iErrorType))
                {
                    BY_MessageBoxPanel.Instance.NormalBox(_strTemp, -1);
                }
            }
        }


        /// <summary>
        /// 处理玩家售卖物品响应
        /// </summary>
        private void HandleSellGoodsRes(byte[] pMsg, int iLen, string strKey)
        {
            // On success props refresh. When iGetType is 0, the amount received from the sale is
            // shown. Other get types show no box but still refresh balances and reselect the
            // opened prop.
            SellGoodsResDef msg = XConvert.ToObject<SellGoodsResDef>(pMsg);
            Debug.Log("msg.iErrorType" + msg.iErrorType);
            if (msg.iErrorType == 0)
            {
                m_LbPanelManager.m_lbKnapsackPanel.RefreshPropInfo();
                if (msg.iGetType == 0)
                {//得到的是波克点
                    BY_MessageBoxPanel.Instance.NormalBox("售卖成功，获得" + msg.iGetNum + "波克点", -1);
                }

                m_LbPanelManager.m_lbUserInfoPanel.Init();
                m_LbPanelManager.m_lbKnapsackPanel.SelectOpenProp();
            }
            else
            {
                string _strTemp = string.Empty;
                // Two sell errors have their own texts; others fall back to the connection-failure
                // text unless an exit code takes over.
                if (msg.iErrorType == DefCommon.SELL_GOODS_ERROR_GOODSNUM_ERROR)
                {
                    _strTemp = "售卖物品不够";
                }
                else if (msg.iErrorType == DefCommon.SELL_GOODS_ERROR_GOODSID_ERROR)
                {
                    _strTemp = "该物品不能售卖";
                }
                else
                {
                    _strTemp = "连接服务器失败，请检查网络连接";
                }
                if (!MsgExitGameDisplay(msg.iErrorType))
                {
                    BY_MessageBoxPanel.Instance.NormalBox(_strTemp, -1);
                }
            }
        }

        /// <summary>
        /// 处理装备炮皮
        /// </summary>
        /// <param name="pMsg"></param>
        /// <param name="iLen"></param>
        /// <param name="strKey"></param>
        private void EquipGunSkin(byte[] pMsg, int iLen, string strKey)
        {
            // iRes 0 refreshes props and equipment and confirms in a box. Other values get no
            // reaction here.
            EquipGunSkinResMsg msg = XConvert.ToObject<EquipGunSkinResMsg>(pMsg);
            if (msg.iRes == 0)
            {
                m_LbPanelManager.m_lbKnapsackPanel.RefreshPropInfo();
                m_LbPanelManager.m_lbKnapsackPanel.RefreshEquipInfo();
                BY_MessageBoxPanel.Instance.NormalBox("使用成功", -1);
            }
        }

        /// <summary>
        /// 处理被打开响应
        /// </summary>
        private void HandlePropOpenRes(byte[] pMsg, int iLen, string strKey)
        {
            // Checks the boxes in the order gold, sky, IP7, diamond, and the first match plays the
            // open-box effect with that box id and the award data. The first three test both
            // iPropID[0] and iPropID[1]; the diamond box tests only [0]. An id that matches none
            // plays nothing.
            PropOpenResDef msg = XConvert.ToObject<PropOpenResDef>(pMsg);
            Debug.Log("msg.iErrorType" + msg.iErrorType);
            Debug.Log("msg.iAwardValue" + msg.iAwardValue);
            if (msg.iErrorType == 0)
            {
                if (msg.iPropID[0] == DefCommon.PROP_GOLD_BOX || msg.iPropID[1] == DefCommon.PROP_GOLD_BOX)//打开的是金宝箱
                {
                    m_LbPanelManager.m_pLbPlayEffectPanel.PlayOpenBoxEff(msg.iAwardType
                           , msg.iAwardValue, msg.iAwardPropID, msg.iUUID, DefCommon.PROP_GOLD_BOX);
                }
                else if (msg.iPropID[0] == DefCommon.PROP_SKY_BOX || msg.iPropID[1] == DefCommon.PROP_SKY_BOX)//天空宝箱
                {
                    m_LbPanelManager.m_pLbPlayEffectPanel.PlayOpenBoxEff(msg.iAwardType
                           , msg.iAwardValue, msg.iAwardPropID, msg.iUUID, DefCommon.PROP_SKY_BOX);
                }
                else if (msg.iPropID[0] == DefCommon.PROP_IP7_BOX || msg.iPropID[1] == DefCommon.PROP_IP7_BOX)//IP7宝箱
                {
                    m_LbPanelManager.m_pLbPlayEffectPanel.PlayOpenBoxEff(msg.iAwardType
                           , msg.iAwardValue, msg.iAwardPropID, msg.iUUID, DefCommon.PROP_IP7_BOX);
                }
                else if (msg.iPropID[0] == DefCommon.PROP_DIAMOND_BOX)//钻石宝箱
                {
                     m_LbPanelManager.m_pLbPlayEffectPanel.PlayOpenBoxEff(msg.iAwardType
                            , msg.iAwardValue, msg.iAwardPropID, msg.iUUID, DefCommon.PROP_DIAMOND_BOX);
                }
            }
            else
            {
                // Two open errors have texts. As in the other handlers, the box is skipped when an
                // exit code has already shown its own box.
                string _strTemp = string.Empty;
                if (msg.iErrorType == DefCommon.PROP_OPEN_ERROR_PROP_NUM_ERROR)
                {
                    _strTemp = "道具数量不足";
                }
                else if (msg.iErrorType == DefCommon.PROP_OPEN_ERROR_PROP_NOT_FOUND)
                {
                    _strTemp = "找不到此打开项";
                }
                if (!MsgExitGameDisplay(msg.iErrorType))
                {
                    BY_MessageBoxPanel.Instance.NormalBox(_strTemp, -1);
                }
            }
        }

        private void GetGiftBagInfo(byte[] pMsg, int iLen, string strKey)
        {
            // The pending code is counted off before decoding, so a failed gift bag response still
            // releases loading. The month card panel initialises only on success with at least one
            // gift bag.
            RemoveAuthenExtraType(DefCommon.HTTP_GIFT_BAG_BUY_RES);
            GiftBagRes _goods = XConvert.ToObject<GiftBagRes>(pMsg);
            if ((_goods.iRes == 0 && _goods.iGiftBagNum > 0))
            {
                m_LbPanelManager.m_lbMonthCardPanel.Init();
            }
        }

        /// <summary>
        /// 处理请求波克点结勋
        /// </summary>
        private void HandleExchangeHappyPointRes(byte[] pMsg, int iLen, string strKey)
        {
            // On success the tip lists the points and military value gained, with activity coins
            // added only when positive. Balances, the shop rank level and the activity rank then
            // refresh. The rank-up panel shows the gain and the new total and calls
            // HandleReceiveMRAward on confirm.
            ExchangeHappyPointResDef msg = XConvert.ToObject<ExchangeHappyPointResDef>(pMsg);
            if (msg.iResult == 0)
            {
                if (msg.iActivityGold > 0)
                {
                    BY_TipsPanel.Instance.DisplayMainTips("购买成功，获得" + msg.iHappyPointNum + "波克点，" + msg.iMilitaryRankVal + "军功，" + msg.iActivityGold + "活动币");
                }
                else
                {
                    BY_TipsPanel.Instance.DisplayMainTips("购买成功，获得" + msg.iHappyPointNum + "波克点，" + msg.iMilitaryRankVal + "军功");
                }
                m_LbPanelManager.m_lbUserInfoPanel.Init();
                m_LbPanelManager.m_lbShopPanel.UpdateMilitaryRankLevel();
                m_LbPanelManager.m_lbActivityRoomPanel.UpdateMilitaryRank();
                BY_MilitaryRankUpPanel.Instance.SetConfirmFun(HandleReceiveMRAward);
                BY_MilitaryRankUpPanel.Instance.MilitaryRankUp(msg.iMilitaryRankVal,
                    BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal);
            }
            else
            {
                // Results 1 and 999 have their own texts. Other codes go to the exit check and
                // show nothing if they are not exit codes.
                if (msg.iResult == 1)
                {
                    BY_MessageBoxPanel.Instance.NormalBox("波克币数量不足",-1);
                }
                else if (msg.iResult == 999)
                {
                    BY_MessageBoxPanel.Instance.NormalBox("购买失败", -1);
                }
                else
                {
                    MsgExitGameDisplay(msg.iResult);
                }
            }
        }

        /// <summary>
        /// 处理得到军火库信息响应
        /// </summary>
        private void HandleGetMunitionInfoRes(byte[] pMsg, int iLen, string strKey)
        {
            // Counts the research data off, then initialises the research panel.
            RemoveAuthenExtraType(DefCommon.HTTP_MUNITION_INFO_RES);
            m_LbPanelManager.m_lbResearchPanel.InitResearchInfo();
        }

        private void HandleGetMailRes(byte[] pMsg, int iLen, string strKey)
        {
            // The mail response only needs counting off; its body is not read here.
            RemoveAuthenExtraType(DefCommon.HTTP_GET_MAIL_RES);
        }

        /// <summary>
        /// 处理得到房间信息响应
        /// </summary>
        private void HandleGetRoomListInfoRes(byte[] pMsg, int iLen, string strKey)
        {
            // Counts off first. Then, if an account switch from HandleInLoginSuccess is pending,
            // the flag is cleared and the panels are rebuilt.
            RemoveAuthenExtraType(DefCommon.HTTP_GET_ROOM_LIST_INFO_RES);
            if (BY_LbData.m_bChangeAccount)
            {
                BY_LbData.m_bChangeAccount = false;
                m_LbPanelManager.InitPanel();
                // The checks short-circuit: the nobility, month card and rank award prompts are
                // tried in order, and the first that returns true stops the rest. Welfare guidance
                // is tried only when all three return false.
                if (!m_LbPanelManager.m_lbGainPanel.WhetherNobelReceive() &&
                    !m_LbPanelManager.m_lbGainPanel.WhetherMonthCardReceive() &&
                    !m_LbPanelManager.m_lbGainPanel.WhetherMRAwardReceive())
                {
                    m_LbPanelManager.m_lbWelfarePanel.WhetherGuidance();
                }
            }

        }

        /// <summary>
        /// 处理研发替换响应
        /// </summary>
        private void HandleMunitionExchangeRes(byte[] pMsg, int iLen, string strKey)
        {
            MunitionExchangeResDef msg = XConvert.ToObject<MunitionExchangeResDef>(pMsg);
            if (msg.iResult == 0)
            {
                // Success notifies the research panel, then refreshes only the knapsack parts that
                // the reward type touches. An unlisted type refreshes nothing.
                m_LbPanelManager.m_lbResearchPanel.ResearchSuccess();

                switch (msg.iRewardType)
                {
                    case DefCommon.RESEARCH_AWARD_BILL:
                        m_LbPanelManager.m_lbKnapsackPanel.RefreshPropInfo();
                        break;
                    case DefCommon.RESEARCH_AWARD_EQUIPMENT:
                        m_LbPanelManager.m_lbKnapsackPanel.RefreshEquipInfo();
                        m_LbPanelManager.m_lbKnapsackPanel.RefreshStrengthen();
                        break;
                    case DefCommon.RESEARCH_AWARD_PROP:
                        m_LbPanelManager.m_lbKnapsackPanel.RefreshPropInfo();
                        break;
                }
            }
            else
            {
                // Results below 5 index the text table at the result minus 1, so result 3 shows
                // the third text. Results of 5 or more go to the exit check.
                if (msg.iResult < 5)
                {
                    string[] infos = new string[] {"没有该研究任务", "合成所需的道具不够", "奖励已合成", "任务已过期"};
                    BY_MessageBoxPanel.Instance.NormalBox(infos[msg.iResult - 1],-1);
                }
                else
                {
                    MsgExitGameDisplay(msg.iResult);
                }
            }
        }

        /// <summary>
        /// 处理得到商城响应
        /// </summary>
        private void HandleGetShopGoodsRes(byte[] pMsg, int iLen, string strKey)
        {
            // After counting off and initialising the shop, the raw response is stored as Base64
            // under ShopInfo, with the current server time under LastShopTime, and saved.
            RemoveAuthenExtraType(DefCommon.HTTP_SHOP_LIST_RES);
            m_LbPanelManager.m_lbShopPanel.InitShopPanel();
            PlayerPrefs.SetString("ShopInfo", System.Convert.ToBase64String(pMsg));
            PlayerPrefs.SetInt("LastShopTime", BY_GlobalData.g_iServerTime);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 处理服务器签到响应
        /// </summary>
        private void HandleReceiveDailySignAwardRes(byte[] pMsg, int iLen, string strKey)
        {
            ReceiveDailySignAwardResDef msg = XConvert.ToObject<ReceiveDailySignAwardResDef>(pMsg);
            if (msg.iResult == 0)
            {
                // On success the sign state updates. Gift entries are then read starting right
                // after the fixed response header, one PropInfo per gift, with _pos passed by
                // reference.
                m_LbPanelManager.m_lbWelfarePanel.SetSignState();
                int _pos = 0;
                int _signSize = XConvert.GetObjectSize<ReceiveDailySignAwardResDef>();
                int _temp = _signSize;
                _pos = _temp;
                List<PropInfo> lisPropInfo = new List<PropInfo>();
                for (int i = 0; i < msg.iGiftNum; i++)
                {
                    PropInfo propInfo = XConvert.ToObject<PropInfo>(pMsg, ref _pos);
                    lisPropInfo.Add(propInfo);
                }
                // m_iSignDay is 1-based, so day 1 reads entry 0. A configured prop id of -1 plays
                // the gift effect with every item read; otherwise only the first item appears on
                // the gain panel, which needs iGiftNum of at least 1.
                if (BY_LbData.m_listDailySignInfo[BY_LbData.m_iSignDay - 1].iPropID == -1)
                {
                    m_LbPanelManager.m_pLbPlayEffectPanel.PlayOpenGiftEff(lisPropInfo);
                }
                else
                {
                    m_LbPanelManager.m_lbGainPanel.ShowGainPropInfo(lisPropInfo[0].iPropID, lisPropInfo[0].iRewardNum,
                        BY_LbGainPanel.GainType.SIGN);
                }

                m_LbPanelManager.m_lbUserInfoPanel.Init();
            }
            else if(msg.iResult == 1)
            {
                // The already-signed and wrong-month results show a box and request the sign info
                // again, so the panel is reloaded from the server. Result 999 shows a system
                // error, and other codes go to the exit check.
                BY_MessageBoxPanel.Instance.NormalBox("今日已签到",-1);
                BY_LbHttpMsgReq.SendGetDailySignInfoReq();
            }
            else if (msg.iResult == 2)
            {
                BY_MessageBoxPanel.Instance.NormalBox("签到月份不是本月，请重新签到",-1);
                BY_LbHttpMsgReq.SendGetDailySignInfoReq();
            }
            else if (msg.iResult == 999)
            {
                BY_MessageBoxPanel.Instance.NormalBox("系统异常", -1);
            }
            else
            {
                MsgExitGameDisplay(msg.iResult);
            }
        }

        /// <summary>
        /// 处理购买礼包
        /// </summary>
        /// <param name="pMsg"></param>
        /// <param name="iLen"></param>
        /// <param name="strKey"></param>
        private void HandleBuyGiftBagReq(byte[] pMsg, int iLen, string strKey)
        {
            // m_iGiftID holds the gift bag chosen before the purchase. Id 3 reports the NOBEL_GUN
            // name, the points and the military gain, which is the current minus the old rank
            // value; for example, 1250 and 1000 give 250. Id 2 refreshes the month card time.
            // Other ids only refresh balances.
            BuyGiftRes msg = XConvert.ToObject<BuyGiftRes>(pMsg);
            if (msg.iRes == 0)
            {
            	m_LbPanelManager.m_lbUserInfoPanel.Init();
                if (BY_LbData.m_iGiftID == 3)//超值大奖
                {
                    string _strTemp = BY_EquipmentProfiles.GetEquipmentName(DefCommon.NOBEL_GUN);
                    int _temp = BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal - BY_LbData.m_pLbPlayerNode.m_iOldMilitaryRankVal;
                    m_LbPanelManager.m_lbWelfarePanel.InitWelfare();
                    BY_TipsPanel.Instance.DisplayMainTips("购买成功，获得" + _strTemp + "，100000波克点，" + _temp + "军功");
                    BY_MilitaryRankUpPanel.Instance.SetConfirmFun(HandleReceiveMRAward);
                    BY_MilitaryRankUpPanel.Instance.MilitaryRankUp(_temp, BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal);
                }
                else if (BY_LbData.m_iGiftID == 2)//月卡
                {
                    m_LbPanelManager.m_lbMonthCardPanel.InitTimeInfo();
                }
            }
        }

        private bool MsgExitGameDisplay(int iResult)
        {
            // Shared check for results that end the session. Codes 102, 103, 104 and 998 show an
            // exit box, with 103 marking the token invalid first, and return true so the caller
            // skips its own message. Any other value shows nothing and returns false.
            if (iResult == 102)//已经在游戏中
            {
                BY_MessageBoxPanel.Instance.ExitBox("此帐号卡在游戏中，请退出重进", GamePlatform.Instance().ExitGame);
            }
            else if (iResult == 103)//帐号失效
            {
                GamePlatform.Instance().TokenInvalid();
                BY_MessageBoxPanel.Instance.ExitBox("帐号登录失效，请重新登录", GamePlatform.Instance().ExitGame);
            }
            else if (iResult == 104)// 帐号被冻结
            {
                BY_MessageBoxPanel.Instance.ExitBox("帐号异常，如有疑问，请联系客服！", GamePlatform.Instance().ExitGame);
            }
            else if (iResult == 998)//网络异常
            {
                BY_MessageBoxPanel.Instance.ExitBox("网络异常", GamePlatform.Instance().ExitGame);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 处理赠送响应
        /// </summary>
        private void HandlePresentGiftRes(byte[] pMsg, int iLen, string strKey)
        {
            PresentGiftResDef msg = XConvert.ToObject<PresentGiftResDef>(pMsg);
            if (msg.iResult == 0)
            {
                // The prop id and count come from the present panel's fields and are taken off
                // locally before the knapsack refreshes and the panel hides.
                int _id = m_LbPanelManager.m_lbPresentPanel.m_iPresentID;
                int _num = m_LbPanelManager.m_lbPresentPanel.m_iPresentNum;
                BY_LbPlayerNode _playerNode = BY_LbData.GetLbPlayerNode();
                _playerNode.UseProp(_id, _num);
                BY_MessageBoxPanel.Instance.NormalBox("赠送成功",-1);
                m_LbPanelManager.m_lbKnapsackPanel.RefreshPropInfo();
                m_LbPanelManager.m_lbKnapsackPanel.RefreshStrengthen();
                m_LbPanelManager.m_lbKnapsackPanel.SelectOpenProp();
                m_LbPanelManager.m_lbPresentPanel.SetVisible(false, true);
            }
            else
            {
                BY_MessageBoxPanel.Instance.NormalBox("赠送失败", -1);
            }
        }

        private void HandleReceiveGiftBagReq(byte[] pMsg, int iLen, string strKey)
        {
            BuyGiftRes msg = XConvert.ToObject<BuyGiftRes>(pMsg);
            if (msg.iRes == 0)
            {
                m_LbPanelManager.m_lbUserInfoPanel.Init();
                // m_bSuccessBuyGiftBag is set by a month card purchase in HandleOrdersQueryRes and
                // is consumed here once; gift id 2 then shows the month card receipt. Without the
                // flag, the month card and rank award prompts are tried in order, and guidance is
                // tried only when both return false.
                if (BY_LbData.m_bSuccessBuyGiftBag)
                {
                    BY_LbData.m_bSuccessBuyGiftBag = false;
                    switch (BY_LbData.m_iGiftID)
                    {
                        case 2:
                            m_LbPanelManager.m_lbGainPanel.BuyMonthCardReceive();
                            break;
                    }
                }
                else
                {
                    if (!m_LbPanelManager.m_lbGainPanel.WhetherMonthCardReceive()
                        && !m_LbPanelManager.m_lbGainPanel.WhetherMRAwardReceive())
                    {
                        m_LbPanelManager.m_lbWelfarePanel.WhetherGuidance();
                    }
                }
            }
        }

        /// <summary>
        /// 处理兑换礼包码
        /// </summary>
        private void HandleReceiveExchangeGiftAward(byte[] pMsg, int iLen, string strKey)
        {
            GiftAwardInfoResDef msg = XConvert.ToObject<GiftAwardInfoResDef>(pMsg);
            if (msg.iResult == 0)
            {
                // Goods entries follow the fixed header back to back. Each entry is read through
                // the copy _temp, so the by-reference read cannot move _pos; _pos instead advances
                // by the PropInfo size. For example, a 12-byte header and 8-byte entries put the
                // third entry at offset 28.
                int _headSize = XConvert.GetObjectSize<GiftAwardInfoResDef>();
                int _propSize = XConvert.GetObjectSize<PropInfo>();
                int _pos = _headSize;
                int _temp = _pos;

                List<PropInfo> _lisPropInfo = new List<PropInfo>();
                for (int i = 0; i < msg.iGoodsNum; i++)
                {
                    _temp = _pos;
                    PropInfo propInfo = XConvert.ToObject<PropInfo>(pMsg, ref _temp);
                    _lisPropInfo.Add(propInfo);
                    _pos += _propSize;
                }

                // The points among the goods (added by BY_LbMainNetCmd) show on the user info panel.
                m_LbPanelManager.m_lbUserInfoPanel.Init();
                if (_lisPropInfo.Count > 0)
                {
                     m_LbPanelManager.m_pLbPlayEffectPanel.PlayExchangeGiftEff(_lisPropInfo);
                }
            }
            else if (msg.iResult == 1)
            {
                BY_MessageBoxPanel.Instance.NormalBox("兑换码无效！",-1);
            }
            else if (msg.iResult == 2)
            {
                BY_MessageBoxPanel.Instance.NormalBox("礼包已领取！",-1);
            }
            else
            {
                BY_MessageBoxPanel.Instance.NormalBox("兑换礼包失败！", -1);
            }
        }


        private void JudgeNewPlayerPush()
        {
            // Android only. Schedules a local notification for tomorrow between 18:30 and 19:30,
            // building the date as year-month-day without zero padding, then stores new_player_key
            // as 1.
            if(UnityEngine.Application.platform != UnityEngine.RuntimePlatform.Android)
            {
                return;
            }
            System.DateTime dt1 = System.DateTime.Now;
            dt1 = dt1.AddDays(1);
            string str1 = dt1.Year + "-" + dt1.Month + "-" + dt1.Day + " 18:30:00";
            string str2 = dt1.Year + "-" + dt1.Month + "-" + dt1.Day + " 19:30:00";
            BY_LbCommMethod.WriteLocalPush("hlby_sign_push", "波克捕鱼，签到送元宝", "点击进入", str1, str2);

            UnityEngine.PlayerPrefs.SetInt("new_player_key", 1);
            UnityEngine.PlayerPrefs.Save();
        }

        private void JudgeSignTomorrowPush()
        {
            // Android only, like the other notification helpers.
            if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.Android)
            {
                return;
            }
            System.DateTime _dtNow = System.DateTime.Now;
            int _curMonth = _dtNow.Month;
            _dtNow = _dtNow.AddDays(1);

            if (_dtNow.Month == _curMonth)
            {
            }
        }

        private void JudgeGetGiftMoneyPush()
        {
            if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.Android)
            {
                return;
            }
            // Runs only while the gift bag is still valid by server time. If the bag ends on a
            // later day of the year than today, tomorrow's 18:30 to 19:30 window is used;
            // otherwise the notification is set for today at 19:00, with both bounds equal.
            if (BY_LbData.m_iGiftBagEndTime > BY_GlobalData.g_iServerTime)
            {
                System.DateTime _dt1 = BY_GlobalMethod.GetTimeByTimestamp(BY_LbData.m_iGiftBagEndTime);
                if (_dt1.DayOfYear > System.DateTime.Now.DayOfYear)
                {
                    System.DateTime dt1 = System.DateTime.Now;
                    dt1 = dt1.AddDays(1);
                    string str1 = dt1.Year + "-" + dt1.Month + "-" + dt1.Day + " 18:30:00";
                    string str2 = dt1.Year + "-" + dt1.Month + "-" + dt1.Day + " 19:30:00";
                    BY_LbCommMethod.WriteLocalPush("hlby_giftbag_push", "波克捕鱼，每日领取", "您今日还有3000波克点礼包奖励未领取！", str1, str2);
                }
                else
                {
                    string str1 = DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day + " 19:00:00";
                    string str2 = DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day + " 19:00:00";
                    BY_LbCommMethod.WriteLocalPush("hlby_giftbag_push", "波克捕鱼，每日领取", "您今日还有3000波克点礼包奖励未领取！", str1, str2);
                }
            }
              
        }

        /// <summary>
        /// 处理充值请求
        /// </summary>
        private void HandleRequestOrders(byte[] pMsg, int iLen, string strKey)
        {
            RequestOrdersRes msg = XConvert.ToObject<RequestOrdersRes>(pMsg);
            Debug.Log("HandleOrdersQueryRes res:" + msg.iRes + " order:" + msg.sCenterOrderNo);
            // A non-zero result or an empty product order number ends the payment with a failure
            // text. Success needs no action in this method.
            if (msg.iRes != 0 || msg.sProductOrderNo == string.Empty)
            {
                GamePlatform.Instance().InfullEnd("请求下单失败。");
            }
        }

        /// <summary>
        /// 处理订单查询响应
        /// </summary>
        private void HandleOrdersQueryRes(byte[] pMsg, int iLen, string strKey)
        {
            OrdersQueryRes msg = XConvert.ToObject<OrdersQueryRes>(pMsg);
            Debug.Log("HandleOrdersQueryRes Res:" + msg.iRes + " Rt:" + msg.iRt + " good:" + BY_GlobalData.g_iBuyGoodsID);
            // With iRes 0, iRt 1 is a completed payment and iRt 2 or 3 reports failure; other iRt
            // values do nothing. Any non-zero iRes reports failure.
            if (msg.iRes == 0)
            {
                if (msg.iRt == 1)
                {
                    ++BY_GlobalData.g_iChargeCount;
                    BY_LbPlayerNode _playerNode = BY_LbData.GetLbPlayerNode();
                    // Deltas are taken before any local change: server value minus local value.
                    // For example, iHappyMoney 13000 against a local 10000 gives _curPoint 3000.
                    int _curPoint = msg.iHappyMoney - _playerNode.Money;
                    int _curPokerMoney = msg.iPokerMoney - _playerNode.m_iPokerMoney;
                    int _curYB = msg.iIntegral - _playerNode.GetPropNum(DefCommon.PROP_YUAN_BAO);
                    Debug.Log("HandleOrdersQueryRes BKD:" + msg.iHappyMoney + "|" + _playerNode.Money
                        + " BKB:" + msg.iPokerMoney + "|" + _playerNode.m_iPokerMoney + " YB:" + msg.iIntegral + "|" + _playerNode.GetPropNum(DefCommon.PROP_YUAN_BAO));

                    string _strInfullResult = "购买成功";
                    bool _showHashMark = false;
                    // _goto marks that the bought goods id matched a configured buy attribute. The
                    // result then names that prop with its count, or that equipment, and the month
                    // card and currency listing below is skipped.
                    bool _goto = false;
                    //填充道具信息
                    if (BY_GlobalData.g_iBuyGoodsID > 0)
                    {
                        foreach (BuyAttribute _one in BY_BuyProfiles.m_listBuyAttri)
                        {
                            if (_one.iGoodsID == BY_GlobalData.g_iBuyGoodsID)
                            {
                                _goto = true;
                                _strInfullResult += "，获得";
                                if (_one.iGoodsType == DefCommon.GOODS_PROP)//道具
                                {
                                    _playerNode.AddProp(_one.iPropID, _one.iSellGroupNum);
                                    _strInfullResult += BY_PropManage.GetPropDes(_one.iPropID).GetPropName();
                                    _strInfullResult = _strInfullResult + "X" + _one.iSellGroupNum;
                                    m_LbPanelManager.m_lbKnapsackPanel.RefreshPropInfo();
                                }
                                else if (_one.iGoodsType == DefCommon.GOODS_EQUIPMENT)//装备
                                {
                                    // Equipment bought this way gets a locally chosen unused UUID
                                    // and is added with two zero values.
                                    int _tempUUID = _playerNode.GetNoUseUUID();
                                    _playerNode.AddEquipmentInfo((uint)_tempUUID, _one.iPropID, 0, 0);
                                    _strInfullResult += BY_EquipmentProfiles.GetEquipmentName(_one.iPropID);
                                    m_LbPanelManager.m_lbKnapsackPanel.RefreshEquipInfo();
                                    m_LbPanelManager.m_lbKnapsackPanel.RefreshStrengthen();
                                }
                                break;
                            }
                        }
                    }

                    if (!_goto)
                    {
                        // Month card: the end time is the server time plus the card validity plus
                        // the seconds left until 23:59:59 of that day, so the card ends at the end
                        // of a day. For example, a server time of 20:00:00 adds 14399 seconds.
                        if (BY_GlobalData.g_iBuyGoodsID == DefCommon.GIFTBAG_MONTH_CARD)//月卡
                        {
                            BY_LbData.m_bSuccessBuyGiftBag = true;
                            BY_LbData.m_iGiftBagStartTime = BY_GlobalData.g_iServerTime;
                            //得到今天截至时间
                            DateTime _dtServerTime = BY_GlobalMethod.GetTimeByTimestamp(BY_GlobalData.g_iServerTime);
                            DateTime _dt0 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(_dtServerTime.Year, _dtServerTime.Month, _dtServerTime.Day, 23, 59, 59,DateTimeKind.Local));
                            int _iCurrenDayEnd = BY_GlobalData.g_iServerTime + (int)DefCommon.MONTHCARD_VALID_TIME + (int)(_dt0 - _dtServerTime).TotalSeconds;
                            BY_LbData.m_iGiftBagEndTime = _iCurrenDayEnd;
                            // Among the gift bag's prop entries, the two month card props get the
                            // end time as their expiry, and the others are added by count.
                            for (int i = 0; i < BY_LbData.m_lisGiftBagProp.Count; i++)
                            {
                                if (BY_LbData.m_lisGiftBagProp[i].iType == DefCommon.VALUE_TYPE_PROP)//道具
                                {
                                    if (BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID == DefCommon.PROP_SILVER_MONTH_CARD)
                                    {
                                        _playerNode.UpdatePropLastTIme(DefCommon.PROP_SILVER_MONTH_CARD, _iCurrenDayEnd);
                                    }
                                    else if (BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID == DefCommon.PROP_GOLD_MONTH_CARD)
                                    {
                                        _playerNode.UpdatePropLastTIme(DefCommon.PROP_GOLD_MONTH_CARD, _iCurrenDayEnd);
                                    }
                                    else
                                    {
                                        _playerNode.AddProp(BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID, BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iGetNum);
                                    }
                                }
                            }

                            // Builds a pipe-terminated list of current counts, one per resync
                            // entry, with id 0 meaning Money. For example, Money 5000 and a prop
                            // count of 3 give "5000|3|". The list is sent with the gift id.
                            string _strSyncData = string.Empty;
                            for (int i = 0; i < BY_LbData.m_lisGiftBagReProp.Count; i++)
                            {
                                if (BY_LbData.m_lisGiftBagReProp[i].iPropID == 0)
                                {
                                    _strSyncData += _playerNode.Money + "|";
                                }
                                else
                                {
                                    _strSyncData += _playerNode.GetPropNum(BY_LbData.m_lisGiftBagReProp[i].iPropID) + "|";
                                }
                            }
                            BY_LbHttpMsgReq.SendGetGiftBagReq(BY_LbData.m_iGiftID, _strSyncData);
                        }
                        // When the server syncs data, the positive deltas are listed.
                        // _showHashMark records that something is already listed, so the next item
                        // gets a comma first. Goods GOODS_10_BUY_POINT also adds NOBEL_GUN
                        // equipment ahead of the amounts.
                        if (msg.iDataSync == DefCommon.SYNCHRONIZE_TYPE)
                        {
                            if (_curPoint > 0 || _curPokerMoney > 0 || _curYB > 0)
                            {
                                _strInfullResult += "，获得";
                                if (BY_GlobalData.g_iBuyGoodsID == DefCommon.GOODS_10_BUY_POINT)//商城10元购买
                                {
                                    int _tempUUID = _playerNode.GetNoUseUUID();
                                    _playerNode.AddEquipmentInfo((uint)_tempUUID, DefCommon.NOBEL_GUN, 0, 0);
                                    _strInfullResult += BY_EquipmentProfiles.GetEquipmentName(DefCommon.NOBEL_GUN);
                                    _showHashMark = true;

                                    m_LbPanelManager.m_lbWelfarePanel.InitWelfare();
                                }
                                if (_curPoint > 0)
                                {
                                    if (_showHashMark)
                                    {
                                        _strInfullResult += "，";
                                    }
                                    else
                                    {
                                        _showHashMark = true;
                                    }

                                    _strInfullResult = _strInfullResult + _curPoint + "波克点";
                                }
                                if (_curPokerMoney > 0)
                                {
                                    if (_showHashMark)
                                    {
                                        _strInfullResult += "，";
                                    }
                                    else
                                    {
                                        _showHashMark = true;
                                    }

                                    _strInfullResult = _strInfullResult + _curPokerMoney + "波克币";
                                }
                                if (_curYB > 0)
                                {
                                    if (_showHashMark)
                                    {
                                        _strInfullResult += "，";
                                    }
                                    else
                                    {
                                        _showHashMark = true;
                                    }

                                    _strInfullResult = _strInfullResult + _curYB + "元宝";
                                }
                            }
                        }

                        // Military and activity additions are listed as well. The joining word is
                        // added here only when all three currency deltas are 0.
                        if (msg.iAddMilitaryVal > 0 || msg.iAddActivityNum > 0)
                        {
                            if (_curPoint == 0 && _curPokerMoney == 0 && _curYB == 0)
                            {
                                _strInfullResult += "，获得";
                            }
                            if (msg.iAddMilitaryVal > 0)
                            {
                                if (_showHashMark)
                                {
                                    _strInfullResult += "，";
                                }
                                else
                                {
                                    _showHashMark = true;
                                }

                                _strInfullResult = _strInfullResult + msg.iAddMilitaryVal + "军功";
                            }
                            if (msg.iAddActivityNum > 0)
                            {
                                if (_showHashMark)
                                {
                                    _strInfullResult += "，";
                                }
                                else
                                {
                                    _showHashMark = true;
                                }

                                _strInfullResult = _strInfullResult + msg.iAddActivityNum + "活动币";
                            }
                        }
                     }
            
                    // The result text ends the payment flow before the local data changes below.
                    GamePlatform.Instance().InfullEnd(_strInfullResult);
                    // The bought price is recorded in the double-point list once; the Contains
                    // check keeps duplicates out.
                    if (BY_GlobalData.g_iBuyPointPokerMoney > 0 && BY_GlobalData.g_bBuyPointDouble && 
                        !BY_GlobalData.g_lisBuyPointDouble.Contains(BY_GlobalData.g_iBuyPointPokerMoney))
                    {
                        BY_GlobalData.g_lisBuyPointDouble.Add(BY_GlobalData.g_iBuyPointPokerMoney);
                    }      

                    // A military gain raises the rank value, resets max blood, updates the shop
                    // rank, and shows the rank-up panel with HandleReceiveMRAward on confirm.
                    if (msg.iAddMilitaryVal > 0)
                    {
                        _playerNode.m_iMilitaryRankVal += msg.iAddMilitaryVal;
                        _playerNode.SetMaxBlood();

                        m_LbPanelManager.m_lbShopPanel.UpdateMilitaryRankLevel();

                        BY_MilitaryRankUpPanel.Instance.SetConfirmFun(HandleReceiveMRAward);
                        BY_MilitaryRankUpPanel.Instance.MilitaryRankUp(msg.iAddMilitaryVal, BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal);
                    }

                    if (msg.iAddActivityNum > 0)
                    {
                        BY_LbData.m_pLbPlayerNode.AddProp(DefCommon.PROP_MATCH_MONEY, msg.iAddActivityNum);
                    }

                    // The first buy attribute whose point amount equals the point delta and whose
                    // iYBNum is 0 sets the icon index and an expiry of server time plus
                    // ICON_VALID_TIME.
                    for (int i = 0; i < BY_BuyProfiles.m_listBuyAttri.Count; i++)
                    {
                        if (_curPoint == BY_BuyProfiles.m_listBuyAttri[i].iHappyPoint && BY_BuyProfiles.m_listBuyAttri[i].iYBNum == 0)
                        {
                            BY_GlobalData.g_iIconIndex = BY_BuyProfiles.m_listBuyAttri[i].iIconID;
                            BY_GlobalData.g_iIconInvalidTime = BY_GlobalData.g_iServerTime + (int)DefCommon.ICON_VALID_TIME;
                            break;
                        }
                    }
                    // Only synced responses overwrite the balances. A positive YB delta is added
                    // to prop id 1 rather than assigned.
                    if (msg.iDataSync == DefCommon.SYNCHRONIZE_TYPE)
                    {
                        _playerNode.m_iPokerMoney = msg.iPokerMoney;
                        _playerNode.Money = msg.iHappyMoney;
                        if (_curYB > 0)
                        {
                            _playerNode.AddProp(1, _curYB);
                        }
                    }
                    m_LbPanelManager.m_lbUserInfoPanel.Init();          
                }
                else if (msg.iRt == 2 || msg.iRt == 3)
                {
                    GamePlatform.Instance().InfullEnd("购买失败，如扣款成功，请联系在线客服！");                
                }
            }
            else
            {
                GamePlatform.Instance().InfullEnd("购买失败，如扣款成功，请联系在线客服！");                
            }
        }

        /// <summary>
        /// HandleIosSubmitReceiptRes
        /// </summary>
        private void HandleIosSubmitReceiptRes(byte[] pMsg, int iLen, string strKey)
        {
            IOSSubmitReceiptRes msg = XConvert.ToObject<IOSSubmitReceiptRes>(pMsg);
            // Forwards only the result code, with an empty text, to the iOS payment panel.
            BY_IOSInfullPanel.Instance.HandleSendIosChargeRes(msg.iRes, string.Empty);
        }

        /// <summary>
        /// 处理领取礼包响应
        /// </summary>
        private void HandleGetPropAwardRes(byte[] pMsg, int iLen, string strKey)
        {
            GetPropAwardResDef msg = XConvert.ToObject<GetPropAwardResDef>(pMsg);
            if (msg.iResult == 0)
            {
                // A received count of 0 means today's reward is already claimed. Goods type 0
                // shows PROP_MATCH_MONEY, type 1 shows PROP_YUAN_BAO, and other types show
                // iActivityGoodsId.
                if (msg.iReceiveNum == 0)
                {
                    BY_TipsPanel.Instance.DisplaySubTips("今日福利已领取");
                }
                else
                {
                    if (msg.iActivityGoodsTypes == 0)
                    {
                        m_LbPanelManager.m_lbGainPanel.ShowGainPropInfo(DefCommon.PROP_MATCH_MONEY,
                            msg.iReceiveNum, BY_LbGainPanel.GainType.PROVISIONS);
                    }
                    else if (msg.iActivityGoodsTypes == 1)
                    {
                        m_LbPanelManager.m_lbGainPanel.ShowGainPropInfo(DefCommon.PROP_YUAN_BAO,
                            msg.iReceiveNum, BY_LbGainPanel.GainType.PROVISIONS);
                    }
                    else
                    {
                        m_LbPanelManager.m_lbGainPanel.ShowGainPropInfo(msg.iActivityGoodsId,
                            msg.iReceiveNum, BY_LbGainPanel.GainType.PROVISIONS);
                    }
                }
                // With no receives left, stores the UTC year times 1000 plus the day of the year
                // under a per-user key. DayOfYear is at most 366, so each day gives a distinct
                // value; day 45, for example, adds 45.
                if (msg.iRemainReceiveTimes == 0)
                {
                    int _temp = System.DateTime.UtcNow.Year * 1000 + System.DateTime.UtcNow.DayOfYear;
                    UnityEngine.PlayerPrefs.SetInt("GetPropAward" + BY_GlobalData.g_iUserID, _temp);
                    UnityEngine.PlayerPrefs.Save();
                }
            }
        }

        /// <summary>
        /// 处理Activity Rank Res
        /// </summary>
        private void HandleActivityRankRes(byte[] pMsg, int iLen, string strKey)
        {
            // Shows the activity room without reading the response.
            m_LbPanelManager.m_lbActivityRoomPanel.SetVisible(true);
        }

        /// <summary>
        /// 处理Level Gift Bag Info Res
        /// </summary>
        private void HandleLevelGiftBagInfoRes(byte[] pMsg, int iLen, string strKey)
        {
            m_LbPanelManager.m_lbWelfarePanel.InitLevelGiftBagInfo();
        }

        /// <summary>
        /// 处理领取等级奖励Res
        /// </summary>
        private void HandleReceiveLevelGiftBagRes(byte[] pMsg,int iLen, string strKey)
        {
            // Success updates the welfare panel, the balances and the gain panel. Other results do
            // nothing.
            ReceiveLevelGiftBagResDef msg = XConvert.ToObject<ReceiveLevelGiftBagResDef>(pMsg);
            if (msg.iResult == 0)
            {
                m_LbPanelManager.m_lbWelfarePanel.ReceiveLevelGiftBagSuccess();
                m_LbPanelManager.m_lbUserInfoPanel.Init();
                m_LbPanelManager.m_lbGainPanel.ReceiveLevelGiftBag();
            }
        }

        private void HandleOpenIntegralBoxRes(byte[] pMsg, int iLen, string strKey)
        {
            // Success refreshes balances and props and shows the awarded amount.
            OpenIntegralBoxResDef msg = XConvert.ToObject<OpenIntegralBoxResDef>(pMsg);
            if (msg.iResult == 0)
            {
                m_LbPanelManager.m_lbUserInfoPanel.Init();
                m_LbPanelManager.m_lbKnapsackPanel.RefreshPropInfo();
                m_LbPanelManager.m_lbKnapsackPanel.SelectOpenProp();
                BY_MessageBoxPanel.Instance.NormalBox("恭喜获得" + msg.iAwardIntegral + "元宝",-1);
            }
        }

        private void HandleGetProxyInfoRes(byte[] pMsg, int iLen, string strKey)
        {
        }

        private void HandleReceiveMRAwardRes(byte[] pMsg, int iLen, string strKey)
        {
            // m_bMilitaryRankUpgrade is set when the rank award was offered from HandleGameToLobby
            // or HandleReceiveMRAward. In that case it is cleared and the knapsack refreshes;
            // otherwise welfare guidance is tried.
            ReceiveMRAwardResDef msg = XConvert.ToObject<ReceiveMRAwardResDef>(pMsg);
            if (msg.iResult == 0)
            {
                if (BY_LbData.GetLbPlayerNode().m_bMilitaryRankUpgrade)
                {
                    BY_LbData.GetLbPlayerNode().m_bMilitaryRankUpgrade = false;
                    m_LbPanelManager.m_lbKnapsackPanel.RefreshPropInfo();
                    m_LbPanelManager.m_lbKnapsackPanel.RefreshStrengthen();
                }
                else
                {
                    m_LbPanelManager.m_lbWelfarePanel.WhetherGuidance();
                }
            }
        }

        private void HandleReceiveCommentAwardRes(byte[] pMsg, int iLen, string strKey)
        {
            ReceiveCommentAwardResDef msg = XConvert.ToObject<ReceiveCommentAwardResDef>(pMsg);
            if (msg.iResult == 0)
            {
                string strTemp = "恭喜获得";
                // m_iGiftID is set to 8, and the text is built from m_lisGiftBagProp with commas
                // between entries, where id 0 means points. For example, entries (0, 500) and (a
                // prop, 2) give 500 points, a comma, then 2 and the prop name.
                BY_LbData.m_iGiftID = 8;
                for (int i = 0; i < BY_LbData.m_lisGiftBagProp.Count; i++)
                {
                    if (i > 0)
                        strTemp += ",";

                    if (BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID == 0)
                    {
                        strTemp += BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iGetNum + "波克点";
                    }
                    else
                    {
                        strTemp += BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iGetNum + BY_PropManage.GetPropDes(BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID).GetPropName();
                    }
                }

                m_LbPanelManager.m_lbUserInfoPanel.Init();
                m_LbPanelManager.m_lbWelfarePanel.RefreshComment();
                m_LbPanelManager.m_lbKnapsackPanel.RefreshPropInfo();
                BY_TipsPanel.Instance.DisplayMainTips(strTemp);
            }
        }
    }
}
