using System;
using PokerCommon.Net.Interface;
using PokerUtil;
using PokerCommon.Model.Msg;

namespace PokerCommon.Net.HttpImpl
{
    /// <summary>
    /// HTTP 逻辑层头部信息扩展
    /// </summary>
    public class HttpLogicDataPackDefault : ILogicDataPack
	{
        private Int32 m_iUserID = 0;

        private String m_szUserToken = "";

        /// <summary>
        /// 初始化构造函数
        /// </summary>
        /// <param name="iUserID"></param>
        /// <param name="szUserToken"></param>
        public HttpLogicDataPackDefault(Int32 iUserID, String szUserToken) {
            m_iUserID = iUserID;
            m_szUserToken = szUserToken;
        }
        /// <summary>
        /// 组包
        /// </summary>
        /// <param name="pData"></param>
        public void Pack(byte[] pData, Int32 iMsgType)
		{
            //获取头
			LBMsgHeadDef info = XConvert.ToObject<LBMsgHeadDef>(pData);
            //处理类型 填充头数据
            info.iMsgType = iMsgType;
            info.iUserID = m_iUserID;
            info.szUserToken = m_szUserToken;
            byte[] pMsgHead = XConvert.ToByte(info);
            Array.Copy(pMsgHead, pData, pMsgHead.Length);
		}

        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="pData"></param>
        /// <returns></returns>
        public int UnPack(byte[] pData)
		{
            return 0;
		}
    }
}
