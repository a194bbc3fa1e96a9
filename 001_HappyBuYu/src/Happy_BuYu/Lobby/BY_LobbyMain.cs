/*
 * Runs the lobby scene's startup, loading display, per-frame work and shutdown through
 * SceneMainScript's override hooks. AwakeInitInfo sizes the window and quality and loads the
 * server config. InitBefore works out the user identity and writes it into GDUtil's global
 * parameters, which GetMainInitInfo then reads, so it relies on that hook having run first.
 * GetMainInitInfo builds the asset scan/load setup (Resources or AssetBundles), the HTTP
 * dispatchers, the main UI path, commands, mediators and music. SetMainUIGO attaches son panels to
 * anchors, and the loading screen shows progress until DestroyLoad removes it and starts periodic
 * anti-aliasing checks fed by the frame counts that Update collects. Pause, quit and Destory
 * handle resume logins, guarded closing and AssetBundle unloading.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerUtil;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using PokerCommon.MsgIntercept;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Resource;
using Happy_BuYu.UITool;
using PokerBase;
using PokerCommon.Net.HttpImpl;
using Happy_BuYu.Common;
using PokerCommon;
using Common.Panel;
using System;
using Happy_BuYu.Game;
namespace Happy_BuYu.Lobby
{
    public class BY_LobbyMain : SceneMainScript
    {

        public UITexture bg_spr;

        /// <summary>
        /// Receives the percentage text from CallBackCurrentProcess and SetExtraLoadingProcess.
        /// </summary>
        public UILabel present_lab;

        /// <summary>
        /// Inside-message names: InitFinal sends LOADING_SUCCESS and DelayDestroyLoad sends
        /// DESTORY_LOAD.
        /// </summary>
        public const string LOADING_SUCCESS = "LobbyLoadSucc";
        public const string DESTORY_LOAD = "DestoryLoading"; 

        /// <summary>
        /// Loading screen root. While it is non-null, Update animates the dot and ignores the back
        /// key. DelayDestroyLoad re-finds it by name, destroys it and sets it to null.
        /// </summary>
        public GameObject m_loadingGo = null;
        public UILabel m_tips = null;
        public UISprite point_spr = null;
        /// <summary>
        /// Start position of point_spr, captured in AwakeInitInfo. The dot animation jumps back
        /// here once x reaches 70.
        /// </summary>
        private Vector3 m_vec3StartPos ;
        /// <summary>
        /// Millisecond timestamp (DateTime ticks / 10000) of the last dot step.
        /// </summary>
        private long m_iLastAniTime = 0;
        /// <summary>
        /// Time.time deadline for a second back-key press; 0 means no press is pending.
        /// </summary>
        private float m_fQuitClickTime = 0;

        /// <summary>
        /// UTC seconds (ticks / 10,000,000) when the app went to background; 0 means it was never
        /// paused, so resume skips the timeout check.
        /// </summary>
        private long m_pauseTime = 0;

        /// <summary>
        /// Handed to AssetBundleLoad through SetLisAssetBundle only in the AssetBundle branch of
        /// GetMainInitInfo.
        /// </summary>
        private List<AssetBundle> m_lisAssetBundle = new List<AssetBundle>(); //用于在销毁去掉已经加载的AssetBundle  耗内存

        /// <summary>
        /// Frame sampling: m_fLeftTime counts down one-second windows and m_iTmpFrameCount counts
        /// frames inside the current one. m_iFrameCount keeps the last window's count, and the two
        /// uint totals add up frames and windows for PerformanceCheck's average.
        /// </summary>
        const float MaxLogTime = 1.0f;
        float m_fLeftTime = MaxLogTime;
        int m_iFrameCount;
        int m_iTmpFrameCount;
        uint m_iTotalFrameCount = 0;
        uint m_iTotalFrameTime = 0;

        protected override void AwakeInitInfo()
        {
            
            BY_GlobalMethod.SetDesignInfo();
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                Application.runInBackground = true;
                QualitySettings.SetQualityLevel(3);
                QualitySettings.antiAliasing = 4;
                int iScreenWidth = PokerUtil.UnityWindowMsg.GetSystemMetrics(0);
                int iScreenHeight = PokerUtil.UnityWindowMsg.GetSystemMetrics(1);
                // Picks a windowed size from the screen size. For example, 1920x1080 gives
                // 1440x862, exactly 1440x900 gives 1280x766, 1366x768 gives 1200x720, and anything
                // at or below 1200 wide or 720 high gives 1024x614.
                if (iScreenWidth > 1440 && iScreenHeight > 900)
                {
                    Screen.SetResolution(1440, 862, false);
                }
                else if (iScreenWidth == 1440 && iScreenHeight == 900)
                {
                    Screen.SetResolution(1280, 766, false);
                }
                else if (iScreenWidth > 1200 && iScreenHeight > 720)
                {
                    Screen.SetResolution(1200, 720, false);
                }
                else
                {
                    Screen.SetResolution(1024, 614, false);
                }
            }
            else
            {
                // Non-Windows players run without multisample anti-aliasing; PerformanceCheck
                // adjusts the level only on Windows.
                QualitySettings.antiAliasing = 0;
            }

            //--载入配置文件
            BY_CenterServerManage.LoadFile();
            BY_CenterServerManage.LoadConfig();
            // point_spr must be assigned here. Its position is read before DelayDestroyLoad later
            // sets the field to null.
            m_vec3StartPos = point_spr.transform.localPosition;

            System.Environment.CurrentDirectory = Application.dataPath + "/../";//修正dll读取相对路径的文件出错问题
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                PokerWin32Notifier.setBootOk();
            }
            PlatformAPI.SetWindowTitle("欢乐捕鱼");
            // Blocks window closing in OnApplicationQuit until DelayDestroyLoad sets this back to
            // true after loading.
            BY_GlobalData.m_bCanCloseWindows = false;

            
        }

        protected override void InitBefore()
        {

            //--显示Loading文字
            ChangeTips();

            // Identity is filled only while no user ID is set, in this order: command-line ID with
            // token (plus name if given), else command-line name with password, else the
            // PlayerPrefs name and password when fast registration is allowed, else the ID and
            // token from the loaded config.
            if (BY_GlobalData.g_iUserID == 0)
            {
                if (CmdlineManager.GetUserID() != 0)
                {
                    BY_GlobalData.g_iUserID = CmdlineManager.GetUserID();
                    BY_GlobalData.g_szUserToken = CmdlineManager.GetUserToken();
                    if (CmdlineManager.GetUserName() != String.Empty)
                        BY_GlobalData.g_szUserName = CmdlineManager.GetUserName();
                }
                else if (CmdlineManager.GetUserName() != String.Empty)
                {
                    BY_GlobalData.g_szUserName = CmdlineManager.GetUserName();
                    BY_GlobalData.g_szPassword = CmdlineManager.GetPassWord();
                    BY_GlobalData.g_bUserNameLogin = true;
                }
                else if (Happy_BuYu.Common.GamePlatform.Instance().m_bCanFastReg)
                {
                    BY_GlobalData.g_bUserNameLogin = true;
                    BY_GlobalData.g_szUserName = PlayerPrefs.GetString("userNameKey",string.Empty);
                    // The saved password is read only for a non-empty saved name; an empty name
                    // leaves g_szPassword unchanged.
                    if (BY_GlobalData.g_szUserName != string.Empty)
                        BY_GlobalData.g_szPassword = PlayerPrefs.GetString("userPassedKey");
                }
                else
                {
                    BY_GlobalData.g_iUserID = BY_CenterServerManage.m_iConfigUserId;
                    BY_GlobalData.g_szUserToken = BY_CenterServerManage.m_szConfigUserToken;
                }
            }

            // GDUtil is set up with the lobby's player, table and global-param types before its
            // globalParams fields are written below.
            GDUtil.init(typeof(BY_GamePlayerNode), typeof(BY_GameTableItem), typeof(BY_GameGlobalParam), false);

            GDUtil.globalParams.m_iGameId = 247;
            GDUtil.globalParams.m_strVersionNum = BY_CenterServerManage.m_sVersion;
            GDUtil.globalParams.m_iServerId = 0;
            GDUtil.globalParams.SetGameInfo(BY_CenterServerManage.GetWebUrl(), BY_CenterServerManage.GetWebBackUrl());

            //--这里更改与服务器的链接识别
            if (BY_GlobalData.g_iUserID > 0 && BY_GlobalData.g_szUserToken != String.Empty)
            {
                // Copied only for a positive ID with a non-empty token. Otherwise globalParams
                // keeps its existing user fields, which GetMainInitInfo passes on to
                // HttpLogicDataPackDefault.
                GDUtil.globalParams.m_iUserId = BY_GlobalData.g_iUserID;
                GDUtil.globalParams.m_strUserToken = BY_GlobalData.g_szUserToken;
            }
        }

        protected override SceneMainInitInfo GetMainInitInfo()
        {
       
            SceneMainInitInfo info = new SceneMainInitInfo();
            info.m_bLoadAsset = true;

            //--创建AssetBundle读取UI实例的对象
            GameObject wearseHouse = new GameObject("wearseHouse");
            // One ResourceDataInfo describes how lobby assets are scanned and loaded. Its loader
            // and, in the AssetBundle case, its XML scanner are components on the wearseHouse
            // object created above.
            ResourceDataInfo resourceDataInfo = new ResourceDataInfo();

            // Both branches use BY_AssetUIResourceMode as the main scan mode and the
            // NewLobby/LobbyAssetPath list keyed Lobby. They differ in the loader
            // (AssetResourceLoad or AssetBundleLoad) and in whether the XML scanner is a plain
            // object or a component.
            if (BY_GlobalMethod.IfResourcesLoad() == true)
            {
                //--如果Resource加载资源文件 提取资源读取模式 使用Resources.Load
                resourceDataInfo.assetScanMode = new BY_AssetUIResourceMode();

                //--仿制Resource的读取方式
                resourceDataInfo.assetLoad = wearseHouse.AddComponent<AssetResourceLoad>();
                //资源列表
                AssetScanResourceXmlMode resourceXMLMode = new AssetScanResourceXmlMode("NewLobby/LobbyAssetPath", "Lobby");
                resourceDataInfo.lisOtherAssetScanMode.Add(resourceXMLMode);

            }
            else
            {
                //--如果不是Resource加载资源文件 资源读取模式 会读取AssetBundles加载
                AssetScanXmlMode assetRXMLMode = wearseHouse.AddComponent<AssetScanXmlMode>();
                assetRXMLMode.Init("NewLobby/LobbyAssetPath", "Lobby");

                //--把各种控制模式设置进去
                AssetBundleLoad assetBundleLoad = wearseHouse.AddComponent<AssetBundleLoad>();
                resourceDataInfo.assetScanMode = new BY_AssetUIResourceMode();
                resourceDataInfo.assetLoad = assetBundleLoad;
                resourceDataInfo.lisOtherAssetScanMode.Add(assetRXMLMode);
                // Shares m_lisAssetBundle with the bundle loader; it is the list that Destory
                // unloads.
                assetBundleLoad.SetLisAssetBundle(m_lisAssetBundle);

            }
            resourceDataInfo.iType = 0;
            resourceDataInfo.wearhouses = wearseHouse;
            info.m_lisResourceDataInfos.Add(resourceDataInfo);

            //消息初始化
            BY_GlobalData.g_strWebKey = BY_CenterServerManage.GetWebUrl();
            //--网关注册回调
            info.dispatcherInitInfo.m_type = DispatcherInitInfo.DispathcerType.HTTP;
            
            // 登录链接时会用的ip信息
            info.dispatcherInitInfo.m_dispatcherKey = GDUtil.globalParams.m_strKey;
            info.dispatcherInitInfo.m_aesDec = new HttpAesDecMd5();
            // Carries the user ID and token that InitBefore put into globalParams.
            info.dispatcherInitInfo.m_logicDataBale = new HttpLogicDataPackDefault(GDUtil.globalParams.m_iUserId, GDUtil.globalParams.m_strUserToken);
            info.dispatcherInitInfo.m_httpDataPack = new HttpDataPackDefault();
            info.dispatcherInitInfo.m_strURL = GDUtil.globalParams.m_strUrl;
            info.dispatcherInitInfo.m_strBakURL = GDUtil.globalParams.m_strBakUrl;

            // jalberoWeb
            // 购买链接时会用到的ip信息
            BY_GlobalData.g_strJalberoWebKey = BY_CenterServerManage.GetPokerWebURL();

            // A second HTTP dispatch center, with its own decoder, no logic data pack, and the
            // same URL as both primary and backup.
            DispatcherInitInfo dispache2 = new DispatcherInitInfo();
            dispache2.m_type = DispatcherInitInfo.DispathcerType.HTTP;
            dispache2.m_dispatcherKey = BY_GlobalData.g_strJalberoWebKey;
            dispache2.m_aesDec = new HttpAesDecMd5JalberoWeb();
            dispache2.m_logicDataBale = null;
            dispache2.m_httpDataPack = new HttpDataPackDefault();
            dispache2.m_strURL = BY_GlobalData.g_strJalberoWebKey;
            dispache2.m_strBakURL = BY_GlobalData.g_strJalberoWebKey;

            // Requires Camera.main to exist. Each dispatch center is a separate
            // SimpleMsgDispatchCenter component added to the main camera.
            SimpleMsgDispatchCenter jalberoWebCenter = Camera.main.gameObject.AddComponent<SimpleMsgDispatchCenter>();
            jalberoWebCenter.Init(dispache2);
            jalberoWebCenter.AddCommand(new BY_JalberoWebCmd());
            jalberoWebCenter.StartAction(false);

            // The third, lobby-key dispatch center is created only when fast registration or
            // account switching is enabled, or on Android or iOS.
            if (Happy_BuYu.Common.GamePlatform.Instance().m_bCanFastReg || 
                Happy_BuYu.Common.GamePlatform.Instance().m_bSwitchAccount ||
                Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer)
            {
          
                BY_GlobalData.g_strJalberoLobbyKey = BY_CenterServerManage.GetLobbyWebUrl();
                Debug.Log("g_strJalberoLobbyKey:" + BY_GlobalData.g_strJalberoLobbyKey);
                DispatcherInitInfo dispache3 = new DispatcherInitInfo();
                dispache3.m_type = DispatcherInitInfo.DispathcerType.HTTP;

                dispache3.m_dispatcherKey = BY_GlobalData.g_strJalberoLobbyKey;
                dispache3.m_aesDec = new HttpAesDecMd5JalberoLobby();
                dispache3.m_logicDataBale = null;
                dispache3.m_httpDataPack = new HttpDataPackDefault();
                dispache3.m_strURL = BY_GlobalData.g_strJalberoLobbyKey;
                dispache3.m_strBakURL = BY_GlobalData.g_strJalberoLobbyKey;

                SimpleMsgDispatchCenter jalberoLobbyCenter = Camera.main.gameObject.AddComponent<SimpleMsgDispatchCenter>();
                jalberoLobbyCenter.Init(dispache3);
                jalberoLobbyCenter.AddCommand(new BY_JalberoLobbyCmd());
                jalberoLobbyCenter.StartAction(false);
                
                // Sends the open-app log through BY_JalberoLobbyCmd only while lobby
                // authentication has not yet succeeded.
                if (!BY_GlobalData.g_bLobbyAuthenSuccess)
                {
                    BY_JalberoLobbyCmd.SendCellPhoneOpenAppLog();
                }
            }

            info.m_bInitUIAsset = true;
            // SetMainUIGO reads this path back through m_sceneMainInitInfo to look up its son
            // panel list.
            info.m_sMainUIAssetPath = "NewLobby/ui/prefab/BY_LobbyUI";
            info.m_sMainUIPanelNameSpace = "Happy_BuYu.Lobby";
            info.m_sMainUIAssetType = 0;

            info.m_lisGameLogicCommand.Add(new BY_LbMainNetCmd());
            // The main mediator is created with this script. SetMainUIGO and OtherInitMediator
            // later reach it through BY_LbMainMediator.Instance.
            info.m_lisGameLogicMediator.Add(BY_LbMainMediator.CreateInstance(this));
            info.m_lisGameLogicMediator.Add(BY_LbIslandMediator.Instance());


            info.musicInitInfo.defaultMusicPath = "NewLobby/music";

            //--音频播放的
            info.musicInitInfo.default2DEffVolum = BY_GlobalData.g_f2DEffVolum;
            info.musicInitInfo.defaultBgVolum = BY_GlobalData.g_fBgVolum;
            return info;
        }

        /// <summary>
        /// The current batch's fraction fills one of iTotalNum equal shares and is added to the
        /// shares already finished (iCurLoadFinishalNum counts from 1). The sum is then scaled to
        /// 90% of the bar. For example, batch 2 of 2 at 5 of 10 gives 0.5*0.5 + 1/2 = 0.75, shown
        /// as 67%.
        /// </summary>
        public override void CallBackCurrentProcess(int iCurNum, int iCurLoadTotalNum, int iCurLoadFinishalNum, int iTotalNum)
        {
            float fLocalProcess = (iCurNum / (float)iCurLoadTotalNum) * (1.0f / iTotalNum) + ((iCurLoadFinishalNum - 1) / (float)iTotalNum);

            int itmpPercent = (int)(fLocalProcess * 0.9f * 100);

            this.present_lab.text = itmpPercent + "%";
        }

        /// <summary>
        /// Covers the last part of the bar and shows only counts under 10, as 100 minus the count:
        /// 9 left shows 91% and 0 shows 100%. Larger counts leave the label unchanged.
        /// </summary>
        public void SetExtraLoadingProcess(int iLeftNum )
        {
            if (iLeftNum < 10 )
            {
                this.present_lab.text = (100-iLeftNum) + "%";
            }
        }

        protected override void SetMainUIGO(GameObject mainUIGo)
        {

            // A new panel manager is installed before the son panels are built; OtherInitMediator
            // reads it back later.
            BY_LbMainMediator.Instance.SetLbPanelManager(new BY_LbPanelManager());
            List<BY_SonPanelInfo> sonPanelConfInfo = BY_GlobalUIConfInfo.GetSonPanel(m_sceneMainInitInfo.m_sMainUIAssetPath);

            GameObject parentObj = null;
            BY_SonPanelInfo sonPanelInfo = null;

            Vector3 beginPos = Vector3.zero;

            // Each configured son panel goes under its named anchor bone, keeps its prefab local
            // position, gets scale 1 and is moved to the LBUI layer.
            for (int i = 0; i < sonPanelConfInfo.Count; ++i)
            {
                sonPanelInfo = sonPanelConfInfo[i];
                parentObj = TransforUtil.GetBone(sonPanelInfo.m_anchorName, mainUIGo.transform).gameObject;
                //--实例化AssetBundle中的对象

                GameObject objGo = AssetUtil.GetAsset(ResLoadMethodEnum.BYASSETBUNDLEOBJ, sonPanelInfo.m_path) as GameObject;
                objGo.name = sonPanelInfo.m_name;
                objGo.SetActive(true);
                // Setting transform.parent keeps the world position, so the saved localPosition is
                // written back to keep the prefab's offset relative to the new anchor.
                beginPos = objGo.transform.localPosition;
                objGo.transform.parent = parentObj.transform;
                objGo.transform.localPosition = beginPos;
                objGo.transform.localScale = Vector3.one;

                BY_GlobalMethod.SetLayer(objGo.transform, "LBUI");
                // On narrow aspect ratios (g_fBoardRatio under 1.4) an anchor on the bottom edge,
                // bottom corners or top corners is shrunk to 0.85. Top, center and side anchors
                // stay at 1. The parent must have a UIAnchor.
                if (BY_GlobalData.g_fBoardRatio < 1.4f)
                {
                    UIAnchor anchor = parentObj.transform.GetComponent<UIAnchor>();
                    if (anchor.side == UIAnchor.Side.Bottom || anchor.side == UIAnchor.Side.BottomLeft || anchor.side == UIAnchor.Side.BottomRight || anchor.side == UIAnchor.Side.TopLeft || anchor.side == UIAnchor.Side.TopRight)
                        parentObj.transform.localScale = new Vector3(0.85f, 0.85f, 1);
                }
            }

            //--Panel面板管理
            parentObj = TransforUtil.GetBone("Anchor_Center", mainUIGo.transform).gameObject;
            if (parentObj != null)
            {
                // The central panel manager is bound to Anchor_Center on the same LBUI layer given
                // to the son panels.
                BYCM_PanelManage.InitCMPanel(parentObj, "LBUI");
            }
        }

        protected override void OtherInitMediator(List<IGameLogicMediator> lisMediators, List<Component> lisComponents)
        {
            // Depends on SetMainUIGO having installed the panel manager first.
            BY_LbMainMediator.Instance.GetLbPanelManager().InitPanelReference(lisMediators, lisComponents);
        }

        protected override void InitFinal()
        {
            // Announces LobbyLoadSucc to inside-message listeners before the lobby is marked as
            // entered.
            InsideMsgUtil.SendInsideMsg(BY_LobbyMain.LOADING_SUCCESS, null);
            BY_GlobalData.SuccessEnterLobby();
          
        }
        // 修改界面上Loading的文字为随机文字
        private void ChangeTips()
        {
            m_tips.text = BY_LoadTipsProfiles.GetRandomTips();
        }

        private void TimeCallClean()
        {
            BY_LbCommMethod.CallClean(true);
        }

        public void DestroyLoad()
        {
            // The loading screen goes away after 0.5 s. PerformanceCheck first runs at 5 s and
            // then every 30 s.
            this.Invoke("DelayDestroyLoad", 0.5f);

            InvokeRepeating("PerformanceCheck", 5, 30);
        }

        public bool LoadDestoryed()
        {
            // Also true when no loading root was ever assigned.
            if (m_loadingGo == null)
            {
                return true;
            }
            return false;
        }
        

        private void DelayDestroyLoad()
        {
            BY_GlobalData.m_bCanCloseWindows = true;
            //--更改进度条状态
            InsideMsgUtil.SendInsideMsg(BY_LobbyMain.DESTORY_LOAD, null);//通知网关开放网络消息
            // Update touches point_spr only while m_loadingGo is non-null, and m_loadingGo is null
            // once this method ends.
            m_tips = null;
            point_spr = null;
            // Looked up by name, so whatever UILoadRoot is in the scene replaces the current field
            // value before it is destroyed.
            m_loadingGo = GameObject.Find("UILoadRoot");
            this.CancelInvoke("LodingAnimation");
            GameObject.Destroy(m_loadingGo);
            m_loadingGo = null;
        }

        void Update()
        {
            BY_LbHttpMsgReq.Update();

            // Each time a one-second window runs out, its frame count is added to the total and
            // the window count rises by one. Total divided by windows is therefore the average
            // frames per second.
            m_fLeftTime -= Time.deltaTime;
            m_iTmpFrameCount++;
            if (m_fLeftTime <= 0)
            {
                m_fLeftTime = MaxLogTime;

                m_iFrameCount = m_iTmpFrameCount;
                m_iTmpFrameCount = 0;

                m_iTotalFrameCount += (uint)m_iFrameCount;
                m_iTotalFrameTime += 1;
                // Both totals reset together before frames can pass uint's 4,294,967,295 limit,
                // which keeps the ratio between them meaningful.
                if (m_iTotalFrameCount > 3999999999u)
                {
                    m_iTotalFrameCount = 0;
                    m_iTotalFrameTime = 0;
                }
            }

            //--技术需要返回键退出游戏
           
            if (BY_LbCommMethod.GetKeyDownEscape() && m_loadingGo == null&&BY_LbData.GetLbPlayerNode().m_bTodayFirstLogin==false)
            {
                // Escape counts only once loading is gone and when this is not the player's first
                // login today. A second press within 2 s of the first exits; otherwise a tip is
                // shown and a new 2 s window starts.
                if (m_fQuitClickTime > 0 && Time.time < m_fQuitClickTime)
                {
                    //--两次点击返回键 退出游戏应用程序
                    Happy_BuYu.Common.GamePlatform.Instance().ExitGame();
                    
                }
                else
                {
                    m_fQuitClickTime = Time.time + 2;
                    BY_TipsPanel.Instance.DisplayMainTips("再次按下返回键退出");
                }
            }

            //--F10截图
            if (Input.GetKeyDown(KeyCode.F10))
            {
                // The file name joins month, day, hour, minute and second without padding on the
                // desktop; for example, March 1 at 14:05:09 gives 3114509.JPG.
                string strPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + @"\" + System.DateTime.Now.Month + System.DateTime.Now.Day + System.DateTime.Now.Hour + System.DateTime.Now.Minute + System.DateTime.Now.Second + ".JPG";
                Application.CaptureScreenshot(strPath);
            }

            //--F12 释放账号
            if (Input.GetKeyDown(KeyCode.F12) && BY_CenterServerManage.m_iRunType != 3)
            {
                // Clears every PlayerPrefs key, including the saved name and password that
                // InitBefore reads for fast registration. Skipped when m_iRunType is 3.
                PlayerPrefs.DeleteAll();
            }

            //--Loading闪烁点
            if (m_loadingGo != null)
            {
                // Moves the dot 36 units right every 400 ms and back to its start once x reaches
                // 70. A negative gap, such as after the clock is set back, also triggers a step.
                long iCurTime = DateTime.Now.Ticks / 10000;
                if (iCurTime - m_iLastAniTime > 400 || iCurTime - m_iLastAniTime < 0)
                {
                    m_iLastAniTime = iCurTime;
                    if (this.point_spr.gameObject.transform.localPosition.x >= 70)
                    {
                        this.point_spr.gameObject.transform.localPosition = m_vec3StartPos;
                    }
                    else
                    {
                        this.point_spr.gameObject.transform.localPosition += new Vector3(36, 0, 0);
                    }
                }
            }
        }

        void OnApplicationPause(bool bPause)
        {
            Debug.Log(bPause);
            if (bPause == true)
            {
                //--进入后台
                m_pauseTime = DateTime.UtcNow.Ticks / 10000000;
            }
            else
            {
                // On resume with account switching, m_bParsed is cleared and the command-line name
                // and password are read again. A non-empty name logs in at once and returns before
                // the background timeout check.
                if(Happy_BuYu.Common.GamePlatform.Instance().m_bSwitchAccount)
                {
                     CmdlineManager.m_bParsed = false;
                    
                    if (PokerUtil.CmdlineManager.GetUserName() != String.Empty)
                    {
                        BY_GlobalData.g_szUserName = PokerUtil.CmdlineManager.GetUserName();
                        BY_GlobalData.g_szPassword = PokerUtil.CmdlineManager.GetPassWord();
                        Debug.LogError("Application Resume uname:" + BY_GlobalData.g_szUserName);
                        
                        BY_JalberoLobbyCmd.Login(BY_GlobalData.g_szUserName,BY_GlobalData.g_szPassword);
                        return;
                    }
                    
                }
                // With no recorded pause time there is nothing to compare.
                if (m_pauseTime == 0)
                    return;
                
                long iCurTime = DateTime.UtcNow.Ticks / 10000000;
                if (iCurTime - m_pauseTime > 1800)//来自后台 如果时间超过半个小时 退出游戏 避免大厅服务器释放account
                {
                    Happy_BuYu.Common.GamePlatform.Instance().ExitGame();
                }
            }
        }

        void OnApplicationQuit()
        {
            // Quit is cancelled while a web view is open or while closing is still blocked during
            // loading.
            if (BY_LbData.m_bWebViewStart || BY_GlobalData.m_bCanCloseWindows == false)
            {
                Application.CancelQuit();
                return;
            }
            // A first-login-today player is asked to enter a room and closing is blocked until
            // they answer. HandlerExitGame later calls this method again.
            if (BY_LbData.GetLbPlayerNode().m_bTodayFirstLogin)
            {   //是新登录的用户
                BY_GlobalData.m_bCanCloseWindows = false;
                BY_MessageBoxPanel.Instance.AskBox("您还没有玩过游戏，\n是否进入房间进行游戏？"
                , HandlerEnterGame,
                HandlerExitGame);
                Application.CancelQuit();
                return;
            }
            Happy_BuYu.Common.GamePlatform.Instance().ExitGame();
        }

        void HandlerExitGame()
        {
            // The tracked field and value depend on g_iNewPlayer being 1.
            if (BY_GlobalData.g_iNewPlayer == 1)
            {
                BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD2, 27);
            }
            else
            {
                BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD3, 7);
            }
            // Unblocks closing and clears the first-login flag so the delayed OnApplicationQuit
            // skips the question and reaches ExitGame. CancelInvoke stops repeated answers from
            // stacking calls.
            BY_GlobalData.m_bCanCloseWindows = true;
            BY_LbData.GetLbPlayerNode().m_bTodayFirstLogin = false;
            CancelInvoke("OnApplicationQuit");
            Invoke("OnApplicationQuit", 0.5f);
        }

        void HandlerEnterGame()
        {
            // Hides lobby panels and sends ClickEnterGame so listeners start a room.
            BY_LbMainMediator.Instance.GetLbPanelManager().HideAllForLogin();
            InsideMsgUtil.SendInsideMsg("ClickEnterGame", null);
        }


        private void PerformanceCheck()
        {
            // On Windows, the average frames per second since the last reset moves MSAA in steps
            // of 2 within 0..4. At 30 or more it rises (2 to 4, 4 stays 4), at 22 or below it
            // falls (4 to 2 to 0), and 23 to 29 leaves it unchanged.
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                // Integer division, so 29.9 frames per second counts as 29.
                uint aveFrameCount = m_iTotalFrameCount / m_iTotalFrameTime;
                int iTmpQualityLv = QualitySettings.antiAliasing;

                if (aveFrameCount >= 30)
                {
                    iTmpQualityLv += 2;
                    if (iTmpQualityLv > 4)
                    {
                        iTmpQualityLv = 4;
                    }
                }
                else if (aveFrameCount <= 22)
                {
                    iTmpQualityLv -= 2;
                    if (iTmpQualityLv < 0)
                    {
                        iTmpQualityLv = 0;
                    }
                }

                if (iTmpQualityLv != QualitySettings.antiAliasing)
                {
                    Debug.Log("PerformanceCheck aveFrame:" + aveFrameCount + " x" + 
                        QualitySettings.antiAliasing + " to:"+ iTmpQualityLv);
                    QualitySettings.antiAliasing = iTmpQualityLv;
                }
            }
        }

        protected override void Destory()
        {
            //--增加清除AssetBundle对象 ，上次读取到Obj对象 否则会造成泄漏
            try
            {
                // Unload(true) also destroys objects loaded from each bundle. The catch logs any
                // exception instead of letting it leave Destory.
                for (int i = 0; i < m_lisAssetBundle.Count; ++i)
                {
                    m_lisAssetBundle[i].Unload(true);
                }

                AssetUtil.DestoryAsset();
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
    }
}
