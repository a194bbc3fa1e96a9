/*
 * Steps through one fish script frame by frame. Reset loads the script's entries from
 * FishScriptUtil and sets the starting frame. Each GetNextFrame call advances the frame by one and
 * returns the entries whose act frame matches it. IfScriptOver treats the script as finished once
 * the frame reaches the latest frame at which any entry's track ends.
 */
namespace Happy_BuYu.Game
{
    using Happy_BuYu.GlobalVO;
    using System.Collections.Generic;
    using UnityEngine;
    public class BY_FishScript
    {
        private int m_iNowFrameIndex;
        private int m_iNowActIndex;
        private int m_iScriptID;

        private List<ScriptFrameDef> m_lisScriptFrame;

        public BY_FishScript()
        {
        }

        /// <summary>
        /// Returns false for an unknown ID and leaves m_lisScriptFrame null; GetNextFrame and
        /// IfScriptOver read its Count, so they need a successful Reset first.
        /// </summary>
        public bool Reset(int iScriptID, int iNowFrameIndex)
        {
            m_iScriptID = iScriptID;
            m_iNowFrameIndex = iNowFrameIndex;
            m_iNowActIndex = 0;

            m_lisScriptFrame = FishScriptUtil.GetScriptInfoByID(m_iScriptID);
            if (m_lisScriptFrame == null)
            {
                Debug.Log(string.Format("FishScript set not have this scriptID[{0}]", m_iScriptID));
                return false;
            }
            return true;
        }

        /// <summary>
        /// An empty script returns false without advancing the frame. Matching is by equality, so
        /// several entries can act on one frame, and the result is true only when at least one
        /// does.
        /// </summary>
        public bool GetNextFrame(List<ScriptFrameDef> vecScript)
        {
            vecScript.Clear();
            if (m_lisScriptFrame.Count <= 0)
            {
                return false;
            }
            m_iNowFrameIndex++;

            for (int i = m_iNowActIndex; i < m_lisScriptFrame.Count; i++)
            {
                if (m_lisScriptFrame[i].iActFrameIndex == m_iNowFrameIndex)
                {
                    vecScript.Add(m_lisScriptFrame[i]);
                }
            }
            if (vecScript.Count > 0)
            {
                return true;
            }
            return false;
        }

        public bool IfScriptOver()
        {
            if (m_lisScriptFrame.Count <= 0)
            {
                return true;
            }

            if (m_iNowFrameIndex >= GetLastFrame())
            {
                return true;
            }
            return false;
        }

        public int GetNowFrameIndex()
        {
            return m_iNowFrameIndex;
        }

        public int GetScriptID()
        {
            return m_iScriptID;
        }

        /// <summary>
        /// Each entry ends at its act frame plus its track's point count, e.g. frame 10 on a
        /// 200-point track ends at 210, and the largest end wins. Entries whose lookup gives
        /// TRACK_UNKNOW are ignored; if all are, the result is 0.
        /// </summary>
        private int GetLastFrame()
        {
            // Scratch value refilled by each track lookup in the loop.
            VectorTrackInfo pTrackInfo = new VectorTrackInfo();

            int arrive_Frame = 0;
            for (int i = 0; i < m_lisScriptFrame.Count; i++)
            {
                if (FishTrackUtil.GetTrackInfoByID(m_lisScriptFrame[i].iTrackID, m_lisScriptFrame[i].bBigFish, ref pTrackInfo) != BY_FishTrack.TrackType.TRACK_UNKNOW)
                {
                    if (arrive_Frame < pTrackInfo.vTrackPoint.Count + m_lisScriptFrame[i].iActFrameIndex)
                    {
                        arrive_Frame = pTrackInfo.vTrackPoint.Count + m_lisScriptFrame[i].iActFrameIndex;
                    }
                }
            }
            return arrive_Frame;
        }
    }
}
