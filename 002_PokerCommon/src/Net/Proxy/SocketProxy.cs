/*
 * Builds the client side of a SOCKS4, SOCKS5 or HTTP CONNECT proxy handshake as a state machine.
 * Initialize sets the proxy type, the target as a numeric address or a host name, the command and
 * any credentials, and resets m_lProxyState and m_lBuffPos. MakePacket is called first to get the
 * opening packet, with its reply argument ignored, and again with each piece of data the proxy
 * returns. A positive result is the length of a packet at the start of the buffer GetPacketBuff
 * returns. Replies are gathered in that same 2048-byte buffer, so a packet must be sent before the
 * next call.
 */
using System;
using System.Text;
using UnityEngine;

namespace PokerCommon.Net.Proxy
{
    public class SocketProxy
    {
        private enum ProxyType
        {
            PROXY_SOCKS4 = 0, // SOCKS 4
            PROXY_SOCKS5, // SOCKS 5
            PROXY_HTTP, // HTTP
        };
        // 缓冲空间
        Byte[] m_szProxyBuff = new byte[2048];
        
        // 代理类型
        ProxyType m_lProxyType;
        
        // 当前指令状态
        long m_lProxyState; // 0, 验证连接服务器，1验证服务器返回，2, 发送目的地址与服务端口， 3，接收代理服务其返回数据
        
        // 验证代理用户的用户名和密码长度
        long m_lAuthUserLen;
        /// <summary>
        /// Character counts of the credentials; the SOCKS5 username/password packet writes each as
        /// a single length byte.
        /// </summary>
        long m_lAuthPwdLen;
        
        // 目标主机的主机名长度
        long m_lDestHostLen;
        
        // 验证代理用户的用户名和密码
        String m_szAuthUser;
        String m_szAuthPwd;
        
        // 目标主机的主机名
        String m_szDestHost;
        
        long m_lBuffPos;// 从服务器已接收数据缓冲长度
        bool m_bProxyConnect; // 是否通过代理连接目标
        long m_ulDestAddress;// 目标主机的网络地址（IP）
        /// <summary>
        /// Written high byte first in every packet that carries it: port 8080 (0x1F90) becomes 1F
        /// 90.
        /// </summary>
        ushort m_nDestPort;// 目标主机的服务端口
        
        /// <summary>
        /// Sets up a handshake aimed at a numeric address; m_lDestHostLen is 0, so SOCKS packets
        /// use the address form. Credentials are assigned only when non-empty, so an empty argument
        /// leaves any earlier value in place.
        /// </summary>
        private void  Initialize(ProxyType lType, bool bProxyConnect, long ulDestAddress, ushort nDestPort, String lpszAuthUser, String lpszAuthPwd)
        {
            m_lProxyType = lType;
            m_ulDestAddress = ulDestAddress;
            m_nDestPort = nDestPort;
            m_bProxyConnect = bProxyConnect;
            m_lProxyState = 0;
            m_lBuffPos = 0;

            m_lAuthUserLen = 0;
            m_lAuthPwdLen = 0;
            m_lDestHostLen = 0;

            if ((null != lpszAuthUser) && (lpszAuthUser.Length > 0))
            {
                m_lAuthUserLen = lpszAuthUser.Length;
                m_szAuthUser = lpszAuthUser;
            }
            if ((null != lpszAuthPwd) && (lpszAuthPwd.Length > 0))
            {
                m_lAuthPwdLen = lpszAuthPwd.Length;
                m_szAuthPwd = lpszAuthPwd;
            }
        }
        /// <summary>
        /// Sets up a handshake aimed at a host name and stores -1 as the address; with a null or
        /// empty name, m_lDestHostLen stays 0 and SOCKS packets use the address form with that -1.
        /// </summary>
        private void  Initialize(ProxyType lType, bool bProxyConnect, String lpszDestHost, ushort nDestPort, String lpszAuthUser, String lpszAuthPwd)
        {
            m_lProxyType = lType;
            m_ulDestAddress = -1;
            m_nDestPort = nDestPort;
            m_bProxyConnect = bProxyConnect;
            m_lProxyState = 0;
            m_lBuffPos = 0;
            m_lAuthUserLen = 0;
            m_lAuthPwdLen = 0;
            m_lDestHostLen = 0;
            if ((null != lpszAuthUser) && (lpszAuthUser.Length > 0))
            {
                m_lAuthUserLen = lpszAuthUser.Length;
                m_szAuthUser = lpszAuthUser;
            }
            if ((null != lpszAuthPwd) && (lpszAuthPwd.Length > 0))
            {
                m_lAuthPwdLen = lpszAuthPwd.Length;
                m_szAuthPwd = lpszAuthPwd;
            }
            if ((null != lpszDestHost) && (lpszDestHost.Length > 0))
            {
                m_lDestHostLen = lpszDestHost.Length;
                m_szDestHost = lpszDestHost;
            }
        }
        /// <summary>
        /// The packet MakePacket built is in its first lPktLen bytes; the next MakePacket call may
        /// overwrite it with reply data.
        /// </summary>
        private Byte[] GetPacketBuff()
        {
            return m_szProxyBuff;
        }
        /// <summary>
        /// Advances the handshake one step. lpszReturnBuf is the proxy's latest reply, turned back
        /// into bytes with UTF8, and lLength is added to m_lBuffPos. Results: positive is a packet
        /// length; 0 after the final reply is success; -2 means no reply was given or, for HTTP, it
        /// is too long; -3 means the reply is incomplete; -1 is a malformed or refused reply; -4 is
        /// a refused SOCKS5 login or HTTP 407; -5 is a refused SOCKS5 connect or SOCKS4 code 5C; -6
        /// is HTTP without a host name.
        /// </summary>
        private long MakePacket(String lpszReturnBuf, long lLength)
        {
            long lPktLen = 0;
            Byte[] buffer = null;
            if (ProxyType.PROXY_SOCKS5 == m_lProxyType)
            {
                if (0 == m_lProxyState)
                {
                    // Greeting: version 5, then the method count and methods. Without a username
                    // it is 05 01 00, offering no authentication in 3 bytes; with one it is 05 02
                    // 02 00, offering username/password and no authentication in 4 bytes.
                    bool bUserPwd = !string.IsNullOrEmpty(m_szAuthUser);
                    m_szProxyBuff[0] = 0x05;
                    m_szProxyBuff[1] = (Byte)(bUserPwd ? 0x02 : 0x01);
                    m_szProxyBuff[2] = (Byte)(bUserPwd ? 0x02 : 0x00);
                    m_szProxyBuff[3] = 0x00;
                    lPktLen = (bUserPwd) ? 4 : 3;
                    ++m_lProxyState;
                }
                else if ((null == lpszReturnBuf) || (0 >= lLength))
                {
                    // Every later state needs reply data, so an empty call returns -2 without
                    // changing state.
                    lPktLen = -2;
                }
                else if (1L == m_lProxyState)
                {//逐步接收数据
                    buffer = System.Text.Encoding.UTF8.GetBytes(lpszReturnBuf);
                    // Only the first two reply bytes are kept, while m_lBuffPos counts everything
                    // received; a reply split 1 + 1 gives -3 on the first call and is checked on
                    // the second.
                    CopyData(m_szProxyBuff, buffer, Math.Min(2 - m_lBuffPos, buffer.Length), m_lBuffPos);
                    m_lBuffPos += lLength;
                    if (2 > m_lBuffPos)
                    {
                        lPktLen = -3;
                    }
                    else if ((0xFF == m_szProxyBuff[1]) || (0x05 != m_szProxyBuff[0]))
                    {
                        // A version other than 5, or method FF, means the proxy accepted none of
                        // the offered methods.
                        lPktLen = -1;
                    }
                    else if (0x00 == m_szProxyBuff[1])
                    {
                        // Method 00 needs no login, so the connect request follows: 05, the
                        // command (01 CONNECT when m_bProxyConnect is set, else 02 BIND), 00, and
                        // the address type (01 for IPv4, 03 for a name), then the address and the
                        // port.
                        m_szProxyBuff[0] = 0x05;
                        m_szProxyBuff[1] = (Byte)(m_bProxyConnect ? 0x01 : 0x02);
                        m_szProxyBuff[2] = (Byte)0x00;
                        m_szProxyBuff[3] = (Byte)(0 == m_lDestHostLen ? 0x01 : 0x03);
                        lPktLen = 4;
                        if (0 == m_lDestHostLen)
                        {
                            // BitConverter uses host byte order, so the address bytes are copied as
                            // they lie in memory; the port below goes high byte first.
                            buffer = System.BitConverter.GetBytes((uint)m_ulDestAddress);
                            CopyData(m_szProxyBuff, buffer, 4, lPktLen);
                            lPktLen += 4;
                        }
                        else
                        {
                            // Name form: a length byte, then the name, so host abc gives 4 + 1 + 3
                            // + 2 = 10 bytes; the address form is 4 + 4 + 2 = 10 as well.
                            m_szProxyBuff[lPktLen++] = (Byte)m_lDestHostLen;
                            buffer = System.Text.Encoding.UTF8.GetBytes(m_szDestHost);
                            CopyData(m_szProxyBuff, buffer, m_lDestHostLen, lPktLen);
                            lPktLen += (long)m_lDestHostLen;
                        }
                        buffer = new Byte[] { (Byte)(m_nDestPort >> 8), (Byte)m_nDestPort };
                        CopyData(m_szProxyBuff, buffer, 2, lPktLen);
                        lPktLen += 2;
                        m_lBuffPos = 0;
                        // Skips state 2, which only handles the login reply, and waits for the
                        // connect reply in state 3.
                        m_lProxyState += 2;
                    }
                    else if (0x02 == m_szProxyBuff[1])
                    {
                        // Method 02 asks for a login packet: 01, user length, user, password
                        // length, password. The spaces reserve the length bytes, so user ab and
                        // password xyz give 01 02 a b 03 x y z, 3 + 2 + 3 = 8 bytes.
                        String strBuff = "  " + m_szAuthUser + " " + m_szAuthPwd;
                        buffer = Encoding.UTF8.GetBytes(strBuff);
                        for (int i = 0; i < buffer.Length; ++i)
                        {
                            m_szProxyBuff[i] = buffer[i];
                        }
                        m_szProxyBuff[0] = 0x01;
                        m_szProxyBuff[1] = (Byte)m_lAuthUserLen;
                        m_szProxyBuff[2 + m_lAuthUserLen] = (Byte)m_lAuthPwdLen;
                        lPktLen = 3 + m_lAuthUserLen + m_lAuthPwdLen;
                        m_lBuffPos = 0;
                        ++m_lProxyState;
                    }
                    else
                    {
                        lPktLen = -1;
                    }
                }
                else if (2L == m_lProxyState)
                {
                    // Login reply: two bytes, version 01 and status. Status 00 leads to the same
                    // connect request as in state 1; any other status gives -4.
                    buffer = System.Text.Encoding.UTF8.GetBytes(lpszReturnBuf);
                    CopyData(m_szProxyBuff, buffer, Math.Min(2 - m_lBuffPos, buffer.Length), m_lBuffPos);
                    m_lBuffPos += lLength;
                    if (2 > m_lBuffPos)
                    {
                        lPktLen = -3;
                    }
                    else if ((0xFF == m_szProxyBuff[1]) || (0x01 != m_szProxyBuff[0]))
                    {
                        lPktLen = -1;
                    }
                    else if (0x00 != m_szProxyBuff[1])
                    {
                        lPktLen = -4;
                    }
                    else
                    {
                        m_szProxyBuff[0] = 0x05;
                        m_szProxyBuff[1] = (Byte)(m_bProxyConnect ? 0x01 : 0x02);
                        m_szProxyBuff[2] = (Byte)0x00;
                        m_szProxyBuff[3] = (Byte)(0 == m_lDestHostLen ? 0x01 : 0x03);
                        lPktLen = 4;
                        if (0 == m_lDestHostLen)
                        {
                            buffer = System.BitConverter.GetBytes((int)m_ulDestAddress);
                            CopyData(m_szProxyBuff, buffer, 4, lPktLen);
                            lPktLen += 4;
                        }
                        else
                        {
                            m_szProxyBuff[lPktLen++] = (Byte)m_lDestHostLen;
                            buffer = System.Text.Encoding.UTF8.GetBytes(m_szDestHost);
                            CopyData(m_szProxyBuff, buffer, m_lDestHostLen, lPktLen);
                            lPktLen += m_lDestHostLen;
                        }
                        buffer = new Byte[] { (Byte)(m_nDestPort >> 8), (Byte)m_nDestPort };
                        CopyData(m_szProxyBuff, buffer, 2, lPktLen);
                        lPktLen += 2;
                        m_lBuffPos = 0;
                        ++m_lProxyState;
                    }
                }
                else if (3L == m_lProxyState)
                {
                    // Connect reply: ten bytes are awaited first, the size for an IPv4 bound
                    // address (4 header + 4 address + 2 port). Byte 1 must be 00; otherwise the
                    // result is -5, and success leaves lPktLen 0.
                    buffer = System.Text.Encoding.UTF8.GetBytes(lpszReturnBuf);
                    CopyData(m_szProxyBuff, buffer, Math.Min(10 - m_lBuffPos, buffer.Length), m_lBuffPos);
                    m_lBuffPos += lLength;
                    if (10 > m_lBuffPos)
                    {
                        lPktLen = -3;
                    }
                    else if ((0xFF == m_szProxyBuff[1]) || (0x05 != m_szProxyBuff[0]))
                    {
                        lPktLen = -1;
                    }
                    else if (0x00 != m_szProxyBuff[1])
                    {
                        lPktLen = -5;
                    }
                    else
                    {
                        m_lBuffPos = 0;
                    }
                }
            }
            else if (ProxyType.PROXY_SOCKS4 == m_lProxyType)
            {
                if (0L == m_lProxyState)
                {
                    lPktLen = 9;
                    m_szProxyBuff[0] = 0x04;
                    m_szProxyBuff[1] = (Byte)(m_bProxyConnect ? 0x01 : 0x02);
                    buffer = new Byte[] { (Byte)(m_nDestPort >> 8), (Byte)m_nDestPort };
                    CopyData(m_szProxyBuff, buffer, 2, 2);
                    if (0L != m_lDestHostLen)
                    {
                        m_szProxyBuff[4] = 0x00;
                        m_szProxyBuff[5] = 0x00;
                        m_szProxyBuff[6] = 0x00;
                        m_szProxyBuff[7] = 0x01;

                        buffer = System.Text.Encoding.UTF8.GetBytes(m_szDestHost + "\0");
                        CopyData(m_szProxyBuff, buffer, m_lDestHostLen + 1, 9);
                        lPktLen += m_lDestHostLen + 1;
                    }
                    else
                    {
                        buffer = System.BitConverter.GetBytes((uint)m_ulDestAddress);
                        CopyData(m_szProxyBuff, buffer, 4, 4);
                    }
                    m_szProxyBuff[8] = 0x00;
                    ++m_lProxyState;
                }
                else if ((null == lpszReturnBuf) || (0L >= lLength))
                {
                    lPktLen = -2;
                }
                else if (1L == m_lProxyState)
                {
                    // Reply: eight bytes, where byte 0 must be 00 and byte 1 must be 5A for a
                    // granted request; success returns 0, code 5C is reported as -5, and other
                    // codes as -1.
                    buffer = System.Text.Encoding.UTF8.GetBytes(lpszReturnBuf);
                    CopyData(m_szProxyBuff, buffer, Math.Min(8 - m_lBuffPos, buffer.Length), m_lBuffPos);
                    m_lBuffPos += lLength;
                    if (8L > m_lBuffPos)
                    {
                        lPktLen = -3;
                    }
                    else if ((0x5A != m_szProxyBuff[1]) || (0x00 != m_szProxyBuff[0]))
                    {
                        lPktLen = (0x5C == m_szProxyBuff[1]) ? -5 : -1;
                    }
                    else
                    {
                        m_lBuffPos = 0;
                    }
                }
            }
            else if (ProxyType.PROXY_HTTP == m_lProxyType)//使用域名请求
            {
                // The HTTP form needs a host name, so a handshake set up by address returns -6.
                if (0 == m_lProxyState)
                {
                    if (0 == m_lDestHostLen)
                    {
                        lPktLen = -6;
                    }
                    else
                    {
                        String strBuff = "";
                        String strAuthBase64 = "";

                        if (string.IsNullOrEmpty(m_szAuthUser))
                        {
                            // For host h.com and port 443 this is CONNECT h.com:443 HTTP/1.1, a
                            // Host line with the same value, and a blank line.
                            strBuff = "CONNECT {0}:{1} HTTP/1.1\r\nHost: {2}:{3}\r\n\r\n";
                            strBuff = string.Format(strBuff, m_szDestHost, m_nDestPort, m_szDestHost, m_nDestPort);
                            buffer = System.Text.Encoding.UTF8.GetBytes(strBuff);
                            CopyData(m_szProxyBuff, buffer, buffer.Length, 0);
                            lPktLen = strBuff.Length;
                        }
                        else
                        {
                            strBuff = "CONNECT {0}:{1} HTTP/1.1\r\nHost: {2}:{3}\r\n";
                            strBuff =string.Format(strBuff, m_szDestHost, m_nDestPort, m_szDestHost, m_nDestPort);
                            buffer = System.Text.Encoding.UTF8.GetBytes(strBuff);
                            CopyData(m_szProxyBuff, buffer, buffer.Length, 0);
                            long lHeadLen = buffer.Length;


                            Byte[] bData = new Byte[513];
                            strBuff = "{0}:{1}";
                            strBuff = string.Format(strBuff, m_szAuthUser, m_szAuthPwd);
                            bData = System.Text.Encoding.UTF8.GetBytes(strBuff);
                            // Credentials go out as Basic base64 of user:password in both
                            // Authorization and Proxy-Authorization headers; user u and password p
                            // encode u:p as dTpw.
                            strAuthBase64 = Convert.ToBase64String(bData);
                            strBuff = "Authorization: Basic ";
                            strBuff += strAuthBase64;
                            strBuff += ("\r\n");
                            strBuff += ("Proxy-Authorization: Basic ");
                            strBuff += strAuthBase64;
                            strBuff += ("\r\n\r\n");
                            buffer = System.Text.Encoding.UTF8.GetBytes(strBuff);
                            CopyData(m_szProxyBuff, buffer, buffer.Length, lHeadLen);
                            lPktLen = lHeadLen + strBuff.Length;
                        }
                        ++m_lProxyState;
                    }
                }
                else if ((null == lpszReturnBuf) ||
                         (0 >= lLength) || (lLength >= (m_szProxyBuff.Length - m_lBuffPos)))
                {
                    // Reply data is refused unless it leaves room for the NUL written after it in
                    // the 2048-byte buffer.
                    lPktLen = -2;
                }
                else if (1 == m_lProxyState)
                {
                    buffer = System.Text.Encoding.UTF8.GetBytes(lpszReturnBuf);
                    // Replies are appended until the headers end with a blank line; only then is
                    // the status read.
                    CopyData(m_szProxyBuff, buffer, lLength, m_lBuffPos);
                    m_lBuffPos += lLength;
                    m_szProxyBuff[m_lBuffPos] = 0;

                    String strBuff = System.Text.Encoding.UTF8.GetString(m_szProxyBuff, 0, (int)m_lBuffPos);
                    if (-1 == strBuff.IndexOf("\r\n\r\n"))
                    {
                        lPktLen = -3;
                    }
                    else
                    {
                        // The status is the three characters after the first space: HTTP/1.1 200
                        // Connection established gives 200, which leaves lPktLen 0 for success,
                        // while 407 gives -4 and any other code gives -1.
                        int nIndex = strBuff.IndexOf(" ");
                        if (-1 == nIndex)
                        {
                            lPktLen = -1;
                        }
                        else
                        {
                            if (strBuff.Substring(nIndex + 1, 3) == "200")
                            {
                            }
                            else if (strBuff.Substring(nIndex + 1,3) == "407")
                            {
                                lPktLen = -4;
                            }
                            else
                            {
                                lPktLen = -1;
                            }
                        }
                    }
                }
            }
            return lPktLen;
        }
        /// <summary>
        /// Copies copyLen bytes from the start of resBuff to iStartCopyIndex onward, writing into
        /// m_szProxyBuff, which every caller passes as desBuff; it throws if either array is too
        /// short.
        /// </summary>
        private void  CopyData(Byte[] desBuff, Byte[] resBuff, long copyLen, long iStartCopyIndex)
        {
            for (int i = 0; i < copyLen; ++i)
            {
                m_szProxyBuff[iStartCopyIndex + i] = resBuff[i];
            }
        }
    }
}
