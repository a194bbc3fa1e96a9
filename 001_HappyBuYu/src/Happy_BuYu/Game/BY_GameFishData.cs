/*
 * Keeps the client-side record of special statuses that the server reports on individual fish,
 * keyed by a main ID plus a sub ID, and turns those statuses into a speed multiplier and a pause
 * flag. AddFishSpeStatus decodes an appear notice with ResolveLogicStatus and merges it into
 * m_lisLogicFishs. The remove methods and Update drop statuses from that list. Every add or remove
 * broadcasts an inside message under the global fish child key, carrying main ID, sub ID and
 * status type, so listeners can mirror the list. GetSpeed and GetPause read the same list through
 * CompeteSpeed and CompetePause.
 */
using System.Collections.Generic;
using UnityEngine;
using PokerCommon;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_GameFishData
    {
        public BY_GameFishData()
        {

        }

        //特殊状态变量
        public void AddFishSpeStatus(FishStatusAppearNoticeDef fishStatus)
        {
            BY_GameGlobalParam gameGlobalParam = (GDUtil.globalParams as BY_GameGlobalParam);
            // Statuses are grouped by the (iMainID, iSubID) pair, so a second notice for the same
            // fish is appended to that fish's existing entry rather than creating a duplicate
            // entry; this keeps each pair unique in m_lisLogicFishs.
            LogicFishSpeStatusInfo speStatus = ResolveLogicStatus(fishStatus);
            bool exist = false;
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == speStatus.iMainID && m_lisLogicFishs[i].iSubID == speStatus.iSubID)
                {
                    m_lisLogicFishs[i].logicFishStatus.Add(speStatus);
                    exist = true;
                    break;
                }
            }

            if (!exist)
            {
                LogicFishInfo logicFishInfo = new LogicFishInfo();
                logicFishInfo.iMainID = speStatus.iMainID;
                logicFishInfo.iSubID = speStatus.iSubID;
                logicFishInfo.logicFishStatus.Add(speStatus);
                m_lisLogicFishs.Add(logicFishInfo);
            }
            // The message goes out only after the list is updated, so a listener that calls back
            // into GetSpeed or GetPause already sees the new status.
            InsideMsgUtil.SendInsideMsg(ADD_FISH_SPE_STATUS, new object[] { speStatus.iMainID, speStatus.iSubID, speStatus.speStatus }, gameGlobalParam.m_strFishChildKey);
        }

        /// <summary>
        /// Removes only the first status on the matching fish whose type equals the notice's type;
        /// further statuses of the same type stay until a later notice, expiry or a whole-fish
        /// removal.
        /// </summary>
        public void RemoveFishSpeStatus(FishStatusDisappearNoticeDef disappearNotice)
        {
            BY_GameGlobalParam gameGlobalParam = (GDUtil.globalParams as BY_GameGlobalParam);
            int iMainID = (int)disappearNotice.iMainID;
            int iSubID = disappearNotice.cSubID;
            BY_GameGlobalParam.FishSpeStatus removeFishSpeStatus = (BY_GameGlobalParam.FishSpeStatus)disappearNotice.cRemoveFishSpeStatus;
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == iMainID && m_lisLogicFishs[i].iSubID == iSubID)
                {
                    for (int j = 0; j < m_lisLogicFishs[i].logicFishStatus.Count; j++)
                    {
                        if (m_lisLogicFishs[i].logicFishStatus[j].speStatus == removeFishSpeStatus)
                        {
                            m_lisLogicFishs[i].logicFishStatus.RemoveAt(j);
                            InsideMsgUtil.SendInsideMsg(REMOVE_FISH_SPE_STATUS, new object[] { iMainID, iSubID, removeFishSpeStatus }, gameGlobalParam.m_strFishChildKey);
                            return;
                        }
                    }
                    // No removal message is sent when the fish exists but has no status of that
                    // type, or when the fish is not found at all.
                    return;
                }
            }

        }

        /// <summary>
        /// Announces removal of every status on the fish before deleting its entry. The break is
        /// needed because RemoveAt shifts the list and the pair is unique anyway.
        /// </summary>
        public void RemoveFishAllSpeStatus(int iMainID, int iSubID)
        {
            BY_GameGlobalParam gameGlobalParam = (GDUtil.globalParams as BY_GameGlobalParam);
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == iMainID && m_lisLogicFishs[i].iSubID == iSubID)
                {
                    for (int j = 0; j < m_lisLogicFishs[i].logicFishStatus.Count; j++)
                    {
                        LogicFishSpeStatusInfo status = m_lisLogicFishs[i].logicFishStatus[j];
                        InsideMsgUtil.SendInsideMsg(REMOVE_FISH_SPE_STATUS, new object[] { status.iMainID, status.iSubID, status.speStatus }, gameGlobalParam.m_strFishChildKey);
                    }
                    m_lisLogicFishs.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Sends a removal message for each status of each fish and then empties the list. Entries
        /// with no statuses produce no messages.
        /// </summary>
        public void RemoveAllFish()
        {
            BY_GameGlobalParam gameGlobalParam = (GDUtil.globalParams as BY_GameGlobalParam);
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                for (int j = 0; j < m_lisLogicFishs[i].logicFishStatus.Count; j++)
                {
                    LogicFishSpeStatusInfo status = m_lisLogicFishs[i].logicFishStatus[j];
                    InsideMsgUtil.SendInsideMsg(REMOVE_FISH_SPE_STATUS, new object[] { status.iMainID, status.iSubID, status.speStatus }, gameGlobalParam.m_strFishChildKey);
                }
            }
            m_lisLogicFishs.Clear();
        }

        //时间过了，移除特殊状态 
        public void Update()
        {
            BY_GameGlobalParam gameGlobalParam = (GDUtil.globalParams as BY_GameGlobalParam);
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                LogicFishInfo logicFishInfo = m_lisLogicFishs[i];
                for (int j = 0; j < logicFishInfo.logicFishStatus.Count; j++)
                {
                    LogicFishSpeStatusInfo status = logicFishInfo.logicFishStatus[j];
                    // Each Update call counts one unit off every status, so iContinueTime is
                    // measured in Update calls. Emptied fish entries stay in the list; only the
                    // whole-fish removals delete them.
                    status.iContinueTime--;
                    if (status.iContinueTime <= 0)
                    {
                        InsideMsgUtil.SendInsideMsg(REMOVE_FISH_SPE_STATUS, new object[] { status.iMainID, status.iSubID, status.speStatus }, gameGlobalParam.m_strFishChildKey);
                        logicFishInfo.logicFishStatus.RemoveAt(j);
                        // Stepping j back keeps the element that RemoveAt shifted into slot j from
                        // being skipped.
                        j--;
                    }
                }
            }
        }

        public float GetSpeed(int iMainID, int iSubID)
        {
            List<LogicFishSpeStatusInfo> lisStatus = null;
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == iMainID && m_lisLogicFishs[i].iSubID == iSubID)
                {
                    lisStatus = m_lisLogicFishs[i].logicFishStatus; break;
                }
            }
            // An unknown fish yields a null list, and CompeteSpeed treats that as normal speed
            // 1.0.
            return CompeteSpeed(lisStatus);
        }

        /// <summary>
        /// Builds a sub ID to speed map for one main ID. Add cannot hit a duplicate key because
        /// AddFishSpeStatus keeps each pair unique.
        /// </summary>
        public Dictionary<int, float> GetSpeed(int iMainID)
        {
            Dictionary<int, float> dicSpeed = new Dictionary<int, float>();
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == iMainID)
                {
                    dicSpeed.Add(m_lisLogicFishs[i].iSubID, CompeteSpeed(m_lisLogicFishs[i].logicFishStatus));
                }
            }
            return dicSpeed;
        }

        public bool GetPause(int iMainID, int iSubID)
        {
            // When the table's screen status is 1, no fish reports as paused, whatever stop
            // statuses it holds.
            if ((GDUtil.tableItem as BY_GameTableItem).m_screenStatus == 1)
            {
                return false;
            }

            List<LogicFishSpeStatusInfo> lisStatus = null;
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == iMainID && m_lisLogicFishs[i].iSubID == iSubID)
                {
                    lisStatus = m_lisLogicFishs[i].logicFishStatus; break;
                }
            }
            return CompetePause(lisStatus);
        }

        public Dictionary<int, bool> GetPause(int iMainID)
        {
            Dictionary<int, bool> dicPause = new Dictionary<int, bool>();
            for (int i = 0; i < m_lisLogicFishs.Count; i++)
            {
                if (m_lisLogicFishs[i].iMainID == iMainID)
                {
                    dicPause.Add(m_lisLogicFishs[i].iSubID, CompetePause(m_lisLogicFishs[i].logicFishStatus));
                }
            }
            return dicPause;
        }



        //内部方法
        LogicFishSpeStatusInfo ResolveLogicStatus(FishStatusAppearNoticeDef fishStatus)
        {
            LogicFishSpeStatusInfo speStatus = new LogicFishSpeStatusInfo();
            speStatus.iMainID = (int)fishStatus.iMainID;
            speStatus.iSubID = fishStatus.cSubID;
            // The top bit of cContinuedTime selects the scale, and the low 7 bits (0 to 127) give
            // the count. For example, 0x05 gives 5*20 = 100 Update calls, while 0x85 gives 5*1200
            // = 6000.
            int selectContinueTimes = (fishStatus.cContinuedTime >> 7);
            if (selectContinueTimes == 0)
            {
                speStatus.iContinueTime = (fishStatus.cContinuedTime & 127) * 20;
            }
            else
            {
                speStatus.iContinueTime = (fishStatus.cContinuedTime & 127) * 1200;
            }

            // iExtraData packs the status type in bits 25 and up, the stop flag in bit 24, the
            // slow count in bits 21 to 23, the fast count in bits 18 to 20 and the bullet-immunity
            // flag in bit 17.
            speStatus.speStatus = (BY_GameGlobalParam.FishSpeStatus)(int)((fishStatus.iExtraData >> 25));
            if (((fishStatus.iExtraData >> 24) & 1) == 1)
            {
                speStatus.bStop = true;
            }
            else
            {
                speStatus.bStop = false;
            }
            // Each count is masked to 3 bits, so iSlowTimes and iFastTimes each fall in 0 to 7.
            speStatus.iSlowTimes = (int)((fishStatus.iExtraData >> 21) & 7);
            speStatus.iFastTimes = (int)((fishStatus.iExtraData >> 18) & 7);
            if (((fishStatus.iExtraData >> 17) & 1) == 1)
            {
                speStatus.bImmuneBullet = true;
            }
            else
            {
                speStatus.bImmuneBullet = false;
            }

            return speStatus;
        }

        /// <summary>
        /// Sums fast and slow counts across all of a fish's statuses and nets them. A positive net
        /// n speeds the fish up by 1+n, a negative net slows it to 1/(|n|+1), and zero or an empty
        /// list gives 1.0.
        /// </summary>
        float CompeteSpeed(List<LogicFishSpeStatusInfo> logicFishSpeStatus)
        {
            if (logicFishSpeStatus == null)
            {
                return 1.0f;
            }
            int fastTimes = 0;
            int slowTimes = 0;
            for (int i = 0; i < logicFishSpeStatus.Count; i++)
            {
                fastTimes += logicFishSpeStatus[i].iFastTimes;
                slowTimes += logicFishSpeStatus[i].iSlowTimes;
            }
            int competeI = fastTimes - slowTimes;
            if (competeI > 0)
            {
                return 1 + competeI;
            }
            else if (competeI < 0)
            {
                // Example: fast 1 and slow 3 give competeI = -2, so 1/(2+1) ≈ 0.333. Fast 3 and
                // slow 1 would instead give 1+2 = 3.
                return 1.0f / (0 - competeI + 1);
            }
            else
            {
                return 1.0f;
            }
        }

        /// <summary>
        /// A fish counts as paused if any one of its statuses has bStop set. A null or empty list
        /// means not paused.
        /// </summary>
        bool CompetePause(List<LogicFishSpeStatusInfo> logicFishSpeStatus)
        {
            if (logicFishSpeStatus == null)
            {
                return false;
            }
            for (int i = 0; i < logicFishSpeStatus.Count; i++)
            {
                if (logicFishSpeStatus[i].bStop == true)
                {
                    return true;
                }
            }
            return false;
        }

        //变量
        List<LogicFishInfo> m_lisLogicFishs = new List<LogicFishInfo>();

        //常量
        public const string ADD_FISH_SPE_STATUS = "addFishSpeStatus";
        /// <summary>
        /// These are the inside message types that listeners receive, each with an object[] of main
        /// ID, sub ID and FishSpeStatus.
        /// </summary>
        public const string REMOVE_FISH_SPE_STATUS = "removeFishSpeStatus";
    }

    //一条逻辑鱼的信息
    public class LogicFishInfo
    {
        /// <summary>
        /// The pair iMainID and iSubID identifies one fish, and the status list may be empty after
        /// statuses expire.
        /// </summary>
        public int iMainID;
        public int iSubID;
        public List<LogicFishSpeStatusInfo> logicFishStatus = new List<LogicFishSpeStatusInfo>();
    }

    public class LogicFishSpeStatusInfo
    {
        public BY_GameGlobalParam.FishSpeStatus speStatus;
        public int iMainID;
        public int iSubID;
        /// <summary>
        /// Remaining lifetime in Update calls, decoded by ResolveLogicStatus and decremented by
        /// Update until it reaches zero or below.
        /// </summary>
        public int iContinueTime;
        public bool bStop;
        /// <summary>
        /// Fast and slow counts are 0 to 7 each and are netted across all of a fish's statuses by
        /// CompeteSpeed.
        /// </summary>
        public int iFastTimes;
        public int iSlowTimes;
        public bool bImmuneBullet;
    }
}
