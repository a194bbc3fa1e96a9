using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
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
    /// The HTTP dispatcher as the desktop player runs it: it first asks the address-lookup service for
    /// the address of the first URL's host, then falls back to the backup URL.
    /// </summary>
    [Collection("UnityEngine statics")]
    public class HttpBackupUrlTests : IDisposable
    {
        private string m_strOldDPlusURL;

        public HttpBackupUrlTests()
        {
            EngineLoop.Reset();
            m_strOldDPlusURL = HttpDispatcher.m_strDPlusURL;
            HttpDispatcher.GetIpAddrInfo = null;
        }

        public void Dispose()
        {
            HttpDispatcher.m_strDPlusURL = m_strOldDPlusURL;
            EngineLoop.Reset();
        }

        // An address-lookup service answering once with the given address, encrypted as the client decrypts it.
        private static TcpListener StartLookup(string strAddress)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(() =>
            {
                using (Socket peer = listener.AcceptSocket())
                {
                    byte[] buf = new byte[4096];
                    peer.Receive(buf);
                    byte[] arrBody = Encoding.ASCII.GetBytes(HttpDispatcher.DesEcbPKCS7Encrypt("<DESKEY>", strAddress));
                    peer.Send(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + arrBody.Length + "\r\nConnection: close\r\n\r\n"));
                    peer.Send(arrBody);
                    peer.Shutdown(SocketShutdown.Both);
                }
            });
            return listener;
        }

        [Fact]
        public void BackupUrlIsAskedAtItsOwnHostNotTheLookedUpOne()
        {
            // The lookup gives the first URL's host an address where nothing listens.
            TcpListener lookup = StartLookup("127.0.0.3");
            HttpDispatcher.m_strDPlusURL = "http://127.0.0.1:" + ((IPEndPoint)lookup.LocalEndpoint).Port + "/d";
            using (TestWebServer server = new TestWebServer())
            {
                HttpDispatcher dispatcher = new GameObject("web").AddComponent<HttpDispatcher>();
                dispatcher.Init("HttpBackupUrlTests", new HttpAesDecDefault(247), new HttpDataPackDefault(), new HttpLogicDataPackDefault(1234, "token-1"));
                Assert.True(dispatcher.Connect(TestWebServer.DeadUrl(), server.Url));
                // Frames at the engine's pace, so that the lookup answers before the 2 s wait gives up on it.
                SocketStatusInfo status = null;
                System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
                while ((status = dispatcher.GetSocketStatus()) == null && sw.Elapsed.TotalSeconds < 10)
                {
                    EngineLoop.RunFrame();
                    System.Threading.Thread.Sleep(33);
                }
                Assert.Equal(SocketStatusInfo.SOCKET_LINK_SUCCESS, status.m_strMsgType);

                TestWebReqDef req = new TestWebReqDef();
                req.iValue = 8;
                dispatcher.SendMsg(req, 80);
                Decompression msg = null;
                EngineLoop.RunUntilRealtime(() => (msg = dispatcher.GetMsg()) != null || dispatcher.GetSocketStatus() != null, 20f);

                Assert.NotNull(msg);
                Assert.Equal(80, msg.iMsgType);
                Assert.Equal(16, XConvert.ToObject<TestWebResDef>(msg.pMsg).iValue);
            }
            lookup.Stop();
        }
    }
}
