/*
 * Tests SocketDispatcher against TestGameServer, a TcpListener on loopback whose port the system
 * picks, so no fixed port is needed. In each test the dispatcher connects first and the server
 * accepts after. The tests then poll the dispatcher's status and message queues through WaitFor.
 * One test checks the authentication request's fields and then sends two answers, split across
 * sends at an odd boundary, to show that frames are rebuilt and delivered in order. The other two
 * check that a server-side close and an unreachable port both surface as SOCKET_NOT_LINK, and that
 * Connect can be called again after a close.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PokerCommon.BaseBusiness;
using PokerCommon.Model.Msg;
using PokerCommon.Net;
using PokerCommon.Net.Defaultimpl;
using PokerCommon.Net.Interface;
using PokerCommon.Util;
using PokerUtil;
using Xunit;

namespace Game.Tests
{
    // Tests that change engine statics (Application.dataPath and platform, the frame loop) or the
    // game's static registries and globals run one at a time.
    [CollectionDefinition("UnityEngine statics", DisableParallelization = true)]
    public class UnityEngineStaticsCollection
    {
    }

    /// <summary>
    /// The game server's end of a main-port connection on 127.0.0.1: it frames with DataPackDefault
    /// and types with LogicDataPackDefault as the client does; it reads the client's messages with
    /// the key AesDecDefault encrypts with and answers with the key AesDecDefault decrypts with.
    /// </summary>
    public class TestGameServer : IDisposable
    {
        /// <summary>
        /// Bound to port 0 so the system assigns a free port; Port reads the assigned number back.
        /// </summary>
        private TcpListener m_listener;
        /// <summary>
        /// Stays null until Accept is called, which is why Dispose checks it.
        /// </summary>
        private Socket m_client;
        /// <summary>
        /// A single instance serves every Receive, so a frame already buffered by an earlier
        /// PushData is returned by GetData before the socket is read again.
        /// </summary>
        private DataPackDefault m_dataPack = new DataPackDefault();
        private LogicDataPackDefault m_logicDataPack = new LogicDataPackDefault();

        public TestGameServer()
        {
            m_listener = new TcpListener(IPAddress.Loopback, 0);
            m_listener.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; }
        }

        public void Accept()
        {
            // Blocks until a connection is pending; the tests call Connect or SendMsg first,
            // because the listener's backlog completes the TCP handshake before AcceptSocket runs.
            m_client = m_listener.AcceptSocket();
            // A silent client makes Receive throw after five seconds instead of hanging the test.
            m_client.ReceiveTimeout = 5000;
        }

        /// <summary>
        /// Loops until one whole frame is available, reading at most 4096 bytes per call. A
        /// zero-length read means the peer closed, and a negative PushData result means the framing
        /// was rejected; both fail the test.
        /// </summary>
        public byte[] Receive(out int iMsgType)
        {
            byte[] data = m_dataPack.GetData();
            while (data == null)
            {
                byte[] buf = new byte[4096];
                int iLen = m_client.Receive(buf);
                Assert.True(iLen > 0, "the client closed the connection");
                Assert.True(m_dataPack.PushData(buf, iLen) >= 0, "bad packet from the client");
                data = m_dataPack.GetData();
            }
            // The frame is decrypted before UnPack reads the message type into iMsgType; the
            // returned bytes are what the tests parse with XConvert.ToObject.
            data = AesCrypt.Decrypt(data, "<AES_KEY>");
            iMsgType = m_logicDataPack.UnPack(data);
            return data;
        }

        /// <summary>
        /// Runs Receive's steps in reverse: serialize the struct, tag it with the type, encrypt,
        /// then frame.
        /// </summary>
        public byte[] Pack(object msg, int iMsgType)
        {
            byte[] data = XConvert.ToByte(msg);
            m_logicDataPack.Pack(data, iMsgType);
            return m_dataPack.Pack(AesCrypt.Encrypt(data, ""), true);
        }

        /// <summary>
        /// Sends any slice of already packed bytes, so a test can cut frames at arbitrary points.
        /// </summary>
        public void SendRaw(byte[] data, int iOffset, int iCount)
        {
            m_client.Send(data, iOffset, iCount, SocketFlags.None);
        }

        public void CloseClient()
        {
            // Shutting down both directions before Close lets the dispatcher's side observe the
            // end of the stream.
            m_client.Shutdown(SocketShutdown.Both);
            m_client.Close();
        }

        public void Dispose()
        {
            if (m_client != null)
            {
                m_client.Dispose();
            }
            // Stopping the listener releases the port.
            m_listener.Stop();
        }
    }

    [Collection("UnityEngine statics")]
    public class SocketDispatcherTests
    {
        /// <summary>
        /// Polls every 5 ms for up to 5 seconds and returns null on timeout, which callers turn
        /// into a failure with Assert.NotNull. The type is limited to classes because null is the
        /// "not yet" signal.
        /// </summary>
        private static T WaitFor<T>(Func<T> get) where T : class
        {
            Stopwatch sw = Stopwatch.StartNew();
            T result = get();
            while (result == null && sw.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(5);
                result = get();
            }
            return result;
        }

        private static SocketDispatcher NewDispatcher()
        {
            // GetIpAddrInfo is static and shared by every dispatcher, so it is cleared before each
            // one is built.
            SocketDispatcher.GetIpAddrInfo = null;
            return new SocketDispatcher("SocketDispatcherTests", new AesDecDefault(), new DataPackDefault(), new LogicDataPackDefault());
        }

        [Fact]
        public void AuthenRequestGoesOutAndTheAnswersComeBackTyped()
        {
            // The authentication request asserted below must carry these global values.
            GDUtil.init(null, null, null, false);
            GDUtil.globalParams.m_iUserId = 1234;
            GDUtil.globalParams.m_strUserToken = "token-1";
            GDUtil.globalParams.m_iGameId = 247;
            GDUtil.globalParams.m_iServerId = 3;
            GDUtil.globalParams.m_strVersionNum = "V3.0";
            GDUtil.globalParams.m_iLoginType = 1;

            using (TestGameServer server = new TestGameServer())
            {
                SocketDispatcher dispatcher = NewDispatcher();
                // SendAuthenReq finds the dispatcher through this registered name; the finally
                // block removes it again, because the registry is static.
                DispatcherUtil.RegisterDispatcher("SocketDispatcherTests", dispatcher);
                try
                {
                    Assert.True(dispatcher.Connect("127.0.0.1", (uint)server.Port, null));
                    server.Accept();
                    SocketStatusInfo status = WaitFor(dispatcher.GetSocketStatus);
                    Assert.NotNull(status);
                    Assert.Equal(SocketStatusInfo.SOCKET_LINK_SUCCESS, status.m_strMsgType);

                    BaseSendMsg.SendAuthenReq("SocketDispatcherTests");

                    int iMsgType;
                    // Integers cross the wire in network byte order, hence NetworkToHostOrder, and
                    // strings are fixed-width NUL-padded fields, hence TrimEnd.
                    AuthenReqDef req = XConvert.ToObject<AuthenReqDef>(server.Receive(out iMsgType));
                    Assert.Equal(0xe8, iMsgType);
                    Assert.Equal(3, req.msgHeadInfo.cVersion);
                    Assert.Equal(1234, IPAddress.NetworkToHostOrder(req.iUserID));
                    Assert.Equal("token-1", req.szUserToken.TrimEnd('\0'));
                    Assert.Equal(247, IPAddress.NetworkToHostOrder(req.iGameID));
                    Assert.Equal(3, IPAddress.NetworkToHostOrder(req.iServerID));
                    Assert.Equal("V3.0", req.szVersionNum.TrimEnd('\0'));
                    Assert.Equal(1, req.cLoginType);

                    AuthenResBaseDef res = new AuthenResBaseDef();
                    res.cResult = 0;
                    // The answer is filled in network byte order, mirroring how the request was
                    // read.
                    res.PlayerInfo.iUserID = IPAddress.HostToNetworkOrder(1234);
                    res.PlayerInfo.szNickName = "Tester";
                    res.PlayerInfo.iMoney = IPAddress.HostToNetworkOrder(5000);
                    res.iMinPoint = IPAddress.HostToNetworkOrder(100);
                    ReadyNoticeDef ready = new ReadyNoticeDef();
                    ready.cTableNumExtra = 2;
                    byte[] arrRes = server.Pack(res, 0xe8);
                    byte[] arrReady = server.Pack(ready, 0xd1);

                    // The first answer arrives in two pieces, the second with the end of the first.
                    byte[] arrAll = new byte[arrRes.Length + arrReady.Length];
                    Array.Copy(arrRes, arrAll, arrRes.Length);
                    Array.Copy(arrReady, 0, arrAll, arrRes.Length, arrReady.Length);
                    // Only five bytes go out first. The 50 ms pause gives the dispatcher time to
                    // read that fragment on its own, so it must keep the partial frame until the
                    // rest arrives.
                    server.SendRaw(arrAll, 0, 5);
                    Thread.Sleep(50);
                    server.SendRaw(arrAll, 5, arrAll.Length - 5);

                    // Messages come out in the order they were sent; iLen matches the payload
                    // length.
                    Decompression first = WaitFor(dispatcher.GetMsg);
                    Assert.NotNull(first);
                    Assert.Equal(0xe8, first.iMsgType);
                    Assert.Equal(first.pMsg.Length, first.iLen);
                    AuthenResBaseDef got = XConvert.ToObject<AuthenResBaseDef>(first.pMsg);
                    Assert.Equal(0, got.cResult);
                    Assert.Equal(1234, IPAddress.NetworkToHostOrder(got.PlayerInfo.iUserID));
                    Assert.Equal("Tester", got.PlayerInfo.szNickName.TrimEnd('\0'));
                    Assert.Equal(5000, IPAddress.NetworkToHostOrder(got.PlayerInfo.iMoney));
                    Assert.Equal(100, IPAddress.NetworkToHostOrder(got.iMinPoint));

                    Decompression second = WaitFor(dispatcher.GetMsg);
                    Assert.NotNull(second);
                    Assert.Equal(0xd1, second.iMsgType);
                    Assert.Equal(2, XConvert.ToObject<ReadyNoticeDef>(second.pMsg).cTableNumExtra);
                    // After the two answers the queue is empty, so splitting the data produced no
                    // extra or duplicate message.
                    Assert.Null(dispatcher.GetMsg());
                }
                finally
                {
                    DispatcherUtil.DestorySocketDispatcher("SocketDispatcherTests");
                }
            }
        }

        [Fact]
        public void ServerClosingTheConnectionIsReported()
        {
            using (TestGameServer server = new TestGameServer())
            {
                SocketDispatcher dispatcher = NewDispatcher();
                try
                {
                    Assert.True(dispatcher.Connect("127.0.0.1", (uint)server.Port, null));
                    server.Accept();
                    // Each test expects SOCKET_LINK_SUCCESS as the first status after Connect.
                    Assert.Equal(SocketStatusInfo.SOCKET_LINK_SUCCESS, WaitFor(dispatcher.GetSocketStatus).m_strMsgType);

                    server.CloseClient();

                    // The status queued after the close is SOCKET_NOT_LINK, carrying a
                    // SocketDetailInfo.
                    SocketStatusInfo status = WaitFor(dispatcher.GetSocketStatus);
                    Assert.NotNull(status);
                    Assert.Equal(SocketStatusInfo.SOCKET_NOT_LINK, status.m_strMsgType);
                    Assert.IsType<SocketDetailInfo>(status.m_content);
                    // A closed connection makes SendMsg return -1.
                    Assert.Equal(-1, dispatcher.SendMsg(new ReadyNoticeDef(), 0xd1));

                    // Connecting again makes a new connection that sends.
                    Assert.True(dispatcher.Connect("127.0.0.1", (uint)server.Port, null));
                    // The message is sent before Accept; its bytes wait in the socket buffer until
                    // Receive reads them from the newly accepted socket.
                    Assert.True(dispatcher.SendMsg(new ReadyNoticeDef(), 0xd1) > 0);
                    server.Accept();
                    int iMsgType;
                    server.Receive(out iMsgType);
                    Assert.Equal(0xd1, iMsgType);
                }
                finally
                {
                    // This dispatcher was never registered, so it is closed directly rather than
                    // through DispatcherUtil.
                    dispatcher.Close();
                }
            }
        }

        [Fact]
        public void NoServerGivesNotLink()
        {
            // Starting and then stopping a listener yields a port that has no listener after Stop,
            // so the connection attempt is refused.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int iPort = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();

            SocketDispatcher dispatcher = NewDispatcher();
            // A failed Connect returns false and still posts a SOCKET_NOT_LINK status.
            Assert.False(dispatcher.Connect("127.0.0.1", (uint)iPort, null));
            SocketStatusInfo status = WaitFor(dispatcher.GetSocketStatus);
            Assert.NotNull(status);
            Assert.Equal(SocketStatusInfo.SOCKET_NOT_LINK, status.m_strMsgType);
        }
    }
}
