// Stand-in for the game server (not a rebuild of it): one client connection. It unpacks and packs
// exactly as the client's SocketDispatcher does: DataPackDefault framing, then the connection's
// cipher and logic packer (main and bullet connections: the server side of AesDecDefault and
// LogicDataPackDefault; the fish connection: BY_FishAesDec and BY_FishLogicDataPack), message
// bodies through PokerUtil.XConvert.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using Happy_BuYu.Common;
using PokerCommon.Net.Defaultimpl;
using PokerCommon.Net.Interface;
using PokerUtil;

namespace Server.Game
{
    /// <summary>
    /// One TCP connection of a game server, read by its own thread in Run. Received bytes go to the
    /// framing packer, and each complete packet is decrypted when the cipher says so, has its type
    /// read and goes to GameHost.OnMessage, which runs under the host's lock. Send may be called
    /// from any thread: it flattens parts with XConvert, packs, encrypts and frames them, and a
    /// per-session lock keeps each socket write whole. Close does nothing once m_bClosed is set,
    /// and the first session's ID is 2.
    /// </summary>
    public enum SessionKind
    {
        Main,
        Bullet,
        Fish
    }

    public class GameSession
    {
        private static int s_iNextID = 1;

        private Socket m_socket;
        private IAesDec m_aesDec;
        private IDataPack m_dataPack = new DataPackDefault();
        private ILogicDataPack m_logicPack;
        private readonly object m_objSendLock = new object();
        private bool m_bClosed = false;

        public int m_iID;
        public SessionKind m_kind;
        public GameHost m_host;
        public GamePlayer m_player;

        public GameSession(GameHost host, Socket socket, SessionKind kind)
        {
            m_host = host;
            m_socket = socket;
            m_kind = kind;
            m_iID = Interlocked.Increment(ref s_iNextID);
            if (kind == SessionKind.Fish)
            {
                m_aesDec = new BY_FishAesDec();
                m_logicPack = new BY_FishLogicDataPack();
            }
            else
            {
                m_aesDec = new ServerAesDec();
                m_logicPack = new LogicDataPackDefault();
            }
        }

        public bool IsClosed()
        {
            return m_bClosed;
        }

        /// <summary>
        /// Receive loop, on the session's own thread: every complete packet is decrypted, typed
        /// and handed to the host.
        /// </summary>
        public void Run()
        {
            byte[] buf = new byte[4096];
            try
            {
                while (!m_bClosed)
                {
                    int iLen = m_socket.Receive(buf);
                    if (iLen <= 0)
                    {
                        break;
                    }
                    if (m_dataPack.PushData(buf, iLen) < 0)
                    {
                        Console.WriteLine("game: " + m_kind + " session " + m_iID + " sent bad data, closing");
                        break;
                    }
                    byte[] pack = m_dataPack.GetData();
                    while (pack != null)
                    {
                        if (m_aesDec.IsDec())
                        {
                            pack = m_aesDec.Decrypt(pack);
                        }
                        int iMsgType = m_logicPack.UnPack(pack);
                        m_host.OnMessage(this, iMsgType, pack);
                        pack = m_dataPack.GetData();
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception e)
            {
                Console.WriteLine("game: " + m_kind + " session " + m_iID + ": " + e.Message);
            }
            Close();
            m_host.OnClosed(this);
        }

        /// <summary>
        /// Sends one message made of the given parts (a head struct followed by its records), as
        /// SocketDispatcher.SendMsg(List&lt;object&gt;, type) does.
        /// </summary>
        public void Send(int iMsgType, params object[] arrParts)
        {
            List<byte> lisBytes = new List<byte>();
            for (int i = 0; i < arrParts.Length; i++)
            {
                lisBytes.AddRange(XConvert.ToByte(arrParts[i]));
            }
            Send(iMsgType, lisBytes);
        }

        public void Send(int iMsgType, IList<object> lisParts)
        {
            object[] arrParts = new object[lisParts.Count];
            lisParts.CopyTo(arrParts, 0);
            Send(iMsgType, arrParts);
        }

        private void Send(int iMsgType, List<byte> lisBytes)
        {
            if (m_bClosed)
            {
                return;
            }
            byte[] pMsg = lisBytes.ToArray();
            m_logicPack.Pack(pMsg, iMsgType);
            byte[] bData = m_aesDec.Encrypt(pMsg);
            byte[] temp = m_dataPack.Pack(bData, m_aesDec.IsEnc());
            lock (m_objSendLock)
            {
                try
                {
                    m_socket.Send(temp, temp.Length, SocketFlags.None);
                }
                catch (Exception e)
                {
                    Console.WriteLine("game: " + m_kind + " session " + m_iID + " send failed: " + e.Message);
                    Close();
                }
            }
        }

        public void Close()
        {
            if (m_bClosed)
            {
                return;
            }
            m_bClosed = true;
            try
            {
                m_socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            m_socket.Close();
        }
    }
}
