namespace Happy_BuYu
{
    /// <summary>
    /// Fish type ids that single classes test for; the same numbers as BY_GameGlobalParam's g_i... fish ids.
    /// </summary>
    public enum FishType
    {
        CARIBOU_ID = 76,            // 驯鹿 (g_iCaribou)
        SMALL_GAME_FISH_ID = 88,    // 小游戏的小寒蝉乌鱼 (g_iSmallGameHermitCrab)
    }
}
