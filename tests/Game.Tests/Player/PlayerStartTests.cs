using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Player;
using PokerCommon.Net;
using PokerCommon.Util;
using Server;
using Server.Web;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Boot -> login -> lobby through the Player's own scenes and console, against the web server
    // stand-in started in this process on a free port (a copy of the data folder points there).
    [Collection("UnityEngine statics")]
    public class PlayerStartTests
    {
        private const string USER_NAME = "test1";

        [Fact]
        public void BootLoginAndLobbyShowTheUsersNicknameAndMoney()
        {
            string strRoot = FindRepositoryRoot();
            ServerState state = SeedReader.Load(Path.Combine(strRoot, "stubs", "Server", "Data", "seed.txt"));
            ServerUser user;
            lock (state.m_objSync)
            {
                user = state.FindUserByName(USER_NAME);
            }
            Assert.NotNull(user);

            int iPort = FreePort();
            new WebServer(state).Start(iPort);

            string strTemp = Path.Combine(Path.GetTempPath(), "player_start_" + Path.GetRandomFileName());
            string strDataPath = Path.Combine(strTemp, "Data");
            CopyFolder(Path.Combine(strRoot, "001_HappyBuYu", "Data"), strDataPath);
            string strCenter = Path.Combine(strDataPath, "Resources", "HappyBY", "Common", "Profiles", "centerManager.txt");
            File.WriteAllText(strCenter, File.ReadAllText(strCenter).Replace("127.0.0.1:8600", "127.0.0.1:" + iPort));

            string strOldDataPath = Application.dataPath;
            string strOldPersistent = Application.persistentDataPath;
            string strOldDir = Environment.CurrentDirectory;
            string strOldLookup = HttpDispatcher.m_strDPlusURL;
            // The engine's log is standard output, one line a message: it is read from there.
            TextWriter oldOut = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(log));
            try
            {
                Application.dataPath = strDataPath;
                Application.persistentDataPath = Path.Combine(strTemp, "persistent");
                ForgetGameState();
                EngineLoop.Reset();

                string strPlayerLookup = PlayerScenes.m_strLookupURL;
                PlayerScenes.m_strLookupURL = "http://127.0.0.1:" + iPort + "/d";
                PlayerScenes.Register();
                PlayerScenes.m_strLookupURL = strPlayerLookup;
                EngineLoop.LoadSceneNow(PlayerScenes.LOGIN_SCENE);
                PlayerConsole console = new PlayerConsole(TextWriter.Null);
                RunRealtime(() => PlayerConsole.FindObject("JalberoSimpleLogin/confirm_btn") != null, 10f);
                UILabel errorInfo = PlayerConsole.FindObject("JalberoSimpleLogin/error_info").GetComponent<UILabel>();

                // A wrong password: the login panel says so and stays.
                console.Execute("type JalberoSimpleLogin/user_name " + USER_NAME);
                console.Execute("type JalberoSimpleLogin/password " + user.m_strPassword + "-wrong");
                console.Execute("click JalberoSimpleLogin/confirm_btn");
                Assert.True(RunRealtime(() => errorInfo.text == "密码错误", 15f), "login error shown: " + errorInfo.text + Tail(log));
                Assert.Equal(PlayerScenes.LOGIN_SCENE, Application.loadedLevelName);

                // The right one: into the lobby, which authenticates and fills the user info panel.
                console.Execute("type JalberoSimpleLogin/password " + user.m_strPassword);
                console.Execute("click JalberoSimpleLogin/confirm_btn");
                Assert.True(RunRealtime(() => NameShown() == user.m_strNickName, 60f), "nickname shown: " + NameShown() + Tail(log));
                // The loading screen goes once the lobby's data is in; the lobby then stays.
                Assert.True(RunRealtime(() => GameObject.Find("/UILoadRoot") == null, 30f), "loading screen gone" + Tail(log));
                RunRealtime(() => false, 3f);

                Assert.Equal(PlayerScenes.LOBBY_SCENE, Application.loadedLevelName);
                Assert.True(BY_GlobalData.g_bLobbyAuthenSuccess);
                Assert.Equal(user.m_iUserID, BY_GlobalData.g_iUserID);
                Assert.Contains("[Log] Authen Success uid=" + user.m_iUserID, log.ToString());

                string strScreen = PlayerConsole.Show();
                Assert.Contains("panel BY_LobbyUI/2dCamera/Anchor_BottomLeft/BY_LbUserInfoPanel", strScreen);
                Assert.Contains("label  name_lab: \"" + user.m_strNickName + "\"", strScreen);
                Assert.Contains("label  money_lab: \"" + user.m_iMoney + "\"", strScreen);
                Assert.DoesNotContain("[Exception]", log.ToString());
            }
            finally
            {
                Console.SetOut(oldOut);
                EngineLoop.Reset();
                EngineLoop.ClearScenes();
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

        private static string Tail(StringWriter log)
        {
            string strLog = log.ToString();
            return "\n" + strLog.Substring(Math.Max(0, strLog.Length - 4000));
        }

        private static string NameShown()
        {
            GameObject go = PlayerConsole.FindObject("BY_LbUserInfoPanel/name_lab");
            return go == null ? null : go.GetComponent<UILabel>().text;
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

        // The game's statics that outlive a scene: the configuration read once per process, the
        // lobby's mediators and the login state.
        private static void ForgetGameState()
        {
            SetStatic(typeof(BY_CenterServerManage), "m_bReadManConfFile", false);
            SetStatic(typeof(BY_CenterServerManage), "m_bLoadAllConf", false);
            BY_CenterServerManage.m_ConfigData = null;
            BY_CenterServerManage.m_mapFishLobbyInfo.Clear();
            BY_CenterServerManage.m_lisProxyInfo.Clear();
            BY_LbMainMediator.ReleaseInstance();
            BY_LbIslandMediator.ReleaseInstance();
            BY_GlobalData.g_iUserID = 0;
            BY_GlobalData.g_szUserToken = string.Empty;
            BY_GlobalData.g_bLobbyAuthenSuccess = false;
            AssetUtil.m_dicAssets.Clear();
        }

        private static void SetStatic(Type type, string strField, object value)
        {
            type.GetField(strField, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int iPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return iPort;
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
