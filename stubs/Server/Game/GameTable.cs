// Stand-in for the game server (not a rebuild of it): one table of a room: four seats, the toll
// gate and its frame clock (50 ms a frame, as the client counts), and the fish alive in it. The
// room sends by itself: fish created along the client's big-fish tracks (21), a boss half way
// through each toll gate (41) that shoots at the seats (31), toll gate changes (8), a duplicate
// after a cycle of toll gates (DupRule) and a heartbeat every second (3). The fish of the toll
// gate's random swatch and lineup, which the client creates by itself, it keeps unsent
// (SwatchLineupRule).
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;

namespace Server.Game
{
    public class GameTable
    {
        public const int MAX_SEAT = 4;
        public const int FRAME_MS = 50;
        public const int HEARTBEAT_FRAMES = 20;
        // fish are created one at a time, SPAWN_FRAMES apart, while fewer than the target swim
        public const int SPAWN_FRAMES = 15;
        public const int BASE_FISH_TARGET = 10;
        public const int FISH_PER_PLAYER = 3;
        // every this many fish created, a group of one of the client's scripts comes instead (21, type 100)
        public const int GROUP_EVERY = 4;
        // the fish type of a group (FishTollGateUtil creates type 100 from its script)
        public const int GROUP_FISH_TYPE = 100;
        // a fish is forgotten this many frames after the end of its track
        public const int TRACK_END_MARGIN = 40;
        // above the ids of the client's own fish: random swatch fish 1, 2, ... (below
        // g_iMaxSwatchFishID) and lineup fish from g_iMaxSwatchFishID + 1 on (SwatchLineupRule)
        public const uint FIRST_MAIN_ID = BY_FishTollGate.g_iMaxSwatchFishID * 2 + 1;
        // main ids travel in 20 bits (UdpFishInTollGateDef)
        public const uint LAST_MAIN_ID = (1u << 20) - 1;
        // a boss shoots at a seat that has chosen its place this often (31)
        public const int BOSS_ATTACK_FRAMES = 60;
        // the octopus (kFishType.BOSS_FISH) aims at its 15 attack points, four a gun (BY_OctIceShot)
        public const int OCTOPUS_POINTS_PER_GUN = 4;
        // a toll gate change: the closed-season sweep (8, effect 0: the fish leave, the next
        // background comes in, BY_BackGroundContain's 110 updates of 50 ms), then the new toll gate
        // starts (8, effect 1: its clock at frame 0)
        public const int SWEEP_FRAMES = 120;

        public GameHost m_host;
        public int m_iTableNum;
        public GamePlayer[] m_arrSeats = new GamePlayer[MAX_SEAT];

        public int m_iTollGateID;
        public int m_iFrame;
        public int m_iMaxFrame;
        public bool m_bBossAppeared;
        // frames left of a toll gate change's sweep (0: none)
        public int m_iSweepLeft;
        // the last toll gate frame the swatch and lineup stepped (SwatchLineupRule)
        public int m_iScheduleFrame;
        public Dictionary<uint, LiveFish> m_dicFish = new Dictionary<uint, LiveFish>();
        private uint m_iNextMainID = FIRST_MAIN_ID;
        private int m_iCreated;
        // fish shots in flight (31): shot id -> display positions of the guns it may hit (32)
        public Dictionary<int, List<int>> m_dicFishShots = new Dictionary<int, List<int>>();
        private int m_iNextFishShotID;
        public Random m_random;
        // the end of the table's activity match, unix seconds (ActivityRule; 0: none yet)
        public int m_iActivityMatchEnd;
        // the duplicates, world boss and dragon (DupRule)
        public DupRule m_dup;

        public GameTable(GameHost host, int iTableNum)
        {
            m_host = host;
            m_iTableNum = iTableNum;
            m_random = new Random(host.m_iMainPort * 1000 + iTableNum + Environment.TickCount);
            m_dup = new DupRule(this);
            ResetTollGate(ClientData.GetFirstTollGateID());
        }

        public int GetPlayerNum()
        {
            int iNum = 0;
            for (int i = 0; i < MAX_SEAT; i++)
            {
                if (m_arrSeats[i] != null)
                {
                    iNum++;
                }
            }
            return iNum;
        }

        public int GetFreeSeat()
        {
            for (int i = 0; i < MAX_SEAT; i++)
            {
                if (m_arrSeats[i] == null)
                {
                    return i;
                }
            }
            return -1;
        }

        private void ResetTollGate(int iTollGateID)
        {
            m_iTollGateID = iTollGateID;
            m_iFrame = 0;
            m_iScheduleFrame = 0;
            m_iSweepLeft = 0;
            m_bBossAppeared = false;
            m_dicFish.Clear();
            m_dup.Reset();
            TollGateInfoDef info = ClientData.GetTollGate(iTollGateID);
            // toll gate time is in seconds, as the client converts it
            m_iMaxFrame = (info != null ? info.iTollGateConTime : 600) * 1000 / FRAME_MS;
        }

        /// <summary>
        /// One frame of the room, under the host's lock.
        /// </summary>
        public void Update()
        {
            if (GetPlayerNum() == 0)
            {
                if (m_iFrame != 0 || m_dicFish.Count > 0)
                {
                    ResetTollGate(ClientData.GetFirstTollGateID());
                }
                return;
            }
            // the seats' missions and gun statuses and the activity match run on the room's clock
            MissionRule.Tick(this);
            GunStatusRule.Tick(this);
            ActivityRule.Tick(this);
            if (m_dup.m_bRunning)
            {
                // the toll gate's clock stands while the duplicate runs; after it, the first
                // toll gate starts once the sweep (played by the client on 49) is over
                if (m_dup.Update())
                {
                    ResetTollGate(ClientData.GetFirstTollGateID());
                    m_iSweepLeft = SWEEP_FRAMES;
                }
                return;
            }
            if (m_iSweepLeft > 0)
            {
                // no fish and the clock stands still until the sweep is over
                m_iSweepLeft--;
                if (m_iSweepLeft == 0)
                {
                    SendTollGateNotice(1);
                }
                return;
            }
            m_iFrame++;

            List<uint> lisGone = new List<uint>();
            foreach (LiveFish fish in m_dicFish.Values)
            {
                if (fish.m_iEndFrame < m_iFrame)
                {
                    lisGone.Add(fish.m_iMainID);
                }
            }
            for (int i = 0; i < lisGone.Count; i++)
            {
                m_dicFish.Remove(lisGone[i]);
            }

            if (m_iFrame >= m_iMaxFrame)
            {
                ChangeTollGate();
                return;
            }

            // the toll gate's random swatch and lineup, as the client plays them
            SwatchLineupRule.Tick(this);

            if (m_iFrame % SPAWN_FRAMES == 0 && CountRegularFish() < BASE_FISH_TARGET + FISH_PER_PLAYER * GetPlayerNum())
            {
                CreateFish();
            }

            if (!m_bBossAppeared && m_iFrame >= m_iMaxFrame / 2)
            {
                m_bBossAppeared = true;
                BossAppear();
            }

            if (m_iFrame % BOSS_ATTACK_FRAMES == 0)
            {
                BossAttack();
            }

            if (m_iFrame % HEARTBEAT_FRAMES == 0)
            {
                UdpHeartBeatNoticeDef beat = new UdpHeartBeatNoticeDef();
                beat.iFrameInServer = (uint)m_iFrame;
                SendToFish(3, beat);
            }
        }

        private int CountRegularFish()
        {
            int iNum = 0;
            foreach (LiveFish fish in m_dicFish.Values)
            {
                if (!fish.m_bBoss)
                {
                    iNum++;
                }
            }
            return iNum;
        }

        public uint NextMainID()
        {
            uint iID = m_iNextMainID;
            m_iNextMainID = (m_iNextMainID >= LAST_MAIN_ID) ? FIRST_MAIN_ID : m_iNextMainID + 1;
            return iID;
        }

        private int RandomTrack()
        {
            List<int> lisTracks = ClientData.m_lisBigTrackIDs;
            // track ids travel in 16 bits
            for (int iTry = 0; iTry < 8 && lisTracks.Count > 0; iTry++)
            {
                int iTrack = lisTracks[m_random.Next(lisTracks.Count)];
                if (iTrack > 0 && iTrack <= 0xFFFF)
                {
                    return iTrack;
                }
            }
            return 0;
        }

        /// <summary>
        /// A fish of one of the room's regular types on a random big-fish track.
        /// </summary>
        private void CreateFish()
        {
            m_iCreated++;
            if (m_iCreated % GROUP_EVERY == 0 && ClientData.m_lisScriptIDs.Count > 0)
            {
                SpawnGroup(ClientData.m_lisScriptIDs[m_random.Next(ClientData.m_lisScriptIDs.Count)], m_iFrame);
                return;
            }
            List<int> lisTypes = m_host.m_lisRegularFish;
            int iTrack = RandomTrack();
            if (lisTypes.Count == 0 || iTrack == 0)
            {
                return;
            }
            SpawnFish(lisTypes[m_random.Next(lisTypes.Count)], iTrack, m_iFrame);
        }

        /// <summary>
        /// A fish of the type on a big-fish track, created at the toll gate frame (an earlier
        /// frame puts it further along its track), told to the table (21).
        /// </summary>
        public LiveFish SpawnFish(int iFishType, int iTrack, int iCreateFrame)
        {
            LiveFish fish = new LiveFish();
            fish.m_iMainID = NextMainID();
            fish.m_iFishType = iFishType;
            fish.m_iTrackID = iTrack;
            fish.m_iCreateFrame = iCreateFrame;
            fish.m_iEndFrame = iCreateFrame + ClientData.m_dicBigTrackLen[iTrack] + TRACK_END_MARGIN;
            m_dicFish[fish.m_iMainID] = fish;

            SpeFishCreateNoticeDef notice = new SpeFishCreateNoticeDef();
            notice.iCreateFrame = fish.m_iCreateFrame;
            notice.iTrackOrScript = (uint)fish.m_iTrackID;
            notice.sFishType = (short)fish.m_iFishType;
            notice.iMainID = fish.m_iMainID;
            notice.cIfGroupFish = 0;
            notice.cFishLifeTime = 0;
            notice.cCycle = 0;
            SendToFish(21, notice);
            return fish;
        }

        /// <summary>
        /// A group of the client's script, created at the toll gate frame, told to the table (21,
        /// group flag, script in the high half): its fish come out one by one along their tracks
        /// (BY_FishGroup), all of them alive.
        /// </summary>
        public LiveFish SpawnGroup(int iScriptID, int iCreateFrame)
        {
            LiveFish group = AddGroup(NextMainID(), iScriptID, 0, iCreateFrame);

            SpeFishCreateNoticeDef notice = new SpeFishCreateNoticeDef();
            notice.iCreateFrame = iCreateFrame;
            notice.iTrackOrScript = (uint)iScriptID << 16;
            notice.sFishType = (short)GROUP_FISH_TYPE;
            notice.iMainID = group.m_iMainID;
            notice.iMultiFishFlag = 0;
            notice.cIfGroupFish = 1;
            notice.cFishLifeTime = 0;
            notice.cCycle = 0;
            SendToFish(21, notice);
            return group;
        }

        /// <summary>
        /// A group of the script (BY_FishGroup: at most MAX_SUB_NUM fish, sub ids 1, 2, ...), all
        /// on the given track, or each on its own track of the script for track 0, kept in the
        /// table without a notice; null when the client has no such script.
        /// </summary>
        public LiveFish AddGroup(uint iMainID, int iScriptID, int iTrackID, int iCreateFrame)
        {
            List<ScriptFrameDef> lisFrames;
            if (!ClientData.m_dicScripts.TryGetValue(iScriptID, out lisFrames) || lisFrames.Count == 0)
            {
                return null;
            }
            LiveFish group = new LiveFish();
            group.m_iMainID = iMainID;
            group.m_iFishType = GROUP_FISH_TYPE;
            group.m_iScriptID = iScriptID;
            group.m_iTrackID = iTrackID;
            group.m_lisSubTypes = new List<int>();
            int iLastFrame = 0;
            for (int i = 0; i < lisFrames.Count && i < BY_FishGroup.MAX_SUB_NUM; i++)
            {
                group.m_lisSubTypes.Add(lisFrames[i].iFishType);
                group.m_iSubLiveFlag |= 1u << i;
                iLastFrame = Math.Max(iLastFrame, lisFrames[i].iActFrameIndex + TrackLength(iTrackID != 0 ? iTrackID : lisFrames[i].iTrackID));
            }
            group.m_iCreateFrame = iCreateFrame;
            group.m_iEndFrame = iCreateFrame + iLastFrame + TRACK_END_MARGIN;
            m_dicFish[iMainID] = group;
            return group;
        }

        public static int TrackLength(int iTrackID)
        {
            int iLen;
            ClientData.m_dicBigTrackLen.TryGetValue(iTrackID, out iLen);
            return iLen;
        }

        /// <summary>
        /// The room's boss (its fish type of the highest gold) swims a big track, cycling, until it
        /// dies or the toll gate ends.
        /// </summary>
        public void BossAppear()
        {
            int iTrack = RandomTrack();
            if (m_host.m_iBossFishType <= 0 || iTrack == 0)
            {
                return;
            }
            LiveFish fish = new LiveFish();
            fish.m_iMainID = NextMainID();
            fish.m_iFishType = m_host.m_iBossFishType;
            fish.m_iTrackID = iTrack;
            fish.m_iCreateFrame = m_iFrame;
            fish.m_iEndFrame = int.MaxValue;
            fish.m_bCycle = true;
            fish.m_bBoss = true;
            m_dicFish[fish.m_iMainID] = fish;

            BossAppearNotice notice = new BossAppearNotice();
            notice.cStoryId = 0;
            notice.cNum = (byte)BY_GameGlobalParam.kBossAppear.MAX_CREATE_COUNT;
            BossDetail detail = new BossDetail();
            detail.iMainID = fish.m_iMainID;
            detail.iFishType = (uint)fish.m_iFishType;
            detail.iTrackID = (uint)fish.m_iTrackID;
            SendToFish(41, notice, detail);
        }

        /// <summary>
        /// Each boss alive shoots at one of the seats that have chosen their place (31): the
        /// octopus at one of the attack points in front of that gun, other bosses at the seat.
        /// </summary>
        public void BossAttack()
        {
            List<GamePlayer> lisTargets = new List<GamePlayer>();
            for (int i = 0; i < MAX_SEAT; i++)
            {
                if (m_arrSeats[i] != null && m_arrSeats[i].m_bSeatChosen && m_arrSeats[i].m_iDisplayPos < MAX_SEAT)
                {
                    lisTargets.Add(m_arrSeats[i]);
                }
            }
            if (lisTargets.Count == 0)
            {
                return;
            }
            foreach (LiveFish fish in m_dicFish.Values)
            {
                if (!fish.m_bBoss)
                {
                    continue;
                }
                GamePlayer target = lisTargets[m_random.Next(lisTargets.Count)];
                int iAttackPos = target.m_iSeat;
                if (fish.m_iFishType == (int)BY_GameGlobalParam.kFishType.BOSS_FISH)
                {
                    iAttackPos = target.m_iDisplayPos * OCTOPUS_POINTS_PER_GUN + m_random.Next(OCTOPUS_POINTS_PER_GUN - 1);
                }
                int iShotID = m_iNextFishShotID;
                m_iNextFishShotID = (m_iNextFishShotID + 1) & 0xFF;
                m_dicFishShots[iShotID] = new List<int> { target.m_iDisplayPos };

                FishAttackNoticeDef notice = new FishAttackNoticeDef();
                notice.cAttackPos = (byte)(iAttackPos & 0x0F);
                notice.cShotID = (byte)iShotID;
                notice.cShotType = 0;
                notice.iFishInfo = (fish.m_iMainID << 13) | (((uint)fish.m_iFishType & 0x7F) << 6);
                SendToFish(31, notice);
            }
        }

        private void ChangeTollGate()
        {
            if (m_dup.TryStart())
            {
                return;
            }
            TollGateInfoDef info = ClientData.GetTollGate(m_iTollGateID);
            int iNext = (info != null && ClientData.GetTollGate(info.iNextTollGateID) != null) ? info.iNextTollGateID : ClientData.GetFirstTollGateID();
            ResetTollGate(iNext);
            m_iSweepLeft = SWEEP_FRAMES;
            SendTollGateNotice(0);
        }

        /// <summary>
        /// 8: effect 0 plays the change (sweep) to this toll gate, effect 1 starts it (the client
        /// restarts its clock at frame 0).
        /// </summary>
        private void SendTollGateNotice(int iEffect)
        {
            UdpTollGateNoticeDef notice = new UdpTollGateNoticeDef();
            notice.cShowEffect = (byte)(((m_iTollGateID & 0x3F) << 2) | (iEffect & 3));
            notice.cTGSwatchAndLineup = SwatchLineupRule.SwatchAndLineup(this);
            SendToFish(8, notice);
        }

        public LiveFish FindFish(uint iMainID)
        {
            LiveFish fish;
            m_dicFish.TryGetValue(iMainID, out fish);
            return fish;
        }

        public void SendToMain(int iMsgType, params object[] arrParts)
        {
            for (int i = 0; i < MAX_SEAT; i++)
            {
                GamePlayer player = m_arrSeats[i];
                if (player != null && player.m_mainSession != null)
                {
                    player.m_mainSession.Send(iMsgType, arrParts);
                }
            }
        }

        public void SendToMainExcept(GamePlayer except, int iMsgType, params object[] arrParts)
        {
            for (int i = 0; i < MAX_SEAT; i++)
            {
                GamePlayer player = m_arrSeats[i];
                if (player != null && player != except && player.m_mainSession != null)
                {
                    player.m_mainSession.Send(iMsgType, arrParts);
                }
            }
        }

        public void SendToFish(int iMsgType, params object[] arrParts)
        {
            SendToFishExcept(null, iMsgType, arrParts);
        }

        public void SendToFishExcept(GamePlayer except, int iMsgType, params object[] arrParts)
        {
            for (int i = 0; i < MAX_SEAT; i++)
            {
                GamePlayer player = m_arrSeats[i];
                if (player != null && player != except && player.m_bFishLogin && player.m_fishSession != null)
                {
                    player.m_fishSession.Send(iMsgType, arrParts);
                }
            }
        }
    }
}
