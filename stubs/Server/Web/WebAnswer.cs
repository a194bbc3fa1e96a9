// Part of the stand-in for the lobby web server (not a rebuild).
using System.Text;

namespace Server.Web
{
    /// <summary>
    /// What the web stand-in sends back for one request.
    /// </summary>
    public class WebAnswer
    {
        public int m_iStatus = 200;
        public string m_strContentType = "text/plain; charset=utf-8";
        public byte[] m_arrBody = new byte[0];

        public static WebAnswer Text(string strText)
        {
            WebAnswer pAnswer = new WebAnswer();
            pAnswer.m_arrBody = Encoding.UTF8.GetBytes(strText);
            return pAnswer;
        }

        public static WebAnswer Html(string strHtml)
        {
            WebAnswer pAnswer = Text(strHtml);
            pAnswer.m_strContentType = "text/html; charset=utf-8";
            return pAnswer;
        }

        public static WebAnswer Binary(byte[] arrBody)
        {
            WebAnswer pAnswer = new WebAnswer();
            pAnswer.m_strContentType = "application/octet-stream";
            pAnswer.m_arrBody = arrBody;
            return pAnswer;
        }

        public static WebAnswer Fail(int iStatus, string strWhy)
        {
            WebAnswer pAnswer = Text(strWhy);
            pAnswer.m_iStatus = iStatus;
            return pAnswer;
        }
    }
}
