namespace Happy_BuYu
{
    /// <summary>
    /// Fish shot types of the boss attacks (BY_GameGlobalParam.FishShotClassType numbers).
    /// </summary>
    public enum EShotFile
    {
        ESF_BossTorpedo = 11,   // FISH_HERMIT_CRAB_KING_ATTACK
        ESF_BossSquare = 12,    // FISH_HERMIT_CRAB_KING_BURN_ATTACK
    }
}
