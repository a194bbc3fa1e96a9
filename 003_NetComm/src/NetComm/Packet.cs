using System;
using System.Net;

namespace NetComm
{
    /// <summary>
    /// One entry of a socket's receive queue: the bytes of one read and their sender, or a close
    /// notice (data null, bClosed telling whether the socket was still open).
    /// </summary>
    public class Packet
    {
        public byte[] data = null;
        public EndPoint addr = null;
        public bool bClosed = false;
    }
}
