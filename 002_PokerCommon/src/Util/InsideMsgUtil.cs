using PokerCommon.MsgIntercept.Interface;
using PokerUtil;
using System.Collections.Generic;
using UnityEngine;

namespace PokerCommon.Util
{
    /// <summary>
    /// Static registry of IHandleMsgDispatcher objects, keyed by each one's GetKey. SendInsideMsg
    /// forwards a message key and content to HandleInteralMsgDispatcher. SendNetMsg converts
    /// message structs to bytes with XConvert.ToByte and passes the bytes and their length to
    /// HandleMsgDispatcher. Lookups use the dictionary indexer, so sending to an unregistered key
    /// throws KeyNotFoundException instead of doing nothing.
    /// </summary>
    public class InsideMsgUtil
    {

        private static string m_sDefaultDispatcherKey = "";
        private static Dictionary<string, IHandleMsgDispatcher> m_dicHandleMsgDispatcher = new Dictionary<string, IHandleMsgDispatcher>();

        //该方法需要外层异常捕捉
        /// <summary>
        /// 注册消息拦截分发器
        /// </summary>
        /// <param name="handleMsgDispatcher">无默认消息拦截分发器，如果只有一个，可使用RegisterDefaultHandleMsgDispatcher</param>
        public static void RegisterHandleMsgDispatcher(IHandleMsgDispatcher handleMsgDispatcher)
        {
            // A dispatcher whose key is already taken replaces the earlier one.
            m_dicHandleMsgDispatcher[handleMsgDispatcher.GetKey()] = handleMsgDispatcher;
        }
        /// <summary>
        /// 注册默认消息拦截分发器，如使用默认分发器，请使用SendInsideMsg(msgKey,content)发送
        /// </summary>
        /// <param name="handleMsgDispatcher"></param>
        public static void RegisterDefaultHandleMsgDispatcher(IHandleMsgDispatcher handleMsgDispatcher)
        {
            // The last dispatcher registered as default wins.
            m_sDefaultDispatcherKey = handleMsgDispatcher.GetKey();
            RegisterHandleMsgDispatcher(handleMsgDispatcher);
        }



        //发送消息，不分优先级，本方法向默认的分发器发送消息
        /// <summary>
        /// 发送内部消息，不分优先级，本方法向默认的分发器发送消息
        /// </summary>
        /// <param name="msgKey"></param>
        /// <param name="content"></param>
        public static void SendInsideMsg(string msgKey, System.Object content)
        {
            // Throws KeyNotFoundException until a dispatcher is registered under the default key.
            SendInsideMsg(msgKey, content, m_sDefaultDispatcherKey);
        }

        //发送消息，不分优先级，本方法向dispatcherKey对应的分发器发送消息
        /// <summary>
        /// 发送内部消息，不分优先级，本方法向dispatcherKey对应的分发器发送消息
        /// </summary>
        /// <param name="msgKey"></param>
        /// <param name="content"></param>
        /// <param name="dispatcherKey"></param>
        public static void SendInsideMsg(string msgKey, System.Object content, string dispatcherKey)
        {
            m_dicHandleMsgDispatcher[dispatcherKey].HandleInteralMsgDispatcher(msgKey, content);
        }

        //发送消息，不分优先级，本方法向dispatcherKey对应的分发器发送消息
        /// <summary>
        /// 发送消息，不分优先级，本方法向dispatcherKey对应的分发器发送消息
        /// </summary>
        /// <param name="iMsgType"></param>
        /// <param name="msgStruct"></param>
        /// <param name="dispatcherKey"></param>
        public static void SendNetMsg(int iMsgType, System.Object msgStruct, string dispatcherKey)
        {

            byte[] tempBytes = XConvert.ToByte(msgStruct);
            int bytesCount = tempBytes.Length;

            // The byte count passed is always the full array length.
            m_dicHandleMsgDispatcher[dispatcherKey].HandleMsgDispatcher(iMsgType, tempBytes, bytesCount);

        }

        public static void SendNetMsg(int iMsgType, List<System.Object> msgStructs, string dispatcherKey)
        {

            List<byte> allDatas = new List<byte>();
            // Structs are appended in list order with no separators or per-item lengths: structs
            // of 8 and 12 bytes make one 20-byte array with a count of 20, and an empty list still
            // sends a zero-length array.
            for (int i = 0; i < msgStructs.Count; i++)
            {
                allDatas.AddRange(XConvert.ToByte(msgStructs[i]));
            }
            byte[] tempBytes = allDatas.ToArray();
            int bytesCount = tempBytes.Length;

            m_dicHandleMsgDispatcher[dispatcherKey].HandleMsgDispatcher(iMsgType, tempBytes, bytesCount);

        }
    }
}
