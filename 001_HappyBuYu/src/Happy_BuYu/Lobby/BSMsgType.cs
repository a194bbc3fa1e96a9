namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// Lobby web message types as BY_LbMainNetCmd routes them. An answer comes back under the type
    /// of its request, so each value is the request type that BY_LbHttpMsgReq sends.
    /// </summary>
    public enum BSMsgType
    {
        E_Authentication_Res = 1,
        E_Own_Prop_Equ_Res = 3,
        E_Shop_Sell_Goods_Res = 7,
        E_Shop_ExchangePoker_Req = 9,
        E_Daily_Sign_Info_Req = 19,
        E_SignIn_Receive_DailySign_Award_Res = 20,
        E_Shop_BuyOxygen_Res = 25,
        E_Collect_Op_Get_Munition_Res = 26,
        E_Collect_Op_Req = 27,
        E_SignIn_Receive_Exchange_Award_Res = 30,
        E_Shop_Get_Goods_Res = 31,
        E_Shop_Buy_Goods_Res = 32,
        E_Mail_Get_Res = 35,
        E_GiftBag_Get_Info_Res = 36,
        E_Shop_Gift_Buy_Gift_Req = 37,
        E_Shop_Gift_Receive_Gift_Req = 38,
        E_Shop_Gun_Skin_Equip_Req = 39,
        E_Get_Room_List_Info_Res = 42,
        E_Activity_Share_Res = 47,
        E_Shop_GetNumeralCardInfo_Res = 48,
        E_Gun_Strengthen_Res = 49,
        E_Receive_Prop_Award_Res = 50,
        E_Activity_Rank_Res = 51,
        E_LevelGift_Get_Info_Res = 52,
        E_LevelGift_Receive_Gift_Res = 53,
        E_Collect_Op_Open_Box_Res = 54,
        E_Receive_PurpleStarMedal_Award_Res = 57,
        E_Receive_CommentAward_Res = 64,
    }
}
