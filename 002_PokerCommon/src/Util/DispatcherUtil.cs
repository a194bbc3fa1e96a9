using System;
using System.Collections.Generic;
using PokerCommon.Net.Interface;

namespace PokerCommon.Util
{
    /// <summary>
    /// Static registry of IDispatcher objects by string key, with one key marked as default. The
    /// SendMsg and SendOtherMsg overloads look up the key and forward the message; a key with no
    /// dispatcher drops the message without an error. The keyless overloads use the key from the
    /// last RegisterDefaultDispatcher call. DestorySocketDispatcher closes a dispatcher and removes
    /// its entry.
    /// </summary>
    public class DispatcherUtil
    {
        
        private static Dictionary<string, IDispatcher> m_dicDispatcher = new Dictionary<string, IDispatcher>();

        /// <summary>
        /// The keyless SendMsg overloads use this initial key until RegisterDefaultDispatcher runs.
        /// </summary>
        private static string m_strDefaultDispatcherKey = "";
        public static void RegisterDefaultDispatcher(string strKey, IDispatcher dispatcher)
        {
            m_strDefaultDispatcherKey = strKey;
            RegisterDispatcher(strKey, dispatcher);
        }
        public static void RegisterDispatcher(string strKey, IDispatcher dispatcher)
        {
            // Registering a taken key replaces the old dispatcher without closing it.
            m_dicDispatcher[strKey] = dispatcher;
        }
        public static void SendMsg(int msgType, System.Object obj, string strDispatcherKey)
       {
           // A key with no dispatcher drops the message silently; a null key makes ContainsKey
           // throw.
           if (!m_dicDispatcher.ContainsKey(strDispatcherKey))
               return;
           m_dicDispatcher[strDispatcherKey].SendMsg(obj, msgType);
       }
       public static void SendMsg(int msgType, List<System.Object> objs, string strDispatcherKey)
       {
           if (!m_dicDispatcher.ContainsKey(strDispatcherKey))
               return;
           m_dicDispatcher[strDispatcherKey].SendMsg(objs, msgType);
       }
       public static void SendMsg(int iMsgType, System.Object obj)
       {
           SendMsg(iMsgType, obj, m_strDefaultDispatcherKey);
       }
       public static void SendMsg(int iMsgType, List<System.Object> objs)
       {
           SendMsg(iMsgType, objs, m_strDefaultDispatcherKey);
       }


       public static void SendOtherMsg(int iMsgType, System.Object obj, String otherData, int iTimeOut, int iReplayTime, string strDispatcherKey)
       {
           if (!m_dicDispatcher.ContainsKey(strDispatcherKey))
               return;
           // The timeout and replay count are passed through as they are; the dispatcher decides
           // what they mean.
           m_dicDispatcher[strDispatcherKey].SendMsg(obj, iMsgType, otherData, iTimeOut, iReplayTime);
       }
       public static void SendOtherMsg(int iMsgType, System.Object obj, String otherData, string doName, string strDispatcherKey)
       {
           if (!m_dicDispatcher.ContainsKey(strDispatcherKey))
               return;
           m_dicDispatcher[strDispatcherKey].SendMsg(obj, iMsgType, otherData, doName);
       }
       public static void SendOtherMsg(int iMsgType, List<System.Object> objs, String otherData, int iTimeOut, int iReplayTime, string strDispatcherKey)
       {
           if (!m_dicDispatcher.ContainsKey(strDispatcherKey))
               return;
           m_dicDispatcher[strDispatcherKey].SendMsg(objs, iMsgType, otherData, iTimeOut, iReplayTime);
       }
        public static IDispatcher GetDispatcher(string strKey)
        {
            // Returns null for an unknown key instead of throwing.
            if (!m_dicDispatcher.ContainsKey(strKey)) return null;
            return m_dicDispatcher[strKey];
        }
        public static void DestorySocketDispatcher(string strKey)
        {
            IDispatcher dis = GetDispatcher(strKey);
            if (dis == null)
                return;
            // If Close throws, the entry stays in the dictionary.
            dis.Close();
            m_dicDispatcher.Remove(strKey);
        }
    }
}
