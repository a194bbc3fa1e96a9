using System.Collections.Generic;
using PokerCommon.Net;
using PokerUtil;

namespace NetComm
{
    /// <summary>
    /// HTTP message client of the sign-in screens: Send packs a message struct, signs (and, when
    /// enabled, encrypts) it with its CHttpDefCryptor and sends it as a GET to the main host;
    /// PumpMsg, called from the owner's update, hands each finished or timed-out request to the
    /// listener.
    /// </summary>
    public class CHttpClient
    {
        private const int TIME_OUT = 10;
        private const int TRY_CONNECT_MAX = 3;

        private static int s_iClientCount = 0;

        private int m_iClientID;
        private IMsgListener m_pListener = null;
        private string m_strMainHost = string.Empty;
        private CHttpDefCryptor m_pCryptor = new CHttpDefCryptor();
        private List<CHttpRequest> m_lisRequest = new List<CHttpRequest>();
        private long m_lRequestID = 0;

        public CHttpClient()
        {
            m_iClientID = ++s_iClientCount;
        }

        public void SetListener(IMsgListener pListener)
        {
            m_pListener = pListener;
        }

        public void SetMainHost(string strUrl)
        {
            m_strMainHost = strUrl;
        }

        public CHttpDefCryptor GetCryptor()
        {
            return m_pCryptor;
        }

        public void Send(int iMsgType, object msg)
        {
            byte[] arrData = XConvert.ToByte(msg);
            string strSeparator = m_strMainHost.Contains("?") ? "&" : "?";
            CHttpRequest pRequest = new CHttpRequest(m_strMainHost, string.Empty, strSeparator + m_pCryptor.Pack(iMsgType, arrData),
                ++m_lRequestID, iMsgType, string.Empty, TIME_OUT, TRY_CONNECT_MAX, null);
            pRequest.Send();
            m_lisRequest.Add(pRequest);
        }

        /// <summary>
        /// A request that errs is retried by CHttpRequest itself; one that outlives its timeout is
        /// cancelled and delivered with its timeout error.
        /// </summary>
        public void PumpMsg()
        {
            int i = 0;
            while (i < m_lisRequest.Count)
            {
                CHttpRequest pRequest = m_lisRequest[i];
                if (!pRequest.IsLoaded())
                {
                    if (!pRequest.IsTimeOut())
                    {
                        i++;
                        continue;
                    }
                    pRequest.CancelRequest();
                }
                m_lisRequest.RemoveAt(i);

                byte[] arrRes = pRequest.GetResBytes();
                if (m_pListener != null)
                {
                    m_pListener.HandleMsg(m_iClientID, pRequest.GetMsgType(), pRequest, arrRes == null ? 0 : arrRes.Length);
                }
            }
        }
    }
}
