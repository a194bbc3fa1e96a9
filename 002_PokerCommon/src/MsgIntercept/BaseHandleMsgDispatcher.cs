using System.Collections.Generic;
using PokerCommon.MsgIntercept.Interface;

namespace PokerCommon.MsgIntercept
{
    /// <summary>
    /// The message handling of one dispatcher: every net message and every inside message goes to
    /// all of its commands first, then to all of its mediators. The lists are the ones the
    /// SimpleMsgDispatchCenter fills, so commands and mediators added later are reached too.
    /// </summary>
    public class BaseHandleMsgDispatcher : IHandleMsgDispatcher
    {
        private List<IGameLogicMediator> m_lisGameLogicMediator;
        private List<IGameLogicCommand> m_lisGameLogicCommand;
        private string m_strKey;

        public BaseHandleMsgDispatcher(List<IGameLogicMediator> lisGameLogicMediator, List<IGameLogicCommand> lisGameLogicCommand, string strKey)
        {
            m_lisGameLogicMediator = lisGameLogicMediator;
            m_lisGameLogicCommand = lisGameLogicCommand;
            m_strKey = strKey;
        }

        public void HandleMsgDispatcher(int iMsgType, byte[] pMsg, int iLen)
        {
            for (int i = 0; i < m_lisGameLogicCommand.Count; i++)
            {
                m_lisGameLogicCommand[i].HandleNetMsg(iMsgType, pMsg, iLen, m_strKey);
            }
            for (int i = 0; i < m_lisGameLogicMediator.Count; i++)
            {
                m_lisGameLogicMediator[i].HandleNetMsg(iMsgType, pMsg, iLen, m_strKey);
            }
        }

        public void HandleInteralMsgDispatcher(string sMsg, object content)
        {
            for (int i = 0; i < m_lisGameLogicCommand.Count; i++)
            {
                m_lisGameLogicCommand[i].HandleInsideMsg(sMsg, content);
            }
            for (int i = 0; i < m_lisGameLogicMediator.Count; i++)
            {
                m_lisGameLogicMediator[i].HandleInsideMsg(sMsg, content);
            }
        }

        /// <summary>
        /// Drops every command and mediator, so that no more messages reach them.
        /// </summary>
        public void ClearGameLogic()
        {
            m_lisGameLogicCommand.Clear();
            m_lisGameLogicMediator.Clear();
        }

        public string GetKey()
        {
            return m_strKey;
        }
    }
}
