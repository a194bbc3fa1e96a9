// Stand-in for the sign-in service (not a rebuild): user-name login (40965), fast registration
// (26) and the phone logs (40966, 40967), for BY_JalberoLobbyCmd and for FastLogin /
// JalberoSimpleLogin's CHttpClient alike.
using System;
using System.Security.Cryptography;
using System.Text;
using PokerUtil;
using Happy_BuYu.Common;

namespace Server.Web
{
    public static class SignInHandler
    {
        public const int MSG_RAND_REG = 26;
        public const int MSG_USER_LOGIN = 40965;
        public const int MSG_LOGIN_LOG = 40966;
        public const int MSG_OPEN_APP_LOG = 40967;

        // UserLoginResDef.iLoginResult: 1 no such user, 2 wrong password (as the client reads it)
        private const uint LOGIN_NO_USER = 1;
        private const uint LOGIN_BAD_PASSWORD = 2;

        public static void Register(WebRouter pRouter)
        {
            pRouter.AddJalbero(MSG_RAND_REG, RandReg);
            pRouter.AddJalbero(MSG_USER_LOGIN, Login);
            pRouter.AddJalbero(MSG_LOGIN_LOG, PhoneLog);
            pRouter.AddJalbero(MSG_OPEN_APP_LOG, PhoneLog);
        }

        /// <summary>
        /// The client sends the lower-case hex MD5 of the password (StringUtils.StrToMD5).
        /// </summary>
        private static byte[] Login(ServerState pState, byte[] arrMsg)
        {
            UserLoginMsgDef req = XConvert.ToObject<UserLoginMsgDef>(arrMsg);
            string strName = WebUtil.Text(req.szUserName);
            string strPasswdMd5 = WebUtil.Text(req.szPasswd);
            UserLoginResDef res = new UserLoginResDef();
            ServerUser pUser = pState.FindUserByName(strName);
            if (pUser == null)
            {
                res.iLoginResult = LOGIN_NO_USER;
            }
            else if (!string.Equals(Md5(pUser.m_strPassword), strPasswdMd5, StringComparison.OrdinalIgnoreCase))
            {
                res.iLoginResult = LOGIN_BAD_PASSWORD;
            }
            else
            {
                if (pUser.m_strToken.Length == 0)
                {
                    pUser.m_strToken = NewSecret(24);
                }
                res.iLoginResult = 0;
                res.iUserID = (uint)pUser.m_iUserID;
                res.szUserToken = pUser.m_strToken;
            }
            Console.WriteLine("web login " + strName + " -> " + res.iLoginResult);
            return XConvert.ToByte(res);
        }

        /// <summary>
        /// Makes a new account "guest<id>" with a random password and the new-user money of the
        /// settings; the client then logs in with it.
        /// </summary>
        private static byte[] RandReg(ServerState pState, byte[] arrMsg)
        {
            RandRegMsgDef req = XConvert.ToObject<RandRegMsgDef>(arrMsg);
            RandRegResDef res = new RandRegResDef();
            int iLimit = pState.GetSetting("max_users", 1000);
            if (pState.m_lisUsers.Count >= iLimit)
            {
                res.iResult = 1;
                res.szMsgText = "注册人数已满";
                return XConvert.ToByte(res);
            }
            ServerUser pUser = new ServerUser();
            pState.AddUser(pUser);
            pUser.m_strName = "guest" + pUser.m_iUserID;
            pUser.m_strNickName = pUser.m_strName;
            pUser.m_strPassword = NewSecret(8);
            pUser.m_strToken = NewSecret(24);
            pUser.m_iMoney = pState.GetSetting("new_user_money", 10000);
            pUser.m_iPokerMoney = pState.GetSetting("new_user_poker_money", 0);
            pUser.m_iNewPlayer = 1;
            Console.WriteLine("web registered " + pUser.m_strName + " id " + pUser.m_iUserID + " mac " + WebUtil.Text(req.szMac)
                + " agent " + req.iAgentId);

            res.iResult = 0;
            res.szUserName = pUser.m_strName;
            res.szPasswd = pUser.m_strPassword;
            res.szMsgText = string.Empty;
            return XConvert.ToByte(res);
        }

        private static byte[] PhoneLog(ServerState pState, byte[] arrMsg)
        {
            CellPhoneLogMsgDef req = XConvert.ToObject<CellPhoneLogMsgDef>(arrMsg);
            JalberoCommonResDef res = new JalberoCommonResDef();
            ServerUser pUser = pState.FindUserById(req.iUserID);
            if (req.iMsgType == MSG_LOGIN_LOG && pUser != null)
            {
                pUser.m_iLoginLogCount++;
            }
            res.iResult = (req.iMsgType == MSG_LOGIN_LOG && pUser == null) ? 1 : 0;
            return XConvert.ToByte(res);
        }

        public static string Md5(string strText)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] arrHash = md5.ComputeHash(Encoding.UTF8.GetBytes(strText));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in arrHash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        private static string NewSecret(int iLength)
        {
            const string CHARS = "abcdefghijkmnpqrstuvwxyz23456789";
            byte[] arrRandom = RandomNumberGenerator.GetBytes(iLength);
            StringBuilder sb = new StringBuilder();
            foreach (byte b in arrRandom)
            {
                sb.Append(CHARS[b % CHARS.Length]);
            }
            return sb.ToString();
        }
    }
}
