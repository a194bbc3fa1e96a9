// Stand-in for the lobby web server's charge side (not a rebuild): orders (45), order queries
// (44), App Store receipts (46) and the charge web page. The stand-in takes no payment: an order
// is refused, a query answers "not paid", a receipt is never accepted.
using System;
using System.Collections.Generic;
using System.Net;
using PokerUtil;
using Happy_BuYu.Lobby;

namespace Server.Web
{
    public static class ChargeHandler
    {
        public const int MSG_ORDERS_QUERY = 44;
        public const int MSG_REQUEST_ORDERS = 45;
        public const int MSG_IOS_SUBMIT_RECEIPT = 46;

        // RequestOrdersRes.iRes: 0 placed, otherwise refused
        private const int ORDER_REFUSED = 1;
        // OrdersQueryRes.iRt: 1 paid, 2 not paid (the order failed)
        private const int ORDER_NOT_PAID = 2;
        // IOSSubmitReceiptRes.iRes: 0, 2 and 3 mean charged; 1 the receipt is refused
        private const int RECEIPT_REFUSED = 1;

        public static void Register(WebRouter pRouter)
        {
            pRouter.AddLobby(MSG_ORDERS_QUERY, QueryOrder);
            pRouter.AddLobby(MSG_REQUEST_ORDERS, RequestOrder);
            pRouter.AddLobby(MSG_IOS_SUBMIT_RECEIPT, SubmitReceipt);
        }

        /// <summary>
        /// No order is placed: iRes 1, no order numbers.
        /// </summary>
        private static byte[] RequestOrder(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            RequestOrdersReq req = XConvert.ToObject<RequestOrdersReq>(arrMsg);
            Console.WriteLine("web order of " + req.iInfullAmount + " by user " + pUser.m_iUserID + " refused: the stand-in takes no payment");
            RequestOrdersRes res = new RequestOrdersRes();
            res.iRes = ORDER_REFUSED;
            res.sCenterOrderNo = string.Empty;
            res.sProductOrderNo = string.Empty;
            res.iExtraInfoLen = 0;
            return XConvert.ToByte(res);
        }

        /// <summary>
        /// Every order is unpaid: iRt 2 with the user's balances as they are.
        /// </summary>
        private static byte[] QueryOrder(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<OrdersQueryReq>(arrMsg);
            OrdersQueryRes res = new OrdersQueryRes();
            res.iRes = 0;
            res.iRt = ORDER_NOT_PAID;
            res.iDataSync = 0;
            res.iHappyMoney = pUser.m_iMoney;
            res.iPokerMoney = pUser.m_iPokerMoney;
            res.iIntegral = pUser.GetPropNum(1);
            return XConvert.ToByte(res);
        }

        private static byte[] SubmitReceipt(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<IOSSubmitReceiptReq>(arrMsg);
            IOSSubmitReceiptRes res = new IOSSubmitReceiptRes();
            res.iRes = RECEIPT_REFUSED;
            return XConvert.ToByte(res);
        }

        /// <summary>
        /// The charge web page (first charge and the like): it says that nothing is paid here.
        /// </summary>
        public static string ChargePage(ServerState pState, Dictionary<string, string> dicQuery)
        {
            string strUser;
            dicQuery.TryGetValue("userId", out strUser);
            return "<html><head><meta charset=\"utf-8\"><title>充值</title></head><body>"
                + "<p>未支付：本地服务器不收款，订单不会完成。</p>"
                + "<p>user " + WebUtility.HtmlEncode(strUser ?? string.Empty) + "</p></body></html>";
        }
    }
}
