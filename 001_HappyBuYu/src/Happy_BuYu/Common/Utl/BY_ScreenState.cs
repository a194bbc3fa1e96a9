namespace Happy_BuYu.Common.Utl
{
    /// <summary>
    /// Values of BY_GameTableItem.m_screenStatus: 0 normal, 1 while fish stop (little game, end of a dup).
    /// </summary>
    public class BY_ScreenState
    {
        public const int NORMAL = 0;
        public const int SPECIAL_STATE = 1;
    }
}
