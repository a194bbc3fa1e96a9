namespace Happy_BuYu
{
    /// <summary>
    /// Gun statuses beyond the server's (keys of BY_GamePlayerNode.m_dicLogicGunStatus).
    /// </summary>
    public enum EnumGunExStatus
    {
        FASTEN = 3,         // the server's rapid fire (GUNBASE_SPEED_STATUS)
        FASTENING = 18,     // the combo speed-up the client grants itself, past the server's statuses (0-17)
    }
}
