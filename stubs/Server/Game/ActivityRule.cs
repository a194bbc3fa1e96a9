// Stand-in for the game server (not a rebuild of it): the activity of the activity rooms (the
// client's BY_ActivityRoom: Rainbow Island rooms 3 and 4). Snowballs (prop 622) are bought with
// activity coins (prop 5); gift boxes (620) and socks (621) open into the seeded box rewards.
// The activity props live in the user's props; in an activity room they reach the client with
// the activity configuration (126), not with the prop list (0x25).
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;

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
