/*
 * Runs an activity boss that, on an attack order, turns toward the target player's screen seat,
 * plays its attack animation with two charge effects, and fires one bullet on a set frame.
 * SetFishInfo looks up the effect objects only while their fields are null, gathers their particle
 * systems and resets all attack state. HandleAttack stores the shot data, after which AttackUpdate
 * counts frames, clears the effects and calls ShotBullet at frame 30, and goes back to swimming
 * once the attack length for this fish type is reached. That length is cached per type in a
 * dictionary held on BY_FishContain.
 */
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_Caribou : BY_ActivityBoss
    {
        GameObject m_goEffAttack1;
        GameObject m_goEffAttack2;
        protected GameObject m_goBulletPos;

        /// <summary>
        /// Frames since the current attack began; AttackUpdate compares it with the bullet frame
        /// and the per-type attack length.
        /// </summary>
        protected int m_iAttackTimes;
        protected int m_iBulletAppearTime = 30;
        protected int m_iAttackTarget = -1;

        protected int m_iShotID = 0;
        protected int m_iShotType;

        /// <summary>
        /// Holds the particles of both attack effects so they can all be cleared together when the
        /// bullet fires.
        /// </summary>
        protected List<ParticleSystem> m_lisParticles = new List<ParticleSystem>();

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            base.SetFishInfo(fishGeneralInfo);

            if (m_goEffAttack1 == null)
            {
                m_goEffAttack1 = m_pFishBodyInfo.transform.Find("eff_attack_0").gameObject;
            }
            // Cleared before refilling so a reused instance does not add the same particle systems
            // twice.
            m_lisParticles.Clear();
            ParticleSystem[] ps = m_goEffAttack1.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < ps.Length; i++)
            {
                m_lisParticles.Add(ps[i]);
            }
            m_goEffAttack1.SetActive(false);

            if (m_goEffAttack2 == null)
            {
                m_goEffAttack2 = m_pFishBodyInfo.GetComponent<UIChild>().GetChild("eff_pao_juqi");
            }

            ps = m_goEffAttack2.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < ps.Length; i++)
            {
                m_lisParticles.Add(ps[i]);
            }
            m_goEffAttack2.SetActive(false);

            if (m_goBulletPos == null)
            {
                m_goBulletPos = m_pFishBodyInfo.transform.Find("bulletPos").gameObject;
            }

            //清空原来的攻击数据
            m_iAttackTimes = 0;
            m_iShotID = 0;
            m_iAttackTarget = -1;
            m_iShotType = 0;
            return true;
        }

        protected override void HandleAttack(int iTarget, int iShotId, int iShotType)
        {
            // The player index is turned into a screen seat; a seat outside 0 to 3 ends the call
            // before any shot data is stored or the animation starts.
            m_iAttackTarget = (GDUtil.tableItem.m_ArrSPlayers[iTarget] as BY_GamePlayerNode).m_iDisplayPos;
			if(m_iAttackTarget<0 || m_iAttackTarget>3){
				return;
			}
            m_iShotID = iShotId;
            m_iShotType = iShotType;

            // Each seat has two entries in m_vecAttackTarget and the even one is used, for example
            // seat 3 aims at index 6; ShotBullet uses the same point.
            m_pFishBodyInfo.transform.LookAt(BY_CorsairBrand.m_vecAttackTarget[m_iAttackTarget * 2]);

            PlayAnimation("attack0");
            m_iAttackTimes = 0;
            m_goEffAttack1.SetActive(true);
            m_goEffAttack2.SetActive(true);

            //攻击消息通知--用于Rmb消费
            InsideMsgUtil.SendInsideMsg(FISH_ATTACK, (int)FishType.CARIBOU_ID, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);

            // Computed once per fish type. With a clip, seconds times 20 is rounded, so a 1.5 s
            // clip gives 30 frames. Otherwise the anim manager's time goes to milliseconds, is
            // divided by 50 and doubled.
            if (!BY_FishContain.m_iAttackTimeMax.ContainsKey(m_iFishType))
            {
                if (m_pAnimation != null)
                {
                    BY_FishContain.m_iAttackTimeMax[m_iFishType] = (int)(m_pAnimation.GetClip("attack0").length * 20 + 0.5f);
                }
                else
                {
                    BY_FishContain.m_iAttackTimeMax[m_iFishType] = (int)((BY_FishContain.m_animManage.GetAnimTime(m_iFishType, "attack0") * 1000) / 50 * 2);
                }
            }
        }

        protected override void AttackUpdate()
        {
            m_iAttackTimes++;

            // At frame 30 the charge particles are cleared and both effects hidden before the
            // bullet is queued.
            if (m_iAttackTimes == m_iBulletAppearTime)
            {
                foreach (ParticleSystem p in m_lisParticles)
                {
                    p.Clear();
                }
                m_goEffAttack1.SetActive(false);
                m_goEffAttack2.SetActive(false);
                ShotBullet();
            }

            if (m_iAttackTimes >= BY_FishContain.m_iAttackTimeMax[m_iFishType])
            {
                m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
                PlayAnimation("swim0");
            }
        }

        protected void ShotBullet()
        {
            // Takes a pooled shot info and fills it with the same target point used for facing.
            // The shot type is mapped per fish type, and the filled info is handed back to
            // BY_GameContain.
            FishShotGeneralInfo fishShotGeneralInfo = BY_GameContain.Instance().GetIdleFishShotGeneral();
            fishShotGeneralInfo.targetPosition = BY_CorsairBrand.m_vecAttackTarget[m_iAttackTarget * 2];
            fishShotGeneralInfo.iShotID = m_iShotID;
            fishShotGeneralInfo.iShotType = BY_FishShotContain.GetFishRealShotType(m_iFishType, m_iShotType);
            fishShotGeneralInfo.position = m_goBulletPos.transform.position;
            fishShotGeneralInfo.iFishType = m_iFishType;
            fishShotGeneralInfo.iMainID = m_iMainID;
            fishShotGeneralInfo.iSubID = m_iSubID;
            fishShotGeneralInfo.iTarget = m_iAttackTarget;
            BY_GameContain.Instance().AddFishShotGeneralInfo(fishShotGeneralInfo);
            Debug.Log("ShotBullet shotID:" + m_iShotID + " shotType:" + m_iShotType + " fishType:" + m_iFishType);
        }
    }	
}
