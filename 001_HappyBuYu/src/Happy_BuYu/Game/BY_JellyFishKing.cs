/*
 * Drives a jellyfish king boss. On each attack it shows its effect and sends FISH_ATTACK on the
 * first update, fires one slow bullet on the ninth, and returns to swimming with a fixed rotation
 * once its type's attack time runs out.
 */
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Game {
    public class BY_JellyFishKing : BY_GaintAttackFish {
        private GameObject m_effAttack;

        /// <summary>
        /// Update on which the attack effect and the notice appear.
        /// </summary>
        private int m_attackEffShowTime = 1;

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo) {
            if (!base.SetFishInfo(fishGeneralInfo)) {
                return false;
            }

            // The bullet leaves on update 9 of each attack.
            m_iShotAppearTime = 9;
            ShotLockOn();

            if (m_effAttack == null) {
                m_effAttack = m_pFishBodyInfo.transform.Find("eff_15_attack").gameObject;
            }

            m_effAttack.gameObject.SetActive(false);

            m_bDeadShrink = false;

            return true;
        }

        /// <summary>
        /// Returns the same start point whether violent is true or not.
        /// </summary>
        public override Vector3 GetShotStartPos(bool violent) {
            return new Vector3(0, 1.3f, 0);
        }

        protected override void HandleAttack(int iTarget, int iShotId, int iShotType) {
            // GetAttackTarget returns the target point and writes the target display position into
            // m_iAttackTarget through ref.
            m_v3AttackTarget = GetAttackTarget(iTarget, ref m_iAttackTarget);
            PlayAnimation("attack0");
            m_iAttackTimes = 0;
            m_iShotID = iShotId;
        }

        protected override void AttackUpdate() {
            m_iAttackTimes++;

            if (m_iAttackTimes == m_attackEffShowTime) {
                m_effAttack.SetActive(true);
                //發送通知
                InsideMsgUtil.SendInsideMsg(FISH_ATTACK, m_iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }

            if (m_iAttackTimes == m_iShotAppearTime) {
                ShotBullet();
            }

            // BY_FishContain holds the attack length for each fish type.
            if (m_iAttackTimes >= BY_FishContain.m_iAttackTimeMax[m_iFishType]) {
                m_effAttack.SetActive(false);
                m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
                PlayAnimation("swim0");
            }
        }

        /// <summary>
        /// Works like the hermit crab king's bullet, but at speed 0.4 and with no notice, since the
        /// notice already went out on update 1.
        /// </summary>
        protected override void ShotBullet() {
            //Firebullet global info
            var fireBulletInfo = BY_GameContain.Instance().GetIdleFishShotGeneral();

            //use local, not server
            fireBulletInfo.targetPosition = m_v3AttackTarget;
            fireBulletInfo.iShotID = m_iShotID;
            fireBulletInfo.iShotType = BY_FishShotContain.GetFishRealShotType(m_iFishType, m_iShotType);
            fireBulletInfo.position = m_goFirePos.transform.position;
            fireBulletInfo.iFishType = m_iFishType;
            fireBulletInfo.iMainID = m_iMainID;
            fireBulletInfo.iSubID = m_iSubID;
            fireBulletInfo.iTarget = m_iAttackTarget;
            fireBulletInfo.fSpeed = 0.4f;

            BY_GameContain.Instance().AddFishShotGeneralInfo(fireBulletInfo);
        }

        protected override void NormalUpdate() {
            base.NormalUpdate();

            // Resets the rotation to identity after every movement step, so the king never turns.
            m_pFishBodyInfo.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
    }
}
