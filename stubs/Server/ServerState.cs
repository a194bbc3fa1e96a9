// Part of the stand-in for the game's servers (not a rebuild): the state they share, seeded from Data/seed.txt.
using System;
using System.Collections.Generic;

namespace Server
{
    /// <summary>
    /// The in-memory state shared by the web and game server stand-ins, seeded from Data/seed.txt.
    /// Every reader and writer holds lock (m_objSync).
    /// </summary>
    public class ServerState
    {
        public readonly object m_objSync = new object();

        public List<ServerUser> m_lisUsers = new List<ServerUser>();
        public List<ServerGoods> m_lisGoods = new List<ServerGoods>();
        public List<ServerGoods> m_lisSellBack = new List<ServerGoods>();
        public List<ServerMail> m_lisMails = new List<ServerMail>();
        public List<ServerRoom> m_lisRooms = new List<ServerRoom>();
        public List<ServerAddress> m_lisServers = new List<ServerAddress>();
        public List<ServerNotice> m_lisNotices = new List<ServerNotice>();
        public List<ServerReward> m_lisSignRewards = new List<ServerReward>();
        public List<ServerReward> m_lisLevelGifts = new List<ServerReward>();
        public List<ServerReward> m_lisBoxRewards = new List<ServerReward>();
        public List<ServerReward> m_lisGiftCodes = new List<ServerReward>();
        public List<ServerGiftBag> m_lisGiftBags = new List<ServerGiftBag>();
        public List<ServerStrengthen> m_lisStrengthen = new List<ServerStrengthen>();
        public List<ServerMunition> m_lisMunitions = new List<ServerMunition>();
        public Dictionary<int, string> m_dicPropNames = new Dictionary<int, string>();
        public Dictionary<string, string> m_dicSettings = new Dictionary<string, string>();

        // ports the game server stand-in listens on (set by Program from its arguments)
        public int m_iGameTcpPort;
        public int m_iGameUdpPort;

        private int m_iNextUserID = 1;
        private int m_iNextUUID = 1;

        public ServerUser FindUserById(int iUserID)
        {
            return m_lisUsers.Find(u => u.m_iUserID == iUserID);
        }

        public ServerUser FindUserByToken(int iUserID, string strToken)
        {
            ServerUser pUser = FindUserById(iUserID);
            if (pUser == null || pUser.m_strToken != strToken)
            {
                return null;
            }
            return pUser;
        }

        public ServerUser FindUserByName(string strName)
        {
            return m_lisUsers.Find(u => u.m_strName == strName);
        }

        public ServerUser FindUserByNickName(string strNickName)
        {
            return m_lisUsers.Find(u => u.m_strNickName == strNickName);
        }

        public ServerUser AddUser(ServerUser pUser)
        {
            if (pUser.m_iUserID <= 0)
            {
                pUser.m_iUserID = m_iNextUserID;
            }
            m_iNextUserID = Math.Max(m_iNextUserID, pUser.m_iUserID + 1);
            m_lisUsers.Add(pUser);
            return pUser;
        }

        /// <summary>
        /// Gives a user a new piece of equipment with a fresh uuid.
        /// </summary>
        public ServerEquip AddEquip(ServerUser pUser, int iEquipmentID, int iUUID = 0)
        {
            ServerEquip pEquip = new ServerEquip();
            pEquip.m_iUUID = iUUID > 0 ? iUUID : m_iNextUUID;
            m_iNextUUID = Math.Max(m_iNextUUID, pEquip.m_iUUID + 1);
            pEquip.m_iEquipmentID = iEquipmentID;
            pEquip.m_iLevel = 1;
            pUser.m_lisEquips.Add(pEquip);
            return pEquip;
        }

        public ServerAddress FindServer(int iServerID)
        {
            return m_lisServers.Find(s => s.m_iServerID == iServerID);
        }

        public ServerGiftBag FindGiftBag(int iGiftID)
        {
            return m_lisGiftBags.Find(g => g.m_iGiftID == iGiftID);
        }

        public int GetSetting(string strKey, int iDefault)
        {
            string strValue;
            int iValue;
            if (m_dicSettings.TryGetValue(strKey, out strValue) && int.TryParse(strValue, out iValue))
            {
                return iValue;
            }
            return iDefault;
        }

        public string GetSetting(string strKey, string strDefault)
        {
            string strValue;
            return m_dicSettings.TryGetValue(strKey, out strValue) ? strValue : strDefault;
        }

        public string GetPropName(int iPropID)
        {
            string strName;
            if (m_dicPropNames.TryGetValue(iPropID, out strName))
            {
                return strName;
            }
            return iPropID == 0 ? "波克点" : "道具" + iPropID;
        }
    }
}
