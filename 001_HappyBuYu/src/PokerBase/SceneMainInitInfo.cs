/*
 * Configuration data that a scene's SceneMainScript subclass returns from GetMainInitInfo. It
 * decides whether resources load first, which main UI prefab is built, where commands and
 * mediators come from, how the dispatcher and music start, and whether a second bullet connection
 * opens.
 */
using System.Collections.Generic;
using PokerCommon.MsgIntercept;
using UnityEngine;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Net.Defaultimpl;
using PokerCommon.Net.Interface;
using PokerCommon.Resource;
using PokerCommon.Music;

namespace PokerBase
{
    public class SceneMainInitInfo
    {
        /// <summary>
        /// 场景加载的资源信息
        /// </summary>
        public List<ResourceDataInfo> m_lisResourceDataInfos = new List<ResourceDataInfo>();

        /// <summary>
        /// 是否加载本地资源。（例如：打包本地后本地没有游戏资源，应设置为true）
        /// </summary>
        public bool m_bLoadAsset = false;
        /// <summary>
        /// When true, InitAsset builds the main UI from m_sMainUIAssetType and m_sMainUIAssetPath.
        /// m_sMainUIPanelNameSpace names the namespace UIReflection uses to attach scripts to its
        /// panels.
        /// </summary>
        public bool m_bInitUIAsset = false;

        /// <summary>
        /// 场景UI预置的路径
        /// </summary>
        public int m_sMainUIAssetType = 0;
        public string m_sMainUIAssetPath = string.Empty;
        public string m_sMainUIPanelNameSpace =string.Empty;
        /// <summary>
        /// When non-empty, commands found in this namespace are added ahead of
        /// m_lisGameLogicCommand, and the mediator namespace below works the same way.
        /// </summary>
        public string m_sCommandNameSpace = string.Empty;
        public List<IGameLogicCommand> m_lisGameLogicCommand = new List<IGameLogicCommand>();

        public string m_sMediatorNameSpace = string.Empty;
        public List<IGameLogicMediator> m_lisGameLogicMediator = new List<IGameLogicMediator>();

        public DispatcherInitInfo dispatcherInitInfo = new DispatcherInitInfo();

        public MusicInitInfo musicInitInfo = new MusicInitInfo();

        /// <summary>
        /// When true, InitMsgForwardCenter also starts a second dispatch center on the main camera
        /// for bullet messages.
        /// </summary>
        public bool m_bBullConnect = false;
    }

    /// <summary>
    /// One resource load step. SceneMainScript passes its fields to assetLoad.StartLoad and loads
    /// the steps one at a time, in list order.
    /// </summary>
    public class ResourceDataInfo
    {
        public IAssetScanMode assetScanMode;
        public List<IAssetScanMode> lisOtherAssetScanMode = new List<IAssetScanMode>();
        public IAssetLoad assetLoad;
        public int iType = 0;
        public GameObject wearhouses;
    }
}
