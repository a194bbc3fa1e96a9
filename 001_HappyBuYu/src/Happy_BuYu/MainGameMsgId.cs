namespace Happy_BuYu
{
    /// <summary>
    /// Message ids of the main game; a fish shot hitting a cannon is reported with FishShotHitGunDef as 32.
    /// </summary>
    public enum MainGameMsgId
    {
        INNER_MSG_FISH_SHOT_HIT_PLANE = 32,
    }
}
