/*
 * Tests the NetComm sockets and the simple HTTP client against loopback peers that run in the same
 * process on ports the system picks. Two small subclasses open up the base classes' protected
 * connect, send and close calls and their locked packet queue. Poll lets a test wait for a packet
 * queued on another thread without blocking forever. The TCP test expects the reply and then a
 * closed marker packet, the UDP test expects the reply tagged with its sender, and the HTTP test
 * checks both the request the server saw and the status and body the client parsed.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NetComm;
using Xunit;

namespace Game.Tests
{
    // CNetSocket leaves connecting and reading to its subclasses, as a game socket does.
    public class TcpTestSocket : CNetSocket
    {
        /// <summary>
        /// Thin wrappers, so the tests can call the base class's protected connect, send and close.
        /// </summary>
        public bool Connect(string strHost, int iPort) { return connect(strHost, iPort); }
        public int Send(byte[] data) { return send(data); }
        public void Close() { close(); }

        public Packet WaitPacket()
        {
            // Waits up to five seconds for the next queued packet, returning null if none arrives.
            return NetCommTests.Poll(readLockData);
        }

        protected override void OnRead(byte[] data, int len, ref EndPoint addr)
        {
            // The copy holds exactly len bytes, so pkg.data.Length is the message length the
            // assertions compare, whatever the size of the buffer passed in.
            Packet pkg = new Packet();
            pkg.data = new byte[len];
            Array.Copy(data, pkg.data, len);
            pushLockPkg(pkg);
        }
    }

    public class UdpTestSocket : CNetUdp
    {
        /// <summary>
        /// Port 0 asks the system for any free local port on loopback.
        /// </summary>
        public bool Open() { return create("127.0.0.1", 0, NetType.UDP); }
        public void Close() { close(); }

        public Packet WaitPacket()
        {
            return NetCommTests.Poll(readLockData);
        }
    }

    public class NetCommTests
    {
        /// <summary>
        /// Calls read every 10 ms until it returns a packet, for at most five seconds of wall-clock
        /// time (about 500 tries), and returns null on timeout.
        /// </summary>
        public static Packet Poll(Func<Packet> read)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (DateTime.Now < end)
            {
                Packet pkg = read();
                if (pkg != null)
                    return pkg;
                Thread.Sleep(10);
            }
            return null;
        }

        [Fact]
        public void TcpSocketSendsAndReceivesAndReportsClose()
        {
            // Port 0 binds a free port, and LocalEndpoint read after Start gives the number
            // actually bound.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int iPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task<string> server = Task.Run(() =>
            {
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    byte[] buf = new byte[64];
                    // A single Read is enough only if the four bytes of "ping" arrive together,
                    // which the test relies on over loopback.
                    int n = peer.GetStream().Read(buf, 0, buf.Length);
                    string strGot = Encoding.ASCII.GetString(buf, 0, n);
                    peer.GetStream().Write(Encoding.ASCII.GetBytes("pong"));
                    // Keeps the connection open 200 ms before the using block closes it, so "pong"
                    // is queued as its own packet ahead of the close.
                    Thread.Sleep(200);
                    return strGot;
                }
            });

            TcpTestSocket client = new TcpTestSocket();
            Assert.True(client.Connect("127.0.0.1", iPort));
            Assert.Equal(4, client.Send(Encoding.ASCII.GetBytes("ping")));

            // Result blocks until the server task ends, which is after its sleep and the close.
            Assert.Equal("ping", server.Result);
            Assert.Equal("pong", Encoding.ASCII.GetString(client.WaitPacket().data));
            // After the peer closes, the test expects one more packet with no data and bClosed
            // set.
            Packet closed = client.WaitPacket();
            Assert.Null(closed.data);
            Assert.True(closed.bClosed);
            listener.Stop();
        }

        [Fact]
        public void UdpSocketSendsDatagramAndQueuesReplyWithSender()
        {
            using (UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                int iPort = ((IPEndPoint)server.Client.LocalEndPoint).Port;
                UdpTestSocket client = new UdpTestSocket();
                Assert.True(client.Open());

                // send returns the number of bytes sent, 5 here.
                Assert.Equal(5, client.send(new byte[] { 1, 2, 3, 4, 5 }, "127.0.0.1", iPort));
                // Receive overwrites this with the sender's address, so the reply goes back to the
                // client's own port.
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] got = server.Receive(ref from);
                server.Send(new byte[] { 9, 8 }, 2, from);

                Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, got);
                Packet pkg = client.WaitPacket();
                Assert.Equal(new byte[] { 9, 8 }, pkg.data);
                // The queued packet carries the endpoint it came from, which must be the server's
                // port.
                Assert.Equal(iPort, ((IPEndPoint)pkg.addr).Port);
                client.Close();
            }
        }

        [Fact]
        public void SimpleHttpAsyncGetSendsRequestAndReadsBody()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int iPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task<string> server = Task.Run(() =>
            {
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    string strRequest = ReadRequest(peer);
                    // Content-Length 5 matches the five bytes of "hello", which the client is
                    // expected to return as the body.
                    peer.GetStream().Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 5\r\n\r\nhello"));
                    return strRequest;
                }
            });

            CSimpleHttp http = new CSimpleHttp();
            // AsyncVisit returns at once, and the loop below polls isDone for up to ten seconds.
            http.AsyncVisit("http://127.0.0.1:" + iPort + "/lobby/login?uid=3");
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!http.isDone() && DateTime.Now < end)
                Thread.Sleep(10);

            string strReq = server.Result;
            Assert.StartsWith("GET /lobby/login?uid=3 HTTP/1.1\r\n", strReq);
            Assert.Contains("Host: 127.0.0.1\r\n", strReq);
            Assert.Contains("Connection: close\r\n", strReq);
            Assert.True(http.isDone());
            Assert.Null(http.getError());
            Assert.Equal(200, http.StatusCode);
            Assert.Equal("hello", http.getText());

            // A server that takes the request and closes without a reply ends the next visit too,
            // with no body left from the one before.
            server = Task.Run(() =>
            {
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    return ReadRequest(peer);
                }
            });
            http.SyncVisit("http://127.0.0.1:" + iPort + "/lobby/login?uid=4");
            Assert.StartsWith("GET /lobby/login?uid=4 ", server.Result);
            Assert.True(http.isDone());
            Assert.Null(http.getText());
            listener.Stop();
        }

        /// <summary>The request line and headers a client sent, read up to the blank line.</summary>
        private static string ReadRequest(TcpClient peer)
        {
            NetworkStream stream = peer.GetStream();
            StringBuilder req = new StringBuilder();
            byte[] buf = new byte[1024];
            // Reads until the blank line that ends the headers, and stops early if Read returns 0
            // because the client closed.
            while (req.ToString().IndexOf("\r\n\r\n") < 0)
            {
                int n = stream.Read(buf, 0, buf.Length);
                if (n <= 0)
                    break;
                req.Append(Encoding.ASCII.GetString(buf, 0, n));
            }
            return req.ToString();
        }
    }
}
