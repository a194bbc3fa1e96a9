// Stand-in for the lobby web server (not a rebuild): the weekly activity — the ranking by
// activity coins (51), sharing (47, 48), the match notice (14) and the rank awards (15, 16, 17).
using System;
using System.Collections.Generic;
using PokerUtil;
using Happy_BuYu.Lobby;

namespace Server.Web
{
    public static class ActivityHandler
    {
        public const int MSG_MATCH_INFO = 14;
        public const int MSG_AWARD_INFO = 15;
        public const int MSG_RECEIVE_VIRTUAL_AWARD = 16;
        public const int MSG_RECEIVE_REAL_AWARD = 17;
        public const int MSG_ACTIVITY_SHARE = 47;
        public const int MSG_SHARE_INFO = 48;
        public const int MSG_ACTIVITY_RANK = 51;

        // the activity coin, the score of the ranking
        private const int ACTIVITY_PROP = 5;

        public static void Register(WebRouter pRouter)
        {
            pRouter.AddLobby(MSG_MATCH_INFO, GetMatchInfo);
            pRouter.AddLobby(MSG_AWARD_INFO, GetAwardInfo);
            pRouter.AddLobby(MSG_RECEIVE_VIRTUAL_AWARD, ReceiveVirtualAward);
            pRouter.AddLobby(MSG_RECEIVE_REAL_AWARD, ReceiveRealAward);
            pRouter.AddLobby(MSG_ACTIVITY_SHARE, ActivityShare);
            pRouter.AddLobby(MSG_SHARE_INFO, GetShareInfo);
            pRouter.AddLobby(MSG_ACTIVITY_RANK, GetActivityRank);
        }

        /// <summary>
        /// Users with activity coins, most first (ties by id).
        /// </summary>
        private static List<ServerUser> Ranking(ServerState pState)
        {
            List<ServerUser> lisRanked = pState.m_lisUsers.FindAll(u => u.GetPropNum(ACTIVITY_PROP) > 0);
            lisRanked.Sort((a, b) =>
            {
                int iCmp = b.GetPropNum(ACTIVITY_PROP).CompareTo(a.GetPropNum(ACTIVITY_PROP));
                return iCmp != 0 ? iCmp : a.m_iUserID.CompareTo(b.m_iUserID);
            });
            return lisRanked;
        }

        // award of a rank within rank_size: rank_award_first points divided by the rank
        private static int RankAward(ServerState pState, int iRank)
        {
            if (iRank < 1 || iRank > pState.GetSetting("rank_size", 10))
            {
                return 0;
            }
            return pState.GetSetting("rank_award_first", 10000) / iRank;
        }

        private static int MilitaryLevel(ServerUser pUser)
        {
            return pUser.m_iMilitaryRankVal / 1000;
        }

        private static DateTime WeekStart()
        {
            DateTime dtToday = DateTime.Now.Date;
            return dtToday.AddDays(-(((int)dtToday.DayOfWeek + 6) % 7));
        }

        // the week's number, the id of its activity and match
        private static int WeekID()
        {
            DateTime dtStart = WeekStart();
            return dtStart.Year * 100 + (dtStart.DayOfYear - 1) / 7 + 1;
        }

        private static byte[] GetActivityRank(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            ActivityRankReqDef req = XConvert.ToObject<ActivityRankReqDef>(arrMsg);
            List<ServerUser> lisRanked = Ranking(pState);
            int iSize = Math.Min(lisRanked.Count, pState.GetSetting("rank_size", 10));
            List<ActivityRankInfoDef> lisInfo = new List<ActivityRankInfoDef>();
            for (int i = 0; i < iSize; i++)
            {
                ActivityRankInfoDef info = new ActivityRankInfoDef();
                info.iRankNum = i + 1;
                info.szNickName = lisRanked[i].m_strNickName;
                info.iRankPoint = lisRanked[i].GetPropNum(ACTIVITY_PROP);
                info.iMilitaryLevel = MilitaryLevel(lisRanked[i]);
                info.iAwardNum = RankAward(pState, i + 1);
                lisInfo.Add(info);
            }
            DateTime dtStart = WeekStart();
            ActivityRankResDef res = new ActivityRankResDef();
            res.iResult = 0;
            res.iShareNum = pUser.m_iShareDay == WebUtil.Today() ? 1 : 0;
            res.iServerTime = WebUtil.Now();
            res.szCyclePeriod = dtStart.ToString("MM.dd") + "-" + dtStart.AddDays(6).ToString("MM.dd");
            if (lisRanked.Count > 0)
            {
                res.szWeekWinnerName = lisRanked[0].m_strNickName;
                res.iWeekWinnerPoint = lisRanked[0].GetPropNum(ACTIVITY_PROP);
                res.iWeekWinnerLevel = MilitaryLevel(lisRanked[0]);
            }
            else
            {
                res.szWeekWinnerName = string.Empty;
            }
            res.iMyScore = pUser.GetPropNum(ACTIVITY_PROP);
            res.iMyRank = lisRanked.IndexOf(pUser) + 1;
            res.iRankSize = lisInfo.Count;
            return WebUtil.Pack(res, lisInfo);
        }

        /// <summary>
        /// Once a day: share_money activity coins. Result 1 when shared today already.
        /// </summary>
        private static byte[] ActivityShare(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<ActivityShareReqDef>(arrMsg);
            ActivityShareResDef res = new ActivityShareResDef();
            if (pUser.m_iShareDay == WebUtil.Today())
            {
                res.iResult = 1;
                return XConvert.ToByte(res);
            }
            pUser.m_iShareDay = WebUtil.Today();
            res.iResult = 0;
            res.iActivityMoney = pState.GetSetting("share_money", 10);
            pUser.AddProp(ACTIVITY_PROP, res.iActivityMoney);
            return XConvert.ToByte(res);
        }

        private static byte[] GetShareInfo(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<GetShareInfoDef>(arrMsg);
            GetShareInfoResDef res = new GetShareInfoResDef();
            res.iResult = 0;
            res.iShareNum = pUser.m_iShareDay == WebUtil.Today() ? 1 : 0;
            return XConvert.ToByte(res);
        }

        /// <summary>
        /// Answer: int result, one MatchNoticeInfo (this week's match), then the user's
        /// InMatchInfo (score = activity coins, rank, 0 unranked).
        /// </summary>
        private static byte[] GetMatchInfo(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<GetMatchInfoReqDef>(arrMsg);
            DateTime dtStart = WeekStart();
            MatchNoticeInfo notice = new MatchNoticeInfo();
            notice.iMatchID = WeekID();
            notice.iBeginTime = WebUtil.ToUnix(dtStart);
            notice.iEndTime = WebUtil.ToUnix(dtStart.AddDays(7));
            InMatchInfo mine = new InMatchInfo();
            mine.iMatchID = notice.iMatchID;
            mine.iScore = pUser.GetPropNum(ACTIVITY_PROP);
            mine.iRank = Ranking(pState).IndexOf(pUser) + 1;
            return WebUtil.Pack(0, 1, notice, mine);
        }

        /// <summary>
        /// Answer: int result, int count, then the user's ReceiveAwardInfo: this week's rank award
        /// in points when the user ranks.
        /// </summary>
        private static byte[] GetAwardInfo(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<GetAwardInfoReqDef>(arrMsg);
            List<ReceiveAwardInfo> lisAwards = new List<ReceiveAwardInfo>();
            int iAward = RankAward(pState, Ranking(pState).IndexOf(pUser) + 1);
            if (iAward > 0)
            {
                ReceiveAwardInfo award = new ReceiveAwardInfo();
                award.iActivityID = WeekID();
                award.iAwardType = 0;
                award.iPropID = 0;
                award.iPropNum = iAward;
                award.iReceived = pUser.m_setRankAwards.Contains(award.iActivityID) ? 1 : 0;
                lisAwards.Add(award);
            }
            return WebUtil.Pack(0, lisAwards.Count, lisAwards);
        }

        /// <summary>
        /// Pays this week's rank award once. Answer: int result (1 no award, 2 taken), points paid.
        /// </summary>
        private static byte[] ReceiveVirtualAward(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            ReceiveVirtualAwardReqDef req = XConvert.ToObject<ReceiveVirtualAwardReqDef>(arrMsg);
            int iAward = RankAward(pState, Ranking(pState).IndexOf(pUser) + 1);
            if (req.iActivityID != WeekID() || iAward <= 0)
            {
                return WebUtil.Pack(1, 0);
            }
            if (!pUser.m_setRankAwards.Add(req.iActivityID))
            {
                return WebUtil.Pack(2, 0);
            }
            pUser.m_iMoney += iAward;
            return WebUtil.Pack(0, iAward);
        }

        /// <summary>
        /// Real goods are never sent by the stand-in: answer int result 1 ("no real award").
        /// </summary>
        private static byte[] ReceiveRealAward(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<ReceiveRealAwardReqDef>(arrMsg);
            return WebUtil.Pack(1);
        }
    }
}
