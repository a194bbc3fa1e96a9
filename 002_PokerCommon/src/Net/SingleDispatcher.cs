/*
 * Acts as an in-process dispatcher that hands serialized messages straight to a virtual server
 * instead of the network. The constructor registers its two queues with that server, which fills
 * them with replies and status events that GetMsg and GetSocketStatus then dequeue. Sends run
 * synchronously through HandleNetMsg. Connect only enqueues a success status, and the timeout,
 * retry and URL arguments of the wider SendMsg overloads are ignored.
 */
using System;
using System.Collections.Generic;
using PokerCommon.Net.Interface;

namespace PokerCommon.Net
{
    public class SingleDispatcher : IDispatcher
    {
        IVirtualServer m_virtualServer;
        /// <summary>
        /// Field initializers run before this body, so both queues already exist when they are
        /// handed to the virtual server.
        /// </summary>
        public SingleDispatcher(IVirtualServer virtualServer)
        {
            m_virtualServer = virtualServer;
            m_virtualServer.RegisterQueueData(m_queMsg, m_queSocketExp);
        }

        /// <summary>
        /// Plain unsynchronized queues: the virtual server writes them and the client reads them
        /// without locking.
        /// </summary>
        private System.Collections.Queue m_queMsg = new System.Collections.Queue();

        private System.Collections.Queue m_queSocketExp = new System.Collections.Queue();

        public Decompression GetMsg()
        {
            if (m_queMsg.Count <= 0)
            {
                return null;
            }

            return m_queMsg.Dequeue() as Decompression;

        }

        /// <summary>
        /// Every item, including raw byte arrays, goes through XConvert.ToByte and is concatenated.
        /// The bytes are neither encrypted nor run through a logic packer. The return value is the
        /// total byte count.
        /// </summary>
        public int SendMsg(List<object> objs, int iType)
        {                      
            byte[] data = PokerUtil.XConvert.ToByte(objs[0]);
            List<byte> lisAllData = new List<byte>();
            lisAllData.AddRange(data);
            int k = 1;
            while (k < objs.Count)
            {
                lisAllData.AddRange(PokerUtil.XConvert.ToByte(objs[k]));
                ++k;
            }
            byte[] allData = lisAllData.ToArray();       
            m_virtualServer.HandleNetMsg(iType,allData, allData.Length);
            return allData.Length;

        }

        public int SendMsg(object obj, int iType)
        {
            byte[] data = PokerUtil.XConvert.ToByte(obj);
            m_virtualServer.HandleNetMsg(iType,data, data.Length);            
            return data.Length;
        }

        /// <summary>
        /// No connection is made; a "socketLinkSuccess" status carrying the URL is queued so the
        /// client's status polling proceeds as with the HTTP dispatcher.
        /// </summary>
        public bool Connect(string strUrl, string strBakUrl)
        {           
            SocketStatusInfo socketStatusInfo = new SocketStatusInfo("socketLinkSuccess",strUrl);
            m_queSocketExp.Enqueue(socketStatusInfo);     
            return true;
        }
        public bool Connect(string strHost, uint iPort, AsyncCallback callBack)
        {
            SocketStatusInfo socketStatusInfo = new SocketStatusInfo("socketLinkSuccess",strHost + ":" + iPort);
            m_queSocketExp.Enqueue(socketStatusInfo);     
            return true;
        }
        public void ChangeConnect(string strUrl, string strBakURL)
        {
        }
        public void ChangeConnect(string strHost, uint iPort)
        {

        }
        public void ChangeConnect(string strHost, uint iPort, string strIntranetHost, uint iIntranetPort)
        {

        }
        public void LockMsg()
        {

        }
        public bool IsConnect()
        {
            return true;
        }

        public void UnlockMsg()
        {

        }

        public SocketStatusInfo GetSocketStatus()
        {
            if (m_queSocketExp.Count <= 0)
            {
                return null;
            }
            return m_queSocketExp.Dequeue() as SocketStatusInfo;

        }
        public void Close()
        {

        }

        /// <summary>
        /// The extra arguments have no meaning in-process, so these overloads forward only the
        /// payload and type.
        /// </summary>
        public int SendMsg(List<object> objs, int bType, string otherData)
        {
            return this.SendMsg(objs, bType);

        }

        public int SendMsg(object obj, int bType, string otherData, string doName)
        {
            return this.SendMsg(obj, bType);
        }

        public int SendMsg(List<object> objs, int bType, string otherData, int iTimeout, int iReplayTime)
        {
            return this.SendMsg(objs, bType);
        }
        public int SendMsg(object obj, int bType, string otherData)
        {
            return this.SendMsg(obj, bType);
        }

        public int SendMsg(object obj, int bType, string otherData, int iTimeOut, int iReplayTime)
        {
            return SendMsg(obj, bType);
        }
        public bool IsProxy()
        {
            return false;
        }
        public void SetProxyAuthenInfo(string authenInfo)
        {

        }

        public void SetProxyServerInfo(string proxyIp, int proxyPort, string aimIp, int aimPort)
        {

        }
    }
}
