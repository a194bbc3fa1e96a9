/*
 * Checks that two CSimpleHttp clients running at once, the PokerCommon one and the NetComm one, do
 * not disturb each other. SlowWebServer keeps a first client's connect pending by filling its
 * accept queue with idle connections. A second client then fails against a dead URL, and only
 * after that does Release let the server accept and answer. The first client must still finish
 * without error and read "hello".
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A web server on 127.0.0.1 whose queue is full until Release: a connect to it stays under way,
    /// then goes through and is answered "hello".
    /// </summary>
    public class SlowWebServer : IDisposable
    {
        private Socket m_listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        private List<TcpClient> m_lisFillers = new List<TcpClient>();

        public SlowWebServer()
        {
            m_listener.Bind(new IPEndPoint(IPAddress.Loopback, 0));
            // Backlog 1, filled by three connections that are not accepted before Release, so a
            // later connect stays pending.
            m_listener.Listen(1);
            for (int i = 0; i < 3; i++)
            {
                TcpClient filler = new TcpClient();
                // Not awaited: the connects run on their own, and the sleep below gives them time
                // to land in the queue.
                filler.ConnectAsync(IPAddress.Loopback, Port);
                m_lisFillers.Add(filler);
            }
            Thread.Sleep(200);
        }

        public int Port
        {
            get { return ((IPEndPoint)m_listener.LocalEndPoint).Port; }
        }

        /// <summary>
        /// Accepts in the background until Dispose closes the listener, answering each peer on its
        /// own task, the fillers included.
        /// </summary>
        public void Release()
        {
            Task.Run(() =>
            {
                try
                {
                    while (true)
                    {
                        Socket peer = m_listener.Accept();
                        Task.Run(() => Answer(peer));
                    }
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            });
        }

        /// <summary>
        /// Reads to the end of the headers, then sends a fixed 5-byte body. A peer that closes or
        /// times out early gets nothing.
        /// </summary>
        private static void Answer(Socket peer)
        {
            using (peer)
            {
                peer.ReceiveTimeout = 5000;
                StringBuilder sb = new StringBuilder();
                byte[] buf = new byte[1024];
                try
                {
                    while (!sb.ToString().Contains("\r\n\r\n"))
                    {
                        int n = peer.Receive(buf);
                        if (n <= 0)
                        {
                            return;
                        }
                        sb.Append(Encoding.ASCII.GetString(buf, 0, n));
                    }
                    peer.Send(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 5\r\nConnection: close\r\n\r\nhello"));
                    peer.Shutdown(SocketShutdown.Both);
                }
                catch (SocketException)
                {
                }
            }
        }

        public void Dispose()
        {
            // Closing the listener ends Release's accept loop through its catch.
            m_listener.Close();
            foreach (TcpClient filler in m_lisFillers)
            {
                filler.Dispose();
            }
        }
    }

    /// <summary>
    /// The HTTP clients over CAsyncTcpClient: the lobby's dispatchers send at the same time (lobby
    /// web, Jalbero web, Jalbero lobby), and so may the login's.
    /// </summary>
    public class SimpleHttpConcurrencyTests
    {
        /// <summary>
        /// Polls every 10 ms until done or the time runs out. It does not fail by itself; the
        /// asserts after it do.
        /// </summary>
        private static void WaitFor(Func<bool> done, int iSeconds)
        {
            DateTime end = DateTime.Now.AddSeconds(iSeconds);
            while (!done() && DateTime.Now < end)
            {
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void LobbyClientConnectIsNotEndedByAnotherThreadsFailure()
        {
            using (SlowWebServer slow = new SlowWebServer())
            {
                PokerCommon.Net.CSimpleHttp first = new PokerCommon.Net.CSimpleHttp();
                first.ConnectTimeOut = 10;
                first.AsyncVisit("http://127.0.0.1:" + slow.Port + "/a");
                // Gives the first client's connect time to get under way before the second client
                // starts.
                Thread.Sleep(300);
                PokerCommon.Net.CSimpleHttp second = new PokerCommon.Net.CSimpleHttp();
                second.AsyncVisit(TestWebServer.DeadUrl());
                WaitFor(() => second.isDone, 5);
                // The second client has failed while the first is still waiting on the slow
                // server.
                Assert.NotNull(second.error);

                slow.Release();
                WaitFor(() => first.isDone, 15);
                // Once released, the first client completes with no error and the full body, which
                // shows that the second client's failure did not end its connect.
                Assert.Null(first.error);
                Assert.Equal("hello", first.text);
            }
        }

        [Fact]
        public void NetCommClientConnectIsNotEndedByAnotherThreadsFailure()
        {
            using (SlowWebServer slow = new SlowWebServer())
            {
                NetComm.CSimpleHttp first = new NetComm.CSimpleHttp();
                first.AsyncVisit("http://127.0.0.1:" + slow.Port + "/a");
                Thread.Sleep(300);
                NetComm.CSimpleHttp second = new NetComm.CSimpleHttp();
                second.AsyncVisit(TestWebServer.DeadUrl());
                // Here isDone is a method, passed in as a Func<bool>.
                WaitFor(second.isDone, 5);
                Assert.NotNull(second.getError());

                slow.Release();
                WaitFor(first.isDone, 15);
                Assert.Null(first.getError());
                Assert.Equal("hello", first.getText());
            }
        }
    }
}
