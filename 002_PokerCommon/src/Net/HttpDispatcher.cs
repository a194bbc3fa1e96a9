/*
 * Sends serialized game messages over HTTP, one request at a time, and hands the decoded replies
 * and connection status events to a polling consumer. Each send serializes the objects, optionally
 * runs the logic packer, encrypts with the AES helper and string-packs the result into a request
 * appended to the ready list. Unity's Update, roughly every 30 ms after Init, moves the oldest
 * ready request into the single in-flight slot and checks it for a result, timeout, retry or
 * error. Replies are unpacked and decrypted and then queued as Decompression messages or status
 * objects for GetMsg and GetSocketStatus. Connect may first resolve the server host through a
 * DES-encrypted lookup whose answers feed the per-request IP choice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Net.Interface;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using PokerUtil;

namespace PokerCommon.Net
{
	public class HttpDispatcher : MonoBehaviour,IDispatcher
	{
	    public delegate string AddrInfoFunc(string strIP);
	    public static AddrInfoFunc GetIpAddrInfo = null;

		private string m_strURL = "";
		private string m_strBakURL = "";

		/// <summary>
		/// Requests waiting to be sent, in FIFO order; ListenerRequest takes them from index 0.
		/// </summary>
		private List<CHttpRequest> m_readyHttpReq = new List<CHttpRequest>();
		/// <summary>
		/// In-flight requests. ListenerRequest adds to this list only when it is empty, so it never
		/// holds more than one request.
		/// </summary>
		private List<CHttpRequest> m_lisHttpReq = new List<CHttpRequest>();

		private long m_lCurrentRequestID = 0;

		private IAesDec m_aesDec;
		private IHttpDataPack m_httpDataPack;
		private ILogicDataPack m_logicDataPack;
		private string m_strDispatcherKey;

		
		// 消息队列
		private System.Collections.Queue m_queMsg = System.Collections.Queue.Synchronized(new System.Collections.Queue());
		/// <summary>
		/// Both queues are synchronized wrappers, so enqueue and dequeue are thread-safe. GetMsg
		/// drains the message queue and GetSocketStatus drains this one of SocketStatusInfo events.
		/// </summary>
		private System.Collections.Queue m_queSocketExp = System.Collections.Queue.Synchronized(new System.Collections.Queue());
		/// <summary>
		/// While true, ListenerRequest returns at once, so nothing new is sent and the in-flight
		/// request is not polled until UnlockMsg.
		/// </summary>
		private bool m_bLock = false;
		
		/// <summary>
		/// Call this before any SendMsg, because sending uses the AES and HTTP packers set here. It
		/// also turns on the Update polling and starts its timer at the current millisecond count.
		/// </summary>
		public void Init(string strDispatcherKey, IAesDec aesDec, IHttpDataPack httpDataPack,ILogicDataPack logicDataBale)
		{
			m_strDispatcherKey = strDispatcherKey;
			m_aesDec = aesDec;
			m_httpDataPack = httpDataPack;
			m_logicDataPack = logicDataBale;
			m_bStarListener = true;
			m_lastListenerRequest = DateTime.UtcNow.Ticks / 10000;
		}
		
		public void ResetLogicDataPacker(ILogicDataPack logicDataBale)
		{
			m_logicDataPack = logicDataBale;
		}
	 	
		/// <summary>
		/// Unless the URL contains the fixed private-network prefix or the app runs on iPhone, it
		/// starts the host lookup and schedules CheckDPlusLink two seconds later as a fallback.
		/// Whichever finishes first enqueues "socketLinkSuccess". Otherwise success is reported at
		/// once.
		/// </summary>
		public bool Connect( string strUrl, string strBakUrl)
		{
			m_strURL = strUrl;
			m_strBakURL = strBakUrl;
            if(strUrl.Contains("192.168") == false && Application.platform != RuntimePlatform.IPhonePlayer)
            {              
                StartCoroutine(GetDPlusIPArr()); 
                Invoke("CheckDPlusLink", 2.0f);          
            }
            else
            {                                
                SocketStatusInfo socketStatusInfo = new SocketStatusInfo("socketLinkSuccess",m_strURL);
                m_queSocketExp.Enqueue(socketStatusInfo);
            }                       
			return true;
		}
		
		public bool IsConnect()
		{
			return true;
		}
		
		public int SendMsg(object obj, int iType)
		{
			return SendMsg(obj, iType,"");
		}
		
		public int SendMsg(object obj, int iType, string otherData)
		{
			return SendMsg(obj, iType, otherData, 10, 5);
		}
		
		/// <summary>
		/// The request is only queued here and Update sends it later. The return value is the
		/// encrypted payload length, not the packed string length. A null obj queues nothing and
		/// returns 0.
		/// </summary>
		public int SendMsg(object obj, int iType, string otherData,int iTime,int iReplayTime)
		{

			if (obj == null)
			{
				return 0;
			}
			byte[] data = XConvert.ToByte(obj);
			if (m_logicDataPack != null)
			{
				m_logicDataPack.Pack(data, iType);
			}
			byte[] packData = m_aesDec.Encrypt(data);
			
			string sPackData = m_httpDataPack.Pack(packData);

			CHttpRequest httpEvtReSqrt = new CHttpRequest(m_strURL, m_strBakURL,sPackData, GetNextRequestId(), iType, otherData,iTime,iReplayTime,GetDplusIp());
			m_readyHttpReq.Add(httpEvtReSqrt);
			
			return packData.Length;

		}
		
		public int SendMsg(List<object> objs, int iType)
		{
			return SendMsg(objs, iType,"");
		}

		public int SendMsg(List<object> objs, int iType, string otherData)
		{
			return SendMsg(objs,  iType, otherData , 10, 5);
		}

		/// <summary>
		/// The first object is serialized and passed to the logic packer alone, and later items are
		/// appended after it. All the bytes are then encrypted as one block.
		/// </summary>
		public int SendMsg(List<object> objs, int iType, string otherData,int iTime,int iReplayTime)
		{

			if (objs == null || objs.Count <= 0)
			{
				return 0;
			}
			int  iLen = 0;
            byte[] data = XConvert.ToByte(objs[0]);
            iLen = data.Length;
			if (m_logicDataPack != null)
			{
				m_logicDataPack.Pack(data, iType);
			}
			
			List<byte> lisAllData = new List<byte>();
			lisAllData.AddRange(data);
			int k = 1;
			while (k < objs.Count)
			{
				// Raw byte arrays are appended as they are, and any other object goes through
				// XConvert.ToByte first.
				if (objs[k].GetType().FullName == "System.Byte[]")
				{
					lisAllData.AddRange((byte[])objs[k]);
				}
				else
				{
					byte[] dt = XConvert.ToByte(objs[k]);
					lisAllData.AddRange(dt);
				}
				++k;
			}

			byte[] packData = lisAllData.ToArray();
			byte[] encryedData = m_aesDec.Encrypt(packData);
			
			string sPackData = m_httpDataPack.Pack(encryedData);

			CHttpRequest httpEvtReSqrt = new CHttpRequest(m_strURL, m_strBakURL,sPackData, GetNextRequestId(), iType, otherData,iTime,iReplayTime,GetDplusIp());
			m_readyHttpReq.Add(httpEvtReSqrt);
			
			return encryedData.Length;
		}
		
		/// <summary>
		/// Posts to a sibling endpoint: the URL's last path segment before ".do" is swapped for
		/// doName, and that URL serves as both main and backup with a fixed 30 and 5 for timing and
		/// retries.
		/// </summary>
		public int SendMsg(object obj, int iType, string otherData, string doName)
		{
			if (obj == null)
			{
				return 0;
			}
			byte[] data = XConvert.ToByte(obj);
			if (m_logicDataPack != null)
			{
				m_logicDataPack.Pack(data, iType);
			}
			byte[] packData = m_aesDec.Encrypt(data);
			
			string sPackData = m_httpDataPack.Pack(packData);
			string strURL = m_strURL;
			if (doName.Length > 1 && strURL.Contains(".do"))
			{
				int i1 = strURL.LastIndexOf('/') + 1;
				int i2 = strURL.LastIndexOf(".do");
				if (i1 > 0 && i2 > 0 && i2 > i1)
				{
					string sDoName = strURL.Substring(i1, i2 - i1);
					strURL = strURL.Replace(sDoName, doName);
				}
			}
			CHttpRequest httpEvtReSqrt = new CHttpRequest(strURL, strURL, sPackData, GetNextRequestId(), iType, otherData,30,5,GetDplusIp());
			m_readyHttpReq.Add(httpEvtReSqrt);

			return packData.Length;

		}

		public void ChangeConnect(string strUrl , string strBakURL)
		{
			Connect(strUrl, strBakURL);
		}
		
		public void ChangeConnect(string strHost, uint iPort, string strIntranetHost, uint iIntranetPort)
		{
		}
		
		/// <summary>
		/// Returns null when no reply is waiting, so callers poll it until it returns null.
		/// </summary>
		public Decompression GetMsg()
		{
			if (m_queMsg.Count <= 0)
			{
				return null;
			}
			
			return m_queMsg.Dequeue() as Decompression;

		}

		public SocketStatusInfo GetSocketStatus()
		{           
			if (m_queSocketExp.Count <= 0)
			{
				return null;
			}
			return m_queSocketExp.Dequeue() as SocketStatusInfo;
		}
		
		public void LockMsg()
		{
			m_bLock = true;
		}
		
		public void UnlockMsg()
		{
			m_bLock = false;
		}

		/// <summary>
		/// Pre-increment makes the first id 1.
		/// </summary>
		private long GetNextRequestId()
		{
			return ++m_lCurrentRequestID;
		}

		private long m_lastListenerRequest = 0;
		private bool m_bStarListener = false;
		/// <summary>
		/// In milliseconds, because Update divides the tick count by 10000 (ticks are 100 ns).
		/// </summary>
		private int m_iInteral = 30;

		/// <summary>
		/// Does nothing until Init has run. After that it calls ListenerRequest when more than 30
		/// ms have passed since the last call, so polling does not depend on frame rate.
		/// </summary>
		void Update()
		{
			if (m_bStarListener == false)
				return;
			long currentTicks = DateTime.UtcNow.Ticks / 10000;
			if (currentTicks - m_lastListenerRequest > m_iInteral)
			{
				ListenerRequest();
				m_lastListenerRequest = currentTicks;
			}
		}

		/// <summary>
		/// Starts the oldest ready request when the slot is free, then checks the in-flight
		/// request. Still pending means wait. A failure with no retries left is dropped and
		/// reported as "socketNotLink". A failure with retries left is resent and kept. Success is
		/// removed and decoded.
		/// </summary>
		private void ListenerRequest()
		{
			if (m_bLock)
			{
				return;
			}
			if (m_lisHttpReq.Count <= 0 && m_readyHttpReq.Count <= 0)
			{
				return;
			}
			// A ready request is started only when nothing is in flight, which keeps sends
			// strictly sequential and in order.
			if (m_lisHttpReq.Count > 0 || m_readyHttpReq.Count == 0)
			{
			}
			else
			{
				m_lisHttpReq.Add(m_readyHttpReq[0]);
				m_readyHttpReq.RemoveAt(0);
				m_lisHttpReq[0].Send();
			}

			int i = 0;
			while (i < m_lisHttpReq.Count)
			{
				CHttpRequest httpRequest = m_lisHttpReq[i];
				// Pending and not yet timed out: leave it in place and check again on the next
				// tick.
				if (httpRequest.IsLoaded() == false && httpRequest.IsTimeOut() == false)
				{
					//尚未收到结果
					return;
				}
	
				if (httpRequest.IsLoaded() && httpRequest.GetError() != null && httpRequest.NeedReSend() == false)
				{
					m_lisHttpReq.RemoveAt(i--);
					SocketStatusInfo socketStatusInfo = new SocketStatusInfo("socketNotLink", new SocketDetailInfo("连接失败 ", httpRequest.GetMsgType(),httpRequest.GetError()));
					m_queSocketExp.Enqueue(socketStatusInfo);
					return;
				}
				else if (httpRequest.IsLoaded() && httpRequest.GetError() != null && httpRequest.NeedReSend())
				{
					// The request stays in the list, so the next tick checks it again.
					httpRequest.ReSend(); 
					return;
				}
				else if (httpRequest.IsLoaded() == false && httpRequest.IsTimeOut() && httpRequest.NeedReSend() == false)
				{
					// Cancelled before removal; the status carries "0" in place of an error text.
					httpRequest.CancelRequest();
					m_lisHttpReq.RemoveAt(i--);
					SocketStatusInfo socketStatusInfo = new SocketStatusInfo("socketNotLink", new SocketDetailInfo("连接超时", httpRequest.GetMsgType(), "0"));
					m_queSocketExp.Enqueue(socketStatusInfo);
					return;
				}
				else if (httpRequest.IsLoaded() == false && httpRequest.IsTimeOut() && httpRequest.NeedReSend())
				{
					httpRequest.ReSend();
					return;
				}
				else
				{
					// Removed first, so whatever the decode result is, the slot is free for the
					// next ready request on a later tick.
					m_lisHttpReq.RemoveAt(i--);

					string reMsg = httpRequest.GetResMsg();
					if (string.IsNullOrEmpty(reMsg))
					{
						SocketStatusInfo socketStatusInfo = new SocketStatusInfo("socketError", new SocketDetailInfo("数据为空 ",httpRequest.GetMsgType(),"0") );
						m_queSocketExp.Enqueue(socketStatusInfo);
						return;
					}
					// The unpacked bytes are checked for emptiness before decryption, so an
					// unusable body becomes a "socketError" status rather than a message.
					byte[] returnBytes = m_httpDataPack.unPack(reMsg);
					if (returnBytes.Length <= 0)
					{
						SocketStatusInfo socketStatusInfo = new SocketStatusInfo("socketError", new SocketDetailInfo("数据非法 ", httpRequest.GetMsgType(),"0"));
						m_queSocketExp.Enqueue(socketStatusInfo);
						return;
					}
					returnBytes = m_aesDec.Decrypt(returnBytes);
					
					// A first decrypted byte of 255 marks a server-side error reply, which goes to
					// the status queue as BaseErrorInfo. Any other reply goes to the message queue
					// with its type.
					if (returnBytes[0] == 255)
					{
						SocketStatusInfo socketStatusInfo = new SocketStatusInfo("baseErrorInfo", new BaseErrorInfo(returnBytes, httpRequest.GetMsgType()));
						m_queSocketExp.Enqueue(socketStatusInfo);
					}
					else
					{
						m_queMsg.Enqueue(new Decompression(httpRequest.GetMsgType(), returnBytes, returnBytes.Length));
					}
				}
				++i;
			}
		}
		
		public void Close()
		{
		}
		
		public bool Connect(string strHost, uint iPort, AsyncCallback callBack)
		{
			return true;
		}
		
		public void ChangeConnect(string strHost, uint iPort)
		{

		}

        List<string> m_lisDplusIPS = new List<string>();
        /// <summary>
        /// Fallback run two seconds after Connect: if the lookup has filled no IPs yet, it uses the
        /// URL's own host, reports success and cancels itself. A later lookup reply then sees a
        /// non-empty list and adds nothing.
        /// </summary>
        void CheckDPlusLink()
        {
            if (m_lisDplusIPS.Count <= 0)
            {
                Uri u = new Uri(m_strURL);
                m_lisDplusIPS.Add(u.Host);
                SocketStatusInfo socketStatusInfo = new SocketStatusInfo("socketLinkSuccess",m_strURL);
                m_queSocketExp.Enqueue(socketStatusInfo);
                CancelInvoke("CheckDPlusLink");
            }
        }
        // The address-lookup service; a setting, so that a run points it at this machine.
        public static string m_strDPlusURL = "http://119.29.29.29/d";
        /// <summary>
        /// Encrypts the host to hex and queries the lookup service with it. The reply is decrypted
        /// and split on ';' into candidate IPs. On an HTTP error it falls back to the URL host. If
        /// encryption fails it returns empty and the lookup is skipped, leaving success to
        /// CheckDPlusLink.
        /// </summary>
        System.Collections.IEnumerator GetDPlusIPArr()
        {
            m_lisDplusIPS.Clear();
            Uri u = new Uri(m_strURL);      
            string strHost = DesEcbPKCS7Encrypt("<DESKEY>", u.Host);
            if(strHost != string.Empty)
            {
                string url = m_strDPlusURL + "?dn=" + strHost + "&id=<DPLUS_ID>";
                WWW w = new WWW(url);
                yield return w;   
                // Skipped if CheckDPlusLink already filled the list, so success is reported only
                // once.
                if(m_lisDplusIPS.Count <= 0)
                {
                    if(w.error != null)
                    {
                        Debug.Log("GetDPlusIPArr error:" + w.error);
                        m_lisDplusIPS.Add(u.Host);    
                    }
                    else
                    {
                        string str = DesEcbPKCS7Decrypt(w.text,"<DESKEY>");
                        string[] strHostArr = str.Split(';');
                        for(int i = 0; i < strHostArr.Length; ++i)
                        {
                            // Entries of eight characters or fewer are dropped. If none pass, the
                            // list stays empty and GetDplusIp returns null.
                            if(strHostArr[i].Length > 8)
                            {
                                m_lisDplusIPS.Add(strHostArr[i]);
                                Debug.Log(" dplus:" + str + " add:" + strHostArr[i]);                    
                            }                        
                        }
                    } 
                    CancelInvoke("CheckDPlusLink");
                    SocketStatusInfo socketStatusInfo = new SocketStatusInfo("socketLinkSuccess",m_strURL);
                    m_queSocketExp.Enqueue(socketStatusInfo);   
                }
            }
        }
        /// <summary>
        /// Picks a random entry from the resolved IPs, seeding with the current second. Calls
        /// within the same second therefore get the same pick. Returns null before any IP is known.
        /// </summary>
        string GetDplusIp()
        {
            if (m_lisDplusIPS.Count > 0)
            {
                System.Random rd = new System.Random(DateTime.Now.Second);             
                int imod = rd.Next() % m_lisDplusIPS.Count;
                return m_lisDplusIPS[imod];
            }
            return null;
        }
         
        /// <summary>
        /// DES in ECB mode with PKCS7 padding. The output is lowercase hex with two characters per
        /// byte, so byte 0x0A becomes "0a". Any exception is logged and gives string.Empty, which
        /// callers test for.
        /// </summary>
        public static string DesEcbPKCS7Encrypt(string key, string str)
        {
            byte[] iv = ASCIIEncoding.UTF8.GetBytes(key);            
            byte[] inputByteArray = ASCIIEncoding.UTF8.GetBytes(str);              
            try
            {

                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                des.Padding = PaddingMode.PKCS7;
                des.Mode = CipherMode.ECB;
                using (MemoryStream ms = new MemoryStream())
                {
                    // The key bytes go in as the DES key. ECB uses no IV, so null is passed.
                    using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(iv, null), CryptoStreamMode.Write))
                    {
                        cs.Write(inputByteArray, 0, inputByteArray.Length);
                        cs.FlushFinalBlock();
                        StringBuilder ret = new StringBuilder();
                        foreach (byte b in ms.ToArray())
                        {
                            ret.AppendFormat("{0:x2}", b);
                        }                        
                        
                        return ret.ToString();
                    }

                }
                
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("DesEcbPKCS7Encrypt str:"  +str + " e:" + e.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Inverts DesEcbPKCS7Encrypt: hex text to bytes, then DES-ECB decryption with the given
        /// key. Input shorter than 10 characters returns "" without decrypting.
        /// </summary>
        public string DesEcbPKCS7Decrypt(string stringToDecrypt, string sKey)
        {            
            if (stringToDecrypt.Length < 10)
            {
                return "";
            }            
           
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Padding = PaddingMode.PKCS7;
            des.Mode = CipherMode.ECB;

           //转换16进制
            byte[] inputByteArray = new byte[stringToDecrypt.Length / 2];
            // Reads two hex digits per byte; with an odd length the last character is ignored by
            // the integer division.
            for (int x = 0; x < (stringToDecrypt.Length / 2); x++)
            {
                int i = (Convert.ToInt32(stringToDecrypt.Substring(x * 2, 2), 16));
                inputByteArray[x] = (byte)i;
            }


            des.Key = ASCIIEncoding.UTF8.GetBytes(sKey);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            return System.Text.Encoding.Default.GetString(ms.ToArray());
        }

        public bool IsProxy()
        {
            return false;
        }

        public void SetProxyServerInfo(string proxyIp, int proxyPort, string aimIp, int aimPort)
        {

        }
	}
}
