// Part of the stand-in for the game's servers (not a rebuild): the state they share, seeded from Data/seed.txt.
using System.Collections.Generic;

namespace Server
{
    /// <summary>
    /// One step of gun strengthening: from a max gun level to the next, for a list of props, with
    /// a success rate (percent); a failure adds luck, and full luck always succeeds.
    /// </summary>
    public class ServerStrengthen
    {
        public int m_iLevel;
        public int m_iNextLevel;
        public List<int> m_lisPropID = new List<int>();
        public List<int> m_lisPropNum = new List<int>();
        public int m_iSuccessRate = 100;
        public int m_iAddLuckPoint;
        public int m_iLuckPoint = 100;
    }
}
