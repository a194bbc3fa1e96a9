/*
 * Owns every live fish on the table and the idle pools they come from. Init places eight layer
 * containers at stepped depths, writes the first animation frame into fish prefab meshes,
 * pre-creates idle fish objects per type and loads static data for several fish classes. Each
 * Update drains pending creation records from BY_GameContain and drops those already reported
 * dead. For the rest it takes a pooled or new fish object, parents its body under its layer
 * container, updates every live fish and returns destroyed ones to the pool. The other public
 * methods route server events such as death, drop, call, attack and special status to fish matched
 * by main and sub ID.
 */
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_FishContain
    {
        //消息
        public const string ADD_GAINT_FISH = "addGaintFish";//添加一条巨大鱼
        /// <summary>
        /// REMOVE_GAINT_FISH goes out when a giant fish is recycled, and FIGURE_APPEAR /
        /// FIGURE_DISAPPEAR when figure fish come and go; each carries the fish type and is sent on
        /// the fish channel key.
        /// </summary>
        public const string REMOVE_GAINT_FISH = "removeGaintFish";//移除一条巨大鱼
        public const string FIGURE_APPEAR = "figureAppear";
        public const string FIGURE_DISAPPEAR = "figureDisAppear";

        /// <summary>
        /// Static so fish classes can reach it as BY_FishContain.m_animManage. It is created in
        /// PreInitResource, so it exists only after Init.
        /// </summary>
        public static BY_FishAnimManage m_animManage;
        public static Dictionary<int, int> m_iAttackTimeMax = new Dictionary<int, int>();

        /// <summary>
        /// Parallel to m_lisDeadFishSubID: index i of both lists holds one death that arrived
        /// before its fish was created. CheckFishDead consumes matching pairs.
        /// </summary>
        public List<int> m_lisDeadFishMainID = new List<int>();//死亡的FishMainID列表
        public List<int> m_lisDeadFishSubID = new List<int>();//死亡的FishSubID列表
        /// <summary>
        /// Live fish in creation order; Update removes entries whose status reaches
        /// FISH_DESTROY_STATUS.
        /// </summary>
        public List<BY_FishBase> m_lisFishs = new List<BY_FishBase>();

        /// <summary>
        /// Idle fish objects keyed by fish type. AddFishBase takes from the front and Update
        /// appends recycled fish at the back.
        /// </summary>
        Dictionary<int, List<BY_FishBase>> m_dicIdleFishBase = new Dictionary<int, List<BY_FishBase>>();//空闲的BY_FishBase类

        //障碍层，石头，海藻，传送门
        private GameObject m_fishContain = new GameObject("fishContain");//layer 0
        //海底小虾蟹
        private GameObject m_fishContain2 = new GameObject("fishContain2");//layer 1
        //沙漏
        private GameObject m_fishContain3 = new GameObject("fishContain3");//layer 2
        //43终极红龙等
        private GameObject m_fishContain4 = new GameObject("fishContain4");//layer 3
        //7小螺纹鳕
        private GameObject m_fishContain5 = new GameObject("fishContain5");//layer 4
        //普通层
        private GameObject m_fishContain6 = new GameObject("fishContain6");//layer 5
        //6海马，8-11
        private GameObject m_fishContain7 = new GameObject("fishContain7");//layer 6
        //其它特殊层
        private GameObject m_fishContain8 = new GameObject("fishContain8");//layer 7

        public void Init()
        {
            // Each layer steps 0.5 lower in y and 0.3 further in z, so layer 7 sits at (0, -3.5,
            // 2.1); m_fishContain stays at the origin.
            m_fishContain2.transform.position = new Vector3(0, -0.5f, 0.3f);
            m_fishContain3.transform.position = new Vector3(0, -1f, 0.6f);
            m_fishContain4.transform.position = new Vector3(0, -1.5f, 0.9f);
            m_fishContain5.transform.position = new Vector3(0, -2f, 1.2f);
            m_fishContain6.transform.position = new Vector3(0, -2.5f, 1.5f);
            m_fishContain7.transform.position = new Vector3(0, -3f, 1.8f);
            m_fishContain8.transform.position = new Vector3(0, -3.5f, 2.1f);
            // Order matters: PreInitResource creates m_animManage and rewrites prefab meshes
            // before InitResource requests bodies under the same prefab keys, and the static data
            // loads last.
            PreInitResource();
            InitResource();
            InitFishStaticData();
        }

        private void PreInitResource()
        {
            BY_GameGlobalParam gameGlobalParams = GDUtil.globalParams as BY_GameGlobalParam;
            // The animation manager is attached as a component on the layer-0 container object.
            m_animManage = m_fishContain.AddComponent<BY_FishAnimManage>();
            m_animManage.Init();
            int iFishType = 0;
            for (int i = 0; i < gameGlobalParams.m_lisCanCreateFishType.Count; i++)
            {
                iFishType = gameGlobalParams.m_lisCanCreateFishType[i];
                // Types 1000 and 1001 are skipped here and in InitResource, so their prefabs are
                // neither patched nor pooled.
                if (iFishType == 1000 || iFishType == 1001)
                {
                    continue;
                }
                AddMesh("Game/fish/prefab/" + iFishType, iFishType);
            }
        }

        private void ChangeMesh(string key, int iFishType)
        {
            GameObject go = null;
            GameObject child = null;
            GameObject pObj1 = null;
            MeshFilter mf = null;
            MeshRenderer mr = null;
            go = AssetUtil.GetAsset(0, key) as GameObject;
            child = go.transform.FindChild(iFishType + string.Empty).gameObject;
            pObj1 = new GameObject();
            pObj1.name = iFishType + string.Empty;
            pObj1.transform.parent = child.transform.parent;
            pObj1.transform.localPosition = child.transform.localPosition;
            pObj1.transform.localScale = child.transform.localScale;
            pObj1.transform.localRotation = child.transform.localRotation;
            pObj1.layer = child.layer;
            while (child.transform.childCount > 0)
            {
                child.transform.GetChild(0).gameObject.transform.parent = pObj1.transform;
            }
            GameObject.DestroyImmediate(child);

            child = go.transform.FindChild(iFishType + string.Empty).FindChild(iFishType + string.Empty).gameObject;
            pObj1 = new GameObject();
            pObj1.name = iFishType + string.Empty;
            mf = pObj1.AddComponent<MeshFilter>();
            mf.mesh.vertices = BY_FishAnimManage.m_dicFishAnimData[iFishType].verties[0][0];
            mf.mesh.uv = BY_FishAnimManage.m_dicFishAnimData[iFishType].uv;
            mf.mesh.triangles = BY_FishAnimManage.m_dicFishAnimData[iFishType].triangles;
            mf.mesh.RecalculateNormals();
            mr = pObj1.AddComponent<MeshRenderer>();
            mr.sharedMaterials = child.GetComponent<MeshRenderer>().sharedMaterials;
            pObj1.transform.parent = child.transform.parent;
            pObj1.transform.localPosition = child.transform.localPosition;
            pObj1.transform.localRotation = child.transform.localRotation;
            pObj1.layer = child.layer;
            GameObject.DestroyImmediate(child);
            AssetUtil.SetAsset(0, key, go);
        }

        private void AddMesh(string key, int iFishType)
        {
            // Types with no prefab, no MeshFilter at <type>/<type>, or no animation data are left
            // untouched. Otherwise the mesh gets vertex set verties[0][0] plus the type's UVs and
            // triangles, and the changed object is stored back under the same key.
            GameObject go = AssetUtil.GetAsset(0, key) as GameObject;
            if (go != null)
            {
                MeshFilter mf = go.transform.FindChild(iFishType + string.Empty).Find(iFishType + string.Empty).GetComponent<MeshFilter>();
                if (mf != null && BY_FishAnimManage.m_dicFishAnimData.ContainsKey(iFishType))
                {
                    mf.mesh.vertices = BY_FishAnimManage.m_dicFishAnimData[iFishType].verties[0][0];
                    mf.mesh.uv = BY_FishAnimManage.m_dicFishAnimData[iFishType].uv;
                    mf.mesh.triangles = BY_FishAnimManage.m_dicFishAnimData[iFishType].triangles;
                    // Normals are recomputed because the vertex data was just replaced.
                    mf.mesh.RecalculateNormals();
                    AssetUtil.SetAsset(0, key, go);
                }
            }
        }

        /// <summary>
        /// 初始化fish对象池
        /// </summary>
        private void InitResource()
        {
            BY_GameGlobalParam gameGlobalParams = GDUtil.globalParams as BY_GameGlobalParam;

            int iFishType = 0;
            int iFishNum = 0;
            string name = string.Empty;
            List<GameObject> lisGameObjects = new List<GameObject>();

            //鱼
            for (int j = 0; j < gameGlobalParams.m_lisCanCreateFishType.Count; j++)
            {
                iFishType = gameGlobalParams.m_lisCanCreateFishType[j];

                if (iFishType == 1000 || iFishType == 1001)
                {
                    continue;
                }
                this.m_dicIdleFishBase[iFishType] = new List<BY_FishBase>();
                // Pool sizes are 4 per ordinary type and 24 for shoal types. The boss check comes
                // last, so a boss type gets 0 even if it also counts as a shoal.
                iFishNum = 4;
                name = "Game/fish/prefab/" + iFishType;
                if (gameGlobalParams.IsFishShoal(iFishType))
                {//鱼群数量
                    iFishNum = 24;
                }
                if (BY_GameGlobalParam.IsFishBoss(iFishType))
                {
                    iFishNum = 0;
                }
                for (int i = 0; i < iFishNum; i++)
                {
                    this.m_dicIdleFishBase[iFishType].Add(GetFishClass(iFishType));

                    // All bodies for this path are requested before any is handed back to
                    // BY_GameContain. The fish classes in the idle pool are not linked to these
                    // objects.
                    GameObject pObj1 = BY_GameContain.Instance().GetGameObject(name);
                    pObj1.transform.parent = m_fishContain.transform;
                    lisGameObjects.Add(pObj1);
                }
                for (int i = 0; i < lisGameObjects.Count; i++)
                {
                    BY_GameContain.Instance().ReturnGameObject(name, lisGameObjects[i]);
                }
                lisGameObjects.Clear();
            }
            // Empties the static attack-fish list kept by BY_MeleeAttackFish.
            BY_MeleeAttackFish.m_attackFish.Clear();
        }

        /// <summary>
        /// Clears special statuses and pending deaths, then sends off the board every giant fish
        /// and the fish types listed below; all other fish stay.
        /// </summary>
        public void TollGate()
        {
            BY_GameTableItem gameTable = GDUtil.tableItem as BY_GameTableItem;
            gameTable.m_fishSpeStatusData.RemoveAllFish();
            m_lisDeadFishMainID.Clear();
            m_lisDeadFishSubID.Clear();
            //遍历所有鱼，并根据case继续销毁
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                // The giant check comes first, so a giant fish leaves whatever its type.
                if (BY_GameGlobalParam.IsGaintFish(m_lisFishs[i].m_iFishType))
                {
                    m_lisFishs[i].HandleOutBoard();
                }
                else
                {
                    switch (m_lisFishs[i].m_iFishType)
                    {
                        case 6:
                        case 7:
                        case 9:
                        case 13:
                        case 15:
                        case 17:
                        case 1000: case 1001: case 1002:
                        case 78:
                        case 103:
                            m_lisFishs[i].HandleOutBoard();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 更新fish
        /// </summary> 
        public void Update()
        {
            FishGeneralInfo fishGeneralInfo = null;
            #region //新生成一个鱼
            // Drains every pending creation record this frame. Records for fish already reported
            // dead are returned to BY_GameContain unused.
            while (true)
            {
                fishGeneralInfo = BY_GameContain.Instance().GetFishGeneral();
                if (fishGeneralInfo == null)
                {
                    break;
                }
                // A death can arrive before the fish's creation record; here the pending death is
                // consumed and the fish is never created.
                if (CheckFishDead(fishGeneralInfo.iMainID, fishGeneralInfo.iSubID,fishGeneralInfo.iFishType))
                {
                    BY_GameContain.Instance().ReturnFishGeneral(fishGeneralInfo);
                    continue;
                }
                Create(fishGeneralInfo);
            }
            #endregion

            #region 更新fish中的物体
            bool bHasShotLocked = false;
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                m_lisFishs[i].Update();
                //重新刷新是否有鱼被锁定
                if (!bHasShotLocked && m_lisFishs[i].IfShotLocked())
                {
                    bHasShotLocked = true;
                }
                // A destroyed fish goes back to its type's idle pool and leaves the live list. The
                // i-- keeps the loop from skipping the fish that shifts into slot i.
                if (m_lisFishs[i].m_fishStatus == BY_FishBase.FishStatus.FISH_DESTROY_STATUS)
                {
                    m_dicIdleFishBase[m_lisFishs[i].m_iFishType].Add(m_lisFishs[i]);
                    //巨大鱼回收通知
                    if (m_lisFishs[i].m_bGaintFish)
                    {
                        // Only giant fish send the removal message, so ADD_GAINT_FISH and
                        // REMOVE_GAINT_FISH stay paired per fish.
                        InsideMsgUtil.SendInsideMsg(REMOVE_GAINT_FISH,
                            m_lisFishs[i].m_iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    }
                    switch (m_lisFishs[i].m_iFishType)
                    {
                        case 77:
                            //小美人鱼消息回收通知
                            InsideMsgUtil.SendInsideMsg(FIGURE_DISAPPEAR,
                                m_lisFishs[i].m_iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                            break;
                    }
                    m_lisFishs.RemoveAt(i);
                    i--;
                }
                else
                {
                    // Shot records queued by the fish during its update are forwarded to
                    // BY_GameContain in queue order.
                    while (m_lisFishs[i].m_queFishShotGenerals.Count > 0)
                    {
                        BY_GameContain.Instance().AddFishShotGeneralInfo(m_lisFishs[i].m_queFishShotGenerals.Dequeue());
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 检测fish是否死亡
        /// </summary>
        bool CheckFishDead(int iMainID, int iSubID, int iFishType)
        {
            // Linear search of the parallel lists. Only the first matching pair is removed, so two
            // stored deaths with the same IDs cancel two creations.
            for (int i = 0; i < m_lisDeadFishMainID.Count; i++)
            {
                if (iMainID == m_lisDeadFishMainID[i] && iSubID == m_lisDeadFishSubID[i])
                {
                    m_lisDeadFishMainID.RemoveAt(i);
                    m_lisDeadFishSubID.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 鱼点击
        /// </summary>
        public void FishClick()
        {
            // Every live fish receives Click; this method does no filtering.
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                m_lisFishs[i].Click();
            }
        }

        /// <summary>
        /// 鱼掉落
        /// </summary>
        public void FishDrop(int iSubID, int iExtraMoney)
        {
            // Matches on sub ID alone, so fish sharing that sub ID under different main IDs all
            // drop.
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                if (m_lisFishs[i].m_iSubID == iSubID)
                {
                    m_lisFishs[i].Drop(iExtraMoney);
                }
            }
        }

        /// <summary>
        /// 鱼掉落
        /// </summary>
        public void FishDrop(int iMainID, int iSubID, int iExtraMoney)
        {
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                if (m_lisFishs[i].m_iMainID == iMainID && m_lisFishs[i].m_iSubID == iSubID)
                {
                    m_lisFishs[i].Drop(iExtraMoney);
                }
            }
        }

        /// <summary>
        /// 鱼死亡
        /// </summary>
        public void FishDead(int iMainID, int iSubID, int iExtraMoney)
        {
            // Every matching fish is killed, not just the first. If none is live, the IDs are
            // remembered so the fish is discarded when its creation record reaches Update.
            bool bDead = false;
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                if (m_lisFishs[i].m_iMainID == iMainID && m_lisFishs[i].m_iSubID == iSubID)
                {
                    bDead = true;
                    m_lisFishs[i].Dead(true, iExtraMoney);
                }
            }
            if (!bDead)
            {
                m_lisDeadFishMainID.Add(iMainID);
                m_lisDeadFishSubID.Add(iSubID);
            }
        }

        /// <summary>
        /// 鱼死亡(包含掉落物以及金额设置)
        /// </summary>
        public void SpeFishDead(int iMainID, int iKillerID, string szKillerName, int iTotalMoney, List<DropPropInfo> lisDropPropInfo)
        {
            // Matches by main ID alone, so every fish in that group gets the same killer, total
            // money and drop list. A miss is not remembered, unlike FishDead.
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                if (m_lisFishs[i].m_iMainID == iMainID)
                {
                    m_lisFishs[i].SpeDead(iKillerID, szKillerName, iTotalMoney, lisDropPropInfo);
                }
            }
        }

        /// <summary>
        /// 鱼发出召唤信号
        /// </summary>
        public void FishCall(int iMainID, int iSubID)
        {
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                if (m_lisFishs[i].m_iMainID == iMainID && m_lisFishs[i].m_iSubID == iSubID)
                {
                    m_lisFishs[i].Call();
                }
            }
        }

        /// <summary>
        /// 鱼发出攻击信号
        /// </summary>
        public void FishAttack(LogicFishShotInfo logicFishShotInfo)
        {
            UnityEngine.Debug.Log("m_lisFishs[i].Attack attPos:" + logicFishShotInfo.cAttackPos 
                + " shotID:" + logicFishShotInfo.cShotID + " shotType:" + logicFishShotInfo.cShotType);
            BY_GameGlobalParam gameGlobalParams = GDUtil.globalParams as BY_GameGlobalParam;
            // Melee attack types act as a group, so every fish with the main ID attacks; other
            // types also need the sub ID to match.
            if (gameGlobalParams.m_dicMeleeAttackFishs.ContainsKey(logicFishShotInfo.iFishType))
            {//攻击单位
                for (int i = 0; i < m_lisFishs.Count; i++)
                {
                    if (m_lisFishs[i].m_iMainID == logicFishShotInfo.iMainID)
                    {
                        m_lisFishs[i].Attack(logicFishShotInfo.cAttackPos, logicFishShotInfo.cShotID,
                            logicFishShotInfo.cShotType);
                    }
                }
            }
            else
            {//攻击单个
                for (int i = 0; i < m_lisFishs.Count; i++)
                {
                    if (m_lisFishs[i].m_iMainID == logicFishShotInfo.iMainID && m_lisFishs[i].m_iSubID == logicFishShotInfo.iSubID)
                    {
                        m_lisFishs[i].Attack(logicFishShotInfo.cAttackPos, logicFishShotInfo.cShotID,
                            logicFishShotInfo.cShotType);
                    }
                }
            }
        }

        /// <summary>
        /// 鱼添加特殊状态
        /// </summary>
        public void AddSpeStatus(int iMainID, int iSubID, BY_GameGlobalParam.FishSpeStatus speStatus)
        {
            // Stops at the first matching fish, while RemoveSpeStatus visits every match.
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                if (m_lisFishs[i].m_iMainID == iMainID && m_lisFishs[i].m_iSubID == iSubID)
                {
                    m_lisFishs[i].AddSpeStatus(speStatus);
                    return;
                }
            }
        }

        /// <summary>
        /// 鱼移除特殊状态
        /// </summary>
        public void RemoveSpeStatus(int iMainID, int iSubID, BY_GameGlobalParam.FishSpeStatus speStatus)
        {
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                if (m_lisFishs[i].m_iMainID == iMainID && m_lisFishs[i].m_iSubID == iSubID)
                {
                    m_lisFishs[i].RemoveSpeStatus(speStatus);
                }
            }
        }

        public void DestroyAllFish()
        {
            // Unlike TollGate, pending deaths are kept and every fish is sent off the board;
            // m_lisFishs itself is not changed here.
            BY_GameTableItem gameTable = GDUtil.tableItem as BY_GameTableItem;
            gameTable.m_fishSpeStatusData.RemoveAllFish();
            for (int i = 0; i < m_lisFishs.Count; i++)
            {
                m_lisFishs[i].HandleOutBoard();
            }

        }

        /// <summary>
        /// 生成fish
        /// </summary>
        private void Create(FishGeneralInfo generalInfo)
        {
            // Types outside the room's creatable list are ignored here.
            if (!(GDUtil.globalParams as BY_GameGlobalParam).m_lisCanCreateFishType.Contains(generalInfo.iFishType))//包含元素
            {
                return;
            }
            AddFishBase(generalInfo);
            BY_GameContain.Instance().ReturnFishGeneral(generalInfo);
        }

        /// <summary>
        /// 添加fish
        /// </summary>
        private void AddFishBase(FishGeneralInfo generalInfo)
        {
            // Types with no pool yet, such as 1000 and 1001, get an empty one so the fish can be
            // recycled later.
            if (!m_dicIdleFishBase.ContainsKey(generalInfo.iFishType))
            {
                m_dicIdleFishBase[generalInfo.iFishType] = new List<BY_FishBase>();
            }
            BY_FishBase fishBase = null;
            if (m_dicIdleFishBase[generalInfo.iFishType].Count > 0)
            {
                fishBase = m_dicIdleFishBase[generalInfo.iFishType][0];
                m_dicIdleFishBase[generalInfo.iFishType].RemoveAt(0);
            }
            else
            {
                fishBase = GetFishClass(generalInfo.iFishType);
            }
            // SetFishInfo can refuse setup. The body is then destroyed and the fish object goes
            // back to the idle pool without joining the live list.
            if (fishBase.SetFishInfo(generalInfo))
            {
                // Layer numbers outside 0–7 fall back to the layer-0 container.
                switch (GetFishLayer(generalInfo.iFishType))
                {
                    case 0://海底，石头，海藻
                        fishBase.m_pFishBodyInfo.transform.parent = m_fishContain.transform;
                        break;
                    case 1://小虾蟹
                        fishBase.m_pFishBodyInfo.transform.parent = m_fishContain2.transform;
                        break;
                    case 2://沙漏
                        fishBase.m_pFishBodyInfo.transform.parent = m_fishContain3.transform;
                        break;
                    case 3:
                        fishBase.m_pFishBodyInfo.transform.parent = m_fishContain4.transform;
                        break;
                    case 4://7小螺纹鳕
                        fishBase.m_pFishBodyInfo.transform.parent = m_fishContain5.transform;
                        break;
                    case 5://普通鱼
                        fishBase.m_pFishBodyInfo.transform.parent = m_fishContain6.transform;
                        break;
                    case 6://6海马，8-11
                        fishBase.m_pFishBodyInfo.transform.parent = m_fishContain7.transform;
                        break;
                    case 7://其它
                        fishBase.m_pFishBodyInfo.transform.parent = m_fishContain8.transform;
                        break;
                    default:
                        fishBase.m_pFishBodyInfo.transform.parent = m_fishContain.transform;
                        break;
                }
                // Only successfully set-up fish reach the live list and trigger the appear
                // messages below.
                m_lisFishs.Add(fishBase);
                #region //巨大鱼消息
                if (fishBase.m_bGaintFish)
                {
                    InsideMsgUtil.SendInsideMsg(ADD_GAINT_FISH, generalInfo.iFishType,
                        (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                }
                switch (fishBase.m_iFishType)
                {
                    case 77:
                        //小美人鱼消息
                        InsideMsgUtil.SendInsideMsg(FIGURE_APPEAR,
                            fishBase.m_iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                        break;
                    // Types 5 and 4 count as figures only in certain rooms: 5 in the two rainbow
                    // island rooms, 4 in ancient temple 1. Type 77 always counts.
                    case 5:
                        if ((GDUtil.globalParams as BY_GameGlobalParam).m_iRoomType == BY_GlobalData.SERVER_ROOM_TYPE.ROOM_RAINBOW_ISLAND2 //彩虹岛场2
                            || (GDUtil.globalParams as BY_GameGlobalParam).m_iRoomType == BY_GlobalData.SERVER_ROOM_TYPE.ROOM_RAINBOW_ISLAND3) //彩虹岛场3
                        {
                            InsideMsgUtil.SendInsideMsg(FIGURE_APPEAR,
                                fishBase.m_iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                        }
                        break;
                    case 4:
                        if ((GDUtil.globalParams as BY_GameGlobalParam).m_iRoomType == BY_GlobalData.SERVER_ROOM_TYPE.ROOM_ANCIENT_TEMPLE1) //古老神殿
                        {
                            InsideMsgUtil.SendInsideMsg(FIGURE_APPEAR,
                                fishBase.m_iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                        }
                        break;
                }
                #endregion
            }
            else
            {
                GameObject.Destroy(fishBase.m_pFishBodyInfo);
                this.m_dicIdleFishBase[generalInfo.iFishType].Add(fishBase);
            }
        }

        /// <summary>
        /// 根据鱼的类型创建鱼的类
        /// </summary>
        private BY_FishBase GetFishClass(int iFishType)
        {
            // Maps fish type IDs to behaviour classes. Several IDs can share one class, and any
            // unlisted type gets a plain BY_FishBase.
            BY_FishBase fishBase = null;
            switch (iFishType)
            {
                case 36://水母类
                case 38://雷电水母
                case 44:
                    fishBase = new BY_JellyFish();
                    break;
                case 27://皇冠河豚王
                    fishBase = new BY_CrownPufferKing();
                    break;
                case 26://暴力河豚王
                    fishBase = new BY_ViolentPufferKing();
                    break;
                case 5://河豚王
                    fishBase = new BY_PufferKing();
                    break;
                case 15://水母王
                    fishBase = new BY_JellyFishKing();
                    break;
                case 6://剑鱼类
                case 43:
                case 49:
                    fishBase = new BY_MeleeAttackFish();
                    break;
                case 22://水母章
                case 41://雷电水母章
                    fishBase = new BY_SmallOctopus();
                    break;
                case 1000:
                case 1001:
                    fishBase = new BY_Bucket();
                    break;
                case 1002:
                    fishBase = new BY_Mejillon();
                    break;
                case 76:
                    fishBase = new BY_Caribou();
                    break;
                case 77:
                    fishBase = new BY_Walrus();
                    break;
                case 78:
                    fishBase = new BY_HermitCrab();
                    break;
                case 69:
                case 70:
                case 71:
                    fishBase = new BY_GoldFish();
                    break;
                case 42:
                    fishBase = new BY_Helmet();
                    break;
                case 16:
                    fishBase = new BY_Octopus();
                    break;
                case 4:
                    fishBase = new BY_SeaHorse();
                    break;
                case 7:
                    fishBase = new BY_GardenEels();
                    break;
                case 18:
                    fishBase = new BY_GardenEelsKing();
                    break;
                case 17:
                    fishBase = new BY_GreaterClaws();
                    break;
                case 11:
                    fishBase = new BY_Urchins();
                    break;
                case 9:
                    fishBase = new BY_JellyMother();
                    break;
                case 12:
                    fishBase = new BY_HermitCrabKing();
                    break;
                case 13:
                    fishBase = new BY_HermitCrabCalf();
                    break;
                case 85:
                case 86:
                    fishBase = new BY_ElectricEel();
                    break;
                case 101:
                    fishBase = new BY_LittleRedDragen();
                    break;
                case 102:
                    fishBase = new BY_RedDragen();
                    break;
                case 214:
                case 215:
                    fishBase = new BY_TrackFish();
                    break;
                case 216:
                    fishBase = new BY_BubbleIntegral();
                    break;
                case 64:
                    fishBase = new BY_Naga();
                    break;
                case 21:
                    fishBase = new BY_AberrancePiranha();
                    break;
                case 103:
                    fishBase = new BY_CorsairBrand();
                    break;
                case 90:
                case 91:
                case 92:
                case 93:
                    fishBase = new BY_SkillFish();
                    break;
                case 87://小游戏鱼
                case 88:
                    fishBase = new BY_SmallGameFish();
                    break;
                default:
                    fishBase = new BY_FishBase();
                    break;
            }
            return fishBase;
        }

        /// <summary>
        /// 获取鱼的图层
        /// </summary>
        private int GetFishLayer(int iFishType)
        {
            // A missing profile yields layer 1, not the layer-0 fallback AddFishBase uses for
            // unknown layer numbers.
            FishAttribute pFishAttri1 = BY_FishProfiles.GetFishAttri(iFishType);
            if (pFishAttri1 == null)
            {
                return 1;
            }
            return pFishAttri1.m_iLayer;
        }

        private void InitFishStaticData()
        {
            // Runs once at the end of Init, after the pools are built.
            BY_Bucket.InitFishStaticData();
            BY_GardenEels.InitFishStaticData();
            BY_GardenEelsKing.InitFishStaticData();
            BY_GreaterClaws.InitFishStaticData();
            BY_Helmet.InitFishStaticData();
            BY_HermitCrab.InitFishStaticData();
            BY_HermitCrabCalf.InitFishStaticData();
            BY_Mejillon.InitFishStaticData();
            BY_ViolentPufferKing.InitFishStaticData();
        }
    }
}
