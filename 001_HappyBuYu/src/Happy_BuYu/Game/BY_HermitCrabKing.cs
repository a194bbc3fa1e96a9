/*
 * Drives a hermit crab king boss with two attacks chosen by shot type. Torpedo or square shots
 * play attack0 and fire one bullet at a player's gun; any other shot plays attack1 and sends a
 * message to eject a calf toward that gun. HandleAttack picks the target, turns the body and
 * starts the clip. AttackUpdate counts updates to the bullet or calf moment and returns the king
 * to normal swimming when the clip's duration ends. Tracking updates are followed only for shot
 * IDs this king has already handled.
 */
using System.Collections.Generic;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Game {
    public class BY_HermitCrabKing : BY_GaintAttackFish {
        public const string HERMIT_CALF_APPEAR = "HermitCrabCalfAppear";

        /// <summary>
        /// Shot type of the current attack, which picks the branch in AttackUpdate.
        /// </summary>
        protected int m_iAttackType;

        /// <summary>
        /// Clip durations in updates, computed once per object; attack1 gets 5 extra updates.
        /// </summary>
        protected int m_iAttackMaxTime1 = -1;
        protected int m_iAttackMaxTime2 = -1;

        /// <summary>
        /// Update of attack0 on which the bullet fires, and update of attack1 on which the calf is
        /// spawned.
        /// </summary>
        protected int m_iShotAppearTime1 = 8;
        protected int m_iShotAppearTime2 = 11;

        /// <summary>
        /// Update on which the ejection effect shows, 3 before the calf appears.
        /// </summary>
        protected int m_iEjectionEffTime = 8;

        private GameObject m_goEjectionEffect;

        /// <summary>
        /// Shot IDs of calf attacks already started; cleared on each setup.
        /// </summary>
        private List<int> m_lisShottedID = new List<int>();

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo) {
            base.SetFishInfo(fishGeneralInfo);

            if (m_iAttackMaxTime1 == -1) {
                // Length times 20, rounded. For example, a 2 s attack1 gives 40 + 5 = 45 updates
                // before the king swims again.
                m_iAttackMaxTime1 = (int) (m_pAnimation.GetClip("attack0").length*20 + 0.5f);
                m_iAttackMaxTime2 = (int) (m_pAnimation.GetClip("attack1").length*20 + 0.5f) + 5;
            }

            m_iAttackTimes = 0;
            m_lisShottedID.Clear();

            // The fire point and the effect are created or looked up once per object and kept
            // across setups.
            if (m_goFirePos == null) {
                m_goFirePos = new GameObject("firePos");
                m_goFirePos.transform.parent = m_pFishBodyInfo.transform;
                m_goFirePos.transform.localPosition = new Vector3(-2.27f, 0.38f, 0.26f);
            }

            if (m_goEjectionEffect == null) {
                m_goEjectionEffect = m_pFishBodyInfo.transform.Find("eff_chuxian").gameObject;
            }

            m_goEjectionEffect.SetActive(false);

            Debug.Log("BY_HermitCrabKing SetFishInfo m_dAngleValue:" + m_dAngleValue);

            return true;
        }

        protected override void HandleAttack(int iTarget, int iShotId, int iShotType) {
            var tableItem = GDUtil.tableItem as BY_GameTableItem;

            if (iShotType == (int) EShotFile.ESF_BossTorpedo || iShotType == (int) EShotFile.ESF_BossSquare) {
                m_iAttackTarget = (tableItem.m_ArrSPlayers[iTarget] as BY_GamePlayerNode).m_iDisplayPos;

                m_iAttackTimes = 0;
                m_iShotID = iShotId;

                PlayAnimation("attack0");
            }
            else {
                // A tracking shot with an unknown ID is dropped, and the king swims on.
                if (tableItem.m_lastFishShotInfo.bTrackAttack && !m_lisShottedID.Contains(iShotId)) {
                    m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
                    return;
                }

                m_iAttackTarget = (tableItem.m_ArrSPlayers[iTarget] as BY_GamePlayerNode).m_iDisplayPos;

                if (!m_lisShottedID.Contains(iShotId)) {
                    m_lisShottedID.Add(iShotId);
                }

                PlayAnimation("attack1");
            }

            m_iAttackType = iShotType;

            // Aims at the target gun's x and z at the king's own height.
            m_v3AttackTarget.x = m_AttackGunPos[m_iAttackTarget].x;
            m_v3AttackTarget.y = m_pFishBodyInfo.transform.position.y;
            m_v3AttackTarget.z = m_AttackGunPos[m_iAttackTarget].z;

            m_pFishBodyInfo.transform.LookAt(m_v3AttackTarget);

            // After facing the gun, the body is turned a further 90 degrees; BornCalf takes those
            // 90 degrees back off when it passes the angles on.
            m_pFishBodyInfo.transform.eulerAngles += new Vector3(0, 90, 0);
            m_iAttackTimes = 0;
            m_iShotID = iShotId;
        }

        protected override void NormalUpdate() {
            base.NormalUpdate();

            // Keeps the yaw between 180 and 360, so a yaw of 30 becomes 210.
            if (m_pFishBodyInfo.transform.eulerAngles.y < 180) {
                m_pFishBodyInfo.transform.eulerAngles += new Vector3(0, 180, 0);
            }
        }

        protected override void AttackUpdate() {
            m_iAttackTimes++;

            if (m_iAttackType == (int) EShotFile.ESF_BossTorpedo || m_iAttackType == (int) EShotFile.ESF_BossSquare) {
                if (m_iAttackTimes == m_iShotAppearTime1) {
                    ShotBullet();
                }

                if (m_iAttackTimes >= m_iAttackMaxTime1) {
                    m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
                    PlayAnimation("swim0");
                }
            }
            else {
                // For other shot types, the ejection effect shows at update 8 and the calf at 11;
                // the effect is hidden when attack1's length plus 5 is reached.
                if (m_iEjectionEffTime == m_iAttackTimes) {
                    m_goEjectionEffect.SetActive(true);
                }

                if (m_iAttackTimes == m_iShotAppearTime2) {
                    BornCalf();
                }

                if (m_iAttackTimes >= m_iAttackMaxTime2) {
                    m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
                    PlayAnimation("swim0");
                    m_goEjectionEffect.SetActive(false);
                }
            }
        }

        private void BornCalf()
        {
            // Sends the target display position, the ejection effect's position and the body
            // angles minus the extra 90 degrees, in the order BY_HermitCrabCalf.HandleEjection
            // takes them.
            InsideMsgUtil.SendInsideMsg(HERMIT_CALF_APPEAR, new object[] { m_iAttackTarget, m_goEjectionEffect.transform.position, m_pFishBodyInfo.transform.eulerAngles - new Vector3(0,90,0)},  (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }

        /// <summary>
        /// Fills a pooled shot record with the locally stored target instead of a server position,
        /// adds it to the game container and sends FISH_ATTACK.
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

            BY_GameContain.Instance().AddFishShotGeneralInfo(fireBulletInfo);

            //發送通知
            InsideMsgUtil.SendInsideMsg(FISH_ATTACK, m_iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }
    }
}
