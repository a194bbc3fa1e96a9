// Part of the stand-in for the game's servers (not a rebuild): the state they share, seeded from Data/seed.txt.
namespace Server
{
    /// <summary>
    /// A room of the room list. m_iEnterType is the client's enter room type (sent as iIfFreeRoom);
    /// the room is open from m_iBeginHour for m_iHours hours on the game server m_iServerID.
    /// </summary>
    public class ServerRoom
    {
        public int m_iRoomID;
        public int m_iEnterType;
        public int m_iMinMoney;
        public int m_iMaxMoney;
        public int m_iServerID;
        public int m_iBeginHour;
        public int m_iHours = 24;
        public bool m_bChecked = true;
    }
}
