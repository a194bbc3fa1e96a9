namespace Happy_BuYu.GlobalVO
{
    public class BY_FishCommon
    {
        /// <summary>
        /// Fish type ids (the server's numbers, as BY_GameGlobalParam's g_i... ids).
        /// </summary>
        public enum FishType
        {
            BaiSeHaiSuLao = 12,
        }
    }
}
