// Stand-in for the game server (not a rebuild of it): the seats' missions (the client's cook task
// panel, BY_CookTaskPanel). A seat that has chosen its place gets a task every mission_wait seconds
// (a setting, 60 by default; counted from taking the place and from the end of its last task):
//
//   a user who signed in at level NEWBIE_LEVEL gets the newbie tasks it has not done yet, in turn
//   (68: catch fish, no time limit; 69 when done, the reward to the seat's gold or the user's props);
//   any other seat a mission (66): catch MISSION_GOLD / G fish of a small type (multiple G at most
//   MISSION_GOLD) swimming in the room within mission_time seconds (a setting, 90 by default), for
//   REWARD_TIMES times the gold of those fish and the bet; 67 when caught (the reward to the seat's
//   gold) or when the time is up (failed).
//
// Only the seat's own catch counts (FishPortHandler.ResolveNet).
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;

namespace Server.Game
{
    public static class MissionRule
    {
        public const int DEFAULT_WAIT = 60;
        public const int DEFAULT_TIME = 90;
        public const int MISSION_GOLD = 6;
        public const int REWARD_TIMES = 3;
        // the client's kinds: mission 4 is the activity's, newbie task 1 is catching fish
        public const byte MISSION_KILL = 1;
        public const byte NEWBIE_KILL = 1;
        public const int NEWBIE_LEVEL = 1;
        // the newbie tasks in turn: fish type (0 any, -1 one swimming in the room), number, reward prop
        // (0 gold), its number
        private static readonly int[][] NEWBIE_TASKS =
        {
            new int[] { 0, 5, FishPortHandler.PROP_SKILL_STONE, 2 },
            new int[] { -1, 3, 0, 300 },
        };

        /// <summary>
        /// One frame of the seats' mission clocks, under the host's lock (GameTable.Update).
        /// </summary>
        public static void Tick(GameTable table)
        {
            for (int i = 0; i < GameTable.MAX_SEAT; i++)
            {
                if (table.m_arrSeats[i] != null)
                {
                    Tick(table, table.m_arrSeats[i]);
                }
            }
        }

        private static void Tick(GameTable table, GamePlayer player)
        {
            if (!player.m_bSeatChosen || !player.m_bFishLogin)
            {
                return;
            }
            if (player.m_mission != null)
            {
                player.m_iMissionLeft--;
                if (player.m_iMissionLeft <= 0)
                {
                    FinishMission(table, player, false);
                }
                return;
            }
            if (player.m_newbieTask != null)
            {
                return;
            }
            if (player.m_iMissionWait < 0)
            {
                player.m_iMissionWait = Seconds(table.m_host, "mission_wait", DEFAULT_WAIT) * 1000 / GameTable.FRAME_MS;
                return;
            }
            player.m_iMissionWait--;
            if (player.m_iMissionWait > 0 || player.m_bInLittleGame)
            {
                return;
            }
            player.m_iMissionWait = -1;
            int iNewbie = -1;
            lock (table.m_host.m_state.m_objSync)
            {
                if (player.m_user.m_iLevel <= NEWBIE_LEVEL && player.m_user.m_iNewbieTasks < NEWBIE_TASKS.Length)
                {
                    iNewbie = player.m_user.m_iNewbieTasks;
                }
            }
            if (iNewbie >= 0)
            {
                StartNewbieTask(table, player, iNewbie);
            }
            else
            {
                StartMission(table, player);
            }
        }

        private static int Seconds(GameHost host, string strKey, int iDefault)
        {
            lock (host.m_state.m_objSync)
            {
                return Math.Max(1, host.m_state.GetSetting(strKey, iDefault));
            }
        }

        // A small regular fish type swimming in the table, else one of the room's; 0 when the room
        // has none.
        private static int PickFishType(GameTable table)
        {
            List<int> lisSmall = table.m_host.m_lisRegularFish.FindAll(t => ClientData.GetFishGold(t) <= MISSION_GOLD);
            List<int> lisTypes = new List<int>();
            foreach (LiveFish fish in table.m_dicFish.Values)
            {
                if (!fish.m_bBoss && !fish.IsGroup() && lisSmall.Contains(fish.m_iFishType))
                {
                    lisTypes.Add(fish.m_iFishType);
                }
            }
            if (lisTypes.Count == 0)
            {
                lisTypes = lisSmall;
            }
            return lisTypes.Count > 0 ? lisTypes[table.m_random.Next(lisTypes.Count)] : 0;
        }

        private static void StartMission(GameTable table, GamePlayer player)
        {
            int iFishType = PickFishType(table);
            if (iFishType == 0)
            {
                return;
            }
            int iGold = ClientData.GetFishGold(iFishType);
            int iNum = MISSION_GOLD / iGold;
            player.m_iMissionID = player.m_iMissionID % 255 + 1;
            MissionStartNotice notice = new MissionStartNotice();
            notice.cMsgType = 66;
            notice.cPos = (byte)player.m_iSeat;
            notice.cMissionID = (byte)player.m_iMissionID;
            notice.cMissionType = MISSION_KILL;
            notice.iTimeLimit = Seconds(table.m_host, "mission_time", DEFAULT_TIME);
            notice.sKillTypeOrCollectPropID[0] = (ushort)iFishType;
            notice.cKillNumOrCollectNum[0] = (byte)iNum;
            notice.iRewardGoldNum = REWARD_TIMES * iNum * iGold * table.m_host.m_iBet;
            player.m_mission = notice;
            player.m_iMissionLeft = notice.iTimeLimit * 1000 / GameTable.FRAME_MS;
            player.m_dicMissionKills.Clear();
            table.SendToFish(66, notice);
            Console.WriteLine("game: user " + player.m_iUserID + " mission " + notice.cMissionID + ": " + iNum + " of fish " + iFishType
                + " in " + notice.iTimeLimit + " s for " + notice.iRewardGoldNum + " gold");
        }

        private static void StartNewbieTask(GameTable table, GamePlayer player, int iTask)
        {
            int[] arrTask = NEWBIE_TASKS[iTask];
            int iFishType = arrTask[0] < 0 ? PickFishType(table) : arrTask[0];
            UdpNewPlayerTaskMsg msg = new UdpNewPlayerTaskMsg();
            msg.cMsgType = 68;
            msg.cPos = (byte)player.m_iSeat;
            msg.cTaskID = (byte)(iTask + 1);
            msg.cTaskType = NEWBIE_KILL;
            msg.usTargetID = (ushort)iFishType;
            msg.usTargetNum = (ushort)arrTask[1];
            msg.usRewardID = (ushort)arrTask[2];
            msg.usRewardNum = (ushort)arrTask[3];
            player.m_newbieTask = msg;
            player.m_iNewbieCaught = 0;
            table.SendToFish(68, msg);
            Console.WriteLine("game: user " + player.m_iUserID + " newbie task " + msg.cTaskID + ": " + msg.usTargetNum + " of fish " + iFishType);
        }

        /// <summary>
        /// A fish of the type caught by the seat (under the host's lock, after its death was sent):
        /// counts for the seat's mission or newbie task, which ends when all is caught.
        /// </summary>
        public static void CountKill(GameHost host, GamePlayer player, int iFishType)
        {
            GameTable table = player.m_table;
            MissionStartNotice mission = player.m_mission;
            if (mission != null)
            {
                int iCaught;
                player.m_dicMissionKills.TryGetValue(iFishType, out iCaught);
                player.m_dicMissionKills[iFishType] = iCaught + 1;
                bool bDone = true;
                for (int i = 0; i < mission.sKillTypeOrCollectPropID.Length; i++)
                {
                    int iNeed = mission.cKillNumOrCollectNum[i];
                    player.m_dicMissionKills.TryGetValue(mission.sKillTypeOrCollectPropID[i], out iCaught);
                    if (iNeed > 0 && iCaught < iNeed)
                    {
                        bDone = false;
                    }
                }
                if (bDone)
                {
                    FinishMission(table, player, true);
                }
                return;
            }
            UdpNewPlayerTaskMsg task = player.m_newbieTask;
            if (task == null || (task.usTargetID != 0 && task.usTargetID != iFishType))
            {
                return;
            }
            player.m_iNewbieCaught++;
            if (player.m_iNewbieCaught < task.usTargetNum)
            {
                return;
            }
            lock (host.m_state.m_objSync)
            {
                player.m_user.m_iNewbieTasks++;
                if (task.usRewardID != 0)
                {
                    player.m_user.AddProp(task.usRewardID, task.usRewardNum);
                }
            }
            if (task.usRewardID == 0)
            {
                player.m_iGold += task.usRewardNum;
            }
            player.m_newbieTask = null;
            UdpNewPlayerTaskMsg done = task;
            done.cMsgType = 69;
            table.SendToFish(69, done);
            Console.WriteLine("game: user " + player.m_iUserID + " newbie task " + task.cTaskID + " done: prop " + task.usRewardID + " x" + task.usRewardNum);
        }

        private static void FinishMission(GameTable table, GamePlayer player, bool bCaught)
        {
            MissionStartNotice mission = player.m_mission;
            MissionFinishNotice notice = new MissionFinishNotice();
            notice.cMsgType = 67;
            notice.cPos = (byte)player.m_iSeat;
            notice.cResultFlag = (byte)(bCaught ? 1 : 0);
            notice.iRewardGoldNum = bCaught ? mission.iRewardGoldNum : 0;
            // in an activity room the reward's gold multiples are the seat's match points too, which
            // the client shows and adds from sPropNum[0]
            notice.sPropNum[0] = (short)ActivityRule.Score(table.m_host, player, notice.iRewardGoldNum / table.m_host.m_iBet);
            player.m_iGold += notice.iRewardGoldNum;
            player.m_mission = null;
            player.m_dicMissionKills.Clear();
            table.SendToFish(67, notice);
            Console.WriteLine("game: user " + player.m_iUserID + " mission " + mission.cMissionID + (bCaught ? " done: " + notice.iRewardGoldNum + " gold" : " failed"));
        }
    }
}
