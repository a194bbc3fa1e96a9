/*
 * Contract for a proxy handshake: set the target, build the request, judge replies, and report
 * status.
 */
using System;

namespace PokerCommon.Net.Interface
{
    public interface IProxy
    {
        void SetConnectInfo(String ip, int iPort);
        byte[] SendConnectInfo();
        int JudgeConnectInfoSuccess(byte[] data);
        int GetConnectStatus();
    }
}
