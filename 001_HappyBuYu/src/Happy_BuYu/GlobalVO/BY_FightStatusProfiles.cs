namespace Happy_BuYu.GlobalVO
{
    public class BY_FightStatusProfiles
    {
        /// <summary>
        /// Gun statuses that the server announces (bits 23-29 of GunStatusAppearNoticeDef.iExtraData),
        /// the numbers of BY_GameGlobalParam.GunStatus.
        /// </summary>
        public enum BY_FIGHT_STATUS_TYPE
        {
            IMMUNITY = 1,           // shield
            FURY_CANON = 2,         // violent
            COOLING_CANON = 3,      // rapid fire
            LIGHTNING_CANON = 5,    // paralysis
            SUPER_CANON = 6,        // the 99 cannon
            STONE_CANON = 10,       // frozen
        }
    }
}
