namespace Common.Panel
{
    /// <summary>
    /// 调用平台充值接口的结果
    /// </summary>
    public class LobbyComVacRt
    {
        #region 充值后需要的成员
        /// <summary>
        /// Not cleared by ResetVacRt, so these balance fields keep their values from one purchase
        /// to the next.
        /// </summary>
        public int iNowMoney;
        /// <summary>
        /// 当前PK币数量
        /// </summary>
        public int iNowPKMoney;//充值后的波克币数
        /// <summary>
        /// 当前鱼宝数量
        /// </summary>
        public int iNowYBNum;//充值后的鱼宝数
        /// <summary>
        /// 当前银行鱼宝
        /// </summary>
        public int iNowBankYBNum;//充值后的银行存款
        /// <summary>
        /// 消息弹窗内的图片索引
        /// </summary>
        public int iNewImgIndex;
        #endregion

        #region 获取佣金编号相关
        /// <summary>
        /// 获取充值5位ID 返回值
        /// </summary>
        public int iGetOrderIDRt;
        /// <summary>
        /// 是否是第一次充值
        /// </summary>
        public int iFirstVac;//是否是第一次充值

        /// <summary>
        /// 充值人民币值
        /// </summary>
        public int iVacRmbValue;//充值人民币值
        /// <summary>
        /// 充值点数
        /// </summary>
        public int iVacDesValue;//充值 valvalor 点数
        /// <summary>
        /// 波克城堡订单编号
        /// </summary>
        public string sCenterOrderID;
        /// <summary>
        /// 平台订单编号
        /// </summary>
        public string sPlatfromOrderID;
        /// <summary>
        /// 充值SDK 返回值
        /// </summary>
        public int iSDKReturnCode;//充值SDK 返回值
        /// <summary>
        /// 充值通道(SDK充值方式)
        /// </summary>
        public int iChargeChannel;
        /// <summary>
        /// 充值SDK 返回值
        /// </summary>
        public string sVacRtInfo;
        /// <summary>
        /// 合作方标识
        /// </summary>
        public string sPartnerKey;
        /// <summary>
        /// 商品名称
        /// </summary>
        public string sProductName;
        /// <summary>
        /// 充值档位
        /// </summary>
        public int iInfullID;
        #endregion

        /// <summary>
        /// Runs ResetVacRt so every string field starts as string.Empty, not null.
        /// </summary>
        public LobbyComVacRt()
        {
            ResetVacRt();
        }
        /// <summary>
        /// Clears the order, channel and SDK fields before each new purchase; the iNow* balance
        /// fields are left as they are. Display calls this each time the panel opens, so
        /// sCenterOrderID and sPlatfromOrderID are empty until HandleRequestOrderRes fills them.
        /// </summary>
        public void ResetVacRt()
        {
            iFirstVac = 0;
            iVacRmbValue = 0;
            iVacDesValue = 0;
            iGetOrderIDRt = 0;
            iSDKReturnCode = 0;
            iNewImgIndex = 0;
            iChargeChannel = 0;
            iInfullID = 0;
            sCenterOrderID = string.Empty;
            sPlatfromOrderID = string.Empty;
            sVacRtInfo = string.Empty;
            sPartnerKey = string.Empty;
            sProductName = string.Empty;
        }
    }
}//namespace end
