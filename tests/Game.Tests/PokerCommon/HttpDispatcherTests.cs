/*
 * Runs HttpDispatcher against TestWebServer, a local HTTP server that unpacks the message from the
 * hex text after "msg=", records it and answers with the value doubled. Each test builds a
 * dispatcher on a new GameObject, connects it to a main and a backup URL, and sends a
 * TestWebReqDef with a message type. It then turns engine frames through EngineLoop until a
 * message or a socket status appears. The platform is set to iPhone for each test so the connect
 * completes at once, and is restored afterwards. The tests cover a plain answer, the fall-back to
 * the backup URL when the first refuses, and the status reported when both refuse.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using PokerCommon.Model.Msg;
using PokerCommon.Net;
using PokerCommon.Net.HttpImpl;
using PokerCommon.Net.Interface;
using PokerUtil;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Sequential layout with Pack = 1 leaves no padding, so XConvert gives exactly the head
    /// followed by the value. The dispatcher fills msgHead, and the server reads it back.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TestWebReqDef
    {
        public LBMsgHeadDef msgHead;
        public int iValue;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TestWebResDef
    {
        /// <summary>
        /// The answer has no head; its message type comes from the request the dispatcher sent, as
        /// the tests check.
        /// </summary>
        public int iResult;
        public int iValue;
        [MyAttribute(16)]
        public string szText;
    }

    /// <summary>
    /// A web server on 127.0.0.1 answering the lobby's GET requests: the message is the hex text
    /// after "msg=", read with HttpDataPackDefault; the answer doubles iValue.
    /// </summary>
    public class TestWebServer : IDisposable
    {
        /// <summary>
        /// Bound to port 0, so the system picks a free port, which Url reads back.
        /// </summary>
        private TcpListener m_listener;
        private Thread m_thread;
        /// <summary>
        /// Written on the server thread under a lock on the list itself.
        /// </summary>
        public List<TestWebReqDef> m_lisRequest = new List<TestWebReqDef>();

        public TestWebServer()
        {
            m_listener = new TcpListener(IPAddress.Loopback, 0);
            m_listener.Start();
            m_thread = new Thread(Serve);
            // A background thread does not keep the test process alive while the accept loop is
            // still blocked.
            m_thread.IsBackground = true;
            m_thread.Start();
        }

        public string Url
        {
            // The dispatcher appends the packed message to this URL, which ends in "msg=".
            get { return "http://127.0.0.1:" + ((IPEndPoint)m_listener.LocalEndpoint).Port + "/lobby.do?msg="; }
        }

        private void Serve()
        {
            try
            {
                // Serves one connection at a time until Dispose stops the listener. After that,
                // AcceptSocket throws and the loop ends through one of the catches.
                while (true)
                {
                    using (Socket client = m_listener.AcceptSocket())
                    {
                        Answer(client);
                    }
                }
            }
            catch (SocketException)
            {
                // stopped
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Answer(Socket client)
        {
            client.ReceiveTimeout = 5000;
            StringBuilder sbRequest = new StringBuilder();
            byte[] buf = new byte[4096];
            // Reads until the blank line that ends the headers; a GET carries no body. If the peer
            // closes first, the request is dropped unanswered.
            while (!sbRequest.ToString().Contains("\r\n\r\n"))
            {
                int iLen = client.Receive(buf);
                if (iLen <= 0)
                {
                    return;
                }
                sbRequest.Append(Encoding.UTF8.GetString(buf, 0, iLen));
            }
            // The request line is "GET <path> HTTP/1.1", so the second space-separated word is the
            // path with its query.
            string strPath = sbRequest.ToString().Split(' ')[1];
            HttpDataPackDefault httpDataPack = new HttpDataPackDefault();
            // The 4 skips "msg=" itself; the rest is the hex text that HttpDataPackDefault turns
            // back into the struct's bytes.
            TestWebReqDef req = XConvert.ToObject<TestWebReqDef>(httpDataPack.unPack(strPath.Substring(strPath.IndexOf("msg=") + 4)));
            lock (m_lisRequest)
            {
                m_lisRequest.Add(req);
            }
            TestWebResDef res = new TestWebResDef();
            // The answer doubles the value, so 21 becomes 42.
            res.iValue = req.iValue * 2;
            res.szText = "ok";
            byte[] arrBody = Encoding.UTF8.GetBytes(httpDataPack.Pack(XConvert.ToByte(res)));
            // Content-Length counts the UTF-8 bytes of the body. Connection: close and the
            // shutdown below tell the client the answer is complete.
            string strHead = "HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + arrBody.Length + "\r\nConnection: close\r\n\r\n";
            client.Send(Encoding.UTF8.GetBytes(strHead));
            client.Send(arrBody);
            client.Shutdown(SocketShutdown.Both);
        }

        public void Dispose()
        {
            m_listener.Stop();
        }

        // A URL on 127.0.0.1 where nothing listens.
        public static string DeadUrl()
        {
            // Takes a free port and releases it at once, so a connect to that port is refused as
            // long as nothing else takes it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int iPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + iPort + "/lobby.do?msg=";
        }
    }

    [Collection("UnityEngine statics")]
    public class HttpDispatcherTests : IDisposable
    {
        private RuntimePlatform m_oldPlatform;

        public HttpDispatcherTests()
        {
            EngineLoop.Reset();
            m_oldPlatform = Application.platform;
            // The iPhone player connects at once, without the address lookup other players make.
            Application.platform = RuntimePlatform.IPhonePlayer;
            HttpDispatcher.GetIpAddrInfo = null;
        }

        public void Dispose()
        {
            Application.platform = m_oldPlatform;
            EngineLoop.Reset();
        }

        /// <summary>
        /// Connect must return true, and on the iPhone platform the link-success status must
        /// already be there without running a frame.
        /// </summary>
        private static HttpDispatcher NewDispatcher(string strUrl, string strBakUrl)
        {
            HttpDispatcher dispatcher = new GameObject("web").AddComponent<HttpDispatcher>();
            dispatcher.Init("HttpDispatcherTests", new HttpAesDecDefault(247), new HttpDataPackDefault(), new HttpLogicDataPackDefault(1234, "token-1"));
            Assert.True(dispatcher.Connect(strUrl, strBakUrl));
            SocketStatusInfo status = dispatcher.GetSocketStatus();
            Assert.Equal(SocketStatusInfo.SOCKET_LINK_SUCCESS, status.m_strMsgType);
            return dispatcher;
        }

        private static Decompression WaitForMsg(HttpDispatcher dispatcher)
        {
            Decompression msg = null;
            // Turns engine frames until an answer arrives or 20 s of real time pass. On timeout it
            // returns null, which the callers' NotNull assertion catches.
            EngineLoop.RunUntilRealtime(() => (msg = dispatcher.GetMsg()) != null, 20f);
            return msg;
        }

        private static TestWebReqDef Request(int iValue)
        {
            TestWebReqDef req = new TestWebReqDef();
            req.iValue = iValue;
            return req;
        }

        [Fact]
        public void RequestIsAnsweredWithItsType()
        {
            using (TestWebServer server = new TestWebServer())
            {
                HttpDispatcher dispatcher = NewDispatcher(server.Url, server.Url);

                // 77 is the type the request head carries, and also the type the answer comes back
                // under.
                dispatcher.SendMsg(Request(21), 77);
                Decompression msg = WaitForMsg(dispatcher);

                Assert.NotNull(msg);
                Assert.Equal(77, msg.iMsgType);
                TestWebResDef res = XConvert.ToObject<TestWebResDef>(msg.pMsg);
                Assert.Equal(42, res.iValue);
                Assert.Equal("ok", res.szText.TrimEnd('\0'));
                // The server got exactly one request, and its head holds the type, user 1234 and
                // the token given in Init.
                TestWebReqDef req = Assert.Single(server.m_lisRequest);
                Assert.Equal(77, req.msgHead.iMsgType);
                Assert.Equal(1234, req.msgHead.iUserID);
                Assert.Equal("token-1", req.msgHead.szUserToken.TrimEnd('\0'));
                Assert.Equal(21, req.iValue);
            }
        }

        [Fact]
        public void BackupUrlIsUsedWhenTheFirstFails()
        {
            using (TestWebServer server = new TestWebServer())
            {
                // The first URL refuses the connect, so the request goes to the backup, and 5
                // comes back as 10.
                HttpDispatcher dispatcher = NewDispatcher(TestWebServer.DeadUrl(), server.Url);

                dispatcher.SendMsg(Request(5), 78);
                Decompression msg = WaitForMsg(dispatcher);

                Assert.NotNull(msg);
                Assert.Equal(78, msg.iMsgType);
                Assert.Equal(10, XConvert.ToObject<TestWebResDef>(msg.pMsg).iValue);
                Assert.Equal(5, Assert.Single(server.m_lisRequest).iValue);
                // Falling back to the backup leaves no socket status behind.
                Assert.Null(dispatcher.GetSocketStatus());
            }
        }

        [Fact]
        public void BothUrlsFailingIsReported()
        {
            HttpDispatcher dispatcher = NewDispatcher(TestWebServer.DeadUrl(), TestWebServer.DeadUrl());

            dispatcher.SendMsg(Request(5), 79);
            SocketStatusInfo status = null;
            // With both URLs refusing, the failure shows up as a socket status rather than as a
            // message.
            EngineLoop.RunUntilRealtime(() => (status = dispatcher.GetSocketStatus()) != null, 20f);

            Assert.NotNull(status);
            Assert.Equal(SocketStatusInfo.SOCKET_NOT_LINK, status.m_strMsgType);
            SocketDetailInfo detail = Assert.IsType<SocketDetailInfo>(status.m_content);
            // The detail names the type of the request that failed, here 79.
            Assert.Equal(79, detail.reqType);
            Assert.Null(dispatcher.GetMsg());
        }
    }
}
