/*
 * Holds the items SocketDispatcher queues for GetSocketStatus. The string constants name the
 * status kinds. SocketDetailInfo carries error text, a request type and an HTTP status string.
 * BaseErrorInfo pairs raw data with a request type.
 */
using PokerCommon.Model.Msg;
using System;

namespace PokerCommon.Net.Interface
{
    public class SocketStatusInfo
    {
        public const string SOCKET_NOT_LINK = "socketNotLink";

        public const string SOCKET_LINK_SUCCESS = "socketLinkSuccess";

        public const string SOCKET_ERROR = "socketError";

        public const string SOCKET_PROXY = "socketProxy";

        public const string SOCKET_NORMAL = "socketNormal";

        public string m_strMsgType;

        /// <summary>
        /// SocketDispatcher puts a "host:port" style string here for the link-success, proxy and
        /// normal statuses, and a SocketDetailInfo for SOCKET_NOT_LINK.
        /// </summary>
        public Object m_content;

        public SocketStatusInfo(string strMsgType, Object content)
        {
            m_strMsgType = strMsgType;
            m_content = content;
        }
    }

    public class SocketDetailInfo
    {
        //socket 异常信息
        public string errorContent = "";

        public int reqType = 0;
        //http 异常状态码
        public string reqHttpStatus = "";

        public SocketDetailInfo(string content, int reqType, string reqHttpStatus)
        {
            errorContent = content;
            this.reqType = reqType;
            this.reqHttpStatus = reqHttpStatus;
        }

    }

    public class BaseErrorInfo
    {
        public const string BASE_ERROR_INFO = "baseErrorInfo";

        public byte[] data;

        public int reqType = 0;

        public BaseErrorInfo(byte[] data, int reqType)
        {
            this.data = data;
            this.reqType = reqType;
        }
    }
}
