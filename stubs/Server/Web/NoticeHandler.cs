// Stand-in for the lobby web server (not a rebuild): the lobby notice page that BY_LbNoicePanel
// downloads from <web main url>/notice/notice.html.
using System.Text;
using PokerCommon.Net.HttpImpl;
using PokerUtil;
using Happy_BuYu.Lobby;

namespace Server.Web
{
    public static class NoticeHandler
    {
        /// <summary>
        /// The latest notice as hex: NoticeInfo, NoticeContent, then the UTF-8 text. The panel
        /// reads the text one NoticeContent size further on than the record ends (it moves its
        /// position past the record twice), so the record is written twice. A text starting "0000"
        /// (iNoticeNum 0) means no notice.
        /// </summary>
        public static string Notice(ServerState pState)
        {
            if (pState.m_lisNotices.Count == 0)
            {
                return "0000";
            }
            ServerNotice pNotice = pState.m_lisNotices[pState.m_lisNotices.Count - 1];
            byte[] arrText = Encoding.UTF8.GetBytes(pNotice.m_strText);
            NoticeInfo info = new NoticeInfo();
            info.iNoticeNum = 1;
            NoticeContent content = new NoticeContent();
            content.szTitle = pNotice.m_strTitle;
            content.szContentDate = pNotice.m_strTime;
            content.iContentLen = arrText.Length;
            return new HttpDataPackDefault().Pack(WebUtil.Pack(info, content, content, arrText));
        }
    }
}
