namespace Happy_BuYu.GlobalVO
{
    public class BY_ConstValues
    {
        /// <summary>
        /// Index into BY_SupportContain.m_lisShakeData: 1 shake, 2 shake_gold, 3 shake_fishattack.
        /// </summary>
        public enum ShakeType
        {
            SHAKE_MINE = 1,
        }
    }
}
