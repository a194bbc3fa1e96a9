/*
 * Supplies loading-screen tips. ParseConfig takes the tip list and the new-player tip pairs from
 * ConfGameData, and GetRandomTips picks one tip at random on each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.GlobalVO
{
    public class BY_LoadTipsProfiles
    {
        private static List<string> m_listTips = new List<string>();
        private static int m_iShowTipsIndex = 0;
        private static string m_strAllTips = string.Empty;
        public static Dictionary<string, string> m_dicNewPlayTips = new Dictionary<string, string>();
       
        public static bool ParseConfig(ConfGameData data)
        {
            // The list is shared with the game data object, not copied, so the Windows-only tip
            // below is added to that same list.
            m_listTips = data.m_listTips;
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                m_listTips.Add("按F10可以快速截图");
            }
            m_iShowTipsIndex = 0;
            m_dicNewPlayTips.Clear();
            // Keys and texts are paired by index, so the text list must be at least as long as the
            // key list or indexing throws; a repeated key makes Add throw.
            for (int i = 0; i < data.m_lisNewPlayKey.Count; i++ )
            {
                m_dicNewPlayTips.Add(data.m_lisNewPlayKey[i], data.m_lisNewPlayTips[i]);
            }
            return true;
        }

        public static string GetLoadTipsAllText()
        {
            return m_strAllTips;
        }
        public static string GetRandomTips()
        {
            string szTips = string.Empty;
            if (m_listTips.Count <1)
            {
                return szTips;
            }
            if (m_listTips.Count > 0)
            {
                // Unity's integer Random.Range leaves out the upper bound, so a list of 3 tips
                // gives index 0, 1 or 2.
                m_iShowTipsIndex = UnityEngine.Random.Range(0, m_listTips.Count);
            }
            if (m_iShowTipsIndex >= 0 && m_iShowTipsIndex < m_listTips.Count)
            {
                szTips = m_listTips[m_iShowTipsIndex];
            }
            return szTips;
        }
    }
}
