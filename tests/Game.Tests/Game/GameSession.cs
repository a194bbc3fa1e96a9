using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Player;
using PokerCommon.Net;
using PokerCommon.Util;
using Server;
using Server.Web;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The game scene through the Player's own scenes: "Game" loaded with the globals the lobby
    // sets when it enters a room (user, token, the room's server on 127.0.0.1), against the web
    // and game server stand-ins started in this process (a copy of the data folder points there).
    // Open() waits until the player is authenticated and seated at a table; Dispose() leaves the
    // game server and puts the engine's and the game's statics back. Tests using it belong to the
    // "UnityEngine statics" collection.
    public sealed class GameSession : IDisposable
    {
        public const string DEFAULT_USER_NAME = "test1";
        public const int DEFAULT_ROOM_SERVER_ID = 1;

        public ServerState m_State;
        public ServerUser m_User;
        public ServerRoom m_Room;
        public PlayerConsole m_Console;
        public StringWriter m_Log;
        public int m_iGamePort;
        public int m_iWebPort;
        public string m_strRoot;
        public string m_strDataPath;

        private string m_strTemp;
        private string m_strOldDataPath;
        private string m_strOldPersistent;
        private string m_strOldDir;
        private string m_strOldLookup;
        private TextWriter m_OldOut;

        /// <summary>
        /// Starts the web and game server stand-ins on the seeded state (edit(state) may change the
        /// state before they start) and the "Game" scene, and waits until the player sits down.
        /// </summary>
        public static GameSession Open(string strUserName = DEFAULT_USER_NAME, int iRoomServerID = DEFAULT_ROOM_SERVER_ID, Action<ServerState> edit = null)
        {
            GameSession session = new GameSession();
            try
            {
                session.Start(strUserName, iRoomServerID, edit);
            }
            catch
            {
                session.Dispose();
                throw;
            }
            return session;
        }

        private GameSession()
        {
        }

        private void Start(string strUserName, int iRoomServerID, Action<ServerState> edit)
        {
            m_strRoot = LobbySession.FindRepositoryRoot();
            m_strTemp = Path.Combine(Path.GetTempPath(), "game_start_" + Path.GetRandomFileName());
            m_strDataPath = Path.Combine(m_strTemp, "Data");
            LobbySession.CopyFolder(Path.Combine(m_strRoot, "001_HappyBuYu", "Data"), m_strDataPath);

            m_strOldDataPath = Application.dataPath;
            m_strOldPersistent = Application.persistentDataPath;
            m_strOldDir = Environment.CurrentDirectory;
            m_strOldLookup = HttpDispatcher.m_strDPlusURL;
            // The engine's log is standard output, one line a message: it is read from there.
            m_OldOut = Console.Out;
            m_Log = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(m_Log));

            // The game server stand-in reads the client's data (fish, tracks) from the data folder.
            Application.dataPath = m_strDataPath;
            Application.persistentDataPath = Path.Combine(m_strTemp, "persistent");

            m_State = SeedReader.Load(Path.Combine(m_strRoot, "stubs", "Server", "Data", "seed.txt"));
            m_iGamePort = FreePorts(3);
            lock (m_State.m_objSync)
            {
                m_User = m_State.FindUserByName(strUserName);
                m_Room = m_State.m_lisRooms.Find(r => r.m_iServerID == iRoomServerID);
                // One game server is enough: the room's.
                m_State.m_lisServers.RemoveAll(s => s.m_iServerID != iRoomServerID);
                m_State.m_lisServers[0].m_iTcpPort = m_iGamePort;
                m_State.m_lisServers[0].m_iUdpPort = m_iGamePort + 1;
                m_State.m_iGameTcpPort = m_iGamePort;
                m_State.m_iGameUdpPort = m_iGamePort + 1;
                if (edit != null)
                {
                    edit(m_State);
                }
            }
            Assert.NotNull(m_User);
            Assert.NotNull(m_Room);
            Server.Game.GameServer.Start(m_State, m_iGamePort, m_iGamePort + 1);
            // (chosen once the game ports are taken, or it may be one of them)
            m_iWebPort = FreePorts(1);
            new WebServer(m_State).Start(m_iWebPort);
            string strCenter = Path.Combine(m_strDataPath, "Resources", "HappyBY", "Common", "Profiles", "centerManager.txt");
            File.WriteAllText(strCenter, File.ReadAllText(strCenter).Replace("127.0.0.1:8600", "127.0.0.1:" + m_iWebPort));

            ForgetGameState();
            EngineLoop.Reset();
            // The boot scene has set the resources' folder and read the game's settings (BY_LoadNetConf).
            AssetUtil.resRelativeDir = "HappyBY/";
            BY_CenterServerManage.m_ConfigData = Resources.Load("HappyBY/Common/Profiles/GameConfig") as ConfGameData;
            string strPlayerLookup = PlayerScenes.m_strLookupURL;
            PlayerScenes.m_strLookupURL = "http://127.0.0.1:" + m_iWebPort + "/d";
            PlayerScenes.Register();
            PlayerScenes.m_strLookupURL = strPlayerLookup;
            m_Console = new PlayerConsole(TextWriter.Null);

            // What the lobby sets before Application.LoadLevel("Game") (BY_LbIsLandPanel.SetEnterGamePara).
            BY_GlobalData.g_iUserID = m_User.m_iUserID;
            BY_GlobalData.g_szUserToken = m_User.m_strToken;
            BY_GlobalData.m_serverRoomType = (BY_GlobalData.SERVER_ROOM_TYPE)m_Room.m_iRoomID;
            BY_GlobalData.m_szIp = "127.0.0.1";
            BY_GlobalData.m_iPort = (uint)m_iGamePort;
            BY_GlobalData.m_iServerID = 0;
            EngineLoop.LoadSceneNow(PlayerScenes.GAME_SCENE);

            // Authenticated and seated at a table of the room's server.
            Assert.True(LobbySession.RunRealtime(() => m_Log.ToString().Contains("[Log] sitedown success"), 30f), "sat down" + Tail());
        }

        /// <summary>The game server stand-in holding the room (this session's ports).</summary>
        public Server.Game.GameHost Host
        {
            get { return Server.Game.GameServer.GetHosts().Find(h => h.m_iMainPort == m_iGamePort); }
        }

        /// <summary>The player's seat on the game server stand-in.</summary>
        public Server.Game.GamePlayer ServerPlayer
        {
            get { return Host.m_dicPlayers[m_User.m_iUserID]; }
        }

        /// <summary>
        /// The player takes the first seat as a user does (the gun appears, the seat buys its
        /// shots), and waits until the shots are bought and the seat has settled.
        /// </summary>
        public void TakeSeat()
        {
            // The seats take clicks once the fish connection is logged in (toll gate known) and
            // the panel's entering tweens are over (BasePanel).
            Assert.True(LobbySession.RunRealtime(() => m_Log.ToString().Contains("[Log] m_iRandSwatchId")
                && PlayerConsole.FindObject("BY_PlaneInfoPanel/weizhi1_spr") != null, 20f), "fish connection and seats" + Tail());
            LobbySession.RunRealtime(() => false, 1f);
            Click("BY_PlaneInfoPanel/weizhi1_spr");
            Assert.True(LobbySession.RunRealtime(() => BY_PlayMainPanel.m_iMoneyNum > 0, 10f), "shots bought" + Tail());
            LobbySession.RunRealtime(() => false, 1f);
        }

        /// <summary>Holds the left mouse button at a screen point for a while (aims and fires), with the Player's lines.</summary>
        public void Fire(Vector3 vec3Screen, float fSeconds = 1f)
        {
            Point(vec3Screen);
            Execute("press");
            LobbySession.RunRealtime(() => false, fSeconds);
            Execute("release");
        }

        /// <summary>The Player's point line: the pointer to that screen point.</summary>
        public void Point(Vector3 vec3Screen)
        {
            Execute(string.Format(CultureInfo.InvariantCulture, "point {0} {1}", vec3Screen.x, vec3Screen.y));
        }

        // about how far a bullet flies in a frame, on the screen
        private const float BULLET_PIXELS_PER_FRAME = 40f;

        /// <summary>
        /// One step of aiming with the mouse: at the fish on the screen nearest the seat's gun (kept
        /// while it stays on the screen), a little ahead of it by the bullet's flight. vec3Last
        /// trails the fish, a quarter of the way to it each frame, so a third of its distance
        /// behind is the fish's move in a frame (fish don't move in every frame).
        /// </summary>
        public void AimAhead(BY_GamePlayerNode myPlay, ref BY_FishBase target, ref Vector3 vec3Last)
        {
            if (target == null || !OnScreen(target))
            {
                target = NearestFish(myPlay);
                vec3Last = target != null ? Centre(target) : Vector3.zero;
            }
            if (target != null)
            {
                Vector3 vec3Centre = Centre(target);
                vec3Last += (vec3Centre - vec3Last) * 0.25f;
                Vector3 vec3Aim = vec3Centre + (vec3Centre - vec3Last) / 3f * Vector3.Distance(GunOnScreen(myPlay), vec3Centre) / BULLET_PIXELS_PER_FRAME;
                Point(vec3Aim);
            }
        }

        // The middle of a fish's collision points on the screen.
        public static Vector3 Centre(BY_FishBase fish)
        {
            List<CollisionPoint> lisPoints = fish.GetCollision();
            Vector3 vec3 = Vector3.zero;
            foreach (CollisionPoint point in lisPoints)
            {
                vec3 += new Vector3(point.x, point.y, 0f);
            }
            return lisPoints.Count > 0 ? vec3 / lisPoints.Count : new Vector3(-1f, -1f, 0f);
        }

        public static bool OnScreen(BY_FishBase fish)
        {
            Vector3 vec3 = Centre(fish);
            return fish.m_fishStatus == BY_FishBase.FishStatus.NORMAL_FISH_STATUS
                && vec3.x > 50f && vec3.x < Screen.width - 50f && vec3.y > 100f && vec3.y < Screen.height - 50f;
        }

        public static Vector3 GunOnScreen(BY_GamePlayerNode myPlay)
        {
            return BY_GameContain.Instance().m_gunCamera.WorldToScreenPoint(BY_GunContain.m_arrGunPos[myPlay.m_iDisplayPos]);
        }

        // The fish on the screen nearest the seat's gun.
        public static BY_FishBase NearestFish(BY_GamePlayerNode myPlay)
        {
            BY_FishBase nearest = null;
            Vector3 vec3Gun = GunOnScreen(myPlay);
            foreach (BY_FishBase fish in BY_GameContain.Instance().GetFishs())
            {
                if (OnScreen(fish) && (nearest == null
                    || Vector3.Distance(Centre(fish), vec3Gun) < Vector3.Distance(Centre(nearest), vec3Gun)))
                {
                    nearest = fish;
                }
            }
            return nearest;
        }

        /// <summary>The client's own net message (6) for the shot's net touching one fish.</summary>
        public static void SendNet(int iShotID, uint iMainID, int iSubID, int iFishType)
        {
            UdpShotNetReqDef req = new UdpShotNetReqDef();
            req.cMsgType = 6;
            req.cShotID = (byte)iShotID;
            req.iPosAndGoldNum = ((uint)GDUtil.myPlay.m_iTableNumExtra << 30) | (1u << 29);
            req.sBetAndFishNum = 1;
            UdpShotDeadFishInfoDef touched = new UdpShotDeadFishInfoDef();
            touched.iFishMainID = iMainID;
            touched.cFishSubID = (byte)iSubID;
            touched.sFishType = (ushort)iFishType;
            DispatcherUtil.SendMsg((ushort)0x06, new List<object> { req, touched }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }

        /// <summary>A Player console command (click, type, key, wait, show).</summary>
        public void Execute(string strCommand)
        {
            m_Console.Execute(strCommand);
        }

        /// <summary>
        /// Clicks the active object at the path (as the Player's click does), failing the test if
        /// it isn't there or can't be clicked.
        /// </summary>
        public void Click(string strPath)
        {
            GameObject go = PlayerConsole.FindObject(strPath);
            Assert.True(go != null, "no active object at " + strPath + Tail());
            Assert.True(UICamera.Click(go), go.name + " can't be clicked" + Tail());
        }

        // The fish bodies on the board: the active children of the fish containers (BY_FishContain).
        public static List<Transform> LiveFish()
        {
            List<Transform> lisFish = new List<Transform>();
            foreach (string strContain in new string[] { "fishContain", "fishContain2", "fishContain3", "fishContain4", "fishContain5", "fishContain6", "fishContain7", "fishContain8" })
            {
                GameObject goContain = GameObject.Find("/" + strContain);
                if (goContain == null)
                {
                    continue;
                }
                foreach (Transform child in goContain.transform)
                {
                    if (child.gameObject.activeSelf)
                    {
                        lisFish.Add(child);
                    }
                }
            }
            return lisFish;
        }

        /// <summary>The end of the log, to add to a failing assertion's message.</summary>
        public string Tail()
        {
            string strLog = m_Log.ToString();
            return "\n" + strLog.Substring(Math.Max(0, strLog.Length - 4000));
        }

        public void Dispose()
        {
            if (m_OldOut != null)
            {
                Console.SetOut(m_OldOut);
                EngineLoop.Reset();
                EngineLoop.ClearScenes();
                LeaveGameServer(m_iGamePort);
                ForgetGameState();
                Application.dataPath = m_strOldDataPath;
                Application.persistentDataPath = m_strOldPersistent;
                Environment.CurrentDirectory = m_strOldDir;
                HttpDispatcher.m_strDPlusURL = m_strOldLookup;
                Input.SetMouseButton(0, false);
                m_OldOut = null;
            }
            if (m_strTemp != null)
            {
                try
                {
                    Directory.Delete(m_strTemp, true);
                }
                catch (IOException)
                {
                }
                m_strTemp = null;
            }
        }

        // The game server stand-ins live on in this process (the web stand-in asks them whether a user
        // still sits in a room): the player leaves its seat there, as when its connection closes.
        private static void LeaveGameServer(int iGamePort)
        {
            Server.Game.GameHost host = Server.Game.GameServer.GetHosts().Find(h => h.m_iMainPort == iGamePort);
            if (host == null)
            {
                return;
            }
            lock (host.m_objLock)
            {
                foreach (Server.Game.GamePlayer player in new List<Server.Game.GamePlayer>(host.m_dicPlayers.Values))
                {
                    host.Leave(player);
                }
            }
        }

        // The game's statics that outlive a scene: the configuration read once per process and
        // the login state.
        public static void ForgetGameState()
        {
            LobbySession.SetStatic(typeof(BY_CenterServerManage), "m_bReadManConfFile", false);
            LobbySession.SetStatic(typeof(BY_CenterServerManage), "m_bLoadAllConf", false);
            BY_CenterServerManage.m_ConfigData = null;
            BY_CenterServerManage.m_mapFishLobbyInfo.Clear();
            BY_CenterServerManage.m_lisProxyInfo.Clear();
            BY_GlobalData.g_iUserID = 0;
            BY_GlobalData.g_szUserToken = string.Empty;
            BY_GlobalData.m_serverRoomType = BY_GlobalData.SERVER_ROOM_TYPE.ROOM_NONEROOM;
            AssetUtil.m_dicAssets.Clear();
            BY_PlayMainPanel.m_iMoneyNum = 0;
            FishTrackUtil.ClearAllTrackData();
            FishScriptUtil.ClearAllScriptData();
            FishTollGateUtil.ClearAllTollGate();
            FishRandSwatchUtil.ClearAllRandSwatchData();
            FishLineupUtil.ClearAllFishLieupData();
            BY_BossAppearTrackUtil.m_dicFishBossAppTrack.Clear();
            BY_FishAnimManage.m_dicFishAnimData.Clear();
        }

        // The first of iCount consecutive free ports on 127.0.0.1.
        public static int FreePorts(int iCount)
        {
            for (int iTry = 0; iTry < 50; iTry++)
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int iPort = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                bool bFree = iPort + iCount < 65535;
                for (int i = 1; i < iCount && bFree; i++)
                {
                    try
                    {
                        TcpListener next = new TcpListener(IPAddress.Loopback, iPort + i);
                        next.Start();
                        next.Stop();
                    }
                    catch (SocketException)
                    {
                        bFree = false;
                    }
                }
                if (bFree)
                {
                    return iPort;
                }
            }
            Assert.Fail("no " + iCount + " free ports in a row");
            return 0;
        }
    }
}
