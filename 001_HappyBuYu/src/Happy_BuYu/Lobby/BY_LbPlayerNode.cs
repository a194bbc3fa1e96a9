using System.Collections.Generic;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// The lobby's copy of the user: money, levels, props by id and equipment by uuid. Prop id 0
    /// stands for the points (Money), as in the gift and award lists. Every prop or equipment
    /// change raises m_bPropUpdated or m_bEquipUpdated, which the knapsack clears after a redraw.
    /// </summary>
    public class BY_LbPlayerNode
    {
        private int m_iMoney;

        public int m_iPokerMoney;
        public int m_iTicket;
        public int m_iUserVipType;
        public int m_iBuYuLevel;
        public int m_iBuYuExperience;
        public int m_iMilitaryRankVal;
        public int m_iOldMilitaryRankVal;
        public int m_iPurpleStarMedal;
        public int m_iLuckVal;
        public int m_iReceiveMRAward;
        public int m_iLastCommentVersion;
        public int m_iCenterServerID;
        public int m_iSubServerID;
        public int m_iBlood;
        public int m_iMaxBlood;
        public int m_iMaxGunLev;
        // why the point totals were asked (DefCommon.INFULL_*), 0 none
        public int m_iInfullWay;

        public bool m_bTodayFirstLogin;
        public bool m_bUpgrade;
        public bool m_bMilitaryRankUpgrade;
        public bool m_bStrengthenSuccess;
        public bool m_bPropReceived;
        public bool m_bPropUpdated;
        public bool m_bEquipUpdated;

        public Dictionary<int, UserProp> m_dicUserProp = new Dictionary<int, UserProp>();
        public Dictionary<uint, EquipmentInfoDef> m_dicEquipment = new Dictionary<uint, EquipmentInfoDef>();
        // equipment from a bought gift bag: equipment id to uuid
        public Dictionary<int, uint> m_dicEquipByUuid = new Dictionary<int, uint>();

        /// <summary>
        /// Points
        /// </summary>
        public int Money
        {
            get { return m_iMoney; }
            set { m_iMoney = value; }
        }

        /// <summary>
        /// The comment award can be taken once per client version.
        /// </summary>
        public bool m_bCanComment
        {
            get { return m_iLastCommentVersion < BY_CenterServerManage.GetSubVersion(); }
        }

        public void Reset()
        {
            m_iMoney = 0;
            m_iPokerMoney = 0;
            m_iTicket = 0;
            m_iUserVipType = 0;
            m_iBuYuLevel = 0;
            m_iBuYuExperience = 0;
            m_iMilitaryRankVal = 0;
            m_iOldMilitaryRankVal = 0;
            m_iPurpleStarMedal = 0;
            m_iLuckVal = 0;
            m_iReceiveMRAward = 0;
            m_iLastCommentVersion = 0;
            m_iCenterServerID = 0;
            m_iSubServerID = 0;
            m_iBlood = 0;
            m_iMaxBlood = 0;
            m_iMaxGunLev = 0;
            m_iInfullWay = 0;
            m_bTodayFirstLogin = false;
            m_bUpgrade = false;
            m_bMilitaryRankUpgrade = false;
            m_bStrengthenSuccess = false;
            m_bPropReceived = false;
            m_dicEquipByUuid.Clear();
            ClearUserProp();
            ClearEquipmentInfo();
        }

        #region 道具
        public void AddProp(int iPropID, int iPropNum)
        {
            AddProp(iPropID, iPropNum, 0, 0, false);
        }

        public void AddProp(int iPropID, int iPropNum, int iPropUsed, int iLastTime)
        {
            AddProp(iPropID, iPropNum, iPropUsed, iLastTime, false);
        }

        /// <summary>
        /// Adds to the count. The used flag and expiry are taken when bResetTime is set (a record
        /// from the server) or when the new expiry is later than the held one.
        /// </summary>
        public void AddProp(int iPropID, int iPropNum, int iPropUsed, int iLastTime, bool bResetTime)
        {
            if (iPropID == BY_PropManage.g_iJalberoPoint)
            {
                Money += iPropNum;
                return;
            }

            UserProp pProp;
            if (m_dicUserProp.TryGetValue(iPropID, out pProp))
            {
                pProp.iPropNum += iPropNum;
                if (bResetTime || iLastTime > pProp.iLastTime)
                {
                    pProp.iPropUsed = iPropUsed;
                    pProp.iLastTime = iLastTime;
                }
            }
            else
            {
                m_dicUserProp.Add(iPropID, new UserProp(iPropID, iPropNum, iPropUsed, iLastTime));
            }
            m_bPropUpdated = true;
        }

        /// <summary>
        /// Takes iPropNum away; a prop that reaches zero leaves the list.
        /// </summary>
        public void UseProp(int iPropID, int iPropNum)
        {
            if (iPropID == BY_PropManage.g_iJalberoPoint)
            {
                Money -= iPropNum;
                return;
            }

            UserProp pProp;
            if (!m_dicUserProp.TryGetValue(iPropID, out pProp))
            {
                return;
            }
            pProp.iPropNum -= iPropNum;
            if (pProp.iPropNum <= 0)
            {
                m_dicUserProp.Remove(iPropID);
            }
            m_bPropUpdated = true;
        }

        public int GetPropNum(int iPropID)
        {
            if (iPropID == BY_PropManage.g_iJalberoPoint)
            {
                return Money;
            }

            UserProp pProp;
            if (m_dicUserProp.TryGetValue(iPropID, out pProp))
            {
                return pProp.iPropNum;
            }
            return 0;
        }

        public void ResetPropNum(int iPropID, int iPropNum)
        {
            UserProp pProp;
            if (m_dicUserProp.TryGetValue(iPropID, out pProp))
            {
                pProp.iPropNum = iPropNum;
            }
            else
            {
                m_dicUserProp.Add(iPropID, new UserProp(iPropID, iPropNum, 0, 0));
            }
            m_bPropUpdated = true;
        }

        /// <summary>
        /// Expiry of a timed prop in server seconds, 0 when the prop has none or is not held.
        /// </summary>
        public int GetPropLastTime(int iPropID)
        {
            UserProp pProp;
            if (m_dicUserProp.TryGetValue(iPropID, out pProp))
            {
                return pProp.iLastTime;
            }
            return 0;
        }

        /// <summary>
        /// Sets the expiry of a timed prop (a gun skin or month card in use), adding it in use
        /// when not held yet.
        /// </summary>
        public void UpdatePropLastTIme(int iPropID, int iLastTime)
        {
            UserProp pProp;
            if (m_dicUserProp.TryGetValue(iPropID, out pProp))
            {
                pProp.iLastTime = iLastTime;
            }
            else
            {
                m_dicUserProp.Add(iPropID, new UserProp(iPropID, 1, 1, iLastTime));
            }
            m_bPropUpdated = true;
        }

        public void ClearUserProp()
        {
            m_dicUserProp.Clear();
            m_bPropUpdated = true;
        }

        /// <summary>
        /// Drops the strengthen materials (361-369 and the bullions 550-552), which the game
        /// hands back in full.
        /// </summary>
        public void ClearMaterial()
        {
            List<int> lisMaterial = new List<int>();
            foreach (int iPropID in m_dicUserProp.Keys)
            {
                if ((iPropID >= 361 && iPropID <= 369) || (iPropID >= 550 && iPropID <= 552))
                {
                    lisMaterial.Add(iPropID);
                }
            }
            for (int i = 0; i < lisMaterial.Count; i++)
            {
                m_dicUserProp.Remove(lisMaterial[i]);
            }
            m_bPropUpdated = true;
        }
        #endregion

        #region 装备
        public void AddEquipmentInfo(uint uiUUID, int iEquipmentID)
        {
            AddEquipmentInfo(uiUUID, iEquipmentID, 0, 0);
        }

        public void AddEquipmentInfo(uint uiUUID, int iEquipmentID, int iLevel, int iExp)
        {
            EquipmentInfoDef pInfo = new EquipmentInfoDef();
            pInfo.iUUID = (int)uiUUID;
            pInfo.iEquipmentID = iEquipmentID;
            pInfo.iLevel = iLevel;
            pInfo.iExp = iExp;
            m_dicEquipment[uiUUID] = pInfo;
            m_bEquipUpdated = true;
        }

        public void DeleteEquipment(uint uiUUID)
        {
            if (m_dicEquipment.Remove(uiUUID))
            {
                m_bEquipUpdated = true;
            }
        }

        public void ClearEquipmentInfo()
        {
            m_dicEquipment.Clear();
            m_bEquipUpdated = true;
        }

        public int GetEquipmentNum(int iEquipmentID)
        {
            int iNum = 0;
            foreach (EquipmentInfoDef pInfo in m_dicEquipment.Values)
            {
                if (pInfo.iEquipmentID == iEquipmentID)
                {
                    iNum++;
                }
            }
            return iNum;
        }

        /// <summary>
        /// A uuid above every held one, for equipment granted before the server lists it.
        /// </summary>
        public int GetNoUseUUID()
        {
            uint uiMax = 0;
            foreach (uint uiUUID in m_dicEquipment.Keys)
            {
                if (uiUUID > uiMax)
                {
                    uiMax = uiUUID;
                }
            }
            return (int)(uiMax + 1);
        }

        /// <summary>
        /// False when a higher equipment of the same kind is already held, so researching this
        /// one is pointless.
        /// </summary>
        public bool CheckEquipmentResearch(int iEquipmentID)
        {
            BY_EquipmentProfiles.EQUIPMENT_TYPE eType = BY_EquipmentProfiles.GetEquipmentType(iEquipmentID);
            foreach (EquipmentInfoDef pInfo in m_dicEquipment.Values)
            {
                if (pInfo.iEquipmentID > iEquipmentID && BY_EquipmentProfiles.GetEquipmentType(pInfo.iEquipmentID) == eType)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Max blood is the initial blood plus the bonuses of every military rank reached.
        /// </summary>
        public void SetMaxBlood()
        {
            m_iMaxBlood = BY_GunProfiles.iInitBlood + BY_MilitaryRankProfiles.GetAddBlood(m_iMilitaryRankVal);
        }
    }
}
