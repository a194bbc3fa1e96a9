namespace Happy_BuYu
{
    /// <summary>
    /// cMsgType written into client-to-server game messages; the melee attack report is 35 (see BY_MeleeAttackFish).
    /// </summary>
    public enum CSMsgType
    {
        CS_MESSAGE_GAME = 35,
    }
}
