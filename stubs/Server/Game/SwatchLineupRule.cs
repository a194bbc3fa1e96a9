// Stand-in for the game server (not a rebuild of it): the fish of a toll gate's own schedules, its
// random swatch and its lineup (toll_gate.asset names them; the room's rand_swatch_<room>.asset and
// 300_<room>.bytes hold them, which ClientData reads). The client creates these fish by itself on
// its toll gate clock (BY_FishTollGate): on a frame of a lineup segment the lineup's groups due then
// (main ids from 100001 on), on other frames the swatch's fish due then (main ids 1, 2, ...: a group
// of a script for type 100, else a fish on a big track). The rule follows the same clock on the
// table's frames and keeps the same fish under the same ids, with no notice, so that nets kill them.
// The client plays the schedules while its screen is normal, which the boss's appearance (41) ends
// until the next toll gate; so does the rule, and the toll gate's messages (2, 8) then name none.
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;

namespace Server.Game
{
    public static class SwatchLineupRule
    {
        /// <summary>
        /// The toll gate's swatch (low byte) and lineup (high byte) as 2 and 8 carry them; 0 once
        /// the boss has appeared.
        /// </summary>
        public static ushort SwatchAndLineup(GameTable table)
        {
            TollGateInfoDef info = ClientData.GetTollGate(table.m_iTollGateID);
            if (info == null || table.m_bBossAppeared)
            {
                return 0;
            }
            return (ushort)(((info.iFishFixedLinupID & 0xFF) << 8) | (info.iFishRandSwatchID & 0xFF));
        }

        /// <summary>
        /// Every toll gate frame since the last call, one by one, as the client steps them (also
        /// when it skips frames to catch up with the heartbeat).
        /// </summary>
        public static void Tick(GameTable table)
        {
            TollGateInfoDef info = ClientData.GetTollGate(table.m_iTollGateID);
            while (table.m_iScheduleFrame < table.m_iFrame)
            {
                table.m_iScheduleFrame++;
                if (info != null && !table.m_bBossAppeared)
                {
                    Step(table, info, table.m_iScheduleFrame);
                }
            }
        }

        private static void Step(GameTable table, TollGateInfoDef info, int iFrame)
        {
            int iRoomType = table.m_host.m_iRoomType;
            List<LineupInfoDef> lisSegments = ClientData.GetLineup(iRoomType, info.iFishFixedLinupID);
            bool bInLineup = false;
            if (lisSegments != null)
            {
                foreach (LineupInfoDef segment in lisSegments)
                {
                    if (iFrame < segment.iStartFrame || iFrame > segment.iEndFrame)
                    {
                        continue;
                    }
                    bInLineup = true;
                    foreach (FishInLineupDef group in segment.vcFishLineup)
                    {
                        if (group.iActFrame == iFrame - segment.iStartFrame)
                        {
                            AddGroup(table, (uint)group.iMainID, group.iScriptID, 0, iFrame);
                        }
                    }
                }
            }
            List<FishInSwatchDef> lisSwatch = ClientData.GetRandSwatch(iRoomType, info.iFishRandSwatchID);
            if (bInLineup || lisSwatch == null)
            {
                return;
            }
            foreach (FishInSwatchDef fish in lisSwatch)
            {
                if (fish.iActFrame != iFrame)
                {
                    continue;
                }
                if (fish.iFishType == GameTable.GROUP_FISH_TYPE)
                {
                    AddGroup(table, fish.iMainID, fish.iTrackOrScriptID, fish.iExistFramesOrTrack, iFrame);
                }
                else
                {
                    LiveFish single = new LiveFish();
                    single.m_iMainID = fish.iMainID;
                    single.m_iFishType = fish.iFishType;
                    single.m_iTrackID = fish.iTrackOrScriptID;
                    single.m_iCreateFrame = iFrame;
                    single.m_iEndFrame = iFrame + GameTable.TrackLength(fish.iTrackOrScriptID) + GameTable.TRACK_END_MARGIN;
                    table.m_dicFish[single.m_iMainID] = single;
                    Console.WriteLine("game: table " + table.m_iTableNum + " frame " + iFrame + ": swatch fish " + single.m_iMainID + " of type " + single.m_iFishType);
                }
            }
        }

        // a group kept by the table without a notice (the client creates it by itself)
        private static void AddGroup(GameTable table, uint iMainID, int iScriptID, int iTrackID, int iFrame)
        {
            if (table.AddGroup(iMainID, iScriptID, iTrackID, iFrame) != null)
            {
                Console.WriteLine("game: table " + table.m_iTableNum + " frame " + iFrame + ": group " + iMainID + " of script " + iScriptID);
            }
        }
    }
}
