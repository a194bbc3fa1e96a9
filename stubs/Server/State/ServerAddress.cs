// Part of the stand-in for the game's servers (not a rebuild): the state they share, seeded from Data/seed.txt.
namespace Server
{
    /// <summary>
    /// A game server of the server list: where the web stand-in sends the client to play.
    /// </summary>
    public class ServerAddress
    {
        public int m_iServerID;
        public string m_strIp = "127.0.0.1";
        public int m_iTcpPort;
        public int m_iUdpPort;
    }
}
