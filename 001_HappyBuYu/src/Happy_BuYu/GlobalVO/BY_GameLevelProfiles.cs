/*
 * Stores the experience needed to leave each player level; list entry i becomes level i + 1.
 */
using System.Collections.Generic;

namespace Happy_BuYu.GlobalVO
{
    public class BY_GameLevelProfiles
    {
        private static Dictionary<int, int> m_dicGameLevel = new Dictionary<int, int>();
        public static bool ParseConfig(ConfGameData data)
        {
            m_dicGameLevel.Clear();
            for (int i = 0; i < data.m_lisPlayerLevelConf.Count; i++)
            {
                // Example: entries 100 and 250 give level 1 → 100 and level 2 → 250.
                m_dicGameLevel.Add(i+1, data.m_lisPlayerLevelConf[i]);
            }
            return true;
        }

        public static int GetMaxGameLevel()
        {
            // With those two entries the maximum is 3. Level 3 has no entry, so GetUpExperience
            // returns -1 for it.
            return m_dicGameLevel.Count + 1;
        }
        public static int GetUpExperience(int iLevel)
        {
            if (m_dicGameLevel.ContainsKey(iLevel))
                return m_dicGameLevel[iLevel];
            else
                return -1;
        }
    }
}
