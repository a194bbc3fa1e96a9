// Stand-in for the game server (not a rebuild of it): starts one GameHost for every game server of
// the shared state's server list (its room: the first ServerRoom on that server), each on its own
// ports on 127.0.0.1. Returns at once; the hosts run on their own threads.
using System;
using System.Collections.Generic;

namespace Server.Game
{
    public static class GameServer
    {
        // ports of consecutive servers when the list gives none: main, bullet (+1), fish (+2)
        public const int PORT_STEP = 10;

        private static List<GameHost> s_lisHosts = new List<GameHost>();

        public static List<GameHost> GetHosts()
        {
            return s_lisHosts;
        }

        /// <summary>
        /// tcpPort / udpPort: main and bullet ports of the first server (and of the only one when
        /// the list is empty); a server of the list with ports of its own keeps them.
        /// </summary>
        public static void Start(ServerState state, int tcpPort, int udpPort)
        {
            ClientData.Load();
            List<int[]> lisPlan = new List<int[]>();
            List<ServerRoom> lisRooms = new List<ServerRoom>();
            lock (state.m_objSync)
            {
                for (int k = 0; k < state.m_lisServers.Count; k++)
                {
                    ServerAddress server = state.m_lisServers[k];
                    int iMain = server.m_iTcpPort > 0 ? server.m_iTcpPort : tcpPort + PORT_STEP * k;
                    int iBullet = server.m_iUdpPort > 0 ? server.m_iUdpPort : iMain + 1;
                    if (k == 0 && server.m_iTcpPort <= 0)
                    {
                        iBullet = udpPort;
                    }
                    bool bTaken = false;
                    for (int j = 0; j < lisPlan.Count; j++)
                    {
                        if (lisPlan[j][1] == iMain)
                        {
                            bTaken = true;
                        }
                    }
                    if (bTaken)
                    {
                        Console.WriteLine("game: server " + server.m_iServerID + " shares port " + iMain + " with an earlier server; that one serves it");
                        continue;
                    }
                    lisPlan.Add(new int[] { server.m_iServerID, iMain, iBullet });
                    lisRooms.Add(state.m_lisRooms.Find(r => r.m_iServerID == server.m_iServerID));
                }
                if (lisPlan.Count == 0)
                {
                    lisPlan.Add(new int[] { 0, tcpPort, udpPort });
                    lisRooms.Add(state.m_lisRooms.Count > 0 ? state.m_lisRooms[0] : null);
                }
            }
            for (int i = 0; i < lisPlan.Count; i++)
            {
                GameHost host = new GameHost(state, lisPlan[i][0], lisRooms[i], lisPlan[i][1], lisPlan[i][2]);
                host.Start();
                s_lisHosts.Add(host);
            }
        }
    }
}
