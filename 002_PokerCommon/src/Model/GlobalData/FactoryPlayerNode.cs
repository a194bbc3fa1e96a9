using System.Collections.Generic;
using PokerCommon.Model.Msg;

namespace PokerCommon.Model.GlobalData
{
    /// <summary>
    /// One player at the table, as the authentication result and the player notices describe
    /// him, with the props he holds keyed by prop ID. GDUtil.init creates the game's subclass by
    /// type.
    /// </summary>
    public class FactoryPlayerNode
    {
        public int m_iUserID;
        public string m_strNickName = string.Empty;
        public string m_strNickName2 = string.Empty;
        public int m_iVipType;
        public int m_iIconNum;
        public int m_iSeeTableNumExtra;
        public int m_iIfReady;
        public int m_iIfAbandon;
        public int m_iAreaID;
        public string m_strAreaName = string.Empty;
        public int m_iLoginType;
        public int m_iAmount;
        public int m_iMoney;
        public uint m_iPokerMoney;
        public int m_iRoomNum;
        public int m_iTableNum;
        /// <summary>
        /// Server seat (index into FactoryTableItem.m_ArrSPlayers).
        /// </summary>
        public int m_iTableNumExtra;
        public int m_iWinNum;
        public int m_iLostNum;
        public int m_iIntegral;
        public int m_iExpTime;
        public int m_iBuffA0;
        public int m_iBuffA1;
        public int m_iBuffA2;
        public int m_iBuffB0;
        public int m_iBuffB1;
        public int m_iBuffB2;
        public int m_iBankIntegral;
        public int m_iCompeteAmount;
        public int m_iNetSpeed;

        public Dictionary<int, PropInfoDef> m_dicUserProp = new Dictionary<int, PropInfoDef>();

        /// <summary>
        /// Adds to a held prop, or starts holding it. A non-zero used flag or last time replaces the
        /// held one.
        /// </summary>
        public void AddProp(int iPropID, int iPropNum, int iPropUsed, int iLastTime)
        {
            PropInfoDef propInfo = GetPropIDInfo(iPropID);
            if (propInfo == null)
            {
                propInfo = new PropInfoDef();
                propInfo.iPropID = iPropID;
                m_dicUserProp[iPropID] = propInfo;
            }
            propInfo.iPropNum += iPropNum;
            if (iPropUsed != 0)
            {
                propInfo.iPropUsed = iPropUsed;
            }
            if (iLastTime != 0)
            {
                propInfo.iLastTime = iLastTime;
            }
        }

        /// <summary>
        /// Takes up to iPropNum away; the entry stays, at 0 at the least.
        /// </summary>
        public void UseProp(int iPropID, int iPropNum)
        {
            PropInfoDef propInfo = GetPropIDInfo(iPropID);
            if (propInfo == null)
            {
                return;
            }
            propInfo.iPropNum -= iPropNum;
            if (propInfo.iPropNum < 0)
            {
                propInfo.iPropNum = 0;
            }
        }

        public int GetPropNum(int iPropID)
        {
            PropInfoDef propInfo = GetPropIDInfo(iPropID);
            if (propInfo == null)
            {
                return 0;
            }
            return propInfo.iPropNum;
        }

        /// <summary>
        /// Null when the prop was never held.
        /// </summary>
        public PropInfoDef GetPropIDInfo(int iPropID)
        {
            PropInfoDef propInfo;
            if (m_dicUserProp.TryGetValue(iPropID, out propInfo))
            {
                return propInfo;
            }
            return null;
        }
    }
}
