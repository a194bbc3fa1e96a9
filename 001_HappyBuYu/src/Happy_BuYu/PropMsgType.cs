namespace Happy_BuYu
{
    /// <summary>
    /// Prop message ids on the fish child connection.
    /// </summary>
    public enum PropMsgType
    {
        USE_PROP_REQ = 24,      // UsePropReq, echoed as 24
        PICK_PROP_REQ = 25,     // PickPropReq, echoed as 25 (ignored by BY_GameUdpTollGateCommand)
    }
}
