// Stand-in for the game server (not a rebuild of it): the duplicates of a table. The client's
// data says which rooms have them (their fish, BY_RoomProfiles, include the world boss,
// kFishType.WORLD_BOSS, for the world boss duplicate, type 2, and the red dragon,
// g_iRedDragon, for the dragon duplicate, type 1) but names no time for them, so the rule is
// plain:
//
//   in such a room, when the toll gate that closes the cycle ends (its next toll gate is the
//   first one), a duplicate comes before the cycle starts again, the room's kinds taking turns:
//   48 (its type, DUP_SECONDS long, its own clock from frame 0) and 50 (round 1, the fish
//   cleared); then, once the client has cleared its board for it (BOSS_FRAMES, the dragon's
//   warning first), its boss: the world boss cycling the first of the client's appearance tracks
//   (21), or the dragon entering on the last of them and then cycling a big-fish track (21, the
//   entering track in the high half).
//   The world boss: every net that touches it adds the shot's cost (level x bet) to the seat's
//   bomb money, and it dies by KillRule as a fish of its gold in BY_FishProfiles; the seats' bomb
//   money is ranked (129) at the start and at most once a second after it changes. The killer
//   gets the boss's gold x bet and DROP_NUM of the props a fish drops, told to the table (130).
//   The dragon dies to the nets as any fish does (FishPortHandler, KillRule).
//   The duplicate ends (49) END_FRAMES after its boss died, or when its time is up; then the
//   first toll gate starts after the table's sweep.
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using UnityEngine;

namespace Server.Game
{
    public class DupRule
    {
        public const int DUP_TYPE_DRAGON = 1;
        public const int DUP_TYPE_WORLD_BOSS = 2;
        public const int DUP_SECONDS = 120;
        // the boss comes when the client's entering effect has cleared the board (EnteredDup);
        // the dragon's duplicate is entered after a 2 s warning (BY_CentTipsPanel.DupDragonAppear)
        public const int BOSS_FRAMES = 40;
        public const int DRAGON_BOSS_FRAMES = 80;
        // the boss's death and its reward are shown before the duplicate ends
        public const int END_FRAMES = 70;
        public const int RANK_FRAMES = 20;
        public const int RANK_MAX = 10;
        public const int DROP_NUM = 2;
        public const string APPEAR_TRACK_PATH = "HappyBY/Game/AppearAni/appearance_track";

        // the client's appearance tracks (BY_BossAppearTrackUtil's data), by id
        private static List<int> s_lisAppearTracks;

        public GameTable m_table;
        public bool m_bRunning;
        public int m_iDupType;
        // duplicates held so far (the room's kinds take turns)
        public int m_iDupCount;
        // the duplicate's clock (50 ms a frame), as the client restarts its own at iWorldBossFrame 0
        public int m_iFrame;
        public LiveFish m_boss;
        public bool m_bKilled;
        // frames left until the end after the kill
        public int m_iEndLeft;
        // user id -> gold spent on the world boss
        public Dictionary<int, int> m_dicBombMoney = new Dictionary<int, int>();
        private bool m_bRankChanged;

        public DupRule(GameTable table)
        {
            m_table = table;
        }

        public void Reset()
        {
            m_bRunning = false;
            m_boss = null;
            m_bKilled = false;
            m_iEndLeft = 0;
            m_dicBombMoney.Clear();
        }

        public int GetLeftSeconds()
        {
            if (!m_bRunning)
            {
                return 0;
            }
            return Math.Max(1, DUP_SECONDS - m_iFrame * GameTable.FRAME_MS / 1000);
        }

        /// <summary>
        /// The duplicates' bosses (the dragons and the world boss) come only in their duplicates.
        /// </summary>
        public static bool IsDupBoss(int iFishType)
        {
            return iFishType == (int)BY_GameGlobalParam.kFishType.WORLD_BOSS || iFishType == BY_GameGlobalParam.g_iRedDragon
                || iFishType == BY_GameGlobalParam.g_iLittleRedDragon;
        }

        public bool IsWorldBoss(LiveFish fish)
        {
            return m_bRunning && fish != null && fish == m_boss && m_iDupType == DUP_TYPE_WORLD_BOSS;
        }

        /// <summary>
        /// A toll gate has ended: a duplicate of the room starts when it closes the cycle (and the
        /// client's data has a track for the boss).
        /// </summary>
        public bool TryStart()
        {
            TollGateInfoDef info = ClientData.GetTollGate(m_table.m_iTollGateID);
            if (m_bRunning || info == null || info.iNextTollGateID != ClientData.GetFirstTollGateID() || GetAppearTracks().Count == 0)
            {
                return false;
            }
            List<int> lisRoomFish = BY_RoomProfiles.GetRoomUseFish(m_table.m_host.m_iRoomType);
            List<int> lisTypes = new List<int>();
            if (lisRoomFish.Contains((int)BY_GameGlobalParam.kFishType.WORLD_BOSS))
            {
                lisTypes.Add(DUP_TYPE_WORLD_BOSS);
            }
            if (lisRoomFish.Contains(BY_GameGlobalParam.g_iRedDragon) && ClientData.m_lisBigTrackIDs.Count > 0)
            {
                lisTypes.Add(DUP_TYPE_DRAGON);
            }
            if (lisTypes.Count == 0)
            {
                return false;
            }
            Start(lisTypes[m_iDupCount % lisTypes.Count]);
            return true;
        }

        public void Start(int iDupType)
        {
            Reset();
            m_bRunning = true;
            m_iDupType = iDupType;
            m_iDupCount++;
            m_iFrame = 0;
            m_table.m_dicFish.Clear();

            DupModelStartDef start = new DupModelStartDef();
            start.cDupType = (byte)iDupType;
            start.iDupLastTime = DUP_SECONDS;
            start.iWorldBossFrame = 0;
            m_table.SendToFish(48, start);

            DupFishRoundNotiDef round = new DupFishRoundNotiDef();
            round.cCurRound = 1;
            round.cClearFish = 1;
            round.iLastTime = DUP_SECONDS;
            m_table.SendToFish(50, round);

            if (iDupType == DUP_TYPE_WORLD_BOSS)
            {
                m_bRankChanged = true;
                SendRank();
            }
            Console.WriteLine("game: table " + m_table.m_iTableNum + " duplicate of type " + iDupType);
        }

        /// <summary>
        /// The duplicate's boss, created at this frame of the duplicate's clock.
        /// </summary>
        public void SpawnBoss()
        {
            m_boss = new LiveFish();
            m_boss.m_iMainID = m_table.NextMainID();
            m_boss.m_iCreateFrame = m_iFrame;
            m_boss.m_iEndFrame = int.MaxValue;
            m_boss.m_bCycle = true;
            uint iTrackOrScript;
            if (m_iDupType == DUP_TYPE_WORLD_BOSS)
            {
                m_boss.m_iFishType = (int)BY_GameGlobalParam.kFishType.WORLD_BOSS;
                m_boss.m_iTrackID = GetAppearTracks()[0];
                iTrackOrScript = (uint)m_boss.m_iTrackID;
            }
            else
            {
                m_boss.m_iFishType = BY_GameGlobalParam.g_iRedDragon;
                m_boss.m_iTrackID = ClientData.m_lisBigTrackIDs[m_table.m_random.Next(ClientData.m_lisBigTrackIDs.Count)];
                iTrackOrScript = ((uint)GetAppearTracks()[GetAppearTracks().Count - 1] << 16) | ((uint)m_boss.m_iTrackID & 0xFFFF);
            }
            m_table.m_dicFish[m_boss.m_iMainID] = m_boss;

            SpeFishCreateNoticeDef notice = new SpeFishCreateNoticeDef();
            notice.iCreateFrame = m_iFrame;
            notice.iTrackOrScript = iTrackOrScript;
            notice.sFishType = (short)m_boss.m_iFishType;
            notice.iMainID = m_boss.m_iMainID;
            notice.cIfGroupFish = 0;
            notice.cFishLifeTime = 0;
            notice.cCycle = 1;
            m_table.SendToFish(21, notice);
            Console.WriteLine("game: table " + m_table.m_iTableNum + " boss " + m_boss.m_iFishType + " " + m_boss.m_iMainID);
        }

        /// <summary>
        /// One frame of the duplicate; true when it has just ended (49 sent).
        /// </summary>
        public bool Update()
        {
            m_iFrame++;
            if (m_iFrame == (m_iDupType == DUP_TYPE_WORLD_BOSS ? BOSS_FRAMES : DRAGON_BOSS_FRAMES))
            {
                SpawnBoss();
            }
            if (m_iFrame % GameTable.HEARTBEAT_FRAMES == 0)
            {
                UdpHeartBeatNoticeDef beat = new UdpHeartBeatNoticeDef();
                beat.iFrameInServer = (uint)m_iFrame;
                m_table.SendToFish(3, beat);
            }
            if (m_bRankChanged && m_iFrame % RANK_FRAMES == 0)
            {
                SendRank();
            }
            if (!m_bKilled && m_boss != null && !m_table.m_dicFish.ContainsKey(m_boss.m_iMainID))
            {
                // the dragon died to a net
                m_bKilled = true;
                m_iEndLeft = END_FRAMES;
            }
            if (m_bKilled)
            {
                m_iEndLeft--;
                if (m_iEndLeft > 0)
                {
                    return false;
                }
            }
            else if (m_iFrame * GameTable.FRAME_MS < DUP_SECONDS * 1000)
            {
                return false;
            }
            End();
            return true;
        }

        public void End()
        {
            if (m_boss != null)
            {
                m_table.m_dicFish.Remove(m_boss.m_iMainID);
            }
            m_bRunning = false;
            m_boss = null;
            m_table.SendToFish(49, new DupEndMsg());
            Console.WriteLine("game: table " + m_table.m_iTableNum + " duplicate over");
        }

        /// <summary>
        /// A net of the seat (gun level iLevel, touching iFishCount fish) touched the boss.
        /// </summary>
        public void HitBoss(GamePlayer player, int iLevel, int iFishCount)
        {
            if (!IsWorldBoss(m_boss) || m_bKilled || iLevel <= 0)
            {
                return;
            }
            m_dicBombMoney[player.m_iUserID] = GetBombMoney(player) + iLevel * m_table.m_host.m_iBet;
            m_bRankChanged = true;
            if (KillRule.Dies(m_table.m_random, ClientData.GetFishGold(m_boss.m_iFishType), iLevel, iFishCount))
            {
                Kill(player);
            }
        }

        /// <summary>
        /// The boss dies to the seat: its gold and DROP_NUM props to the killer, 130 to the table.
        /// </summary>
        public void Kill(GamePlayer killer)
        {
            if (!IsWorldBoss(m_boss) || m_bKilled)
            {
                return;
            }
            m_bKilled = true;
            m_iEndLeft = END_FRAMES;
            m_table.m_dicFish.Remove(m_boss.m_iMainID);
            int iGold = ClientData.GetFishGold(m_boss.m_iFishType);
            killer.m_iGold += iGold * m_table.m_host.m_iBet;

            UdpWorldBossKilledNotice notice = new UdpWorldBossKilledNotice();
            notice.cMsgType = 130;
            notice.iMainID = m_boss.m_iMainID;
            notice.iKillerID = killer.m_iUserID;
            notice.szKillerName = killer.m_strNickName;
            MilitaryRankAttribute rank = ClientData.GetMilitaryRank(killer.m_iMilitaryValue);
            notice.cMilitaryLev = (byte)(rank != null ? rank.iLevel : 0);
            notice.iGold = iGold;
            notice.sDropProp = new short[5];
            notice.sDropPropNum = new short[5];
            List<int> lisProps = new List<int>(ClientData.m_lisDropProps);
            for (int i = 0; i < DROP_NUM && lisProps.Count > 0; i++)
            {
                int iIndex = m_table.m_random.Next(lisProps.Count);
                notice.sDropProp[i] = (short)lisProps[iIndex];
                notice.sDropPropNum[i] = 1;
                lisProps.RemoveAt(iIndex);
            }
            lock (m_table.m_host.m_state.m_objSync)
            {
                for (int i = 0; i < notice.sDropProp.Length; i++)
                {
                    if (notice.sDropProp[i] > 0)
                    {
                        killer.m_user.AddProp(notice.sDropProp[i], notice.sDropPropNum[i]);
                    }
                }
            }
            m_table.SendToFish(130, notice);
            SendRank();
            Console.WriteLine("game: world boss " + m_boss.m_iMainID + " killed by user " + killer.m_iUserID + ", gold " + iGold * m_table.m_host.m_iBet);
        }

        /// <summary>
        /// 129 to each seat: its rank among the table's seats by bomb money, the total and the first
        /// RANK_MAX names.
        /// </summary>
        public void SendRank()
        {
            m_bRankChanged = false;
            List<GamePlayer> lisSeats = new List<GamePlayer>();
            int iTotal = 0;
            for (int i = 0; i < GameTable.MAX_SEAT; i++)
            {
                if (m_table.m_arrSeats[i] != null)
                {
                    lisSeats.Add(m_table.m_arrSeats[i]);
                    iTotal += GetBombMoney(m_table.m_arrSeats[i]);
                }
            }
            // by bomb money, then by seat
            lisSeats.Sort((a, b) => GetBombMoney(a) != GetBombMoney(b) ? GetBombMoney(b).CompareTo(GetBombMoney(a)) : a.m_iSeat.CompareTo(b.m_iSeat));
            List<object> lisRecords = new List<object>();
            for (int i = 0; i < lisSeats.Count && i < RANK_MAX; i++)
            {
                WorldBossRankInfo info = new WorldBossRankInfo();
                info.szNickName = lisSeats[i].m_strNickName;
                info.iBombMoney = GetBombMoney(lisSeats[i]);
                lisRecords.Add(info);
            }
            for (int i = 0; i < lisSeats.Count; i++)
            {
                GamePlayer player = lisSeats[i];
                if (!player.m_bFishLogin || player.m_fishSession == null)
                {
                    continue;
                }
                WorldBossRankListNotice notice = new WorldBossRankListNotice();
                notice.cMsgType = 129;
                notice.cMyRank = (byte)(i + 1);
                notice.iMyBombMoney = GetBombMoney(player);
                notice.iTotalBombMoney = iTotal;
                notice.cRankInfoNum = (byte)lisRecords.Count;
                List<object> lisParts = new List<object>();
                lisParts.Add(notice);
                lisParts.AddRange(lisRecords);
                player.m_fishSession.Send(129, lisParts);
            }
        }

        public int GetBombMoney(GamePlayer player)
        {
            int iMoney;
            m_dicBombMoney.TryGetValue(player.m_iUserID, out iMoney);
            return iMoney;
        }

        /// <summary>
        /// The client's appearance tracks (BY_BossAppearTrackUtil's data) by id, those that travel
        /// in 16 bits.
        /// </summary>
        public static List<int> GetAppearTracks()
        {
            if (s_lisAppearTracks == null)
            {
                List<int> lisTracks = new List<int>();
                BossAppearanceData data = Resources.Load(APPEAR_TRACK_PATH) as BossAppearanceData;
                if (data != null)
                {
                    for (int i = 0; i < data.lisBossAppearAni.Count; i++)
                    {
                        int iTrack = data.lisBossAppearAni[i].iTrackID;
                        if (iTrack > 0 && iTrack <= 0xFFFF && !lisTracks.Contains(iTrack))
                        {
                            lisTracks.Add(iTrack);
                        }
                    }
                }
                lisTracks.Sort();
                s_lisAppearTracks = lisTracks;
            }
            return s_lisAppearTracks;
        }
    }

    // 49: the duplicate's end, the type alone
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    public struct DupEndMsg
    {
        public byte cMsgType;
    }
}
