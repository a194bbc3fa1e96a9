/*
 * Writes and reads the message-type header at the front of a message body. Pack deserializes a
 * MsgHeadDef from the leading bytes, sets version 3 and the type byte, and serializes it back.
 * UnPack returns the type byte.
 */
using PokerCommon.Model.Msg;
using PokerCommon.Net.Interface;
using PokerUtil;
using System;

namespace PokerCommon.Net.Defaultimpl
{
    public class LogicDataPackDefault : ILogicDataPack
    {
        public void Pack(byte[] pData, int msgType)
        {
            MsgHeadDef info = XConvert.ToObject<MsgHeadDef>(pData);
            info.cVersion = 3;
            info.cMsgType = (byte)msgType;
            byte[] pMsgHead = XConvert.ToByte(info);
            // Writes in place, so the caller's own array carries the new header; the bytes after
            // the header are left unchanged.
            Array.Copy(pMsgHead, pData, pMsgHead.Length);
        }

        public int UnPack(byte[] pData)
        {
            MsgHeadDef info = XConvert.ToObject<MsgHeadDef>(pData);
            return info.cMsgType;
        }
    }
}
