// Stand-in for the lobby web server (not a rebuild): presents between users — the friend list
// (33), giving props to another user (34) and fetching the mail that brings them (35).
using System.Collections.Generic;
using PokerUtil;
using Happy_BuYu.Lobby;

namespace Server.Web
{
    public static class MailHandler
    {
        public const int MSG_FRIEND_LIST = 33;
        public const int MSG_PRESENT_GIFT = 34;
        public const int MSG_GET_MAIL = 35;

        // PresentGiftResDef.iResult: 1 no such user, 2 props missing or a bad count, 3 to oneself
        private const int PRESENT_NO_USER = 1;
        private const int PRESENT_NO_PROP = 2;
        private const int PRESENT_SELF = 3;

        public static void Register(WebRouter pRouter)
        {
            pRouter.AddLobby(MSG_FRIEND_LIST, GetFriendList);
            pRouter.AddLobby(MSG_PRESENT_GIFT, PresentGift);
            pRouter.AddLobby(MSG_GET_MAIL, GetMail);
        }

        /// <summary>
        /// Answer: int result, int count, then a FriendInfoDetail for every other user.
        /// </summary>
        private static byte[] GetFriendList(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<GetFriendListReqDef>(arrMsg);
            List<FriendInfoDetail> lisFriends = new List<FriendInfoDetail>();
            foreach (ServerUser pOther in pState.m_lisUsers)
            {
                if (pOther != pUser)
                {
                    FriendInfoDetail friend = new FriendInfoDetail();
                    friend.iFriendID = pOther.m_iUserID;
                    friend.szUserName = pOther.m_strName;
                    friend.szNickName = pOther.m_strNickName;
                    lisFriends.Add(friend);
                }
            }
            return WebUtil.Pack(0, lisFriends.Count, lisFriends);
        }

        /// <summary>
        /// Takes the props from the giver and mails them to the user named by id, user name or
        /// nickname.
        /// </summary>
        private static byte[] PresentGift(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            PresentGiftReqDef req = XConvert.ToObject<PresentGiftReqDef>(arrMsg);
            PresentGiftResDef res = new PresentGiftResDef();
            ServerUser pTo = req.iFriendID > 0 ? pState.FindUserById(req.iFriendID) : null;
            string strName = WebUtil.Text(req.szUserName).Trim();
            string strNick = WebUtil.Text(req.szNickName).Trim();
            if (pTo == null && strName.Length > 0)
            {
                pTo = pState.FindUserByName(strName) ?? pState.FindUserByNickName(strName);
            }
            if (pTo == null && strNick.Length > 0)
            {
                pTo = pState.FindUserByNickName(strNick);
            }
            if (pTo == null)
            {
                res.iResult = PRESENT_NO_USER;
            }
            else if (pTo == pUser)
            {
                res.iResult = PRESENT_SELF;
            }
            else if (req.iPropId <= 0 || req.iPropNum <= 0 || !pUser.UseProp(req.iPropId, req.iPropNum))
            {
                res.iResult = PRESENT_NO_PROP;
            }
            else
            {
                ServerMail pMail = new ServerMail();
                pMail.m_iToUserID = pTo.m_iUserID;
                pMail.m_iFromUserID = pUser.m_iUserID;
                pMail.m_iPropID = req.iPropId;
                pMail.m_iPropNum = req.iPropNum;
                pMail.m_strMessage = WebUtil.Text(req.szMessage);
                pState.m_lisMails.Add(pMail);
                res.iResult = 0;
            }
            return XConvert.ToByte(res);
        }

        /// <summary>
        /// Delivers the user's mail: its props go to the user and the mail is gone.
        /// </summary>
        private static byte[] GetMail(ServerState pState, ServerUser pUser, byte[] arrMsg)
        {
            XConvert.ToObject<GetMailReqDef>(arrMsg);
            List<MailInfo> lisMails = new List<MailInfo>();
            foreach (ServerMail pMail in pState.m_lisMails.FindAll(m => m.m_iToUserID == pUser.m_iUserID))
            {
                ServerUser pFrom = pState.FindUserById(pMail.m_iFromUserID);
                MailInfo mail = new MailInfo();
                mail.iSenderUserID = pMail.m_iFromUserID;
                mail.szUserName = pFrom != null ? pFrom.m_strName : string.Empty;
                mail.szNickName = pFrom != null ? pFrom.m_strNickName : "系统";
                mail.iPropID = pMail.m_iPropID;
                mail.iPropNum = pMail.m_iPropNum;
                mail.szPropName = pState.GetPropName(pMail.m_iPropID);
                lisMails.Add(mail);
                pUser.AddProp(pMail.m_iPropID, pMail.m_iPropNum);
                pState.m_lisMails.Remove(pMail);
            }
            GetMailResDef res = new GetMailResDef();
            res.iResult = 0;
            res.iMailNum = lisMails.Count;
            return WebUtil.Pack(res, lisMails);
        }
    }
}
