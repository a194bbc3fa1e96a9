/*
 * Holds lineup data for a room type in a static map from lineup ID to frame windows, each window
 * listing the scripts to start and at which frame offset. LoadAllFishLieupData clears the map and
 * parses the room's lineup file; the lookup methods then only read it. The file is read as bytes,
 * XORed in place against BY_AesOperation.gXorTable, and scanned as text. In it, '[id]' opens a
 * lineup, '{start-end}' opens a window, '(script,frame)' adds an entry to the current window, and
 * '@' ends a run of entries.
 */
namespace Happy_BuYu.Game
{
    using System.Collections.Generic;
    using System.Text;
    using UnityEngine;
    public class FishLineupUtil
    {
        /// <summary>
        /// Shared by every caller; GetLineUp hands out the stored lists themselves.
        /// </summary>
        private static Dictionary<int, List<LineupInfoDef>> m_mapVCFishInLineup = new Dictionary<int, List<LineupInfoDef>>();

        /// <summary>
        /// Lineup entries get main IDs counting up from this value plus 1, restarting in each
        /// lineup.
        /// </summary>
        private static int g_iMaxSwatchFishID = 100000;

        /// <summary>
        /// Each load replaces the map's contents rather than merging with them.
        /// </summary>
        public static void LoadAllFishLieupData(int iGameRoomType)
        {
            ClearAllFishLieupData();

            ParseFishLineUpFile(iGameRoomType);
        }

        public static void ClearAllFishLieupData()
        {
            m_mapVCFishInLineup.Clear();
        }



        /// <summary>
        /// Returns the stored list itself, or null for an unknown ID.
        /// </summary>
        public static List<LineupInfoDef> GetLineUp(int lineUpId)
        {
            if (m_mapVCFishInLineup.ContainsKey(lineUpId))
            {
                return m_mapVCFishInLineup[lineUpId];
            }
            return null;
        }

        /// <summary>
        /// Searches every window of the lineup and returns the stored entry, not a copy, with the
        /// given main ID, or null. Main IDs restart in each lineup, so the lineup ID is what makes
        /// the match unique.
        /// </summary>
        public static FishInLineupDef JudgeIfHaveFish(int iLineupID, int iFishMainID)
        {
            List<LineupInfoDef> lineup = null;
            if (m_mapVCFishInLineup.TryGetValue(iLineupID, out lineup))
            {
                if (lineup != null) 
                {
                    for (int i = 0; i < lineup.Count; i++)
                    {
                        for (int j = 0; j < lineup[i].vcFishLineup.Count; j++)
                        {
                            if (lineup[i].vcFishLineup[j].iMainID == iFishMainID)
                            {
                                return lineup[i].vcFishLineup[j];
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True when the range iStartFrame..iEndFrame overlaps any window: either the range start
        /// lies inside a window or a window starts inside the range. With window 100-200, the range
        /// 50-120 matches by the second test and 250-300 matches neither.
        /// </summary>
        public static bool JudgeIfInLineUpFrame(int iLineUpID, int iStartFrame, int iEndFrame)
        {
            List<LineupInfoDef> lineup = null;
            if (m_mapVCFishInLineup.TryGetValue(iLineUpID, out lineup))
            {
                if (lineup != null) 
                {
                    for (int i = 0; i < lineup.Count; i++)
                    {
                        if ((iStartFrame >= lineup[i].iStartFrame && iStartFrame <= lineup[i].iEndFrame)
                            || (lineup[i].iStartFrame >= iStartFrame && lineup[i].iStartFrame <= iEndFrame))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Appends each script ID used by any lineup that is not already in vcScriptId, including
        /// IDs the caller put there, so the list holds no repeats it did not start with.
        /// </summary>
        public static void GetLineUpUseAllScript(List<int> vcScriptId)
        {
            if (m_mapVCFishInLineup.Count > 0)
            {
                foreach (List<LineupInfoDef> vcLineup in m_mapVCFishInLineup.Values)
                {
                    for (int i = 0; i < vcLineup.Count; i++)
                    {
                        for (int j = 0; j < vcLineup[i].vcFishLineup.Count; j++)
                        {
                            if (!vcScriptId.Contains(vcLineup[i].vcFishLineup[j].iScriptID))
                            {
                                vcScriptId.Add(vcLineup[i].vcFishLineup[j].iScriptID);
                            }
                        }
                    }
                }
            }
        }

        private static void ParseFishLineUpFile(int iGameRoomType)
        {
            // The relative path is built from the room type and turned into a full path by
            // GetLoadFileFullPath.
            string filePath = string.Format("Game/speUse/300_{0}",iGameRoomType);
            byte[] content = Happy_BuYu.GlobalVO.BY_GlobalMethod.GetFileContentNoResource(Happy_BuYu.GlobalVO.BY_GlobalMethod.GetLoadFileFullPath(filePath));

            // A missing file is logged and leaves the map empty, as LoadAllFishLieupData has
            // already cleared it.
            if (content == null)
            {
                Debug.LogError("读取鱼阵失败，请退出");
                return;
            }

            if (content.Length > 0)
            {
                long totalSize = content.Length;
                byte[] pContentBegin = content;

                int iDecodeCur = 0;
                // First pass: every byte is XORed in place. The table index restarts at 0 after
                // each byte that comes out as 64 ('@') and otherwise advances, wrapping at 256.
                // The second pass then reads the resulting bytes.
                for (int i = 0; i < totalSize; i++)
                {
                    pContentBegin[i] ^= BY_AesOperation.gXorTable[iDecodeCur % 256];

                    if (pContentBegin[i] == 64)
                    {
                        iDecodeCur = 0;
                    }
                    else
                    {
                        iDecodeCur++;
                    }
                }

                int iNowLine = 0;
                List<LineupInfoDef> vcLineup = new List<LineupInfoDef>();
                LineupInfoDef pLineInfo = new LineupInfoDef();

                FishInLineupDef pScript = new FishInLineupDef();

                byte[] tmpBuf;

                string tmpStr = null;

                string[] vcString;

                bool ifFirstFind = true;
                // Main IDs for the entries of each lineup count up from here and restart at every
                // '['.
                int iRand_Begin = g_iMaxSwatchFishID + 1;
                for (int i = 0; i < totalSize; i++)
                {
                    // ifFirstFind turns false for any '[' past byte 0, so a file must begin with
                    // '['. At each later '[', the lineup built so far is stored under its ID. An
                    // ID of 0 or below, or a lineup without any kept window, stops parsing,
                    // keeping only lineups already stored; a repeated ID makes Dictionary.Add
                    // throw.
                    if (pContentBegin[i] == '[')
                    {
                        iRand_Begin = g_iMaxSwatchFishID + 1;
                        if (i > 0)
                        {
                            ifFirstFind = false;
                        }

                        if (!ifFirstFind)
                        {
                            if (iNowLine <= 0 || vcLineup.Count == 0)
                            {
                                pContentBegin = null;
                                return;
                            }
                        }

                        if (!ifFirstFind)
                        {
                            m_mapVCFishInLineup.Add(iNowLine, vcLineup);
                            vcLineup = new List<LineupInfoDef>();
                            pLineInfo = new LineupInfoDef();
                        }

                        iNowLine = 0;

                        int j = i;
                        // The text between the brackets is copied into a zeroed buffer and parsed
                        // as the lineup ID; if no ']' follows, j reaches the end and the scan
                        // stops.
                        for (j = i + 1; j < totalSize; j++)
                        {
                            if (pContentBegin[j] == ']')
                            {
                                tmpBuf = new byte[16];
                                System.Array.Copy(pContentBegin, i + 1, tmpBuf, 0, (j - i - 1));
                                tmpStr = System.Text.Encoding.Default.GetString(tmpBuf);

                                iNowLine = int.Parse(tmpStr);
                                tmpBuf = null;
                                break;
                            }
                        }
                        // Resuming at the closing bracket keeps its contents from being scanned
                        // again.
                        i = j;
                    }
                    else if (pContentBegin[i] == '{')
                    {
                        // '{start-end}' closes the current window and opens a new one with the
                        // parsed frames.
                        int j = i;
                        for (j = i + 1; j < totalSize; j++)
                        {
                            if (pContentBegin[j] == '}')
                            {
                                tmpBuf = new byte[256];
                                System.Array.Copy(pContentBegin, i + 1, tmpBuf, 0, (j - i - 1));
                                tmpStr = System.Text.Encoding.Default.GetString(tmpBuf);
                                // A window is kept only when its start is above 0 and its end is
                                // not before its start. This also drops the empty window that
                                // exists before each lineup's first '{', as its start is 0.
                                if (pLineInfo.iStartFrame > 0 && pLineInfo.iEndFrame >= pLineInfo.iStartFrame)
                                {
                                    vcLineup.Add(pLineInfo);
                                }
                                pLineInfo = new LineupInfoDef();
                                tmpBuf = null;

                                // For example, '100-200' splits into '100' and '200', giving a
                                // window from frame 100 to frame 200.
                                vcString = tmpStr.Split('-');

                                int index = 0;
                                if (vcString[index] != null)
                                {
                                    pLineInfo.iStartFrame = int.Parse(vcString[index]);
                                    index++;
                                }

                                if (vcString[index] != null)
                                {
                                    pLineInfo.iEndFrame = int.Parse(vcString[index]);
                                    index++;
                                }
                                break;
                            }
                        }
                        i = j;
                    }
                    else if (pContentBegin[i] == '(')
                    {
                        bool ifLast = false;
                        int j = i;
                        // '(script,frame)' adds an entry only while the current window is valid,
                        // and gives it the lineup's next main ID. For example, '(12,30)' starts
                        // script 12 at offset 30 of the window.
                        for (j = i + 1; j < totalSize; j++)
                        {
                            if (pContentBegin[j] == ')')
                            {
                                tmpBuf = new byte[256];
                                System.Array.Copy(pContentBegin, i + 1, tmpBuf, 0, (j - i - 1));
                                tmpStr = System.Text.Encoding.Default.GetString(tmpBuf);
                                tmpBuf = null;

                                pScript = new FishInLineupDef();

                                vcString = tmpStr.Split(',');

                                int index = 0;
                                if (vcString[index] != null)
                                {
                                    pScript.iScriptID = System.Convert.ToInt32(int.Parse(vcString[index]));
                                    index++;
                                }

                                if (vcString[index] != null)
                                {
                                    pScript.iActFrame = System.Convert.ToInt32(int.Parse(vcString[index]));
                                    index++;

                                    if (pLineInfo.iStartFrame > 0 && pLineInfo.iEndFrame >= pLineInfo.iStartFrame)
                                    {
                                        pScript.iMainID = iRand_Begin++;
                                        pLineInfo.vcFishLineup.Add(pScript);
                                    }

                                    // If the byte right after ')' is 64 ('@'), the window is
                                    // stored now and a fresh empty one replaces it, so a later '{'
                                    // does not store it twice; i then skips that byte. ')' must
                                    // not be the file's last byte, as j + 1 is read here.
                                    sbyte cEndByte = System.Convert.ToSByte(pContentBegin[j + 1]);
                                    if (cEndByte == 64)
                                    {
                                        ifLast = true;

                                        if (pLineInfo.iStartFrame > 0 && pLineInfo.iEndFrame >= pLineInfo.iStartFrame)
                                        {
                                            vcLineup.Add(pLineInfo);
                                            pLineInfo = new LineupInfoDef();
                                        }
                                    }
                                }
                                break;
                            }
                        }
                        i = j;
                        if (ifLast)
                        {
                            i++;
                        }
                    }
                }

                // The last lineup has no following '[' to store it, so it is stored here if it has
                // any window.
                if (vcLineup.Count > 0)
                {
                    m_mapVCFishInLineup.Add(iNowLine, vcLineup);
                    vcLineup = new List<LineupInfoDef>();
                    pLineInfo = new LineupInfoDef();
                }
                pContentBegin = null;
            }
        }
    }

    /// <summary>
    /// One script start inside a lineup window: the script, its frame offset from the window start,
    /// and the per-lineup main ID given during parsing.
    /// </summary>
    public class FishInLineupDef
    {
        public int iScriptID;
        public int iActFrame;
        public int iMainID;

        public FishInLineupDef()
        {
        }

        /// <summary>
        /// Field-by-field copy.
        /// </summary>
        public FishInLineupDef(FishInLineupDef pInCopyInfo)
        {
            iScriptID = pInCopyInfo.iScriptID;
            iActFrame = pInCopyInfo.iActFrame;
            iMainID = pInCopyInfo.iMainID;
        }
    }

    /// <summary>
    /// A frame window whose two ends are both inclusive in the range checks of this file and
    /// BY_FishLineup, together with the scripts that start inside it.
    /// </summary>
    public class LineupInfoDef
    {
        public int iStartFrame;
        public int iEndFrame;

        public List<FishInLineupDef> vcFishLineup =
            new List<FishInLineupDef>();
    }
}
