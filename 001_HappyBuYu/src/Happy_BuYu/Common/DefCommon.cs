namespace Happy_BuYu.Common
{
    /// <summary>
    /// Constants of the lobby's web protocol and its goods. An HTTP answer comes back under the
    /// message type of its request, so each HTTP_ value is the type byte that BY_LbHttpMsgReq sends.
    /// </summary>
    public class DefCommon
    {
        // reqType of a SocketDetailInfo raised by the connection itself, not by a request
        public const int SOCKET = 0;

        public const int LOGIN_RESPONSE = 1;
        public const int HTTP_PROP_EQUIPMENT_INFO_RES = 3;
        public const int HTTP_SELL_GOODS_RES = 7;
        public const int HTTP_OPEN_PROP_RES = 8;
        public const int HTTP_EXCHANGE_HAPPY_POINT_RES = 9;
        public const int HTTP_GET_POKER_POINT_RES = 18;
        public const int HTTP_DAILY_SIGN_INFO_RES = 19;
        public const int HTTP_RECEIVE_DAILY_SIGN_AWARD_RES = 20;
        public const int HTTP_ADD_FULL_BLOOD_RES = 25;
        public const int HTTP_MUNITION_INFO_RES = 26;
        public const int HTTP_MUNITION_EXCHANGE_RES = 27;
        public const int HTTP_RECEIVE_GIFT_GOODS_RES = 30;
        public const int HTTP_SHOP_LIST_RES = 31;
        public const int HTTP_BUY_GOODS_RES = 32;
        public const int HTTP_PRESENT_GIFT_RES = 34;
        public const int HTTP_GET_MAIL_RES = 35;
        public const int HTTP_GIFT_BAG_BUY_RES = 36;
        public const int HTTP_BUY_GIFT_BAG_RES = 37;
        public const int HTTP_RECEIVE_GIFT_BAG_RES = 38;
        public const int HTTP_EQUIP_GUN_SKIN_RES = 39;
        public const int HTTP_GET_ROOM_LIST_INFO_RES = 42;
        public const int HTTP_ORDERS_QUERY_RES = 44;
        public const int HTTP_REQUEST_ORDERS = 45;
        public const int HTTP_IOS_SUBMIT_RECEIPT_RES = 46;
        public const int HTTP_ACTIVITY_SHARE_RES = 47;
        public const int HTTP_GET_SHARE_INFO_RES = 48;
        public const int HTTP_GUN_STRENGTHEN_RES = 49;
        public const int HTTP_GET_PROP_AWARD_RES = 50;
        public const int HTTP_ACTIVITY_RANK_RES = 51;
        public const int HTTP_LEVEL_GIFT_BAG_INFO_RES = 52;
        public const int HTTP_RECEIVE_LEVEL_GIFT_BAG_RES = 53;
        public const int HTTP_OPEN_INTEGRAL_BOX_RES = 54;
        public const int HTTP_GET_PROXY_INFO_RES = 56;
        public const int HTTP_RECEIVE_MR_AWARD_RES = 57;
        public const int HTTP_RECEIVE_COMMMENT_AWARD_RES = 64;

        // why the poker point query was sent (BY_LbPlayerNode.m_iInfullWay; 0 none)
        public const int INFULL_FIRST = 1;
        public const int INFULL_NORMAL = 2;
        public const int INFULL_AWARD = 3;

        // iGoodsType of the shop
        public const int GOODS_PROP = 1;
        public const int GOODS_EQUIPMENT = 2;

        // goods ids
        public const int GIFTBAG_MONTH_CARD = 24713;
        public const int GOODS_10_BUY_POINT = 24716;

        // iErrorType of a buy (0 success)
        public const int BUY_GOODS_ERROR_DISCOUNT_NOUP = 1;
        public const int BUY_GOODS_ERROR_DISCOUNT_NODOWN = 2;
        public const int BUY_GOODS_ERROR_NUM_ERROR = 3;
        public const int BUY_GOODS_ERROR_MONEY_NOT_ENOUGH = 4;
        public const int BUY_GOODS_ERROR_GOODS_NOT_FOUND = 5;

        // iErrorType of a sale (0 success)
        public const int SELL_GOODS_ERROR_GOODSNUM_ERROR = 1;
        public const int SELL_GOODS_ERROR_GOODSID_ERROR = 2;

        // iErrorType of opening a prop (0 success)
        public const int PROP_OPEN_ERROR_PROP_NUM_ERROR = 1;
        public const int PROP_OPEN_ERROR_PROP_NOT_FOUND = 2;

        // iRewardType of a munition exchange, as BY_LbMainNetCmd reads it
        public const int RESEARCH_AWARD_PROP = 1;
        public const int RESEARCH_AWARD_EQUIPMENT = 2;
        public const int RESEARCH_AWARD_BILL = 4;

        // prop ids
        public const int PROP_YUAN_BAO = 1;
        public const int PROP_MATCH_MONEY = 5;
        public const int PROP_SILVER_MONTH_CARD = 312;
        public const int PROP_GOLD_MONTH_CARD = 313;
        public const int PROP_GOLD_BOX = 600;
        public const int PROP_SKY_BOX = 602;
        public const int PROP_IP7_BOX = 604;
        public const int PROP_DIAMOND_BOX = 611;

        // equipment id of the noble gun
        public const int NOBEL_GUN = 1015;

        // iType of a gift bag item that is a plain prop (eGiftBag_Content_Type.E_Prop_Hotpowervalue_Lastedtime)
        public const int VALUE_TYPE_PROP = 2;

        // iDataSync of a charge answer whose balances are to be taken as they are
        public const int SYNCHRONIZE_TYPE = 1;

        // durations in seconds
        public const long ICON_VALID_TIME = 30 * 24 * 3600;
        public const long MONTHCARD_VALID_TIME = 29 * 24 * 3600;
    }
}
