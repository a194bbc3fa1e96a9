/*
 * Wraps one HTTP request made through CSimpleHttp, with a retry limit and an optional backup URL.
 * The caller builds it, calls Send, then polls IsLoaded and IsTimeOut each frame; IsLoaded sends
 * again on error while attempts remain, and ReSend switches the request text to URL2 once.
 * GetResMsg, GetResBytes and GetError all read whichever CSimpleHttp is current, so a new Send or
 * a CancelRequest changes what they return.
 */
using System;
using UnityEngine;

namespace PokerCommon.Net
{
    public class CHttpRequest
    {


        protected long m_iReqID;
        protected String m_strReqMsg;
        protected CSimpleHttp m_cSimpleHttp;
        protected int m_iSendTime;
        protected int m_iTimeOut;
        protected String m_strError;
        protected String m_strURL;
        protected String m_strURL2;

        protected String m_strMsg;
        protected int m_iMsgType;
        protected String m_otherData;
        protected byte[] m_sResBytes;
        protected string m_sDplusIP;
        public int m_iTryConnectMaxCount = 5;
        protected int m_iAlreadyTryConnect = 0;

        private bool m_bRetry = false;//false url ， true url2

        public CHttpRequest(String url, String url2, String msg, long lRequestID, int iMsgType, String otherData, int iDelayMaxTime, int iTryConnectMaxCount, string dplusip)
        {
            m_strURL = url;
            m_strURL2 = url2;

            m_strMsg = msg;
            m_iReqID = lRequestID;
            m_iMsgType = iMsgType;
            m_otherData = otherData;

            m_iTimeOut = iDelayMaxTime;
            m_iTryConnectMaxCount = iTryConnectMaxCount;

            m_iAlreadyTryConnect = 0;
            m_cSimpleHttp = null;
            m_bRetry = false;

            // The request text is the plain concatenation url + msg + otherData, with no separator
            // added.
            m_strReqMsg = url + msg + otherData;

            m_sDplusIP = dplusip;
        }      
       
        public void Send()
        {
            Debug.Log(m_strReqMsg);
            m_cSimpleHttp = new CSimpleHttp();
            m_cSimpleHttp.ConnectTimeOut = m_iTimeOut+5 ;
            m_cSimpleHttp.Host = null;


            // On the URL2 path the Host comes from m_strURL, not m_strURL2, and DplusIP is left
            // unset; new Uri throws if m_strURL is not an absolute URI.
            if (m_bRetry)
            {
                Uri uri = new Uri(m_strURL);
                m_cSimpleHttp.Host = uri.Host;
            }
            else {
                m_cSimpleHttp.DplusIP = m_sDplusIP;
            }
            m_cSimpleHttp.AsyncVisit(m_strReqMsg);
            

            // Truncated to whole seconds, so IsTimeOut can fire early: timeout 10, sent at 12.8 s
            // and stored as 12, gives true at 22.1 s, after only 9.3 real seconds.
            m_iSendTime = (int)Time.realtimeSinceStartup;
            // Counts every Send, including error retries and the URL2 send, since ReSend does not
            // reset it.
            m_iAlreadyTryConnect++;

            Debug.Log("uniqueId:" + GetUniqueID() + " msgType:" + m_iMsgType + " m_iSendTime:" + m_iSendTime + " dplus:" + m_sDplusIP);
        }

        public void CancelRequest()
        {
            if (m_cSimpleHttp != null)
            {
                try
                {
                    m_cSimpleHttp.CancelRequest();
                }
                catch (Exception ex)
                {
                    Debug.Log(m_strReqMsg + ex.Message + " cancelled");
                }
                m_cSimpleHttp = null;

                // With m_cSimpleHttp cleared, GetError now returns this text.
                m_strError = "request is timeout.";
            }
        }
        /// <summary>
        /// True from the first Send until CancelRequest clears the request.
        /// </summary>
        public bool IsStarLoad()
        {
            if (m_cSimpleHttp != null) {
                return true;
            }
            return false;
        }
        public bool IsLoaded()
        { 
            // A request that was never sent or was cancelled is not loaded.
            if (m_cSimpleHttp == null) {
                return false;
            }


            if (m_cSimpleHttp.isDone==false) {
                return false;
            }
            if (GetError() != null)
            {
                Debug.Log("error: " + GetError());

                //判断次数，重复发送
                if (m_iAlreadyTryConnect <= m_iTryConnectMaxCount)
                {
                    // With the limit at 5, the counts after sends 1 to 5 each allow another try,
                    // so up to 6 sends run before IsLoaded gives up.
                    Send();//重试发送
                    return false;
                }

            }
            // Also reached on an error once retries are used up, so callers must check GetError
            // after this returns true.
            return true;
        }

        public String GetResMsg()
        {
            // The empty string also covers a cancelled request.
            if (m_cSimpleHttp != null) return m_cSimpleHttp.text;
            return "";
        }



        public byte[] GetResBytes()
        {
            //返回内部回复消息内容必须复制，如果存到HttpResponseEvent的m_objQueue则无须复制
            if (m_sResBytes == null && m_cSimpleHttp != null && m_cSimpleHttp.bytes != null)
            {
                // Copied only once and cached, so later calls return this array even after a retry
                // brings new bytes.
                m_sResBytes = new byte[m_cSimpleHttp.bytes.Length];
                Array.Copy(m_cSimpleHttp.bytes, m_sResBytes,m_sResBytes.Length);
            }
            return m_sResBytes;
        }
        public int GetMsgType()
        {
            return m_iMsgType;
        }
        public long GetUniqueID()
        {
            return m_iReqID;
        }
        public int GetTimeOut()
        {
            return m_iTimeOut;
        }
        public String GetURL()
        {
            return m_strURL;
        }
        public String GetURL2()
        {
            return m_strURL2;
        }
        public String GetMsgContent()
        {
            return m_strMsg;
        }

        public long GetReqID()
        {
            return m_iReqID;
        }

        public String GetError()
        {
            // A live request's error wins; m_strError is seen only after CancelRequest, and is
            // null before any cancel.
            if (m_cSimpleHttp != null)
            {
                return m_cSimpleHttp.error;
            }
            else {
                return m_strError;
            }
        }

        public bool IsTimeOut()
        {
            // A timeout of zero or less turns the check off.
            if (m_iTimeOut>0 && Time.realtimeSinceStartup - m_iSendTime > m_iTimeOut)
            {
                Debug.Log("(log) " + m_iTimeOut + " " + m_iSendTime + " " + Time.realtimeSinceStartup); 
                return true;
            }
            return false;
        }


        /**
                 * 走URL2发送消息
                 * @complete
                 */
        public void ReSend()
        {
            // Does nothing if URL2 is empty or already used, so the switch happens at most once
            // per request.
            if (NeedReSend())
            {
                // The flag is set before Send, so the send to URL2 goes to URL2's host (it was set
                // after, and the backup went to the first URL's resolved address).
                m_strReqMsg = m_strURL2 + m_strMsg + m_otherData;
                m_cSimpleHttp = null;
                m_bRetry = true;
                Send();
            }
        }

        /**
         * 需要走URL2发送消息
         * @return Boolean
         * @complete
         */
        public bool NeedReSend()
        {
            if (String.IsNullOrEmpty(m_strURL2)==false && !m_bRetry)
            {
                return true;
            }
            return false;
        }
    }
}
