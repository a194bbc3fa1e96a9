namespace Happy_BuYu.GlobalVO
{
    public class BY_GlobalDefine
    {
        /// <summary>
        /// Message ids that game objects send to the fish child connection.
        /// </summary>
        public enum SendMsgType
        {
            SEND_FSN_REQ_MSG = 32,  // a fish shot hitting a cannon (FishShotHitGunDef)
        }
    }
}
