/*
 * Turns one fish script into a queue of spawn records for a single group. Reset looks up the
 * script, rewinds the group's own BY_FishScript to frame 0 and builds the per-sub-fish flags from
 * a bit mask. Update is then called once per frame. It pulls the script entries that fall on the
 * next frame and, for each sub fish whose flag is still 0, fills an idle FishGeneralInfo from
 * BY_GameContain and enqueues it on m_queFishGenerals. Once the last sub fish is reached, Update
 * does nothing more, and IsAllFishCreate reports this.
 */
namespace Happy_BuYu.Game
{
    using System.Collections.Generic;
    using UnityEngine;
    public class BY_FishGroup
    {
        /// <summary>
        /// Upper bound on sub fish per group; it is both the number of mask bits read in Reset and
        /// the length of m_cSubLiveFlag.
        /// </summary>
        public const int MAX_SUB_NUM = 31;

        public int m_iGroupMainID;
        public int m_iFishScriptID;
        public int m_iTrackID;
        public BY_FishTollGate.generalType m_generalType;

        /// <summary>
        /// One flag per sub fish, indexed by sub ID minus 1: 1 means the sub fish is already
        /// created or must be skipped, 0 means Update may still create it.
        /// </summary>
        public sbyte[] m_cSubLiveFlag = new sbyte[MAX_SUB_NUM];

        /// <summary>
        /// Spawn records in creation order; this class only enqueues them, so draining is left to
        /// callers.
        /// </summary>
        public Queue<FishGeneralInfo> m_queFishGenerals = new Queue<FishGeneralInfo>();

        private BY_FishScript m_fishScript = new BY_FishScript();
        /// <summary>
        /// 1-based sub ID of the latest script entry handled; skipped entries advance it too.
        /// </summary>
        private int m_iNowSubFishID;
        /// <summary>
        /// Entry count of the script, used to spot the last sub fish when the script holds 31 or
        /// fewer.
        /// </summary>
        private int m_iFishNumInScript;
        private bool m_bAllFishCreate;


        /// <summary>
        /// Returns false for an unknown script ID; the fields assigned before the lookup are still
        /// overwritten and the queue is cleared, but the inner script and flags keep their old
        /// state.
        /// </summary>
        public bool Reset(int iGroupMainID, int iScriptID, int iTarckID, int iMultiFishFlag, BY_FishTollGate.generalType generalType)
        {
            m_iGroupMainID = iGroupMainID;
            m_iFishScriptID = iScriptID;
            m_iTrackID = iTarckID;
            m_iNowSubFishID = 0;
            m_bAllFishCreate = false;
            m_generalType = generalType;
            m_queFishGenerals.Clear();

            List<ScriptFrameDef> vcScript = FishScriptUtil.GetScriptInfoByID(m_iFishScriptID);
            if (vcScript == null)
            {
                Debug.Log(string.Format("FishGroup set not have this scriptID[{0}]", m_iFishScriptID));
                return false;
            }

            m_iFishNumInScript = vcScript.Count;

            m_fishScript.Reset(iScriptID, 0);

            // Flags are cleared before the mask is applied so a previous group's state does not
            // leak into this one.
            for (int i = 0; i < m_cSubLiveFlag.Length; i++)
            {
                m_cSubLiveFlag[i] = 0;
            }

            // A mask of 0 or below leaves every flag at 0, so all sub fish are created. Otherwise
            // a clear bit i flags sub fish i+1 as skipped; for example, a mask of 5 (binary 101)
            // leaves sub fish 1 and 3 to be created and flags the other 29.
            if (iMultiFishFlag > 0)
            {
                for (int i = 0; i < m_cSubLiveFlag.Length; i++)
                {
                    if ((sbyte)((iMultiFishFlag >> i) & 0x01) == 0)
                    {
                        m_cSubLiveFlag[i] = 1;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// When iFrameVal is positive, each new fish gets iNowFrameIndex = iFrameVal minus its
        /// entry's act frame, e.g. 50 - 20 = 30; with 0 or less, every fish starts at 0.
        /// </summary>
        public void Update(int iFrameVal)
        {
            if (m_bAllFishCreate == true)
            {
                return;
            }

            // GetNextFrame clears this list and fills it with the entries whose act frame equals
            // the script's next frame.
            List<ScriptFrameDef> vecScript = new List<ScriptFrameDef>();
            bool ok = m_fishScript.GetNextFrame(vecScript);
            if (ok && vecScript.Count > 0)
            {
                for (int i = 0; i < vecScript.Count; i++)
                {
                    m_iNowSubFishID++;
                    // Scripts longer than 31 fish stop at sub fish 31; shorter ones stop after
                    // their last fish, whether it is created or skipped.
                    bool bLastSubFish = (m_iFishNumInScript <= MAX_SUB_NUM && m_iNowSubFishID == m_iFishNumInScript)
                        || m_iNowSubFishID >= MAX_SUB_NUM;
                    // A group track ID of 0 means each entry keeps its own track from the script.
                    int iTrackID = m_iTrackID;
                    if (iTrackID == 0)
                    {
                        iTrackID = vecScript[i].iTrackID;
                    }
                    int iActFrameIndex = 0;
                    if (iFrameVal > 0)
                    {
                        iActFrameIndex = iFrameVal - vecScript[i].iActFrameIndex;
                    }

                    // Flagged sub fish are not created, but they still count toward the
                    // last-sub-fish check so the group can finish.
                    if (m_cSubLiveFlag[m_iNowSubFishID - 1] == 1)
                    {
                        if (bLastSubFish)
                        {
                            m_bAllFishCreate = true;
                            break;
                        }
                        continue;
                    }

                    // The record comes from BY_GameContain's idle pool, so every field this class
                    // uses is set here, bCycle included.
                    FishGeneralInfo pInfo = BY_GameContain.Instance().GetIdleFishGeneral();
                    pInfo.iFishType = vecScript[i].iFishType;
                    pInfo.bBigFish = vecScript[i].bBigFish;
                    pInfo.iMainID = m_iGroupMainID;
                    pInfo.iSubID = m_iNowSubFishID;
                    pInfo.iTrackID = iTrackID;
                    pInfo.iXMov = vecScript[i].iX;
                    pInfo.iYMov = vecScript[i].iY;
                    pInfo.iNowFrameIndex = iActFrameIndex;
                    pInfo.bCycle = false;

                    m_queFishGenerals.Enqueue(pInfo);
                    // Marking the flag stops a later pass from enqueuing the same sub fish again.
                    m_cSubLiveFlag[m_iNowSubFishID - 1] = 1;

                    if (bLastSubFish)
                    {
                        m_bAllFishCreate = true;
                        break;
                    }
                }
            }
        }

        public bool IsAllFishCreate()
        {
            return m_bAllFishCreate;
        }

        /// <summary>
        /// The inner script's frame, which moves on each Update made before all fish are created,
        /// provided the script has entries.
        /// </summary>
        public int GetNowFrameIndex()
        {
            return m_fishScript.GetNowFrameIndex();
        }
    }

    /// <summary>
    /// Attack state for a group; iAttackPos starts at -1 and both flags start false.
    /// </summary>
    public class SGroupAction
    {
        public SGroupAction()
        {
            iAttackPos = -1;
            bAllReadyAttack = false;
            bSendAttckMsg = false;
        }

        public int iAttackPos;
        public bool bAllReadyAttack;
        public bool bSendAttckMsg;
    }
}
