// Stand-in for the game server (not a rebuild of it): the client's own data that the server's
// rules read, loaded through the engine stand-in's Resources from UnityEngine.Application.dataPath
// (the Player's data folder) and parsed with the client's own classes: fish gold and rooms from
// GameConfig (BY_FishProfiles, BY_RoomProfiles), the fish tracks (FishTrackData), the fish scripts
// (FishScriptData), the toll gates (FishTollGateData, or the client's fixed stages of
// FishTollGateUtil when there is no file), and each room's random swatches (FishRandSwatchData) and
// lineups (its lineup file, read as FishLineupUtil reads it).
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using UnityEngine;

namespace Server.Game
{
    public static class ClientData
    {
        public const string GAME_CONFIG_PATH = "HappyBY/Common/Profiles/GameConfig";
        public const string TRACK_DATA_PATH = "HappyBY/" + FishTrackUtil.TRACK_DATA_PATH;
        public const string TOLL_GATE_DATA_PATH = "HappyBY/" + FishTollGateUtil.TOLL_GATE_DATA_PATH;
        public const string SCRIPT_DATA_PATH = "HappyBY/Game/speUse/script";
        // + the room type (FishRandSwatchUtil, FishLineupUtil)
        public const string RAND_SWATCH_DATA_PATH = "HappyBY/Game/speUse/rand_swatch_";
        public const string LINEUP_DATA_PATH = "HappyBY/Game/speUse/300_";

        private static readonly object s_objLock = new object();
        private static bool s_bLoaded = false;

        public static ConfGameData m_conf;
        // big-fish tracks (the client creates single fish on them): id -> number of points (frames)
        public static Dictionary<int, int> m_dicBigTrackLen = new Dictionary<int, int>();
        public static List<int> m_lisBigTrackIDs = new List<int>();
        public static Dictionary<int, TollGateInfoDef> m_dicTollGate = new Dictionary<int, TollGateInfoDef>();
        // room type -> its random swatches (id -> fish) and its lineups (id -> segments)
        public static Dictionary<int, Dictionary<int, List<FishInSwatchDef>>> m_dicRoomSwatches = new Dictionary<int, Dictionary<int, List<FishInSwatchDef>>>();
        public static Dictionary<int, Dictionary<int, List<LineupInfoDef>>> m_dicRoomLineups = new Dictionary<int, Dictionary<int, List<LineupInfoDef>>>();
        // the client's fish scripts (groups released by the script's frames): id -> frames
        public static Dictionary<int, List<ScriptFrameDef>> m_dicScripts = new Dictionary<int, List<ScriptFrameDef>>();
        public static List<int> m_lisScriptIDs = new List<int>();
        // props a dead fish may drop (GameConfig's props that go into the bag, and the cards, picked up
        // by a click)
        public static List<int> m_lisDropProps = new List<int>();
        // the client's cards (BY_PropContain flies them as BY_Card)
        public static readonly int[] CARD_PROPS = { 305, 306, 307, 308, 365, 368, 369 };

        public static void Load()
        {
            lock (s_objLock)
            {
                if (s_bLoaded)
                {
                    return;
                }
                s_bLoaded = true;
                Console.WriteLine("game: client data from " + Application.dataPath);

                m_conf = Resources.Load(GAME_CONFIG_PATH) as ConfGameData;
                if (m_conf != null)
                {
                    BY_FishProfiles.ParseConf(m_conf);
                    BY_RoomProfiles.ParseConfig(m_conf);
                    BY_GameLevelProfiles.ParseConfig(m_conf);
                    BY_PropManage.ParseConfig(m_conf);
                    foreach (PropDescription prop in m_conf.m_lisPropConfData)
                    {
                        bool bDrops = prop.iInPack == 1 || Array.IndexOf(CARD_PROPS, prop.iPropID) >= 0;
                        if (bDrops && !BY_PropManage.NoNeedPickProp(prop.iPropID) && !BY_PropManage.ServerAutoPickProp(prop.iPropID))
                        {
                            m_lisDropProps.Add(prop.iPropID);
                        }
                    }
                    Console.WriteLine("game: " + m_conf.m_lisFishConfData.Count + " fish types, " + m_conf.m_lisRoomConfData.Count + " rooms");
                }
                else
                {
                    Console.WriteLine("game: no " + GAME_CONFIG_PATH + ": fish pay nothing and no fish are created");
                }

                FishTrackData trackData = Resources.Load(TRACK_DATA_PATH) as FishTrackData;
                if (trackData != null)
                {
                    Dictionary<int, VectorTrackInfo> dicBig = new Dictionary<int, VectorTrackInfo>();
                    Dictionary<int, VectorTrackInfo> dicSmall = new Dictionary<int, VectorTrackInfo>();
                    Dictionary<int, VectorTrackInfo> dicGrampus = new Dictionary<int, VectorTrackInfo>();
                    trackData.Decompression(ref dicBig, ref dicSmall, ref dicGrampus);
                    foreach (KeyValuePair<int, VectorTrackInfo> pair in dicBig)
                    {
                        m_dicBigTrackLen[pair.Key] = pair.Value.vTrackPoint.Count;
                        m_lisBigTrackIDs.Add(pair.Key);
                    }
                    m_lisBigTrackIDs.Sort();
                    Console.WriteLine("game: " + m_lisBigTrackIDs.Count + " big fish tracks");
                }
                else
                {
                    Console.WriteLine("game: no " + TRACK_DATA_PATH + ": no fish are created");
                }

                FishScriptData scriptData = Resources.Load(SCRIPT_DATA_PATH) as FishScriptData;
                if (scriptData != null)
                {
                    scriptData.Decompression(ref m_dicScripts);
                    foreach (KeyValuePair<int, List<ScriptFrameDef>> pair in m_dicScripts)
                    {
                        // a group has up to BY_FishGroup.MAX_SUB_NUM fish, all on big-fish tracks of the data
                        if (pair.Value.Count > 0 && pair.Value.Count <= BY_FishGroup.MAX_SUB_NUM
                            && pair.Value.TrueForAll(f => f.bBigFish && m_dicBigTrackLen.ContainsKey(f.iTrackID)))
                        {
                            m_lisScriptIDs.Add(pair.Key);
                        }
                    }
                    m_lisScriptIDs.Sort();
                    Console.WriteLine("game: " + m_lisScriptIDs.Count + " fish scripts for groups");
                }

                FishTollGateData tollGateData = Resources.Load(TOLL_GATE_DATA_PATH) as FishTollGateData;
                if (tollGateData != null)
                {
                    tollGateData.Decompression(ref m_dicTollGate);
                }
                if (m_dicTollGate.Count == 0)
                {
                    FishTollGateUtil.ParseAllTollGateData(m_dicTollGate);
                }

                if (m_conf != null)
                {
                    foreach (RoomAttribute room in m_conf.m_lisRoomConfData)
                    {
                        Dictionary<int, List<FishInSwatchDef>> dicSwatches = new Dictionary<int, List<FishInSwatchDef>>();
                        FishRandSwatchData swatchData = Resources.Load(RAND_SWATCH_DATA_PATH + room.m_iRoomID) as FishRandSwatchData;
                        if (swatchData != null)
                        {
                            swatchData.Decompression(ref dicSwatches);
                        }
                        m_dicRoomSwatches[room.m_iRoomID] = dicSwatches;
                        byte[] arrLineups = BY_GlobalMethod.GetFileContent(LINEUP_DATA_PATH + room.m_iRoomID);
                        m_dicRoomLineups[room.m_iRoomID] = ParseLineups(arrLineups != null ? arrLineups : new byte[0]);
                    }
                }
            }
        }

        public static int GetFishGold(int iFishType)
        {
            return BY_FishProfiles.GetFishGoldNum(iFishType);
        }

        public static int GetInitBlood()
        {
            return m_conf != null ? m_conf.iInitBlood : 50;
        }

        public static int GetMaxBlood()
        {
            return m_conf != null ? m_conf.iMaxBlood : 99;
        }

        public static int GetSuperGunShotNum()
        {
            return m_conf != null ? m_conf.iSuperGunShotNum : 2;
        }

        public static int GetLittleBloodTip()
        {
            return m_conf != null ? m_conf.iLittleBloodTip : 10;
        }

        /// <summary>
        /// The military rank of a military value (GameConfig's rank list, as
        /// BY_MilitaryRankProfiles.GetMilitaryRankLevel reads it): the last rank reached, null below
        /// the first.
        /// </summary>
        public static MilitaryRankAttribute GetMilitaryRank(int iMilitaryValue)
        {
            MilitaryRankAttribute rank = null;
            if (m_conf == null || m_conf.m_lisMilitaryRankAttri == null)
            {
                return null;
            }
            foreach (MilitaryRankAttribute attr in m_conf.m_lisMilitaryRankAttri)
            {
                if (attr.iRankVal <= iMilitaryValue)
                {
                    rank = attr;
                }
            }
            return rank;
        }

        /// <summary>
        /// Experience needed to leave the given level (GameConfig's player level list), 0 when the
        /// list does not reach it.
        /// </summary>
        public static int GetLevelExp(int iLevel)
        {
            if (m_conf == null || iLevel < 1 || iLevel > m_conf.m_lisPlayerLevelConf.Count)
            {
                return 0;
            }
            return m_conf.m_lisPlayerLevelConf[iLevel - 1];
        }

        public static TollGateInfoDef GetTollGate(int iTollGateID)
        {
            TollGateInfoDef info;
            m_dicTollGate.TryGetValue(iTollGateID, out info);
            return info;
        }

        public static List<FishInSwatchDef> GetRandSwatch(int iRoomType, int iSwatchID)
        {
            Dictionary<int, List<FishInSwatchDef>> dicSwatches;
            List<FishInSwatchDef> lisFish = null;
            if (m_dicRoomSwatches.TryGetValue(iRoomType, out dicSwatches))
            {
                dicSwatches.TryGetValue(iSwatchID, out lisFish);
            }
            return lisFish;
        }

        public static List<LineupInfoDef> GetLineup(int iRoomType, int iLineupID)
        {
            Dictionary<int, List<LineupInfoDef>> dicLineups;
            List<LineupInfoDef> lisSegments = null;
            if (m_dicRoomLineups.TryGetValue(iRoomType, out dicLineups))
            {
                dicLineups.TryGetValue(iLineupID, out lisSegments);
            }
            return lisSegments;
        }

        /// <summary>
        /// A room's lineup file as FishLineupUtil reads it: XOR-ed with BY_AesOperation.gXorTable (its
        /// position back to 0 after each '@'), "[id]" a lineup, "{start-end}" a segment of toll gate
        /// frames (start above 0), "(script,frame)" a group released that many frames into the
        /// segment, '@' closing it; the groups of a lineup take main ids from 100001 on, in order.
        /// </summary>
        private static Dictionary<int, List<LineupInfoDef>> ParseLineups(byte[] arrData)
        {
            StringBuilder sbText = new StringBuilder(arrData.Length);
            int iXorIndex = 0;
            for (int i = 0; i < arrData.Length; i++)
            {
                byte bPlain = (byte)(arrData[i] ^ BY_AesOperation.gXorTable[iXorIndex % 256]);
                iXorIndex = (bPlain == (byte)'@') ? 0 : iXorIndex + 1;
                sbText.Append((char)bPlain);
            }
            Dictionary<int, List<LineupInfoDef>> dicLineups = new Dictionary<int, List<LineupInfoDef>>();
            List<LineupInfoDef> lisSegments = null;
            LineupInfoDef segment = null;
            int iMainID = 0;
            foreach (Match match in Regex.Matches(sbText.ToString(), @"\[(\d+)\]|\{(\d+)-(\d+)\}|\((\d+),(\d+)\)"))
            {
                if (match.Groups[1].Success)
                {
                    lisSegments = new List<LineupInfoDef>();
                    dicLineups[int.Parse(match.Groups[1].Value)] = lisSegments;
                    segment = null;
                    iMainID = BY_FishTollGate.g_iMaxSwatchFishID + 1;
                }
                else if (match.Groups[2].Success && lisSegments != null)
                {
                    segment = new LineupInfoDef();
                    segment.iStartFrame = int.Parse(match.Groups[2].Value);
                    segment.iEndFrame = int.Parse(match.Groups[3].Value);
                    if (segment.iStartFrame > 0 && segment.iEndFrame >= segment.iStartFrame)
                    {
                        lisSegments.Add(segment);
                    }
                    else
                    {
                        segment = null;
                    }
                }
                else if (match.Groups[4].Success && segment != null)
                {
                    FishInLineupDef group = new FishInLineupDef();
                    group.iScriptID = int.Parse(match.Groups[4].Value);
                    group.iActFrame = int.Parse(match.Groups[5].Value);
                    group.iMainID = iMainID++;
                    segment.vcFishLineup.Add(group);
                }
            }
            return dicLineups;
        }

        public static int GetFirstTollGateID()
        {
            int iFirst = 0;
            foreach (int iID in m_dicTollGate.Keys)
            {
                if (iFirst == 0 || iID < iFirst)
                {
                    iFirst = iID;
                }
            }
            return iFirst;
        }
    }
}
