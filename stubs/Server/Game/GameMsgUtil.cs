// Stand-in for the game server (not a rebuild of it): builds the messages that several handlers
// send, from the players' state. Main-connection integers go in network order where the client's
// BaseGameLogic converts them back; fish-connection messages carry none.
using System;
using System.Collections.Generic;
using System.Net;
using Happy_BuYu.Game;
using PokerCommon.Model.Msg;

namespace Server.Game
{
    /// <summary>
    /// Static helpers that turn a GamePlayer and its shared ServerUser into message structs and
    /// send them. The Send helpers share one shape. A list of parts is built whose first slot holds
    /// the count header (the first two slots for the equipment message). Records are appended while
    /// ServerState.m_objSync is held. The count is then set from the list length minus those header
    /// slots, and the header is stored back before the list goes out as one message on a main
    /// connection. For example, three seated players give cPlayerNum 3 from a list of four parts.
    /// The Build helpers copy fields, clamping blood to 0-255 and negative gold, experience and
    /// military value to zero.
    /// </summary>
    public static class GameMsgUtil
    {
        public static int UnixTime()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// A fixed-length string of a message as the client reads it: up to the first NUL.
        /// </summary>
        public static string CutString(string str)
        {
            if (str == null)
            {
                return string.Empty;
            }
            int iEnd = str.IndexOf('\0');
            return iEnd >= 0 ? str.Substring(0, iEnd) : str;
        }

        public static PlayerInfoResExtraDef BuildPlayerInfo(GamePlayer player, int iMoney)
        {
            PlayerInfoResExtraDef info = new PlayerInfoResExtraDef();
            info.iUserID = IPAddress.HostToNetworkOrder(player.m_iUserID);
            info.szNickName = player.m_strNickName;
            info.cVipType = (byte)player.m_user.m_iVip;
            info.cIconNum = (byte)player.m_iHeadIcon;
            info.cSeeTableNumExtra = 0;
            info.cIfReady = (byte)(player.m_table != null ? 1 : 0);
            info.iAreaID = 0;
            info.szAreaName = string.Empty;
            info.cLoginType = (byte)player.m_iLoginType;
            info.iAmount = 0;
            info.iMoney = IPAddress.HostToNetworkOrder(iMoney);
            info.cTableNum = (byte)(player.m_table != null ? player.m_table.m_iTableNum : 0);
            info.cTableNumExtra = (byte)(player.m_iSeat >= 0 ? player.m_iSeat : 0);
            info.iWinNum = 0;
            info.iLostNum = 0;
            info.iIntegral = IPAddress.HostToNetworkOrder(player.m_user.GetPropNum(1));
            info.iExpTime = 0;
            info.iBankIntegral = 0;
            info.iCompeteAmount = 0;
            return info;
        }

        /// <summary>
        /// 0xd0: everyone seated at the table, to everyone seated there.
        /// </summary>
        public static void SendPlayerInfoNotice(GameHost host, GameTable table)
        {
            List<object> lisParts = new List<object>();
            PlayerInfoNoticeDef notice = new PlayerInfoNoticeDef();
            lisParts.Add(notice);
            lock (host.m_state.m_objSync)
            {
                for (int i = 0; i < GameTable.MAX_SEAT; i++)
                {
                    GamePlayer player = table.m_arrSeats[i];
                    if (player != null)
                    {
                        lisParts.Add(BuildPlayerInfo(player, player.m_user.m_iMoney));
                    }
                }
            }
            notice.cPlayerNum = (byte)(lisParts.Count - 1);
            lisParts[0] = notice;
            for (int i = 0; i < GameTable.MAX_SEAT; i++)
            {
                GamePlayer player = table.m_arrSeats[i];
                if (player != null && player.m_mainSession != null)
                {
                    player.m_mainSession.Send(0xd0, lisParts);
                }
            }
        }

        /// <summary>
        /// 19: a seat's player as the fish side shows it.
        /// </summary>
        public static PlayerExtraInfoNoticeDef BuildPlayerExtraInfo(GamePlayer player)
        {
            PlayerExtraInfoNoticeDef info = new PlayerExtraInfoNoticeDef();
            info.cPos = (byte)player.m_iSeat;
            info.iUserID = (uint)player.m_iUserID;
            info.cBlood = (byte)Math.Max(0, Math.Min(255, player.m_iBlood));
            info.sBloodUpperLimit = (short)player.m_iMaxBlood;
            info.cCurGunLevel = (byte)player.m_iCurGunLevel;
            info.cMaxGunLevel = (byte)player.m_iMaxGunLevel;
            info.iGoldNum = (uint)Math.Max(0, player.m_iGold);
            info.cCurExpLevel = (byte)player.m_iLevel;
            info.iCurExpValue = (uint)Math.Max(0, player.m_iExp);
            info.cDisplayPos = (byte)player.m_iDisplayPos;
            info.cEnergyValue = (byte)player.m_iEnergy;
            info.iIceGunSkinLastTime = 0;
            info.iFashGunBaseSkinLastTime = 0;
            info.iMilitaryValue = (uint)Math.Max(0, player.m_iMilitaryValue);
            info.cGunSkin = (byte)player.m_iGunSkin;
            info.cHeadIcon = (byte)player.m_iHeadIcon;
            return info;
        }

        public static CurrentPlayerLevel BuildPlayerLevel(GamePlayer player)
        {
            CurrentPlayerLevel level = new CurrentPlayerLevel();
            level.cPlayerPos = (byte)player.m_iSeat;
            level.iPlayerLevel = player.m_iLevel;
            level.iPlayerExp = player.m_iExp;
            return level;
        }

        /// <summary>
        /// 0x25: the props the user holds.
        /// </summary>
        public static void SendProps(GameHost host, GamePlayer player)
        {
            List<object> lisParts = new List<object>();
            BuYuUserPropInfoResDef head = new BuYuUserPropInfoResDef();
            lisParts.Add(head);
            lock (host.m_state.m_objSync)
            {
                foreach (ServerProp prop in player.m_user.m_dicProps.Values)
                {
                    // an activity room sends its activity props with the activity configuration (126)
                    if (ActivityRule.IsActivityRoom(host) && ActivityRule.IsActivityProp(prop.m_iPropID))
                    {
                        continue;
                    }
                    PropInfoDef info = new PropInfoDef();
                    info.iPropID = prop.m_iPropID;
                    info.iPropNum = prop.m_iNum;
                    info.iPropUsed = prop.m_iUsed;
                    info.iLastTime = prop.m_iLastTime;
                    lisParts.Add(info);
                }
            }
            head.iAllPropNum = lisParts.Count - 1;
            lisParts[0] = head;
            player.m_mainSession.Send(0x25, lisParts);
        }

        public static UserWeapon BuildWeapon(ServerEquip equip)
        {
            UserWeapon weapon = new UserWeapon();
            weapon.iUWID = (uint)equip.m_iUUID;
            weapon.iLastTime = 0;
            weapon.sPropID = (short)equip.m_iEquipmentID;
            weapon.sWearNum = 0;
            weapon.cLevelNum = (byte)equip.m_iLevel;
            weapon.cPropUsed = (byte)(equip.m_bEquipped ? 1 : 0);
            weapon.sExperienceNum = (short)equip.m_iExp;
            return weapon;
        }

        /// <summary>
        /// 0x4f child 12: the user's equipment.
        /// </summary>
        public static void SendWeapons(GameHost host, GamePlayer player)
        {
            List<object> lisParts = new List<object>();
            FishMainInfoResDef head = new FishMainInfoResDef();
            head.cChildTypeMsg = 12;
            lisParts.Add(head);
            UserWeaponRes res = new UserWeaponRes();
            lisParts.Add(res);
            lock (host.m_state.m_objSync)
            {
                for (int i = 0; i < player.m_user.m_lisEquips.Count; i++)
                {
                    lisParts.Add(BuildWeapon(player.m_user.m_lisEquips[i]));
                }
            }
            res.iAllWeaponNum = lisParts.Count - 2;
            lisParts[1] = res;
            player.m_mainSession.Send(0x4f, lisParts);
        }
    }
}
