// Part of the stand-in for the game's servers (not a rebuild): the state they share, seeded from Data/seed.txt.
namespace Server
{
    /// <summary>
    /// A shop line: goods the shop sells (ShopGoodsInfo) or buys back from players.
    /// m_iGoodsType 1 prop, 2 equipment; m_iPriceType 0 points, 1 poker money.
    /// </summary>
    public class ServerGoods
    {
        public int m_iGoodsID;
        public int m_iGoodsType;
        public int m_iPropID;
        public int m_iSellNum;
        public int m_iPriceType;
        public int m_iSellPrice;
        public int m_iSalePrice;
        public int m_iSaleEndTime;
    }
}
