using System;
using System.Text;
using UnityEngine;
using PokerCommon.Net.Interface;

namespace PokerCommon.Net.Proxy
{
    /// <summary>
    /// HTTP CONNECT tunnel handshake. The state moves only one way, from connecting to connected,
    /// once a 200 reply is seen.
    /// </summary>
    public class HttpProxy:IProxy
    {
        private String aimIp;
        private int aimPort;
        private bool m_bSuccess = false;

        #region IProxy implementation
        public void SetConnectInfo(String ip, int iPort)
        {
            aimIp = ip;
            aimPort = iPort;
        }

        public byte[] SendConnectInfo()
        {
            String aimResult = "CONNECT " + aimIp + ":" + aimPort + " HTTP/1.1\r\n\r\n";
            Debug.Log("aimResult:"+aimResult);
            return Encoding.UTF8.GetBytes(aimResult);
        }

        public int JudgeConnectInfoSuccess(byte[] data)
        {
            String receiveStr =  System.Text.Encoding.UTF8.GetString(data);
            Debug.Log("receiveStr:"+receiveStr);
            // After the first success, every later reply reports connected without being
            // inspected.
            if (m_bSuccess)
            {
                return (int)ProxyConnectStatus.PROXY_CONNECTED;
            }
            // A 200 status line of HTTP/1.0 or 1.1 opens the tunnel (only the exact HTTP/1.0 text
            // did, so an HTTP/1.1 proxy was never taken).
            if(receiveStr.StartsWith("HTTP/1.") && receiveStr.Length >= 12 && receiveStr.Substring(9, 3) == "200")
            {
                m_bSuccess = true;
                return (int)ProxyConnectStatus.PROXY_CONNECT_STEP_ONE_SUCCESS;
            }
            // Any other status refuses the tunnel: SocketDispatcher.JudgeProxyReceive reads 0 from
            // here as failure (it used to wait for ever).
            if (receiveStr.StartsWith("HTTP/1.") && receiveStr.Contains("\r\n\r\n"))
            {
                return 0;
            }
            return (int)ProxyConnectStatus.PROXY_CONNECTING;
        }

        public int GetConnectStatus()
        {
            if (m_bSuccess)
            {
                return (int)ProxyConnectStatus.PROXY_CONNECTED;
            }
            return (int)ProxyConnectStatus.PROXY_CONNECTING;
        }
        #endregion
    }
}
