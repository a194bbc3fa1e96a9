// Stand-in for the game server (not a rebuild of it): the statuses of a seat's gun (34 appears,
// 33 ends). The real server's rule is its own; this one is plain and follows what the client
// knows of them (BY_GameGlobalParam.GunStatus, BY_GameUdpGunCommand case 34):
//
//   a status comes from what the seat did: the violent skill (101) or card (306) gives violent (2,
//   the gun level times VIOLENT_LEVEL_MUCH), the speed skill (102) or card (305) rapid fire (3,
//   SPEED_FRAMES frames less between shots), the lesser cards a fish drops give the lesser ones
//   (307 weak speed 8: WEAK_SPEED_FRAMES less; 308 weak violent 7, "double": the level times
//   WEAK_LEVEL_MUCH; the client shows them as speed and violent), the blood skill (106) gives
//   blood at once (13, a BLOOD_PART of the seat's most), the lock skill (107) locks fish (16).
//   A status lasts STATUS_SECONDS (violent and speed longer by the seat's military rank's
//   iAddViolentTime / iAddSpeedTime), counted on the room's frame clock; its end is told (33).
//   While a status changes the gun level, the seat may fire up to its highest level times it.
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;

namespace Server.Game
{
    public static class GunStatusRule
    {
        public const int STATUS_SECONDS = 10;
        public const int BLOOD_SECONDS = 1;
        // gun level multipliers in tenths (the 6 low bits of iExtraData)
        public const int LEVEL_MUCH_ONE = 10;
        public const int VIOLENT_LEVEL_MUCH = 20;
        public const int WEAK_LEVEL_MUCH = 15;
        public const int SPEED_FRAMES = 2;
        public const int WEAK_SPEED_FRAMES = 1;
        public const int BLOOD_PART = 2;

        /// <summary>
        /// 37 paid: the status of the skill, if it has one.
        /// </summary>
        public static void OnSkill(GamePlayer player, int iSkillID)
        {
            switch (iSkillID)
            {
                case (int)BY_GameGlobalParam.GunSkillType.I_VIOLENT_SKILL:
                    Appear(player, (int)BY_GameGlobalParam.GunStatus.GUNBASE_VIOLENT_STATUS);
                    break;
                case (int)BY_GameGlobalParam.GunSkillType.I_ADD_SPEED_SKILL:
                    Appear(player, (int)BY_GameGlobalParam.GunStatus.GUNBASE_SPEED_STATUS);
                    break;
                case (int)BY_GameGlobalParam.GunSkillType.I_ADD_BLOOD_SKILL:
                    Appear(player, (int)BY_GameGlobalParam.GunStatus.GUN_SKILL_BLOOD_STATUS);
                    break;
                case (int)BY_GameGlobalParam.GunSkillType.I_LOCK_SKILL:
                    Appear(player, (int)BY_GameGlobalParam.GunStatus.GUN_LOCK_STATUS);
                    break;
            }
        }

        /// <summary>
        /// 24 used: the status of a card, if it is one.
        /// </summary>
        public static void OnProp(GamePlayer player, int iPropID)
        {
            switch (iPropID)
            {
                case BY_PropManage.m_sc_iViolentCardID:
                    Appear(player, (int)BY_GameGlobalParam.GunStatus.GUNBASE_VIOLENT_STATUS);
                    break;
                case BY_PropManage.m_sc_iAddSpeedCardID:
                    Appear(player, (int)BY_GameGlobalParam.GunStatus.GUNBASE_SPEED_STATUS);
                    break;
                case BY_PropManage.m_sc_iWeakAddSpeedCardID:
                    Appear(player, (int)BY_GameGlobalParam.GunStatus.GUNBASE_WEAK_SPEED_STATUS);
                    break;
                case BY_PropManage.m_sc_iWeakViolentCardID:
                    Appear(player, (int)BY_GameGlobalParam.GunStatus.GUNBASE_WEAK_VIOLENT_STATUS);
                    break;
            }
        }

        /// <summary>Gun level multiplier of a status, in tenths.</summary>
        public static int LevelMuch(int iStatus)
        {
            switch (iStatus)
            {
                case (int)BY_GameGlobalParam.GunStatus.GUNBASE_VIOLENT_STATUS:
                    return VIOLENT_LEVEL_MUCH;
                case (int)BY_GameGlobalParam.GunStatus.GUNBASE_WEAK_VIOLENT_STATUS:
                    return WEAK_LEVEL_MUCH;
                default:
                    return LEVEL_MUCH_ONE;
            }
        }

        /// <summary>
        /// The highest level the seat may fire: its maximum times the multiplier of a status on.
        /// </summary>
        public static int MaxGunLevel(GamePlayer player)
        {
            foreach (int iStatus in player.m_dicGunStatus.Keys)
            {
                int iMuch = LevelMuch(iStatus);
                if (iMuch != LEVEL_MUCH_ONE)
                {
                    return player.m_iMaxGunLevel * iMuch / LEVEL_MUCH_ONE;
                }
            }
            return player.m_iMaxGunLevel;
        }

        // Seconds a status lasts for the seat.
        private static int Seconds(GamePlayer player, int iStatus)
        {
            MilitaryRankAttribute rank = ClientData.GetMilitaryRank(player.m_iMilitaryValue);
            switch (iStatus)
            {
                case (int)BY_GameGlobalParam.GunStatus.GUNBASE_VIOLENT_STATUS:
                    return STATUS_SECONDS + (rank != null ? rank.iAddViolentTime : 0);
                case (int)BY_GameGlobalParam.GunStatus.GUNBASE_SPEED_STATUS:
                    return STATUS_SECONDS + (rank != null ? rank.iAddSpeedTime : 0);
                case (int)BY_GameGlobalParam.GunStatus.GUN_SKILL_BLOOD_STATUS:
                    return BLOOD_SECONDS;
                default:
                    return STATUS_SECONDS;
            }
        }

        /// <summary>
        /// 34 to the table: the status appears on the seat's gun (again: its time starts over).
        /// </summary>
        public static void Appear(GamePlayer player, int iStatus)
        {
            GameTable table = player.m_table;
            if (table == null)
            {
                return;
            }
            int iSeconds = Math.Min(0x7F, Seconds(player, iStatus));
            int iBloodChange = 0;
            if (iStatus == (int)BY_GameGlobalParam.GunStatus.GUN_SKILL_BLOOD_STATUS)
            {
                iBloodChange = Math.Min(player.m_iMaxBlood / BLOOD_PART, Math.Max(0, player.m_iMaxBlood - player.m_iBlood));
                player.m_iBlood += iBloodChange;
            }
            int iFaster = 0;
            if (iStatus == (int)BY_GameGlobalParam.GunStatus.GUNBASE_SPEED_STATUS)
            {
                MilitaryRankAttribute rank = ClientData.GetMilitaryRank(player.m_iMilitaryValue);
                iFaster = SPEED_FRAMES + (rank != null ? rank.iAddMaxSpeed : 0);
            }
            else if (iStatus == (int)BY_GameGlobalParam.GunStatus.GUNBASE_WEAK_SPEED_STATUS)
            {
                iFaster = WEAK_SPEED_FRAMES;
            }
            if (LevelMuch(iStatus) != LEVEL_MUCH_ONE && MaxGunLevel(player) == player.m_iMaxGunLevel)
            {
                player.m_iLevelBeforeStatus = player.m_iCurGunLevel;
            }
            player.m_dicGunStatus[iStatus] = iSeconds * 1000 / GameTable.FRAME_MS;

            GunStatusAppearNoticeDef notice = new GunStatusAppearNoticeDef();
            notice.cMsgType = 34;
            // seat, status; no blood over time (interval, sign, blood 0); skills, cards, shots and
            // gun changes stay allowed (bits 9..6); the level multiplier
            notice.iExtraData = ((uint)player.m_iSeat << 30) | (((uint)iStatus & 0x7F) << 23) | (0xFu << 6)
                | ((uint)LevelMuch(iStatus) & 0x3F);
            notice.cContinuedTime = (byte)iSeconds;
            notice.cExtraDataB = (byte)iFaster;
            notice.sInstantBloodChange = (short)iBloodChange;
            table.SendToFish(34, notice);
            Console.WriteLine("game: user " + player.m_iUserID + " gun status " + iStatus + " for " + iSeconds + " s");
        }

        /// <summary>
        /// One frame of the table: the statuses whose time is over end (33 to the table); a gun
        /// left above its highest level goes back to its level before (9; the client puts it back
        /// itself only when its own count ends first).
        /// </summary>
        public static void Tick(GameTable table)
        {
            for (int i = 0; i < GameTable.MAX_SEAT; i++)
            {
                GamePlayer player = table.m_arrSeats[i];
                if (player == null || player.m_dicGunStatus.Count == 0)
                {
                    continue;
                }
                List<int> lisEnded = new List<int>();
                foreach (int iStatus in new List<int>(player.m_dicGunStatus.Keys))
                {
                    int iLeft = player.m_dicGunStatus[iStatus] - 1;
                    player.m_dicGunStatus[iStatus] = iLeft;
                    if (iLeft <= 0)
                    {
                        lisEnded.Add(iStatus);
                    }
                }
                for (int j = 0; j < lisEnded.Count; j++)
                {
                    player.m_dicGunStatus.Remove(lisEnded[j]);
                    GunStatusDisappearNoticeDef notice = new GunStatusDisappearNoticeDef();
                    notice.cMsgType = 33;
                    notice.cPos = (byte)player.m_iSeat;
                    notice.cRemoveGunStatus = (byte)lisEnded[j];
                    table.SendToFish(33, notice);
                }
                if (lisEnded.Count > 0 && player.m_iCurGunLevel > MaxGunLevel(player) && player.m_iCurGunLevel != FishPortHandler.SUPER_GUN_LEVEL)
                {
                    player.m_iCurGunLevel = Math.Max(1, Math.Min(player.m_iLevelBeforeStatus, MaxGunLevel(player)));
                    UdpChangeGunReqDef change = new UdpChangeGunReqDef();
                    change.cMsgType = 9;
                    change.cPos = (byte)player.m_iSeat;
                    change.cChangGunLevel = (byte)player.m_iCurGunLevel;
                    table.SendToFish(9, change);
                }
            }
        }
    }
}
