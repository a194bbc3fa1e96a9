// Stand-in for the lobby web server (not a rebuild): authentication (1) and the balance query (18).
using System;
using System.Collections.Generic;
using PokerUtil;
using Happy_BuYu.Lobby;

namespace Server.Web
{
    public static class AuthenHandler
    {
        public const int MSG_AUTHEN = 1;
        public const int MSG_GET_POKER_POINT = 18;

        // UserAuthenResDef.iResult: 1 bad user or token, 99 client version older than the setting min_version
        private const int AUTHEN_BAD_TOKEN = 1;
        private const int AUTHEN_OLD_VERSION = 99;

        public static void Register(WebRouter pRouter)
        {
            pRouter.AddLobby(MSG_AUTHEN, Authen);
            pRouter.AddLobby(MSG_GET_POKER_POINT, GetPokerPoint);
        }

        private static byte[] Authen(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            UserAuthenReqDef req = XConvert.ToObject<UserAuthenReqDef>(arrMsg);
            UserAuthenResDef res = new UserAuthenResDef();
            if (pUser == null)
            {
                res.iResult = AUTHEN_BAD_TOKEN;
                return XConvert.ToByte(res);
            }
            string strMinVersion = pState.GetSetting("min_version", string.Empty);
            if (strMinVersion.Length > 0 && CompareVersion(WebUtil.Text(req.szVersion), strMinVersion) < 0)
            {
                res.iResult = AUTHEN_OLD_VERSION;
                return XConvert.ToByte(res);
            }

            res.iResult = 0;
            res.iPokerMoney = pUser.m_iPokerMoney;
            res.iHappyPoint = pUser.m_iMoney;
            res.iTicket = pUser.m_iTicket;
            res.iBuYuLevel = pUser.m_iLevel;
            res.iBuYuExperience = pUser.m_iExp;
            res.iVipType = pUser.m_iVip;
            // a nonzero server id tells the client that the user still sits in that server's room
            res.iCenterServerID = SeatedServerID(pUser.m_iUserID);
            res.iSubServerID = res.iCenterServerID;
            res.iMilitaryRankVal = pUser.m_iMilitaryRankVal;
            res.iChargeCount = pUser.m_iChargeCount;
            res.iIntegralNum = pUser.GetPropNum(1);
            res.iPurpleStarMedal = pUser.m_iPurpleStarMedal;
            res.iLuckVal = pUser.m_iLuckVal;
            res.iReceiveMRAward = pUser.m_iReceiveMRAward;
            res.iLastCommentVersion = pUser.m_iLastCommentVersion;
            res.iNewPlayer = pUser.m_iNewPlayer;
            res.iBuyPointDouble = new int[8];
            if (pState.GetSetting("double_first_exchange", 0) == 0)
            {
                res.iBuyPointDouble[0] = -1;
            }
            else
            {
                for (int i = 0; i < pUser.m_lisBuyPointDouble.Count && i < 8; i++)
                {
                    res.iBuyPointDouble[i] = pUser.m_lisBuyPointDouble[i];
                }
            }
            res.iMaxHP = pUser.m_iMaxHP;
            res.iGunLev = pUser.m_iGunLev;
            res.iUserGender = pUser.m_iGender;
            res.iUserIcon = pUser.m_iIcon;
            res.iIconInvalidTime = pUser.m_iIconInvalidTime;
            res.szNoticeTime = pState.m_lisNotices.Count > 0 ? pState.m_lisNotices[pState.m_lisNotices.Count - 1].m_strTime : string.Empty;
            res.iBlood = pUser.m_iBlood;
            res.iRecoverSpeed = pState.GetSetting("recover_speed", 60);
            res.iRecoverCost = pState.GetSetting("recover_cost", 1000);
            res.iCollectEndTime = WebUtil.Now() + WebUtil.SecondsToMidnight();
            res.iServerTime = WebUtil.Now();
            res.szNickName = pUser.m_strNickName;
            res.szUserName = pUser.m_strName;
            res.iNextMonthLeftTime = WebUtil.SecondsToMonthEnd();
            bool bThisMonth = pUser.m_strSignMonth == WebUtil.Month();
            res.iSignDay = bThisMonth ? pUser.m_iSignDay : 0;
            res.iSignLeftTime = DailySignHandler.SignedToday(pUser) ? WebUtil.SecondsToMidnight() : 0;
            res.szMonth = WebUtil.Month();

            // a new player is new at the first authentication only
            pUser.m_iNewPlayer = 0;
            return XConvert.ToByte(res);
        }

        private static byte[] GetPokerPoint(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<GetPokerPointReqDef>(arrMsg);
            GetPokerPointResDef res = new GetPokerPointResDef();
            res.iResult = 0;
            res.iHappyPoint = pUser.m_iMoney;
            res.iPokerMoney = pUser.m_iPokerMoney;
            res.iIntegral = pUser.GetPropNum(1);
            return XConvert.ToByte(res);
        }

        // "V3.2" against "V3.0": compares the numbers after the letters, part by part
        private static int CompareVersion(string strA, string strB)
        {
            string[] arrA = strA.TrimStart('V', 'v').Split('.');
            string[] arrB = strB.TrimStart('V', 'v').Split('.');
            for (int i = 0; i < Math.Max(arrA.Length, arrB.Length); i++)
            {
                int a = 0, b = 0;
                if (i < arrA.Length)
                {
                    int.TryParse(arrA[i], out a);
                }
                if (i < arrB.Length)
                {
                    int.TryParse(arrB[i], out b);
                }
                if (a != b)
                {
                    return a.CompareTo(b);
                }
            }
            return 0;
        }

        private static int SeatedServerID(int iUserID)
        {
            foreach (Server.Game.GameHost host in Server.Game.GameServer.GetHosts())
            {
                lock (host.m_objLock)
                {
                    if (host.m_dicPlayers.ContainsKey(iUserID))
                    {
                        return host.m_iServerID;
                    }
                }
            }
            return 0;
        }
    }
}
