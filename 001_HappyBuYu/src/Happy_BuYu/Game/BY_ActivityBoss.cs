/*
 * Moves a fish along a frame-by-frame appear track. SetFishInfo loads the track from the info's
 * track ID and syncs it to the fish's current update count. Each NormalUpdate then applies the
 * next frame's local position and rotation, and once the track runs out the fish leaves the board.
 */
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_ActivityBoss : BY_FishBase
    {
        protected BY_BossAppearTrack m_bossAppearTrack = new BY_BossAppearTrack();
        protected int m_iAppearTrack = -1;

        private Vector3 m_position = new Vector3();
        private Vector3 m_rotation = new Vector3();

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            base.SetFishInfo(fishGeneralInfo);
            m_iAppearTrack = fishGeneralInfo.iTrackID;
            m_bDeadShrink = false;
            m_bGoldFountain = true;
            m_bossAppearTrack.InitAppearTrack(m_iAppearTrack);
            m_bossAppearTrack.SetNowFrame(m_iUpdateCountNum);
            return true;
        }

        protected override void NormalUpdate()
        {
            if (m_bossAppearTrack.GetNextFrame(ref m_position, ref m_rotation))
            {
                m_pFishBodyInfo.transform.localPosition = m_position;
                m_pFishBodyInfo.transform.localEulerAngles = m_rotation;
            }
            else
            {
                HandleOutBoard();
            }
        }

        protected override void HandleHit()
        {
            // A hit only puts the fish back into normal status; the base hit handling is not run.
            base.ChangeFishStatus(FishStatus.NORMAL_FISH_STATUS);
        }
    }
}
