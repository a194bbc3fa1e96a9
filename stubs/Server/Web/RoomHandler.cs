// Stand-in for the lobby web server (not a rebuild): the room list (42), which sends the client
// to the game server stand-in on 127.0.0.1, and the proxy list (56, none).
using System.Collections.Generic;
using System.Net;
using PokerUtil;
using Happy_BuYu.Lobby;

namespace Server.Web
{
    public static class RoomHandler
    {
        public const int MSG_ROOM_LIST = 42;
        public const int MSG_PROXY_INFO = 56;

        public static void Register(WebRouter pRouter)
        {
            pRouter.AddLobby(MSG_ROOM_LIST, GetRoomList);
            pRouter.AddLobby(MSG_PROXY_INFO, GetProxyInfo);
        }

        /// <summary>
        /// Header, the servers, the rooms, one online entry per room (its server and open hours),
        /// the servers' intranet addresses (the same), then an empty proxy list.
        /// </summary>
        private static byte[] GetRoomList(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<GetRoomListInfoReqDef>(arrMsg);
            List<SingleServersIPDef2> lisServers = new List<SingleServersIPDef2>();
            List<SingleServersIPDef3> lisIntranet = new List<SingleServersIPDef3>();
            foreach (ServerAddress pServer in pState.m_lisServers)
            {
                SingleServersIPDef2 server = new SingleServersIPDef2();
                server.iServerId = pServer.m_iServerID;
                server.iServerIp = IpToUInt(pServer.m_strIp);
                server.iServerPort = pServer.m_iTcpPort;
                lisServers.Add(server);
                SingleServersIPDef3 intranet = new SingleServersIPDef3();
                intranet.iServerIp = server.iServerIp;
                intranet.iServerPort = server.iServerPort;
                lisIntranet.Add(intranet);
            }
            List<SingleRoomsDef2> lisRooms = new List<SingleRoomsDef2>();
            List<SingleRoomOnlineDef2> lisOnline = new List<SingleRoomOnlineDef2>();
            foreach (ServerRoom pRoom in pState.m_lisRooms)
            {
                SingleRoomsDef2 room = new SingleRoomsDef2();
                room.iRoomId = pRoom.m_iRoomID;
                room.iMoneyLimit = pRoom.m_iMinMoney;
                room.iMaxMoneyLimit = pRoom.m_iMaxMoney;
                room.iChecked = pRoom.m_bChecked ? 1 : 0;
                room.iIfFreeRoom = pRoom.m_iEnterType;
                lisRooms.Add(room);
                SingleRoomOnlineDef2 online = new SingleRoomOnlineDef2();
                online.iServerId = pRoom.m_iServerID;
                online.iRoomTypeId = pRoom.m_iRoomID;
                online.iBegineTime = pRoom.m_iBeginHour;
                online.iEndTime = pRoom.m_iHours;
                lisOnline.Add(online);
            }
            RoomListInfoResDef res = new RoomListInfoResDef();
            res.iResult = 0;
            res.iSingleServersIPNum = lisServers.Count;
            res.iSingleRoomsNum = lisRooms.Count;
            res.iSingleRoomOnlineNum = lisOnline.Count;
            ProxyInfoResDef proxies = new ProxyInfoResDef();
            proxies.iCount = 0;
            return WebUtil.Pack(res, lisServers, lisRooms, lisOnline, lisIntranet, proxies);
        }

        private static byte[] GetProxyInfo(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<GetProxyInfoReqDef>(arrMsg);
            ProxyInfoResDef res = new ProxyInfoResDef();
            res.iCount = 0;
            return XConvert.ToByte(res);
        }

        // the client's IpToString reads the first part from the high byte
        private static uint IpToUInt(string strIp)
        {
            byte[] arrParts = IPAddress.Parse(strIp).GetAddressBytes();
            return ((uint)arrParts[0] << 24) | ((uint)arrParts[1] << 16) | ((uint)arrParts[2] << 8) | arrParts[3];
        }
    }
}
