/*
 * Controls a fish that attacks a gun from a distance. HandleAttack turns the fish toward the left
 * or right gun's hit point, starts the attack animation, queues one shot record with the container
 * and plays the fish's skill sound. AttackUpdate counts through the cached animation length, then
 * returns the fish to its swim state. AggressiveFishDef holds attack parameters that are cleared
 * on each setup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.Game;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    //远程攻击的鱼
    public class BY_RemoteAttackFish : BY_FishBase
    {
        /// <summary>
        /// Attack length per fish type, filled in HandleAttack on the first attack of that type.
        /// AttackUpdate reads it, so HandleAttack must have run for that type first.
        /// </summary>
        public static Dictionary<int, int> m_iTotalAttackTimes = new Dictionary<int, int>();
        public Vector3 m_iAttackTarget;
        protected int m_iAttackTimes;
        public int m_iAttackPos = -1;
        public AggressiveFishDef m_pAggressiveInfo = new AggressiveFishDef();

        protected Vector3 m_iAttackOffset = new Vector3(0, -4, 0);
        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            if (!base.SetFishInfo(fishGeneralInfo))
                return false;
            m_iAttackPos = -1;
            m_pAggressiveInfo.Rest();
            return true;
        }

        protected override void HandleAttack(int iTarget, int iShotId, int iShotType)
        {
            base.HandleAttack(iTarget, iShotId, iShotType);
            BY_GamePlayerNode myInfo = ((BY_GamePlayerNode)GDUtil.myPlay);
            if (iTarget == myInfo.m_iTableNumExtra)
            {
                // Ticks are 100 ns, so dividing by 10000 and then by 1000 gives whole seconds. If
                // the local player's seat is attacked within 4 of m_iEnterTime, the attack is
                // dropped and the fish returns to normal.
                long curTime = System.DateTime.UtcNow.Ticks / 10000 / 1000;
                if (curTime - myInfo.m_iEnterTime <= 4L)
                {
                    m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
                    return;
                }
            }
            m_iAttackPos = iTarget;
            m_iAttackTimes = 0;
            // Seat 0 aims at the left gun's hit point; every other seat aims at the right one.
            if (m_iAttackPos == 0)
            {
                m_iAttackTarget = BY_GunContain.m_leftGunAttackedPos;
            }
            else
            {
                m_iAttackTarget = BY_GunContain.m_rightGunAttackedPos;
            }
            m_pFishBodyInfo.transform.LookAt(m_iAttackTarget);
            if (!m_iTotalAttackTimes.ContainsKey(m_iFishType))
            {
                // An animation time of 1.2 gives 1.2*2*1000/50 = 48 attack updates.
                m_iTotalAttackTimes[m_iFishType] = (int)(BY_FishContain.m_animManage.GetAnimTime(m_iFishType, "attack0") * 2 * 1000 / 50f);
            }
            BY_FishContain.m_animManage.Play(this, "attack0");
            FishShotGeneralInfo fishShotGeneralInfo = BY_GameContain.Instance().GetIdleFishShotGeneral();
            fishShotGeneralInfo.iShotID = iShotId;
            fishShotGeneralInfo.iShotType = BY_FishShotContain.GetFishRealShotType(m_iFishType, iShotType);
            // The shot starts at the body's local position and flies to the chosen hit point.
            fishShotGeneralInfo.position = m_pFishBodyInfo.transform.localPosition;
            fishShotGeneralInfo.targetPosition = m_iAttackTarget;
            fishShotGeneralInfo.iFishType = m_iFishType;
            fishShotGeneralInfo.iMainID = m_iMainID;
            fishShotGeneralInfo.iSubID = m_iSubID;
            fishShotGeneralInfo.iTarget = iTarget;
            BY_GameContain.Instance().AddFishShotGeneralInfo(fishShotGeneralInfo);

            List<int> vv = BY_FishProfiles.GetFishMusicSkill(m_iFishType);
            // Plays the sound for the first skill in the list; an empty list plays nothing.
            if (vv.Count > 0)
            {
                PokerCommon.Music.MusicManage.Play2DEffMusic("fishskill/by_fishskill_" + BY_FishProfiles.GetFishMusicSkill(m_iFishType)[0]);
            }
        }

        protected override void AttackUpdate()
        {
            m_iAttackTimes++;
            // On reaching the cached length, e.g. 48 updates, the fish returns to normal and
            // swims.
            if (m_iAttackTimes >= m_iTotalAttackTimes[m_iFishType])
            {
                m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
                BY_FishContain.m_animManage.Play(this, "swim0");
            }
        }

        protected override void NormalUpdate()
        {
            base.NormalUpdate();
        }
    }

    //攻击性鱼的信息
    public class AggressiveFishDef
    {
        //攻击位置 0 左边 1右边
        public byte cAttackPos;
        //开始攻击帧率
        public int iEnterAttckFrame;
        //攻击
        public byte cShotID;
        //转动速度
        public double dRotAngleSpeed;
        //转动开始角度
        public double dStartAngle;
        //转动结束角度
        public double dEndAngle;
        //发炮类型
        public int iAttackShotType;
        public AggressiveFishDef()
        {
        }
        /// <summary>
        /// Sets every field back to zero. SetFishInfo calls this so a fish set up again starts with
        /// blank attack data.
        /// </summary>
        public void Rest()
        {
            cAttackPos = 0;
            iEnterAttckFrame = 0;
            cShotID = 0;
            dRotAngleSpeed = 0;
            dStartAngle = 0;
            dEndAngle = 0;
            iAttackShotType = 0;
        }
    }
}
