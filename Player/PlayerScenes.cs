using System;
using System.IO;
using UnityEngine;
using Happy_BuYu.Lobby;
using Happy_BuYu.Game;

namespace Player
{
    /// <summary>
    /// The game's scenes as the editor saved them: each one's few root objects (cameras, the scene
    /// main script and the objects its public fields point at), registered with the engine under
    /// the names the code loads. The boot scene shows BY_LoadNetConf's status label and, once the
    /// configuration is read, its start object: the login panel.
    /// </summary>
    public static class PlayerScenes
    {
        public const string LOGIN_SCENE = "Login";
        public const string LOBBY_SCENE = "NewLobby";
        public const string GAME_SCENE = "Game";

        // The login panel's view, below Application.dataPath + "/Resources/".
        public const string LOGIN_PANEL_VIEW = "HappyBY/Login/ui/prefab/JalberoSimpleLogin";

        // The project's own layers (its tag manager): the lobby UI, the game UI and the fish
        // drawn by the second fish camera.
        private const int LAYER_LBUI = 8;
        private const int LAYER_GAMEUI = 9;
        private const int LAYER_FISH2 = 10;
        private const int LAYER_UI = 5;

        // The address-lookup service that HttpDispatcher asks (Program's --lookup).
        public static string m_strLookupURL = "http://127.0.0.1:8600/d";

        /// <summary>
        /// The data folder (Application.dataPath): the given one, else 001_HappyBuYu/Data found
        /// upwards from the working folder or from the program's own folder.
        /// </summary>
        public static string FindDataPath(string strGiven)
        {
            if (!string.IsNullOrEmpty(strGiven))
            {
                return Path.GetFullPath(strGiven);
            }
            foreach (string strStart in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                DirectoryInfo dir = new DirectoryInfo(strStart);
                while (dir != null)
                {
                    string strCandidate = Path.Combine(dir.FullName, "001_HappyBuYu", "Data");
                    if (Directory.Exists(strCandidate))
                    {
                        return strCandidate;
                    }
                    dir = dir.Parent;
                }
            }
            return null;
        }

        /// <summary>
        /// The root objects that hold a scene's UI, where the player's screen is read: the boot
        /// scene's own UI, the loading screen, and the UI view the scene's main script loads and
        /// puts at the root (SceneMainScript.InitAsset).
        /// </summary>
        public static string[] UIRootNames(string strScene)
        {
            switch (strScene)
            {
                case LOGIN_SCENE:
                    return new string[] { "LoginUI" };
                case LOBBY_SCENE:
                    return new string[] { "UILoadRoot", "BY_LobbyUI" };
                case GAME_SCENE:
                    return new string[] { "UILoadRoot", "BY_GameUI" };
                default:
                    return new string[0];
            }
        }

        /// <summary>
        /// Sets the layer names and registers the three scenes, the boot scene first (index 0).
        /// </summary>
        public static void Register()
        {
            // HttpDispatcher asks an address-lookup service before its first request: this machine's
            // web server stand-in answers it.
            PokerCommon.Net.HttpDispatcher.m_strDPlusURL = m_strLookupURL;
            LayerMask.SetLayerName(LAYER_LBUI, "LBUI");
            LayerMask.SetLayerName(LAYER_GAMEUI, "GameUI");
            LayerMask.SetLayerName(LAYER_FISH2, "Fish2");

            EngineLoop.ClearScenes();
            EngineLoop.RegisterScene(LOGIN_SCENE, BuildLogin);
            EngineLoop.RegisterScene(LOBBY_SCENE, BuildLobby);
            EngineLoop.RegisterScene(GAME_SCENE, BuildGame);
        }

        /// <summary>
        /// Boot and login: the UI camera, BY_LoadNetConf with its status label, and the login
        /// panel it shows (inactive until then).
        /// </summary>
        private static void BuildLogin()
        {
            GameObject goCamera = NewUICamera("2dCamera", null);
            goCamera.tag = "MainCamera";

            GameObject goUIRoot = NewChild("LoginUI", null);
            goUIRoot.layer = LAYER_UI;
            goUIRoot.AddComponent<UIPanel>();
            UILabel label = NewChild("label", goUIRoot).AddComponent<UILabel>();

            GameObject goLoginPanel = UnityEngine.Object.Instantiate(Resources.Load(LOGIN_PANEL_VIEW)) as GameObject;
            goLoginPanel.name = "JalberoSimpleLogin";
            goLoginPanel.transform.parent = goUIRoot.transform;
            goLoginPanel.SetActive(false);

            BY_LoadNetConf loadNetConf = NewChild("BY_LoadNetConf", null).AddComponent<BY_LoadNetConf>();
            loadNetConf.startGo = goLoginPanel;
            loadNetConf.label = label;
        }

        /// <summary>
        /// The lobby: the 3D camera over the islands, the lobby main script and the loading screen
        /// (UILoadRoot) it fills while the lobby's assets load and destroys afterwards. The lobby
        /// UI itself (with its UI camera "2dCamera") is a view the main script loads.
        /// </summary>
        private static void BuildLobby()
        {
            GameObject goCamera = NewChild("MainCamera", null);
            goCamera.tag = "MainCamera";
            Camera camera = goCamera.AddComponent<Camera>();
            camera.fieldOfView = 60f;
            camera.depth = 0f;

            GameObject goLoadRoot = NewLoadingRoot("UILoadRoot");

            BY_LobbyMain lobbyMain = NewChild("BY_LobbyMain", null).AddComponent<BY_LobbyMain>();
            lobbyMain.m_loadingGo = goLoadRoot;
            lobbyMain.bg_spr = goLoadRoot.transform.Find("bg_spr").GetComponent<UITexture>();
            lobbyMain.present_lab = goLoadRoot.transform.Find("present_lab").GetComponent<UILabel>();
            lobbyMain.m_tips = goLoadRoot.transform.Find("tips_lab").GetComponent<UILabel>();
            lobbyMain.point_spr = goLoadRoot.transform.Find("point_spr").GetComponent<UISprite>();
        }

        /// <summary>
        /// The game: its fish cameras (main, gun, third and the effect cameras the background
        /// switches), the UI camera, the game main script and its loading screen.
        /// </summary>
        private static void BuildGame()
        {
            Camera mainCamera = NewCamera("FishMainCamera", 0f);
            mainCamera.gameObject.tag = "MainCamera";
            Camera gunCamera = NewCamera("FishGunCamera", 2f);
            Camera threeCamera = NewCamera("FishThreeCamera", 1f);
            NewCamera("FishFourCamera", 3f);
            NewCamera("FishFiveCamera", 4f);
            NewCamera("FishBossCamera", 5f);
            NewCamera("FishFigureCamera", 6f);
            NewUICamera("UICamera", null);

            // The sea the guns aim at: BY_GunBase.FireSendMsg casts the gun camera's ray onto it
            // (the fish swim at depth y = -98, on the x-z plane).
            GameObject goSea = NewChild("SeaCollider", null);
            goSea.transform.position = new Vector3(0f, -98f, 0f);
            goSea.AddComponent<BoxCollider>().size = new Vector3(40f, 0.2f, 30f);

            GameObject goLoadRoot = NewLoadingRoot("UILoadRoot");

            BY_GameMain gameMain = NewChild("BY_GameMain", null).AddComponent<BY_GameMain>();
            gameMain.m_mainCamera = mainCamera;
            gameMain.m_mainTwoCamera = gunCamera;
            gameMain.m_mainThreeCamera = threeCamera;
            gameMain.m_loadingGo = goLoadRoot;
            gameMain.present_lab = goLoadRoot.transform.Find("present_lab").GetComponent<UILabel>();
            gameMain.m_tips = goLoadRoot.transform.Find("tips_lab").GetComponent<UILabel>();
            gameMain.point_spr = goLoadRoot.transform.Find("point_spr").GetComponent<UISprite>();
        }

        /// <summary>
        /// A loading screen: its own UI camera, a background, the percentage, a tip and the moving
        /// dots.
        /// </summary>
        private static GameObject NewLoadingRoot(string strName)
        {
            GameObject goLoadRoot = NewChild(strName, null);
            goLoadRoot.layer = LAYER_UI;
            goLoadRoot.AddComponent<UIPanel>().depth = 100;
            Camera loadCamera = NewUICamera("Camera", goLoadRoot).GetComponent<Camera>();
            loadCamera.depth = 10f;
            NewChild("bg_spr", goLoadRoot).AddComponent<UITexture>();
            UILabel presentLab = NewChild("present_lab", goLoadRoot).AddComponent<UILabel>();
            presentLab.text = "0%";
            NewChild("tips_lab", goLoadRoot).AddComponent<UILabel>();
            UISprite pointSpr = NewChild("point_spr", goLoadRoot).AddComponent<UISprite>();
            pointSpr.spriteName = "loading_point";
            pointSpr.transform.localPosition = new Vector3(-2f, -260f, 0f);
            return goLoadRoot;
        }

        private static GameObject NewUICamera(string strName, GameObject goParent)
        {
            GameObject go = NewChild(strName, goParent);
            go.layer = LAYER_UI;
            Camera camera = go.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 1f;
            camera.depth = 1f;
            camera.cullingMask = 1 << LAYER_UI;
            go.AddComponent<UICamera>();
            return go;
        }

        // A fish camera: above the sea, looking down at it (the guns sit at its bottom edge).
        private static Camera NewCamera(string strName, float fDepth)
        {
            Camera camera = NewChild(strName, null).AddComponent<Camera>();
            camera.depth = fDepth;
            camera.fieldOfView = 60f;
            camera.transform.position = new Vector3(0f, -88f, 0f);
            camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            return camera;
        }

        private static GameObject NewChild(string strName, GameObject goParent)
        {
            GameObject go = new GameObject(strName);
            if (goParent != null)
            {
                go.transform.parent = goParent.transform;
                go.layer = goParent.layer;
            }
            return go;
        }
    }
}
