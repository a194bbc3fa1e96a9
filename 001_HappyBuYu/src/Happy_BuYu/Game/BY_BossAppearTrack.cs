/*
 * Plays back a boss entrance path. BossAppearTrack holds per-frame positions and rotations for one
 * track ID. BY_BossAppearTrack takes one track from the static dictionary that
 * BY_BossAppearTrackUtil fills, and hands out one frame per GetNextFrame call. Tracks must be
 * loaded before InitAppearTrack is called; otherwise no track is found and every frame count is
 * zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BossAppearTrack
{
    public int iTrackID;
    /// <summary>
    /// These are parallel lists indexed by frame. The position count sets the track length, so the
    /// rotation list needs at least as many entries.
    /// </summary>
    public List<Vector3> lisPostion = new List<Vector3>();
    public List<Vector3> lisRotation = new List<Vector3>();
}

namespace Happy_BuYu.Game
{
    //boss出场轨迹类
    public class BY_BossAppearTrack
    {
        int m_iNowTrackFrame;
        BossAppearTrack m_lisBossAppTrack;

        public BY_BossAppearTrack()
        {

        }

        /// <summary>
        /// Rewinds to frame 0. An unknown ID leaves no track, so every later query returns 0 or
        /// false.
        /// </summary>
        public void InitAppearTrack(int trackid)
        {
            m_iNowTrackFrame = 0;

            m_lisBossAppTrack = null;
            if (BY_BossAppearTrackUtil.m_dicFishBossAppTrack.ContainsKey(trackid))
            {
                m_lisBossAppTrack = BY_BossAppearTrackUtil.m_dicFishBossAppTrack[trackid];
            }
        }

        public void SetNowFrame(int frame)
        {
            this.m_iNowTrackFrame = frame;
        }


        public int GetAppearFrame()
        {
            return m_iNowTrackFrame;
        }

        public int GetTotalAppearFrame()
        {
            if (m_lisBossAppTrack != null)
            {
                return m_lisBossAppTrack.lisPostion.Count;
            }
            return 0;
        }

        public int GetLeftFrame()
        {
            if (m_lisBossAppTrack != null)
            {
                // This can go negative if SetNowFrame moved past the end. For example, 120 frames
                // at frame 30 leaves 90.
                return (m_lisBossAppTrack.lisPostion.Count - m_iNowTrackFrame);
            }
            return 0;
        }

        public bool GetNextFrame(ref Vector3 tra, ref Vector3 rot)
        {
            if (m_lisBossAppTrack == null || m_iNowTrackFrame >= m_lisBossAppTrack.lisPostion.Count)
            {
                return false;
            }
            tra = m_lisBossAppTrack.lisPostion[m_iNowTrackFrame];
            rot = m_lisBossAppTrack.lisRotation[m_iNowTrackFrame];
            m_iNowTrackFrame++;
            return true;
        }
    }
}
