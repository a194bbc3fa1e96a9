/*
 * Wraps one IPv4 socket, TCP or UDP, that keeps a single asynchronous receive outstanding and
 * hands the received bytes to subclasses through OnRead. For TCP, create blocks the caller on an
 * event until ConnectCallback signals or the timeout runs out, and only then starts
 * BeginReceiveFrom into one shared 4 KB buffer. Each completed receive either feeds the proxy
 * handshake while proxy mode is on, or goes to OnRead, and then the next receive is posted. A
 * zero-length read or a receive exception is reported through OnClose, which queues a Packet with
 * null data. Packets wait in a lock-guarded queue that the owner drains with readLockData.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using System.IO;

namespace NetComm
{
    /// <summary>
    /// Subclasses implement OnRead. create does nothing and returns false while a socket is already
    /// held, so only one socket is open at a time.
    /// </summary>
    abstract public class CNetSocket
    {
        private Socket                          m_sSocket           = null;
        /// <summary>
        /// Reused by every receive; OnRead gets it directly, and its contents are overwritten as
        /// soon as the next receive is posted.
        /// </summary>
        private byte[]                          m_sBuf              = new byte[1024 * 4];
        /// <summary>
        /// Starts signalled and is used as a lock: close and the OnClose calls in RecvCallback wait
        /// on it and set it again, so closing and close reporting do not overlap.
        /// </summary>
        private System.Threading.AutoResetEvent m_sSocketEvt        = new AutoResetEvent(true);

        /// <summary>
        /// EndReceiveFrom overwrites this with the sender of each receive, and the same field is
        /// passed to OnRead.
        /// </summary>
        private System.Net.EndPoint             addr                = null;
        ~CNetSocket()
        {
            close();
        }

        /// <summary>
        /// The values equal the ProtocolType members, so create can cast the enum straight to
        /// ProtocolType.
        /// </summary>
        public enum NetType
        {
            TCP = (int)System.Net.Sockets.ProtocolType.Tcp,
            UDP = (int)System.Net.Sockets.ProtocolType.Udp,
        }

        public bool IsProxy
        {
            get { return m_bUseProxy; }
        }

        /// <summary>
        /// Starts at 1 and changes only through OnProxyState.
        /// </summary>
        public int ProxyState
        {
            get { return iProxyState; }
        }

        // ------------------------------------------------------------------------------
        #region proxy相关接口
        private bool m_bUseProxy = false;
        /// <summary>
        /// Turns on proxy mode and sends the helper's first packet, built by MakePacket with no
        /// input, over the already open socket. create clears proxy mode, so this must follow
        /// connect. It returns false when no socket is open or Send returns 0. Replies then go to
        /// the proxy branch of RecvCallback instead of OnRead.
        /// </summary>
        protected bool initProxy(CNetProxy.ProxyType type, string strDestHost, UInt16 nDestPort, string strAuthUser, string strAuthPwd)
        {
            bool bOk = false;
            m_bUseProxy = true;
            proxy.Initialize(type, strDestHost, nDestPort, strAuthUser, strAuthPwd);
            if (m_sSocket != null)
            {
                // MakePacket returns the length, and GetPacketBuff may be larger, so only that
                // many bytes are copied into an array that Send can take whole.
                int size = proxy.MakePacket(null, 0);
                byte[] data = new byte[size];
                System.Array.Copy(proxy.GetPacketBuff(), data, size);
                if (m_sSocket.Send(data) > 0)
                    bOk = true;
            }
            return bOk;
        }
        #endregion
        // ------------------------------------------------------------------------------
        
        protected bool connect(string strHost, Int32 Port)
        {
            return create(strHost, Port, NetType.TCP);
        }

        /// <summary>
        /// Returns true only once the socket is receiving. A null host becomes address 0.0.0.0.
        /// </summary>
        protected bool create(string strHost, Int32 Port, NetType type)
        {
            m_bUseProxy = false;
            IPAddress iptHost;
            if (m_sSocket == null)
            {
                try
                {
                    m_sSocket       = new Socket(AddressFamily.InterNetwork, ((NetType.TCP == type) ? SocketType.Stream : SocketType.Dgram), (ProtocolType)type);
                    iptHost         = (strHost != null) ? IPAddress.Parse(strHost) : new IPAddress(0);
                    addr            = new IPEndPoint(iptHost, Port);

                    if (NetType.TCP == type)
                    {
                        // Cleared and the event reset before BeginConnect, so that the wait below
                        // reflects only this attempt's callback.
                        m_bTmpConnectOkFlag = false;
                        m_sTimeEvent.Reset();
                        //--------
                        m_sSocket.BeginConnect(strHost, Port, new AsyncCallback(ConnectCallback), m_sSocket);
                        // The timeout is in seconds, so the default 6 waits 6000 ms. A signalled
                        // event only means the callback finished, and the flag decides success.
                        if (m_sTimeEvent.WaitOne((int)(m_fTimeOut * 1000), false))
                        {
                            if (m_bTmpConnectOkFlag)
                            {
                                // Starts the receive loop that RecvCallback keeps going.
                                m_sSocket.BeginReceiveFrom(m_sBuf, 0, m_sBuf.Length, SocketFlags.None, ref addr, new AsyncCallback(RecvCallback), null);
                                return true;
                            }
                            else
                            {
                                Debug.Log("connect: end " + strHost + ":" + Port + "  " + DateTime.Now.Second);
                                m_sSocket.Close();
                                m_sSocket = null;
                                return false;
                            }
                        }
                        else
                        {
                            Debug.Log("connect: end timeout " + strHost + ":" + Port + "  " + DateTime.Now.Second);
                            m_sSocket.Close();
                            m_sSocket = null;
                            return false;
                        }
                    }
                    else
                    {
                        // UDP binds to the given endpoint and then accepts datagrams from any
                        // sender.
                        m_sSocket.Bind(addr);
                        //--------
                        m_sSocket.BeginReceiveFrom(m_sBuf, 0, m_sBuf.Length, SocketFlags.None, ref addr, new AsyncCallback(RecvCallback), null);
                        return true;
                    }
                }
                catch (System.Exception p)
                {
                    // Any exception, such as a host string that IPAddress.Parse rejects, drops the
                    // socket and ends in false.
                    if (m_sSocket != null)
                    {
                        m_sSocket.Close();
                        m_sSocket = null;
                    }
                    Debug.Log("NetSocket.create, exp: " + p.Message);
                }
            }
            return false;
        }

        #region 客户端专用

        /// <summary>
        /// Seconds; create multiplies it by 1000 for WaitOne.
        /// </summary>
        float m_fTimeOut = 6;
        public void setConnectTimeout(float fTime)
        {
            m_fTimeOut = fTime;
        }

        private System.Threading.ManualResetEvent m_sTimeEvent = new ManualResetEvent(false);
        bool m_bTmpConnectOkFlag = false;
        /// <summary>
        /// Runs on a callback thread. The finally block always wakes the waiting create, whether
        /// EndConnect succeeded or threw.
        /// </summary>
        private void ConnectCallback(IAsyncResult asyncresult)
        {
            try
            {
                m_bTmpConnectOkFlag = false;
                Socket socket = asyncresult.AsyncState as Socket;
                if (socket != null)
                {
                    socket.EndConnect(asyncresult);
                    Thread.Sleep(500);
                    m_bTmpConnectOkFlag = true;
                }
            }
            catch (System.Exception eee)
            {
                m_bTmpConnectOkFlag = false;
                Debug.Log("Connect: " + eee.Message);
            }
            finally
            {

                m_sTimeEvent.Set();
            }
        }
        #endregion

        protected void close()
        {
            // Takes the same lock as the close reporting in RecvCallback.
            m_sSocketEvt.WaitOne();
            if (m_sSocket != null)
            {
                try
                {
                    m_sSocket.Close();
                }
                catch (System.Exception p)
                {
                    Debug.Log("NetSocket.close, exp: " + p.Message);
                }
                m_sSocket = null;
            }
            m_sSocketEvt.Set();
        }

        /// <summary>
        /// Returns the bytes sent, or -1 when there is no socket, the data is null, or Send throws.
        /// </summary>
        protected int send(byte[] data)
        {
            int nRet = -1;
            if (m_sSocket != null && data != null)
            {
                try
                {
                    nRet = m_sSocket.Send(data);
                }
                catch (System.Exception p)
                {
                    Debug.Log("NetSocket.send, exp: " + p.Message);
                }
            }
            return nRet;
        }

        /// <summary>
        /// Datagram variant that sends to an explicit endpoint through SendTo.
        /// </summary>
        protected int send(byte[] data, ref System.Net.EndPoint addr)
        {
            int nRet = -1;
            if (m_sSocket != null && data != null)
            {
                try
                {
                    nRet = m_sSocket.SendTo(data, addr);
                }
                catch (System.Exception p)
                {
                    Debug.Log("NetSocket.send, exp: " + p.Message);
                }
            }
            return nRet;
        }

        /// <summary>
        /// Finishes one receive and posts the next, so one receive stays outstanding. When the
        /// socket is already null, nLen stays 0 and OnClose gets false; a zero-length read on a
        /// live socket gives true.
        /// </summary>
        private void RecvCallback(IAsyncResult ar)
        {
            try
            {
                int nLen = 0;
                if (m_sSocket != null)
                {
                    nLen = m_sSocket.EndReceiveFrom(ar, ref addr);
                }
                if (0 == nLen)
                {
                    m_sSocketEvt.WaitOne();
                    OnClose(null != m_sSocket);
                    m_sSocketEvt.Set();
                }
                else
                {
                    // While in proxy mode, the received bytes go to the proxy helper and never
                    // reach OnRead.
                    if (m_bUseProxy)
                    {
                        int nLen2 = proxy.MakePacket(m_sBuf, nLen);
                        // A result of 0 ends proxy mode and reports state 0. A positive result
                        // sends that many bytes of the helper's reply.
                        if (0 == nLen2)
                        {
                            m_bUseProxy = false;
                            OnProxyState(0);
                        }
                        else if (0 < nLen2)
                        {
                            byte[] tmp = new byte[nLen2];
                            System.Array.Copy(proxy.GetPacketBuff(), tmp, nLen2);
                            m_sSocket.Send(tmp);
                        }
                        else if (-3 != nLen2)
                        {
                            m_bUseProxy = false;
                            OnProxyState(nLen2);
                        }
                    }
                    else
                    {
                        OnRead(m_sBuf, nLen, ref addr);
                    }
                    // The receive is posted again only on a non-zero read. After close, the loop
                    // stops here.
                    m_sSocket.BeginReceiveFrom(m_sBuf, 0, m_sBuf.Length, SocketFlags.None, ref addr, new AsyncCallback(RecvCallback), null);
                }
            }
            catch (System.Exception p)
            {
                // This includes EndReceiveFrom failing after the socket was closed. Both paths
                // queue a close packet.
                Debug.Log("NetSocket.RecvCallback, exp: " + p.Message);
                m_sSocketEvt.WaitOne();
                OnClose(null != m_sSocket);
                m_sSocketEvt.Set();
            }
        }
        
        // ------------------------------------------------------------------------------
        // 接收数据存储区.
        ArrayList                               m_cPackList         = new ArrayList();
        /// <summary>
        /// Starts signalled and guards every access to m_cPackList.
        /// </summary>
        AutoResetEvent                          m_cAutoEvent        = new AutoResetEvent(true);

        /// <summary>
        /// OnClose queues through this hook, so a subclass can redirect close packets.
        /// </summary>
        virtual protected void PushPkg(Packet pkg)
        {
            pushLockPkg(pkg);
        }

        /// <summary>
        /// Removes and returns the oldest packet, or null when the queue is empty. It waits only
        /// for the lock.
        /// </summary>
        protected Packet readLockData()
        {
            Packet pkg = null;
            m_cAutoEvent.WaitOne();
            if (m_cPackList.Count > 0)
            {
                pkg = (Packet)m_cPackList[0];
                m_cPackList.RemoveAt(0);
            }
            m_cAutoEvent.Set();
            return pkg;
        }

        protected void pushLockPkg(Packet pkg)
        {
            m_cAutoEvent.WaitOne();
            m_cPackList.Add(pkg);
            m_cAutoEvent.Set();
        }

        protected void clearLockPkg()
        {
            m_cAutoEvent.WaitOne();
            m_cPackList.Clear();
            m_cAutoEvent.Set();
        }

        /// <summary>
        /// Puts a packet ahead of everything queued, so the next readLockData returns it.
        /// </summary>
        protected void pushPkgFront(Packet pkg)
        {
            m_cAutoEvent.WaitOne();
            m_cPackList.Insert(0, pkg);
            m_cAutoEvent.Set();
        }

        protected virtual void OnProxyState(int state)
        {
            iProxyState = state;
        }

        /// <summary>
        /// Queues a packet with null data as the close marker. bClosed is true when the socket was
        /// still set when the receive ended. It clears the socket reference without calling Close.
        /// </summary>
        protected virtual void OnClose(bool bClosed)
        {
            try
            {
                Packet pkg = new Packet();
                pkg.data = null;
                pkg.bClosed = bClosed;
                m_sSocket = null;
                PushPkg(pkg);
            }
            catch (System.Exception p)
            {
                Debug.Log("CNetSocket.OnClose, exp: " + p.Message);
            }
        }

        /// <summary>
        /// Runs on the receive callback thread with the shared buffer. Only the first len bytes are
        /// valid, and they must be copied before returning.
        /// </summary>
        abstract protected void OnRead(byte[] data, int len, ref System.Net.EndPoint addr);
        // ------------------------------------------------------------------------------
        int iProxyState = 1;
        /// <summary>
        /// Holds the proxy handshake state between initProxy and RecvCallback.
        /// </summary>
        CNetProxy proxy = new CNetProxy();
    }
}
