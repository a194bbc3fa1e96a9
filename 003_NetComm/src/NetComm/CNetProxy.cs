/*
 * Runs the client side of a proxy handshake as a state machine that works on two fixed buffers.
 * Initialize stores the target and credentials and resets the state. The first MakePacket call
 * builds the opening request. Each later call appends the proxy's reply bytes to m_arrReply and
 * then returns the next request, a wait for more bytes, success or a failure. Every builder writes
 * from offset 0 of m_arrPacket, so the caller must send the returned bytes before calling
 * MakePacket again. m_iState moves past 1 only for SOCKS5; SOCKS4 and HTTP judge a single reply to
 * the opening.
 */
using System;
using System.Net;
using System.Text;

namespace NetComm
{
    /// <summary>
    /// Step-by-step handshake of a SOCKS4, SOCKS5 or HTTP CONNECT proxy. MakePacket(null, 0) gives
    /// the opening packet; each reply of the proxy is then fed back. It returns the length of the
    /// next packet to send (in GetPacketBuff()), 0 once the tunnel is open, or a negative status:
    /// -1 bad reply, -2 no input, -3 more bytes needed, -4 authentication rejected, -5 request
    /// refused, -6 no target host.
    /// </summary>
    public class CNetProxy
    {
        public enum ProxyType
        {
            PROXY_SOCKS4 = 0,
            PROXY_SOCKS5,
            PROXY_HTTP,
        }

        /// <summary>
        /// Reused for every outgoing packet and handed out directly by GetPacketBuff, so the next
        /// build overwrites it; only the returned length is valid.
        /// </summary>
        private byte[] m_arrPacket = new byte[2048];
        /// <summary>
        /// Holds reply bytes across calls, so a reply split over several reads is parsed once it is
        /// complete.
        /// </summary>
        private byte[] m_arrReply = new byte[2048];
        private int m_iReplyLen = 0;
        /// <summary>
        /// 0 nothing sent, 1 opening sent, 2 SOCKS5 authentication sent, 3 SOCKS5 connect sent.
        /// </summary>
        private int m_iState = 0;
        private ProxyType m_eType;
        private string m_strDestHost;
        private UInt16 m_nDestPort;
        private string m_strAuthUser;
        private string m_strAuthPwd;

        /// <summary>
        /// Must come before the first MakePacket; resetting state and reply length lets one
        /// instance run a new handshake.
        /// </summary>
        public void Initialize(ProxyType type, string strDestHost, UInt16 nDestPort, string strAuthUser, string strAuthPwd)
        {
            m_eType = type;
            m_strDestHost = strDestHost;
            m_nDestPort = nDestPort;
            m_strAuthUser = strAuthUser;
            m_strAuthPwd = strAuthPwd;
            m_iState = 0;
            m_iReplyLen = 0;
        }

        public byte[] GetPacketBuff()
        {
            return m_arrPacket;
        }

        public int MakePacket(byte[] data, int len)
        {
            // The first call ignores data and len, so MakePacket(null, 0) works here even though
            // such input returns -2 afterwards.
            if (0 == m_iState)
            {
                m_iState = 1;
                return MakeOpening();
            }
            if (null == data || 0 >= len)
            {
                return -2;
            }
            // A reply that would pass 2048 bytes in total gives -1 and none of its bytes are kept.
            if (m_iReplyLen + len > m_arrReply.Length)
            {
                return -1;
            }
            Array.Copy(data, 0, m_arrReply, m_iReplyLen, len);
            m_iReplyLen += len;

            if (ProxyType.PROXY_SOCKS4 == m_eType)
            {
                // A SOCKS4 reply is 8 bytes; with fewer, -3 keeps the bytes so the next call
                // appends to them.
                if (8 > m_iReplyLen)
                    return -3;
                if (0x00 != m_arrReply[0])
                    return -1;
                return (0x5A == m_arrReply[1]) ? 0 : -5;
            }
            if (ProxyType.PROXY_HTTP == m_eType)
            {
                // The whole accumulated text is decoded again on each call until the blank line
                // that ends the headers arrives.
                string strReply = Encoding.ASCII.GetString(m_arrReply, 0, m_iReplyLen);
                if (-1 == strReply.IndexOf("\r\n\r\n"))
                    return -3;
                // For "HTTP/1.1 200 Connection established\r\n\r\n" the first space is at 8 and
                // the code read is "200", giving 0; the length test makes sure three characters
                // follow the space.
                int iPos = strReply.IndexOf(' ');
                if (-1 == iPos || strReply.Length < iPos + 4)
                    return -1;
                string strCode = strReply.Substring(iPos + 1, 3);
                if ("200" == strCode)
                    return 0;
                return ("407" == strCode) ? -4 : -1;
            }
            // SOCKS5: 1 method choice, 2 authentication result, 3 connect reply.
            if (2 > m_iReplyLen)
                return -3;
            // The authentication reply of state 2 may start with 0x01, the sub-negotiation
            // version; every other reply must start with 0x05.
            if (0x05 != m_arrReply[0] && !(2 == m_iState && 0x01 == m_arrReply[0]))
                return -1;
            if (1 == m_iState)
            {
                // Cleared before the next request so its reply is parsed from offset 0; any bytes
                // received past this reply are dropped.
                m_iReplyLen = 0;
                // Method 0x00 needs no login. Method 0x02 is accepted only when a user is set. Any
                // other choice gives -4.
                if (0x00 == m_arrReply[1])
                {
                    m_iState = 3;
                    return MakeSocks5Connect();
                }
                if (0x02 == m_arrReply[1] && !string.IsNullOrEmpty(m_strAuthUser))
                {
                    m_iState = 2;
                    return MakeSocks5Auth();
                }
                return -4;
            }
            if (2 == m_iState)
            {
                m_iReplyLen = 0;
                if (0x00 != m_arrReply[1])
                    return -4;
                m_iState = 3;
                return MakeSocks5Connect();
            }
            // State 3: a non-zero reply code means the connect was refused.
            if (0x00 != m_arrReply[1])
                return -5;
            // The reply ends with the bound address (IPv4, name or IPv6) and port.
            if (5 > m_iReplyLen)
                return -3;
            // Type 0x01 is 4 bytes and type 0x03 is a length byte plus the name; any other type is
            // taken as 16 bytes. IPv4: 4 + 4 + 2 = 10 bytes are needed; the name "abc": 4 + 1 + 3
            // + 2 = 13.
            int iAddrLen = (0x01 == m_arrReply[3]) ? 4 : (0x03 == m_arrReply[3]) ? 1 + m_arrReply[4] : 16;
            return (m_iReplyLen < 4 + iAddrLen + 2) ? -3 : 0;
        }

        private int MakeOpening()
        {
            int iLen = 0;
            if (ProxyType.PROXY_SOCKS4 == m_eType)
            {
                // SOCKS4 takes an IPv4 address; a host name goes after the user id (SOCKS4a).
                IPAddress ip;
                bool bIsIp = IPAddress.TryParse(m_strDestHost, out ip);
                m_arrPacket[iLen++] = 0x04;
                m_arrPacket[iLen++] = 0x01;
                iLen = PutPort(iLen);
                byte[] arrAddr = bIsIp ? ip.GetAddressBytes() : new byte[] { 0, 0, 0, 1 };
                Array.Copy(arrAddr, 0, m_arrPacket, iLen, 4);
                iLen += 4;
                // A null user id writes nothing, leaving just the 0x00 terminator.
                iLen = PutText(iLen, m_strAuthUser);
                m_arrPacket[iLen++] = 0x00;
                if (!bIsIp)
                {
                    iLen = PutText(iLen, m_strDestHost);
                    m_arrPacket[iLen++] = 0x00;
                }
                return iLen;
            }
            if (ProxyType.PROXY_SOCKS5 == m_eType)
            {
                // Offers user/password when a user is set, otherwise no authentication.
                m_arrPacket[iLen++] = 0x05;
                // The number of methods offered; one method follows.
                m_arrPacket[iLen++] = 0x01;
                m_arrPacket[iLen++] = (byte)(string.IsNullOrEmpty(m_strAuthUser) ? 0x00 : 0x02);
                return iLen;
            }
            // Only the HTTP request needs the host text here, so only it returns -6.
            if (string.IsNullOrEmpty(m_strDestHost))
            {
                return -6;
            }
            // Host "host.test" and port 443 give "CONNECT host.test:443 HTTP/1.1\r\nHost:
            // host.test:443\r\n".
            string strTarget = m_strDestHost + ":" + m_nDestPort;
            string strReq = "CONNECT " + strTarget + " HTTP/1.1\r\nHost: " + strTarget + "\r\n";
            if (!string.IsNullOrEmpty(m_strAuthUser))
            {
                // Basic credentials are the Base64 of the UTF-8 text "user:password"; a null
                // password adds nothing after the colon.
                strReq += "Proxy-Authorization: Basic "
                    + Convert.ToBase64String(Encoding.UTF8.GetBytes(m_strAuthUser + ":" + m_strAuthPwd)) + "\r\n";
            }
            // The empty line ends the header block; the proxy answers only after it.
            strReq += "\r\n";
            return PutText(0, strReq);
        }

        private int MakeSocks5Auth()
        {
            int iLen = 0;
            // Null credentials are sent as zero-length fields.
            byte[] arrUser = Encoding.UTF8.GetBytes(m_strAuthUser ?? "");
            byte[] arrPwd = Encoding.UTF8.GetBytes(m_strAuthPwd ?? "");
            // Sub-negotiation version 1, then a length byte and the user, then a length byte and
            // the password.
            m_arrPacket[iLen++] = 0x01;
            m_arrPacket[iLen++] = (byte)arrUser.Length;
            Array.Copy(arrUser, 0, m_arrPacket, iLen, arrUser.Length);
            iLen += arrUser.Length;
            m_arrPacket[iLen++] = (byte)arrPwd.Length;
            Array.Copy(arrPwd, 0, m_arrPacket, iLen, arrPwd.Length);
            return iLen + arrPwd.Length;
        }

        private int MakeSocks5Connect()
        {
            int iLen = 0;
            IPAddress ip;
            m_arrPacket[iLen++] = 0x05;
            m_arrPacket[iLen++] = 0x01;
            m_arrPacket[iLen++] = 0x00;
            // Only an IPv4 literal is sent as type 0x01 with 4 bytes, which makes 3 + 1 + 4 + 2 =
            // 10 bytes in all; every other host, IPv6 literals included, goes as a name of type
            // 0x03 with a length byte in front.
            if (IPAddress.TryParse(m_strDestHost, out ip) && 4 == ip.GetAddressBytes().Length)
            {
                m_arrPacket[iLen++] = 0x01;
                Array.Copy(ip.GetAddressBytes(), 0, m_arrPacket, iLen, 4);
                iLen += 4;
            }
            else
            {
                byte[] arrHost = Encoding.UTF8.GetBytes(m_strDestHost ?? "");
                m_arrPacket[iLen++] = 0x03;
                m_arrPacket[iLen++] = (byte)arrHost.Length;
                Array.Copy(arrHost, 0, m_arrPacket, iLen, arrHost.Length);
                iLen += arrHost.Length;
            }
            return PutPort(iLen);
        }

        // The port goes in network byte order.
        private int PutPort(int iLen)
        {
            // Port 8080 (0x1F90) is written as 0x1F, 0x90.
            m_arrPacket[iLen++] = (byte)(m_nDestPort >> 8);
            m_arrPacket[iLen++] = (byte)(m_nDestPort & 0xFF);
            return iLen;
        }

        private int PutText(int iLen, string strText)
        {
            // No terminator is added; callers write the 0x00 where the format needs one. A null
            // text writes nothing.
            byte[] arrText = Encoding.UTF8.GetBytes(strText ?? "");
            Array.Copy(arrText, 0, m_arrPacket, iLen, arrText.Length);
            return iLen + arrText.Length;
        }
    }
}
