// Stand-in for the game server (not a rebuild of it): a fish alive in a table, created by the
// server along one of the client's big-fish tracks.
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
    }
}
