// Stand-in for the lobby web server (not a rebuild): the welfare page — monthly sign-in (19, 20),
// gift codes (30) and the daily welfare prop (50).
using System;
using System.Collections.Generic;
using PokerUtil;
using Happy_BuYu.Lobby;

namespace Server.Web
{
    public static class DailySignHandler
    {
        public const int MSG_DAILY_SIGN_INFO = 19;
        public const int MSG_RECEIVE_DAILY_SIGN_AWARD = 20;
        public const int MSG_GIFT_CODE = 30;
        public const int MSG_GET_PROP_AWARD = 50;

        // ReceiveDailySignAwardResDef.iResult, as BY_LbMainMediator reads it
        private const int SIGN_ALREADY = 1;
        private const int SIGN_WRONG_MONTH = 2;

        public static void Register(WebRouter pRouter)
        {
            pRouter.AddLobby(MSG_DAILY_SIGN_INFO, GetDailySignInfo);
            pRouter.AddLobby(MSG_RECEIVE_DAILY_SIGN_AWARD, ReceiveDailySignAward);
            pRouter.AddLobby(MSG_GIFT_CODE, ReceiveGiftCode);
            pRouter.AddLobby(MSG_GET_PROP_AWARD, GetPropAward);
        }

        public static bool SignedToday(ServerUser pUser)
        {
            return pUser.m_iLastSignTime > 0 && WebUtil.FromUnix(pUser.m_iLastSignTime).Date == DateTime.Now.Date;
        }

        /// <summary>
        /// The seeded rewards of sign-in day iDay (1-based): the seed's days repeat through the
        /// month (a 7-day list gives day 8 the rewards of day 1).
        /// </summary>
        private static List<ServerReward> DayRewards(ServerState pState, int iDay)
        {
            int iLastDay = 0;
            foreach (ServerReward pReward in pState.m_lisSignRewards)
            {
                iLastDay = Math.Max(iLastDay, int.Parse(pReward.m_strKey));
            }
            if (iLastDay == 0)
            {
                return new List<ServerReward>();
            }
            string strDay = (((iDay - 1) % iLastDay) + 1).ToString();
            return pState.m_lisSignRewards.FindAll(r => r.m_strKey == strDay);
        }

        /// <summary>
        /// One DailySignInfo per day of this month; a day of several rewards shows prop -1.
        /// </summary>
        private static byte[] GetDailySignInfo(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<GetDailySignInfoReqDef>(arrMsg);
            int iDays = WebUtil.DaysInMonth();
            List<DailySignInfo> lisDays = new List<DailySignInfo>();
            for (int i = 1; i <= iDays; i++)
            {
                List<ServerReward> lisRewards = DayRewards(pState, i);
                DailySignInfo info = new DailySignInfo();
                if (lisRewards.Count == 1)
                {
                    info.iPropID = lisRewards[0].m_iPropID;
                    info.iPropNum = lisRewards[0].m_iNum;
                }
                else
                {
                    info.iPropID = -1;
                    info.iPropNum = lisRewards.Count;
                }
                lisDays.Add(info);
            }
            GetDailySignInfoResDef res = new GetDailySignInfoResDef();
            res.iResult = 0;
            res.szMonth = WebUtil.Month();
            res.iTotalDays = iDays;
            return WebUtil.Pack(res, lisDays);
        }

        /// <summary>
        /// Signs in for today: the next day of this month's count, paid with that day's rewards.
        /// </summary>
        private static byte[] ReceiveDailySignAward(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            ReceiveDailySignAwardReqDef req = XConvert.ToObject<ReceiveDailySignAwardReqDef>(arrMsg);
            ReceiveDailySignAwardResDef res = new ReceiveDailySignAwardResDef();
            string strMonth = WebUtil.Month();
            string strReqMonth = WebUtil.Text(req.szMonth);
            if (strReqMonth.Length < 7 || strReqMonth.Substring(0, 7) != strMonth)
            {
                res.iResult = SIGN_WRONG_MONTH;
                return XConvert.ToByte(res);
            }
            if (SignedToday(pUser))
            {
                res.iResult = SIGN_ALREADY;
                res.iLeftTime = WebUtil.SecondsToMidnight();
                res.iMonthLeftTime = WebUtil.SecondsToMonthEnd();
                return XConvert.ToByte(res);
            }
            if (pUser.m_strSignMonth != strMonth)
            {
                pUser.m_strSignMonth = strMonth;
                pUser.m_iSignDay = 0;
            }
            pUser.m_iSignDay++;
            pUser.m_iLastSignTime = WebUtil.Now();
            List<PropInfo> lisGifts = new List<PropInfo>();
            foreach (ServerReward pReward in DayRewards(pState, pUser.m_iSignDay))
            {
                pUser.AddProp(pReward.m_iPropID, pReward.m_iNum);
                PropInfo gift = new PropInfo();
                gift.iPropID = pReward.m_iPropID;
                gift.iRewardNum = pReward.m_iNum;
                lisGifts.Add(gift);
            }
            res.iResult = 0;
            res.iLeftTime = WebUtil.SecondsToMidnight();
            res.iMonthLeftTime = WebUtil.SecondsToMonthEnd();
            res.iGiftNum = lisGifts.Count;
            return WebUtil.Pack(res, lisGifts);
        }

        /// <summary>
        /// A seeded gift code, once per user: result 1 unknown code, 2 already used.
        /// </summary>
        private static byte[] ReceiveGiftCode(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            GetGiftsAwardReqDef req = XConvert.ToObject<GetGiftsAwardReqDef>(arrMsg);
            GiftAwardInfoResDef res = new GiftAwardInfoResDef();
            string strCode = WebUtil.Text(req.szExchangCode).Trim();
            List<ServerReward> lisRewards = pState.m_lisGiftCodes.FindAll(r => string.Equals(r.m_strKey, strCode, StringComparison.OrdinalIgnoreCase));
            if (lisRewards.Count == 0)
            {
                res.iResult = 1;
                return XConvert.ToByte(res);
            }
            if (!pUser.m_setGiftCodes.Add(lisRewards[0].m_strKey))
            {
                res.iResult = 2;
                return XConvert.ToByte(res);
            }
            List<PropInfo> lisGifts = new List<PropInfo>();
            foreach (ServerReward pReward in lisRewards)
            {
                pUser.AddProp(pReward.m_iPropID, pReward.m_iNum);
                PropInfo gift = new PropInfo();
                gift.iPropID = pReward.m_iPropID;
                gift.iRewardNum = pReward.m_iNum;
                lisGifts.Add(gift);
            }
            res.iResult = 0;
            res.iGoodsNum = lisGifts.Count;
            return WebUtil.Pack(res, lisGifts);
        }

        /// <summary>
        /// The daily welfare, once a day: prop_award_type 0 activity coins (prop 5), 1 yuanbao
        /// (prop 1), otherwise prop prop_award_id; prop_award_num of it. Taken already: count 0.
        /// </summary>
        private static byte[] GetPropAward(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<GetPropAwardReqDef>(arrMsg);
            GetPropAwardResDef res = new GetPropAwardResDef();
            res.iResult = 0;
            res.iActivityGoodsTypes = pState.GetSetting("prop_award_type", 0);
            res.iActivityGoodsId = pState.GetSetting("prop_award_id", 0);
            if (pUser.m_iPropAwardDay == WebUtil.Today())
            {
                res.iReceiveNum = 0;
                res.iRemainReceiveTimes = 0;
                return XConvert.ToByte(res);
            }
            pUser.m_iPropAwardDay = WebUtil.Today();
            res.iReceiveNum = pState.GetSetting("prop_award_num", 5);
            res.iRemainReceiveTimes = 0;
            int iPropID = res.iActivityGoodsTypes == 0 ? 5 : (res.iActivityGoodsTypes == 1 ? 1 : res.iActivityGoodsId);
            pUser.AddProp(iPropID, res.iReceiveNum);
            return XConvert.ToByte(res);
        }
    }
}
