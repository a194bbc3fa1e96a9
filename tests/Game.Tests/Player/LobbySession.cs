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
    // Open() boots to the login panel; EnterLobby() logs in and waits for the lobby; Dispose()
    // puts the engine's and the game's statics back. Tests using it belong to the
    // "UnityEngine statics" collection.
    public sealed class LobbySession : IDisposable
    {
        public const string DEFAULT_USER_NAME = "test1";

        public ServerState m_State;
        public ServerUser m_User;
        public PlayerConsole m_Console;
        public StringWriter m_Log;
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
        /// Starts the web server stand-in on the seeded state (edit(state) may change the state
        /// before it starts) and the Player's login scene, and waits for the login panel.
        /// </summary>
        public static LobbySession Open(string strUserName = DEFAULT_USER_NAME, Action<ServerState> edit = null)
        {
            LobbySession session = new LobbySession();
            try
            {
                session.Boot(strUserName, edit);
            }
            catch
            {
                session.Dispose();
                throw;
            }
            return session;
        }

        /// <summary>Open() and EnterLobby().</summary>
        public static LobbySession OpenLobby(string strUserName = DEFAULT_USER_NAME, Action<ServerState> edit = null)
        {
            LobbySession session = Open(strUserName, edit);
            try
            {
                session.EnterLobby();
            }
            catch
            {
                session.Dispose();
                throw;
            }
            return session;
        }

        private LobbySession()
        {
        }

        private void Boot(string strUserName, Action<ServerState> edit)
        {
            m_strRoot = FindRepositoryRoot();
            m_State = SeedReader.Load(Path.Combine(m_strRoot, "stubs", "Server", "Data", "seed.txt"));
            lock (m_State.m_objSync)
            {
                m_User = m_State.FindUserByName(strUserName);
                if (edit != null)
                {
                    edit(m_State);
                }
            }
            Assert.NotNull(m_User);

            m_iWebPort = FreePort();
            new WebServer(m_State).Start(m_iWebPort);

            m_strTemp = Path.Combine(Path.GetTempPath(), "player_start_" + Path.GetRandomFileName());
            m_strDataPath = Path.Combine(m_strTemp, "Data");
            CopyFolder(Path.Combine(m_strRoot, "001_HappyBuYu", "Data"), m_strDataPath);
            string strCenter = Path.Combine(m_strDataPath, "Resources", "HappyBY", "Common", "Profiles", "centerManager.txt");
            File.WriteAllText(strCenter, File.ReadAllText(strCenter).Replace("127.0.0.1:8600", "127.0.0.1:" + m_iWebPort));

            m_strOldDataPath = Application.dataPath;
            m_strOldPersistent = Application.persistentDataPath;
            m_strOldDir = Environment.CurrentDirectory;
            m_strOldLookup = HttpDispatcher.m_strDPlusURL;
            // The engine's log is standard output, one line a message: it is read from there.
            m_OldOut = Console.Out;
            m_Log = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(m_Log));

            Application.dataPath = m_strDataPath;
            Application.persistentDataPath = Path.Combine(m_strTemp, "persistent");
            ForgetGameState();
            EngineLoop.Reset();

            string strPlayerLookup = PlayerScenes.m_strLookupURL;
            PlayerScenes.m_strLookupURL = "http://127.0.0.1:" + m_iWebPort + "/d";
            PlayerScenes.Register();
            PlayerScenes.m_strLookupURL = strPlayerLookup;
            EngineLoop.LoadSceneNow(PlayerScenes.LOGIN_SCENE);
            m_Console = new PlayerConsole(TextWriter.Null);
            RunRealtime(() => PlayerConsole.FindObject("JalberoSimpleLogin/confirm_btn") != null, 10f);
        }

        /// <summary>
        /// Logs in with the user's password and waits until the lobby shows the user's nickname,
        /// the loading screen has gone, and fStaySeconds more of the lobby have run.
        /// </summary>
        public void EnterLobby(float fStaySeconds = 3f)
        {
            Execute("type JalberoSimpleLogin/user_name " + m_User.m_strName);
            Execute("type JalberoSimpleLogin/password " + m_User.m_strPassword);
            Execute("click JalberoSimpleLogin/confirm_btn");
            Assert.True(RunRealtime(() => NameShown() == m_User.m_strNickName, 60f), "nickname shown: " + NameShown() + Tail());
            // The loading screen goes once the lobby's data is in; the lobby then stays.
            Assert.True(RunRealtime(() => GameObject.Find("/UILoadRoot") == null, 30f), "loading screen gone" + Tail());
            RunRealtime(() => false, fStaySeconds);
            Assert.Equal(PlayerScenes.LOBBY_SCENE, Application.loadedLevelName);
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
            Click(go);
        }

        public void Click(GameObject go)
        {
            Assert.True(UICamera.Click(go), go.name + " can't be clicked" + Tail());
        }

        /// <summary>
        /// The active child of the object at strParent whose label strLabel reads strText (a list
        /// entry among clones of one name), or null.
        /// </summary>
        public static GameObject FindEntry(string strParent, string strLabel, string strText)
        {
            GameObject goParent = PlayerConsole.FindObject(strParent);
            if (goParent == null)
            {
                return null;
            }
            foreach (Transform child in goParent.transform)
            {
                Transform label = child.Find(strLabel);
                if (child.gameObject.activeInHierarchy && label != null && label.GetComponent<UILabel>() != null
                    && label.GetComponent<UILabel>().text == strText)
                {
                    return child.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// Lets the game run for a while: a panel takes clicks only once its entering tweens are
        /// over (BasePanel), about half a second.
        /// </summary>
        public static void Settle(float fSeconds = 1f)
        {
            RunRealtime(() => false, fSeconds);
        }

        /// <summary>The text of the label at the path, null while it isn't there.</summary>
        public static string LabelText(string strPath)
        {
            GameObject go = PlayerConsole.FindObject(strPath);
            return go == null || go.GetComponent<UILabel>() == null ? null : go.GetComponent<UILabel>().text;
        }

        /// <summary>Whether the object at the path is active in the scene.</summary>
        public static bool IsShown(string strPath)
        {
            return PlayerConsole.FindObject(strPath) != null;
        }

        /// <summary>The user's nickname on the lobby's user info panel, null while it isn't there.</summary>
        public static string NameShown()
        {
            GameObject go = PlayerConsole.FindObject("BY_LbUserInfoPanel/name_lab");
            return go == null ? null : go.GetComponent<UILabel>().text;
        }

        /// <summary>The end of the log, to add to a failing assertion's message.</summary>
        public string Tail()
        {
            string strLog = m_Log.ToString();
            return "\n" + strLog.Substring(Math.Max(0, strLog.Length - 4000));
        }

        // Frames at the game's pace (one frame of game time a frame of real time), as the Player
        // runs them, until the condition holds or the time is up.
        public static bool RunRealtime(Func<bool> condition, float fSeconds)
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

        public void Dispose()
        {
            if (m_OldOut != null)
            {
                Console.SetOut(m_OldOut);
                EngineLoop.Reset();
                EngineLoop.ClearScenes();
                ForgetGameState();
                Application.dataPath = m_strOldDataPath;
                Application.persistentDataPath = m_strOldPersistent;
                Environment.CurrentDirectory = m_strOldDir;
                HttpDispatcher.m_strDPlusURL = m_strOldLookup;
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

        // The game's statics that outlive a scene: the configuration read once per process, the
        // lobby's mediators, the login state and the lobby's player data (props, equipment, money:
        // the boot-to-lobby path never clears them, since a process logs in once).
        public static void ForgetGameState()
        {
            BY_LbData.InitLobbyData();
            BY_LbData.ClearLobbyData();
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
            // (set by the game's fish connection: the lobby's sign-in opens only before it)
            BY_GlobalData.g_bLoginSuccess = false;
            AssetUtil.m_dicAssets.Clear();
            // a request left unanswered by an earlier session would block its type in the next
            BY_LbHttpMsgReq.ClearReqMsg();
        }

        internal static void SetStatic(Type type, string strField, object value)
        {
            type.GetField(strField, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int iPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return iPort;
        }

        // The repository holding Game.csproj: above the test's output, the working folder, or
        // this source file.
        public static string FindRepositoryRoot([CallerFilePath] string strSourceFile = "")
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

        internal static void CopyFolder(string strFrom, string strTo)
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
