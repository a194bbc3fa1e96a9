using System;
using System.Diagnostics;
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
    // The game start through the Player's own scenes: the "Game" scene loaded with the globals the
    // lobby sets when it enters a room (user, token, the room's server on 127.0.0.1), against the
    // web and game server stand-ins started in this process (a copy of the data folder points there):
    // authentication and sit-down, fish on their tracks, a seat taken and a shot answered.
    [Collection("UnityEngine statics")]
    public class GameStartTests
    {
        private const string USER_NAME = "test1";
        private const int ROOM_SERVER_ID = 1;

        [Fact]
        public void GameStartSitsDownFishSwimAndAShotIsAnswered()
        {
            string strRoot = FindRepositoryRoot();
            string strTemp = Path.Combine(Path.GetTempPath(), "game_start_" + Path.GetRandomFileName());
            string strDataPath = Path.Combine(strTemp, "Data");
            CopyFolder(Path.Combine(strRoot, "001_HappyBuYu", "Data"), strDataPath);

            string strOldDataPath = Application.dataPath;
            string strOldPersistent = Application.persistentDataPath;
            string strOldDir = Environment.CurrentDirectory;
            string strOldLookup = HttpDispatcher.m_strDPlusURL;
            TextWriter oldOut = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(log));
            int iGamePort = 0;
            try
            {
                // The game server stand-in reads the client's data (fish, tracks) from the data folder.
                Application.dataPath = strDataPath;
                Application.persistentDataPath = Path.Combine(strTemp, "persistent");

                ServerState state = SeedReader.Load(Path.Combine(strRoot, "stubs", "Server", "Data", "seed.txt"));
                ServerUser user;
                ServerRoom room;
                iGamePort = FreePorts(3);
                lock (state.m_objSync)
                {
                    user = state.FindUserByName(USER_NAME);
                    room = state.m_lisRooms.Find(r => r.m_iServerID == ROOM_SERVER_ID);
                    // One game server is enough: the room's.
                    state.m_lisServers.RemoveAll(s => s.m_iServerID != ROOM_SERVER_ID);
                    state.m_lisServers[0].m_iTcpPort = iGamePort;
                    state.m_lisServers[0].m_iUdpPort = iGamePort + 1;
                    state.m_iGameTcpPort = iGamePort;
                    state.m_iGameUdpPort = iGamePort + 1;
                }
                int iWebPort = FreePorts(1);
                Server.Game.GameServer.Start(state, iGamePort, iGamePort + 1);
                new WebServer(state).Start(iWebPort);
                string strCenter = Path.Combine(strDataPath, "Resources", "HappyBY", "Common", "Profiles", "centerManager.txt");
                File.WriteAllText(strCenter, File.ReadAllText(strCenter).Replace("127.0.0.1:8600", "127.0.0.1:" + iWebPort));

                ForgetGameState();
                EngineLoop.Reset();
                // The boot scene has set the resources' folder and read the game's settings (BY_LoadNetConf).
                AssetUtil.resRelativeDir = "HappyBY/";
                BY_CenterServerManage.m_ConfigData = Resources.Load("HappyBY/Common/Profiles/GameConfig") as ConfGameData;
                string strPlayerLookup = PlayerScenes.m_strLookupURL;
                PlayerScenes.m_strLookupURL = "http://127.0.0.1:" + iWebPort + "/d";
                PlayerScenes.Register();
                PlayerScenes.m_strLookupURL = strPlayerLookup;

                // What the lobby sets before Application.LoadLevel("Game") (BY_LbIsLandPanel.SetEnterGamePara).
                BY_GlobalData.g_iUserID = user.m_iUserID;
                BY_GlobalData.g_szUserToken = user.m_strToken;
                BY_GlobalData.m_serverRoomType = (BY_GlobalData.SERVER_ROOM_TYPE)room.m_iRoomID;
                BY_GlobalData.m_szIp = "127.0.0.1";
                BY_GlobalData.m_iPort = (uint)iGamePort;
                BY_GlobalData.m_iServerID = 0;
                EngineLoop.LoadSceneNow(PlayerScenes.GAME_SCENE);

                // Authenticated and seated at a table of the room's server.
                Assert.True(RunRealtime(() => log.ToString().Contains("[Log] sitedown success"), 30f), "sat down" + Tail(log));
                Assert.Contains("[Log] authen sucess", log.ToString());
                Assert.True(GDUtil.myPlay.m_iTableNum > 0);
                Assert.Same(GDUtil.myPlay, GDUtil.tableItem.m_ArrSPlayers[GDUtil.myPlay.m_iTableNumExtra]);
                Assert.Equal(user.m_iUserID, GDUtil.myPlay.m_iUserID);

                // The server's fish notices put fish on the board, swimming along their tracks.
                Assert.True(RunRealtime(() => LiveFish().Count > 0, 20f), "a fish appeared" + Tail(log));
                Transform fish = LiveFish()[0];
                Vector3 vec3Before = fish.position;
                RunRealtime(() => false, 1f);
                Assert.NotEqual(vec3Before, fish.position);
                Assert.Contains("[Log] Create spe fish", log.ToString());

                // The player takes a seat (the gun appears, the seat buys its shots) and fires at the
                // sea: the server takes each shot's cost from the seat's gold and echoes it back.
                new PlayerConsole(TextWriter.Null).Execute("click BY_PlaneInfoPanel/weizhi1_spr");
                Assert.True(RunRealtime(() => BY_PlayMainPanel.m_iMoneyNum > 0, 10f), "shots bought" + Tail(log));
                int iGold = BY_PlayMainPanel.m_iMoneyNum;
                RunRealtime(() => false, 1f);
                Input.SetMousePosition(Screen.width / 2f, Screen.height * 0.7f);
                Input.SetMouseButton(0, true);
                RunRealtime(() => false, 1f);
                Input.SetMouseButton(0, false);
                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                Assert.True(RunRealtime(() => myPlay.m_iShotReqConfirCount == 0 && BY_PlayMainPanel.m_iMoneyNum < iGold, 5f), "shot answered" + Tail(log));
                Server.Game.GameHost host = Server.Game.GameServer.GetHosts().Find(h => h.m_iMainPort == iGamePort);
                Assert.Equal(BY_PlayMainPanel.m_iMoneyNum, host.m_dicPlayers[user.m_iUserID].m_iGold);
                Assert.DoesNotContain("[Exception]", log.ToString());
            }
            finally
            {
                Console.SetOut(oldOut);
                EngineLoop.Reset();
                EngineLoop.ClearScenes();
                LeaveGameServer(iGamePort);
                ForgetGameState();
                Application.dataPath = strOldDataPath;
                Application.persistentDataPath = strOldPersistent;
                Environment.CurrentDirectory = strOldDir;
                HttpDispatcher.m_strDPlusURL = strOldLookup;
                try
                {
                    Directory.Delete(strTemp, true);
                }
                catch (IOException)
                {
                }
            }
        }

        // The fish bodies on the board: the active children of the fish containers (BY_FishContain).
        private static System.Collections.Generic.List<Transform> LiveFish()
        {
            System.Collections.Generic.List<Transform> lisFish = new System.Collections.Generic.List<Transform>();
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
                foreach (Server.Game.GamePlayer player in new System.Collections.Generic.List<Server.Game.GamePlayer>(host.m_dicPlayers.Values))
                {
                    host.Leave(player);
                }
            }
        }

        private static string Tail(StringWriter log)
        {
            string strLog = log.ToString();
            return "\n" + strLog.Substring(Math.Max(0, strLog.Length - 4000));
        }

        // Frames at the game's pace (one frame of game time a frame of real time), as the Player
        // runs them, until the condition holds or the time is up.
        private static bool RunRealtime(Func<bool> condition, float fSeconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < fSeconds)
            {
                if (condition())
                {
                    return true;
                }
                EngineLoop.RunFrame();
                Thread.Sleep((int)(EngineLoop.FrameDeltaTime * 1000f));
            }
            return condition();
        }

        // The game's statics that outlive a scene: the configuration read once per process and
        // the login state.
        private static void ForgetGameState()
        {
            SetStatic(typeof(BY_CenterServerManage), "m_bReadManConfFile", false);
            SetStatic(typeof(BY_CenterServerManage), "m_bLoadAllConf", false);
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
        }

        private static void SetStatic(Type type, string strField, object value)
        {
            type.GetField(strField, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
        }

        // The first of iCount consecutive free ports on 127.0.0.1.
        private static int FreePorts(int iCount)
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

        // The repository holding Game.csproj: above the test's output, the working folder, or
        // this source file.
        private static string FindRepositoryRoot([CallerFilePath] string strSourceFile = "")
        {
            foreach (string strStart in new string[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory(), Path.GetDirectoryName(strSourceFile) })
            {
                DirectoryInfo dir = string.IsNullOrEmpty(strStart) ? null : new DirectoryInfo(strStart);
                while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Game.csproj")))
                {
                    dir = dir.Parent;
                }
                if (dir != null)
                {
                    return dir.FullName;
                }
            }
            Assert.Fail("no Game.csproj above " + AppContext.BaseDirectory);
            return null;
        }

        private static void CopyFolder(string strFrom, string strTo)
        {
            Directory.CreateDirectory(strTo);
            foreach (string strFile in Directory.GetFiles(strFrom))
            {
                File.Copy(strFile, Path.Combine(strTo, Path.GetFileName(strFile)));
            }
            foreach (string strDir in Directory.GetDirectories(strFrom))
            {
                CopyFolder(strDir, Path.Combine(strTo, Path.GetFileName(strDir)));
            }
        }
    }
}
