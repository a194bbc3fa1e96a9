using UnityEngine;
using PokerCommon.Net.Interface;
using PokerCommon.Util;
using PokerUtil;
using Utilities;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Common
{
    /// <summary>
    /// Command of the purchase web dispatcher (key BY_GlobalData.g_strJalberoWebKey): exchanging
    /// yuanbao for points and taking the sponsor points. The points won go to the lobby as the
    /// inside message "WebAddMoney" {amount, type}: type 2 is the exchange (which costs 600
    /// yuanbao), type 1 the sponsor points.
    /// </summary>
    public class BY_JalberoWebCmd : BY_JalberoCmd
    {
        public const int CMD_YB_EXCHANGE_MONEY = 1001;
        public const int CMD_ZANZHI_MONEY = 1002;

        // yuanbao spent by one exchange
        public const int YB_EXCHANGE_NUM = 600;

        private const int WEB_ADD_MONEY_ZANZHI = 1;
        private const int WEB_ADD_MONEY_YB = 2;

        public BY_JalberoWebCmd()
        {
            m_dicInsideMsgFunction.Add("socketNotLink", HandleInSocketError);
            m_dicInsideMsgFunction.Add("socketError", HandleInSocketError);
            m_dicNetMsgFunction.Add(CMD_YB_EXCHANGE_MONEY, HandleYBExchangeMoneyRes);
            m_dicNetMsgFunction.Add(CMD_ZANZHI_MONEY, HandleZanZhiMoneyRes);
        }

        /// <summary>
        /// Exchanges yuanbao for points.
        /// </summary>
        public static void SendYBExchangeMoneyReq()
        {
            SendMoneyReq(CMD_YB_EXCHANGE_MONEY, YB_EXCHANGE_NUM);
        }

        /// <summary>
        /// Takes the sponsor points.
        /// </summary>
        public static void SendZanZhiMoneyReq()
        {
            SendMoneyReq(CMD_ZANZHI_MONEY, 0);
        }

        private static void SendMoneyReq(int iMsgType, int iYBNum)
        {
            JalberoWebMoneyReqDef msg = new JalberoWebMoneyReqDef();
            msg.iMsgType = iMsgType;
            msg.iUserID = BY_GlobalData.g_iUserID;
            msg.szUserToken = BY_GlobalData.g_szUserToken;
            msg.iGameID = BY_CenterServerManage.m_iGameID;
            msg.iYBNum = iYBNum;
            DispatcherUtil.SendMsg(iMsgType, msg, BY_GlobalData.g_strJalberoWebKey);
        }

        public override void UpdateFiftyMs()
        {
            // nothing is timed on this dispatcher
        }

        private void HandleInSocketError(object msgContent)
        {
            SocketDetailInfo pInfo = msgContent as SocketDetailInfo;
            if (pInfo != null)
            {
                Debug.LogError("JalberoWeb reqType:" + pInfo.reqType + " error:" + pInfo.errorContent);
            }
        }

        private void HandleYBExchangeMoneyRes(byte[] pMsg, int iLen, string strKey)
        {
            HandleMoneyRes(pMsg, WEB_ADD_MONEY_YB, "元宝兑换失败");
        }

        private void HandleZanZhiMoneyRes(byte[] pMsg, int iLen, string strKey)
        {
            HandleMoneyRes(pMsg, WEB_ADD_MONEY_ZANZHI, "领取失败");
        }

        private void HandleMoneyRes(byte[] pMsg, int iType, string strFailed)
        {
            JalberoWebMoneyResDef msg = XConvert.ToObject<JalberoWebMoneyResDef>(pMsg);
            Debug.Log("JalberoWeb type:" + iType + " res:" + msg.iResult + " money:" + msg.iMoney);
            if (msg.iResult == 0)
            {
                InsideMsgUtil.SendInsideMsg("WebAddMoney", new object[] { msg.iMoney, iType });
            }
            else
            {
                global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox(strFailed, -1);
            }
        }
    }
}
