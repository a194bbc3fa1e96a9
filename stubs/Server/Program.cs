// Stand-in for the game's servers (not a rebuild of them): the lobby web and sign-in server
// (Web/) and the game server (Game/), on 127.0.0.1 only, with a small state seeded from a file.
using System;
using System.IO;
using System.Threading;

namespace Server
{
    public class Program
    {
        public const int DEFAULT_WEB_PORT = 8600;
        public const int DEFAULT_TCP_PORT = 8700;
        public const int DEFAULT_UDP_PORT = 8701;

        public static int Main(string[] args)
        {
            int iWebPort = DEFAULT_WEB_PORT;
            int iTcpPort = DEFAULT_TCP_PORT;
            int iUdpPort = DEFAULT_UDP_PORT;
            string strSeed = Path.Combine(AppContext.BaseDirectory, "Data", "seed.txt");
            string strData = null;
            bool bExitOnStdinClose = false;

            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--web":
                        iWebPort = int.Parse(args[++i]);
                        break;
                    case "--tcp":
                        iTcpPort = int.Parse(args[++i]);
                        break;
                    case "--udp":
                        iUdpPort = int.Parse(args[++i]);
                        break;
                    case "--seed":
                        strSeed = args[++i];
                        break;
                    case "--data":
                        strData = args[++i];
                        break;
                    case "--exit-on-stdin-close":
                        bExitOnStdinClose = true;
                        break;
                    default:
                        Console.Error.WriteLine("usage: Server [--web port] [--tcp port] [--udp port] [--seed file] [--data folder] [--exit-on-stdin-close]");
                        return 2;
                }
            }

            // the game server stand-in reads the client's own data (rooms, fish tracks) through the engine stand-in
            UnityEngine.Application.dataPath = Path.GetFullPath(strData ?? FindClientData()).Replace('\\', '/');

            ServerState pState = SeedReader.Load(strSeed);
            pState.m_iGameTcpPort = iTcpPort;
            pState.m_iGameUdpPort = iUdpPort;
            // each game server serves one room, so each has its own ports: server k (in seed order)
            // tcp + 10k, its bullet port one above (the fish port, two above, the client computes)
            for (int k = 0; k < pState.m_lisServers.Count; k++)
            {
                pState.m_lisServers[k].m_iTcpPort = iTcpPort + 10 * k;
                pState.m_lisServers[k].m_iUdpPort = iUdpPort + 10 * k;
            }
            Console.WriteLine("seed " + strSeed + ": " + pState.m_lisUsers.Count + " users, " + pState.m_lisGoods.Count + " goods, "
                + pState.m_lisRooms.Count + " rooms");

            Game.GameServer.Start(pState, iTcpPort, iUdpPort);
            Web.WebServer pWeb = new Web.WebServer(pState);
            pWeb.Start(iWebPort);
            Console.WriteLine("web server on http://127.0.0.1:" + iWebPort + "/, game servers on 127.0.0.1 from tcp " + iTcpPort + " udp " + iUdpPort
                + ", client data " + UnityEngine.Application.dataPath);

            if (bExitOnStdinClose)
            {
                // Runs until standard input reaches its end (the parent closed it).
                while (Console.In.ReadLine() != null)
                {
                }
                Console.WriteLine("standard input closed, stopping");
                return 0;
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>
        /// The Player's data folder, 001_HappyBuYu/Data of the repository, found upwards from the
        /// working folder or from the program's folder.
        /// </summary>
        private static string FindClientData()
        {
            foreach (string strStart in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo pDir = new DirectoryInfo(strStart); pDir != null; pDir = pDir.Parent)
                {
                    string strData = Path.Combine(pDir.FullName, "001_HappyBuYu", "Data");
                    if (Directory.Exists(strData))
                    {
                        return strData;
                    }
                }
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "001_HappyBuYu", "Data");
        }
    }
}
