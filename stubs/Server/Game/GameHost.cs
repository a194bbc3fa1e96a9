// Stand-in for the game server (not a rebuild of it): one game server of the server list, serving
// one room type on 127.0.0.1: the main connection (m_iMainPort), the bullet connection
// (m_iBulletPort) and the fish connection (main port + 2, where the client looks for it with
// iMaxTableForOnePort tables a port). It keeps the signed-in players and the tables, and runs the
// room's frame clock. Every handler runs under m_objLock; the shared ServerState under its own
// lock, always taken second.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model.Msg;

namespace Server.Game
{
    public class GameHost
    {
        // the fish connection of tables 1..MAX_TABLE_FOR_ONE_PORT is main port + 2
        public const int MAX_TABLE_FOR_ONE_PORT = 50;
        public const int MAX_TABLE = MAX_TABLE_FOR_ONE_PORT;
        // seconds a client may stay silent before the server drops it (sent to the client)
        public const int CLIENT_KICK_LIMIT = 90;

        public readonly object m_objLock = new object();
        public ServerState m_state;
        public int m_iServerID;
        public int m_iMainPort;
        public int m_iBulletPort;
        public int m_iFishPort;

        // room settings, from ServerRoom and the client's own room data
        public ServerRoom m_room;
        public int m_iRoomType;
        public int m_iBet = 1;
        public int m_iMinGunLevel = 1;
        public int m_iMaxGunLevel = 1;
        public List<int> m_lisRegularFish = new List<int>();
        public int m_iBossFishType;

        public Dictionary<int, GamePlayer> m_dicPlayers = new Dictionary<int, GamePlayer>();
        public List<GameTable> m_lisTables = new List<GameTable>();

        public GameHost(ServerState state, int iServerID, ServerRoom room, int iMainPort, int iBulletPort)
        {
            m_state = state;
            m_iServerID = iServerID;
            m_room = room;
            m_iMainPort = iMainPort;
            m_iBulletPort = iBulletPort;
            m_iFishPort = iMainPort + 2;
            SetRoom();
        }

        /// <summary>
        /// Bet, gun levels and fish of the room type, as the client's BY_RoomProfiles has them. The
        /// boss is the client's boss fish (kFishType.BOSS_FISH) when the room has it, else the
        /// room's fish of the highest gold; the other fish (not groups, not the duplicates' bosses,
        /// DupRule, not the little game's, LittleGameRule) are the regular ones.
        /// </summary>
        private void SetRoom()
        {
            m_iRoomType = (m_room != null) ? m_room.m_iRoomID : 0;
            m_iBet = Math.Max(1, BY_RoomProfiles.GetRoomBet(m_iRoomType));
            m_iMinGunLevel = Math.Max(1, BY_RoomProfiles.GetRoomEnterMinGun(m_iRoomType));
            m_iMaxGunLevel = Math.Max(m_iMinGunLevel, BY_RoomProfiles.GetRoomEnterMaxGun(m_iRoomType));
            List<int> lisFish = BY_RoomProfiles.GetRoomUseFish(m_iRoomType);
            int iBossGold = 0;
            for (int i = 0; i < lisFish.Count; i++)
            {
                int iType = lisFish[i];
                int iGold = ClientData.GetFishGold(iType);
                if (iType == 100 || DupRule.IsDupBoss(iType) || LittleGameRule.IsLittleGameFish(iType) || iGold <= 0 || iType > 0x7FF)
                {
                    continue;
                }
                if (iGold > iBossGold)
                {
                    iBossGold = iGold;
                    m_iBossFishType = iType;
                }
            }
            // the client's own boss fish, when the room has it
            int iBossFish = (int)BY_GameGlobalParam.kFishType.BOSS_FISH;
            if (lisFish.Contains(iBossFish) && ClientData.GetFishGold(iBossFish) > 0)
            {
                m_iBossFishType = iBossFish;
            }
            for (int i = 0; i < lisFish.Count; i++)
            {
                int iType = lisFish[i];
                int iGold = ClientData.GetFishGold(iType);
                if (iType != m_iBossFishType && iType != 100 && !DupRule.IsDupBoss(iType) && !LittleGameRule.IsLittleGameFish(iType) && iGold > 0 && iType <= 0x7FF)
                {
                    m_lisRegularFish.Add(iType);
                }
            }
            Console.WriteLine("game: server " + m_iServerID + " room type " + m_iRoomType + " bet " + m_iBet + " guns " + m_iMinGunLevel + "-"
                + m_iMaxGunLevel + ", " + m_lisRegularFish.Count + " fish types, boss " + m_iBossFishType);
        }

        public static GameHost FindHost(int iServerID)
        {
            List<GameHost> lisHosts = GameServer.GetHosts();
            for (int i = 0; i < lisHosts.Count; i++)
            {
                if (lisHosts[i].m_iServerID == iServerID)
                {
                    return lisHosts[i];
                }
            }
            return null;
        }

        public void Start()
        {
            StartListener(m_iMainPort, SessionKind.Main);
            StartListener(m_iBulletPort, SessionKind.Bullet);
            StartListener(m_iFishPort, SessionKind.Fish);
            Thread tick = new Thread(TickLoop);
            tick.IsBackground = true;
            tick.Name = "game-tick-" + m_iMainPort;
            tick.Start();
            Console.WriteLine("game: server " + m_iServerID + " on 127.0.0.1 main " + m_iMainPort + ", bullet " + m_iBulletPort + ", fish " + m_iFishPort);
        }

        private void StartListener(int iPort, SessionKind kind)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, iPort);
            listener.Start();
            Thread accept = new Thread(() => AcceptLoop(listener, kind));
            accept.IsBackground = true;
            accept.Name = "game-" + kind + "-" + iPort;
            accept.Start();
        }

        private void AcceptLoop(TcpListener listener, SessionKind kind)
        {
            while (true)
            {
                Socket socket;
                try
                {
                    socket = listener.AcceptSocket();
                }
                catch (Exception e)
                {
                    Console.WriteLine("game: listener " + kind + " stopped: " + e.Message);
                    return;
                }
                socket.NoDelay = true;
                GameSession session = new GameSession(this, socket, kind);
                Thread thread = new Thread(session.Run);
                thread.IsBackground = true;
                thread.Name = "game-session-" + session.m_iID;
                thread.Start();
            }
        }

        private void TickLoop()
        {
            long lNext = Environment.TickCount64;
            while (true)
            {
                lNext += GameTable.FRAME_MS;
                long lWait = lNext - Environment.TickCount64;
                if (lWait > 0)
                {
                    Thread.Sleep((int)lWait);
                }
                else if (lWait < -1000)
                {
                    // far behind (the machine slept): skip the lost frames
                    lNext = Environment.TickCount64;
                }
                lock (m_objLock)
                {
                    for (int i = 0; i < m_lisTables.Count; i++)
                    {
                        try
                        {
                            m_lisTables[i].Update();
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("game: table " + m_lisTables[i].m_iTableNum + ": " + e);
                        }
                    }
                }
            }
        }

        public void OnMessage(GameSession session, int iMsgType, byte[] pMsg)
        {
            lock (m_objLock)
            {
                try
                {
                    if (session.m_kind == SessionKind.Fish)
                    {
                        FishPortHandler.Handle(this, session, iMsgType, pMsg);
                    }
                    else
                    {
                        MainPortHandler.Handle(this, session, iMsgType, pMsg);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("game: " + session.m_kind + " message " + iMsgType + " (" + pMsg.Length + " bytes): " + e);
                }
            }
        }

        public void OnClosed(GameSession session)
        {
            lock (m_objLock)
            {
                GamePlayer player = session.m_player;
                if (player == null)
                {
                    return;
                }
                if (session.m_kind == SessionKind.Main && player.m_mainSession == session)
                {
                    player.m_mainSession = null;
                    Leave(player);
                }
                else if (session.m_kind == SessionKind.Fish && player.m_fishSession == session)
                {
                    player.m_fishSession = null;
                    player.m_bFishLogin = false;
                }
                else if (session.m_kind == SessionKind.Bullet && player.m_bulletSession == session)
                {
                    player.m_bulletSession = null;
                }
            }
        }

        /// <summary>
        /// A table with a free seat (the first one that has players, else an empty one), a new
        /// table when all are full, null at MAX_TABLE.
        /// </summary>
        public GameTable FindTable()
        {
            GameTable empty = null;
            for (int i = 0; i < m_lisTables.Count; i++)
            {
                GameTable table = m_lisTables[i];
                if (table.GetFreeSeat() < 0)
                {
                    continue;
                }
                if (table.GetPlayerNum() > 0)
                {
                    return table;
                }
                if (empty == null)
                {
                    empty = table;
                }
            }
            if (empty != null)
            {
                return empty;
            }
            if (m_lisTables.Count >= MAX_TABLE)
            {
                return null;
            }
            GameTable newTable = new GameTable(this, m_lisTables.Count + 1);
            m_lisTables.Add(newTable);
            return newTable;
        }

        /// <summary>
        /// The player leaves its seat: its gold goes back to its money and the others are told
        /// (210 on the main connection, whose client forwards it to the fish side).
        /// </summary>
        public void Leave(GamePlayer player)
        {
            GameTable table = player.m_table;
            if (table != null && player.m_iSeat >= 0 && table.m_arrSeats[player.m_iSeat] == player)
            {
                table.m_arrSeats[player.m_iSeat] = null;
                EscapeNoticeDef notice = new EscapeNoticeDef();
                notice.iUserID = IPAddress.HostToNetworkOrder(player.m_iUserID);
                notice.iExpTime = 0;
                notice.cTableNumExtra = (byte)player.m_iSeat;
                table.SendToMain(210, notice);
                if (player.m_mainSession != null)
                {
                    player.m_mainSession.Send(210, notice);
                }
            }
            lock (m_state.m_objSync)
            {
                player.m_user.m_iMoney += player.m_iGold;
                player.m_user.m_iLevel = player.m_iLevel;
                player.m_user.m_iExp = player.m_iExp;
            }
            Console.WriteLine("game: user " + player.m_iUserID + " left table " + (table != null ? table.m_iTableNum : 0) + " with " + player.m_iGold + " gold");
            player.m_iGold = 0;
            player.m_table = null;
            player.m_iSeat = -1;
            player.m_bFishLogin = false;
            player.m_dicShotLevel.Clear();
            if (m_dicPlayers.ContainsKey(player.m_iUserID) && m_dicPlayers[player.m_iUserID] == player)
            {
                m_dicPlayers.Remove(player.m_iUserID);
            }
            if (player.m_mainSession != null)
            {
                // the connection stays open but must sign in again
                player.m_mainSession.m_player = null;
            }
            if (player.m_fishSession != null)
            {
                player.m_fishSession.m_player = null;
                player.m_fishSession.Close();
            }
            if (player.m_bulletSession != null)
            {
                player.m_bulletSession.m_player = null;
                player.m_bulletSession.Close();
            }
        }
    }
}
