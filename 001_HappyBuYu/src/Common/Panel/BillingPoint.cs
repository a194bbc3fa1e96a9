using UnityEngine;
using Happy_BuYu.GlobalVO;

namespace Common.Panel
{
    /// <summary>
    /// 计费点
    /// </summary>
    public class BillingPoint
    {
        /// <summary>
        /// One priced top-up tier: points, RMB amount, top-up id, goods id and bill id.
        /// </summary>
        public int iHappyPoint;//波克点数
        public int iRMB;//人民币数
        public int iInfullID;//充值ID
        public int iGoodID;//商品ID
        public string strBill;//账单ID
    }
}
