// Part of the stand-in for the game's servers (not a rebuild): the state they share, seeded from Data/seed.txt.
namespace Server
{
    /// <summary>
    /// A user's rights of a bought gift bag (month card): the window and the last daily claim.
    /// </summary>
    public class ServerRights
    {
        public int m_iGiftID;
        public int m_iStartTime;
        public int m_iEndTime;
        public int m_iLastReceiveTime;
    }
}
