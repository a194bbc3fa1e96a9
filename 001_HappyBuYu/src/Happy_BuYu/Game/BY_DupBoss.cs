/*
 * A boss fish that first plays a scripted entrance track, then follows its normal track and fires
 * bullets at player seats. SetFishInfo checks whether the entrance is still running at the current
 * update count. While it runs, EnterScreenUpdate steps the entrance frames with the local player's
 * shooting disabled, and the last frame turns shooting back on and restarts the normal track.
 * HandleAttack aims the body and starts the attack animation, AttackUpdate counts frames and calls
 * ShotBullet at a fixed frame, and the shot parameters pass between them through shared fields.
 */
using UnityEngine;
using PokerCommon.Util;
using PokerUtil;

namespace Happy_BuYu.Game
{
    public class BY_DupBoss
    :BY_FishBase
    {
        protected GameObject m_goBulletPos;

        protected int m_iAppearTrack = -1;
        protected BY_BossAppearTrack m_bossAppearTrack = new BY_BossAppearTrack();
        private Vector3 m_position = new Vector3();
        private Vector3 m_rotation = new Vector3();

        protected int m_iAttackTimes;
        protected int m_iShotID;
        protected int m_iAttackTarget = -1;
        protected int m_iShotType;
        /// <summary>
        /// Seat target points indexed by display position 0 to 3; HandleAttack returns early for
        /// any other position.
        /// </summary>
        public readonly Vector3[] m_vecAttackTarget = { new Vector3(-4f,-98,-5f), new Vector3(-1.2f,-98,-5f),
            new Vector3(1.2f,-98,-5f),new Vector3(4f,-98,-5f)};
        /// <summary>
        /// Attack frame on which the bullet spawns; the equality check in AttackUpdate fires it
        /// once per attack, as the counter passes this value.
        /// </summary>
        protected int m_iBulletAppearTime = 13;

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            base.SetFishInfo(fishGeneralInfo);
            m_iAppearTrack = fishGeneralInfo.iEnterTrackID;
            m_bDeadShrink = false;
            m_bossAppearTrack.InitAppearTrack(m_iAppearTrack);
            // Seeking the entrance track to the current update count lets a boss that appears
            // mid-entrance resume at the matching frame.
            m_bossAppearTrack.SetNowFrame(m_iUpdateCountNum);
            if (m_bossAppearTrack.GetNextFrame(ref m_position, ref m_rotation))
            {//出现
                m_fishStatus = FishStatus.ENTER_SCREEN_STATUS;
                m_pFishBodyInfo.transform.localPosition = m_position;
                m_pFishBodyInfo.transform.localEulerAngles = m_rotation;

                //出现动画期间玩家不能射击
                BY_GamePlayerNode myPlayNode = GDUtil.myPlay as BY_GamePlayerNode;
                if (m_fishStatus == FishStatus.ENTER_SCREEN_STATUS)
                {
                    myPlayNode.m_bPlayerCanShot = false;
                }
                else
                {
                    myPlayNode.m_bPlayerCanShot = true;
                }
            }
            else
            {//从屏幕外开始
                // The entrance already finished, so its length is subtracted and the normal track
                // picks up where it would be now: a count of 500 with a 200-frame entrance resets
                // the track to frame 300.
                m_iUpdateCountNum -= m_bossAppearTrack.GetTotalAppearFrame();
                m_trackFish.Reset(m_iUpdateCountNum);
            }
            Debug.Log("BY_DupBoss appTrack:" + m_iAppearTrack + " iTrack:" + m_iTrackID + " updated:" + m_iUpdateCountNum);

            // Bullets spawn from the "bulletPos" bone; if the model has none, an empty child at
            // the body origin stands in.
            Transform bulletPos = TransforUtil.GetBone("bulletPos", m_pFishBodyInfo.transform);
            if (bulletPos == null)
            {
                m_goBulletPos = new GameObject("bulletPos");
                m_goBulletPos.transform.parent = m_pFishBodyInfo.transform;
                m_goBulletPos.transform.localPosition = Vector3.zero;
            }
            else
            {
                m_goBulletPos = bulletPos.gameObject;
            }
            m_iAttackTimes = 0;
            m_iShotID = 0;
            m_iAttackTarget = -1;
            m_iHitInterval = 2000;

            return true;
        }

        protected override float GetAnimationSpeed()
        {
            return 0.5f;
        }

        protected override void EnterScreenUpdate(){
            if (m_bossAppearTrack.GetNextFrame(ref m_position, ref m_rotation))
            {
                m_pFishBodyInfo.transform.localPosition = m_position;
                m_pFishBodyInfo.transform.localEulerAngles = m_rotation;
            }
            else
            {
                m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
                BY_GamePlayerNode myPlayNode = GDUtil.myPlay as BY_GamePlayerNode;
                myPlayNode.m_bPlayerCanShot = true;
                // The normal track starts from frame zero once the entrance ends.
                m_iUpdateCountNum = 0;
                m_trackFish.Reset(m_iUpdateCountNum);
            }
        }

        protected override void HandleAttack(int iTarget, int iShotId, int iShotType)
        {
            // iTarget is a player slot index, which is mapped to that player's display seat.
            m_iAttackTarget = (GDUtil.tableItem.m_ArrSPlayers[iTarget] as BY_GamePlayerNode).m_iDisplayPos;
            if (m_iAttackTarget < 0 || m_iAttackTarget > 3)
            {
                return;
            }
            m_iShotID = iShotId;
            m_iShotType = iShotType;
            m_pFishBodyInfo.transform.LookAt(m_vecAttackTarget[m_iAttackTarget]);
            PlayAnimation("attack0");
            m_iAttackTimes = 0;
            // The attack length in frames is computed once per fish type and cached. A 1.5 s clip
            // gives (int)(1.5 * 40 + 0.5) = 60 frames; the fallback path gives 1.5 * 1000 / 50 * 2
            // = 60 as well, but without rounding.
            if (!BY_FishContain.m_iAttackTimeMax.ContainsKey(m_iFishType))
            {
                if (m_pAnimation != null)
                {
                    BY_FishContain.m_iAttackTimeMax[m_iFishType] = (int)(m_pAnimation.GetClip("attack0").length * 40 + 0.5f);
                }
                else
                {
                    BY_FishContain.m_iAttackTimeMax[m_iFishType] = (int)(BY_FishContain.m_animManage.GetAnimTime(m_iFishType, "attack0") * 1000f / 50f * 2f);
                }
            }
        }

        protected override void AttackUpdate()
        {
            m_iAttackTimes++;

            if (m_iAttackTimes == m_iBulletAppearTime)
            {//子弹出现
                ShotBullet();
            }

            // Once the counter reaches the cached length, the boss returns to normal status and
            // swimming.
            if (m_iAttackTimes >= BY_FishContain.m_iAttackTimeMax[m_iFishType])
            {
                m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
                PlayAnimation("swim0");
            }
        }

        protected virtual void ShotBullet()
        {
            FishShotGeneralInfo generalInfo = BY_GameContain.Instance().GetIdleFishShotGeneral();
            // The bullet aims one unit below the seat point.
            generalInfo.targetPosition = m_vecAttackTarget[m_iAttackTarget] - new Vector3(0, 1, 0);
            generalInfo.iShotID = m_iShotID;
            generalInfo.iShotType = BY_FishShotContain.GetFishRealShotType(m_iFishType, m_iShotType); ;
            generalInfo.position = m_goBulletPos.transform.position;
            generalInfo.iFishType = m_iFishType;
            generalInfo.iMainID = m_iMainID;
            generalInfo.iSubID = m_iSubID;
            generalInfo.iTarget = m_iAttackTarget;

            // After the filled shot info is handed to the game container, an inside message tagged
            // with the fish child key reports the attack.
            BY_GameContain.Instance().AddFishShotGeneralInfo(generalInfo);
            Debug.Log("ShotBullet shotID:" + m_iShotID + " shotType:" + m_iShotType + " fishType:" + m_iFishType);
            InsideMsgUtil.SendInsideMsg(FISH_ATTACK, 12, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }

    }
}
