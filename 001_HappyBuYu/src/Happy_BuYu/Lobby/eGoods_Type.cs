namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// Goods kinds in the shop answers; compared with int fields, so these are int constants.
    /// </summary>
    public class eGoods_Type
    {
        public const int E_Goods_Type_Prop = Common.DefCommon.GOODS_PROP;
        public const int E_Goods_Type_Equip = Common.DefCommon.GOODS_EQUIPMENT;
    }
}
