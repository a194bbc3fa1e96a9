namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// Kind of one entry of a gift bag (GiftBagType.iType); numbered like BY_LbData.GiftGoodsType.
    /// </summary>
    public enum eGiftBag_Content_Type
    {
        E_Month_Rights = 0,
        E_Prop_Hotpowervalue_Lastedtime = 2,
        E_Equipment = 3,
        E_Milltary_Rank_Prop = 6,
        E_Prop_Gun_Skin_Lastedtime = 7,
    }
}
