/*
 * Runs the fishing game's scene startup, loading screen and shutdown on top of SceneMainScript,
 * whose lifecycle hooks it overrides. InitBefore fills BY_GlobalData with connection and room
 * settings, using debug presets when no user ID was passed in, and copies them into the GDUtil
 * global parameters. GetMainInitInfo then reads those parameters to describe asset loading, socket
 * and web dispatchers, the main UI prefab and music. While loading, a progress label, rotating
 * tips and a stepping dot animate; InitFinal loads fish data and removes the loading screen two
 * seconds later. Static flags shared with the quit and pause handlers decide when the Windows
 * player may close or return to the lobby.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PokerCommon;
using PokerCommon.Util;
using PokerCommon.Resource;
using PokerCommon.MsgIntercept.Interface;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerBase;
using PokerCommon.Net.HttpImpl;
using PokerUtil;
using Common.Panel;

namespace Happy_BuYu.Game
{
    public class BY_GameMain : SceneMainScript
    {
        /// <summary>
        /// Message key broadcast through InsideMsgUtil in InitFinal, once all scene assets have
        /// finished loading.
        /// </summary>
        public const string RESOURCE_SUCCESS = "resourceSuccess";

        /// <summary>
        /// Handed to AssetBundleLoad in GetMainInitInfo on the bundle path; Destory unloads every
        /// bundle it holds at teardown.
        /// </summary>
        private List<AssetBundle> m_lisAssetBundle = new List<AssetBundle>();

        public Camera m_mainCamera;
        public Camera m_mainTwoCamera;
        public Camera m_mainThreeCamera;

        public GameObject m_loadingGo;
        public UILabel m_tips;
        public UISprite point_spr;
        public UILabel present_lab;


        /// <summary>
        /// Local position of the loading dot, captured in AwakeInitInfo; Update returns the dot
        /// here after it passes x = 70.
        /// </summary>
        private Vector3 m_vec3StartPos;
        /// <summary>
        /// Millisecond timestamp of the last dot step, compared in Update to pace the animation.
        /// </summary>
        private long m_iLastAniTime;
        /// <summary>
        /// Millisecond UTC timestamp of the last pause; zero means the application has not been
        /// paused since this script started.
        /// </summary>
        private long m_pauseTime;

        /// <summary>
        /// Static, so it outlives this instance; while false, closing the Windows player asks for
        /// confirmation first. quitApplication sets it to true and InitFinal resets it.
        /// </summary>
        public static bool m_bQuitAllGame = false;

        /// <summary>
        /// Delegate passed to the exit confirmation box; it is built in InitBefore, so a quit
        /// request before then would pass null.
        /// </summary>
        public MessageCallBack quitApp;

        /// <summary>
        /// Loads the center server files and config before anything else reads them. Window closing
        /// stays blocked until DestroyLoad runs.
        /// </summary>
        protected override void AwakeInitInfo()
        {
            BY_CenterServerManage.LoadFile();
            BY_CenterServerManage.LoadConfig();

            BY_GlobalMethod.SetDesignInfo();

            // The dot's starting position must be captured before Update starts moving it.
            m_vec3StartPos = point_spr.transform.localPosition;
            QualitySettings.antiAliasing = 0;

			BY_GlobalData.m_bCanCloseWindows = false;
        }

        /// <summary>
        /// The order matters: SetRunData must fill BY_GlobalData before GetConfData copies those
        /// values into the GDUtil global parameters.
        /// </summary>
        protected override void InitBefore()
        {
            quitApp = new MessageCallBack(quitApplication);

            GDUtil.init(typeof(BY_GamePlayerNode), typeof(BY_GameTableItem), typeof(BY_GameGlobalParam), false);
            // Shows the first tip after 0.1 s, then a new random tip every 4 s until InitFinal
            // cancels it.
            InvokeRepeating("ChangeTips", 0.1f, 4);

            SetRunData();
            GetConfData();
        }

        // 设置单机调试参数
        private void SetRunData()
        {
            // A nonzero user ID means real launch data is already present, so it is only logged.
            // Otherwise the block below picks one of the fixed debug presets.
            if (BY_GlobalData.g_iUserID != 0)
            {
                Debug.Log("userId:" + BY_GlobalData.g_iUserID);
                Debug.Log("m_szIp:" + BY_GlobalData.m_szIp);
                Debug.Log("m_iPort:" + BY_GlobalData.m_iPort);
                Debug.Log("m_roomStatus:" + BY_GlobalData.m_serverRoomType);
                Debug.Log("m_serverId:" + BY_GlobalData.m_iServerID);
            }
            else
            {
                // Only the branch matching this value runs; with 3, the later of the two room-type
                // assignments in that branch is the one kept.
                int iResInt = 3;
                if (iResInt == 1)
                {
                    BY_GlobalData.g_iUserID = 32596059;
                    BY_GlobalData.g_szUserToken = "YOUR_USER_TOKEN";

                    BY_GlobalData.m_szIp = "203.0.113.29";
                    BY_GlobalData.m_iPort = 24737;
                    BY_GlobalData.m_serverRoomType = BY_GlobalData.SERVER_ROOM_TYPE.ROOM_RAINBOW_ISLAND2;
                }
                else if (iResInt == 2)
                {
                    BY_GlobalData.g_iUserID = 37753127;
                    BY_GlobalData.g_szUserToken = "1111";

                    BY_GlobalData.m_szIp = "172.18.0.121";
                    BY_GlobalData.m_iPort = 24950;
                    BY_GlobalData.m_serverRoomType = BY_GlobalData.SERVER_ROOM_TYPE.ROOM_RAINBOW_ISLAND3;
                }
                else if (iResInt == 3)
                {
                    BY_GlobalData.g_iUserID = 917;
                    BY_GlobalData.g_szUserToken = "1111";

                    BY_GlobalData.m_szIp = "192.168.9.42";
                    BY_GlobalData.m_iPort = 19493;
                    BY_GlobalData.m_serverRoomType = BY_GlobalData.SERVER_ROOM_TYPE.ROOM_RAINBOW_ISLAND;
					BY_GlobalData.m_serverRoomType = BY_GlobalData.SERVER_ROOM_TYPE.ROOM_ANCIENT_TEMPLE3;
                }
            }

            // Room-specific singletons and the window title both depend on the room type resolved
            // above.
            BY_RoomContain.SetInstance(BY_GlobalData.m_serverRoomType);

            // 重置窗口标题
            PlatformAPI.SetWindowTitle("波克捕鱼-" + BY_RoomProfiles.GetRoomName((int)BY_GlobalData.m_serverRoomType) + "-" + BY_RoomProfiles.GetRoomBet((int)BY_GlobalData.m_serverRoomType));
        }

        /// <summary>
        /// Copies connection, identity and room settings into the shared BY_GameGlobalParam that
        /// GetMainInitInfo and the network layer later read.
        /// </summary>
        private void GetConfData()
        {
            BY_GameGlobalParam gameGP = GDUtil.globalParams as BY_GameGlobalParam;

            gameGP.SetGameInfo(BY_GlobalData.m_szIp, BY_GlobalData.m_iPort, BY_GlobalData.m_szIntranetIp, BY_GlobalData.m_iIntranetPort);
            gameGP.m_iUserId = BY_GlobalData.g_iUserID;
            gameGP.m_strUserToken = BY_GlobalData.g_szUserToken;
            gameGP.m_iServerId = BY_GlobalData.m_iServerID;
            gameGP.m_strVersionNum = "V3.0";
            gameGP.m_iNowVerType = 1;
            gameGP.m_iRoomType = BY_GlobalData.m_serverRoomType;

            gameGP.SetProxyInfo(BY_GlobalData.m_szProxyIp, BY_GlobalData.m_iProxyPort);

            // The room's allowed fish types decide which gold values are cached below. A duplicate
            // type just overwrites the same dictionary entry.
            gameGP.m_lisCanCreateFishType = BY_RoomProfiles.GetRoomUseFish((int)gameGP.m_iRoomType);

            // 缓存金币数据
            for (int i = 0; i < gameGP.m_lisCanCreateFishType.Count; ++i)
            {
                int iFishType = gameGP.m_lisCanCreateFishType[i];
                gameGP.m_dicFishGlodMap[iFishType] = BY_FishProfiles.GetFishGoldNum(iFishType);
            }
        }

        /// <summary>
        /// Builds the loading plan that the base class executes. It reads connection values from
        /// GDUtil.globalParams, so it depends on GetConfData having run.
        /// </summary>
        protected override SceneMainInitInfo GetMainInitInfo()
        {
            SceneMainInitInfo sceneMainInitInfo = new SceneMainInitInfo();

            sceneMainInitInfo.m_bLoadAsset = true;
            GameObject goResourceContainer = new GameObject("wearseHouse");
            ResourceDataInfo resourceDataInfo = new ResourceDataInfo();
            // Two loading paths share the UI and dynamic scan modes. One loads through the
            // Resources mechanism; the other scans the XML asset path and loads from asset
            // bundles, whose list is kept here so Destory can unload it.
            if (BY_GlobalMethod.IfResourcesLoad() == true)
            {
                resourceDataInfo.assetScanMode = new BY_AssetUIResourceMode();
                resourceDataInfo.lisOtherAssetScanMode.Add(new AssetScanResourceXmlMode("Game/GameAssetPath", "Game"));
                resourceDataInfo.lisOtherAssetScanMode.Add(new BY_AssetDynamicScanMode());
                resourceDataInfo.assetLoad = goResourceContainer.AddComponent<AssetResourceLoad>();
            }
            else
            {
                AssetScanXmlMode assetScanXmlMode = goResourceContainer.AddComponent<AssetScanXmlMode>();
                assetScanXmlMode.Init("Game/GameAssetPath", "Game");

                resourceDataInfo.assetScanMode = new BY_AssetUIResourceMode();
                resourceDataInfo.lisOtherAssetScanMode.Add(assetScanXmlMode);
                resourceDataInfo.lisOtherAssetScanMode.Add(new BY_AssetDynamicScanMode());
                AssetBundleLoad assetBundleLoad = goResourceContainer.AddComponent<AssetBundleLoad>();
                assetBundleLoad.SetLisAssetBundle(m_lisAssetBundle);
                resourceDataInfo.assetLoad = assetBundleLoad;
            }

            resourceDataInfo.iType = 0;
            resourceDataInfo.wearhouses = goResourceContainer;
            sceneMainInitInfo.m_lisResourceDataInfos.Add(resourceDataInfo);

            sceneMainInitInfo.dispatcherInitInfo.m_dispatcherKey = GDUtil.globalParams.m_strKey;
            sceneMainInitInfo.dispatcherInitInfo.m_strIp = GDUtil.globalParams.m_strIP;
            sceneMainInitInfo.dispatcherInitInfo.m_iPort = GDUtil.globalParams.m_iPort;
            sceneMainInitInfo.dispatcherInitInfo.m_strIntranetIp = GDUtil.globalParams.m_strIntranetIP;
            sceneMainInitInfo.dispatcherInitInfo.m_iIntranetPort = GDUtil.globalParams.m_iIntranetPort;
            sceneMainInitInfo.dispatcherInitInfo.m_strProxyIp = GDUtil.globalParams.m_strProxyIp;
            sceneMainInitInfo.dispatcherInitInfo.m_iProxyPort = GDUtil.globalParams.m_iProxyPort;

            // The HTTP dispatcher exists only when this platform flag is set. It is attached to
            // the Camera.main object and uses the web URL as both its key and its backup URL.
            if (GamePlatform.Instance().m_bRMBInfull == true)
            {
                BY_GlobalData.g_strWebKey = BY_CenterServerManage.GetWebUrl();
                DispatcherInitInfo webInitInfo = new DispatcherInitInfo();
                webInitInfo.m_type = DispatcherInitInfo.DispathcerType.HTTP;
                webInitInfo.m_dispatcherKey = BY_GlobalData.g_strWebKey;
                webInitInfo.m_aesDec = new HttpAesDecMd5();
                webInitInfo.m_logicDataBale = new HttpLogicDataPackDefault(BY_GlobalData.g_iUserID, BY_GlobalData.g_szUserToken);
                webInitInfo.m_httpDataPack = new HttpDataPackDefault();
                webInitInfo.m_strURL = BY_GlobalData.g_strWebKey;
                webInitInfo.m_strBakURL = BY_GlobalData.g_strWebKey;

                SimpleMsgDispatchCenter simpleMsgDispatchCenter = Camera.main.gameObject.AddComponent<SimpleMsgDispatchCenter>();
                simpleMsgDispatchCenter.Init(webInitInfo);
                simpleMsgDispatchCenter.AddCommand(new BY_GameWebNetCmd());
                simpleMsgDispatchCenter.StartAction(false);
            }

            sceneMainInitInfo.m_bInitUIAsset = true;
            sceneMainInitInfo.m_sMainUIAssetPath = "Game/ui/prefab/BY_GameUI";
            sceneMainInitInfo.m_sMainUIPanelNameSpace = "Happy_BuYu.Game";
            sceneMainInitInfo.m_sMainUIAssetType = 0;
            sceneMainInitInfo.m_lisGameLogicCommand.Add(new BY_GameLogicCommand());

            sceneMainInitInfo.musicInitInfo.defaultMusicPath = "Game/music";
            sceneMainInitInfo.musicInitInfo.default2DEffVolum = BY_GlobalData.g_f2DEffVolum;
            sceneMainInitInfo.musicInitInfo.defaultBgVolum = BY_GlobalData.g_fBgVolum;

            return sceneMainInitInfo;
        }

        // 当前加载
        public override void CallBackCurrentProcess(int iCurNum, int iCurLoadTotalNum, int iCurLoadFinishalNum, int iTotalNum)
        {
            float iCurRate = ((float)iCurNum / (float)iCurLoadTotalNum) * (1f / iTotalNum) + ((float)(iCurLoadFinishalNum - 1) / (float)iTotalNum);
            present_lab.text = (int)(iCurRate*100f) + "%";
        }

        /// <summary>
        /// Runs once loading is complete. The loading screen stays up for two more seconds, and
        /// window closing stays blocked until DestroyLoad runs.
        /// </summary>
        protected override void InitFinal()
        {
            InsideMsgUtil.SendInsideMsg(RESOURCE_SUCCESS, string.Empty);

            CancelInvoke("ChangeTips");
            Invoke("DestroyLoad", 2f);

            BY_GlobalData.g_bPlayerDead = false;

            // The game's own cursor: its textures are among the assets just loaded.
            gameObject.AddComponent<BY_MouseCursor>();

            m_bQuitAllGame = false;
            FishTrackUtil.LoadAllTrackData();
            FishScriptUtil.LoadAllScriptData();
            FishRandSwatchUtil.LoadAllRandSwatchData();
            FishTollGateUtil.LoadAllTollGateData();
            // Lineup data is loaded per room type, unlike the other fish data sets loaded here.
            FishLineupUtil.LoadAllFishLieupData((int)BY_GlobalData.m_serverRoomType);
            BY_BossAppearTrackUtil.LoadAllTrackData();
        }

        private void ChangeTips()
        {
            m_tips.text = BY_LoadTipsProfiles.GetRandomTips();
        }

        /// <summary>
        /// The only place window closing is re-enabled. Destroying m_loadingGo also stops the dot
        /// animation in Update.
        /// </summary>
        private void DestroyLoad()
        {
            BY_GlobalData.m_bCanCloseWindows = true;
            Destroy(m_loadingGo);
        }


        /// <summary>
        /// Assigns each UI panel component to its slot in the UI mediator singleton. The else-if
        /// chain gives a component only the first type it matches, a later component of the same
        /// type overwrites an earlier one, and unmatched components are ignored.
        /// </summary>
        protected override void OtherInitMediator(List<IGameLogicMediator> lisMediators, List<Component> lisComponents)
        {
            BY_UIMediator uiMediator = BY_UIMediator.CreateInstance();

            for (int i = 0; i < lisComponents.Count; ++i)
            {
                if (lisComponents[i] is BY_ActivityPanel)
                {
                    uiMediator.m_activityPanel = lisComponents[i] as BY_ActivityPanel;
                }
                else if (lisComponents[i] is BY_OperationPanel)
                {
                    uiMediator.m_operationPanel = lisComponents[i] as BY_OperationPanel;
					// These two panels are also exposed through static instance fields so that
					// code outside the mediator can reach them.
					BY_OperationPanel.instance = lisComponents[i] as BY_OperationPanel;
                }
                else if (lisComponents[i] is BY_PlaneInfoPanel)
                {
                    uiMediator.m_planeInfoPanel = lisComponents[i] as BY_PlaneInfoPanel;
					BY_PlaneInfoPanel.instance = lisComponents[i] as BY_PlaneInfoPanel;
                }
                else if (lisComponents[i] is BY_PlayMainPanel)
                {
                    uiMediator.m_playMainPanel = lisComponents[i] as BY_PlayMainPanel;
                }
                else if (lisComponents[i] is BY_DropPanel)
                {
                    uiMediator.m_dropPanel = lisComponents[i] as BY_DropPanel;
                }
                else if (lisComponents[i] is BY_SelectPanel)
                {
                    uiMediator.m_selectPanel = lisComponents[i] as BY_SelectPanel;
                }
                else if (lisComponents[i] is BY_BullPanel)
                {
                    uiMediator.m_bullPanel = lisComponents[i] as BY_BullPanel;
                }
                else if (lisComponents[i] is BY_CookTaskPanel)
                {
                    uiMediator.m_cookTaskPanel = lisComponents[i] as BY_CookTaskPanel;
                }
                else if (lisComponents[i] is BY_NewPropPanel)
                {
                    uiMediator.m_newPropPanel = lisComponents[i] as BY_NewPropPanel;
                }
                else if (lisComponents[i] is BY_CentTipsPanel)
                {
                    uiMediator.m_centTipsPanel = lisComponents[i] as BY_CentTipsPanel;
                }
                else if (lisComponents[i] is BY_PlayEffectPanel)
                {
                    uiMediator.m_playEffectPanel = lisComponents[i] as BY_PlayEffectPanel;
                }
                else if (lisComponents[i] is BY_LotteryInfoPanel)
                {
                    uiMediator.m_lotteryInfoPanel = lisComponents[i] as BY_LotteryInfoPanel;
                }
                else if (lisComponents[i] is BY_ChooseLotteryPanel)
                {
                    uiMediator.m_chooseLotteryPanel = lisComponents[i] as BY_ChooseLotteryPanel;
                }
                else if (lisComponents[i] is BY_EquipmentPanel)
                {
                    uiMediator.m_equipmentPanel = lisComponents[i] as BY_EquipmentPanel;
                }
                else if (lisComponents[i] is BY_ExpressPanel)
                {
                    uiMediator.m_expressPanel = lisComponents[i] as BY_ExpressPanel;
                }
                else if (lisComponents[i] is BY_DupRewardPanel)
                {
                    uiMediator.m_dupRewardPanel = lisComponents[i] as BY_DupRewardPanel;
                }
                else if (lisComponents[i] is BY_UsePropPanel)
                {
                    uiMediator.m_usePropPanel = lisComponents[i] as BY_UsePropPanel;
                }
                else if (lisComponents[i] is BY_SettingPanel)
                {
                    uiMediator.m_settingPanel = lisComponents[i] as BY_SettingPanel;
                }
                else if (lisComponents[i] is BY_MaskPanel)
                {
                    uiMediator.m_maskPanel = lisComponents[i] as BY_MaskPanel;
                }
                else if (lisComponents[i] is BY_GunTipsPanel)
                {
                    uiMediator.m_gunTipsPanel = lisComponents[i] as BY_GunTipsPanel;
                }
                else if (lisComponents[i] is BY_ActivityExchangePanel)
                {
                    uiMediator.m_activityExchangePanel = lisComponents[i] as BY_ActivityExchangePanel;
                }
                else if (lisComponents[i] is BY_ActivityRewardPanel)
                {
                    uiMediator.m_activityRewardPanel = lisComponents[i] as BY_ActivityRewardPanel;
                }
                else if (lisComponents[i] is BY_ActivityScorePanel)
                {
                    uiMediator.m_activityScorePanel = lisComponents[i] as BY_ActivityScorePanel;
                }
                else if (lisComponents[i] is BY_ActivityRulePanel)
                {
                    uiMediator.m_activityRulePanel = lisComponents[i] as BY_ActivityRulePanel;
                }
                else if (lisComponents[i] is BY_ActivityResultPanel)
                {
                    uiMediator.m_activityResultPanel = lisComponents[i] as BY_ActivityResultPanel;
                }
                else if (lisComponents[i] is BY_DupInfoPanel)
                {
                    uiMediator.m_dupInfoPanel = lisComponents[i] as BY_DupInfoPanel;
                }
                else if (lisComponents[i] is BY_SmallGamePanel)
                {
                    uiMediator.m_smallGamePanel = lisComponents[i] as BY_SmallGamePanel;
                }
            }
        }

        /// <summary>
        /// Attaches each child panel listed for the main UI prefab under its named anchor, then
        /// initialises the shared common panels under Anchor_Center.
        /// </summary>
        protected override void SetMainUIGO(GameObject mainUIGo)
        {
            List<BY_SonPanelInfo> lisSonPanelInfo = BY_GlobalUIConfInfo.GetSonPanel(m_sceneMainInitInfo.m_sMainUIAssetPath);

            GameObject goAnchor = null;
            BY_SonPanelInfo son = null;
            Vector3 localLocation = Vector3.zero;
            for (int i = 0; i < lisSonPanelInfo.Count; ++i)
            {
                son = lisSonPanelInfo[i];

                goAnchor = PokerUtil.TransforUtil.GetBone(son.m_anchorName, mainUIGo.transform).gameObject;

                GameObject go = AssetUtil.GetAsset(0, son.m_path) as GameObject;
                go.name = son.m_name;
                go.SetActive(true);

                localLocation = go.transform.localPosition;
                // The local position is read before re-parenting and written back after it, so the
                // prefab keeps its authored offset relative to the new anchor.
                go.transform.parent = goAnchor.transform;
                go.transform.localPosition = localLocation;
                go.transform.localScale = Vector3.one;
                BY_GlobalMethod.SetLayer(go.transform, "GameUI");
            }


            goAnchor = PokerUtil.TransforUtil.GetBone("Anchor_Center", mainUIGo.transform).gameObject;
            if (goAnchor != null)
            {
                BYCM_PanelManage.InitCMPanel(goAnchor, "GameUI");
            }
        }

        /// <summary>
        /// Tears down both socket dispatchers, the toll gate and UI mediator singletons, and all
        /// loaded assets. Unity's Unload(true) on each bundle also destroys the objects loaded from
        /// it.
        /// </summary>
        protected override void Destory()
        {
            Debug.Log("=================Destroy=====================");

            BY_GameGlobalParam gameParam = GDUtil.globalParams as BY_GameGlobalParam;
            DispatcherUtil.DestorySocketDispatcher(gameParam.m_strFishChildKey);
            DispatcherUtil.DestorySocketDispatcher(gameParam.m_strKey);

            BY_FishTollGate.m_instance = null;

            AssetUtil.DestoryAsset();

            BY_UIMediator.ReleaseInstance();

            for (int i = 0; i < m_lisAssetBundle.Count; ++i)
            {
                m_lisAssetBundle[i].Unload(true);
            }
        }

        void OnApplicationPause(bool bPause)
        {
            if (bPause == true)
            {
                // Ticks / 10000 converts 100-nanosecond ticks to milliseconds.
                m_pauseTime = DateTime.UtcNow.Ticks / 10000;
            }
            else
            {
                if (GamePlatform.Instance().m_bSwitchAccount == true)
                {
                    // Clears the parsed flag so the command line is read again, and a new user
                    // name from an account switch is picked up.
                    CmdlineManager.m_bParsed = false;

                    if (CmdlineManager.GetUserName() != string.Empty)
                    {
                        BY_GlobalData.g_szUserName = CmdlineManager.GetUserName();
                        BY_GlobalData.g_szPassword = CmdlineManager.GetPassWord();
                        Debug.LogError("Application Resume uname:" + BY_GlobalData.g_szUserName);
                        BY_GlobalData.g_bLobbyAuthenSuccess = false;
                        BY_GlobalData.g_bUserNameLogin = true;
                        GamePlatform.Instance().LeaveGameToLobby();
                        return;
                    }
                }

                if (m_pauseTime == 0)
                {
                    return;
                }

                long currentTime = DateTime.UtcNow.Ticks / 10000;
                // A pause longer than 40000 ms, that is 40 seconds, sends the player back to the
                // lobby. Shorter pauses resume the game in place.
                if (currentTime - m_pauseTime > 40000)
                {
                    GamePlatform.Instance().LeaveGameToLobby();
                }
            }
        }

        /// <summary>
        /// On the Windows player, quitting is cancelled while loading is still showing. After
        /// loading, it is cancelled and replaced by a confirmation box until quitApplication sets
        /// m_bQuitAllGame.
        /// </summary>
        void OnApplicationQuit()
        {
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                if (BY_GlobalData.m_bCanCloseWindows == false)
                {
                    Application.CancelQuit();
                    return;
                }

                if (m_bQuitAllGame == false)
                {
                    BY_MessageBoxPanel.Instance.NormalBox("确定退出游戏？", quitApp);
                    Application.CancelQuit();
                    return;
                }
            }
        }

        /// <summary>
        /// Confirmation callback: sends message 118 with leave reason 1 on the fish child
        /// dispatcher, then marks the exit as confirmed before leaving to the lobby, so a later
        /// quit request is not intercepted again.
        /// </summary>
        private void quitApplication()
        {
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                RecordLeaveReasonDef leaveReason = new RecordLeaveReasonDef();
                leaveReason.cReason = 1;
                DispatcherUtil.SendMsg(118, leaveReason, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                m_bQuitAllGame = true;
                GamePlatform.Instance().LeaveGameToLobby();
            }
        }

        private void OnGUI()
        {
        }

        /// <summary>
        /// Steps the loading dot while the loading screen exists. The local DateTime.Now is used
        /// here, while pauses use UTC.
        /// </summary>
        void Update()
        {
            // loading动画
            if (m_loadingGo != null)
            {
                long currentTime = DateTime.Now.Ticks / 10000;
                // Steps every 400 ms. A negative difference, such as after the clock moves
                // backwards, also triggers a step, so the animation cannot stall.
                if ((currentTime - m_iLastAniTime) > 400 || (currentTime - m_iLastAniTime) < 0)
                {
                    m_iLastAniTime = currentTime;
                    // Moves the dot right by 36 until x reaches 70, then jumps back. Example:
                    // starting at x = -2, it goes -2, 34, 70, then back to -2.
                    if (point_spr.gameObject.transform.localPosition.x >= 70f)
                    {
                        point_spr.gameObject.transform.localPosition = m_vec3StartPos;
                    }
                    else
                    {
                        point_spr.gameObject.transform.localPosition += new Vector3(36f, 0f, 0f);
                    }
                }
            }
        }
    }
}
