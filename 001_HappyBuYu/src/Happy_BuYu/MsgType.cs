namespace Happy_BuYu
{
    /// <summary>
    /// cMsgType of the special shot net request (UdpSpeShotNetReqDef), as BY_ElectricEelShot and BY_PassiveFreezeShot set it.
    /// </summary>
    public enum MsgType
    {
        SPECIAL_SHOT_CLASS = 84,
    }
}
