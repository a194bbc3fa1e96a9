// Stand-in for the purchase web (not a rebuild): BY_JalberoWebCmd's yuanbao exchange (1001) and
// sponsor points (1002). Both are paid in game currency; nothing here takes real money.
using PokerUtil;
using Happy_BuYu.Common;

namespace Server.Web
{
    public static class JalberoWebHandler
    {
        public const int MSG_YB_EXCHANGE_MONEY = 1001;
        public const int MSG_ZANZHI_MONEY = 1002;

        // iResult: 1 bad user or token, 2 not enough yuanbao / sponsor already taken today or money not low enough
        private const int RES_BAD_USER = 1;
        private const int RES_REFUSED = 2;

        public static void Register(WebRouter pRouter)
        {
            pRouter.AddJalbero(MSG_YB_EXCHANGE_MONEY, YBExchange);
            pRouter.AddJalbero(MSG_ZANZHI_MONEY, ZanZhi);
        }

        /// <summary>
        /// Takes iYBNum yuanbao (prop 1) for points at the setting yb_exchange_points per 600.
        /// </summary>
        private static byte[] YBExchange(ServerState pState, byte[] arrMsg)
        {
            JalberoWebMoneyReqDef req = XConvert.ToObject<JalberoWebMoneyReqDef>(arrMsg);
            JalberoWebMoneyResDef res = new JalberoWebMoneyResDef();
            ServerUser pUser = pState.FindUserByToken(req.iUserID, WebUtil.Text(req.szUserToken));
            if (pUser == null)
            {
                res.iResult = RES_BAD_USER;
            }
            else if (req.iYBNum <= 0 || !pUser.UseProp(1, req.iYBNum))
            {
                res.iResult = RES_REFUSED;
            }
            else
            {
                res.iResult = 0;
                res.iMoney = (int)((long)req.iYBNum * pState.GetSetting("yb_exchange_points", 6000) / 600);
                pUser.m_iMoney += res.iMoney;
            }
            return XConvert.ToByte(res);
        }

        /// <summary>
        /// Sponsor points: once a day, to a user without poker money whose points are below the
        /// setting zanzhi_limit.
        /// </summary>
        private static byte[] ZanZhi(ServerState pState, byte[] arrMsg)
        {
            JalberoWebMoneyReqDef req = XConvert.ToObject<JalberoWebMoneyReqDef>(arrMsg);
            JalberoWebMoneyResDef res = new JalberoWebMoneyResDef();
            ServerUser pUser = pState.FindUserByToken(req.iUserID, WebUtil.Text(req.szUserToken));
            if (pUser == null)
            {
                res.iResult = RES_BAD_USER;
            }
            else if (pUser.m_iZanZhiDay == WebUtil.Today() || pUser.m_iPokerMoney > 0
                || pUser.m_iMoney >= pState.GetSetting("zanzhi_limit", 500))
            {
                res.iResult = RES_REFUSED;
            }
            else
            {
                res.iResult = 0;
                res.iMoney = pState.GetSetting("zanzhi_points", 2000);
                pUser.m_iMoney += res.iMoney;
                pUser.m_iZanZhiDay = WebUtil.Today();
            }
            return XConvert.ToByte(res);
        }
    }
}
