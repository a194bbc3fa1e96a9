/*
 * A singleton mediator routes lobby messages: string-keyed inside messages and integer-keyed
 * network messages each go to a registered handler, and those handlers drive the lobby island
 * panel. LobbyLoadSucc creates the panel on the main camera and loads the seagull tracks. Every
 * other handler uses that panel, so LobbyLoadSucc has to arrive first. On DestoryLoading, the
 * mediator checks whether the player is still recorded in a center-server room. If it is, the
 * room's connection details are copied into global data and the panel is told to enter it; if no
 * room matches, an exit dialog appears.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerCommon.Music;
using Happy_BuYu.GlobalVO;
using Common.Panel;
using Happy_BuYu.Common;
using PokerCommon.MsgIntercept.Interface;

namespace Happy_BuYu.Lobby
{
	/// <summary>
	/// Message names and ids are fixed when the constructor runs, and the constructor is private,
	/// so callers get the mediator through Instance.
	/// </summary>
	public class BY_LbIslandMediator : IGameLogicMediator
    {
        public const string CLICK_ENTER_GAME = "ClickEnterGame";
        public const string SPE_ENTER_GAME = "SpeEnterGame";

        private BY_LbIslandPanel m_LbIslandPanel;
        
        /// <summary>
        /// Both handler tables are filled only by the constructor; inside messages are looked up by
        /// name and network messages by NET_MSG_TYPE value.
        /// </summary>
        private Dictionary<string, InsideDelegate> m_dicInsideMsgFunction = new Dictionary<string, InsideDelegate>();
        private Dictionary<int, NetDelegate> m_dicNetMsgFunction = new Dictionary<int, NetDelegate>();

        //构造函数
        private BY_LbIslandMediator()
        {
            // Registration uses Add, so each key can appear once; a repeated key would throw
            // ArgumentException during construction.
            m_dicInsideMsgFunction.Clear();
            m_dicNetMsgFunction.Clear();

            //与内部应用层的消息响应
            m_dicInsideMsgFunction.Add("LobbyLoadSucc", LobbyLoadSuccess);
            m_dicInsideMsgFunction.Add(CLICK_ENTER_GAME, ClickEnterGameReq);
            m_dicInsideMsgFunction.Add(SPE_ENTER_GAME, SpeEnterGameReq);
            m_dicInsideMsgFunction.Add("DestoryLoading", HandleInDestroyLoad);
            m_dicInsideMsgFunction.Add("LeaveAniFinish", HandleInLeaveAniFinish);
            //与网络层消息响应
            m_dicNetMsgFunction.Add((int)NET_MSG_TYPE.MSG_PROTO_ADD_FULL_BLOOD_RES, HandleAddFullBloodRes);
        }

        private static BY_LbIslandMediator g_sLbIslandMediator = null;
        /// <summary>
        /// The instance is created lazily on the first call, and later calls return the same
        /// object.
        /// </summary>
        public static BY_LbIslandMediator Instance()
        {
            if (g_sLbIslandMediator == null)
            {
                g_sLbIslandMediator = new BY_LbIslandMediator();
            }
            return g_sLbIslandMediator;
        }

        public static void ReleaseInstance()
        {
            // Dropping the reference makes the next Instance call build a new mediator with fresh
            // tables and no panel.
            if (g_sLbIslandMediator != null)
            {
                g_sLbIslandMediator = null;
            }
        }

        //处理内部应用层消息
        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
            InsideDelegate func = null;
            // A message type with no registered handler is ignored without any error.
            if (m_dicInsideMsgFunction.TryGetValue(strMsgType, out func))
            {
                func(msgContent);
            }
        }

        //处理网络层消息
        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            NetDelegate func = null;
            // The buffer, length and dispatcher key reach the handler unchanged, and unregistered
            // ids are ignored.
            if (m_dicNetMsgFunction.TryGetValue(iMsgType, out func))
            {
                func(pMsg, iLen, strSocketDispatcherKey);
            }
        }

        public void UpdateFiftyMs()
        {

        }

        private void LobbyLoadSuccess(object msgContent)
        {
            UnityEngine.Debug.Log("大厅资源加载成功");
            // The panel lives on the main camera's GameObject, and the handlers below use
            // m_LbIslandPanel without a null check.
            m_LbIslandPanel = Camera.main.gameObject.AddComponent<BY_LbIslandPanel>();

            // The first call loads the track asset; later loads return every used track to the
            // free pool.
            SeamewTrackManage.LoadAllTrackData();
        }

        private void ClickEnterGameReq(object msgContent)
        {
            m_LbIslandPanel.AutoSelectEnterRoom();
        }

        private void SpeEnterGameReq(object msgContent)
        {
            // msgContent must be a boxed int, or the cast throws InvalidCastException.
            m_LbIslandPanel.SpeSelectEnterRoom((int)msgContent);
        }

        private void HandleInDestroyLoad(object msgContent)
        {
            // The stuck-room check runs before the music and camera switch, so the exit dialog or
            // the room entry starts as the loading screen closes.
            JudgeBlockRoom();
            MusicManage.PlayBackMusic("bg/by_bg");
            m_LbIslandPanel.ShowNormalCamera();
        }

        private void HandleInLeaveAniFinish(object msgContent)
        {
            m_LbIslandPanel.StartLoadGame();
        }

        private void HandleAddFullBloodRes(byte[] pMsg, int iLen, string strKey) 
        {
            // The panel's flag decides what follows the full-blood reply: the pending game entry
            // continues, or a room is picked automatically.
            if (m_LbIslandPanel.m_bAddBloodEnterGame)
            {
                m_LbIslandPanel.ReadyToEnterGame();
            }
            else
            {
                m_LbIslandPanel.AutoSelectEnterRoom();
            }
        }

        //判决是否屏蔽房间
        private void JudgeBlockRoom()
        {
            // A center server id of zero or less means no stuck room, and nothing happens.
            if (BY_LbData.m_pLbPlayerNode.m_iCenterServerID > 0)
            {
                bool isok = false;
                // Every lobby enter type and each of its server entries is scanned in order, and
                // the first entry whose server id matches wins.
                foreach (KeyValuePair<int, List<FishLobbyInfoDef>> roomInfoPair in BY_CenterServerManage.m_mapFishLobbyInfo)
                {
                    for (int i = 0; i < roomInfoPair.Value.Count; i++)
                    {
                        Debug.Log("roomInfoPair.Value[i].iServerId"+roomInfoPair.Value[i].iServerId);
                        if (roomInfoPair.Value[i].iServerId == BY_LbData.m_pLbPlayerNode.m_iCenterServerID)
                        {
                            int roomtype = BY_RoomProfiles.GetRoomTypeFromEnterType(roomInfoPair.Key);
                            // A room that maps to ROOM_ENTER_MIN cannot be re-entered, so the
                            // player is asked to exit and nothing is copied.
                            if (roomtype == (int)BY_GlobalData.SERVER_ROOM_TYPE.ROOM_ENTER_MIN)
                            {
                                BY_MessageBoxPanel.Instance.ExitBox("该帐号卡在其它房间中，请退出重进", GamePlatform.Instance().ExitGame);
                                return;
                            }
                            // The server IP, port, intranet address and a randomly chosen proxy
                            // are written into BY_GlobalData, where the connection step reads
                            // them.
                            BY_GlobalData.m_serverRoomType = (BY_GlobalData.SERVER_ROOM_TYPE)roomtype;
                            BY_GlobalData.m_szIp = roomInfoPair.Value[i].szServerIp;
                            BY_GlobalData.m_iPort = (uint)roomInfoPair.Value[i].iServerPort;
                            BY_GlobalData.m_szIntranetIp = roomInfoPair.Value[i].szIntranetIp;
                            BY_GlobalData.m_iIntranetPort = (uint)roomInfoPair.Value[i].iIntranetPort;
                            // The server id comes from the player's sub-server id, not from the
                            // matched lobby entry.
                            BY_GlobalData.m_iServerID = BY_LbData.m_pLbPlayerNode.m_iSubServerID;
                            BY_CenterServerManage.RandomCreateProxyInfo();
                            BY_GlobalData.m_szProxyIp = BY_CenterServerManage.GetProxyInfo().szProxyIp;
                            BY_GlobalData.m_iProxyPort = (uint)BY_CenterServerManage.GetProxyInfo().iProxyPort;
                            UnityEngine.Debug.Log(string.Format("JudgeBlockRoom m_szIp={0},m_iPort={1},m_iServerID={2}", BY_GlobalData.m_szIp, BY_GlobalData.m_iPort, BY_GlobalData.m_iServerID));

                            isok = true;
                            m_LbIslandPanel.BlockEnterRoom();
                            // Resetting the id makes a later DestoryLoading skip this check.
                            BY_LbData.m_pLbPlayerNode.m_iCenterServerID = 0;
                            return;
                        }
                    }
                }

                // This point is reached only when no server entry matched, because a match returns
                // early.
                if (isok == false)
                {
                    BY_MessageBoxPanel.Instance.ExitBox("该账号卡在其它房间中，请退出重进", GamePlatform.Instance().ExitGame);
                }
            }
        }
    }
}
