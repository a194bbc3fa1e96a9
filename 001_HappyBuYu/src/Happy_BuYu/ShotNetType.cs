namespace Happy_BuYu
{
    /// <summary>
    /// cShotID of a special shot net request: the id of the shot that made the net.
    /// </summary>
    public enum ShotNetType
    {
        FORZEN_WATER_TYPE = 103,    // the ice skill's shot (I_ICE_SKILL, shot id 103 in BY_BuYuMediator)
    }
}
