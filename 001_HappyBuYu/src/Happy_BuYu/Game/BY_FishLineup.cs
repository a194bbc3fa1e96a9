/*
 * Tracks the current frame of one lineup and, each frame, reports whether that frame lies inside
 * one of the lineup's frame windows and which scripts start on it. Reset sets the frame and
 * records the start of the window containing it. Update advances one frame and adds a copy of each
 * FishInLineupDef whose iActFrame equals the offset from its window's start.
 */
namespace Happy_BuYu.Game
{
    using System.Collections.Generic;
    using UnityEngine;
    public class BY_FishLineup
    {
        private int m_iNowFrmameIndex;
        private int m_iNowLineupID;

        /// <summary>
        /// Start frame of the latest window the frame fell in; it is 0 until one is found and is
        /// not cleared when the frame leaves every window.
        /// </summary>
        private int m_iNowStartFrame;

        public BY_FishLineup()
        {
        }

        public void Reset(int iLineupID, int iNowActFrame)
        {
            m_iNowFrmameIndex = iNowActFrame;
            m_iNowLineupID = iLineupID;

            List<LineupInfoDef> vcLineUpData = FishLineupUtil.GetLineUp(m_iNowLineupID);
            if (vcLineUpData == null)
            {
                return;
            }

            for (int i = 0; i < vcLineUpData.Count; i++)
            {
                if (m_iNowFrmameIndex >= vcLineUpData[i].iStartFrame
                    && m_iNowFrmameIndex <= vcLineUpData[i].iEndFrame)
                {
                    m_iNowStartFrame = vcLineUpData[i].iStartFrame;
                    break;
                }
            }
        }

        /// <summary>
        /// bInLineupFrame is reset to false first. For example, a window spanning frames 100 to 200
        /// at frame 130 gives offset 30, so its entries with iActFrame 30 are added; overlapping
        /// windows each add their own entries.
        /// </summary>
        public void Update(ref bool bInLineupFrame, List<FishInLineupDef> vcNeedCreateScript)
        {
            m_iNowFrmameIndex++;
            bInLineupFrame = false;

            List<LineupInfoDef> vcLineUpData = FishLineupUtil.GetLineUp(m_iNowLineupID);
            if (vcLineUpData == null)
            {
                return;
            }

            for (int i = 0; i < vcLineUpData.Count; i++)
            {
                if (m_iNowFrmameIndex >= vcLineUpData[i].iStartFrame
                    && m_iNowFrmameIndex <= vcLineUpData[i].iEndFrame)
                {
                    m_iNowStartFrame = vcLineUpData[i].iStartFrame;
                    bInLineupFrame = true;

                    int needActFrame = m_iNowFrmameIndex - vcLineUpData[i].iStartFrame;
                    for (int j = 0; j < vcLineUpData[i].vcFishLineup.Count; j++)
                    {
                        if (vcLineUpData[i].vcFishLineup[j].iActFrame == needActFrame)
                        {
                            // A copy is added so callers can change the result without touching
                            // the shared lineup table.
                            vcNeedCreateScript.Add(new FishInLineupDef(vcLineUpData[i].vcFishLineup[j]));
                        }
                    }
                }
            }
        }
        public int GetNowStartFrame()
        {
            return m_iNowStartFrame;
        }
    }
}
