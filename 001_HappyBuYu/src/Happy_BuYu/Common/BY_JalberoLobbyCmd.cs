/*
 * Signs a user in over the lobby web dispatcher, registers random accounts and sends phone logs,
 * tracking each sign-in or registration request in a static table keyed by message type, holding
 * the Time.time it was sent. SendWaitMsg refuses a second request of a type that is still waiting.
 * An entry is cleared by its answer, by a socket or base error carrying its type, or by a
 * 20-second timeout pruned in UpdateFiftyMs and WaittingForResponses. A successful registration
 * answer feeds straight into Login, and a successful sign-in stores the user id, token, name and
 * password before raising "LoginSuccess"; failures go through LoginFailed.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using PokerCommon.Net.Interface;
using PokerCommon.Util;
using PokerUtil;
using Utilities;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Common
{
    /// <summary>
    /// Command of the lobby web dispatcher (key BY_GlobalData.g_strJalberoLobbyKey): sign-in by user
    /// name, fast registration and the phone logs. A signed-in user is announced to the lobby with
    /// the inside message "LoginSuccess", a failure with "LoginFailed" and its text.
    /// </summary>
    public class BY_JalberoLobbyCmd : BY_JalberoCmd
    {
        /// <summary>
        /// Only 26 and 40965 are sent through SendWaitMsg and have answer handlers; the two log
        /// types go out through SendLog without any waiting entry.
        /// </summary>
        public const int CMD_RAND_REG = 26;
        public const int CMD_USER_LOGIN = 40965;
        public const int CMD_CELLPHONE_LOGIN_LOG = 40966;
        public const int CMD_CELLPHONE_OPEN_APP_LOG = 40967;

        /// <summary>
        /// PlayerPrefs keys under which a successful sign-in keeps the user name and the password
        /// as it was passed to Login.
        /// </summary>
        private const string USER_NAME_KEY = "userNameKey";
        private const string USER_PASSED_KEY = "userPassedKey";

        // Sign-in requests still waiting for their answer, with the Time.time they were sent.
        private static Dictionary<int, float> m_dicWaitRes = new Dictionary<int, float>();

        public BY_JalberoLobbyCmd()
        {
            // Both socket inside messages share one handler, which only reacts when the failed
            // request is one still waiting.
            m_dicInsideMsgFunction.Add("socketNotLink", HandleInSocketError);
            m_dicInsideMsgFunction.Add("socketError", HandleInSocketError);
            m_dicInsideMsgFunction.Add("baseErrorInfo", HandleInCommonError);
            m_dicNetMsgFunction.Add(CMD_RAND_REG, HandleRandRegRes);
            m_dicNetMsgFunction.Add(CMD_USER_LOGIN, HandleUserLoginRes);
        }

        /// <summary>
        /// Signs in by user name.
        /// </summary>
        public static void Login(string szUserName, string szPasswd)
        {
            szUserName = StringUtils.EraseZeroTail(szUserName);
            szPasswd = StringUtils.EraseZeroTail(szPasswd);

            UserLoginMsgDef msg = new UserLoginMsgDef();
            msg.iMsgType = CMD_USER_LOGIN;
            // Sizes match the MyAttribute lengths of UserLoginMsgDef; CopyText keeps the first 16
            // bytes of a 20-byte UTF-8 name and leaves shorter text zero-padded.
            msg.szUserName = new byte[16];
            msg.szPasswd = new byte[36];
            msg.szMac = new byte[40];
            msg.szOsName = new byte[12];
            CopyText(Encoding.UTF8.GetBytes(szUserName), msg.szUserName);
            // The field carries the MD5 text of the password, not the password itself.
            CopyText(Encoding.UTF8.GetBytes(StringUtils.StrToMD5(szPasswd)), msg.szPasswd);
            CopyText(Encoding.ASCII.GetBytes(PlatformAPI.GetMacAddress()), msg.szMac);
            CopyText(Encoding.UTF8.GetBytes(PlatformAPI.GetOsName()), msg.szOsName);

            // Kept here so HandleUserLoginRes can save them on success; they stay set if the
            // sign-in fails or is dropped as a duplicate.
            BY_GlobalData.g_szUserName = szUserName;
            BY_GlobalData.g_szPassword = szPasswd;
            SendWaitMsg(CMD_USER_LOGIN, msg);
        }

        /// <summary>
        /// Fast registration: the server makes a new account, which then signs in.
        /// </summary>
        public static void RandReq()
        {
            RandRegMsgDef msg = new RandRegMsgDef();
            msg.iMsgType = CMD_RAND_REG;
            msg.szMac = new byte[40];
            CopyText(Encoding.ASCII.GetBytes(PlatformAPI.GetMacAddress()), msg.szMac);
            msg.szUdid = new byte[36];
            // Only the MAC and agent id carry data; the other arrays stay all zeros and the flag
            // is 0.
            msg.iAgentId = BY_CenterServerManage.m_iAgentID;
            msg.cSpreadName = new byte[16];
            msg.iRegFlag = 0;
            msg.szChannelUser = new byte[36];
            SendWaitMsg(CMD_RAND_REG, msg);
        }

        public static void SendCellPhoneLoginLog()
        {
            SendLog(CMD_CELLPHONE_LOGIN_LOG);
        }

        public static void SendCellPhoneOpenAppLog()
        {
            SendLog(CMD_CELLPHONE_OPEN_APP_LOG);
        }

        /// <summary>
        /// True while a sign-in or registration has been sent and neither answered nor older than
        /// 20 seconds.
        /// </summary>
        public static bool WaittingForResponses()
        {
            // Pruning first means a request unanswered for more than 20 seconds no longer counts
            // as waiting.
            RemoveTimeOut();
            return m_dicWaitRes.Count > 0;
        }

        private static void SendLog(int iMsgType)
        {
            CellPhoneLogMsgDef msg = new CellPhoneLogMsgDef();
            msg.iMsgType = iMsgType;
            msg.iUserID = BY_GlobalData.g_iUserID;
            msg.iGameID = BY_CenterServerManage.m_iGameID;
            msg.iAgentID = BY_CenterServerManage.m_iAgentID;
            msg.iPlatform = BY_CenterServerManage.m_iLoginType;
            msg.szMac = PlatformAPI.GetMacAddress();
            msg.szVersion = BY_CenterServerManage.GetMainVersion();
            DispatcherUtil.SendMsg(iMsgType, msg, BY_GlobalData.g_strJalberoLobbyKey);
        }

        private static void SendWaitMsg(int iMsgType, object msg)
        {
            // One pending request per type: a duplicate is logged and dropped, not queued.
            if (m_dicWaitRes.ContainsKey(iMsgType))
            {
                Debug.LogError("JalberoLobby 上一个请求没有回应 iMsgType = " + iMsgType);
                return;
            }
            DispatcherUtil.SendMsg(iMsgType, msg, BY_GlobalData.g_strJalberoLobbyKey);
            m_dicWaitRes[iMsgType] = Time.time;
        }

        private static void CopyText(byte[] arrSrc, byte[] arrDst)
        {
            // Copies only the shorter length, so an empty source copies nothing and an overlong
            // one is cut.
            System.Array.Copy(arrSrc, arrDst, Mathf.Min(arrSrc.Length, arrDst.Length));
        }

        private static void RemoveTimeOut()
        {
            // Keys are gathered first because removing from a Dictionary while enumerating it
            // throws.
            List<int> lisTimeOut = new List<int>();
            foreach (KeyValuePair<int, float> pair in m_dicWaitRes)
            {
                // A request sent at Time.time 5.0 is removed once Time.time passes 25.0.
                if (Time.time > pair.Value + 20.0f)
                {
                    lisTimeOut.Add(pair.Key);
                }
            }
            for (int i = 0; i < lisTimeOut.Count; i++)
            {
                m_dicWaitRes.Remove(lisTimeOut[i]);
            }
        }

        public override void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            // Every answer clears its waiting entry before dispatch, even a type with no
            // registered handler.
            m_dicWaitRes.Remove(iMsgType);
            base.HandleNetMsg(iMsgType, pMsg, iLen, strSocketDispatcherKey);
        }

        public override void UpdateFiftyMs()
        {
            RemoveTimeOut();
        }

        private void HandleInSocketError(object msgContent)
        {
            SocketDetailInfo pInfo = msgContent as SocketDetailInfo;
            // Remove returns true only when this request type was waiting, so errors of other
            // requests raise no failure.
            if (pInfo != null && m_dicWaitRes.Remove(pInfo.reqType))
            {
                LoginFailed("连接服务器失败，请检查网络连接");
            }
        }

        private void HandleInCommonError(object msgContent)
        {
            BaseErrorInfo pInfo = msgContent as BaseErrorInfo;
            if (pInfo != null && m_dicWaitRes.Remove(pInfo.reqType))
            {
                // The error's data is read as a lobby CommonRes, whose text becomes the failure
                // reason.
                Happy_BuYu.Lobby.CommonRes msg = XConvert.ToObject<Happy_BuYu.Lobby.CommonRes>(pInfo.data);
                LoginFailed(StringUtils.EraseZeroTail(msg.szMsgText));
            }
        }

        private void HandleUserLoginRes(byte[] pMsg, int iLen, string strKey)
        {
            UserLoginResDef msg = XConvert.ToObject<UserLoginResDef>(pMsg);
            Debug.Log("JalberoLobby iLoginResult:" + msg.iLoginResult);
            // 2 means a wrong password, any other nonzero value a general sign-in error; only 0
            // falls through to success.
            if (msg.iLoginResult == 2u)
            {
                LoginFailed("密码错误");
                return;
            }
            else if (msg.iLoginResult > 0u)
            {
                LoginFailed("登陆错误");
                return;
            }

            BY_GlobalData.g_iUserID = (int)msg.iUserID;
            BY_GlobalData.g_szUserToken = StringUtils.EraseZeroTail(msg.szUserToken);
            // Saves the values Login stored, which after fast registration are the generated
            // account's.
            PlayerPrefs.SetString(USER_NAME_KEY, BY_GlobalData.g_szUserName);
            PlayerPrefs.SetString(USER_PASSED_KEY, BY_GlobalData.g_szPassword);
            PlayerPrefs.Save();
            InsideMsgUtil.SendInsideMsg("LoginSuccess", null);
        }

        private void HandleRandRegRes(byte[] pMsg, int iLen, string strKey)
        {
            RandRegResDef msg = XConvert.ToObject<RandRegResDef>(pMsg);
            if (msg.iResult != 0)
            {
                LoginFailed(StringUtils.EraseZeroTail(msg.szMsgText));
                return;
            }
            // The 26 entry is already removed by HandleNetMsg, so Login can start a new 40965
            // wait.
            Login(StringUtils.EraseZeroTail(msg.szUserName), StringUtils.EraseZeroTail(msg.szPasswd));
        }

        private void LoginFailed(string strReason)
        {
            // The reason is both logged and sent as the content of "LoginFailed".
            Debug.LogError("JalberoLobby login failed:" + strReason);
            InsideMsgUtil.SendInsideMsg("LoginFailed", strReason);
        }
    }
}
