/*
 * Runs one TCP connection, turning objects into framed packets and received bytes back into typed
 * messages. To send, it serializes with XConvert, lets the ILogicDataPack write the header into
 * those bytes, encrypts through IAesDec, frames with IDataPack and sends on the caller's thread.
 * Receiving runs in socket callbacks: each chunk goes to PushData, and every complete packet is
 * decrypted, typed and queued for GetMsg. Connection events and errors are queued as
 * SocketStatusInfo for GetSocketStatus. When a direct connect fails and a proxy address is set, it
 * retries through an HttpProxy tunnel.
 */
using PokerCommon.Net.Interface;
using System.Collections.Generic;
using PokerUtil;
using System;
using System.Threading;
using System.Net.Sockets;
using System.Collections;
using PokerCommon.Model.Msg;
using UnityEngine;
using PokerCommon.Net.Defaultimpl;
using PokerCommon.Net.Proxy;

namespace PokerCommon.Net
{
    public partial class SocketDispatcher : IDispatcher
    {
        private IProxy m_proxy = null;
        /// <summary>
        /// Set by ConnectCallback; Connect waits on it for at most 5 seconds.
        /// </summary>
        private ManualResetEvent connectDone = new ManualResetEvent(false);
        /// <summary>
        /// Connect replaces this socket on every attempt with one of the resolved address family.
        /// </summary>
        private Socket m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

        public delegate string AddrInfoFunc(string strIP);

        //默认是空
        public static AddrInfoFunc GetIpAddrInfo = null;

        /// <summary>
        /// m_bConnect turns true on a successful connect. m_bAlreadyClose is set by Close and
        /// ExceptClose. SendMsg needs m_bConnect set and m_bAlreadyClose clear.
        /// </summary>
        private bool m_bConnect = false;
        private bool m_bAlreadyClose = false;

        private IAesDec m_aesDec = null;
        private IDataPack m_data = null;
        private ILogicDataPack m_logicData = null;

        /// <summary>
        /// Wakes the receive thread when UnlockMsg runs; otherwise that thread polls every 100 ms.
        /// </summary>
        private AutoResetEvent m_ev = new AutoResetEvent(false);
        //锁住发送
        private bool m_isLock = false;
        /// <summary>
        /// Both queues are synchronized because socket callbacks enqueue while the caller's thread
        /// dequeues.
        /// </summary>
        Queue m_queMsg = Queue.Synchronized(new Queue());
        Queue m_queSocketExp = Queue.Synchronized(new Queue());

        private string m_strIp = "";
        private uint m_iPort = 0;
        private string m_strKey = "";
        private bool m_bProxy = false;
        private string m_proxyIp = "";
        private uint m_proxyPort = 0;
        private string m_proxyAimIp = "";
        private uint m_iProxyAimPort = 0;
        // the buffer of the connection's receive; a callback with another is from a closed socket
        private byte[] m_bufReceive = null;

        /// <summary>
        /// The collaborators are kept as given; ChangeConnect later replaces each with a new
        /// instance of the same type built by its parameterless constructor.
        /// </summary>
        public SocketDispatcher(string strKey, IAesDec aesDec, IDataPack dataPack, ILogicDataPack logicDataBale)
        {
            m_strKey = strKey;
            m_aesDec = aesDec;
            m_data = dataPack;
            m_logicData = logicDataBale;
            m_socket.NoDelay = false;
        }

        //连接服务器
        public bool Connect(string strHost, uint iPort, AsyncCallback callBack)
        {
            // While a live connection exists this returns true at once; after Close or
            // ExceptClose, m_bAlreadyClose lets a new connect go ahead.
            if (m_bConnect && !m_bAlreadyClose)
            {
                return true;
            }

            m_strIp = strHost;
            m_iPort = iPort;

            try
            {
                string realStrIP = m_strIp;
                System.Net.Sockets.AddressFamily tempAddressFamily = System.Net.Sockets.AddressFamily.InterNetwork;

                //获取iI6Addr
                if (null != GetIpAddrInfo)
                {
                    realStrIP = GetIpAddrInfo(realStrIP);
                    string[] tempStrArr = realStrIP.Split('&');
                    realStrIP = tempStrArr[0];

                    if (tempStrArr[1] == "ipv6")
                    {
                        tempAddressFamily = System.Net.Sockets.AddressFamily.InterNetworkV6;
                    }
                }

                Debug.Log("realip:" + realStrIP + " AddressFamily:" + tempAddressFamily);
                // Reset before BeginConnect so a Set left over from an earlier attempt cannot end
                // the wait early.
                connectDone.Reset();
                if (null != m_socket)
                {
                    if (m_socket.Connected)
                    {
                        m_socket.Close();
                    }
                }

                m_socket = new Socket(tempAddressFamily, SocketType.Stream, ProtocolType.Tcp);
                m_socket.BeginConnect(realStrIP, (int)m_iPort, new AsyncCallback(ConnectCallback), m_socket);//连接
                // On a 5-second timeout the Connected check below fails and HandleConnectError
                // runs, although ConnectCallback can still fire later.
                connectDone.WaitOne(5000, false);

                if(m_socket.Connected)
                {
                    byte[] buf = new byte[4096];
                    // Records which buffer belongs to this connection; ReceiveCallBack drops
                    // callbacks carrying any other buffer.
                    m_bufReceive = buf;
                    m_socket.BeginReceive(buf, 0, buf.Length, SocketFlags.None, new AsyncCallback(ReceiveCallBack), buf);
                    m_bConnect = true;
                    m_bAlreadyClose = false;
                }
                else
                {
                    HandleConnectError();
                }
                

            }
            catch (System.Exception e)
            {
                Debug.Log(e.ToString());
                HandleConnectError();
            }

            // A proxy retry inside HandleConnectError calls Connect again and may have set this
            // flag to true.
            return m_bConnect;
        }

        private void HandleConnectError()
        {
            // Falls back only when not already in proxy mode and a proxy address is known. The
            // nested Connect runs with m_bProxy true, so a second failure takes the else branch
            // and queues SOCKET_NOT_LINK.
            if(m_bProxy == false && m_proxyIp != "")
            {
                //切换代理
                SetProxy(true);
                m_proxy = new HttpProxy();
                // No intranet address given: the tunnel goes to the server that was just tried
                // (SetProxyServerInfo runs before Connect knows it and used to leave the aim empty).
                m_proxy.SetConnectInfo(m_proxyAimIp != "" ? m_proxyAimIp : m_strIp, (int)(m_proxyAimIp != "" ? m_iProxyAimPort : m_iPort));

                Connect(m_proxyIp, m_proxyPort, null);
            }
            else
            {
                m_bConnect = false;
                SocketStatusInfo info = new SocketStatusInfo(SocketStatusInfo.SOCKET_NOT_LINK,
                    new SocketDetailInfo("代理模式:" + m_bProxy + ",连接失败" + m_strIp + ":" + m_iPort, 0, ""));
                m_queSocketExp.Enqueue(info);
            }

        }

        /// <summary>
        /// Runs on a socket thread. On failure it returns without queuing a status, because Connect
        /// detects the failure through m_socket.Connected.
        /// </summary>
        void ConnectCallback(IAsyncResult ar)
        {
            Debug.Log("ConnectCallback ip:" + m_strIp + " port:" + m_iPort + " m_bProxy:" + m_bProxy);
            try
            {
                Socket localsocket = (Socket)ar.AsyncState;
                localsocket.EndConnect(ar);
            }
            catch(Exception e)
            {
                Debug.Log(e.ToString());
                return;
            }
            finally
            {
                // Runs on success and failure alike, so Connect never waits the full 5 seconds
                // once the attempt has ended.
                connectDone.Set();
            }


            if(m_bProxy == false)
            {
                
                SocketStatusInfo info = new SocketStatusInfo(SocketStatusInfo.SOCKET_LINK_SUCCESS, m_strIp + ":" + m_iPort + ",代理模式" + m_bProxy);
                m_queSocketExp.Enqueue(info);
            }
            else if(m_bProxy == true)
            {
                // In proxy mode, the TCP link only reaches the proxy; the tunnel request goes out
                // here, and success is reported later by JudgeProxyReceive.
                byte[] buf = m_proxy.SendConnectInfo();
                m_socket.Send(buf, buf.Length, SocketFlags.None);
            }
        }

		/// <summary>
		/// Reflects the socket, not m_bConnect; in proxy mode it is true as soon as the proxy
		/// accepts, before the tunnel reply arrives.
		/// </summary>
		public bool IsConnect()
		{
			return m_socket.Connected;
		}

		/// <summary>
		/// 发送消息
		/// </summary>
		public int SendMsg(object obj, int iType)
		{
			// Returns -1 when not connected or already closed, -3 if the send throws (ExceptClose
			// then runs), and otherwise the byte count Send reports.
			if (m_bAlreadyClose || !m_bConnect)
			{
				return -1;
			}

			int iSendLen = -3;

			byte[] pmsg = XConvert.ToByte(obj);

            // The leading serialized bytes are read as the header and overwritten in place, so
            // pmsg itself carries the message type.
            m_logicData.Pack(pmsg, iType);

			byte[] bData = pmsg;
            // Encrypt runs outside the try, so any exception it throws reaches the caller.
            bData = m_aesDec.Encrypt(bData);

            try
            {
                // IsEnc sets the frame's flag byte: true becomes 0, false becomes 1.
                byte[] temp = m_data.Pack(bData, m_aesDec.IsEnc());
                iSendLen = m_socket.Send(temp, temp.Length, SocketFlags.None);
            }
            catch (Exception e)
            {
                Debug.Log("exception 4");
                Debug.Log(e.ToString());
                ExceptClose();
            }

			return iSendLen;

		}


        /// <summary>
        /// 组包发经过allin机制的数据
        /// </summary>
        /// <param name="objs"></param>
        /// <param name="iType"></param>
        /// <returns></returns>
        public int SendMsg(List<object> objs, int iType)
		{
			// Objects are serialized and joined in list order. Only the first object's leading
			// bytes receive the header. Example: bodies of 8 and 12 bytes make a 20-byte payload,
			// framed to 24 bytes before encryption changes the size.
			if (m_bAlreadyClose || !m_bConnect || objs == null || objs.Count <= 0)
			{
				return -1;
			}

			int iSendLen = -3;

			byte[] pmsg = null;

			pmsg = XConvert.ToByte(objs[0]);

			List<byte> pbyteList = new List<byte>();
			pbyteList.AddRange(pmsg);

			for (int i = 1; i < objs.Count; i++)
			{
				byte[] msg = XConvert.ToByte(objs[i]);
				pbyteList.AddRange(msg);
			}

			byte[] pTmp = pbyteList.ToArray();

            m_logicData.Pack(pTmp, iType);
           
            byte[] bData = pTmp;
            bData = m_aesDec.Encrypt(bData);

            try
            {
                byte[] temp = m_data.Pack(bData, m_aesDec.IsEnc());
                iSendLen = m_socket.Send(temp, temp.Length, SocketFlags.None);
            }
            catch(Exception e)
            {
                Debug.Log("exception 3");
                Debug.Log(e.ToString());
                ExceptClose();
            }
			

			return iSendLen;

		}

		/// <summary>
		/// 获取消息
		/// </summary>
		public Decompression GetMsg()
		{
			// Does not block: it returns null when nothing is queued, and otherwise removes one
			// message in arrival order.
			if (m_queMsg.Count > 0)
			{
				return m_queMsg.Dequeue() as Decompression;
			}

			return null;
		}

		public SocketStatusInfo GetSocketStatus()
		{
			if (m_queSocketExp.Count > 0)
			{
				return m_queSocketExp.Dequeue() as SocketStatusInfo;
			}

			return null;
		}

        

        /// <summary>
        /// 处理连接中异常关闭
        /// </summary>
        void ExceptClose()
        {
            // Acts only while m_bConnect is true and leaves it true, so sending is stopped by
            // m_bAlreadyClose, which also lets Connect run again.
            if(true == m_bConnect)
            {
                SocketStatusInfo info = new SocketStatusInfo(SocketStatusInfo.SOCKET_NOT_LINK,
                    new SocketDetailInfo("异常关闭", 0, ""));
                m_queSocketExp.Enqueue(info);
                m_socket.Close();
                m_bAlreadyClose = true;
            }
        }

        /// <summary>
        /// 切换连接
        /// </summary>
        /// <param name="strHost"></param>
        /// <param name="iPort"></param>
        public void ChangeConnect(string strHost, uint iPort, string strIntranetHost, uint iIntranetPort)
        {
            // Closes any current link, picks up a fresh set of packers, resets proxy mode and
            // connects to the new host.
            Debug.Log("ChangeConnect strHost:" + strHost + " port:" + iPort + " inHost:" + strIntranetHost + " inPort:" + iIntranetPort);

            //已连接先断开
            if (m_bConnect)
            {
                m_bConnect = false;
                // Clearing the buffer marker makes the old socket's pending receive callback
                // return without touching the new connection.
                m_bufReceive = null;
                m_socket.Close();
                //清空报错消息 在楼下重新进游戏的时候会有报错消息
                m_queSocketExp.Clear();
            }

            // Fresh packers drop any partial packet and unread payloads held by the old
            // DataPackDefault; m_queMsg is not cleared.
            m_aesDec = Activator.CreateInstance(m_aesDec.GetType()) as IAesDec;
            m_data = Activator.CreateInstance(m_data.GetType()) as IDataPack;
            m_logicData = Activator.CreateInstance(m_logicData.GetType()) as ILogicDataPack;

            // Keeps the proxy address and takes the intranet host as the tunnel target for a later
            // fallback.
            SetProxyServerInfo(m_proxyIp, (int)m_proxyPort, strIntranetHost, (int)iIntranetPort);
            // Queues SOCKET_NORMAL with the previous m_strIp and m_iPort, because Connect has not
            // yet stored strHost.
            SetProxy(false);

            Connect(strHost, iPort, null);
        }

        //切换类型
        public void ChangeConnect(string strUrl, string strBakURL)
        {
        }

        /// <summary>
        /// Returns false without connecting; this dispatcher connects only through host and port.
        /// </summary>
        public bool Connect(string strUrl, string strBakUrl)
        {
            return false;
        }




        //是否代理连接
        public bool IsProxy()
        {
            return m_bProxy;
        }

        public void SetProxyServerInfo(string proxyIp, int proxyPort, string aimIp, int aimPort)
        {
            // Only records the addresses; nothing uses them until a direct Connect fails.
            m_proxyIp = proxyIp;
            m_proxyPort = (uint)proxyPort;

            if (aimIp == null || aimIp == "")
            {
                // Left empty: HandleConnectError takes the server tried (m_strIp here is the old one or "").
                m_proxyAimIp = "";
                m_iProxyAimPort = 0;
            }
            else
            {
                m_proxyAimIp = aimIp;
                m_iProxyAimPort = (uint) aimPort;
            }
        }

        //设置代理连接
        public void SetProxy(bool bProxy)
        {
            // Also queues a status: SOCKET_PROXY with the proxy address, or SOCKET_NORMAL with the
            // current server.
            m_bProxy = bProxy;
            if(m_bProxy)
            {
                SocketStatusInfo info = new SocketStatusInfo(SocketStatusInfo.SOCKET_PROXY, m_proxyIp + ":" + m_proxyPort);
                m_queSocketExp.Enqueue(info);
            }
            else
            {
                SocketStatusInfo info = new SocketStatusInfo(SocketStatusInfo.SOCKET_NORMAL, m_strIp + ":" + m_iPort);
                m_queSocketExp.Enqueue(info);
            }
        }

      

        void RemoveReceiveCallBack(IAsyncResult ar)
        {
        }

        /// <summary>
        /// Receives data on a socket thread. Each complete packet is decrypted, typed by the logic
        /// packer and queued for GetMsg (held back while the messages are locked); then the next
        /// receive starts.
        /// </summary>
        void ReceiveCallBack(IAsyncResult ar)
        {
            byte[] buf = (byte[])ar.AsyncState;
            if (buf != m_bufReceive)
            {
                // the receive of a socket that ChangeConnect closed: its cancel closed the new connection
                return;
            }
            int iLen = 0;
            try
            {
                // EndReceive runs on the current m_socket, which is the socket that owns
                // m_bufReceive.
                iLen = m_socket.EndReceive(ar);
            }
            catch (ObjectDisposedException)
            {
                // closed, or the connection was switched
                return;
            }
            catch (ArgumentException)
            {
                return;
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                ExceptClose();
                return;
            }

            // A zero-byte read means the peer closed the connection.
            if (iLen <= 0)
            {
                // the server closed the connection
                ExceptClose();
                return;
            }

            try
            {
                // The proxy's handshake reply is consumed here and never reaches PushData.
                if (JudgeProxyReceive(buf))
                {
                    return;
                }
                if (m_bProxy && m_proxy.GetConnectStatus() != (int)ProxyConnectStatus.PROXY_CONNECTED)
                {
                    // the proxy's answer is not complete yet
                    m_socket.BeginReceive(buf, 0, buf.Length, SocketFlags.None, new AsyncCallback(ReceiveCallBack), buf);
                    return;
                }

                // A negative result means the framing is broken, so the connection is dropped
                // rather than resynchronized.
                if (m_data.PushData(buf, iLen) < 0)
                {
                    Debug.Log("receive bad data:" + iLen);
                    ExceptClose();
                    return;
                }

                // Drains every packet completed by this chunk, and also any packets still queued
                // from earlier chunks.
                byte[] pack = m_data.GetData();
                while (pack != null)
                {
                    if (m_aesDec.IsDec())
                    {
                        pack = m_aesDec.Decrypt(pack);
                    }
                    int iMsgType = m_logicData.UnPack(pack);
                    // While LockMsg is in effect this blocks the socket thread, so no new receive
                    // starts and message order is kept. The wait ends on UnlockMsg, after at most
                    // 100 ms once unlocked, or when the connection closes.
                    while (m_isLock && !m_bAlreadyClose)
                    {
                        m_ev.WaitOne(100);
                    }
                    // The stored length is that of the whole decrypted packet, header included.
                    m_queMsg.Enqueue(new Decompression(iMsgType, pack, pack.Length));
                    pack = m_data.GetData();
                }

                // Reusing the same buffer is possible because PushData has already copied out
                // everything it keeps.
                m_socket.BeginReceive(buf, 0, buf.Length, SocketFlags.None, new AsyncCallback(ReceiveCallBack), buf);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (Exception e)
            {
                Debug.Log("exception 5");
                Debug.Log(e.ToString());
                ExceptClose();
            }
        }

        /// <summary>
        /// 解析信息
        /// </summary>
        /// <param name="buf"></param>
        /// <returns> 是否需要继续接收</returns>
        private bool JudgeProxyReceive(byte[] buf)
        {
            // Returning true tells ReceiveCallBack to stop here. A result of 1 queues link success
            // and restarts receiving. A result of 0 queues SOCKET_NOT_LINK and stops receiving
            // without closing the socket. Any other result returns false.
            if (m_bProxy == true && m_proxy.GetConnectStatus() != 0)
            {
                int iResult = m_proxy.JudgeConnectInfoSuccess(buf);
                if (iResult == 1)
                {
                    SocketStatusInfo info = new SocketStatusInfo(SocketStatusInfo.SOCKET_LINK_SUCCESS, m_proxyIp + ":" + m_proxyPort + ",代理模式:" + m_bProxy);
                    m_queSocketExp.Enqueue(info);
                    m_socket.BeginReceive(buf, 0, buf.Length, SocketFlags.None, new AsyncCallback(ReceiveCallBack), buf);
                    return true;
                }
                else if(iResult == 0)
                {
                    SocketStatusInfo info = new SocketStatusInfo(SocketStatusInfo.SOCKET_NOT_LINK,
                        new SocketDetailInfo("代理连接目标失败,信息:" + m_proxyIp + ":" + m_proxyPort, 0, ""));
                    m_queSocketExp.Enqueue(info);
                    return true;
                }
            }
            return false;
        }


        public void LockMsg()
        {
            // Makes ReceiveCallBack hold each packet before enqueuing it until UnlockMsg runs.
            m_isLock = true;
        }

        public void UnlockMsg()
        {
            m_isLock = false;
            // m_ev is an AutoResetEvent, so the waiting thread resumes at once; with no waiter,
            // the signal stays set for the next WaitOne.
            m_ev.Set();
        }


        /// <summary>
        /// 手动关闭socket
        /// </summary>
        public void Close()
        {
            try
            {
                // Does nothing before the first successful connect. Unlike ExceptClose, it queues
                // no status and leaves m_bConnect true.
                if(false == m_bConnect)
                {
                    return;
                }

                Debug.Log("close");
                // Set before closing, so the receive callback that then fails with
                // ObjectDisposedException simply returns.
                m_bAlreadyClose = true;
                m_socket.Close();
               
            }
            catch(Exception e)
            {
                Debug.LogWarning(e);
            }
        }

        /// <summary>
        /// Formats bytes as decimal values, each followed by a comma; for example {1, 255} gives
        /// "1,255,".
        /// </summary>
        string pri(byte[] data)
        {
            string strTemp = "";
            for (int i = 0; i < data.Length; i++)
            {
                strTemp += data[i] + ",";
            }

            return strTemp;
        }

        #region HTTP接口 
        /// <summary>
        /// These HTTP-shaped overloads ignore their extra arguments and send through the socket
        /// path.
        /// </summary>
        public int SendMsg(List<object> objs, int bType, string otherData)
        {
            return SendMsg(objs, bType);
        }
        public int SendMsg(List<object> objs, int bType, string otherData, Int32 iTimeout, Int32 iReplayTime)
        {
            return SendMsg(objs, bType);
        }
        public int SendMsg(object obj, int bType, string otherData)
        {
            return SendMsg(obj, bType);
        }
        public int SendMsg(object obj, int bType, string otherData, Int32 iTimeOut, Int32 iReplayTime)
        {
            return SendMsg(obj, bType);
        }
        public int SendMsg(object obj, int bType, string otherData, string doName)
        {
            return SendMsg(obj, bType);
        }
        #endregion

    }
}
