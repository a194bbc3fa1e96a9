// Part of the stand-in for the game's servers (not a rebuild): the state they share, seeded from Data/seed.txt.
namespace Server
{
    /// <summary>
    /// A prop a user holds: count, used flag and expiry (unix seconds, 0 none).
    /// </summary>
    public class ServerProp
    {
        public int m_iPropID;
        public int m_iNum;
        public int m_iUsed;
        public int m_iLastTime;
    }
}
