namespace Happy_BuYu.GlobalVO
{
    public class BY_GameConstant
    {
        /// <summary>
        /// Values of BY_GameTableItem.m_screenStatus.
        /// </summary>
        public enum ScreenStatus
        {
            FROM_BIG_TO_SMALL = 1,  // the screen clears: fish leave the board
        }
    }
}
