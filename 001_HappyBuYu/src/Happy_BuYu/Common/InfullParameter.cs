/*
 * Plain data holder for amounts, identifiers and a place; both strings start empty rather than
 * null.
 */
namespace Happy_BuYu.Common
{
    public class InfullParameter
    {
        public int iRMB;
        public int iHappyPoint;
        public string strIosBill = string.Empty;							//IOS游戏地址
        public int iGoodID;
        public string strGoodName = string.Empty;							//真实商品名字，不是道具名字
        public int iInfullID;
        public int iPlace;
    }
}
