/*
 * Drives the fishing-game lobby's 3D island map: it loads the island scene, detects hover and
 * clicks on islands, and runs a small state machine (IslandStatus) from first click to loading the
 * "Game" scene. A first click selects an island and moves to ANIMATION; 0.3 s later IslandAniOver
 * moves it to WAIT_ZOOM. A second click on the same island runs the room checks in
 * CheckCanEnterRoom, chooses a server in SetEnterGamePara, then zooms the camera (PullInIsland)
 * and loads the game. Ambient seagulls and fish effects run on their own Invoke timers. Messages
 * go out through InsideMsgUtil.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using PokerCommon.Music;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using Common.Panel;

namespace Happy_BuYu.Lobby
{
    public class BY_LbIslandPanel : MonoBehaviour, IMyTweenCallBack
    {
        /// <summary>
        /// Selection states, in the order one island moves through them: NORMAL, ANIMATION for 0.3
        /// s after a click, WAIT_ZOOM while selected, ZOOMIN while the camera flies in, and DETAIL
        /// once the tween callback fires.
        /// </summary>
        public enum IslandStatus
        {
            ISLAND_NORMAL = 0,
            ISLAND_ANIMATION = 1,
            ISLAND_WAIT_ZOOM = 2,
            ISLAND_ZOOMIN = 3,
            ISLAND_DETAIL = 4
        };

        /// <summary>
        /// Id of the island under the mouse, or -1. It is static, so all instances share it. Update
        /// sets it from raycasts, and the enter-game paths reset it.
        /// </summary>
        public static int m_iNowMouseOnIsLand = -1;
        public IslandStatus m_nowStatus = IslandStatus.ISLAND_NORMAL;

        /// <summary>
        /// Parallel to RoomTypeArr and ZoomInPos: index i pairs island id RoomIDArr[i] with room
        /// type RoomTypeArr[i] and camera zoom target ZoomInPos[i]. So island 1 uses room type 9,
        /// and island 3 uses type 5. All three arrays must keep the same length.
        /// </summary>
        public static readonly int[] RoomIDArr = { 1, 2, 3, 4, 5 };
        public static readonly int[] RoomTypeArr = { 9, 8, 5, 6, 7 };

        /// <summary>
        /// Message name sent when entering begins.
        /// </summary>
        public const string START_ENTER_GAME= "StartEnterGame";
        /// <summary>
        /// Must match the StartLoadGame method name, because Invoke looks the method up by this
        /// string.
        /// </summary>
        public const string START_LOAD_GAME = "StartLoadGame";

        private Camera m_MainCamera;
        private Camera m_UiCamera;
        int m_iNowIslandID = -1;

        /// <summary>
        /// Set true only when the low-blood prompt is shown on the way into a room, and false
        /// before each enter attempt.
        /// </summary>
        public bool m_bAddBloodEnterGame;

        GameObject m_goIsland = null;
        /// <summary>
        /// Time in milliseconds of the last throttled update. A value of 0 makes the first Update
        /// run the island updates at once.
        /// </summary>
        long m_iLastUpdateTime = 0;
        List<BY_LbIslandBase> m_lisIslands = new List<BY_LbIslandBase>();
        /// <summary>
        /// Far camera pose set by Init. ShowNormalCamera then tweens it to CameraStartPos.
        /// </summary>
        readonly Vector3 CameraPosFar = new Vector3(0f, 146f, 120f);
        readonly Vector3 CameraRotFar = new Vector3(50f, 180f, 0f);
        Vector3 CameraStartPos = new Vector3(0f, 120f, 120f);

        RaycastHit hit;
        Ray ray;

        List<UnityEngine.GameObject> m_lisEffFishes = new List<GameObject>();
        readonly Vector3[] ZoomInPos ={ new Vector3(20f, 70f, 50f), new Vector3(-32.3f, 67f, 49f),
                                        new Vector3(22f, 45f, 55f), new Vector3(2.7f, 60f, 73f), 
                                        new Vector3(-20f, 50f, 58f) };

        List<BY_LbSeaMew> m_lisSeamew = new List<BY_LbSeaMew>();

        /// <summary>
        /// Before the first frame, adjusts the start pose for boards with aspect ratio under 1.4,
        /// then builds the scene.
        /// </summary>
        void Start()
        {
            if (BY_GlobalData.g_fBoardRatio < 1.4f)
            {
                CameraStartPos = new Vector3(0f, 120f, 120f);
            }
            Init();
        }
        /// <summary>
        /// Resets selection, loads the lobby root and each island, and starts the ambient timers.
        /// It also looks up the cameras by scene object name, so "MainCamera" and "2dCamera" must
        /// exist before this runs.
        /// </summary>
        public void Init()
        {
            m_nowStatus = IslandStatus.ISLAND_NORMAL;
            m_iNowIslandID = -1;
            m_goIsland = PokerCommon.Util.AssetUtil.GetAsset(0, "NewLobby/island/LobbyIsland") as GameObject;
            // Lifts the loaded root one level up the hierarchy, then centres it there.
            m_goIsland.transform.parent = m_goIsland.transform.parent.parent;
            m_goIsland.transform.localPosition = Vector3.zero;
            m_goIsland.SetActive(true);

            m_lisEffFishes.Clear();
            // Every child of eff_island_fish is a fish effect. All start hidden and are later
            // shown at random by RandPlayFishEff.
            GameObject gododType = m_goIsland.transform.Find("eff_island_fish").gameObject;
            foreach (Transform childTran in gododType.transform)
            {
                childTran.gameObject.SetActive(false);
                m_lisEffFishes.Add(childTran.gameObject);
            }
            // The int overload of Random.Range excludes its upper bound, so the first fish effect
            // starts after 3, 4 or 5 seconds.
            int rand = UnityEngine.Random.Range(3, 6);
            Invoke("RandPlayFishEff", rand);
            // island
            { 
            m_lisIslands.Clear();
            for (int i = 0; i < RoomIDArr.Length; i++)
            {
                // Islands whose asset fails to load are skipped, so m_lisIslands can hold fewer
                // entries than RoomIDArr.
                GameObject island = PokerCommon.Util.AssetUtil.GetAsset(0, "NewLobby/island/island_" + RoomIDArr[i]) as GameObject;
                if (island != null)
                {
                    island.name = "island_" + RoomIDArr[i];
                    island.transform.parent = m_goIsland.transform;
                    island.transform.localPosition = Vector3.zero;
                    island.SetActive(true);
                    // The factory picks the island subclass by id; see BY_LbIslands.
                    BY_LbIslandBase islandBase = BY_LbIslands.GetIslandClass(island, RoomIDArr[i], RoomTypeArr[i], ZoomInPos[i]);
                    m_lisIslands.Add(islandBase);                
                }
            }
            m_iLastUpdateTime = 0;

            // Seagulls update every 0.05 s starting after 1 s. The first one spawns at 3 s.
            InvokeRepeating("UpdateSeamew", 1.0f, 0.05f);
            Invoke("CreateSeamew", 3f);
            m_MainCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
            GameObject gos = GameObject.Find("2dCamera");
            m_UiCamera = gos.camera;     
            // Clears the flag that freezes Update, so a fresh Init accepts input again.
            m_bAutoEnterGame = false;

            m_MainCamera.transform.position = CameraPosFar;
            m_MainCamera.transform.eulerAngles = CameraRotFar;
            }
        }
        /// <summary>
        /// Flies the main camera from the far pose to CameraStartPos in 0.6 s.
        /// </summary>
        public void ShowNormalCamera()
        {
            Hashtable hash = new Hashtable();
            hash.Add("time", 0.6f);
            hash.Add("position", CameraStartPos);
            hash.Add("easetype", iTween.EaseType.linear);
            iTween.MoveTo(this.m_MainCamera.gameObject, hash);
            //朝向也要调整 视角
            iTween.RotateTo(this.m_MainCamera.gameObject, iTween.Hash("x", 45, "easeType", "linear", "time", .6f));
            // Runs at 0.62 s, just after the 0.6 s tweens end, so the audio objects pick up the
            // camera's final position.
            Invoke("RestMusicAdjust", 0.62f);
        }

        private void RestMusicAdjust()
        {
            GameObject.Find("bgMusic").transform.localPosition = m_MainCamera.transform.localPosition;
            GameObject.Find("eff2dMusic").transform.localPosition = m_MainCamera.transform.localPosition;
        }
        /// <summary>
        /// Walks backwards so RemoveAt on finished seagulls does not skip the next element.
        /// </summary>
        private void UpdateSeamew()
        {
            for (int i = m_lisSeamew.Count - 1; i >= 0; i--)
            {
                if (m_lisSeamew[i].m_bFinished)
                {
                    m_lisSeamew[i].DestroySeamew();
                    m_lisSeamew.RemoveAt(i);
                }
                else
                {
                    m_lisSeamew[i].UpdateSeamew();
                }
            }           
        }
        /// <summary>
        /// Always spawns one seagull when none exist. Otherwise it spawns 0 or 1, because Range(0,
        /// 2) excludes 2. It then reschedules itself every 5 to 14 seconds.
        /// </summary>
        private void CreateSeamew()
        {
            int randNum = 1;
            if (m_lisSeamew.Count > 0)
            {
                randNum = UnityEngine.Random.Range(0, 2);
            }
            for (int i = 0; i < randNum; i++)
            {
                BossAppearTrack track = SeamewTrackManage.GetFreeSeamewTrack();
                // No free track means no seagull this round. The loop continues and the timer
                // still reschedules.
                if (track != null)
                {
                    BY_LbSeaMew seamew = new BY_LbSeaMew(m_goIsland, track);
                    m_lisSeamew.Add(seamew);
                }
            }
            Invoke("CreateSeamew", UnityEngine.Random.Range(5, 15));
        }
        /// <summary>
        /// Set true once entering a game begins. From then on Update does nothing, which blocks
        /// further hover and clicks.
        /// </summary>
        bool m_bAutoEnterGame = false;
        void Update()
        {
            if (m_bAutoEnterGame)
            {
                return;
            }
            // Ticks / 10000 gives milliseconds. Island updates and hover tests run at most every
            // 100 ms. A zero or negative gap (clock moved back) also forces a run, so the throttle
            // cannot stall.
            long iCtime = DateTime.UtcNow.Ticks / 10000;
            if (iCtime - m_iLastUpdateTime >= 100 || (iCtime - m_iLastUpdateTime) <=0)
            {
                m_iLastUpdateTime = iCtime;
                foreach (BY_LbIslandBase islandBase in m_lisIslands)
                {
                    islandBase.Update();
                }

                // Hover tracking runs only on Windows editor and player, and not while zooming in
                // or in detail view.
                if ((Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                    && this.m_nowStatus != IslandStatus.ISLAND_ZOOMIN && this.m_nowStatus != IslandStatus.ISLAND_DETAIL)
                {
                    ray = this.m_UiCamera.ScreenPointToRay(Input.mousePosition);
                    // A hit on the UI camera's layers means the pointer is over UI, so no island
                    // counts as hovered.
                    if (Physics.Raycast(ray, out hit, 100f, this.m_UiCamera.cullingMask))
                    {
                        m_iNowMouseOnIsLand = -1;
                    }
                    else
                    {
                        ray = this.m_MainCamera.ScreenPointToRay(Input.mousePosition);
                        if (Physics.Raycast(ray, out hit))
                        {
                            foreach (BY_LbIslandBase islandBase in m_lisIslands)
                            {
                                // Hover matches the hit collider by object reference. The click
                                // path below matches by name.
                                if (islandBase.m_goIsland == hit.collider.gameObject)
                                {                                 
                                    m_iNowMouseOnIsLand = islandBase.m_iIslandID;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            m_iNowMouseOnIsLand = -1;
                        }
                    }
                }
            }

            // Clicks are ignored during the 0.3 s select animation and the zoom-in.
            if (this.m_nowStatus == IslandStatus.ISLAND_ANIMATION || this.m_nowStatus == IslandStatus.ISLAND_ZOOMIN)
            {
                return;
            }

            if (Input.GetMouseButtonDown(0))
            {
                ray = this.m_UiCamera.ScreenPointToRay(Input.mousePosition);
                // Clicks that land on UI do not reach the islands.
                if (Physics.Raycast(ray, out hit, 100f, this.m_UiCamera.cullingMask))
                {
                    return;
                }
                ray = this.m_MainCamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {
                    foreach (BY_LbIslandBase islandBase in m_lisIslands)
                    {
                        if (islandBase.m_goIsland.name == hit.collider.gameObject.name)
                        {
                            m_iNowMouseOnIsLand = islandBase.m_iIslandID;
                            ClickIsland(islandBase.m_iIslandID);
                            break;
                        }
                    }
                }
                else if (this.m_nowStatus == IslandStatus.ISLAND_WAIT_ZOOM)
                {
                    foreach (BY_LbIslandBase islandBase in m_lisIslands)
                    {
                        if (this.m_iNowIslandID == islandBase.m_iIslandID)
                        {
                            m_iNowIslandID = -1;
                            m_iNowMouseOnIsLand = -1;
                            islandBase.ResetIsland();
                            m_nowStatus = IslandStatus.ISLAND_NORMAL;
                            break;
                        }
                    }
                }
            }
        }
       
        /// <summary>
        /// Shows 1 or 2 random fish effects. The same index can be drawn twice, so sometimes only
        /// one appears. The splash sound plays at most once per round. The method reschedules
        /// itself in 3 to 5 s and hides all effects after 2.5 s.
        /// </summary>
        private void RandPlayFishEff()
        {
           int rand1 = UnityEngine.Random.Range(1,3);
           bool bPlaySound = false;
           for (int i = 0; i < rand1;i++ )
           {
               int rand = UnityEngine.Random.Range(0, m_lisEffFishes.Count);
               if (!m_lisEffFishes[rand].activeSelf)
               {
                   m_lisEffFishes[rand].SetActive(true);

                   if(false == bPlaySound){
                		MusicManage.Play2DEffMusic("bg/fish_shui");
                    	bPlaySound = true;
                    }
               }
           }
           int rand2 = UnityEngine.Random.Range(3, 6);
           Invoke("RandPlayFishEff", rand2);
           Invoke("EndFishEff", 2.5f);
        }
        private void EndFishEff()
        {
            foreach(GameObject go in m_lisEffFishes)
            {
                if (go.activeSelf)
                {
                    go.SetActive(false);
                }
            }
        }
        /// <summary>
        /// First click on an island (NORMAL) selects it and starts the 0.3 s animation. In
        /// WAIT_ZOOM, a second click on the same island tries to enter its room. A click on a
        /// different island selects that one and resets the others.
        /// </summary>
        private void ClickIsland(int islandID)
        {
            if (IslandStatus.ISLAND_NORMAL == m_nowStatus)
            {
                foreach (BY_LbIslandBase islandBase in m_lisIslands)
                {
                    if (islandBase.m_iIslandID == islandID)
                    {
                        islandBase.SelectIsland();                       
                        m_nowStatus = IslandStatus.ISLAND_ANIMATION;
                        CancelInvoke("IslandAniOver");
                        Invoke("IslandAniOver", 0.3f);
                        m_iNowIslandID = islandID;
                        break;
                    }
                }
            }
            else if (IslandStatus.ISLAND_WAIT_ZOOM == m_nowStatus)
            {
                foreach (BY_LbIslandBase islandBase in m_lisIslands)
                {
                    // The same-island branch always breaks out of the loop. The other branches run
                    // for every island, so all non-clicked islands are reset.
                    if (m_iNowIslandID == islandID && islandBase.m_iIslandID == islandID)
                    {
                        m_bAddBloodEnterGame = false;
                        if (!CheckCanEnterRoom(islandBase.m_iRoomType))
                        {                           
                            break;
                        }
                        // Blood below 60% of max (for example 59 of 100) opens a cost prompt. Both
                        // the full-blood request and ReadyToEnterGame are passed to the box as
                        // callbacks, and the direct entry is skipped.
                        if((double)BY_LbData.m_pLbPlayerNode.m_iBlood<  BY_LbData.m_pLbPlayerNode.m_iMaxBlood * 0.6)
                        {                            
                            BY_MessageBoxPanel.Instance.AskBox("是否花费" +  BY_LbData.m_iRecoverCost + "波克点恢复满血量 ? ",
                                new MessageCallBack(BY_LbHttpMsgReq.SendAddFullBloodReq), ReadyToEnterGame);

                            m_bAddBloodEnterGame = true;
                            break;
                        }
                        ReadyToEnterGame();
                        break;
                    }
                    else if (islandBase.m_iIslandID == islandID)
                    {
                        islandBase.SelectIsland();
                        m_nowStatus = IslandStatus.ISLAND_ANIMATION;                        
                        CancelInvoke("IslandAniOver");
                        Invoke("IslandAniOver", 0.3f);
                        m_iNowIslandID = islandID;
                    }
                    else
                    {
                        islandBase.ResetIsland();
                    }                   
                }
            }            
        }
        /// <summary>
        /// Runs gates in order and stops at the first that fails, showing its message box. The
        /// gates are: a forced-update prompt, the room being configured and having open servers,
        /// gun level, military rank, and money. Returns true only when all pass.
        /// </summary>
        bool CheckCanEnterRoom(int iRoomType)
        {
            if (BY_VersionProfiles.m_iLoginPrompt == 2)
            {
                BY_MessageBoxPanel.Instance.NormalBox(BY_VersionProfiles.m_strPromptContent, UpdatePrompt);
                return false;
            }

            RoomAttribute roomAttri = BY_RoomProfiles.GetRoomAttri(iRoomType);
            if (roomAttri==null || !BY_CenterServerManage.m_mapFishLobbyInfo.ContainsKey(roomAttri.m_iEnterRoomType))
            {
                BY_MessageBoxPanel.Instance.NormalBox("房间未开放，稍后再来吧", -1);
                return false;
            }

            // An entry exists in the map but may have no server open at the current hour.
            List<FishLobbyInfoDef> roomList = GetOpenRoom(BY_CenterServerManage.m_mapFishLobbyInfo[roomAttri.m_iEnterRoomType]);

            if (roomList.Count == 0)
            {
                BY_MessageBoxPanel.Instance.NormalBox("房间未开放，稍后再来吧", -1);
                return false;
            }
                      
            if (BY_LbData.m_pLbPlayerNode.m_iMaxGunLev < roomAttri.m_iMinGunLev)
            {   if ( BY_GlobalData.g_iNewPlayer == 1)
                { 
                    BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD2, 26);
                }
                else
                { 
                    BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD3, 6);
                }

                // When the required gun level is above iMinStrengthenGunLev, the box offers the
                // shop. Otherwise it offers to enter room type 5 via UpGunLevEnterGame.
                if (roomAttri.m_iMinGunLev > BY_StrengthenProfiles.iMinStrengthenGunLev)
                {
                    BY_MessageBoxPanel.Instance.NormalBox((roomAttri.m_iMinGunLev) + 
                        "号炮开启，立即升级炮台吗？", OpenInfullPanel);
                }
                else
                {
                    BY_MessageBoxPanel.Instance.NormalBox((roomAttri.m_iMinGunLev) + 
                        "号炮开启，先去黄金海岸领勋章升级炮台吧？", UpGunLevEnterGame);                   
                }
                return false;
            }
            if(BY_MilitaryRankProfiles.GetMilitaryRankLevel(BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal)
                <roomAttri.m_iMinMRLev)
            {
                BY_MessageBoxPanel.Instance.NormalBox(BY_MilitaryRankProfiles.GetMilitaryRankName(roomAttri.m_iMinMRLev) +
                        "军衔开启，立即升军衔吗？", OpenInfullPanel);                
                return false;
            }
            // The money threshold comes from the first server entry of the room type, whether or
            // not that entry is open now.
            FishLobbyInfoDef pInfo = BY_CenterServerManage.m_mapFishLobbyInfo[roomAttri.m_iEnterRoomType][0];

            if (BY_LbData.m_pLbPlayerNode.Money < pInfo.iMoneyLimit)
            {
                if (BY_GlobalData.g_iNewPlayer == 1)
                {
                    BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD2, 25);
                }
                else
                {
                    BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD3, 5);
                }
                BY_MessageBoxPanel.Instance.NormalBox("波克点不足，是否立即获取？", OpenInfullPanel);
                return false;
            }
            return true;
        }

       /// <summary>
       /// Mode 1 opens the prompt URL in the platform web view, and mode 2 opens it in the system
       /// browser. Other values do nothing.
       /// </summary>
       void UpdatePrompt()
       {
           if (BY_VersionProfiles.m_iPromptOpenUrl == 1)
           {
               PlatformAPI.OpenWebView(BY_VersionProfiles.m_strPromptUrl, "提示|1", true);
           }
           else if (BY_VersionProfiles.m_iPromptOpenUrl == 2)
           {
               Application.OpenURL(BY_VersionProfiles.m_strPromptUrl);
           }
       }
        void OpenInfullPanel()
        {
            InsideMsgUtil.SendInsideMsg(BY_LbShopPanel.SHOW_SHOP, null);

        }
        /// <summary>
        /// Room type 5 is the type RoomTypeArr pairs with island id 3.
        /// </summary>
        void UpGunLevEnterGame()
        {
            SpeSelectEnterRoom(5);
        }
       
        /// <summary>
        /// Called 0.3 s after a selection and ends the ANIMATION state. The island stays selected
        /// and waits for a second click.
        /// </summary>
        void IslandAniOver()
        {
            m_nowStatus = IslandStatus.ISLAND_WAIT_ZOOM;
            foreach (BY_LbIslandBase islandBase in m_lisIslands)
            {
                if (islandBase.m_iIslandID == m_iNowIslandID)
                {
                    break;
                }
            }
        }
       
        /// <summary>
        /// Called through IMyTweenCallBack. It marks the detail state and starts StartLoadGame 0.1
        /// s later.
        /// </summary>
        public void DoTweenCallBack(Hashtable hashParam)
        {
            m_nowStatus = IslandStatus.ISLAND_DETAIL;           
            Invoke(START_LOAD_GAME, 0.1f);
        }
        /// <summary>
        /// From a selected island it checks the room again, which matters when reached from the
        /// blood prompt. It then picks a server and starts the zoom. From NORMAL, with nothing
        /// selected, it picks the best room itself.
        /// </summary>
        public void ReadyToEnterGame()
        {
            if (m_nowStatus == IslandStatus.ISLAND_WAIT_ZOOM || m_nowStatus == IslandStatus.ISLAND_ANIMATION)
            {
                var selectIsland = GetSelectedIsland();
                if (null == selectIsland)
                {
                    Debug.LogError("ReadyToEnterGame GetSelectedIsland NULL");
                    return;
                }
                
                if (!CheckCanEnterRoom(selectIsland.m_iRoomType))
                {                    
                    return;
                }                

                SetEnterGamePara(selectIsland.m_iRoomType);

                DirectStartGame();
            }
            else if (IslandStatus.ISLAND_NORMAL == m_nowStatus)
            {
                AutoSelectEnterRoom();
            }
                                   
        }

        /// <summary>
        /// Loads the game right away for the room type already stored in BY_GlobalData. It skips
        /// the room checks, but it does honour the forced-update prompt.
        /// </summary>
        public void BlockEnterRoom()
        {
            Debug.LogError("BlockEnterRoom roomType:" + BY_GlobalData.m_serverRoomType);

            if (BY_VersionProfiles.m_iLoginPrompt == 2)
            {
                BY_MessageBoxPanel.Instance.NormalBox(BY_VersionProfiles.m_strPromptContent, UpdatePrompt);
                return;
            }

            m_bAutoEnterGame = true;
            Invoke(START_LOAD_GAME, 0.1f);
        }
        /// <summary>
        /// Freezes lobby input, then zooms toward the selected island at once. The leave animation
        /// message follows 0.7 s later.
        /// </summary>
        public void DirectStartGame()
        {
            Debug.Log("DirectStartGame roomType:" + BY_GlobalData.m_serverRoomType);

            m_bAutoEnterGame = true;
            m_iNowMouseOnIsLand = -1;
            InsideMsgUtil.SendInsideMsg(START_ENTER_GAME, null);

            Invoke("PlayLeavingAni", 0.7f);
            PullInIsland();
        }
        /// <summary>
        /// Scans configured rooms whose id is in RoomTypeArr. It skips those blocked by gun level,
        /// closed servers or low money, and keeps the highest room id left. For example, if only
        /// types 5 and 9 pass, it enters 9. If none pass, it says why: low money if any room failed
        /// on money, otherwise no room.
        /// </summary>
        public void AutoSelectEnterRoom()
        {           
            if (BY_VersionProfiles.m_iLoginPrompt == 2)
            {
                BY_GlobalData.m_bCanCloseWindows = true;
                BY_MessageBoxPanel.Instance.NormalBox(BY_VersionProfiles.m_strPromptContent, UpdatePrompt);
                return;
            }
            int iOptimumRoomType = 0;
            bool bLowMoney = false;
            foreach (System.Collections.Generic.KeyValuePair<int, RoomAttribute> iter in BY_RoomProfiles.m_dicRoomAttri)
            {
                if (Array.IndexOf(RoomTypeArr, iter.Value.m_iRoomID)!=-1)
                {
                    if (BY_LbData.m_pLbPlayerNode.m_iMaxGunLev < iter.Value.m_iMinGunLev )
                    {
                        if (BY_GlobalData.g_iNewPlayer == 1)
                        {
                            BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD2, 26);
                        }
                        else
                        {
                            BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD3, 6);
                        }
                        continue;
                    }
                    if (!BY_CenterServerManage.m_mapFishLobbyInfo.ContainsKey(iter.Value.m_iEnterRoomType))
                    {
                        continue;
                    }

                    List<FishLobbyInfoDef> roomList = GetOpenRoom(BY_CenterServerManage.m_mapFishLobbyInfo[iter.Value.m_iEnterRoomType]);

                    if (roomList.Count == 0)
                    {
                        continue;
                    }
                    if (BY_LbData.m_pLbPlayerNode.Money < 
                        BY_CenterServerManage.m_mapFishLobbyInfo[iter.Value.m_iEnterRoomType][0].iMoneyLimit)
                    {
                        if (BY_GlobalData.g_iNewPlayer == 1)
                        {
                            BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD2, 25);
                        }
                        else
                        {
                            BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD3, 5);
                        }
                        bLowMoney = true;
                        continue;
                    }
                   
                    if (iter.Value.m_iRoomID > iOptimumRoomType)
                    {
                        iOptimumRoomType = iter.Value.m_iRoomID;
                    }                    
                }        
            }
            Debug.Log("AutoSelectEnterRoom roomType:" + iOptimumRoomType);
            if (iOptimumRoomType == 0)
            {
                if (bLowMoney)
                {
                    BY_GlobalData.m_bCanCloseWindows = true;
                    BY_MessageBoxPanel.Instance.NormalBox("波克点不足，无法进入此房间", OpenInfullPanel);
                }
                else
                {
                    BY_GlobalData.m_bCanCloseWindows = true;
                    BY_MessageBoxPanel.Instance.NormalBox("没有可以进入的房间", -1);
                }               
                return;
            }
            SetEnterGamePara(iOptimumRoomType);
            m_iNowMouseOnIsLand = -1;

            // If the chosen room's island is already selected, it zooms in directly instead of
            // replaying the selection.
            if (m_nowStatus == IslandStatus.ISLAND_WAIT_ZOOM || m_nowStatus == IslandStatus.ISLAND_ANIMATION)
            {
                BY_LbIslandBase selectIsLand = GetSelectedIsland();
                if (selectIsLand.m_iRoomType == iOptimumRoomType)
                {
                    DirectStartGame();                    
                    return;
                }               
            }          
            foreach (BY_LbIslandBase islandBase in m_lisIslands)
            {
                // Relies on SetEnterGamePara having just stored the chosen type in
                // m_serverRoomType. The matching island is selected with a 0.4 s delay before the
                // zoom and a 1.2 s delay before the leave animation.
                if (islandBase.m_iRoomType == (int)BY_GlobalData.m_serverRoomType)
                {                    
                    islandBase.SelectIsland();

                    m_iNowIslandID = islandBase.m_iIslandID;
                    m_nowStatus = IslandStatus.ISLAND_ANIMATION;
                    InsideMsgUtil.SendInsideMsg(START_ENTER_GAME, null);
                    Invoke("PlayLeavingAni", 1.2f);
                    Invoke("PullInIsland", 0.4f);
                    break;
                }
                else
                {
                    islandBase.ResetIsland();
                }
            }
        }
        /// <summary>
        /// Checks and enters a given room type with no island selection or zoom, and loads the
        /// scene at once.
        /// </summary>
        public void SpeSelectEnterRoom(int iRoomType)
        {
            if (!CheckCanEnterRoom(iRoomType))
            {
                return;
            }      
           
            // 记录比赛需要的信息
            SetEnterGamePara(iRoomType);

            StartLoadGame();
        }

        /// <summary>
        /// Tweens the camera over 0.7 s to the selected island's zoom position and enters ZOOMIN,
        /// which blocks clicks. Returns without action when no island is selected.
        /// </summary>
        void PullInIsland()
        {
            BY_LbIslandBase selectIsLand = GetSelectedIsland();
            if (selectIsLand == null)
            {
                return;
            }

            InsideMsgUtil.SendInsideMsg(START_ENTER_GAME, null);
            Hashtable hash = new Hashtable();
            hash.Add("time", 0.7f);
            hash.Add("position", selectIsLand.m_v3ZoomInPos);
            hash.Add("easetype", iTween.EaseType.linear);
            iTween.MoveTo(this.m_MainCamera.gameObject, hash);
            m_iNowMouseOnIsLand = -1;
            m_nowStatus = IslandStatus.ISLAND_ZOOMIN;
        }
        void PlayLeavingAni()
        {
            InsideMsgUtil.SendInsideMsg("PLAY_LEAVE_ANI", null);
        }

        /// <summary>
        /// Returns the island whose id matches m_iNowIslandID. Returns null in NORMAL or when no id
        /// matches.
        /// </summary>
        BY_LbIslandBase GetSelectedIsland()
        {
            if (IslandStatus.ISLAND_NORMAL != this.m_nowStatus)
            {
                foreach (BY_LbIslandBase islandBase in m_lisIslands)
                {
                    if (islandBase.m_iIslandID == m_iNowIslandID)
                    {
                        return islandBase;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Stores the room type, a game server (random when several are open) and a random proxy in
        /// BY_GlobalData. Each caller first passes CheckCanEnterRoom or the same open-server
        /// filter, so roomList has at least one entry.
        /// </summary>
        public void SetEnterGamePara(int iRoomType)
        {
            RoomAttribute roomAttri = BY_RoomProfiles.GetRoomAttri(iRoomType);
            if (roomAttri == null  || !BY_CenterServerManage.m_mapFishLobbyInfo.ContainsKey(roomAttri.m_iEnterRoomType))
            {
                return;
            }
            Debug.Log("SetEnterGamePara RoomType:" + iRoomType + " EnterRoomType:" + roomAttri.m_iEnterRoomType);

            BY_GlobalData.m_serverRoomType = (BY_GlobalData.SERVER_ROOM_TYPE)iRoomType;

            int iLobbyIndex = 0;
            List<FishLobbyInfoDef> roomList = GetOpenRoom(BY_CenterServerManage.m_mapFishLobbyInfo[roomAttri.m_iEnterRoomType]);
            if (roomList.Count > 1)
            {
                iLobbyIndex = BY_LbCommMethod.g_random.Next(roomList.Count);
            }
            BY_GlobalData.m_szIp = roomList[iLobbyIndex].szServerIp;
            BY_GlobalData.m_iPort = (uint)roomList[iLobbyIndex].iServerPort;

            BY_GlobalData.m_szIntranetIp = roomList[iLobbyIndex].szIntranetIp;
            BY_GlobalData.m_iIntranetPort = (uint)roomList[iLobbyIndex].iIntranetPort;

            // 代理服
            BY_CenterServerManage.RandomCreateProxyInfo();           
            BY_GlobalData.m_szProxyIp = BY_CenterServerManage.GetProxyInfo().szProxyIp;
            BY_GlobalData.m_iProxyPort = (uint)BY_CenterServerManage.GetProxyInfo().iProxyPort;
        }

        /// <summary>
        /// Keeps entries marked checked whose hours cover the current local hour. End is begin plus
        /// iEndTime and both ends are inclusive. For begin 22 and iEndTime 4, the end is 26: hour
        /// 23 passes the first test, and hour 1 passes because 1 + 24 &lt;= 26.
        /// </summary>
        List<FishLobbyInfoDef> GetOpenRoom(List<FishLobbyInfoDef> pFishLobbyInfo)
        {
            List<FishLobbyInfoDef> roomList = new List<FishLobbyInfoDef>();            
            int iNowHour = System.DateTime.Now.Hour;
            for (int r = 0; r<pFishLobbyInfo.Count;r++)
            {
                if (pFishLobbyInfo[r].sChecked < 1)
                {
                    continue;
                }

                int iBengHour = pFishLobbyInfo[r].iBegineTime;
                int iEndHour = pFishLobbyInfo[r].iBegineTime + pFishLobbyInfo[r].iEndTime;
                if (iBengHour <= iEndHour)
                {
                    if ((iNowHour >= iBengHour && iNowHour <= iEndHour) || iNowHour + 24 <= iEndHour)
                    {
                        roomList.Add(pFishLobbyInfo[r]);
                    }
                }
                else
                {
                    if (iNowHour >= iBengHour || iNowHour < iEndHour)
                    {
                        roomList.Add(pFishLobbyInfo[r]);
                    }
                }
            }
            return roomList;
        }
     
        /// <summary>
        /// Records the tracking event, leaves the lobby and copies the player node into global data
        /// before the scene switch.
        /// </summary>
        public void StartLoadGame()
        {
            if (BY_GlobalData.g_iNewPlayer == 1)
            {
                BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD2, 28);
            }
            else
            {
                BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD3, 30);
            }
            BY_LbCommMethod.LeaveLobby();

            Debug.Log("StartLoadGame roomType:" + BY_GlobalData.m_serverRoomType);
            BY_GlobalData.PrepareEnterGame();
            BY_GlobalData.LBSetGlobalDate(BY_LbData.m_pLbPlayerNode);

            StartCoroutine(LoadGameSence());
        }

        /// <summary>
        /// Loads the "Game" scene and yields once per frame until the load finishes.
        /// </summary>
        IEnumerator LoadGameSence()
        {
            Application.LoadLevel("Game");
            while (Application.isLoadingLevel)
            {
                yield return 0;
            }
        }
    }
}
