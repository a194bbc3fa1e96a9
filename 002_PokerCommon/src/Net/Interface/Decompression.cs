/*
 * Carries one received packet from SocketDispatcher's receive callback to GetMsg: the type read by
 * the logic packer, the decrypted packet bytes and their length.
 */
using PokerUtil;
using PokerCommon.Model.Msg;

namespace PokerCommon.Net.Interface
{
    public class Decompression
    {
        //消息类型
        public int iMsgType;
        //消息指针
        public byte[] pMsg;
        //消息长度
        public int iLen;

        public Decompression(int iMsgType, byte[] pMsg, int iLen)
        {
            this.iMsgType = iMsgType;
            this.pMsg = pMsg;
            this.iLen = iLen;
        }
    }


}
