namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// Currency of a shop price: 0 is points (BY_LbPlayerNode.Money), 1 is poker money.
    /// </summary>
    public class eBuy_Type
    {
        public const int E_Buy_Type_Point = 0;
        public const int E_Buy_Type_Poker_Point = 1;
    }
}
