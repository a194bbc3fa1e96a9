namespace Happy_BuYu
{
    /// <summary>
    /// Fish type ids that single classes test for; the same numbers as BY_GameGlobalParam's g_i... fish ids.
    /// </summary>
    public enum FishType
    {
        CARIBOU_ID = 76,            // caribou (g_iCaribou)
        SMALL_GAME_FISH_ID = 88,    // the little game's hermit crab (g_iSmallGameHermitCrab)
    }
}
