// Stand-in for the lobby's web server (not a rebuild): a plain HTTP/1.1 listener on 127.0.0.1
// that hands every request to WebRouter and closes the connection after the answer, as the
// client's CSimpleHttp expects (it reads the answer until the server closes).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server.Web
{
    public class WebServer
    {
        private const int MAX_HEAD = 64 * 1024;
        private const int MAX_BODY = 4 * 1024 * 1024;

        private ServerState m_pState;
        private WebRouter m_pRouter;
        private TcpListener m_pListener;

        public WebServer(ServerState pState)
        {
            m_pState = pState;
            m_pRouter = new WebRouter(pState);
        }

        public void Start(int iPort)
        {
            m_pListener = new TcpListener(IPAddress.Loopback, iPort);
            m_pListener.Start();
            Thread pThread = new Thread(AcceptLoop);
            pThread.IsBackground = true;
            pThread.Name = "web-accept";
            pThread.Start();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient pClient;
                try
                {
                    pClient = m_pListener.AcceptTcpClient();
                }
                catch (SocketException ex)
                {
                    Console.Error.WriteLine("web accept: " + ex.Message);
                    continue;
                }
                ThreadPool.QueueUserWorkItem(delegate { Serve(pClient); });
            }
        }

        private void Serve(TcpClient pClient)
        {
            using (pClient)
            {
                try
                {
                    pClient.ReceiveTimeout = 30000;
                    NetworkStream pStream = pClient.GetStream();
                    string strMethod, strTarget;
                    byte[] arrBody;
                    if (!ReadRequest(pStream, out strMethod, out strTarget, out arrBody))
                    {
                        return;
                    }
                    WebAnswer pAnswer = m_pRouter.Route(strMethod, strTarget, arrBody);
                    WriteAnswer(pStream, pAnswer);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("web: " + ex.Message);
                }
            }
        }

        private static bool ReadRequest(NetworkStream pStream, out string strMethod, out string strTarget, out byte[] arrBody)
        {
            strMethod = null;
            strTarget = null;
            arrBody = new byte[0];
            MemoryStream pHead = new MemoryStream();
            uint uiLast = 0;
            // the head ends at the first empty line: the last four bytes read are "\r\n\r\n"
            while (uiLast != 0x0d0a0d0a)
            {
                int iByte = pStream.ReadByte();
                if (iByte < 0 || pHead.Length > MAX_HEAD)
                {
                    return false;
                }
                pHead.WriteByte((byte)iByte);
                uiLast = (uiLast << 8) | (uint)iByte;
            }
            string[] arrLines = Encoding.ASCII.GetString(pHead.ToArray()).Split(new string[] { "\r\n" }, StringSplitOptions.None);
            string[] arrFirst = arrLines[0].Split(' ');
            if (arrFirst.Length < 2)
            {
                return false;
            }
            strMethod = arrFirst[0];
            strTarget = arrFirst[1];
            int iLength = 0;
            for (int i = 1; i < arrLines.Length; i++)
            {
                int iColon = arrLines[i].IndexOf(':');
                if (iColon > 0 && arrLines[i].Substring(0, iColon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                {
                    iLength = int.Parse(arrLines[i].Substring(iColon + 1).Trim());
                }
            }
            if (iLength < 0 || iLength > MAX_BODY)
            {
                return false;
            }
            arrBody = new byte[iLength];
            int iRead = 0;
            while (iRead < iLength)
            {
                int n = pStream.Read(arrBody, iRead, iLength - iRead);
                if (n <= 0)
                {
                    return false;
                }
                iRead += n;
            }
            return true;
        }

        private static void WriteAnswer(NetworkStream pStream, WebAnswer pAnswer)
        {
            string strHead = "HTTP/1.1 " + pAnswer.m_iStatus + " " + (pAnswer.m_iStatus == 200 ? "OK" : "Error") + "\r\n"
                + "Content-Type: " + pAnswer.m_strContentType + "\r\n"
                + "Content-Length: " + pAnswer.m_arrBody.Length + "\r\n"
                + "Connection: close\r\n\r\n";
            byte[] arrHead = Encoding.ASCII.GetBytes(strHead);
            pStream.Write(arrHead, 0, arrHead.Length);
            pStream.Write(pAnswer.m_arrBody, 0, pAnswer.m_arrBody.Length);
            pStream.Flush();
        }
    }
}
