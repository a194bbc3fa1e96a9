/*
 * Per-scene entry controller that turns a SceneMainInitInfo into a running scene. Awake calls
 * AwakeInitInfo. Start calls InitBefore, fetches the config and either loads resources first or
 * initialises at once. Loading is a chain: LoadAsset starts step N, the loader reports progress
 * through SetCurrentProcess and completion through LoadAssetFinal, which advances to the next step
 * or, after the last one, schedules InitStart. InitStart runs a fixed order: UI assets, mediators,
 * commands, dispatch center, music, then the InitFinal hook for subclasses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PokerCommon;
using PokerCommon.Net.Interface;
using PokerCommon.Resource;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Net;
using PokerCommon.Util;
using PokerBase.UI;
using PokerCommon.Music;
using PokerCommon.BaseBusiness;

namespace PokerBase
{
    /// <summary>
    /// （场景主脚本）场景游戏入口
    /// 每个场景必须拥有该游戏对象，
    /// 是场景游戏的统一入口控制器
    /// </summary>
    public class SceneMainScript : MonoBehaviour, IAssetLoadEvent
    {
        /// <summary>
        /// 主UI的GameObject
        /// </summary>
        /// <param name="mainUIGo"></param>
        protected virtual void SetMainUIGO(GameObject mainUIGo) { }

        /// <summary>
        /// 子类增加查找的中介者，公用逻辑
        /// </summary>
        protected virtual void OtherInitMediator(List<IGameLogicMediator> lisMediators, List<UnityEngine.Component> lisComponents) { }

        /// <summary>
        /// 子类增加查找的资源，公用资源
        /// </summary>
        /// <param name="lisComponents"></param>
        protected virtual void OtherInitAsset(List<UnityEngine.Component> lisComponents) { }

        /// <summary>
        /// 初始化配置信息
        /// </summary>
        protected SceneMainInitInfo m_sceneMainInitInfo = null;
        private List<UnityEngine.Component> m_lisComponents = new List<UnityEngine.Component>();
        private int m_iCurAlreadyAssetLoadNum = 0;
        private List<IGameLogicMediator> m_lisMediators = new List<IGameLogicMediator>();
        private List<IGameLogicCommand> m_lisCommands = new List<IGameLogicCommand>();

        protected virtual SceneMainInitInfo GetMainInitInfo()
        {
            return new SceneMainInitInfo();
        }

        private void Awake()
        {
            AwakeInitInfo();
        }

        protected virtual void AwakeInitInfo()
        {
        }

        virtual protected void InitBefore() { }

        private void Start()
        {
            InitBefore();
            // InitBefore runs before GetMainInitInfo, so a subclass can prepare state that its
            // config depends on.
            m_sceneMainInitInfo = GetMainInitInfo();
            if (m_sceneMainInitInfo == null)
            {
                Debug.LogError("screenMain Init Info = null");
                return;
            }
            if (m_sceneMainInitInfo.m_bLoadAsset)
            {
                // When m_bLoadAsset is true, m_lisResourceDataInfos must hold at least one entry,
                // since LoadAsset reads the current index without a bounds check.
                LoadAsset();
            }
            else
            {
                InitStart();
            }

        }

        private void LoadAsset()
        {
            // m_iCurAlreadyAssetLoadNum is the index of the step in progress, and LoadAssetFinal
            // moves it forward one step.
            ResourceDataInfo temData = m_sceneMainInitInfo.m_lisResourceDataInfos[m_iCurAlreadyAssetLoadNum];
            temData.assetLoad.StartLoad(temData.assetScanMode, temData.lisOtherAssetScanMode, this, temData.iType, temData.wearhouses);
        }

        public virtual void CallBackCurrentProcess(int iCurNum, int iCurLoadTotalNum, int iCurLoadFinishalNum, int iTotalNum)
        {
        }

        public void SetCurrentProcess(int iTotalNum, int iCurrentNum)
        {
            // The loader's (total, current) become (current, total, 1-based step, step count). For
            // example, file 7 of 20 during the second of three steps gives (7, 20, 2, 3).
            CallBackCurrentProcess(iCurrentNum, iTotalNum, m_iCurAlreadyAssetLoadNum + 1, m_sceneMainInitInfo.m_lisResourceDataInfos.Count);
        }

        public void LoadAssetFinal()
        {
            m_iCurAlreadyAssetLoadNum++;
            // With three steps the index goes 0, 1, 2 with a load each time, and reaching 3 ends
            // the chain.
            if (m_iCurAlreadyAssetLoadNum >= m_sceneMainInitInfo.m_lisResourceDataInfos.Count)
            {
                m_sceneMainInitInfo.m_lisResourceDataInfos.Clear();
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
                // After the last step, the list is cleared, unused assets are unloaded and a
                // collection is forced. InitStart then runs one second later.
                Invoke("InitStart", 1);
            }
            else
            {
                LoadAsset();
            }
        }

        private void InitStart()
        {
            InitAsset();
            // Mediators come after assets because OtherInitMediator receives the components
            // InitAsset produced. Both lists are complete before InitMsgForwardCenter hands them
            // to the dispatch center.
            InitMediator();
            InitCommand();
            InitMsgForwardCenter();
            InitMusicManage();
            InitFinal();
        }

        private void InitAsset()
        {
            if (m_sceneMainInitInfo.m_bInitUIAsset)
            {
                GameObject mainUIGo = AssetUtil.GetAsset(m_sceneMainInitInfo.m_sMainUIAssetType, m_sceneMainInitInfo.m_sMainUIAssetPath) as GameObject;
                mainUIGo.SetActive(true);
                // Moves the UI one level up, to its former grandparent.
                mainUIGo.transform.parent = mainUIGo.transform.parent.parent;
                SetMainUIGO(mainUIGo);
                // If m_bInitUIAsset is false, m_lisComponents stays the empty list created with
                // the field.
                m_lisComponents = UIReflection.UIViewAddScript(mainUIGo.GetComponentsInChildren<UIPanel>(), m_sceneMainInitInfo.m_sMainUIPanelNameSpace);
            }
            OtherInitAsset(m_lisComponents);
        }

        private void InitMediator()
        {
            if (m_sceneMainInitInfo.m_sMediatorNameSpace != string.Empty)
            {
                m_lisMediators.AddRange(CommandGetterUtil.GetMediator(m_sceneMainInitInfo.m_sMediatorNameSpace));
            }
            m_lisMediators.AddRange(m_sceneMainInitInfo.m_lisGameLogicMediator);
            OtherInitMediator(m_lisMediators, m_lisComponents);
        }

        private void InitCommand()
        {
            if (m_sceneMainInitInfo.m_sCommandNameSpace != string.Empty)
            {
                m_lisCommands.AddRange(CommandGetterUtil.GetCommand(m_sceneMainInitInfo.m_sCommandNameSpace));
            }
            m_lisCommands.AddRange(m_sceneMainInitInfo.m_lisGameLogicCommand);
        }

        private void InitMsgForwardCenter()
        {
            SimpleMsgDispatchCenter msgCenter = gameObject.AddComponent<SimpleMsgDispatchCenter>();
            msgCenter.Init(m_sceneMainInitInfo.dispatcherInitInfo);
            msgCenter.AddCommand(m_lisCommands);
            msgCenter.AddMediator(m_lisMediators);
            msgCenter.StartAction(true);

            if (m_sceneMainInitInfo.m_bBullConnect)
            {
                //炮弹发送,不同连接
                SimpleMsgDispatchCenter bulletCenter = Camera.main.gameObject.AddComponent<SimpleMsgDispatchCenter>();
                // bulletInfo leaves m_type at its default SOCKET and takes its addresses and ports
                // from GDUtil.globalParams. It is started as non-default, so it registers
                // alongside the default dispatcher and does not replace it.
                DispatcherInitInfo bulletInfo = new DispatcherInitInfo();
                bulletInfo.m_dispatcherKey = GDUtil.globalParams.m_strBullKey;
                bulletInfo.m_strIp = GDUtil.globalParams.m_strIP;
                bulletInfo.m_iPort = GDUtil.globalParams.m_iBullPort;
                bulletInfo.m_strIntranetIp = GDUtil.globalParams.m_strIntranetIP;
                bulletInfo.m_iIntranetPort = GDUtil.globalParams.m_iIntranetBullPort;
                bulletInfo.m_strProxyIp = GDUtil.globalParams.m_strProxyIp;
                bulletInfo.m_iProxyPort = GDUtil.globalParams.m_iProxyPort;
                bulletCenter.Init(bulletInfo);
                List<IGameLogicCommand> bulletCommandList = new List<IGameLogicCommand>();
                bulletCommandList.Add(new BulletGameLogic());
                bulletCenter.AddCommand(bulletCommandList);
                bulletCenter.StartAction(false);
            }
        }

        private void InitMusicManage()
        {
            // An empty or whitespace-only default path skips both music inits.
            if (m_sceneMainInitInfo.musicInitInfo.defaultMusicPath.Trim() == string.Empty)
            {
                return;
            }
            MusicManage.Init(m_sceneMainInitInfo.musicInitInfo.defaultMusicPath, m_sceneMainInitInfo.musicInitInfo.default2DEffVolum, m_sceneMainInitInfo.musicInitInfo.defaultBgVolum);
            BY_MusicManage.Init(m_sceneMainInitInfo.musicInitInfo.default2DEffVolum);
        }

        virtual protected void Destory() { }

        private void OnDestroy()
        {
            try
            {
                Destory();
                // Any exception from here is logged and not rethrown. The dispatcher is torn down
                // by key only when a key was set.
                if (m_sceneMainInitInfo.dispatcherInitInfo.m_dispatcherKey != string.Empty)
                {
                    DispatcherUtil.DestorySocketDispatcher(m_sceneMainInitInfo.dispatcherInitInfo.m_dispatcherKey);
                }
                MusicManage.Destroy();

            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }

        virtual protected void InitFinal() { }
    }
}
