namespace Happy_BuYu.GlobalVO
{
    public class BY_PropProfiles
    {
        /// <summary>
        /// Prop ids (the numbering of BY_PropManage).
        /// </summary>
        public enum PROP_ID
        {
            VIP_GUN_STATUS = 314,   // timed prop: while its iLastTime is ahead of the server time the VIP gun shows
        }
    }
}
