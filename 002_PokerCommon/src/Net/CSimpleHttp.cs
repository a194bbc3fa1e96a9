/*
 * A minimal HTTP/1.1 client written over a raw TcpClient. SyncVisit builds the request in
 * makeReqStr, connects through CAsyncTcpClient.Connect, sends the headers and any POST body, and
 * reads until the server closes its side. ParseResponseHeader then splits headers from body and
 * fills StatusCode, responseHeaders and bytes, calling ParseChunckData for chunked bodies. A 302
 * with a Location header is followed by calling SyncVisit again, with m_lisRedirectUrls stopping
 * loops. Failures are caught and stored in error, and AsyncVisit runs the same SyncVisit on a
 * thread-pool thread, so results are read from this instance afterwards.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Collections.Generic;

using UnityEngine;
using System.Text.RegularExpressions;

namespace PokerCommon.Net
{
    public enum ConnectionType {
	    GET,
	    POST
    }
    public class CSimpleHttp
    {
        public ConnectionType Connection = ConnectionType.GET;
        /// <summary>
        /// Value of the Host header; makeReqStr fills it from the URL only while it is null, and it
        /// is set back to null before a redirect so the new URL supplies it.
        /// </summary>
        public string Host;
        public System.Text.Encoding Encoding = System.Text.Encoding.UTF8;
        public string PostData;
        public bool KeepAlive = false;
        /// <summary>
        /// Set from the first three-digit run on the status line; 0 until a response is parsed, and
        /// kept from an earlier visit if no digits match.
        /// </summary>
        public int StatusCode = 0;
        /// <summary>
        /// When not null, the TCP connection goes to this address instead of the URL host, while
        /// the port and the Host header still come from the URL.
        /// </summary>
        public string DplusIP = null;

        #region for asynchronous visit
        private TcpClient m_sTcpClient;
        private byte[] m_sBytes = null;
        private delegate void AsyncLogic(string str);
        private string m_strError = null;
        #endregion
        private WebHeaderCollection responseHeaders;
        private bool m_bIsDone = false;
        /// <summary>
        /// Checked only when SyncVisit starts, where it raises an exception that ends the visit
        /// with error set; it stays set until the next AsyncVisit, so direct SyncVisit calls fail
        /// until then.
        /// </summary>
        private bool m_bCancelAsync = false;
        /// <summary>
        /// URLs of visits currently waiting on a redirect, used to spot a Location that points back
        /// into the chain.
        /// </summary>
        private List<string> m_lisRedirectUrls = new List<string>();
        private int m_iConnectTimeOut = 3; //3 seconds

        public byte[] bytes
        {
            get { return m_sBytes; }
        }
        public string text
        {
            get 
            {
                Debug.Log("byte len:" + (bytes != null ? bytes.Length : 0));
                if (bytes != null)
                    return Encoding.GetString(bytes);
                else
                    return null;
            }
        }
        public string error
        {
            get { return m_strError; }
        }
        public bool isDone
        {
            get { return m_bIsDone; }
        }
        public int ConnectTimeOut {
            get {
                return m_iConnectTimeOut;
            }
            set {
                m_iConnectTimeOut = value;
            }
        }

        public CSimpleHttp()
        {
            responseHeaders = new WebHeaderCollection();
        }


        /// <summary>
        /// Blocking request. Errors are never thrown to the caller; they are stored in error and
        /// isDone is set. The return value is the body this visit parsed, which may be null.
        /// </summary>
        public byte[] SyncVisit(string url)
        {
            try
            {
                if (m_bCancelAsync)
                    throw new Exception("user cancelled http request.");

                // Results are reset per visit, so a failed visit never reports the body of an
                // earlier one.
                m_bIsDone = false;
                m_strError = null;
                m_sBytes = null;

                string host;
                int port;
                string strReq = makeReqStr(url, out host, out port);
                Debug.Log("host:" + host + " port:" + port + " DplusIP:" + DplusIP);
                if (DplusIP != null) {
                    host = DplusIP;
                }
                // The timeout is in seconds, so the default 3 gives a 3000 ms connect limit.
                m_sTcpClient = CAsyncTcpClient.Connect(host, port, m_iConnectTimeOut * 1000);

                // send http request
                m_sTcpClient.Client.Send(Encoding.GetBytes(strReq));

                // send request data for post
                if (Connection == ConnectionType.POST && PostData != null)
                {
                    byte[] data = Encoding.GetBytes(PostData);
                    int index = 0;
                    int permitLen;
                    while (index < data.Length)
                    {
                        // Sends the body in pieces of at most 10240 bytes; a 25000-byte body goes
                        // out as 10240, 10240 and 4520.
                        permitLen = (data.Length - index) > 10 * 1024 ? (10 * 1024) : (data.Length - index);
                        m_sTcpClient.Client.Send(data, index, permitLen, SocketFlags.None);
                        index = index + permitLen;
                    }
                }

                // get response
                NetworkStream nStream = m_sTcpClient.GetStream();
                byte[] buffer = new byte[10240];
                int datalen = 0;
                int headerEndIndex = 0;
                MemoryStream mStream = new MemoryStream();

                // read all of the data
                while (true)
                {
                    // Read returns 0 only once the server has closed the connection, so the whole
                    // response is buffered before parsing; the Connection: close header, sent
                    // unless KeepAlive is set, asks the server to close.
                    datalen = nStream.Read(buffer, 0, buffer.Length);

                    if (datalen > 0)
                        mStream.Write(buffer, 0, datalen);

                    if (datalen == 0)
                        break;
                }

                // no data received
                if (mStream.Length == 0)
                {
                    // An empty reply is not an error: the visit ends done, with bytes and error
                    // both null.
                    nStream.Close();
                    m_sTcpClient.Close();

                    m_bIsDone = true;
                    return null;
                }
                // get all of the buffer and parse response headers
                byte[] allBuff = mStream.ToArray();
                // Sets StatusCode, responseHeaders and m_sBytes; it throws on a bad
                // Content-Length, which ends in the catch below.
                ParseResponseHeader(allBuff, out headerEndIndex);
                
                nStream.Close();
                nStream = null;

                m_sTcpClient.Close();
                m_sTcpClient = null;

                // HTTP/1.1 302 Found
                if (StatusCode == 302 && responseHeaders["Location"] != null)
                {
                    // Only 302 is followed; other 3xx statuses fail the 2xx check below. A
                    // Location equal to this URL or to one already in the chain aborts instead of
                    // recursing.
                    string location = responseHeaders["Location"];
                    if (location == url || m_lisRedirectUrls.Contains(location))
                        throw new Exception("Redirect loop " + location);
                    m_lisRedirectUrls.Add(url);
                    this.Host = null; // 设置为null以利用根据转向的url重新计算新host
                    // The nested visit sets error, isDone and bytes itself and never throws, so
                    // the Remove below always runs and the list holds only the active chain.
                    byte[] redirected = SyncVisit(location);
                    m_lisRedirectUrls.Remove(url);
                    return redirected;
                }

                // Check Status Code
                if (StatusCode / 100 != 2)
                    throw new Exception("Error StatusCode " + StatusCode + "url:" + url);
            }
            catch (Exception ex)
            {
                // Any failure, such as a refused connection, cancellation or a non-2xx status,
                // ends here; a body parsed before the status check stays in bytes, so an error
                // page comes back together with error.
                m_strError = "Exception: " + ex.Message;
            }

            m_bIsDone = true;
            return m_sBytes;
        }

        /// <summary>
        /// Returns at once; SyncVisit runs on a thread-pool thread and leaves its results on this
        /// instance.
        /// </summary>
        public void AsyncVisit(string url)
        {
            AsyncLogic proc = new AsyncLogic(asyncSendHttp);
            AsyncCallback callback = new AsyncCallback(asyncCallbackMethod);
            // Delegate BeginInvoke is not supported on .NET; the thread pool runs the visit instead.
            System.Threading.ThreadPool.QueueUserWorkItem(delegate { proc(url); });
            m_bCancelAsync = false;
        }
        /// <summary>
        /// Closing the client makes a send or read blocked in SyncVisit fail, so that visit ends
        /// through its catch with error set.
        /// </summary>
        public void CancelRequest()
        {
            m_bCancelAsync = true;
            if (m_sTcpClient != null)
            {
                m_sTcpClient.Close();
                m_sTcpClient = null;
            }
        }

        protected string makeReqStr(string url, out string host, out int port)
        {
            Uri uri = new Uri(url);
            host = uri.Host;
            port = uri.Port;
            if(Host == null)Host = uri.Host;

            string strReq = (Connection == ConnectionType.GET) ? "GET" : "POST";
            strReq += " " + uri.PathAndQuery + " " + "HTTP/1.1\r\n";
            strReq += "Accept: */*\r\n";
            strReq += "Accept-Language: zh-cn\r\n";
            strReq += "User-Agent: Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; " +
                       "SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)\r\n";
            strReq += "Host: " + Host + "\r\n";
            if (Connection == ConnectionType.POST && !string.IsNullOrEmpty(PostData))
            {
                // Counts the bytes of PostData in Encoding, the same bytes SyncVisit sends.
                strReq += "Content-Length: " + Encoding.GetBytes(PostData).Length + "\r\n";
                strReq += "Content-Type: application/x-www-form-urlencoded\r\n";
            }
            strReq += "Connection: " + ((KeepAlive) ? "keep-alive" : "close");
            strReq += "\r\n\r\n";

            return strReq;
        }

        private void asyncSendHttp(string url)
        {
            SyncVisit(url);
        }

        private void asyncCallbackMethod(IAsyncResult iar)
        {
            AsyncLogic proc = (AsyncLogic)iar.AsyncState;
            proc.EndInvoke(iar);
        }

        // parse chunked body 
        private void ParseChunckData(byte[] buffer, int startIndex)
        {
            MemoryStream result = new MemoryStream();
            int pos = startIndex;

            while (pos < buffer.Length)
            {
                int lineEnd = Array.IndexOf(buffer, (byte)'\n', pos);
                if (lineEnd < 0)
                    lineEnd = buffer.Length;
                string strLine = System.Text.Encoding.ASCII.GetString(buffer, pos, lineEnd - pos).TrimEnd('\r');
                pos = lineEnd + 1;
                Match m = System.Text.RegularExpressions.Regex.Match(strLine, "^[0-9a-fA-F]{1,15}$");
                if (m.Success)
                {
                    try
                    {
                        // Fifteen hex digits can exceed int; the parse then throws, is logged, and
                        // the loop goes on from the next line.
                        int len = int.Parse(m.Value, System.Globalization.NumberStyles.HexNumber);
                        if (len > 0)
                        {
                            // Clipped to the bytes actually received, so a truncated last chunk
                            // yields a shorter body.
                            result.Write(buffer, pos, Math.Max(0, Math.Min(len, buffer.Length - pos)));
                            pos += len + 2;
                        }
                    }
                    catch (Exception ex)
                    {
                        Debug.Log("ParseResponseHeader:" + ex.Message);
                    }
                }
                else
                    break;
            }

            Debug.Log("len: " + result.Length);
            m_sBytes = result.ToArray();
        }

        // seperate header and body
        private void ParseResponseHeader(byte[] buffer, out int startIndex)
        {
            responseHeaders.Clear();

            string str = Encoding.GetString(buffer);

            StringReader htReader = new StringReader(str);
            Debug.Log(str);
            int idx = str.IndexOf("\r\n\r\n") + 4;
            string strheaders = str.Substring(0, idx);
            startIndex = Encoding.GetBytes(strheaders).Length;

            if (htReader.Peek() > -1)
            {
                string strLine;
                strLine = htReader.ReadLine();

                // In HTTP/1.1 200 OK the version digits are split by a dot, so the first three
                // consecutive digits are 200.
                Match m = System.Text.RegularExpressions.Regex.Match(strLine, @"\d\d\d");
                if (m.Success)
                {
                    StatusCode = int.Parse(m.Value);
                }
            }

            while (htReader.Peek() > -1)
            {
                string strLine;

                strLine = htReader.ReadLine();
                if (strLine != "")
                {
                    // The name is everything before the first colon and the value is the rest,
                    // both trimmed; headers that Add rejects are skipped.
                    Match m = System.Text.RegularExpressions.Regex.Match(strLine, @"([^:]+):(.+)");
                    if (m.Success)
                    {
                        try
                        {
                            responseHeaders.Add(m.Groups[1].Value.Trim(), m.Groups[2].Value.Trim());
                        }
                        catch
                        {
                            
                        }
                    }
                }
                else
                {
                    // The first blank line ends the headers and decides how the body is taken; the
                    // loop then breaks, so body text is never read as headers. If no blank line is
                    // met, m_sBytes stays null.
                    if (responseHeaders["Content-Length"] != null)
                    {
                        int len = int.Parse(responseHeaders["Content-Length"]);
                        // Exactly Content-Length bytes are taken; a negative value or more than
                        // was received throws, and extra bytes are dropped.
                        if (len < 0 || len > buffer.Length - startIndex)
                            throw new Exception("Invalid Content-Length " + len + ", received body length " + (buffer.Length - startIndex));
                        m_sBytes = new byte[len];
                        Array.Copy(buffer, startIndex, m_sBytes, 0, m_sBytes.Length);
                    }
                    else if ( 0 == string.Compare(responseHeaders["Transfer-Encoding"], "chunked", true))
                    {
                        ParseChunckData(buffer, startIndex);
                    }
                    else
                    {
                        // With neither header, everything after the headers is the body, and a
                        // Content-Length is recorded for it.
                        m_sBytes = new byte[buffer.Length - startIndex];
                        Array.Copy(buffer, startIndex, m_sBytes, 0,m_sBytes.Length);
                        responseHeaders.Add("Content-Length",m_sBytes.Length + "");
                        Debug.Log("len: " + m_sBytes.Length);
                    }


                    break;
                }
            }
            htReader.Close();
        }
    }
}
