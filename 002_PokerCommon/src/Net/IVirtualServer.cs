/*
 * Contract for a virtual server that takes network messages and is handed message and
 * socket-exception queues.
 */
using System.Collections;

namespace PokerCommon.Net
{
    public interface IVirtualServer
    {
        void HandleNetMsg(int bMsgType, byte[] pMsg, int iLen);
        void RegisterQueueData(Queue m_queMsg, Queue m_queSocketExp);
    }
}
