// Part of the stand-in for the game's servers (not a rebuild): the state they share, seeded from Data/seed.txt.
using System.Collections.Generic;

namespace Server
{
    /// <summary>
    /// A user account and everything the servers keep of it. Points are m_iMoney (prop 0),
    /// yuanbao are prop 1, activity coins prop 5. Guarded by ServerState.m_objSync.
    /// </summary>
    public class ServerUser
    {
        public int m_iUserID;
        public string m_strName = string.Empty;
        public string m_strPassword = string.Empty;
        public string m_strToken = string.Empty;
        public string m_strNickName = string.Empty;

        public int m_iMoney;
        public int m_iPokerMoney;
        public int m_iTicket;
        public int m_iLevel = 1;
        public int m_iExp;
        public int m_iVip;
        public int m_iMilitaryRankVal;
        public int m_iPurpleStarMedal;
        public int m_iLuckVal;
        public int m_iChargeCount;
        public int m_iReceiveMRAward;
        public int m_iLastCommentVersion;
        public int m_iNewPlayer;
        public int m_iMaxHP = 100;
        public int m_iBlood = 100;
        public int m_iGunLev = 1;
        public int m_iGender;
        public int m_iIcon;
        public int m_iIconInvalidTime;

        public Dictionary<int, ServerProp> m_dicProps = new Dictionary<int, ServerProp>();
        public List<ServerEquip> m_lisEquips = new List<ServerEquip>();
        public Dictionary<int, ServerRights> m_dicRights = new Dictionary<int, ServerRights>();

        // daily sign-in: month "yyyy-MM", days signed in it, unix time of the last sign-in
        public string m_strSignMonth = string.Empty;
        public int m_iSignDay;
        public int m_iLastSignTime;

        // poker money tiers already exchanged at double points
        public List<int> m_lisBuyPointDouble = new List<int>();
        public HashSet<int> m_setLevelGifts = new HashSet<int>();
        public HashSet<int> m_setMunitions = new HashSet<int>();
        public HashSet<int> m_setRankAwards = new HashSet<int>();
        public HashSet<string> m_setGiftCodes = new HashSet<string>();
        // strengthening tries at each max gun level
        public Dictionary<int, int> m_dicStrengthenTries = new Dictionary<int, int>();
        public Dictionary<int, int> m_dicBoxOpens = new Dictionary<int, int>();
        // last day (yyyyMMdd) of the once-a-day grants
        public int m_iShareDay;
        public int m_iPropAwardDay;
        public int m_iZanZhiDay;
        public int m_iLoginLogCount;
        // the game's lottery (game server stand-in, LotteryRule): money put aside from big catches,
        // and the day (yyyyMMdd) and number of today's draws
        public int m_iLotteryMoney;
        public int m_iLotteryDay;
        public int m_iLotteryDraws;
        // newbie tasks done (game server stand-in, MissionRule)
        public int m_iNewbieTasks;
        // the activity matches (game server stand-in, ActivityRule): the day (yyyyMMdd) and the
        // day's best final score
        public int m_iActivityDay;
        public int m_iActivityBest;

        public int GetPropNum(int iPropID)
        {
            if (iPropID == 0)
            {
                return m_iMoney;
            }
            ServerProp pProp;
            return m_dicProps.TryGetValue(iPropID, out pProp) ? pProp.m_iNum : 0;
        }

        /// <summary>
        /// Adds (or with a negative count takes) props; prop 0 is points. A later expiry replaces
        /// the held one. A prop whose count reaches zero is dropped.
        /// </summary>
        public void AddProp(int iPropID, int iNum, int iLastTime = 0)
        {
            if (iPropID == 0)
            {
                m_iMoney += iNum;
                return;
            }
            ServerProp pProp;
            if (!m_dicProps.TryGetValue(iPropID, out pProp))
            {
                pProp = new ServerProp();
                pProp.m_iPropID = iPropID;
                m_dicProps.Add(iPropID, pProp);
            }
            pProp.m_iNum += iNum;
            if (iLastTime > pProp.m_iLastTime)
            {
                pProp.m_iLastTime = iLastTime;
            }
            if (pProp.m_iNum <= 0 && pProp.m_iLastTime == 0)
            {
                m_dicProps.Remove(iPropID);
            }
        }

        public bool UseProp(int iPropID, int iNum)
        {
            if (iNum < 0 || GetPropNum(iPropID) < iNum)
            {
                return false;
            }
            AddProp(iPropID, -iNum);
            return true;
        }

        public ServerEquip FindEquip(int iUUID)
        {
            return m_lisEquips.Find(e => e.m_iUUID == iUUID);
        }

        public ServerEquip FindEquipByID(int iEquipmentID)
        {
            return m_lisEquips.Find(e => e.m_iEquipmentID == iEquipmentID);
        }
    }
}
