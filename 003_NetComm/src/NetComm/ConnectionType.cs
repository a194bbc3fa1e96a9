namespace NetComm
{
    /// <summary>
    /// Request method of CSimpleHttp. PokerCommon.Net declares the same pair for its own
    /// CSimpleHttp; this one keeps NetComm buildable without PokerCommon.
    /// </summary>
    public enum ConnectionType
    {
        GET,
        POST
    }
}
