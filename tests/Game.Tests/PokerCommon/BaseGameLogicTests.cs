/*
 * Drives BaseGameLogic with server messages built from the PokerCommon message structs, then
 * checks what it writes into the shared GDUtil player and table and which internal messages it
 * sends. RecordingMsgDispatcher is registered as the default dispatcher for InsideMsgUtil, so
 * every internal message lands in its list, and tests read it back by message name through
 * Contents. Each test builds a struct, turns it into bytes with XConvert, packs a head onto it
 * with LogicDataPackDefault and hands it to HandleNetMsg; messages made of several records are
 * concatenated by hand first. Integer fields go in network byte order wherever the asserts expect
 * host values back.
 */
using System.Collections.Generic;
using System.Net;
using PokerCommon.BaseBusiness;
using PokerCommon.Model.GlobalData;
using PokerCommon.Model.Msg;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Net.Defaultimpl;
using PokerCommon.Util;
using PokerUtil;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Stands where a scene's message dispatcher would: keeps the internal messages the logic sends.
    /// </summary>
    public class RecordingMsgDispatcher : IHandleMsgDispatcher
    {
        /// <summary>
        /// The key GetKey returns; nothing else in this class reads it.
        /// </summary>
        private string m_strKey;
        /// <summary>
        /// Every message in arrival order. Network messages are keyed "net:" plus their type, and
        /// internal ones by their name. Public so tests can inspect or clear it directly.
        /// </summary>
        public List<KeyValuePair<string, object>> m_lisInsideMsg = new List<KeyValuePair<string, object>>();

        public RecordingMsgDispatcher(string strKey)
        {
            m_strKey = strKey;
        }

        /// <summary>
        /// Keeps only the bytes, under a "net:"-prefixed key, so network messages stay apart from
        /// internal message names in Contents; iLen is not kept.
        /// </summary>
        public void HandleMsgDispatcher(int iMsgType, byte[] pMsg, int iLen)
        {
            m_lisInsideMsg.Add(new KeyValuePair<string, object>("net:" + iMsgType, pMsg));
        }

        /// <summary>
        /// Empties the whole record, network and internal messages alike.
        /// </summary>
        public void ClearGameLogic()
        {
            m_lisInsideMsg.Clear();
        }

        public void HandleInteralMsgDispatcher(string sMsg, object content)
        {
            m_lisInsideMsg.Add(new KeyValuePair<string, object>(sMsg, content));
        }

        public string GetKey()
        {
            return m_strKey;
        }

        /// <summary>
        /// Collects the contents sent under exactly strMsg, in the order they were sent. An unknown
        /// name gives an empty list, which Assert.Empty and Assert.Single rely on.
        /// </summary>
        public List<object> Contents(string strMsg)
        {
            List<object> lisResult = new List<object>();
            foreach (KeyValuePair<string, object> pair in m_lisInsideMsg)
            {
                if (pair.Key == strMsg)
                {
                    lisResult.Add(pair.Value);
                }
            }
            return lisResult;
        }
    }

    /// <summary>
    /// The collection keeps these tests from running in parallel with the other classes that share
    /// GDUtil, InsideMsgUtil and the engine statics.
    /// </summary>
    [Collection("UnityEngine statics")]
    public class BaseGameLogicTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test starts with an
        /// empty recorder.
        /// </summary>
        private RecordingMsgDispatcher m_recorder = new RecordingMsgDispatcher("BaseGameLogicTests");
        private BaseGameLogic m_logic = new BaseGameLogic();

        public BaseGameLogicTests()
        {
            // Runs before every test because the constructor runs per test; the tests then read
            // and write GDUtil.myPlay and GDUtil.tableItem.
            GDUtil.init(null, null, null, false);
            // Makes the recorder the default target, so the internal messages BaseGameLogic sends
            // are recorded and can be checked by name.
            InsideMsgUtil.RegisterDefaultHandleMsgDispatcher(m_recorder);
        }

        // As the socket dispatcher hands a message over: packed with its head filled in.
        private void Handle(object msg, int iMsgType)
        {
            // XConvert lays the struct out as bytes in the same layout the logic reads back.
            byte[] pMsg = XConvert.ToByte(msg);
            LogicDataPackDefault logicDataPack = new LogicDataPackDefault();
            // Pack writes the head for iMsgType into pMsg. The type handed on is the one UnPack
            // reads back out of that head, so every Handle call also goes through the head round
            // trip.
            logicDataPack.Pack(pMsg, iMsgType);
            m_logic.HandleNetMsg(logicDataPack.UnPack(pMsg), pMsg, pMsg.Length, "BaseGameLogicTests");
        }

        private static AuthenResBaseDef AuthenRes(byte cResult)
        {
            // Fields the logic reads as 32-bit integers go in network byte order, so the asserts
            // can expect 1234, 5000, 100 and 900. The byte fields and the two server IDs are set
            // as they are.
            AuthenResBaseDef res = new AuthenResBaseDef();
            res.cResult = cResult;
            res.PlayerInfo.iUserID = IPAddress.HostToNetworkOrder(1234);
            res.PlayerInfo.szNickName = "Tester";
            res.PlayerInfo.cVipType = 2;
            res.PlayerInfo.iMoney = IPAddress.HostToNetworkOrder(5000);
            res.PlayerInfo.cTableNumExtra = 1;
            res.iMinPoint = IPAddress.HostToNetworkOrder(100);
            res.iMaxPoint = IPAddress.HostToNetworkOrder(900);
            // The server IDs are not byte-swapped; AuthenStuckInRoomAlsoNamesTheServers expects
            // them back unchanged as 7 and 8.
            res.iServerID = 7;
            res.iCenterServerID = 8;
            return res;
        }

        [Fact]
        public void AuthenSuccessFillsThePlayerAndTheTable()
        {
            // Result 0 is taken as success: the player and the table bounds are filled, and only
            // the success message is sent.
            Handle(AuthenRes(0), 0xe8);

            FactoryPlayerNode myPlay = GDUtil.myPlay;
            Assert.Equal(1234, myPlay.m_iUserID);
            // The nickname comes back padded with '\0', so it is trimmed before comparing.
            Assert.Equal("Tester", myPlay.m_strNickName.TrimEnd('\0'));
            Assert.Equal(2, myPlay.m_iVipType);
            Assert.Equal(5000, myPlay.m_iMoney);
            Assert.Equal(1, myPlay.m_iTableNumExtra);
            Assert.Equal(100, GDUtil.tableItem.m_iMinPoint);
            Assert.Equal(900, GDUtil.tableItem.m_iMaxPoint);
            Assert.Single(m_recorder.Contents(BaseGameLogic.LOGIN_AUTHENTICATION_SUCCESS));
            Assert.Empty(m_recorder.Contents(BaseGameLogic.LOGIN_AUTHENTICATION_ERROR));
            Assert.Empty(m_recorder.Contents(BaseGameLogic.LOGIN_AUTHENTICATION_ERROR_DETAIL));
        }

        [Fact]
        public void AuthenStuckInRoomAlsoNamesTheServers()
        {
            // Result 0x11 gives an error text, the raw code as the detail message, and a
            // LOGIN_CLIP_ROOM message.
            Handle(AuthenRes(0x11), 0xe8);

            object[] arrError = (object[])Assert.Single(m_recorder.Contents(BaseGameLogic.LOGIN_AUTHENTICATION_ERROR));
            Assert.Equal("帐号卡在游戏中,请重新登录", arrError[0]);
            Assert.Equal((byte)0x11, Assert.Single(m_recorder.Contents(BaseGameLogic.LOGIN_AUTHENTICATION_ERROR_DETAIL)));
            Assert.Empty(m_recorder.Contents(BaseGameLogic.LOGIN_AUTHENTICATION_SUCCESS));
            int[] arrServer = (int[])Assert.Single(m_recorder.Contents(BaseGameLogic.LOGIN_CLIP_ROOM));
            // The servers arrive with the centre server first, then the server itself: 8, then 7.
            Assert.Equal(new int[] { 8, 7 }, arrServer);
        }

        [Fact]
        public void AuthenUnknownCodeGivesItsNumber()
        {
            // For a code the logic has no text for, the message embeds the number, here 99, and
            // the code is also the second element of the error array.
            Handle(AuthenRes(99), 0xe8);

            object[] arrError = (object[])Assert.Single(m_recorder.Contents(BaseGameLogic.LOGIN_AUTHENTICATION_ERROR));
            Assert.Equal("认证失败,错误编号:99！", arrError[0]);
            Assert.Equal((byte)99, arrError[1]);
            Assert.Equal((byte)99, Assert.Single(m_recorder.Contents(BaseGameLogic.LOGIN_AUTHENTICATION_ERROR_DETAIL)));
        }

        [Fact]
        public void EscapeNoticeFreesTheSeat()
        {
            // The own player sits at server seat 0 and the other player at server seat 2. Each is
            // stored in both the server-indexed and the client-indexed arrays, with the client
            // index found through SChangeC.
            GDUtil.myPlay.m_iUserID = 1234;
            GDUtil.myPlay.m_iTableNumExtra = 0;
            FactoryPlayerNode other = new FactoryPlayerNode();
            other.m_iUserID = 555;
            other.m_iTableNumExtra = 2;
            FactoryTableItem tableItem = GDUtil.tableItem;
            tableItem.m_ArrSPlayers[0] = GDUtil.myPlay;
            tableItem.m_ArrSPlayers[2] = other;
            int iClientSeat = DealPlayerDataUtil.SChangeC(2);
            tableItem.m_ArrCPlayers[DealPlayerDataUtil.SChangeC(0)] = GDUtil.myPlay;
            tableItem.m_ArrCPlayers[iClientSeat] = other;

            EscapeNoticeDef notice = new EscapeNoticeDef();
            // Only user 555 at seat 2 is named, so the own entry at seat 0 must stay in place.
            notice.iUserID = IPAddress.HostToNetworkOrder(555);
            notice.cTableNumExtra = 2;
            Handle(notice, 210);

            Assert.Null(tableItem.m_ArrSPlayers[2]);
            Assert.Null(tableItem.m_ArrCPlayers[iClientSeat]);
            Assert.Same(GDUtil.myPlay, tableItem.m_ArrSPlayers[0]);
            // PLAYER_REMOVE carries the client seat, while ESCAPE_NOTICE_MSG carries the server
            // seat, here 2.
            Assert.Equal(iClientSeat, Assert.Single(m_recorder.Contents(BaseGameLogic.PLAYER_REMOVE)));
            Assert.Equal(2, Assert.Single(m_recorder.Contents(BaseGameLogic.ESCAPE_NOTICE_MSG)));
        }

        [Fact]
        public void SitDownSuccessSeatsThePlayer()
        {
            SitDownResDef res = new SitDownResDef();
            // Result 1 is the success case. Table 12 and room 3 are stored as sent, with no byte
            // swap.
            res.cResult = 1;
            res.iTableNum = 12;
            res.cRoomNum = 3;
            res.cTableNumExtra = 2;
            Handle(res, 0xe9);

            Assert.Equal(12, GDUtil.myPlay.m_iTableNum);
            Assert.Equal(3, GDUtil.myPlay.m_iRoomNum);
            Assert.Equal(2, GDUtil.myPlay.m_iTableNumExtra);
            // The own player is placed in the server-indexed array at the seat given by
            // cTableNumExtra.
            Assert.Same(GDUtil.myPlay, GDUtil.tableItem.m_ArrSPlayers[2]);
            Assert.Equal((byte)2, Assert.Single(m_recorder.Contents(BaseGameLogic.USER_SITDOWN_SUCCESS)));
            Assert.Empty(m_recorder.Contents(BaseGameLogic.USER_SITDOWN_ERROR));
        }

        [Fact]
        public void SitDownOnATakenSeatIsRefused()
        {
            SitDownResDef res = new SitDownResDef();
            // Result -1 is the refusal for an occupied seat: nothing is seated and the expected
            // error text is sent.
            res.cResult = -1;
            res.cTableNumExtra = 2;
            Handle(res, 0xe9);

            Assert.Null(GDUtil.tableItem.m_ArrSPlayers[2]);
            Assert.Equal("该机台已经有人在游戏!", Assert.Single(m_recorder.Contents(BaseGameLogic.USER_SITDOWN_ERROR)));
            Assert.Empty(m_recorder.Contents(BaseGameLogic.USER_SITDOWN_SUCCESS));
        }

        [Fact]
        public void PlayerInfoNoticeSeatsThePlayers()
        {
            // Both the global user ID and myPlay hold 1234, which lets the logic recognise the
            // first entry as the own player.
            GDUtil.globalParams.m_iUserId = 1234;
            GDUtil.myPlay.m_iUserID = 1234;
            GDUtil.myPlay.m_iTableNumExtra = 0;
            PlayerInfoNoticeDef notice = new PlayerInfoNoticeDef();
            // cPlayerNum 2 tells how many PlayerInfoResExtraDef records follow the notice head.
            notice.cPlayerNum = 2;
            PlayerInfoResExtraDef me = new PlayerInfoResExtraDef();
            me.iUserID = IPAddress.HostToNetworkOrder(1234);
            me.cTableNumExtra = 0;
            PlayerInfoResExtraDef other = new PlayerInfoResExtraDef();
            other.iUserID = IPAddress.HostToNetworkOrder(555);
            other.szNickName = "Other";
            other.iMoney = IPAddress.HostToNetworkOrder(70);
            other.cTableNumExtra = 2;
            // The message is the notice followed directly by its records, so it is built by hand
            // and its type is passed straight to HandleNetMsg instead of through Handle.
            List<byte> lisData = new List<byte>(XConvert.ToByte(notice));
            lisData.AddRange(XConvert.ToByte(me));
            lisData.AddRange(XConvert.ToByte(other));
            byte[] pMsg = lisData.ToArray();
            // Pack fills in the head at the start of pMsg; its return value is not needed here.
            new LogicDataPackDefault().Pack(pMsg, 0xd0);

            m_logic.HandleNetMsg(0xd0, pMsg, pMsg.Length, "BaseGameLogicTests");

            FactoryTableItem tableItem = GDUtil.tableItem;
            Assert.Equal(2, tableItem.m_iPlayerNum);
            // The own entry becomes the GDUtil.myPlay object itself. The other entry gets a new
            // node holding its ID, money and name.
            Assert.Same(GDUtil.myPlay, tableItem.m_ArrSPlayers[0]);
            Assert.Equal(555, tableItem.m_ArrSPlayers[2].m_iUserID);
            Assert.Equal(70, tableItem.m_ArrSPlayers[2].m_iMoney);
            Assert.Equal("Other", tableItem.m_ArrSPlayers[2].m_strNickName.TrimEnd('\0'));
            // Own server seat 0 shows at client seat 1.
            Assert.Same(GDUtil.myPlay, tableItem.m_ArrCPlayers[1]);
            Assert.Same(tableItem.m_ArrSPlayers[2], tableItem.m_ArrCPlayers[DealPlayerDataUtil.SChangeC(2)]);
            // One PLAYER_ADD per record, in message order, carrying client seats; the matching
            // PLAYER_ADD_SERVER messages carry server seats 0 and 2.
            Assert.Equal(new List<object> { 1, DealPlayerDataUtil.SChangeC(2) }, m_recorder.Contents(BaseGameLogic.PLAYER_ADD));
            Assert.Equal(new List<object> { 0, 2 }, m_recorder.Contents(BaseGameLogic.PLAYER_ADD_SERVER));
        }

        [Fact]
        public void PropListIsKeptByPropId()
        {
            UserPropInfoResDef head = new UserPropInfoResDef();
            // iNum 2 says that two PropInfoDef records follow the head.
            head.iNum = 2;
            PropInfoDef lamp = new PropInfoDef();
            lamp.iPropID = 364;
            lamp.iPropNum = 3;
            PropInfoDef stone = new PropInfoDef();
            stone.iPropID = 323;
            stone.iPropNum = 10;
            stone.iLastTime = 99;
            List<byte> lisData = new List<byte>(XConvert.ToByte(head));
            lisData.AddRange(XConvert.ToByte(lamp));
            lisData.AddRange(XConvert.ToByte(stone));
            byte[] pMsg = lisData.ToArray();
            new LogicDataPackDefault().Pack(pMsg, 0x9e);

            m_logic.HandleNetMsg(0x9e, pMsg, pMsg.Length, "BaseGameLogicTests");

            Assert.Equal(3, GDUtil.myPlay.GetPropNum(364));
            Assert.Equal(10, GDUtil.myPlay.GetPropNum(323));
            // The whole record is kept, so iLastTime 99 reads back, while an ID never received
            // gives null.
            Assert.Equal(99, GDUtil.myPlay.GetPropIDInfo(323).iLastTime);
            Assert.Null(GDUtil.myPlay.GetPropIDInfo(222));
            // Using one of 3 lamps leaves 2; adding 4 of an ID not yet held creates it with a
            // count of 4.
            GDUtil.myPlay.UseProp(364, 1);
            GDUtil.myPlay.AddProp(222, 4, 0, 0);
            Assert.Equal(2, GDUtil.myPlay.GetPropNum(364));
            Assert.Equal(4, GDUtil.myPlay.GetPropNum(222));
        }
    }
}
