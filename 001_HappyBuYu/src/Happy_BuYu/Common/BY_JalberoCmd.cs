using System.Collections.Generic;
using PokerCommon.MsgIntercept.Interface;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Common
{
    /// <summary>
    /// What the commands of the two Jalbero web dispatchers share: an answer goes to the handler
    /// registered for its message type, an inside message to the one registered for its name.
    /// </summary>
    public abstract class BY_JalberoCmd : IGameLogicCommand
    {
        protected Dictionary<string, InsideDelegate> m_dicInsideMsgFunction = new Dictionary<string, InsideDelegate>();
        protected Dictionary<int, NetDelegate> m_dicNetMsgFunction = new Dictionary<int, NetDelegate>();

        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
            InsideDelegate pFunc;
            if (m_dicInsideMsgFunction.TryGetValue(strMsgType, out pFunc))
            {
                pFunc(msgContent);
            }
        }

        public virtual void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            NetDelegate pFunc;
            if (m_dicNetMsgFunction.TryGetValue(iMsgType, out pFunc))
            {
                pFunc(pMsg, iLen, strSocketDispatcherKey);
            }
        }

        public abstract void UpdateFiftyMs();
    }
}
