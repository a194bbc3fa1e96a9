namespace Happy_BuYu
{
    /// <summary>
    /// Message ids sent on the fish child connection.
    /// </summary>
    public enum GameMsgType
    {
        GM_FISH_CHILD_MELEE_ATTACK = 35,    // UdpMeleeAttackDef, answered by notice 36
    }
}
