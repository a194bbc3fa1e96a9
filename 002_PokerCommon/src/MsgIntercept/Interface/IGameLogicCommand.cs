/*
 * Contract for a game logic unit that takes network messages, in-process messages and an
 * UpdateFiftyMs tick.
 */
namespace PokerCommon.MsgIntercept.Interface
{
    public interface IGameLogicCommand
    {
        void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey);

        void HandleInsideMsg(string strMsgType, object msgContent);

        void UpdateFiftyMs();
    }
}
