using System;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace PokerCommon.Net
{
    /// <summary>
    /// Connects on the calling thread with a timeout. Each call waits on its own connect; the static
    /// event and result and ConnectCallback are no longer used by Connect.
    /// </summary>
    class CAsyncTcpClient
    {
        static ManualResetEvent m_sTimeEvent = new ManualResetEvent(false);//控制锁
        static bool m_bConnectOk = false;//本次连接是否成功
        static System.Exception m_sExceptCatched = null;

        //同步(主线程)连接
        public static TcpClient Connect(string ip, int port, int timeoutMSec)
        {
            // The event and error are reset so a previous attempt's signal cannot satisfy this
            // wait.
            m_sTimeEvent.Reset();
            m_sExceptCatched = null;
            TcpClient tcpclient = null;
            IAsyncResult ar = null;



            string strConnectIP = ip;
            AddressFamily strAddressFamily = AddressFamily.InterNetwork;
            try
            {
                // The resolver is expected to return "address&family"; if the split leaves fewer
                // than two parts, the catch path connects directly to the raw ip.
                if (HttpDispatcher.GetIpAddrInfo != null)
                {
                    strConnectIP = HttpDispatcher.GetIpAddrInfo(strConnectIP);

                    string[] sArray = strConnectIP.Split('&');
                    strConnectIP = sArray[0];
                    if (sArray[1] == "ipv6")
                    {
                        strAddressFamily = AddressFamily.InterNetworkV6;
                    }

                }
                Debug.Log("dns connet ip:" + strConnectIP + " AddressFamily:" + strAddressFamily);

                tcpclient = new TcpClient(strAddressFamily);
                ar = tcpclient.BeginConnect(strConnectIP, port, null, tcpclient);
            }
            catch (System.Exception)
            {
                Debug.Log("dir connet ip:" + ip + " port:" + port);
                tcpclient = new TcpClient();
                ar = tcpclient.BeginConnect(ip, port, null, tcpclient);
            }
            

            // Blocks up to timeoutMSec on this connect's own handle, and EndConnect throws its own
            // error (the shared static event and result let another thread's connect wake this one
            // with that one's result).
            if (ar.AsyncWaitHandle.WaitOne(timeoutMSec, false))
            {
                tcpclient.EndConnect(ar);
                return tcpclient;
            }
            else
            {
                // Closing the client on timeout ends the pending connect attempt.
                tcpclient.Close();
                throw new System.TimeoutException("Connection TimeOut");
            }
        }
        static void ConnectCallback(System.IAsyncResult asyncresult)
        {
            try
            {
                m_bConnectOk = false;
                TcpClient tcpclient = asyncresult.AsyncState as TcpClient;//异步参数
                // Client is null once the socket was closed by the timeout path, so EndConnect is
                // skipped.
                if (tcpclient.Client != null)
                {
                    tcpclient.EndConnect(asyncresult);
                    m_bConnectOk = true;
                }
            }
            catch (System.Exception e)
            {
                m_bConnectOk = false;
                m_sExceptCatched = e;
            }
            finally
            {
                // Always signals, even on failure, so the waiting thread never waits past a
                // completed callback.
                m_sTimeEvent.Set();
            }
        }
    }
}
