namespace NetComm
{
    /// <summary>
    /// Receiver of the answers a client pumps out. oMsgContent is the client's message object (for
    /// CHttpClient the finished PokerCommon.Net.CHttpRequest); true means the message was handled.
    /// </summary>
    public interface IMsgListener
    {
        bool HandleMsg(int iClientID, int iMsgType, object oMsgContent, int iMsgLen);
    }
}
