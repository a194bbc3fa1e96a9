/*
 * Acts as the hub of the fishing game. A singleton MonoBehaviour holds the fish, gun, shot, net,
 * fish-shot, prop, support, stage and background containers, steps them on a fixed clock, and
 * keeps queues of spawn descriptions between producers and containers. Setup runs SetInstance,
 * InitFishSystem, InitGunSystem and then GameStart, which builds the collision operator and starts
 * the clock. Update then runs the shot fast step every 25 ms and the full step every 50 ms.
 * Description types with an idle queue are pooled: take one from a GetIdle method, fill it, Add
 * it, let a container Get it, then Return it. GetGameObject and ReturnGameObject pool scene
 * objects by asset key in the same way.
 */
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Util;
using System;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// Describes one fish to spawn and is pooled through GetIdleFishGeneral and ReturnFishGeneral.
    /// The constructor with arguments leaves iEnterTrackID and iCarrySkill at 0.
    /// </summary>
    public class FishGeneralInfo
    {
        public int iFishType;
        public bool bBigFish;
        public int iMainID;
        public int iSubID;
        public int iTrackID;
        public float iXMov;
        public float iYMov;
        public int iNowFrameIndex;
        public bool bCycle;
        public int iEnterTrackID;
        public int iCarrySkill;

        public FishGeneralInfo(int iFishType, bool bBigFish, int iMainID, int iSubID, int iTrackID, float iXMov, float iYMov, 
            int iNowFrameIndex, bool bCycle)
        {
            this.iFishType = iFishType;
            this.bBigFish = bBigFish;
            this.iMainID = iMainID;
            this.iSubID = iSubID;
            this.iTrackID = iTrackID;
            this.iXMov = iXMov;
            this.iYMov = iYMov;
            this.iNowFrameIndex = iNowFrameIndex;
            this.bCycle = bCycle;
        }

        public FishGeneralInfo()
        {

        }

        /// <summary>
        /// Puts every field back to zero or false, so a recycled object carries nothing from its
        /// last use.
        /// </summary>
        public void Rest()
        {
            iFishType = 0;
            bBigFish = false;
            iMainID = 0;
            iSubID = 0;
            iTrackID = 0;
            iXMov = 0;
            iYMov = 0;
            iNowFrameIndex = 0;
            bCycle = false;
            iEnterTrackID = 0;
            iCarrySkill = 0;
        }

    }

    /// <summary>
    /// Describes one bullet to spawn. Rest returns it to SHOT_NORMAL at Vector3.zero with bViolent
    /// false and every number zero.
    /// </summary>
    public class ShotGeneralInfo
    {
        public Vector3 position;
        public BY_GameGlobalParam.ShotClassType shotType;
        public int iShotID;
        public int iShotLevel;
        public int iPos;
        public float fAngle;
        public int iBetValue;
        public uint uiAimFishMainID;
        public uint uiAimFishSubID;
        public bool bViolent;

        public ShotGeneralInfo()
        {

        }

        public void Rest()
        {
            position = Vector3.zero;
            shotType = BY_GameGlobalParam.ShotClassType.SHOT_NORMAL;
            iShotID = 0;
            iShotLevel = 0;
            iPos = 0;
            fAngle = 0;
            iBetValue = 0;
            uiAimFishMainID = 0;
            uiAimFishSubID = 0;
            bViolent = false;
        }
    }

    /// <summary>
    /// Describes one net to spawn; Rest sets NET_NORMAL at Vector3.zero with all numbers zero.
    /// </summary>
    public class NetGeneralInfo
    {
        public Vector3 position;
        public int iNetID;
        public BY_GameGlobalParam.NetClassType netType;
        public int iPos;
        public int iNetLevel;
        public int iBetValue;

        public NetGeneralInfo()
        {

        }

        public void Rest()
        {
            position = Vector3.zero;
            iNetID = 0;
            netType = BY_GameGlobalParam.NetClassType.NET_NORMAL;
            iPos = 0;
            iNetLevel = 0;
            iBetValue = 0;
        }
    }

    public class FishShotGeneralInfo
    {
        public int iShotID;
        public BY_GameGlobalParam.FishShotType iShotType;
        public int iFishType;
        public Vector3 position = new Vector3();
        public int iMainID;
        public int iSubID;
        public int iTarget;
        public Vector3 targetPosition = new Vector3();
        public bool bViolent;
        public float fSpeed;

        public FishShotGeneralInfo()
        { }

        /// <summary>
        /// position and targetPosition are left as they were. A reused object keeps the previous
        /// vectors until the caller sets them.
        /// </summary>
        public void Rest()
        {
            iShotID = 0;
            iShotType = BY_GameGlobalParam.FishShotType.FS_NORMAL_SHOT;
            iFishType = 0;
            iMainID = 0;
            iSubID = 0;
            iTarget = 0;
            bViolent = false;
            fSpeed = 0;
        }
    }

    public class PropGeneralInfo
    {
        public Vector3 position;
        public int iPos;
        public int iPropId;
        public int iPropNum;
        public int iShotId;
        public int iClickId;
        public int iBetValue;
        public bool m_bDisplayGoldNum = true;
        public bool m_bFountain;
        public int m_iExtraData;
        public int m_iDropFish;
        public int m_iLeijiGold;

        public PropGeneralInfo()
        {

        }

        /// <summary>
        /// m_bDisplayGoldNum goes back to true, matching its field initializer; every other field
        /// returns to zero or false.
        /// </summary>
        public void Rest()
        {
            position = Vector3.zero;
            iPos = 0;
            iPropId = 0;
            iPropNum = 0;
            iShotId = 0;
            iClickId = 0;
            iBetValue = 0;
            m_bDisplayGoldNum = true;
            m_bFountain = false;
            m_iExtraData = 0;
            m_iDropFish = 0;
            m_iLeijiGold = 0;
        }
    }

    /// <summary>
    /// Has no Rest method and no idle queue; each one only passes through the support queue.
    /// </summary>
    public class SupportGeneralInfo
    {
        public Vector3 position;
        public BY_GameGlobalParam.SupportClassType supportType;
        public int iPos;
        public int iPropId;
        public int iPower;
    }

    public class BY_GameContain : MonoBehaviour
    {
        /// <summary>
        /// Inactive scene objects waiting for reuse, keyed by the asset path they were instantiated
        /// from.
        /// </summary>
        public Dictionary<string, List<GameObject>> m_dicGOPool = new Dictionary<string, List<GameObject>>();
        public Camera m_gunCamera;
        public Camera m_uiCamera;

        //  游戏里面各种对象的容器
        private static BY_GameContain m_instance;
        private BY_FishContain m_fishContain;
        private BY_GunContain m_gunContain;
        private BY_ShotContain m_shotContain;
        private BY_NetContain m_netContain;
        private BY_FishTollGate m_fishTollGate;
        private BY_FishShotContain m_fishShotContain;
        private BY_PropContain m_propContain;
        private BY_SupportContain m_supportContain;
        private BY_BackGroundContain m_bgContain;
        /// <summary>
        /// Built in GameStart and called by every Next, so Next must not run before GameStart has
        /// succeeded.
        /// </summary>
        public BY_CollisionOperator m_collisionOperator;

        //  鱼生成信息缓存管理队列
        private Queue<FishGeneralInfo> m_queFishGenerals = new Queue<FishGeneralInfo>();
        /// <summary>
        /// Each idle queue holds descriptions handed back by a Return method. The matching GetIdle
        /// method hands them out again after resetting them.
        /// </summary>
        private Queue<FishGeneralInfo> m_queIdleFishGenerals = new Queue<FishGeneralInfo>();
        //  炮弹生成信息缓存管理队列
        private Queue<ShotGeneralInfo> m_queShotGenerals = new Queue<ShotGeneralInfo>();
        private Queue<ShotGeneralInfo> m_queIdleShotGenerals = new Queue<ShotGeneralInfo>();
        //  渔网生成信息缓存管理队列
        private Queue<NetGeneralInfo> m_queNetGenerals = new Queue<NetGeneralInfo>();
        private Queue<NetGeneralInfo> m_queIdleNetGenerals = new Queue<NetGeneralInfo>();
        //  鱼弹生成信息缓存管理队列
        private Queue<FishShotGeneralInfo> m_queFishShotGenerals = new Queue<FishShotGeneralInfo>();
        private Queue<FishShotGeneralInfo> m_queIdleFishShotGenerals = new Queue<FishShotGeneralInfo>();
        //  道具生成信息缓存管理队列
        private Queue<PropGeneralInfo> m_quePropGenerals = new Queue<PropGeneralInfo>();
        private Queue<PropGeneralInfo> m_queIdlePropGenerals = new Queue<PropGeneralInfo>();
        //  特殊图形生成信息缓存管理队列
        private Queue<SupportGeneralInfo> m_queSupportGenerals = new Queue<SupportGeneralInfo>();

        //  游戏启动
        private long m_iLastTime = 0;
        /// <summary>
        /// Base time for the 25 ms fast step, kept apart from m_iLastTime, which drives the 50 ms
        /// step.
        /// </summary>
        private long m_iFastLastTime = 0;
        /// <summary>
        /// Update runs no game logic until GameStart sets this.
        /// </summary>
        private bool m_bStart = false;

        //  调试游戏库碰撞信息
        bool CheckCollide = false;
        /// <summary>
        /// Debug overlays drawn by OnGUI and toggled from Update.
        /// </summary>
        bool CheckTrajectory = false;
        /// <summary>
        /// With CheckCollide on, draws a numbered 20 by 20 box at each collision point of every
        /// fish and shot. Each point's y is subtracted from Screen.height because GUI rectangles
        /// count y from the top of the screen.
        /// </summary>
        private void OnGUI()
        {
            //  绘制鱼和子弹碰撞体的坐标
            if (CheckCollide)
            {
                List<BY_FishBase> lisFishBases = m_fishContain.m_lisFishs;

                for (int i = 0; i < lisFishBases.Count; i++)
                {
                    for (int j = 0; j < lisFishBases[i].GetCollision().Count; j++)
                    {
                        CollisionPoint ptCollosion = lisFishBases[i].GetCollision()[j];
                        GUI.Box(new Rect(ptCollosion.x - 10, Screen.height - ptCollosion.y - 10,
                            20, 20), j + string.Empty);
                    }
                }

                List<BY_ShotBase> lisShotBase = m_shotContain.m_lisShots;

                for (int i = 0; i < lisShotBase.Count; i++)
                {
                    for (int j = 0; j < lisShotBase[i].GetCollision().Count; j++)
                    {
                        CollisionPoint ptCollosion = lisShotBase[i].GetCollision()[j];
                        GUI.Box(new Rect(ptCollosion.x - 10, Screen.height - ptCollosion.y - 10,
                            20, 20), j + string.Empty);
                    }
                }
                   
            }

            // Labels each fish with its track id at its first collision point.
            if (CheckTrajectory)
            {
                List<BY_FishBase> lisFishBases = m_fishContain.m_lisFishs;

                for (int i = 0; i < lisFishBases.Count; i++)
                {
                    for (int j = 0; j < lisFishBases[i].GetCollision().Count; j++)
                    {
                        CollisionPoint ptCollosion = lisFishBases[i].GetCollision()[0];
                        GUI.Label(new Rect(ptCollosion.x - 8, Screen.height - ptCollosion.y - 8,
                            100, 100), lisFishBases[i].m_iTrackID + string.Empty);
                    }
                }
            }
        }
        public static void SetInstance(BY_GameContain gameContain)
        {
            m_instance = gameContain;
        }

        /// <summary>
        /// Logs an error but still returns null when SetInstance has not been called.
        /// </summary>
        public static BY_GameContain Instance()
        {
            if (null == m_instance)
            {
                Debug.LogError("GameContain Instance Error! GameContain is null");
            }

            return m_instance;
        }

        /// <summary>
        /// Expects scene objects named FishGunCamera and UICamera. If either is absent,
        /// GameObject.Find returns null and reading its camera throws. Only the fish container is
        /// initialised here; the other containers are stored as given.
        /// </summary>
        public void InitFishSystem(BY_FishContain fishContain, BY_FishTollGate fishTollGate,
            BY_FishShotContain fishShotContain, BY_SupportContain supportContain, BY_BackGroundContain bgContain)
        {
            m_fishContain = fishContain;
            m_fishTollGate = fishTollGate;
            m_fishShotContain = fishShotContain;
            m_supportContain = supportContain;
            m_bgContain = bgContain;

            m_fishContain.Init();
            GameObject gunCamera = GameObject.Find("FishGunCamera");
            m_gunCamera = gunCamera.camera;

            GameObject uiCamera = GameObject.Find("UICamera");
            m_uiCamera = uiCamera.camera;
        }

        /// <summary>
        /// Initialises the shot, net and prop containers; the gun container is only stored.
        /// </summary>
        public void InitGunSystem(BY_GunContain gunContain, BY_ShotContain shotContain,
            BY_NetContain netContain, BY_PropContain propContain)
        {
            m_gunContain = gunContain;
            m_shotContain = shotContain;
            m_netContain = netContain;
            m_propContain = propContain;

            m_shotContain.Init();
            m_netContain.Init();
            m_propContain.Init();
        }

        /// <summary>
        /// Returns false and leaves the game stopped while any checked container is unset, so both
        /// Init methods must run first. Both clocks start together from the current UTC
        /// milliseconds.
        /// </summary>
        public bool GameStart()
        {
            if (null == m_fishContain || null == m_gunContain || null == m_shotContain ||
                null == m_netContain || null == m_fishTollGate || null == m_fishShotContain ||
                null == m_propContain || null == m_supportContain)
            {
                return false;
            }

            m_iLastTime = DateTime.UtcNow.Ticks / 10000;
            m_iFastLastTime = m_iLastTime;
            m_bStart = true;

            m_collisionOperator = new BY_CollisionOperator(m_shotContain, m_fishContain, m_netContain,
            m_fishShotContain, m_supportContain);

            return true;
        }

        /// <summary>
        /// Runs the full step the given number of times at once, then moves the base to now so
        /// Update does not replay the skipped time. The fast step is not run for skipped frames,
        /// and the call needs GameStart to have succeeded first.
        /// </summary>
        public void SkipFrame(int iSkipFrame)
        {
            for (int i = 0; i < iSkipFrame; ++i)
            {
                Next();
            }

            m_iLastTime = DateTime.UtcNow.Ticks / 10000;
        }

        private void Update()
        {
            // GetKeyDown is true only in the frame a key goes down, so both keys must go down in
            // the same frame to toggle an overlay.
            if (Input.GetKeyDown(KeyCode.E) && Input.GetKeyDown(KeyCode.K))
            {
                CheckCollide = !CheckCollide;
            }
            else if (Input.GetKeyDown(KeyCode.E) && Input.GetKeyDown(KeyCode.L))
            {
                CheckTrajectory = !CheckTrajectory;
            }

            if (!m_bStart)
            {
                return;
            }

            // When m_screenStatus is 1, the fish container updates seven times per Unity frame,
            // independent of the clock, and Next skips its own fish update. Any other value
            // updates fish once per 50 ms step.
            if ((PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem).m_screenStatus == 1)
            {
                m_fishContain.Update();
                m_fishContain.Update();
                m_fishContain.Update();
                m_fishContain.Update();
                m_fishContain.Update();
                m_fishContain.Update();
                m_fishContain.Update();
            }

            // Each clock moves by its fixed step rather than jumping to now, and each step runs at
            // most once per Unity frame, so a late frame is caught up over following frames. With
            // both bases at 1000 and now 1060, the fast step runs and its base becomes 1025; the
            // full step also runs and its base becomes 1050.
            long iCurrentTime = DateTime.UtcNow.Ticks / 10000;

            //  当前时间小于上次更新时间，重置上次更新时间
            if (m_iLastTime > iCurrentTime)
            {
                m_iLastTime = iCurrentTime;
                m_iFastLastTime = m_iLastTime;
            }
            else
            {
                //  更新快的逻辑
                if (iCurrentTime - m_iFastLastTime >= 25)
                {
                    m_iFastLastTime += 25;
                    FastNext();
                }
                
                //  每帧时间到了，更新逻辑
                if (iCurrentTime - m_iLastTime >= 50)
                {
                    m_iLastTime += 50;
                    Next();
                }
            }

        }

        private void FastNext()
        {
            m_shotContain.FastUpdate();
        }

        /// <summary>
        /// Shots, nets, fish, guns, the stage, fish shots, props, supports and the background all
        /// move before collisions are checked, so collisions use this step's positions.
        /// </summary>
        private void Next()
        {
            m_shotContain.Update();

            m_netContain.Update();

            //  老版本客户端有一个开关，记录当前是否双屏鱼
            if ((PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem).m_screenStatus != 1)
            {
                m_fishContain.Update();
            }

            m_gunContain.Update();

            m_fishTollGate.Update();

            m_fishShotContain.Update();

            m_propContain.Update();

            m_supportContain.Update();

            m_bgContain.Update();

            m_collisionOperator.UpdateCollisionOperate();
        }

        /// <summary>
        /// 获取鱼群容器类.
        /// </summary>
        /// <returns></returns>
        public List<BY_FishBase> GetFishs()
        {
            // Returns the container's own list, so changes made by the caller act on the live
            // game.
            return m_fishContain.m_lisFishs;
        }

        public List<BY_FishShotBase> GetFishShots()
        {
            return m_fishShotContain.m_fishShots;
        }

        /// <summary>
        /// 获取炮台.
        /// </summary>
        /// <param name="iPos">位置编号</param>
        /// <returns></returns>
        public BY_GunBase GetGun(int iPos)
        {
            // iPos indexes the gun array directly and must be within its bounds.
            return m_gunContain.m_arrGun[iPos];
        }

        /// <summary>
        /// Except for SPECIAL spawns, two filters apply to fish with iMainID below 100000. Types in
        /// m_lisGlobalPlayerNumFishType are kept only when iMainID is a multiple of
        /// m_iCurInfluenceCoefficient; with 2, id 8 is kept and id 7 dropped. Types in
        /// m_lisForbidRandSwitchFishType are always dropped. The coefficient must be non-zero for
        /// the modulo. A dropped description is neither queued nor recycled here.
        /// </summary>
        public void AddFishGeneral(FishGeneralInfo fishGeneralInfo, BY_FishTollGate.generalType generalType)
        {
            BY_GameTableItem tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;

            //  玩家数量不同时，只出指定整除关系的鱼
            if (BY_FishTollGate.generalType.SPECIAL != generalType)
            {
                if (tableItem.m_lisGlobalPlayerNumFishType.Contains(fishGeneralInfo.iFishType) && 
                    fishGeneralInfo.iMainID < 100000 && 
                    0 != fishGeneralInfo.iMainID % tableItem.m_iCurInfluenceCoefficient)
                    return;

                //  小鱼紧紧围绕大鱼出现时的指定类型鱼不出现
                if (tableItem.m_lisForbidRandSwitchFishType.Contains(fishGeneralInfo.iFishType) &&       
                    fishGeneralInfo.iMainID < 100000)
                        return;
            }

            m_queFishGenerals.Enqueue(fishGeneralInfo);
        }

        /// <summary>
        /// 获取一个鱼生成信息.
        /// </summary>
        /// <returns></returns>
        public FishGeneralInfo GetFishGeneral()
        {
            // Returns null when nothing is waiting, so a consumer can drain the queue in a loop.
            if (m_queFishGenerals.Count <= 0)
                return null;

            return m_queFishGenerals.Dequeue();
        }

        /// <summary>
        /// 清空鱼生成信息队列,同时恢复鱼生成信息队列缓存
        /// </summary>
        public void ClearFishGeneral()
        {
            // Discards pending descriptions without moving them to the idle queue.
            m_queFishGenerals.Clear();
        }

        /// <summary>
        /// 获取一个闲置的鱼生成信息
        /// </summary>
        /// <returns></returns>
        public FishGeneralInfo GetIdleFishGeneral()
        {
            // Reuses the oldest recycled object when there is one, otherwise allocates a new one.
            // Rest runs in both cases, so the caller always gets a cleared object.
            FishGeneralInfo genInfo;
            if (m_queIdleFishGenerals.Count > 0)
            {
                genInfo = m_queIdleFishGenerals.Dequeue();
            }
            else
            {
                genInfo = new FishGeneralInfo();
            }

            genInfo.Rest();

            return genInfo;
        }

        /// <summary>
        /// 回收一个闲置的鱼生成信息
        /// </summary>
        /// <param name="generalInfo"></param>
        public void ReturnFishGeneral(FishGeneralInfo generalInfo)
        {
            // Not reset here; GetIdleFishGeneral resets it when it hands the object out again.
            m_queIdleFishGenerals.Enqueue(generalInfo);
        }

        /// <summary>
        /// 添加一个子弹生成信息.
        /// </summary>
        /// <param name="shotGeneralInfo"></param>
        public void AddShotGeneral(ShotGeneralInfo shotGeneralInfo)
        {
            m_queShotGenerals.Enqueue(shotGeneralInfo);
        }

        /// <summary>
        /// 获取一个子弹生成信息.
        /// </summary>
        /// <returns></returns>
        public ShotGeneralInfo GetShotGeneral()
        {
            if (m_queShotGenerals.Count <= 0)
                return null;

            return m_queShotGenerals.Dequeue();
        }

        /// <summary>
        /// 清空子弹生成信息队列.
        /// </summary>
        public void ClearShotGeneral()
        {
            // Pending shot descriptions are dropped, not recycled.
            m_queShotGenerals.Clear();
        }

        /// <summary>
        /// 获取一个闲置的子弹生成信息.
        /// </summary>
        /// <returns></returns>
        public ShotGeneralInfo GetIdleShotGeneral()
        {
            // Same reuse and reset pattern as GetIdleFishGeneral.
            ShotGeneralInfo genInfo;
            if (m_queIdleShotGenerals.Count > 0)
            {
                genInfo = m_queIdleShotGenerals.Dequeue();
            }
            else
            {
                genInfo = new ShotGeneralInfo();
            }

            genInfo.Rest();

            return genInfo;
        }

        /// <summary>
        /// 回收一个闲置的子弹生成信息
        /// </summary>
        /// <param name="generalInfo"></param>
        public void ReturnShotGeneral(ShotGeneralInfo generalInfo)
        {
            m_queIdleShotGenerals.Enqueue(generalInfo);
        }

        /// <summary>
        /// 添加一个渔网生成信息.
        /// </summary>
        /// <param name="netGeneralInfo">网生成类</param>
        public void AddNetGeneral(NetGeneralInfo netGeneralInfo)
        {
            m_queNetGenerals.Enqueue(netGeneralInfo);
        }

        /// <summary>
        /// 获取一个渔网生成信息.
        /// </summary>
        /// <returns></returns>
        public NetGeneralInfo GetNetGeneral()
        {
            if (m_queNetGenerals.Count <= 0)
                return null;

            return m_queNetGenerals.Dequeue();
        }

        /// <summary>
        /// 清空渔网生成信息队列.
        /// </summary>
        public void ClearNetGeneral()
        {
            // Pending net descriptions are dropped, not recycled.
            m_queNetGenerals.Clear();
        }

        /// <summary>
        /// 获取一个闲置的网生成信息
        /// </summary>
        /// <returns></returns>
        public NetGeneralInfo GetIdleNetGeneral()
        {
            NetGeneralInfo genInfo;
            if (m_queIdleNetGenerals.Count > 0)
            {
                genInfo = m_queIdleNetGenerals.Dequeue();
            }
            else
            {
                genInfo = new NetGeneralInfo();
            }

            genInfo.Rest();

            return genInfo;
        }

        /// <summary>
        /// 回收一个闲置的网生成信息
        /// </summary>
        /// <param name="generalInfo"></param>
        public void ReturnNetGeneral(NetGeneralInfo generalInfo)
        {
            m_queIdleNetGenerals.Enqueue(generalInfo);
        }

        /// <summary>
        /// 添加一个鱼弹生成信息.
        /// </summary>
        /// <param name="fishShotGeneralInfo"></param>
        public void AddFishShotGeneralInfo(FishShotGeneralInfo fishShotGeneralInfo)
        {
            m_queFishShotGenerals.Enqueue(fishShotGeneralInfo);
        }

        /// <summary>
        /// 获取鱼弹生成信息.
        /// </summary>
        /// <returns></returns>
        public FishShotGeneralInfo GetFishShotGeneralInfo()
        {
            if (m_queFishShotGenerals.Count <= 0)
                return null;

            return m_queFishShotGenerals.Dequeue();
        }

        /// <summary>
        /// 清空鱼弹生成信息.
        /// </summary>
        public void ClearFishShotGeneral()
        {
            // Pending fish-shot descriptions are dropped, not recycled.
            m_queFishShotGenerals.Clear();
        }

        /// <summary>
        /// 获取一个闲置的鱼弹生成信息
        /// </summary>
        /// <returns></returns>
        public FishShotGeneralInfo GetIdleFishShotGeneral()
        {
            FishShotGeneralInfo genInfo;
            if (m_queIdleFishShotGenerals.Count > 0)
            {
                genInfo = m_queIdleFishShotGenerals.Dequeue();
            }
            else
            {
                genInfo = new FishShotGeneralInfo();
            }

            genInfo.Rest();

            return genInfo;
            
        }

        /// <summary>
        /// 回收一个闲置的鱼弹生成信息
        /// </summary>
        /// <param name="generalInfo"></param>
        public void ReturnFishShotGeneral(FishShotGeneralInfo generalInfo)
        {
            m_queIdleFishShotGenerals.Enqueue(generalInfo);
        }

        /// <summary>
        /// 添加一个道具生成信息.
        /// </summary>
        /// <param name="propGeneralInfo"></param>
        public void AddPropGeneralInfo(PropGeneralInfo propGeneralInfo)
        {
            m_quePropGenerals.Enqueue(propGeneralInfo);
        }

        /// <summary>
        /// 获取道具生成信息.
        /// </summary>
        /// <returns></returns>
        public PropGeneralInfo GetPropGeneralInfo()
        {
            if (m_quePropGenerals.Count <= 0)
                return null;

            return m_quePropGenerals.Dequeue();
        }

        /// <summary>
        /// 清空道具生成信息.
        /// </summary>
        public void ClearPropGeneral()
        {
            // Pending prop descriptions are dropped, not recycled.
            m_quePropGenerals.Clear();
        }

        /// <summary>
        /// 获取一个闲置的道具生成信息.
        /// </summary>
        /// <returns></returns>
        public PropGeneralInfo GetIdlePropGeneral()
        {
            PropGeneralInfo genInfo;
            if (m_queIdlePropGenerals.Count > 0)
            {
                genInfo = m_queIdlePropGenerals.Dequeue();
            }
            else
            {
                genInfo = new PropGeneralInfo();
            }

            genInfo.Rest();

            return genInfo;
        }

        /// <summary>
        /// 回收一个闲置的道具生成信息
        /// </summary>
        /// <param name="generalInfo"></param>
        public void ReturnPropGeneral(PropGeneralInfo generalInfo)
        {
            m_queIdlePropGenerals.Enqueue(generalInfo);
        }

        /// <summary>
        /// 添加一个特殊图形生成信息.
        /// </summary>
        /// <param name="supportGeneralInfo"></param>
        public void AddSupportGeneralInfo(SupportGeneralInfo supportGeneralInfo)
        {
            // Support descriptions have no idle queue, so nothing is recycled after
            // GetSupportGeneralInfo hands one out.
            m_queSupportGenerals.Enqueue(supportGeneralInfo);
        }

        /// <summary>
        /// 获取特殊图形生成信息.
        /// </summary>
        /// <returns></returns>
        public SupportGeneralInfo GetSupportGeneralInfo()
        {
            if (m_queSupportGenerals.Count <= 0)
                return null;

            return m_queSupportGenerals.Dequeue();
        }

        /// <summary>
        /// 清空特殊图形生成信息队列.
        /// </summary>
        public void ClearSupportGeneralInfo()
        {
            m_queSupportGenerals.Clear();
        }

        /// <summary>
        /// Hands out the oldest pooled object for the key when there is one. It is still inactive
        /// from ReturnGameObject, so the caller must activate it. Otherwise it instantiates the
        /// asset loaded under the same key and logs an error when the result is not a GameObject.
        /// An unknown key first gets an empty list, so it always ends in the instantiate branch.
        /// </summary>
        public GameObject GetGameObject(string key)
        {
            bool bCreate = true;

            if (!m_dicGOPool.ContainsKey(key))
            {
                m_dicGOPool[key] = new List<GameObject>();
                bCreate = false;
            }
            if (m_dicGOPool[key].Count <= 0)
            {
                bCreate = false;
            }

            if (bCreate)
            {
                GameObject means = m_dicGOPool[key][0];
                m_dicGOPool[key].RemoveAt(0);
                return means;
            }
            else
            {
                GameObject go = Instantiate(AssetUtil.GetAsset(0, key))
                    as GameObject;
                if (null == go)
                {
                    Debug.LogError("GetGameObject:" + key);
                }

                return go;
            }
        }

        /// <summary>
        /// Deactivates the object and appends it to its key's list. Use the same key as in
        /// GetGameObject so the object comes back for the same asset.
        /// </summary>
        public void ReturnGameObject(string key, GameObject go)
        {
            if (!m_dicGOPool.ContainsKey(key))
            {
                m_dicGOPool[key] = new List<GameObject>();
            }

            go.SetActive(false);
            m_dicGOPool[key].Add(go);
        }
    }
}
