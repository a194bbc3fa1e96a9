/*
 * Controls a fish that swims up to a player's gun and attacks it at close range. HandleAttack
 * picks the target gun and a nearby stopping point, then sets the ATTACK_MOVE state. AttackUpdate
 * moves the fish forward each update until it reaches that point, waits a random number of
 * updates, and then plays the attack animation with a hit effect. Shared static tables hold the
 * stopping offsets, the attack length per type, and a per-fish flag that lets the attacked
 * player's client send its arrival message once. Destory hands the pooled hit effect back before
 * the base teardown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.Game;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    //近战攻击的鱼
    public class BY_MeleeAttackFish : BY_FishBase
    {
        /// <summary>
        /// Gun positions indexed by display position 0 to 3. HandleAttack copies one and replaces
        /// its y with the fish's height.
        /// </summary>
        public static Vector3[] m_AttackGunPos = new Vector3[] { new Vector3(-4.6f, -101, -4.54f), new Vector3(-1.45f, -101, -4.54f), new Vector3(1.45f, -101, -4.54f), new Vector3(4.6f, -101, -4.54f) };
        /// <summary>
        /// Attack animation length per fish type, computed once by the first fish of that type.
        /// SetFishInfo takes 30% of it as the hit-effect moment.
        /// </summary>
        public static Dictionary<int, int> m_iTotalAttackTimes = new Dictionary<int, int>();
        //鱼攻击的位子
        protected int m_iAttackPos = -1;
        //攻击坐标
        protected Vector3 m_vecAttack = new Vector3();
        //移动到的具体位置，这样一条线上仅有一个鱼钻入炮台
        protected Vector3 m_vecMoveAim = new Vector3();
        //起始位置
        protected Vector3 m_vecStart = new Vector3();
        //移动的距离
        protected float m_fDistance = 0;
        //攻击次数
        protected int m_iAttackTimes = 0;
        //攻击间隔次数
        protected int m_iAttackInteralTimes = 0;
        //等待次数
        protected int m_iWaitTimes = 0;
        //等待最大时间
        protected int m_iWaitMaxTimes = 20;
        /// <summary>
        /// HandleAttack moves this from NOT_ATTACK to ATTACK_MOVE. AttackUpdate then moves it to
        /// WAIT on arrival and to ATTACK after the wait.
        /// </summary>
        protected MeleeAttackStatus m_meleeStatus = MeleeAttackStatus.NOT_ATTACK;
        //攻击的特效
        protected GameObject m_attackEff = null;
        //攻击特效的key
        protected string m_attackEffKey = string.Empty;
        //攻击位子
        public static Dictionary<int, bool> m_attackFish = new Dictionary<int, bool>();
        /// <summary>
        /// Stopping offsets from the gun, shared by all instances. Each fish picks one by sub ID,
        /// so several fish attacking one gun stop at different spots.
        /// </summary>
        public static List<Vector3> m_offsetAttackPos = new List<Vector3>();
        public BY_MeleeAttackFish()
        {
            // Filled only by the first instance constructed, since the list is static.
            if (m_offsetAttackPos.Count <= 0)
            {
                m_offsetAttackPos.Add(new Vector3(0.3f, 0, 3.3f));
                m_offsetAttackPos.Add(new Vector3(-0.3f, 0, 3.3f));
                m_offsetAttackPos.Add(new Vector3(0.6f, 0, 3.1f));
                m_offsetAttackPos.Add(new Vector3(-0.6f, 0, 3.1f));
                m_offsetAttackPos.Add(new Vector3(-0.9f, 0, 3f));
                m_offsetAttackPos.Add(new Vector3(0.9f, 0, 2.8f));
            }
        }
        public enum MeleeAttackStatus
        {
            NOT_ATTACK,
            ATTACK_MOVE,
            ATTACK,
            WAIT,
        }

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            if (!base.SetFishInfo(fishGeneralInfo))
                return false;
            m_iAttackPos = -1;
            m_meleeStatus = MeleeAttackStatus.NOT_ATTACK;
             // Clears the send-once flag for this main ID, so a fish set up again can send its
             // message again.
             m_attackFish[m_iMainID] = false;
            BY_GameTableItem tableItem = (BY_GameTableItem)GDUtil.tableItem;
            // The lifetime in updates comes from the table's entry for this main ID. AttackUpdate
            // sends the fish out of board once its update count passes it.
            m_iExistFrames = tableItem.m_dicLogicSpeLife[(uint)m_iMainID].iFishLeftTime;

            m_attackEffKey = "Game/fishShotNet/prefab/fsn_common";
            // Taken from the pool under m_attackEffKey and returned under the same key in Destory.
            m_attackEff = BY_GameContain.Instance().GetGameObject(m_attackEffKey);
            m_attackEff.transform.parent = m_pFishBodyInfo.transform;
            m_attackEff.transform.localPosition = new Vector3(-0.005f, 0.14f, 0.54f);
            m_attackEff.transform.localRotation = Quaternion.Euler(Vector3.zero);
            m_attackEff.SetActive(false);
            if (!m_iTotalAttackTimes.ContainsKey(m_iFishType))
            {
                // An animation time of 1.2 gives 1.2*2*1000/50 = 48 updates, so the hit moment
                // computed next is (int)(48*0.3) = 14.
                m_iTotalAttackTimes[m_iFishType] = (int)(BY_FishContain.m_animManage.GetAnimTime(m_iFishType, "attack0") * 2 * 1000 / 50f);
            }
            m_iAttackInteralTimes = (int)(m_iTotalAttackTimes[m_iFishType] * 0.3f);
            m_fDistance = 0;
            return true;
        }

        protected override void HandleAttack(int iTarget, int iShotId, int iShotType)
        {
            // Rejects seats outside 0 to 3 and empty seats, leaving the fish's state unchanged.
            if (iTarget < 0 || iTarget > 3 || GDUtil.tableItem.m_ArrSPlayers[iTarget] == null)
            {
                Debug.LogError("Melee Attack Error1,iTarget=" + iTarget);
                return;
            }
           m_iAttackPos = iTarget; 
            // The seat is kept in m_iAttackPos for the arrival message; the display position
            // selects the gun.
            iTarget = ((BY_GamePlayerNode)GDUtil.tableItem.m_ArrSPlayers[m_iAttackPos]).m_iDisplayPos;
            if (iTarget < 0 || iTarget > 3)
            {
                Debug.LogError("Melee Attack Error2,iTarget=" + iTarget);
                return;
            }
            m_vecAttack = m_AttackGunPos[iTarget];
            // Keeps the target at the fish's own height, so moving straight toward it does not
            // change the fish's height.
            m_vecAttack.y = m_pFishBodyInfo.transform.position.y;
            // With six offsets, sub ID 8 takes index 8 % 6 = 2, so the fish stops at the gun plus
            // (0.6, 0, 3.1).
            m_vecMoveAim = m_vecAttack + m_offsetAttackPos[(m_iSubID % m_offsetAttackPos.Count)];
            m_pFishBodyInfo.transform.LookAt(m_vecMoveAim);
            m_vecStart = m_pFishBodyInfo.transform.position;
            // AttackUpdate compares the distance travelled against this value to detect arrival.
            m_fDistance = Vector3.Distance(m_vecStart, m_vecMoveAim);
            m_iAttackTimes = 0;
            m_iWaitTimes = 0;
            m_meleeStatus = MeleeAttackStatus.ATTACK_MOVE;
            BY_FishContain.m_animManage.Play(this, "swim0");
            // Clears the send-once flag for this new attack.
            m_attackFish[m_iMainID] = false;
        }

        protected override bool ChangeFishStatus(FishStatus changeStatus)
        {
            // A second attack request while already attacking is reported as accepted without
            // reaching the base class.
            if (m_fishStatus == FishStatus.ATTACK_FISH_STATUS && changeStatus == FishStatus.ATTACK_FISH_STATUS)
                return true;
            return base.ChangeFishStatus(changeStatus);
        }

        /// <summary>
        /// Left empty, so the ice status has no effect on this fish.
        /// </summary>
        protected override void HandleAddIceStatus()
        {
        }

        protected override void AttackUpdate()
        {
            // When the screen switches from big to small, the fish leaves the board at once.
            if (((BY_GameTableItem)GDUtil.tableItem).m_screenStatus == (int)Happy_BuYu.GlobalVO.BY_GameConstant.ScreenStatus.FROM_BIG_TO_SMALL)
            {
                m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                return;
            }
            m_iUpdateCountNum++;
            // Past its lifetime, or if the counter has gone negative, the fish goes out of board.
            if (m_iUpdateCountNum < 0 || m_iUpdateCountNum > m_iExistFrames)
            {
                HandleOutBoard();
                return;
            }
            if (m_meleeStatus == MeleeAttackStatus.ATTACK_MOVE)
            {
                float curDistance = Vector3.Distance(m_pFishBodyInfo.transform.position, m_vecStart);
                // Arrival is measured as distance travelled from the start, so overshooting on the
                // last 0.3 step still counts. The fish is then snapped to the exact aim point.
                if (curDistance >= m_fDistance)
                {
                    m_meleeStatus = MeleeAttackStatus.WAIT;
                    m_iWaitTimes = 0;
                    // Random.Range with int arguments excludes the upper bound, so the wait lasts
                    // 10 to 19 updates.
                    m_iWaitMaxTimes = UnityEngine.Random.Range(10, 20);

                    m_pFishBodyInfo.transform.position = m_vecMoveAim;
                    // Only the client whose own seat is attacked sends message 35. It sends only
                    // once per attack, because the flag is set right after sending.
                    if (m_iAttackPos == GDUtil.myPlay.m_iTableNumExtra && m_attackFish.ContainsKey(m_iMainID) && !m_attackFish[m_iMainID])
                    {
                        UdpMeleeAttackDef attackInfo = new UdpMeleeAttackDef();
                        attackInfo.cPos = (byte)m_iAttackPos;
                        attackInfo.usFishType = (ushort)m_iFishType;
                        attackInfo.sMainID = (uint)m_iMainID;
                        attackInfo.cMsgType = 35;
                        DispatcherUtil.SendMsg(35, attackInfo, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                        m_attackFish[m_iMainID] = true;
                    }
                }
                else
                {
                    // Moves 0.3 units along the fish's facing, which HandleAttack pointed at the
                    // aim point.
                    m_pFishBodyInfo.transform.Translate(Vector3.forward * 0.3f);
                }
            }
            else if (m_meleeStatus == MeleeAttackStatus.WAIT)
            {
                m_iWaitTimes++;

                if (m_iWaitTimes == 1)
                {
                    // On the first wait update the fish turns from its stopping point to face the
                    // gun itself.
                    m_pFishBodyInfo.transform.LookAt(m_vecAttack);
                }
                if (m_iWaitTimes >= m_iWaitMaxTimes)
                {
                    m_meleeStatus = MeleeAttackStatus.ATTACK;
                    BY_FishContain.m_animManage.Play(this, "attack0");
                }
            }
            else if (m_meleeStatus == MeleeAttackStatus.ATTACK)
            {
                // The hit effect restarts when the animation frame index reaches the 30% mark set
                // in SetFishInfo, e.g. frame 14 of 48.
                if (m_pAnimationInfo.m_curAnimIndex == m_iAttackInteralTimes)
                {
                    m_attackEff.SetActive(false);
                    m_attackEff.SetActive(true);
                }
            }
        }
        protected override void Destory()
        {
            // Moved off the fish body before it goes back to the pool, so it is not left under the
            // body.
            m_attackEff.transform.parent = m_pFishBodyInfo.transform.parent;
            BY_GameContain.Instance().ReturnGameObject(m_attackEffKey, m_attackEff);
            base.Destory();
        }
    }
}
