/*
 * Holds settings for each fish type. FishAttribute carries gold value, name, death sound id,
 * layer, speech lines with their int lists, and shot, net and skill-sound id lists.
 * BY_FishProfiles rebuilds a dictionary keyed by fish type from ConfGameData and answers lookups,
 * with a fallback value for unknown types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Happy_BuYu.GlobalVO
{
    /// <summary>
    /// One entry of ConfGameData.m_lisFishConfData, stored by ParseConf under m_FishType.
    /// </summary>
    [Serializable]
    public class FishAttribute
    {
        public int m_FishType;
        public int m_iGoldNum;
        public string m_iFishName;
        public int m_iMusicDead;
        public int m_iLayer; // 层级
        //和鱼对话相关的字段
        public List<int> m_rateNoHitSpeak = new List<int>();
        public List<string> m_NotHitSpeakInfo = new List<string>();//没有被击中的对话

        public List<int> m_rateHitSpeak = new List<int>();
        public List<string> m_hitSpeakInfo = new List<string>();//被击中的对话

        public List<int> m_rateDeadSpeak = new List<int>();
        public List<string> m_deadSpeakInfo = new List<string>();//死时对话

        public List<int> m_rateNormalSpeak = new List<int>();
        public List<string> m_normalSpeakInfo = new List<string>();//普通不在被击中的情况下的对话

        public List<int> m_listShot = new List<int>();
        public List<int> m_listNet = new List<int>();
        public List<int> m_listMusicSkill = new List<int>();
    }

    public class BY_FishProfiles
    {
        private static Dictionary<int, FishAttribute> m_dicFishAttri = new Dictionary<int, FishAttribute>();
        public static bool ParseConf(ConfGameData data)
        {
            // Cleared first so a reload replaces every type; Add throws if two entries share
            // m_FishType.
            m_dicFishAttri.Clear();
            foreach (FishAttribute fishAtt in data.m_lisFishConfData)
            {
                m_dicFishAttri.Add(fishAtt.m_FishType, fishAtt);
            }
            return true;
        }
        public static FishAttribute GetFishAttri(int iFishType)
        {
            if (m_dicFishAttri.ContainsKey(iFishType))
                return m_dicFishAttri[iFishType];
            else
                return null;
        }

        /// <summary>
        /// Unknown types give 0 gold here; the other getters give an empty name, -1 for the death
        /// sound, and a new empty list for the list getters.
        /// </summary>
        public static int GetFishGoldNum(int iFishType)
        {
            if (m_dicFishAttri.ContainsKey(iFishType))
                return m_dicFishAttri[iFishType].m_iGoldNum;
            else
                return 0;
        }

        public static string GetFishName(int iFishType)
        {
            if (m_dicFishAttri.ContainsKey(iFishType))
                return m_dicFishAttri[iFishType].m_iFishName;
            else
                return string.Empty;
        }

        public static string GetFishProUseAllText()
        {
            string szAll = string.Empty;
            // Joins all names with no separator, in dictionary enumeration order: names A and B
            // give AB, and an empty table gives an empty string.
            foreach (var val in m_dicFishAttri)
            {
                szAll += val.Value.m_iFishName;
            }
            return szAll;
        }

        /// <summary>
        /// Returns the stored list, so edits by the caller change the profile for every later
        /// lookup.
        /// </summary>
        public static List<int> GetFishShot(int iFishType)
        {
            if (m_dicFishAttri.ContainsKey(iFishType))
                return m_dicFishAttri[iFishType].m_listShot;
            else
                return new List<int>();
        }

        public static List<int> GetFishNet(int iFishType)
        {
            if (m_dicFishAttri.ContainsKey(iFishType))
                return m_dicFishAttri[iFishType].m_listNet;
            else
                return new List<int>();
        }

        public static int GetFishMusicDead(int iFishType)
        {
            if (m_dicFishAttri.ContainsKey(iFishType))
                return m_dicFishAttri[iFishType].m_iMusicDead;
            else
                return -1;
        }

        public static List<int> GetFishMusicSkill(int iFishType)
        {
            if (m_dicFishAttri.ContainsKey(iFishType))
                return m_dicFishAttri[iFishType].m_listMusicSkill;
            else
                return new List<int>();
        }
    }
}
