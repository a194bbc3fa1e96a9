namespace PokerCommon.Net.Interface
{
    /// <summary>
    /// State of a proxy tunnel as IProxy reports it. SocketDispatcher reads 0 as "tunnel up, the
    /// data is the game's" and 1 as "the proxy has just accepted"; any other value means the
    /// handshake is still going on.
    /// </summary>
    public enum ProxyConnectStatus
    {
        PROXY_CONNECTED = 0,
        PROXY_CONNECT_STEP_ONE_SUCCESS = 1,
        PROXY_CONNECTING = 2,
    }
}
