/*
 * Moves a fish along a precomputed appear track chosen by its track ID, setting local position and
 * Euler rotation on each normal frame. A cycling fish has its start frame wrapped into the track
 * length and restarts from frame 1 at the end; a non-cycling fish goes out of board when the track
 * runs out.
 */
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_TrackFish : BY_FishBase
    {
        protected BY_BossAppearTrack m_bossAppearTrack = new BY_BossAppearTrack();

        protected Vector3 m_position = new Vector3();
        protected Vector3 m_rotation = new Vector3();

        protected int m_iAppearTrack = -1;
        
        public override bool  SetFishInfo(FishGeneralInfo  fishGeneralInfo)
        {
		    base.SetFishInfo(fishGeneralInfo);
	
		    m_iAppearTrack = fishGeneralInfo.iTrackID;
		    m_bossAppearTrack.InitAppearTrack(m_iAppearTrack);
	
		    if (m_bCycle && m_iUpdateCountNum > m_bossAppearTrack.GetTotalAppearFrame())
		    {
			    // For example, a count of 250 on a 100-frame track starts at frame 50.
			    m_iUpdateCountNum = m_iUpdateCountNum%m_bossAppearTrack.GetTotalAppearFrame();
		    }
	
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
			    if(m_bCycle)
			    {
                    // Restarts at frame 1; no movement is applied on this update.
                    m_bossAppearTrack.SetNowFrame(1);
                    return;
			    }

			    HandleOutBoard();
		    }
	    }
    }	
}
