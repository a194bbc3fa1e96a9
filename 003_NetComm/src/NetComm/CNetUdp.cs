/*
 * Adds public UDP sending by host string or endpoint, and turns each received datagram into a
 * Packet holding a copy of its bytes and its sender, queued for readLockData.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace NetComm
{
    public class CNetUdp : CNetSocket
    {
        public int send(byte[] data, string strHost, int Port)
        {
            // The host must be a numeric IP string, because IPAddress.Parse does no DNS lookup.
            EndPoint addr = new IPEndPoint(IPAddress.Parse(strHost), Port);
            return send(data, ref addr);
        }

        public int send(byte[] data, ref System.Net.EndPoint addr)
        {
            int nRet = -1;
            if (data != null)
            {
                try
                {
                    nRet = base.send(data, ref addr);
                }
                catch (System.Exception p)
                {
                    Debug.Log("NetUdp.send, exp: " + p.Message);
                }
            }
            return nRet;
        }

        override protected void OnRead(byte[] data, int len, ref System.Net.EndPoint addr)
        {
            Packet pkg = new Packet();
            // Copies out of the shared receive buffer, so the packet stays valid after the next
            // receive overwrites it.
            pkg.data = new byte[len];
            System.Array.Copy(data, pkg.data, len);
            IPEndPoint ipEndPoint = addr as IPEndPoint;
            pkg.addr = new IPEndPoint(ipEndPoint.Address, ipEndPoint.Port);
            pushLockPkg(pkg);
        }
    }
}
