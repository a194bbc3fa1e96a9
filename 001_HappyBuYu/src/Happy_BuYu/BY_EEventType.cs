namespace Happy_BuYu
{
    /// <summary>
    /// Events sent to the fish child connection.
    /// </summary>
    public enum BY_EEventType
    {
        SDK_SND_USE_PROP_MSG = 24,  // UsePropReq, the same id as the other prop uses
    }
}
