using System.Net;
using PokerCommon.Model.GlobalData;
using PokerCommon.Model.Msg;
using PokerCommon.Util;

namespace PokerCommon.BaseBusiness
{
    /// <summary>
    /// Requests every game sends on its main (socket) connection, the dispatcher given by key. A
    /// request carries the type of the answer that BaseGameLogic handles; integers go in network
    /// order, as the answers come.
    /// </summary>
    public class BaseSendMsg
    {
        public const int AUTHEN_REQ = 0xe8;
        public const int SIT_DOWN_REQ = 0xe9;
        public const int ESCAPE_REQ = 210;
        public const int KEEP_ALIVE_REQ = 0xef;
        public const int TEST_NET_REQ = 0xf1;

        public static void SendAuthenReq(string strDispatcherKey)
        {
            FactoryGlobalParams globalParams = GDUtil.globalParams;
            AuthenReqDef req = new AuthenReqDef();
            req.iUserID = IPAddress.HostToNetworkOrder(globalParams.m_iUserId);
            req.szUserToken = globalParams.m_strUserToken;
            req.iGameID = IPAddress.HostToNetworkOrder(globalParams.m_iGameId);
            req.iServerID = IPAddress.HostToNetworkOrder(globalParams.m_iServerId);
            req.szVersionNum = globalParams.m_strVersionNum;
            req.cLoginType = (byte)globalParams.m_iLoginType;
            req.cNowVerType = (byte)globalParams.m_iNowVerType;
            DispatcherUtil.SendMsg(AUTHEN_REQ, req, strDispatcherKey);
        }

        public static void SendSitDownReq(string strDispatcherKey)
        {
            SitDownReqDef req = new SitDownReqDef();
            DispatcherUtil.SendMsg(SIT_DOWN_REQ, req, strDispatcherKey);
        }

        public static void SendEscapeReq(int iEscapeType, string strDispatcherKey)
        {
            EscapeReqDef req = new EscapeReqDef();
            req.cEscapeType = (byte)iEscapeType;
            DispatcherUtil.SendMsg(ESCAPE_REQ, req, strDispatcherKey);
        }

        public static void SendKeepAlive(string strDispatcherKey)
        {
            KeepAliveReqDef req = new KeepAliveReqDef();
            DispatcherUtil.SendMsg(KEEP_ALIVE_REQ, req, strDispatcherKey);
        }

        /// <summary>
        /// Starts a speed test for the own seat; the server probes back (cType 0).
        /// </summary>
        public static void SendTestNet(string strDispatcherKey)
        {
            TestNetMsgDef req = new TestNetMsgDef();
            req.cType = 0;
            req.cTableNumExtra = (byte)GDUtil.myPlay.m_iTableNumExtra;
            DispatcherUtil.SendMsg(TEST_NET_REQ, req, strDispatcherKey);
        }

        /// <summary>
        /// Answers the server's probe at once, so the server can time the round trip.
        /// </summary>
        public static void SendTestSecond(TestNetMsgDef probe, string strDispatcherKey)
        {
            probe.cType = 1;
            DispatcherUtil.SendMsg(TEST_NET_REQ, probe, strDispatcherKey);
        }
    }
}
