/*
 * Holds random swatch data in a static map: per swatch ID, a list of fish entries, each with a
 * type, act frame, track or script ID and existence value. LoadAllRandSwatchData fetches a
 * FishRandSwatchData asset for the current server room type and lets it fill the map. Two parsers
 * fill a caller's dictionary instead: one reads an XORed bracketed text file, the other a folder
 * of plain .dat files. BY_FishRandSwatch walks one swatch in frame order, handing out the entries
 * whose act frame equals its frame counter whenever the caller asks for fish.
 */
namespace Happy_BuYu.Game
{
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;
    public class BY_FishRandSwatch
    {
        private int m_iNowFrmameIndex;
        private int m_iNowSwatchID;
        /// <summary>
        /// Index of the first entry not yet passed; entries before it are never checked again, so a
        /// swatch list must be sorted by act frame.
        /// </summary>
        private int m_ivcIndexInSwatch;

        public BY_FishRandSwatch()
        {
        }

        /// <summary>
        /// Rewinds to the start of the swatch with the given frame as the counter.
        /// </summary>
        public void Reset(int iSwatchID, int iNowActFrame)
        {
            m_iNowFrmameIndex = iNowActFrame;
            m_iNowSwatchID = iSwatchID;
            m_ivcIndexInSwatch = 0;
        }

        /// <summary>
        /// The counter advances even when bNeedCraeteFish is false, but the index does not; the
        /// next call then moves past entries with older frames without adding them. For example,
        /// with entries at frames 5, 6, 6 and 8, index 0 and counter 5, one call sets the counter
        /// to 6. It passes over the 5, adds both 6s, and stops at the 8 with the index at 3.
        /// </summary>
        public void update(bool bNeedCraeteFish, List<FishInSwatchDef> vcNeedCreateFish)
        {
            m_iNowFrmameIndex++;

            if (!bNeedCraeteFish)
            {
                return;
            }

            List<FishInSwatchDef> vcFishRandSwatch = FishRandSwatchUtil.GetRandSwatch(m_iNowSwatchID);
            if (vcFishRandSwatch == null)
            {
                return;
            }

            for (int i = m_ivcIndexInSwatch; i < vcFishRandSwatch.Count; i++)
            {
                if (vcFishRandSwatch[i].iActFrame == (int)m_iNowFrmameIndex)
                {
                    vcNeedCreateFish.Add(vcFishRandSwatch[i]);
                }

                if (vcFishRandSwatch[i].iActFrame > (int)m_iNowFrmameIndex)
                {
                    break;
                }
                else
                {
                    m_ivcIndexInSwatch++;
                }
            }
        }
    }

    public class FishRandSwatchUtil
    {
        /// <summary>
        /// Shared static map; GetRandSwatch hands out the stored lists themselves.
        /// </summary>
        private static Dictionary<int, List<FishInSwatchDef>> m_mapVCFishInSwatch = new Dictionary<int, List<FishInSwatchDef>>();

        /// <summary>
        /// The data object's Decompression method receives the static map by reference and fills
        /// it.
        /// </summary>
        public static void SetRandSwatchData(ref FishRandSwatchData randSwatchData)
        {
            randSwatchData.Decompression(ref m_mapVCFishInSwatch);
        }

        /// <summary>
        /// Logs the map size and totals over every entry: sum adds all five fields, aa the fish
        /// types, bb the track or script IDs and cc the existence values, so two loads of the same
        /// data log the same numbers.
        /// </summary>
        public static void CheckData()
        {
            long sum = 0;
            long aa = 0, bb = 0, cc = 0;
            foreach (KeyValuePair<int, List<FishInSwatchDef>> pair in m_mapVCFishInSwatch)
            {
                foreach (FishInSwatchDef item in pair.Value)
                {
                    sum += item.iActFrame;
                    sum += item.iExistFramesOrTrack;
                    sum += item.iFishType;
                    sum += item.iMainID;
                    sum += item.iTrackOrScriptID;
                    aa += item.iFishType;
                    bb += item.iTrackOrScriptID;
                    cc += item.iExistFramesOrTrack;
                }
            }
            Debug.Log("Check Data5 size:" + m_mapVCFishInSwatch.Count + " sum:" + sum + " aa:" + aa + " bb:" + bb + " cc:" + cc);
        }
        
        /// <summary>
        /// The asset name ends in the server room type; the 'as' cast yields null when the asset is
        /// not a FishRandSwatchData.
        /// </summary>
        public static void LoadAllRandSwatchData() 
        {
            if (m_mapVCFishInSwatch.Count > 0) 
            {
                m_mapVCFishInSwatch.Clear();
            }

            UnityEngine.Object fishRandSwatchData = PokerCommon.Util.AssetUtil.GetAsset(0, "Game/speUse/rand_swatch_" + (int)Happy_BuYu.GlobalVO.BY_GlobalData.m_serverRoomType);
            FishRandSwatchData data = fishRandSwatchData as FishRandSwatchData;
            SetRandSwatchData(ref data);
        }

        public static void ClearAllRandSwatchData()
        {
            m_mapVCFishInSwatch.Clear();
        }

        /**
         * 获取随机样本
         */
        public static List<FishInSwatchDef> GetRandSwatch(int randSwitchId)
        {
            if (m_mapVCFishInSwatch.ContainsKey(randSwitchId))
            {
                return m_mapVCFishInSwatch[randSwitchId];
            }
            return null;
        }

        /// <summary>
        /// Returns the stored entry with the given main ID, or null. Main IDs restart at 1 in each
        /// swatch, so the swatch ID is needed for a unique match.
        /// </summary>
        public static FishInSwatchDef JudgeIfHaveFish(int iSwatchID, int iFishMainID)
        {
            List<FishInSwatchDef> fishInSwatchList = null;
            if (m_mapVCFishInSwatch.TryGetValue(iSwatchID, out fishInSwatchList))
            {
                if (fishInSwatchList != null) 
                {
                    for (int i = 0; i < fishInSwatchList.Count; i++)
                    {
                        if (fishInSwatchList[i].iMainID == iFishMainID)
                        {
                            return fishInSwatchList[i];
                        }
                    }                
                }
            }
            return null;
        }

        /// <summary>
        /// Decoding is interleaved with scanning here: a byte is XORed only when the scan reaches
        /// it, and iDecodeCur advances once per byte. After a ')' followed by '@', iDecodeCur
        /// restarts at 0. Each byte must be visited exactly once in order for the XOR indexes to
        /// line up.
        /// </summary>
        public static void ParseFishRandSwatchFile(string srcDir, Dictionary<int, List<FishInSwatchDef>> dicData)
        {
            Debug.Log("ParseFishRandSwatchFile srcDir:" + srcDir);
            byte[] content = Happy_BuYu.GlobalVO.BY_GlobalMethod.GetFileContentNoResource(srcDir);
            if (content == null)
            {
                Debug.LogError("读取自由鱼失败，请退出");
                return;
            }

            if (content.Length != 0)
            {
                long totalSize = content.Length;
                byte[] pContentBegin = content;

                int swatchID = 0;

                List<FishInSwatchDef> vcRandSwatch = new List<FishInSwatchDef>();
                FishInSwatchDef srcRandSwatch = new FishInSwatchDef();

                byte[] tmpById = new byte[8];
                string tmpStr = null;
                byte[] tmpBuf = new byte[30];
                string[] vcString;

                bool ifFirstFind = true;
                int rand_Begin = 0;
                // Main IDs within a swatch count from 1 and restart at each '['.
                int nIndex = 1;
                int iDecodeCur = 0;
                for (int i = 0; i < totalSize; i++)
                {
                    pContentBegin[i] ^= BY_AesOperation.gXorTable[iDecodeCur++ % 256];

                    // At each '[' after the first, the swatch built so far is stored under its ID.
                    // An ID of 0 or below, or an empty list, stops parsing and keeps only the
                    // swatches already stored; a repeated ID makes Dictionary.Add throw.
                    if (pContentBegin[i] == '[')
                    {
                        nIndex = 1;
                        if (i > 0)
                        {
                            ifFirstFind = false;
                        }

                        if (!ifFirstFind)
                        {
                            if (swatchID <= 0 || vcRandSwatch.Count == 0)
                            {
                                return;
                            }
                        }

                        if (!ifFirstFind)
                        {
                            dicData.Add(swatchID, vcRandSwatch);
                            Debug.Log("add iSwatchID:" + swatchID);
                            vcRandSwatch = new List<FishInSwatchDef>();
                        }

                        swatchID = 0;

                        int j = i;
                        for (j = i + 1; j < totalSize; j++)
                        {
                            pContentBegin[j] ^= BY_AesOperation.gXorTable[iDecodeCur++ % 256];

                            if (pContentBegin[j] == ']')
                            {
                                // The ID text is copied into the zeroed 8-byte buffer and parsed
                                // as an integer.
                                System.Array.Clear(tmpById, 0, tmpById.Length);
                                System.Array.Copy(pContentBegin, i + 1, tmpById, 0, (j - i - 1));
                                tmpStr = System.Text.Encoding.Default.GetString(tmpById);
                                swatchID = int.Parse(tmpStr);
                                break;
                            }
                        }

                        i = j;
                    }
                    else if (pContentBegin[i] == '(')
                    {
                        bool ifLast = false;
                        int j = i;
                        // '(type,frame,trackOrScript,exist)' holds four integers; for example,
                        // '(3,40,7,0)' gives type 3, act frame 40, track or script 7 and existence
                        // value 0.
                        for (j = i + 1; j < totalSize; j++)
                        {
                            pContentBegin[j] ^= BY_AesOperation.gXorTable[iDecodeCur++ % 256];

                            if (pContentBegin[j] == ')')
                            {
                                System.Array.Clear(tmpBuf, 0, tmpBuf.Length);
                                System.Array.Copy(pContentBegin, i + 1, tmpBuf, 0, (j - i - 1));
                                srcRandSwatch = new FishInSwatchDef();

                                int nFishType = 0;
                                int iActFrame = 0;
                                int iTrackOrScriptID = 0;
                                int iExistFramesOrTrack = 0;
                                int index = 0;

                                string testString = System.Text.Encoding.Default.GetString(tmpBuf);

                                vcString = testString.Split(',');

                                if (vcString[index] != null)
                                {
                                    nFishType = int.Parse(vcString[index]);
                                    index++;
                                }

                                if (vcString[index] != null)
                                {
                                    iActFrame = int.Parse(vcString[index]);
                                    index++;
                                }

                                if (vcString[index] != null)
                                {
                                    iTrackOrScriptID = int.Parse(vcString[index]);
                                    index++;
                                }

                                if (vcString[index] != null)
                                {
                                    iExistFramesOrTrack = int.Parse(vcString[index]);
                                    index++;
                                }

                                // An entry is kept only if its type is 100 or its track or script
                                // ID is non-zero; dropped entries use up no main ID.
                                if (nFishType == 100 || iTrackOrScriptID != 0)
                                {
                                    rand_Begin = nIndex++;

                                    // Values outside 0..65535 are logged but still stored; the
                                    // ushort cast keeps the low 16 bits, so 70000 would become
                                    // 4464.
                                    if (rand_Begin < 0 || rand_Begin > ushort.MaxValue ||
                                        nFishType < 0 || nFishType > ushort.MaxValue ||
                                        iActFrame < 0 || iActFrame > ushort.MaxValue ||
                                        iTrackOrScriptID < 0 || iTrackOrScriptID > ushort.MaxValue ||
                                        iExistFramesOrTrack < 0 || iExistFramesOrTrack > ushort.MaxValue)
                                    {
                                        Debug.LogError(string.Format("RandSwatch Load Error Info iMainID[{0}],iFishType[{1}],iActFrame[{2}],iTrackOrScriptID[{3}],iExistFramesOrTrack[{4}]", rand_Begin, nFishType, iActFrame, iTrackOrScriptID, iExistFramesOrTrack));
                                    }

                                    srcRandSwatch.iMainID = (ushort)rand_Begin;
                                    srcRandSwatch.iFishType = (ushort)nFishType;
                                    srcRandSwatch.iActFrame = (ushort)iActFrame;
                                    srcRandSwatch.iTrackOrScriptID = (ushort)iTrackOrScriptID;
                                    srcRandSwatch.iExistFramesOrTrack = (ushort)iExistFramesOrTrack;
                                    vcRandSwatch.Add(srcRandSwatch);
                                }

                                // The next byte is checked by XORing a copy with the next table
                                // index, leaving the buffer unchanged. If it is '@', i then skips
                                // that byte and the table index restarts at 0.
                                char cEndByte = (char)(pContentBegin[j + 1] ^ BY_AesOperation.gXorTable[iDecodeCur % 256]);
                                if (cEndByte == '@')
                                {
                                    ifLast = true;
                                }
                                break;
                            }
                        }
                        i = j;
                        if (ifLast)
                        {
                            iDecodeCur = 0;
                            i++;
                        }
                    }
                }

                // The last swatch has no following '[' to store it, so it is stored here if it has
                // entries.
                if (vcRandSwatch.Count > 0)
                {
                    dicData.Add(swatchID, vcRandSwatch);
                    Debug.Log("add iSwatchID:" + swatchID);
                    vcRandSwatch = new List<FishInSwatchDef>();
                }
                pContentBegin = null;
            }
        }

        /// <summary>
        /// Reads each '.dat' file in srcDir as one swatch, in plain text with no XOR step. Each
        /// line containing both '(' and ')' becomes an entry once the parentheses are removed and
        /// it splits into at least four comma-separated values. Unlike the other parser, every such
        /// entry is kept whatever its type or ID.
        /// </summary>
        public static void ParseFishRandSwatchFile_dat(string srcDir, Dictionary<int, List<FishInSwatchDef>> dicData)
        {
            string[] paths = Directory.GetFiles(srcDir);
            if (paths.Length == 0)
            {
                Debug.LogError("随机样本数据为空1!");
                return;
            }
            for (int i = 0; i < paths.Length; i++)
            {
                // Only names ending in ".dat" are read; the ID is taken from the part after the
                // last '/' or '\'.
                string typeDat = paths[i].Substring(paths[i].Length - 4, 4);
                if (typeDat != ".dat")
                    continue;
                byte[] bytes = Happy_BuYu.GlobalVO.BY_GlobalMethod.GetFileContentNoResource(paths[i]);
                // An empty file stops the whole scan, and swatches already added stay in dicData.
                if (bytes.Length == 0)
                {
                    Debug.LogError("随机样本数据为空2!");
                    return;
                }
                int ID = -1;
                // For example, a path ending in '/rand/12.dat' gives swatch ID 12.
                string[] ss_id = paths[i].Split('/', '\\');
                for (int j = 0; j < ss_id.Length; j++)
                {
                    if (ss_id[j].Contains(".dat"))
                    {
                        ss_id[j] = ss_id[j].Replace(".dat", string.Empty);
                        ID = int.Parse(ss_id[j]);
                        break;
                    }
                }
                if (ID == -1)
                {
                    Debug.LogError("没有解析到随机样本ID");
                    return;
                }

                FishInSwatchInfo srcRandSwatch = new FishInSwatchInfo();
                srcRandSwatch.iSwatchID = ID;

                string content = System.Text.Encoding.Default.GetString(bytes);

                using (StringReader reader = new StringReader(content))
                {
                    string line = null;
                    ushort index = 1;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("(") && line.Contains(")"))
                        {
                            line = line.Replace("(", string.Empty);
                            line = line.Replace(")", string.Empty);
                            // For example, '(3,40,7,0)' becomes '3,40,7,0'; ushort.Parse throws on
                            // values outside 0..65535.
                            string[] ss = line.Split(',');
                            if (ss.Length < 4)
                                continue;
                            FishInSwatchDef t = new FishInSwatchDef();
                            t.iFishType = ushort.Parse(ss[0]);
                            t.iActFrame = ushort.Parse(ss[1]);
                            t.iTrackOrScriptID = ushort.Parse(ss[2]);
                            t.iExistFramesOrTrack = ushort.Parse(ss[3]);
                            // Main IDs count up from 1 in each file, in line order.
                            t.iMainID = index++;
                            srcRandSwatch.m_lisFishInSwatch.Add(t);
                        }
                    }
                }
                // A swatch is stored only with an ID above 0 and at least one entry; a repeated ID
                // makes Dictionary.Add throw.
                if (srcRandSwatch.iSwatchID > 0 && srcRandSwatch.m_lisFishInSwatch.Count > 0)
                {
                    dicData.Add(srcRandSwatch.iSwatchID, srcRandSwatch.m_lisFishInSwatch);
                    srcRandSwatch = new FishInSwatchInfo();
                }
            }
        }
    }

    /// <summary>
    /// One swatch entry with 16-bit fields; iMainID is its 1-based position among the entries kept
    /// for its swatch.
    /// </summary>
    public class FishInSwatchDef
    {
        public ushort iMainID;
        public ushort iFishType;
        public ushort iActFrame;
        public ushort iTrackOrScriptID;
        public ushort iExistFramesOrTrack;
    }

    /// <summary>
    /// Pairs a swatch ID with its entries while the .dat parser builds them.
    /// </summary>
    public class FishInSwatchInfo
    {
        public int iSwatchID;

        public List<FishInSwatchDef> m_lisFishInSwatch = new List<FishInSwatchDef>();
    }
}
