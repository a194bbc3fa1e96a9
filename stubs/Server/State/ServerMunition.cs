// Part of the stand-in for the game's servers (not a rebuild): the state they share, seeded from Data/seed.txt.
using System.Collections.Generic;

namespace Server
{
    /// <summary>
    /// A munition (research) task: up to five props or equipment to hand in, and its reward
    /// (m_iRewardType 1 prop, 2 equipment, 4 yuanbao).
    /// </summary>
    public class ServerMunition
    {
        public int m_iTaskID;
        public List<int> m_lisPropID = new List<int>();
        public List<int> m_lisPropNum = new List<int>();
        public int m_iRewardType;
        public int m_iPropID;
        public int m_iRewardNum;
    }
}
