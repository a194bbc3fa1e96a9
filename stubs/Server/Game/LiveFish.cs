// Stand-in for the game server (not a rebuild of it): a fish alive in a table, created by the
// server along one of the client's big-fish tracks, or a group of fish released by one of the
// client's scripts (fish type 100; its fish are the script's, sub ids 1, 2, ...).
using System.Collections.Generic;

namespace Server.Game
{
    public class LiveFish
    {
        public uint m_iMainID;
        public int m_iFishType;
        public int m_iTrackID;
        public int m_iCreateFrame;
        // last toll gate frame the fish swims (the end of its track); int.MaxValue while it cycles
        public int m_iEndFrame;
        public bool m_bCycle;
        public bool m_bBoss;
        // a group: its script, the type of each sub fish (sub id - 1) and the bits of those alive
        public int m_iScriptID;
        public List<int> m_lisSubTypes;
        public uint m_iSubLiveFlag;

        public bool IsGroup()
        {
            return m_lisSubTypes != null;
        }

        /// <summary>
        /// The type of the fish with that sub id while it lives (the fish itself: sub id 0), else -1.
        /// </summary>
        public int GetFishType(int iSubID)
        {
            if (!IsGroup())
            {
                return m_iFishType;
            }
            if (iSubID < 1 || iSubID > m_lisSubTypes.Count || (m_iSubLiveFlag & (1u << (iSubID - 1))) == 0)
            {
                return -1;
            }
            return m_lisSubTypes[iSubID - 1];
        }
    }
}
