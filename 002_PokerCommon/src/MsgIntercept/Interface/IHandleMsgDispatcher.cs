/*
 * Contract that takes raw network messages and named internal messages, clears its game logic on
 * request, and reports its key through GetKey.
 */
namespace PokerCommon.MsgIntercept.Interface
{
    /// <summary>
    /// IHandleMsgDispatcher负责处理一种MsgDispatcher的所有消息处理
    /// </summary>
    public interface IHandleMsgDispatcher
    {
        void HandleMsgDispatcher(int iMsgType, byte[] pMsg, int iLen);

        void ClearGameLogic();

        void HandleInteralMsgDispatcher(string sMsg, object content);

        string GetKey();
    }
}
