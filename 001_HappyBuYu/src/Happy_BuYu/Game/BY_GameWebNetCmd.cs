/*
 * Routes web-side traffic for in-game purchases: inside messages keyed by string and network
 * responses keyed by an integer type are each looked up in a handler dictionary filled by the
 * constructor. The order path runs through SendRequestOrders or SendOrdersQuery, which issue HTTP
 * requests, and the responses come back through HandleNetMsg to HandleRequestOrders,
 * HandleOrdersQueryRes or HandleIosSubmitReceiptRes. Socket and server errors for those same
 * request types end the purchase flow with a message. After a successful query, UpdateFiftyMs
 * counts down and then broadcasts "InfullRefresh".
 */
using UnityEngine;
using PokerCommon;
using PokerCommon.Net.Interface;
using PokerCommon.Util;
using PokerCommon.MsgIntercept.Interface;
using PokerUtil;
using System;
using System.Collections.Generic;

using Happy_BuYu.GlobalVO;
using Happy_BuYu.Common;
using Happy_BuYu.Lobby;
using Happy_BuYu.Game;
using Common.Panel;

namespace Happy_BuYu.Game
{
    //客户端从WEB收到的通知消息处理
    //客户端收到的内部通知消息处理
    public class BY_GameWebNetCmd : IGameLogicCommand
    {
        /// <summary>
        /// Duplicate keys would make Dictionary.Add throw, so each message name and type code must
        /// be registered exactly once here.
        /// </summary>
        public BY_GameWebNetCmd()
        {
            //内部消息
            m_dicInsideMsgFunction.Add("socketLinkSuccess", HandleInLinkSuccess);
            m_dicInsideMsgFunction.Add("socketNotLink", HandleInSocketError);
            m_dicInsideMsgFunction.Add("socketError", HandleInSocketError);
            m_dicInsideMsgFunction.Add("baseErrorInfo", HandleInCommonError);

            m_dicInsideMsgFunction.Add("RequestOrders", SendRequestOrders);
            m_dicInsideMsgFunction.Add("OrdersQuery", SendOrdersQuery);

            //网络消息
            m_dicNetMsgFunction.Add(45, HandleRequestOrders);
            // These net type codes are the same reqType values that the two error handlers branch
            // on: 45 places an order, 44 queries an order and 46 submits an iOS receipt.
            m_dicNetMsgFunction.Add(44, HandleOrdersQueryRes);
            m_dicNetMsgFunction.Add(46, HandleIosSubmitReceiptRes);
        }
        //内部消息
        private void SendRequestOrders(object msgContent)
        {
            Debug.Log("SendRequestOrders");
            BY_LbHttpMsgReq.SendRequestOrderReq(msgContent, BY_GlobalData.g_strWebKey);
            BY_GamePlayerNode playerMe = GDUtil.myPlay as BY_GamePlayerNode;
            // Ticks are 100-nanosecond units, so dividing by 10000 stores the player's last
            // activity time in milliseconds.
            playerMe.m_activeTime = DateTime.UtcNow.Ticks / 10000;
        }
        private void SendOrdersQuery(object msgContent)
        {
            object[] content = msgContent as object[];
            string platform = (string)content[0];
            string center = (string)content[1];
            BY_LbHttpMsgReq.SendQueryOrderReq(platform, center, BY_GlobalData.g_strWebKey);
            Debug.Log("SendOrdersQuery platform:" + platform + " center:" + center);
            BY_GamePlayerNode playerMe = GDUtil.myPlay as BY_GamePlayerNode;
            playerMe.m_activeTime = DateTime.UtcNow.Ticks / 10000;
        }
     

        //下单结果
        private void HandleRequestOrders(byte[] pMsg, int iLen, string strKey)
        {
            RequestOrdersRes requestOrdersRes = XConvert.ToObject<RequestOrdersRes>(pMsg);
            Debug.Log("HandleOrdersQueryRes res:" + requestOrdersRes.iRes + " order:" + requestOrdersRes.sCenterOrderNo);
            // On success nothing happens here; the purchase flow is closed only on failure, or
            // later by the order query response.
            if (requestOrdersRes.iRes == 0 && requestOrdersRes.sProductOrderNo != string.Empty)
            {

            }
            else
            {
                //中心服务器没拿到订单返回错误
                GamePlatform.Instance().InfullEnd("请求下单失败。");
            }
        }
		//支持一键响应消息接口
        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
            InsideDelegate fun;
            // Message types with no registered handler are silently ignored.
            if (m_dicInsideMsgFunction.TryGetValue(strMsgType, out fun))
                fun(msgContent);
        }
        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
			// GetMsgRes is told about every incoming net message type before dispatch, including
			// types with no handler here.
			Lobby.BY_LbHttpMsgReq.GetMsgRes(iMsgType);
            NetDelegate fun;
            if (m_dicNetMsgFunction.TryGetValue(iMsgType, out fun))
                fun(pMsg, iLen, strSocketDispatcherKey);
        }

        //购买成功后延时刷新
        public void UpdateFiftyMs()
        {
            // Counts down once per call. With the value 15 set after a successful purchase, the
            // 15th call sends "InfullRefresh" once, then the counter stays at zero.
            if (m_iDelayRefreshCount > 0)
            {
                m_iDelayRefreshCount--;
                if (m_iDelayRefreshCount <= 0)
                {
                    InsideMsgUtil.SendInsideMsg("InfullRefresh", null);
                }
            }
        }
        //web连接成功
        private void HandleInLinkSuccess(object msgContent)
        {
            Debug.Log("Web Link Success");
        }

        private void HandleInSocketError(object msgContent)
        {
            // Content that is not a SocketDetailInfo is ignored entirely, including the GetMsgRes
            // call.
            SocketDetailInfo socketDetailInfo = msgContent as SocketDetailInfo;
            if (socketDetailInfo != null)
            {
                Debug.LogError("HandleInSocketError reqType:" + socketDetailInfo.reqType + " contet:" + socketDetailInfo.errorContent);
                Lobby.BY_LbHttpMsgReq.GetMsgRes((byte)socketDetailInfo.reqType);
                // Order query (44) and order placement (45) failures close the purchase flow with
                // a message, receipt submission (46) shows nothing, and any other request type
                // gets a message box with the error text and type code appended.
                if (socketDetailInfo.reqType == 44)
                {
                    GamePlatform.Instance().InfullEnd("购买失败，如扣款成功，请联系在线客服！");
                }
                else if (socketDetailInfo.reqType == 45)
                {
                    GamePlatform.Instance().InfullEnd("请求下单失败。");
                }
                else if (socketDetailInfo.reqType == 46)
                {
                }
                else
                    BY_MessageBoxPanel.Instance.NormalBox(socketDetailInfo.errorContent+"["+socketDetailInfo.reqType+"]", -1);
            }
        }
        private void HandleInCommonError(object msgContent)
        {
            BaseErrorInfo baseErrorInfo = msgContent as BaseErrorInfo;
            Lobby.BY_LbHttpMsgReq.GetMsgRes(baseErrorInfo.reqType);
            // The error payload is decoded as CommonRes, and its text is shown verbatim for 44, 45
            // and unregistered types, while 46 is again skipped.
            CommonRes common = XConvert.ToObject<CommonRes>(baseErrorInfo.data);
            Debug.LogError("HandleInCommonError reqType:" + baseErrorInfo.reqType + " content:" + common.szMsgText);
            if (baseErrorInfo.reqType == 44)
            {
                GamePlatform.Instance().InfullEnd(common.szMsgText);
            }
            else if (baseErrorInfo.reqType == 45)
            {
                GamePlatform.Instance().InfullEnd(common.szMsgText);
            }
            else if (baseErrorInfo.reqType == 46)
            {
            }
            else
                BY_MessageBoxPanel.Instance.NormalBox(common.szMsgText, -1);
        }
        /// <summary>
        /// 订单结果查询
        /// </summary>
        /// <param name="pMsg"></param>
        /// <param name="iLen"></param>
        /// <param name="strKey"></param>
        private void HandleOrdersQueryRes(byte[] pMsg, int iLen, string strKey)
        {
            OrdersQueryRes ordersQuery = XConvert.ToObject<OrdersQueryRes>(pMsg);
            Debug.Log("HandleOrdersQueryRes Res:" + ordersQuery.iRes + " Rt:" + ordersQuery.iRt);
            //iRes == 0 成功
            if (ordersQuery.iRes == 0)
            {
                //iRt == 1 才算成功 
                if (ordersQuery.iRt == 1)
                {
                    m_iDelayRefreshCount = 15;//购买成功延时刷新兑换码
                    // These static fields keep the rewarded amounts from the last successful query
                    // for other code to read.
                    m_iAddMilitary = ordersQuery.iAddMilitaryVal;
                    m_iAddActivityCoin = ordersQuery.iAddActivityNum;
                    GamePlatform.Instance().InfullEnd(string.Empty);
                    // Records the purchased amount as having used its double offer only when it is
                    // positive, the double flag is set and it is not already listed, so the list
                    // holds no duplicates.
                    if (BY_GlobalData.g_iBuyPointPokerMoney > 0 && BY_GlobalData.g_bBuyPointDouble && !BY_GlobalData.g_lisBuyPointDouble.Contains(BY_GlobalData.g_iBuyPointPokerMoney))
                    {
                        BY_GlobalData.g_lisBuyPointDouble.Add(BY_GlobalData.g_iBuyPointPokerMoney);
                    }
                }
                else if (ordersQuery.iRt == 2 || ordersQuery.iRt == 3)
                {
                    GamePlatform.Instance().InfullEnd("购买失败，如扣款成功，请联系在线客服！");
                }
            }
            else
            {
                GamePlatform.Instance().InfullEnd("购买失败，如扣款成功，请联系在线客服！");
            }
        }
        private void HandleIosSubmitReceiptRes(byte[] pMsg, int iLen, string strKey)
        {
            IOSSubmitReceiptRes submitReceipt = XConvert.ToObject<IOSSubmitReceiptRes>(pMsg);
            // The receipt result code is passed straight to the iOS purchase panel with an empty
            // message.
            BY_IOSInfullPanel.Instance.HandleSendIosChargeRes(submitReceipt.iRes, string.Empty);
        }
        //============================
        Dictionary<string, InsideDelegate> m_dicInsideMsgFunction = new Dictionary<string, InsideDelegate>();
        /// <summary>
        /// Both handler maps are filled only in the constructor, so new message types must be added
        /// there.
        /// </summary>
        Dictionary<int, NetDelegate> m_dicNetMsgFunction = new Dictionary<int, NetDelegate>();

        //Add
        public static int m_iAddActivityCoin = 0;
        public static int m_iAddMilitary = 0;
        /// <summary>
        /// Zero means no refresh is pending; HandleOrdersQueryRes sets it to 15 and UpdateFiftyMs
        /// counts it down.
        /// </summary>
        int m_iDelayRefreshCount = 0;
    }
}
