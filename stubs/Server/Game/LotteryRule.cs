// Stand-in for the game server (not a rebuild of it): the lottery ("lucky bottle") of the rooms.
// The real server's rule is its own; this one is plain and follows what the client shows:
//
//   every room of the client's room list that the client can find by its bet (BY_RoomProfiles.
//   GetRoomConfByBet) has a lottery, at most five: it needs NEED_PER_BET x bet of lottery money
//   and has six prizes (PRIZES). A fish of base gold MIN_FISH_GOLD or more caught by a player of
//   level LOTTERY_LEVEL or more puts a tenth of its gold (times the bet) aside as lottery money,
//   as the client does (BY_GameUdpGunCommand), while it is below the room's need. A draw (117)
//   takes the need of the chosen room, gives one of its six prizes at random, and may be made
//   DRAWS_A_DAY times a day.
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;

namespace Server.Game
{
    public static class LotteryRule
    {
        public const int LOTTERY_LEVEL = 1;
        public const int NEED_PER_BET = 3000;
        public const int MIN_FISH_GOLD = 300;
        public const int DRAWS_A_DAY = 3;
        public const int MAX_ROOMS = 5;
        // the six prizes of every lottery: prop id, number (prop 1 are the points of the draw)
        public static readonly int[,] PRIZES = new int[6, 2]
        {
            { 1, 10 }, { 222, 1 }, { 300, 1 }, { 301, 2 }, { 364, 1 }, { 1, 50 }
        };
        // draw answers (cRes): 10 + draws left when won, else these
        public const byte RES_NOT_FULL = 1;
        public const byte RES_FAILED = 2;
        public const byte RES_NO_DRAWS = 3;
        public const byte RES_PAID_OUT = 4;
        public const byte RES_WON = 10;

        /// <summary>The bets of the lottery rooms, smallest first.</summary>
        public static List<int> LotteryBets()
        {
            List<int> lisBets = new List<int>();
            foreach (RoomAttribute room in BY_RoomProfiles.m_dicRoomAttri.Values)
            {
                if (BY_RoomProfiles.GetRoomConfByBet(room.m_iRoomBet) != null && room.m_iRoomBet > 0 && room.m_iRoomBet < 256 && !lisBets.Contains(room.m_iRoomBet))
                {
                    lisBets.Add(room.m_iRoomBet);
                }
            }
            lisBets.Sort();
            if (lisBets.Count > MAX_ROOMS)
            {
                lisBets.RemoveRange(MAX_ROOMS, lisBets.Count - MAX_ROOMS);
            }
            return lisBets;
        }

        /// <summary>The lottery part of the room's bet notice (112).</summary>
        public static void Fill(ref BetValueInfoNotice notice)
        {
            List<int> lisBets = LotteryBets();
            notice.cLotteryLev = (byte)LOTTERY_LEVEL;
            notice.cShowLottery = (byte)(lisBets.Count > 0 ? 1 : 0);
            notice.iLotteryRoomMoney = new uint[5];
            uint[][] arrPrizes = new uint[5][];
            for (int m = 0; m < 5; m++)
            {
                arrPrizes[m] = new uint[6];
                if (m >= lisBets.Count)
                {
                    continue;
                }
                notice.iLotteryRoomMoney[m] = ((uint)lisBets[m] << 24) | ((uint)NeedMoney(lisBets[m]) & 0xFFFFFF);
                for (int n = 0; n < 6; n++)
                {
                    arrPrizes[m][n] = ((uint)PRIZES[n, 0] << 20) | ((uint)PRIZES[n, 1] & 0xFFFFF);
                }
            }
            notice.iLotteryPropIDNum1 = arrPrizes[0];
            notice.iLotteryPropIDNum2 = arrPrizes[1];
            notice.iLotteryPropIDNum3 = arrPrizes[2];
            notice.iLotteryPropIDNum4 = arrPrizes[3];
            notice.iLotteryPropIDNum5 = arrPrizes[4];
        }

        public static int NeedMoney(int iBet)
        {
            return NEED_PER_BET * iBet;
        }

        /// <summary>
        /// The most lottery money a catch in this room fills up to: the room's need when the room
        /// is the lottery room of its bet (as the client's m_iLotteryLeijiMoneyMax), else 0.
        /// </summary>
        public static int RoomMax(GameHost host)
        {
            RoomAttribute room = BY_RoomProfiles.GetRoomConfByBet(host.m_iBet);
            if (room == null || room.m_iRoomID != host.m_iRoomType || !LotteryBets().Contains(host.m_iBet))
            {
                return 0;
            }
            return NeedMoney(host.m_iBet);
        }

        /// <summary>
        /// The part of a caught fish's base gold that goes to the catcher's lottery money (added to
        /// it, times the bet); the rest is paid. Under the host's lock.
        /// </summary>
        public static int Share(GameHost host, GamePlayer player, int iFishGold)
        {
            if (iFishGold < MIN_FISH_GOLD || player.m_iLevel < LOTTERY_LEVEL)
            {
                return 0;
            }
            lock (host.m_state.m_objSync)
            {
                if (player.m_user.m_iLotteryMoney >= RoomMax(host))
                {
                    return 0;
                }
                int iShare = (int)(iFishGold * 0.1f);
                player.m_user.m_iLotteryMoney += iShare * host.m_iBet;
                return iShare;
            }
        }

        /// <summary>Draws the user has left today (under ServerState.m_objSync).</summary>
        public static int DrawsLeft(ServerUser user)
        {
            int iToday = Today();
            if (user.m_iLotteryDay != iToday)
            {
                user.m_iLotteryDay = iToday;
                user.m_iLotteryDraws = 0;
            }
            return Math.Max(0, DRAWS_A_DAY - user.m_iLotteryDraws);
        }

        /// <summary>
        /// 117: a draw in the lottery room of the bet asked for. Below the lottery level the money
        /// put aside is paid out as gold instead (4).
        /// </summary>
        public static LeijiLotteryMsg Draw(GameHost host, GamePlayer player, LeijiLotteryMsg req)
        {
            LeijiLotteryMsg res = req;
            res.cMsgType = 117;
            res.cLotteryIndex = 0;
            lock (host.m_state.m_objSync)
            {
                ServerUser user = player.m_user;
                int iLeft = DrawsLeft(user);
                if (player.m_iLevel < LOTTERY_LEVEL)
                {
                    res.cRes = user.m_iLotteryMoney > 0 ? RES_PAID_OUT : RES_NOT_FULL;
                    player.m_iGold += user.m_iLotteryMoney;
                    user.m_iLotteryMoney = 0;
                }
                else if (!LotteryBets().Contains(req.cBetVlaue))
                {
                    res.cRes = RES_FAILED;
                }
                else if (iLeft <= 0)
                {
                    res.cRes = RES_NO_DRAWS;
                }
                else if (user.m_iLotteryMoney < NeedMoney(req.cBetVlaue))
                {
                    res.cRes = RES_NOT_FULL;
                }
                else
                {
                    int iIndex = player.m_table.m_random.Next(6);
                    user.m_iLotteryMoney -= NeedMoney(req.cBetVlaue);
                    user.m_iLotteryDraws++;
                    user.AddProp(PRIZES[iIndex, 0], PRIZES[iIndex, 1]);
                    res.cLotteryIndex = (byte)iIndex;
                    res.cRes = (byte)(RES_WON + iLeft - 1);
                }
                res.iLeijiMoney = (uint)user.m_iLotteryMoney;
            }
            return res;
        }

        private static int Today()
        {
            DateTime now = DateTime.Now;
            return now.Year * 10000 + now.Month * 100 + now.Day;
        }
    }
}
