// Stand-in for the game server (not a rebuild of it): the activity of the activity rooms (the
// client's BY_ActivityRoom: Rainbow Island rooms 3 and 4). Snowballs (prop 622) are bought with
// activity coins (prop 5); gift boxes (620) and socks (621) open into the seeded box rewards.
// The activity props live in the user's props; in an activity room they reach the client with
// the activity configuration (126), not with the prop list (0x25).
//
// The match (125): a table of an activity room runs matches of MATCH_SECONDS of the room's clock,
// one after the other. Every shot there is a snowball (one is taken from the user; none held, the
// shot fails). A seat scores the gold multiples of the fish its nets kill (the client's score
// panel adds them from the low 29 bits of the net's answer, 6/39); each score goes to the table
// (125, running). At the end of a match each seat that shot in it gets its result (125, over):
// the score, the final score with the room's and the seat's military rank's additions (the
// client's result panel), and the day's best final score; the seats are ranked by final score
// (logged). Then the next match starts.
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;

namespace Server.Game
{
    public static class ActivityRule
    {
        public const int PROP_BOX = 620;
        public const int PROP_SOCKS = 621;
        public const int PROP_SNOWBALL = 622;
        // snowballs an activity coin buys, and the coin prices of the exchange's three offers
        public const int SNOWBALLS_PER_COIN = 10;
        public static readonly int[] BUY_PRICES = { 1, 5, 10 };
        // score addition of the room and of each military rank (percent), shots of a match
        public const int ROOM_ADDITION = 10;
        public static readonly int[] MILITARY_ADDITIONS = { 0, 5, 10, 15, 20, 25, 30 };
        public const int MATCH_SHOT_NUM = 100;
        // the match: its length on the room's clock, and its statuses (cMatchStatus)
        public const int MATCH_SECONDS = 300;
        public const byte MATCH_RUNNING = 1;
        public const byte MATCH_OVER = 2;
        // boxes and socks opened at once at most (the client's reward grid)
        public const int MAX_OPEN = 12;
        public const int OPEN_OK = 0;
        public const int OPEN_NOT_ACTIVITY = 1;
        public const int OPEN_NOT_ENOUGH = 2;
        // seeded box reward types (as the web stand-in's box opening)
        public const int AWARD_POINTS = 0;
        public const int AWARD_PROP = 2;
        public const int AWARD_YUANBAO = 4;

        public static bool IsActivityRoom(GameHost host)
        {
            return host.m_iRoomType == 3 || host.m_iRoomType == 4;
        }

        public static bool IsActivityProp(int iPropID)
        {
            return iPropID == PROP_BOX || iPropID == PROP_SOCKS || iPropID == PROP_SNOWBALL;
        }

        /// <summary>
        /// 126 after the fish login in an activity room: the exchange's prices, the additions, the
        /// match and the seat's activity props.
        /// </summary>
        public static void SendConfig(GameHost host, GamePlayer player)
        {
            if (!IsActivityRoom(host))
            {
                return;
            }
            ActivityConfigMsg msg = new ActivityConfigMsg();
            msg.cMsgType = 126;
            msg.cActivityBuyPrice = new byte[BUY_PRICES.Length];
            for (int i = 0; i < BUY_PRICES.Length; i++)
            {
                msg.cActivityBuyPrice[i] = (byte)BUY_PRICES[i];
            }
            msg.cActivityBuyNum = (byte)SNOWBALLS_PER_COIN;
            msg.cRoomAddition = (byte)ROOM_ADDITION;
            msg.cMilitaryAddition = new byte[MILITARY_ADDITIONS.Length];
            for (int i = 0; i < MILITARY_ADDITIONS.Length; i++)
            {
                msg.cMilitaryAddition[i] = (byte)MILITARY_ADDITIONS[i];
            }
            msg.usMatchShotNum = (ushort)MATCH_SHOT_NUM;
            // the match runs through the day
            DateTime today = DateTime.UtcNow.Date;
            msg.uiScoreBeginTime = (uint)(today - DateTime.UnixEpoch).TotalSeconds;
            msg.uiScoreEndTime = msg.uiScoreBeginTime + 24 * 3600 - 1;
            lock (host.m_state.m_objSync)
            {
                msg.iActivityBulletNum = player.m_user.GetPropNum(PROP_SNOWBALL);
                msg.iActivityBagNum = player.m_user.GetPropNum(PROP_SOCKS);
                msg.iActivityBoxNum = player.m_user.GetPropNum(PROP_BOX);
            }
            player.m_fishSession.Send(126, msg);
            // the scores of the match so far
            GameTable table = player.m_table;
            for (int i = 0; i < GameTable.MAX_SEAT; i++)
            {
                GamePlayer other = table.m_arrSeats[i];
                if (other != null && other != player && other.m_iActivityScore > 0)
                {
                    player.m_fishSession.Send(125, BuildScore(host, other, MATCH_RUNNING));
                }
            }
        }

        /// <summary>
        /// 5 in an activity room: the shot is a snowball, taken from the user and counted in the
        /// seat's match; false when none is held (the shot fails).
        /// </summary>
        public static bool Shoot(GameHost host, GamePlayer player)
        {
            if (!IsActivityRoom(host))
            {
                return true;
            }
            lock (host.m_state.m_objSync)
            {
                if (!player.m_user.UseProp(PROP_SNOWBALL, 1))
                {
                    return false;
                }
            }
            player.m_iActivityShots++;
            return true;
        }

        /// <summary>
        /// A catch of the seat (its gold multiples): in an activity room they are the seat's points
        /// in the match, returned for the net's answer; elsewhere 0.
        /// </summary>
        public static int Score(GameHost host, GamePlayer player, int iGoldBase)
        {
            if (!IsActivityRoom(host) || iGoldBase <= 0)
            {
                return 0;
            }
            player.m_iActivityScore += iGoldBase;
            return iGoldBase;
        }

        /// <summary>125 to the table: the seat's match (running or over).</summary>
        public static void SendScore(GameHost host, GamePlayer player, byte cStatus)
        {
            player.m_table.SendToFish(125, BuildScore(host, player, cStatus));
        }

        // The seat's score and final score, the day's best (under the host's lock).
        private static ActivityScoreMsg BuildScore(GameHost host, GamePlayer player, byte cStatus)
        {
            ActivityScoreMsg msg = new ActivityScoreMsg();
            msg.cMsgType = 125;
            msg.cPos = (byte)player.m_iSeat;
            msg.cMatchStatus = cStatus;
            msg.usShotNum = (ushort)Math.Min(ushort.MaxValue, player.m_iActivityShots);
            msg.uiActivityScore = (uint)player.m_iActivityScore;
            msg.uiActivityFinalScore = (uint)FinalScore(player);
            lock (host.m_state.m_objSync)
            {
                msg.uiActivityTodayMaxScore = (uint)(player.m_user.m_iActivityDay == Today() ? player.m_user.m_iActivityBest : 0);
            }
            return msg;
        }

        /// <summary>
        /// The score with the room's addition and that of the seat's military rank (percent, as the
        /// client's score and result panels add them).
        /// </summary>
        public static int FinalScore(GamePlayer player)
        {
            int iAddition = ROOM_ADDITION;
            MilitaryRankAttribute rank = ClientData.GetMilitaryRank(player.m_iMilitaryValue);
            if (rank != null && rank.iLevel > 0)
            {
                iAddition += MILITARY_ADDITIONS[Math.Min(rank.iLevel, MILITARY_ADDITIONS.Length) - 1];
            }
            return (int)((long)player.m_iActivityScore * (100 + iAddition) / 100);
        }

        /// <summary>
        /// One frame of a table of an activity room: the first starts its match; at the match's
        /// end (m_iActivityMatchEnd on the room's clock) the seats get their results and the next
        /// match starts.
        /// </summary>
        public static void Tick(GameTable table)
        {
            GameHost host = table.m_host;
            if (!IsActivityRoom(host))
            {
                return;
            }
            int iNow = GameMsgUtil.UnixTime();
            if (table.m_iActivityMatchEnd == 0)
            {
                table.m_iActivityMatchEnd = iNow + MATCH_SECONDS;
                return;
            }
            if (iNow < table.m_iActivityMatchEnd)
            {
                return;
            }
            List<GamePlayer> lisRanked = new List<GamePlayer>();
            for (int i = 0; i < GameTable.MAX_SEAT; i++)
            {
                GamePlayer player = table.m_arrSeats[i];
                if (player != null && player.m_bFishLogin && player.m_iActivityShots > 0)
                {
                    lisRanked.Add(player);
                }
            }
            lisRanked.Sort((a, b) => FinalScore(b).CompareTo(FinalScore(a)));
            for (int i = 0; i < lisRanked.Count; i++)
            {
                GamePlayer player = lisRanked[i];
                int iFinal = FinalScore(player);
                lock (host.m_state.m_objSync)
                {
                    ServerUser user = player.m_user;
                    if (user.m_iActivityDay != Today())
                    {
                        user.m_iActivityDay = Today();
                        user.m_iActivityBest = 0;
                    }
                    user.m_iActivityBest = Math.Max(user.m_iActivityBest, iFinal);
                }
                SendScore(host, player, MATCH_OVER);
                Console.WriteLine("game: activity match of table " + table.m_iTableNum + ": " + (i + 1) + ". user " + player.m_iUserID
                    + " score " + player.m_iActivityScore + " final " + iFinal + " in " + player.m_iActivityShots + " shots");
                player.m_iActivityScore = 0;
                player.m_iActivityShots = 0;
            }
            table.m_iActivityMatchEnd = iNow + MATCH_SECONDS;
        }

        private static int Today()
        {
            DateTime now = DateTime.Now;
            return now.Year * 10000 + now.Month * 100 + now.Day;
        }

        /// <summary>
        /// Snowballs a purchase of iCoins activity coins gives (BuyPropReq 100, cost type 3).
        /// </summary>
        public static int SnowballsFor(int iCoins)
        {
            return iCoins * SNOWBALLS_PER_COIN;
        }

        /// <summary>
        /// 127: opens the boxes and socks asked for, when the room runs the activity and the user
        /// holds them; each gives the next seeded reward of its prop (gold to the seat, props to the
        /// user), sent back as one ActivityPropInfo each, boxes first.
        /// </summary>
        public static void OpenBoxes(GameHost host, GamePlayer player, ActivityOpenBoxMsg req)
        {
            ActivityOpenBoxMsg res = req;
            res.cMsgType = 127;
            res.cPos = (byte)player.m_iSeat;
            res.usBoxID = PROP_BOX;
            res.usSocksID = PROP_SOCKS;
            List<object> lisParts = new List<object>();
            lisParts.Add(res);
            int iBoxes = req.cOpenBoxNum;
            int iSocks = req.cOpenSocksNum;
            lock (host.m_state.m_objSync)
            {
                ServerUser user = player.m_user;
                if (!IsActivityRoom(host))
                {
                    res.cRes = OPEN_NOT_ACTIVITY;
                }
                else if (iBoxes + iSocks == 0 || iBoxes + iSocks > MAX_OPEN
                    || user.GetPropNum(PROP_BOX) < iBoxes || user.GetPropNum(PROP_SOCKS) < iSocks)
                {
                    res.cRes = OPEN_NOT_ENOUGH;
                }
                else
                {
                    res.cRes = OPEN_OK;
                    user.UseProp(PROP_BOX, iBoxes);
                    user.UseProp(PROP_SOCKS, iSocks);
                    for (int i = 0; i < iBoxes + iSocks; i++)
                    {
                        lisParts.Add(Open(host.m_state, player, i < iBoxes ? PROP_BOX : PROP_SOCKS));
                    }
                }
            }
            if (res.cRes != OPEN_OK)
            {
                res.cOpenBoxNum = 0;
                res.cOpenSocksNum = 0;
            }
            lisParts[0] = res;
            player.m_fishSession.Send(127, lisParts);
            Console.WriteLine("game: user " + player.m_iUserID + " opens " + iBoxes + " boxes and " + iSocks + " socks: result " + res.cRes);
        }

        // One opening of a box prop: its seeded rewards in turn (under m_objSync).
        private static ActivityPropInfo Open(ServerState state, GamePlayer player, int iBox)
        {
            ActivityPropInfo info = new ActivityPropInfo();
            List<ServerReward> lisRewards = state.m_lisBoxRewards.FindAll(r => r.m_strKey == iBox.ToString());
            if (lisRewards.Count == 0)
            {
                return info;
            }
            int iOpened;
            player.m_user.m_dicBoxOpens.TryGetValue(iBox, out iOpened);
            player.m_user.m_dicBoxOpens[iBox] = iOpened + 1;
            ServerReward reward = lisRewards[iOpened % lisRewards.Count];
            switch (reward.m_iType)
            {
                case AWARD_POINTS:
                    // prop 0 in the game: gold at the seat
                    player.m_iGold += reward.m_iNum;
                    info.usPropID = 0;
                    break;
                case AWARD_YUANBAO:
                    player.m_user.AddProp(1, reward.m_iNum);
                    info.usPropID = 1;
                    break;
                default:
                    player.m_user.AddProp(reward.m_iPropID, reward.m_iNum);
                    info.usPropID = (ushort)reward.m_iPropID;
                    break;
            }
            info.usPropNum = (ushort)reward.m_iNum;
            return info;
        }
    }
}
