/*
 * Performs a blocking HTTP/1.1 request over a raw TcpClient. makeReqStr builds the request text,
 * and SyncVisit connects with a timeout through CAsyncTcpClient.Connect, sends the request and any
 * post body, then reads the reply until the server closes or about 1 MB has arrived.
 * ParseResponseHeader then splits the reply into StatusCode, responseHeaders and m_sBytes. A 302
 * with a Location header recurses into SyncVisit on the new address. AsyncVisit runs the same
 * SyncVisit on a thread-pool thread, and callers poll isDone, getError, getBytes and getText for
 * the result.
 */
using System;
using UnityEngine;
using System.Net;
using System.Net.Sockets;
using System.Text;
using NetComm.Interface;
using PokerCommon.Net;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections.Generic;



namespace NetComm {
	public class CSimpleHttp : IHttpSocket {
        public ConnectionType Connection;
        protected string m_strHost;
        public Encoding Encoding;
        public string PostData;
        public bool KeepAlive;
        public int StatusCode;
        public byte[] getBytes(){
			return m_sBytes;
		}
		/// <summary>
		/// Decodes the body with the current Encoding, which is UTF-8 unless changed, and returns
		/// null when there is no body.
		/// </summary>
		public string getText(){
			if(m_sBytes != null){
				return Encoding.GetString(m_sBytes);
			}else{
				return null;
			}
		}
        /// <summary>
        /// makeReqStr fills the Host header from the URL only while this value is null, so a host
        /// set once is kept for later requests on this instance until it is cleared.
        /// </summary>
        public void setHost(string host){
        	m_strHost = host;
        }
		public string getError(){
			return m_strError;
		}
		public bool isDone(){
			return m_bIsDone;
		}
        private TcpClient m_sTcpClient;
        private byte[] m_sBytes;
        private string m_strError;
        private WebHeaderCollection responseHeaders;
        private bool m_bIsDone;
        private bool m_bCancelAsync;
        private List<string> m_lisRedirectUrls = new List<string>();
		/// <summary>
		/// The timeout is in seconds; SyncVisit multiplies it by 1000 for Connect, so the default
		/// of 10 waits 10000 ms.
		/// </summary>
		private int m_iConnectTimeOut;
		public int ConnectTimeOut{
			set{
				m_iConnectTimeOut = value;
			}
			get{
				return m_iConnectTimeOut;
			}
		}
        
        public CSimpleHttp() {
            Connection = ConnectionType.GET;
            Encoding = System.Text.Encoding.UTF8;
            KeepAlive = false;//设置为长连接，需在服务器加设置
            StatusCode = 0;
            m_bIsDone = false;
            m_bCancelAsync = false;
            m_iConnectTimeOut = 10;//connect 超时 10秒
            responseHeaders = new WebHeaderCollection();
        }
		//====================public function
        //自已来 阻塞 模式
        public byte[] SyncVisit(string url) {
			// Every exception in the visit, including timeouts, bad status and redirect loops, is
			// caught below and stored in m_strError instead of reaching the caller.
			try{
				if(m_bCancelAsync){
					throw new Exception("user cancelled http request.");
				}
				// Resets the result state so a reused instance does not report a previous visit's
				// body or error.
				m_bIsDone = false;
				m_strError = null;
				m_sBytes = null;
				m_sTcpClient = new TcpClient();
                string host;
                int port;
                // makeReqStr can switch Connection to POST and set PostData, so it must run before
                // the POST branch below reads them.
                string requestString = makeReqStr(url, out host, out port);
				//自实现 超时connect
				m_sTcpClient = CAsyncTcpClient.Connect(host, port,m_iConnectTimeOut*1000);

                m_sTcpClient.Client.Send(Encoding.GetBytes(requestString));
                
                if (Connection == ConnectionType.POST && PostData != null) {
					byte[] byData = Encoding.GetBytes(PostData);
					int iSend = 0, iTmp = 0;
					// Sends the body in slices of at most 10240 bytes; for example, 25000 bytes go
					// out as 10240, 10240 and 4520.
					while(iSend < byData.Length){
						iTmp = 10240;
						if (byData.Length - iSend < iTmp) {
							iTmp = byData.Length - iSend;
						}
						m_sTcpClient.Client.Send(byData, iSend, iTmp, SocketFlags.None);
						iSend += iTmp;
					}
                }
				
                NetworkStream stream = m_sTcpClient.GetStream();
                
                byte[] readBuffer = new byte[10240];
                int readCount = 0;
                int startIndex = 0;

                int bytesAll = 0;

                MemoryStream memoryStream = new MemoryStream();

                // Stops when a read returns 0 (the server closed) or once more than 1048576 bytes
                // are held. The check comes after adding, so the total can pass 1 MB by up to one
                // buffer.
                do {
                    readCount = stream.Read(readBuffer, 0, readBuffer.Length);
                    if (readCount > 0) {
                        memoryStream.Write(readBuffer, 0, readCount);
                    }
                    if(readCount == 0){
                    	break;
                    }
                    bytesAll += readCount;
                } while (bytesAll <= 1048576);
                
                
                // An empty reply returns null and marks the visit done without setting the error.
                if (memoryStream.Length == 0) {
                    stream.Close();
                    m_sTcpClient.Close();
                    m_bIsDone = true;
                    return null;
                }
                
                byte[] buffer = memoryStream.ToArray();
                // Sets StatusCode, responseHeaders and m_sBytes from the raw reply.
                ParseResponseHeader(buffer, out startIndex);

                stream.Close();
                stream = null;
                m_sTcpClient.Close();
                m_sTcpClient = null;
                // The host is cleared so the redirect target's host goes in the Host header.
                // A redirect back to an address already in the chain is an error.
                if (StatusCode == 302 && responseHeaders["Location"] != null) {
                    string location = responseHeaders["Location"];
                    if (location == url || m_lisRedirectUrls.Contains(location)) {
                        throw new Exception("Redirect loop " + location);
                    }
                    // Adding before recursing and removing afterwards keeps the list equal to the
                    // chain of addresses above this call. For example, A redirects to B and B back
                    // to A: while B is visited the list holds A, so B's Location is rejected.
                    m_lisRedirectUrls.Add(url);
                    setHost(null);
                    byte[] redirected = SyncVisit(location);
                    m_lisRedirectUrls.Remove(url);
                    return redirected;
                } else {
                    // Any status outside 200–299, apart from a followed 302, is an error; for
                    // example, 404 / 100 = 4. m_sBytes still holds the parsed body, so the return
                    // below hands it back along with the error text.
                    if(StatusCode / 100 != 2){
						throw new Exception("Error StatusCode "  + StatusCode);
                    }
                }
            } catch (Exception e) {
				m_strError = "Exception: " + e.Message;
            	Debug.Log("syncVisit: excpet=" + e.Message);
            }
            // Reached both after success and after a caught exception.
            m_bIsDone = true;
            return m_sBytes;
        }

		/*=================================
		 * async 一直不成功，实现很蛋碎
		 * 采用自已来方式
		 */
        private delegate void AsyncLogic(string str);
        /// <summary>
        /// 异步提交服务器请求
        /// </summary>
        /// <param name="url"></param>
        public void AsyncVisit(string url) {

            // asyncSendHttp only calls SyncVisit, so the async form shares all fields with the
            // blocking form.
            CSimpleHttp.AsyncLogic allocInstance = new CSimpleHttp.AsyncLogic(asyncSendHttp);
            //回调函数，当异步线程调用完成，将执行此委托
            System.AsyncCallback myCallBack = new AsyncCallback(asyncCallbackMethod);
            //开始异步调用,并传递委托实例到 AsyncState
            // Delegate BeginInvoke is not supported on .NET; the thread pool runs the visit instead.
            System.Threading.ThreadPool.QueueUserWorkItem(delegate { allocInstance(url); });
            m_bCancelAsync = false;
        }

        /// <summary>
        /// 删除异步提交的请求
        /// </summary>
        public void CancelRequest() {
			
            // Closing the client makes a read or send that is blocked in the worker thread end
            // with an exception, which SyncVisit records as its error.
            m_bCancelAsync = true;
            if(m_sTcpClient != null){
            	m_sTcpClient.Close();
            	m_sTcpClient = null;
			}
        }


        //=============private function
        /// <summary>
        /// 生成要发送的字符串
        /// </summary>
        /// <param name="url"></param>
        /// <param name="host"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        protected string makeReqStr(string url, out string host, out int port) {
            // Uri throws on a malformed URL, and SyncVisit stores that as the error. The port
            // comes from the scheme when it is not given, for example 80 for http.
            Uri uri = new Uri(url);
            host = uri.Host;
            port = uri.Port;
            if (m_strHost == null) {
                setHost(uri.Host);
            }

            int pos;
            string data;
            //转为POST的云JSON兼容
            pos = url.IndexOf("?");
            // A URL longer than 2048 characters that has a query turns into a POST, with
            // everything after '?' sent as the body. The request line then uses LocalPath, which
            // drops the query.
            if(pos != -1 && url.Length >2048){
            	data = url.Substring(pos+1);
            	Connection = ConnectionType.POST;
            	PostData = data;
            }
            String _target = Connection == ConnectionType.GET ? "GET":"POST";
            if (Connection == ConnectionType.GET) {
                _target += " " + uri.PathAndQuery + " HTTP/1.1\r\n";
            } else {
                _target += " " + uri.LocalPath + " HTTP/1.1\r\n";
            }
            _target += "Accept: */*\r\n";
            _target += "Accept-Language: zh-cn\r\n";
            _target += "User-Agent: Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; SV1; .NET CLR 1.1.4322; .NET CLR 2.0.50727)\r\n";
            _target += "Host: " + m_strHost + "\r\n";
            
			// Content-Length is the encoded byte count, not the character count; for example, each
			// Chinese character adds three bytes in UTF-8.
			if (Connection == ConnectionType.POST && !string.IsNullOrEmpty(PostData)) {
                _target += "Content-Length: " + Encoding.GetBytes(PostData).Length + "\r\n";
            	_target += "Content-Type: application/x-www-form-urlencoded\r\n";
            }
			
            // The blank line after the last header ends the header block.
            _target += "Connection: " + (KeepAlive ? "keep-alive" : "close");
            _target += "\r\n\r\n";
            return _target;
        }

        private void asyncSendHttp(string url)
        {
            this.SyncVisit(url);
        }
        private void asyncCallbackMethod(IAsyncResult iar)
        {
            AsyncLogic _asyncLogic = (AsyncLogic)iar.AsyncState;
            _asyncLogic.EndInvoke(iar);
        }

        
        /// <summary>
        /// Reads each hex size line and then that many bytes of data, joining the chunks;
        /// parsing stops at the first line that is not a size.
        /// </summary>
        private void ParseChunckData(byte[] buffer, int startIndex) {
        	string str;
            // The body is decoded to text, so chunk sizes are counted back in bytes below.
            str = Encoding.GetString(
                buffer, startIndex,
                buffer.Length - startIndex
               );
            
            StringReader textReader = new StringReader(str);
			string strData = "";
            while (textReader.Peek() > -1) {
                string line = textReader.ReadLine();
                // Accepts 1 to 15 hex digits alone on a line. A size line with extensions or
                // trailing spaces fails the match and ends parsing.
                Match m = Regex.Match(line, @"^[0-9a-fA-F]{1,15}$");
                if (!m.Success) {
                	break;
                }
                try {
					// A size longer than 8 hex digits overflows int. The exception is logged and
					// parsing moves on to the next line.
					int len = int.Parse(m.Value, System.Globalization.NumberStyles.HexNumber);
               		if(len > 0){
						StringBuilder chunk = new StringBuilder();
						int got = 0;
						// Reads characters until their encoded size reaches the chunk size. A
						// surrogate pair is measured as one code point. For example, size 5 with
						// "héllo" takes "héll", because é is two bytes in UTF-8.
						while (got < len && textReader.Peek() > -1) {
							string piece = ((char)textReader.Read()).ToString();
							if (char.IsHighSurrogate(piece[0]) && textReader.Peek() > -1) {
								piece += (char)textReader.Read();
							}
							chunk.Append(piece);
							got += Encoding.GetByteCount(piece);
						}
						strData += chunk.ToString();
						// Skips the CRLF that follows the chunk data.
						textReader.ReadLine();
               		}
               	}catch(Exception e) {
                    Debug.Log("ParseResponseHeader:"+e.Message);
                }
            }
            Debug.Log("len: " + strData.Length +" "+strData );
			// The joined text is encoded again, so m_sBytes holds the data in Encoding.
			m_sBytes = Encoding.GetBytes(strData);
        }
        
        
        private void ParseResponseHeader(byte[] buffer, out int startIndex) {
			// Cleared on each parse so a redirect's headers do not mix with the earlier reply's.
			responseHeaders.Clear();
            string dataString = Encoding.GetString(buffer);
            
            StringReader textReader = new StringReader(dataString);

            // If there is no blank line, IndexOf gives -1 and headerendPos is 3. Converting the
            // header text back to bytes keeps startIndex a byte offset even when the headers hold
            // multibyte characters.
            int headerendPos = dataString.IndexOf("\r\n\r\n") + 4;
            string header = dataString.Substring(0, headerendPos);
            startIndex = Encoding.GetBytes(header).Length;

            if (textReader.Peek() > -1) {
                string line = textReader.ReadLine();
                // Takes the first three consecutive digits on the status line; "HTTP/1.1 302
                // Found" gives 302.
                Match m = Regex.Match(line, @"\d\d\d");
                if (m.Success) {
                    StatusCode = int.Parse(m.Value);
                }
            }

            while (textReader.Peek() > -1) {
                string tmp = textReader.ReadLine();
                if (tmp != "") {
                    // Splits at the first colon, and the value must have at least one character.
                    // Headers that Add rejects are skipped.
                    Match m = Regex.Match(tmp, @"([^:]+):(.+)");
                    if (m.Success) {
                        try {
                            responseHeaders.Add(m.Groups[1].Value.Trim(), m.Groups[2].Value.Trim());
                        } catch {

                        }
                    }
                } else {
                    // The first blank line chooses how the body is read. With Content-Length 5,
                    // startIndex 90 and a 100-byte buffer, bytes 90–94 are copied; a length past
                    // the end of the buffer throws.
                    if (responseHeaders["Content-Length"] != null) {
                        int len = int.Parse(responseHeaders["Content-Length"]);
                        if (len < 0 || len > buffer.Length - startIndex) {
                            throw new Exception("Invalid Content-Length " + len);
                        }
                        m_sBytes = new byte[len];
                        Array.Copy(buffer, startIndex, m_sBytes, 0, m_sBytes.Length);
                    } else {
                        // Case-insensitive match. Otherwise everything after the headers is the
                        // body, and its length is recorded as Content-Length.
                        if (string.Compare(responseHeaders["Transfer-Encoding"], "chunked", true) == 0) {
                        	ParseChunckData(buffer, startIndex);
							
                        } else {
                            m_sBytes = new byte[buffer.Length - startIndex];
                            Array.Copy(buffer, startIndex, m_sBytes, 0, m_sBytes.Length);
                            responseHeaders.Add("Content-Length", "" + m_sBytes.Length);
                            Debug.Log("len: " + m_sBytes.Length);
                        }
                    }
                    break;
                }
            }
            textReader.Close();
        }
    }
}
