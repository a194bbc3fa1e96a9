/*
 * Drives a jelly mother that fades in at a fixed spot for its track and stays until its lifetime
 * runs out. On each attack it ejects one urchin per shot ID by sending EJECT_URCHIN. Later
 * requests for a shot already ejected become URCHIN_TRACK messages that retarget that urchin,
 * while requests for the shot still being ejected just change its target. HandleAttack starts an
 * ejection, AttackUpdate counts it to the eject moment and back to swimming, and ChangeFishStatus
 * filters attack requests that arrive during one.
 */
using System;
using System.Collections.Generic;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_JellyMother : BY_FishBase
    {
        public const string EJECT_URCHIN = "EjectUrchin";
        public const string URCHIN_TRACK = "UrchinTrack";

        public const string m_strEjectionKey = "Game/effect/fish/prefab/eff_9_attack";

        /// <summary>
        /// Spawn points by track ID 1 to 4; NormalUpdate snaps the body to one on its first update.
        /// </summary>
        public static readonly Vector3[] m_v3AppearPosition =
        {
            new Vector3(-4.6f, -98f , 1.72f),
            new Vector3(-2.08f , -98f , 0.7f),
            new Vector3(1.1f , -98f , 1.48f),
            new Vector3(4.5f , -98f , 1.49f),
        };

        private GameObject m_oEjectionEffect;

        /// <summary>
        /// The ejection lasts 22 updates, and the urchin leaves at 60% of that: (int)(22 × 0.6) =
        /// 13.
        /// </summary>
        private int m_iNowEjectTime;
        private int m_iEjectMaxTime;

        private int m_iUrchinTime;

        private int m_iShotID;

        private int m_iTarget;

        /// <summary>
        /// Raised on each ejection and never reset here, so successive urchins take directions 1,
        /// 2, 0, 1, and so on, modulo 3.
        /// </summary>
        private int m_iEjectDirection;

        /// <summary>
        /// Particle systems of the ejection effect, cleared on each new ejection so the effect
        /// restarts.
        /// </summary>
        protected List<ParticleSystem> m_lisParticles = new List<ParticleSystem>();

        private int m_iMaxExistFrames = -1;

        /// <summary>
        /// Shot IDs whose urchin has already been ejected.
        /// </summary>
        private List<int> m_lisShottedID = new List<int>();

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            base.SetFishInfo(fishGeneralInfo);

            var tableItem = GDUtil.tableItem as BY_GameTableItem;

            if (m_oEjectionEffect == null)
            {
                m_oEjectionEffect =
                    UnityEngine.Object.Instantiate(AssetUtil.GetAsset((int)EAssetType.EAT_Particle, m_strEjectionKey)) as GameObject;
                m_oEjectionEffect.transform.parent = m_pFishBodyInfo.transform;
                m_oEjectionEffect.transform.localPosition = Vector3.zero;
                // Kept active while the particle systems are collected, since
                // GetComponentsInChildren without arguments skips inactive objects, then hidden
                // again.
                m_oEjectionEffect.SetActive(true);


                ParticleSystem[] alParticles =
                    m_oEjectionEffect.GetComponentsInChildren<ParticleSystem>();
                for (int i = 0; i < alParticles.Length; ++i)
                {
                    m_lisParticles.Add(alParticles[i]);
                }

                m_oEjectionEffect.SetActive(false);
            }

            m_iMaxExistFrames = tableItem.m_dicLogicSpeLife[(uint)m_iMainID].iFishLeftTime;
            m_iExistFrames = m_iMaxExistFrames;

            m_iEjectMaxTime = 22;
            m_iUrchinTime = (int)(m_iEjectMaxTime * 0.6f);

            m_lisShottedID.Clear();

            //没有指定出生动画时候自动开始透明效果
            m_fishRender.material.color = new Color(1f, 1f, 1f, 0f);
            return true;
        }

        protected override  bool ChangeFishStatus(FishStatus changeStatus)
        {
            // Handles a new attack request while one is already running; any other change goes to
            // the base class.
            if (changeStatus == FishStatus.ATTACK_FISH_STATUS
                && m_fishStatus == FishStatus.ATTACK_FISH_STATUS)
            {
                BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
                if (tableItem.m_lastFishShotInfo.bTrackAttack)
                {
                    int attackPos = tableItem.m_lastFishShotInfo.cAttackPos;
                    int shotID = tableItem.m_lastFishShotInfo.cShotID;

                    // For the same shot not yet ejected, only aims the coming urchin at the new
                    // seat's display position.
                    if (m_iShotID == shotID && !m_lisShottedID.Contains(shotID))
                    {
                        m_iTarget = (tableItem.m_ArrSPlayers[attackPos] as BY_GamePlayerNode).m_iDisplayPos;
                    }
                    else if(m_lisShottedID.Contains(shotID))
                    {
                        int newTarget = (tableItem.m_ArrSPlayers[attackPos] as BY_GamePlayerNode).m_iDisplayPos;
                        InsideMsgUtil.SendInsideMsg(URCHIN_TRACK, new object[] { shotID ,newTarget }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    }
                }
                else
                {
                    // Without tracking, a new attack is allowed only once this ejection has passed
                    // its urchin moment; the effect is hidden first.
                    if (m_iNowEjectTime >= m_iUrchinTime)
                    {
                        this.m_oEjectionEffect.SetActive(false);
                        return true;
                    }
                }

                // Any other case keeps the current attack.
                return false;
            }

            return base.ChangeFishStatus(changeStatus);
        }

        protected override void HandleAttack(int iTarget, int iShotId, int iShotType)
        {
            var tableItem = GDUtil.tableItem as BY_GameTableItem;
            // Tracking for a shot this fish never ejected is ignored.
            if (tableItem.m_lastFishShotInfo.bTrackAttack && !m_lisShottedID.Contains(iShotId))
            {
                m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
                return;
            }

            m_iTarget = (tableItem.m_ArrSPlayers[iTarget] as BY_GamePlayerNode).m_iDisplayPos;

            // A shot already ejected only retargets its urchin, and no new ejection starts.
            if (m_lisShottedID.Contains(iShotId))
            {
                m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
                InsideMsgUtil.SendInsideMsg(URCHIN_TRACK, new object[] { iShotId , m_iTarget }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                return;
            }

            m_iNowEjectTime = 0;
            m_iShotID = iShotId;
            PlayAnimation("attack0");

            // Turning the effect off and on and clearing its particles restarts it from the
            // beginning.
            this.m_oEjectionEffect.SetActive(false);
            this.m_oEjectionEffect.SetActive(true);

            foreach (ParticleSystem ps in m_lisParticles)
            {
                ps.Clear();
            }
        }

        protected override void AttackUpdate()
        {
			m_iNowEjectTime++;
			// FISH_ATTACK goes out at update 6, seven updates before the urchin.
			if(m_iNowEjectTime == m_iUrchinTime - 7)
			{
                //發送通知
                InsideMsgUtil.SendInsideMsg(FISH_ATTACK, m_iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
            if (m_iNowEjectTime == m_iUrchinTime)
			{
                ++m_iEjectDirection;
                m_lisShottedID.Add(m_iShotID);
                // The payload holds the shot ID, the target display position, the track index 0 to
                // 3 and the direction 0 to 2.
                InsideMsgUtil.SendInsideMsg(EJECT_URCHIN, new object[] {m_iShotID,m_iTarget, m_iTrackID - 1, m_iEjectDirection%3 }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
			
			if(m_iNowEjectTime >= m_iEjectMaxTime)
			{
                m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
				PlayAnimation("swim0");
                this.m_oEjectionEffect.SetActive(false);
			}
        }

        protected override void NormalUpdate()
        {
            // The lifetime counts down only on normal updates.
            --m_iExistFrames;

            // On the first normal update after setup, the body jumps to its track's spawn point.
            if (m_iExistFrames == m_iMaxExistFrames - 1)
            {
                m_pFishBodyInfo.transform.localPosition = m_v3AppearPosition[m_iTrackID - 1];
            }

            if (m_iExistFrames <= 0)
            {
                m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                return;
            }

            Color oldColor = m_fishRender.material.color;
            // Alpha rises by 0.1 per update, so the fade from 0 takes about 10 updates.
            if (m_fishRender.material.color.a < 1f)
            {
                m_fishRender.material.color = new Color(
                    oldColor.r,
                    oldColor.g,
                    oldColor.b,
                    oldColor.a + 0.1f);
            }
        }
    }
}
