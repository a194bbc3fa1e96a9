/*
 * Keeps collect groups in a static dictionary keyed by group id, filled one at a time through
 * AddCollectAttri. Lookups by group id return the stored group or one of its fields; a missing id
 * gives null, a new empty list, or -1, depending on the getter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Happy_BuYu.GlobalVO
{
    public class BY_CollectProfiles
    {
        private static Dictionary<int, CollectAttribute> m_dicCollectAttri = new Dictionary<int, CollectAttribute>();
        public static CollectAttribute GetCollectAttri(int iCollectGroupID)
        {
            if (m_dicCollectAttri.ContainsKey(iCollectGroupID))
                return m_dicCollectAttri[iCollectGroupID];
            else
                return null;
        }
        public static int GetCollectGroupNum()
        {
            return m_dicCollectAttri.Count;
        }
        /// <summary>
        /// Returns the stored list itself, so changes made by the caller alter the kept group.
        /// </summary>
        public static List<int> GetPropID(int iCollectGroupID)
        {
            if (m_dicCollectAttri.ContainsKey(iCollectGroupID))
                return m_dicCollectAttri[iCollectGroupID].m_listPropID;
            else
                return new List<int>();
        }
        public static List<int> GetPropNum(int iCollectGroupID)
        {
            if (m_dicCollectAttri.ContainsKey(iCollectGroupID))
                return m_dicCollectAttri[iCollectGroupID].m_listPropNum;
            else
                return new List<int>();
        }
        public static int GetRewardType(int iCollectGroupID)
        {
            if (m_dicCollectAttri.ContainsKey(iCollectGroupID))
                return m_dicCollectAttri[iCollectGroupID].m_iRewardType;
            else
                return -1;
        }
        public static int GetRewardValue(int iCollectGroupID)
        {
            if (m_dicCollectAttri.ContainsKey(iCollectGroupID))
                return m_dicCollectAttri[iCollectGroupID].m_iRewardValue;
            else
                return -1;
        }
        public static void AddCollectAttri(CollectAttribute collectAttri)
        {
            // Dictionary.Add throws if a group with the same id was already added.
            m_dicCollectAttri.Add(collectAttri.m_iCollectGroupID, collectAttri);
        }


        /// <summary>
        /// Orders munitions by how many prop ids they hold, fewest first; equal counts return 1,
        /// never 0. The signature fits Comparison&lt;MunitionAttribute&gt;, as taken by List.Sort.
        /// </summary>
        public static int CompareMunition(MunitionAttribute x, MunitionAttribute y)
        {
            if (x.m_listPropID.Count < y.m_listPropID.Count)
                return -1;
            else
                return 1;
        }

    }

    public class CollectAttribute
    {
        public int m_iCollectGroupID;
        public List<int> m_listPropID = new List<int>();
        public List<int> m_listPropNum = new List<int>();
        public int m_iRewardType;
        public int m_iRewardValue;

    }

    /// <summary>
    /// Has the same prop and reward fields as CollectAttribute, plus a task id, a prop id and
    /// m_iIfReceived.
    /// </summary>
    public class MunitionAttribute
    {
        public int m_iTaskID;
        public int m_iPropID;
        public List<int> m_listPropID = new List<int>();
        public List<int> m_listPropNum = new List<int>();
        public int m_iRewardType;
        public int m_iRewardValue;
       
         public int m_iIfReceived;
    }

}
