// Part of the stand-in for the game's servers (not a rebuild): the state they share, seeded from Data/seed.txt.
namespace Server
{
    /// <summary>
    /// One seeded reward line: what a key (a sign-in day, a level, a box, a gift code, a gift bag)
    /// gives. m_iType is the kind as the answer names it; m_iPropID 0 means points.
    /// </summary>
    public class ServerReward
    {
        public string m_strKey;
        public int m_iType;
        public int m_iPropID;
        public int m_iNum;
        public int m_iTime;
    }
}
