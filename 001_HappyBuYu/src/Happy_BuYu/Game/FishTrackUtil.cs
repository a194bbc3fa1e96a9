/*
 * Holds fish movement tracks in static maps keyed by track id and fills them from a packaged asset
 * or from two text formats. LoadAllTrackData loads the asset once and fills the big, small and
 * grampus maps, with a non-empty big map as the loaded flag. ClearAllTrackData empties every map
 * so the next load runs again. GetTrackInfoByID searches the size-specific map first and then the
 * special and grampus maps. The two parsers read an XOR-masked bracketed file and a directory of
 * per-track .dat files, scale point coordinates by CHANGE_SCALE and add the finished tracks to a
 * caller-supplied dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Util;
namespace Happy_BuYu.Game
{
    public class FishTrackUtil
    {
        public const string TRACK_DATA_PATH = "Game/speUse/track";

        private static Dictionary<int, VectorTrackInfo> m_mapVcBigTrackPoint = new Dictionary<int, VectorTrackInfo>();
        private static Dictionary<int, VectorTrackInfo> m_mapVcSmallTrackPoint = new Dictionary<int, VectorTrackInfo>();
        private static Dictionary<int, VectorTrackInfo> m_mapVcSpeTrackPoint = new Dictionary<int, VectorTrackInfo>();
        private static Dictionary<int, VectorTrackInfo> m_mapVcGrampusTrackPoint = new Dictionary<int, VectorTrackInfo>();
        public static void SetFishTrackData(ref FishTrackData trackData)
        {
            trackData.Decompression(ref m_mapVcBigTrackPoint,
                                    ref m_mapVcSmallTrackPoint,
                                    ref m_mapVcGrampusTrackPoint);
        }
        
        /// <summary>
        /// Multiplies raw x and y values into scene units; for example, a raw 800 becomes about
        /// 10.0.
        /// </summary>
        public const float CHANGE_SCALE = 0.012499999f;
        /// <summary>
        /// Logs the track count, point count and a running sum of point values for the big, small
        /// and grampus maps, so two loads can be compared.
        /// </summary>
        public static void DataCheck()
        {
            long iSum1 = 0, iSum2 = 0;
            foreach (KeyValuePair<int, VectorTrackInfo> each in m_mapVcBigTrackPoint)
            {
                iSum1 += each.Value.vTrackPoint.Count;
                foreach (var point in each.Value.vTrackPoint)
                {
                    iSum2 += (long)point.iX;
                    iSum2 += (long)point.iY;
                    iSum2 += (long)point.dAngleValue;

                }
            }
            Debug.Log("Data Check1 size:" + m_mapVcBigTrackPoint.Count + " sum1:" + iSum1 + " sum2:" + iSum2);

            iSum1 = 0;
            iSum2 = 0;
            foreach (KeyValuePair<int, VectorTrackInfo> each in m_mapVcSmallTrackPoint)
            {
                iSum1 += each.Value.vTrackPoint.Count;
                foreach (var point in each.Value.vTrackPoint)
                {
                    iSum2 += (long)point.iX;
                    iSum2 += (long)point.iY;
                    iSum2 += (long)point.dAngleValue;

                }
            }
            Debug.Log("Data Check2 size:" + m_mapVcSmallTrackPoint.Count + " sum1:" + iSum1 + " sum2:" + iSum2);

            iSum1 = 0;
            iSum2 = 0;
            foreach (KeyValuePair<int, VectorTrackInfo> each in m_mapVcGrampusTrackPoint)
            {
                iSum1 += each.Value.vTrackPoint.Count;
                foreach (var point in each.Value.vTrackPoint)
                {
                    iSum2 += (long)point.iX;
                    iSum2 += (long)point.iY;
                    iSum2 += (long)point.dAngleValue;

                }
            }
            Debug.Log("Data Check3 size:" + m_mapVcGrampusTrackPoint.Count + " sum1:" + iSum1 + " sum2:" + iSum2);
        }
        public static void LoadAllTrackData()
        {
            // A non-empty big map counts as loaded, so the asset is read only once until
            // ClearAllTrackData runs.
            if (m_mapVcBigTrackPoint.Count > 0)
                return;

            Object obj = AssetUtil.GetAsset((int)LoadAssetBundleID.load_asset_game, TRACK_DATA_PATH);
            FishTrackData trackData = obj as FishTrackData;
            SetFishTrackData(ref trackData);
        }
        public static void ClearAllTrackData()
        {
            m_mapVcSpeTrackPoint.Clear();
            m_mapVcBigTrackPoint.Clear();
            m_mapVcSmallTrackPoint.Clear();
            m_mapVcGrampusTrackPoint.Clear();
        }
        public static bool IsAlreadyLoaded()
        {
            if (m_mapVcBigTrackPoint.Count > 0)
                return true;
            return false;
        }
        /// <summary>
        /// Returns the map the id was found in and fills vecInfo; on TRACK_UNKNOW, vecInfo is left
        /// as the caller passed it.
        /// </summary>
        public static BY_FishTrack.TrackType GetTrackInfoByID(int iTrackID, bool bBigFish, ref VectorTrackInfo vecInfo)
        {
            if (bBigFish == true)
            {
                if (m_mapVcBigTrackPoint.ContainsKey(iTrackID) == true)
                {
                    vecInfo = m_mapVcBigTrackPoint[iTrackID];
                    return BY_FishTrack.TrackType.TRACK_BIG;
                }
            }
            else
            {
                if (m_mapVcSmallTrackPoint.ContainsKey(iTrackID) == true)
                {
                    vecInfo = m_mapVcSmallTrackPoint[iTrackID];
                    return BY_FishTrack.TrackType.TRACK_SMALL;
                }
            }
            // The special and grampus maps are searched whatever the value of bBigFish.
            if (m_mapVcSpeTrackPoint.ContainsKey(iTrackID) == true)
            {
                vecInfo = m_mapVcSpeTrackPoint[iTrackID];
                return BY_FishTrack.TrackType.TRACK_SPECIAL;
            }
            if (m_mapVcGrampusTrackPoint.ContainsKey(iTrackID) == true)
            {
                vecInfo = m_mapVcGrampusTrackPoint[iTrackID];
                return BY_FishTrack.TrackType.TRACK_GRAMPUS;
            }
            return BY_FishTrack.TrackType.TRACK_UNKNOW;

        }
        public static void ParseFishTrackFile(string theSrcPath, Dictionary<int, VectorTrackInfo> dicData)
        {
            byte[] theData = Happy_BuYu.GlobalVO.BY_GlobalMethod.GetFileContentNoResource(theSrcPath);
            // A null read logs an error and adds no tracks.
            if (theData == null)
            {
                Debug.LogError("读取轨迹失败，请退出");
                return;
            }
            if (theData.Length > 0)
            {
                long theFileLen = theData.Length;
                byte[] theSrcData = theData;
                //解密
                int theXorIndex = 0;
                for (int i = 0; i < theSrcData.Length; i++)
                {
                    // The data is unmasked in place with a table index that runs modulo 256 and
                    // restarts at 0 after each unmasked byte equal to 64.
                    theSrcData[i] = (byte)(theSrcData[i] ^ BY_AesOperation.gXorTable[theXorIndex % 256]);
                    if (theSrcData[i] == 64)
                        theXorIndex = 0;
                    else
                        theXorIndex++;
                }

                //decrypted data

                int iCurTrackID = 0;
                VectorTrackInfo vecCurInfo = new VectorTrackInfo();
                // Fixed buffers: a track id must fit in 16 bytes and a point's text in 30 bytes
                // between the delimiters.
                byte[] trackByte = new byte[16];
                string strTrackID = null;

                //track byte[]
                byte[] trackPoint = new byte[30];
                string strTrack = null;
                //first track
                bool isFirstTrack = true;
                for (int i = 0; i < theFileLen; i++)
                {
                    if (theSrcData[i] == '[')
                    {
                        // Only a '[' at the very first byte counts as the first header; any later
                        // header first stores the track before it.
                        if (i > 0) isFirstTrack = false;
                        if (isFirstTrack == false)
                        {
                            // A previous track with no positive id or no points stops the parse,
                            // keeping only the tracks already added.
                            if (iCurTrackID <= 0 || vecCurInfo.vTrackPoint.Count < 1)
                            {
                                theSrcData = null;
                                return;
                            }
                        }
                        //Store the track
                        if (isFirstTrack == false)
                        {
                            // Dictionary.Add throws on a duplicate track id.
                            dicData.Add(iCurTrackID, vecCurInfo);
                            vecCurInfo = new VectorTrackInfo();
                        }
                        iCurTrackID = 0;
                        int j;
                        for (j = i + 1; j < theFileLen; j++)
                        {
                            if (theSrcData[j] == ']')
                            {
                                System.Array.Clear(trackByte, 0, 16);
                                System.Array.Copy(theSrcData, i + 1, trackByte, 0, j - i - 1);
                                strTrackID = System.Text.Encoding.Default.GetString(trackByte);
                                iCurTrackID = int.Parse(strTrackID);
                                break;
                            }
                        }
                        // Parsing resumes after the ']', because the loop's i++ steps past it.
                        i = j;
                    }
                    else if (theSrcData[i] == '(')
                    {
                        bool bCover = false;
                        int j;
                        for (j = i + 1; j < theFileLen; j++)
                        {
                            if (theSrcData[j] == ')')
                            {
                                System.Array.Clear(trackPoint, 0, 30);
                                System.Array.Copy(theSrcData, i + 1, trackPoint, 0, j - i - 1);
                                strTrack = System.Text.Encoding.Default.GetString(trackPoint);
                                TrackPointDef curDef = new TrackPointDef();
                                string[] arrInfo = strTrack.Split(',');
                                int iIndex = 0;
                                if (arrInfo[iIndex] != null)
                                {
                                    // A point is "x,y,angle"; for example, "(800,400,90)" gives x
                                    // ≈ 10.0, y ≈ 5.0 and angle 90, where only x and y are scaled.
                                    curDef.iX = float.Parse(arrInfo[iIndex]) * CHANGE_SCALE;
                                    iIndex++;
                                }
                                if (arrInfo[iIndex] != null)
                                {
                                    curDef.iY = float.Parse(arrInfo[iIndex]) * CHANGE_SCALE;
                                    iIndex++;
                                }
                                if (arrInfo[iIndex] != null)
                                {
                                    curDef.dAngleValue = float.Parse(arrInfo[iIndex]);
                                    iIndex++;
                                }
                                System.SByte sbCheck = System.Convert.ToSByte(theSrcData[j + 1]);
                                // An '@' right after ')' is skipped along with the point.
                                if (sbCheck == '@')
                                {
                                    bCover = true;
                                }
                                vecCurInfo.vTrackPoint.Add(curDef);
                                break;
                            }
                        }
                        i = j;
                        if (bCover == true) i++;
                    }
                }
                // The last track has no following header, so it is stored here if it has a
                // positive id and at least one point.
                if (iCurTrackID > 0 && vecCurInfo.vTrackPoint.Count > 0)
                {
                    dicData.Add(iCurTrackID, vecCurInfo);
                    vecCurInfo = new VectorTrackInfo();
                }
                theSrcData = null;

            }
        }
        public static void ParseFishTrackFile_dat(string theSrcPath, Dictionary<int, VectorTrackInfo> dicData)
        {
            // Each .dat file in the directory holds one track whose id is the file name, for
            // example "37.dat" gives track 37.
            string[] theFiles = System.IO.Directory.GetFiles(theSrcPath);
            if (theFiles.Length == 0)
            {
                Debug.LogError("鱼出场轨迹数据为空1!");
                return;
            }
            for (int j = 0; j < theFiles.Length; j++)
            {
                // Files whose names do not end in ".dat" are skipped.
                string theExtentName = theFiles[j].Substring(theFiles[j].Length - 4, 4);
                if (theExtentName != ".dat")
                {
                    continue;
                }

                byte[] theData = Happy_BuYu.GlobalVO.BY_GlobalMethod.GetFileContentNoResource(theFiles[j]);
                // An empty .dat file ends the whole scan, so files after it are not read.
                if (theData.Length == 0)
                {
                    Debug.LogError("鱼出场轨迹数据为空2!");
                    return;
                }

                int iCurTrackID = -1;
                // Splits on both '/' and '\', so the segment holding ".dat" is the file name.
                string[] splitArr = theFiles[j].Split('/', '\\');
                for (int i = 0; i < splitArr.Length; i++)
                {
                    if (splitArr[i].Contains(".dat"))
                    {
                        splitArr[i] = splitArr[i].Replace(".dat", string.Empty);
                        iCurTrackID = int.Parse(splitArr[i]);
                        break;
                    }
                }
                // A path with no segment containing ".dat" ends the scan with an error.
                if (iCurTrackID == -1)
                {
                    Debug.LogError("没有解析到轨迹ID");
                    return;
                }
                VectorTrackInfo vecCurInfo = new VectorTrackInfo();
                vecCurInfo.iTrackID = iCurTrackID;
                string strAll = System.Text.Encoding.Default.GetString(theData);
                using (System.IO.StringReader reader = new System.IO.StringReader(strAll))
                {
                    string strLine = null;
                    while ((strLine = reader.ReadLine()) != null)
                    {
                        // Only lines containing both parentheses are read as points, and lines
                        // with fewer than three comma fields are skipped.
                        if (strLine.Contains("(") && strLine.Contains(")"))
                        {
                            strLine = strLine.Replace("(", string.Empty);
                            strLine = strLine.Replace(")", string.Empty);
                            string[] splitLen = strLine.Split(',');
                            if (splitLen.Length < 3)
                            {
                                continue;
                            }
                            TrackPointDef curDef = new TrackPointDef();
                            // Coordinates are shifted before scaling; for example, "(905,465,30)"
                            // gives x ≈ 1.0, y = 0 and angle 30.
                            curDef.iX = (float.Parse(splitLen[0]) - 825f) * CHANGE_SCALE;
                            curDef.iY = (float.Parse(splitLen[1]) - 465f) * CHANGE_SCALE;
                            curDef.dAngleValue = float.Parse(splitLen[2]);
                            vecCurInfo.vTrackPoint.Add(curDef);
                        }
                    }
                }

                // Tracks with no points are dropped, and Dictionary.Add throws if the id is
                // already present.
                if (vecCurInfo.iTrackID > 0 && vecCurInfo.vTrackPoint.Count > 0)
                {
                    dicData.Add(vecCurInfo.iTrackID, vecCurInfo);
                    vecCurInfo = new VectorTrackInfo();
                }
            }
        }
    }
    /// <summary>
    /// One track: its id and its ordered points. The .dat parser sets iTrackID, while the
    /// bracketed-file parser keys the dictionary by id without setting this field.
    /// </summary>
    public class VectorTrackInfo
    {
        public int iTrackID;
        public List<TrackPointDef> vTrackPoint = new List<TrackPointDef>();
    }
}
