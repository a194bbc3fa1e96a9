/*
 * These tests drive a real SocketDispatcher against loopback sockets. A bare TcpListener plays an
 * HTTP CONNECT proxy, and TestGameServer instances pack, send and receive game messages. The
 * dispatcher reports progress asynchronously, so every check polls GetSocketStatus or GetMsg with
 * a 5-second deadline. Successive calls return successive statuses, so the order in which a test
 * reads them is part of what it asserts; the last test also expects none to be left over.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using PokerCommon.Model.Msg;
using PokerCommon.Net;
using PokerCommon.Net.Defaultimpl;
using PokerCommon.Net.Interface;
using PokerUtil;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The socket dispatcher's way round a server it cannot reach: an HTTP CONNECT proxy, and a
    /// switch to another game server (ChangeConnect).
    /// </summary>
    [Collection("UnityEngine statics")]
    public class SocketProxyTests
    {
        /// <summary>
        /// Polls every 5 ms until a status appears or 5 s pass, and returns null on timeout.
        /// Callers that read m_strMsgType straight off the result then fail with a
        /// NullReferenceException rather than an assertion message.
        /// </summary>
        private static SocketStatusInfo WaitStatus(SocketDispatcher dispatcher)
        {
            Stopwatch sw = Stopwatch.StartNew();
            SocketStatusInfo status = dispatcher.GetSocketStatus();
            while (status == null && sw.ElapsedMilliseconds < 5000)
            {
                Thread.Sleep(5);
                status = dispatcher.GetSocketStatus();
            }
            return status;
        }

        /// <summary>
        /// Binding port 0 lets the OS pick a free port; stopping the listener leaves nothing
        /// listening there, so a connect to the returned port is expected to be refused.
        /// </summary>
        private static int DeadPort()
        {
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int iPort = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            return iPort;
        }

        /// <summary>
        /// Reads one byte at a time so it stops right after the blank line ending the request head,
        /// leaving later bytes unread. It returns early if the peer closes (Receive gives 0), and
        /// the caller's ReceiveTimeout makes Receive throw instead of blocking forever.
        /// </summary>
        private static string ReadHead(Socket peer)
        {
            StringBuilder sb = new StringBuilder();
            byte[] buf = new byte[1];
            while (!sb.ToString().EndsWith("\r\n\r\n") && peer.Receive(buf) > 0)
            {
                sb.Append((char)buf[0]);
            }
            return sb.ToString();
        }

        // As SimpleMsgDispatchCenter starts a game connection: proxy set first (no intranet address), then Connect.
        private static SocketDispatcher ConnectThroughProxy(int iProxyPort, int iServerPort)
        {
            // GetIpAddrInfo is static, so it is cleared here so that a value left by another test
            // does not carry over.
            SocketDispatcher.GetIpAddrInfo = null;
            SocketDispatcher dispatcher = new SocketDispatcher("SocketProxyTests", new AesDecDefault(), new DataPackDefault(), new LogicDataPackDefault());
            dispatcher.SetProxyServerInfo("127.0.0.1", iProxyPort, "", 0);
            Assert.True(dispatcher.Connect("127.0.0.1", (uint)iServerPort, null));
            Assert.True(dispatcher.IsProxy());
            // SOCKET_PROXY is the first status, raised before the proxy has answered anything.
            Assert.Equal(SocketStatusInfo.SOCKET_PROXY, WaitStatus(dispatcher).m_strMsgType);
            return dispatcher;
        }

        [Fact]
        public void UnreachableServerIsTunnelledThroughAnHttp11Proxy()
        {
            int iServerPort = DeadPort();
            TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            using (TestGameServer packer = new TestGameServer())
            {
                // Connect has already returned before AcceptSocket runs, so the dispatcher's
                // connection waits in the listener's backlog until it is accepted.
                SocketDispatcher dispatcher = ConnectThroughProxy(((IPEndPoint)proxy.LocalEndpoint).Port, iServerPort);
                try
                {
                    using (Socket peer = proxy.AcceptSocket())
                    {
                        peer.ReceiveTimeout = 5000;
                        // The tunnel goes to the server the client could not reach.
                        Assert.StartsWith("CONNECT 127.0.0.1:" + iServerPort + " HTTP/1.1\r\n", ReadHead(peer));
                        // Once the 200 reply ends the handshake, the same socket carries game
                        // data, and the test socket then plays the game server.
                        peer.Send(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
                        Assert.Equal(SocketStatusInfo.SOCKET_LINK_SUCCESS, WaitStatus(dispatcher).m_strMsgType);

                        ReadyNoticeDef ready = new ReadyNoticeDef();
                        ready.cTableNumExtra = 3;
                        // The TestGameServer is used here only to build the packet; the bytes
                        // travel over the proxy socket, and the type 0xd1 is checked again after
                        // decoding.
                        peer.Send(packer.Pack(ready, 0xd1));
                        Decompression msg = null;
                        Stopwatch sw = Stopwatch.StartNew();
                        while ((msg = dispatcher.GetMsg()) == null && sw.ElapsedMilliseconds < 5000)
                        {
                            Thread.Sleep(5);
                        }
                        Assert.NotNull(msg);
                        Assert.Equal(0xd1, msg.iMsgType);
                        Assert.Equal(3, XConvert.ToObject<ReadyNoticeDef>(msg.pMsg).cTableNumExtra);
                    }
                }
                finally
                {
                    dispatcher.Close();
                    proxy.Stop();
                }
            }
        }

        [Fact]
        public void ProxyRefusingTheTunnelIsReported()
        {
            TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            SocketDispatcher dispatcher = ConnectThroughProxy(((IPEndPoint)proxy.LocalEndpoint).Port, DeadPort());
            try
            {
                using (Socket peer = proxy.AcceptSocket())
                {
                    peer.ReceiveTimeout = 5000;
                    ReadHead(peer);
                    // A non-200 reply must not be treated as an open tunnel: the dispatcher is
                    // expected to report SOCKET_NOT_LINK, with a SocketDetailInfo as its content.
                    peer.Send(Encoding.ASCII.GetBytes("HTTP/1.1 502 Bad Gateway\r\n\r\n"));

                    SocketStatusInfo status = WaitStatus(dispatcher);
                    Assert.NotNull(status);
                    Assert.Equal(SocketStatusInfo.SOCKET_NOT_LINK, status.m_strMsgType);
                    Assert.IsType<SocketDetailInfo>(status.m_content);
                }
            }
            finally
            {
                dispatcher.Close();
                proxy.Stop();
            }
        }

        [Fact]
        public void ChangeConnectMovesToTheNewServerWithFreshPackers()
        {
            using (TestGameServer first = new TestGameServer())
            using (TestGameServer second = new TestGameServer())
            {
                SocketDispatcher.GetIpAddrInfo = null;
                SocketDispatcher dispatcher = new SocketDispatcher("SocketProxyTests", new AesDecDefault(), new DataPackDefault(), new LogicDataPackDefault());
                try
                {
                    // TestGameServer.Accept is only called after Connect, which has already
                    // returned true while the connection waits to be accepted.
                    Assert.True(dispatcher.Connect("127.0.0.1", (uint)first.Port, null));
                    first.Accept();
                    Assert.Equal(SocketStatusInfo.SOCKET_LINK_SUCCESS, WaitStatus(dispatcher).m_strMsgType);
                    // The first server leaves half a packet behind before the client moves on.
                    byte[] arrHalf = first.Pack(new ReadyNoticeDef(), 0xd1);
                    // Only the first 6 bytes of a packet are sent. The 50 ms pause gives the
                    // dispatcher time to take them in before the switch. The whole message decoded
                    // later from the second server only comes out right if these leftover bytes do
                    // not stay in front of it.
                    first.SendRaw(arrHalf, 0, 6);
                    Thread.Sleep(50);

                    dispatcher.ChangeConnect("127.0.0.1", (uint)second.Port, "", 0);
                    second.Accept();
                    // ChangeConnect yields two statuses in turn: SOCKET_NORMAL first, then
                    // SOCKET_LINK_SUCCESS once the new link is up.
                    Assert.Equal(SocketStatusInfo.SOCKET_NORMAL, WaitStatus(dispatcher).m_strMsgType);
                    Assert.Equal(SocketStatusInfo.SOCKET_LINK_SUCCESS, WaitStatus(dispatcher).m_strMsgType);

                    ReadyNoticeDef ready = new ReadyNoticeDef();
                    ready.cTableNumExtra = 1;
                    // SendMsg is expected to return a positive count. second.Receive then gives
                    // back the body and, through its out parameter, the message type, which shows
                    // the outgoing side works on the new link.
                    Assert.True(dispatcher.SendMsg(ready, 0xd1) > 0);
                    int iMsgType;
                    Assert.Equal(1, XConvert.ToObject<ReadyNoticeDef>(second.Receive(out iMsgType)).cTableNumExtra);
                    Assert.Equal(0xd1, iMsgType);

                    ready.cTableNumExtra = 2;
                    byte[] arrWhole = second.Pack(ready, 0xd1);
                    second.SendRaw(arrWhole, 0, arrWhole.Length);
                    Decompression msg = null;
                    Stopwatch sw = Stopwatch.StartNew();
                    while ((msg = dispatcher.GetMsg()) == null && sw.ElapsedMilliseconds < 5000)
                    {
                        Thread.Sleep(5);
                    }
                    Assert.NotNull(msg);
                    Assert.Equal(2, XConvert.ToObject<ReadyNoticeDef>(msg.pMsg).cTableNumExtra);
                    // The extra wait lets any late status, such as one from dropping the first
                    // server, arrive before asserting that none is queued.
                    Thread.Sleep(100);
                    Assert.Null(dispatcher.GetSocketStatus());
                }
                finally
                {
                    // Close runs even when an assertion fails; the two servers are disposed by
                    // their using blocks.
                    dispatcher.Close();
                }
            }
        }
    }
}
