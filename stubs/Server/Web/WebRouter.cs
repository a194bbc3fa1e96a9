// Part of the stand-in for the lobby web server (not a rebuild).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using PokerCommon.Model.Msg;
using PokerCommon.Net.HttpImpl;
using PokerUtil;
using Happy_BuYu.Lobby;
using NetComm;

namespace Server.Web
{
    /// <summary>Answers one lobby web request of a signed-in user (LBMsgHeadDef checked) with the plain answer bytes.</summary>
    public delegate byte[] LobbyHandler(ServerState pState, ServerUser pUser, byte[] arrMsg);

    /// <summary>Answers one request of the Jalbero lobby/purchase web or of the sign-in client (no head; the message type is its first int).</summary>
    public delegate byte[] JalberoHandler(ServerState pState, byte[] arrMsg);

    /// <summary>
    /// Finds out which of the client's senders made a request and answers in its form:
    /// - CHttpClient (FastLogin, JalberoSimpleLogin): query gameid/type/crypt/data/sign, data AES
    ///   per CHttpDefCryptor; the answer is the plain message bytes.
    /// - HttpDispatcher: the request's hex (HttpDataPackDefault) is the first query value (or what
    ///   follows ".do" in the path), ciphered by HttpAesDecMd5 (lobby web, with LBMsgHeadDef) or by
    ///   HttpAesDecMd5JalberoLobby/JalberoWeb (same keys); the signature tells them apart. The answer
    ///   goes back through the same cipher and packer; it is routed by the request's type.
    /// - the lobby notice (GET /notice/notice.html) and the charge web page;
    /// - the address lookup (GET /d?dn=...).
    /// </summary>
    public class WebRouter
    {
        private ServerState m_pState;
        private Dictionary<int, LobbyHandler> m_dicLobby = new Dictionary<int, LobbyHandler>();
        private Dictionary<int, JalberoHandler> m_dicJalbero = new Dictionary<int, JalberoHandler>();
        private HttpDataPackDefault m_pHexPack = new HttpDataPackDefault();

        public WebRouter(ServerState pState)
        {
            m_pState = pState;
            AuthenHandler.Register(this);
            SignInHandler.Register(this);
            JalberoWebHandler.Register(this);
            PropHandler.Register(this);
            ShopHandler.Register(this);
            GiftBagHandler.Register(this);
            DailySignHandler.Register(this);
            LevelGiftHandler.Register(this);
            MunitionHandler.Register(this);
            MailHandler.Register(this);
            RoomHandler.Register(this);
            ActivityHandler.Register(this);
            ChargeHandler.Register(this);
        }

        public void AddLobby(int iMsgType, LobbyHandler pHandler)
        {
            m_dicLobby.Add(iMsgType, pHandler);
        }

        public void AddJalbero(int iMsgType, JalberoHandler pHandler)
        {
            m_dicJalbero.Add(iMsgType, pHandler);
        }

        public WebAnswer Route(string strMethod, string strTarget, byte[] arrBody)
        {
            string strPath = strTarget;
            string strQuery = string.Empty;
            int iQuestion = strTarget.IndexOf('?');
            if (iQuestion >= 0)
            {
                strPath = strTarget.Substring(0, iQuestion);
                strQuery = strTarget.Substring(iQuestion + 1);
            }
            if (strQuery.Length == 0 && arrBody.Length > 0)
            {
                // a POST carries the same text in its body
                strQuery = System.Text.Encoding.ASCII.GetString(arrBody);
            }

            if (strPath == "/d")
            {
                return WebAnswer.Text(DnsHandler.Lookup());
            }
            if (strPath.EndsWith("/notice/notice.html", StringComparison.OrdinalIgnoreCase))
            {
                lock (m_pState.m_objSync)
                {
                    return WebAnswer.Text(NoticeHandler.Notice(m_pState));
                }
            }
            if (strPath.EndsWith(".html", StringComparison.OrdinalIgnoreCase) || strPath.EndsWith(".htm", StringComparison.OrdinalIgnoreCase))
            {
                lock (m_pState.m_objSync)
                {
                    return WebAnswer.Html(ChargeHandler.ChargePage(m_pState, ParseQuery(strQuery)));
                }
            }

            Dictionary<string, string> dicQuery = ParseQuery(strQuery);
            if (dicQuery.ContainsKey("sign") && dicQuery.ContainsKey("type") && dicQuery.ContainsKey("data"))
            {
                return RouteHttpClient(dicQuery);
            }
            return RouteDispatcher(strPath, strQuery);
        }

        /// <summary>
        /// The sign-in screens' CHttpClient: checked signature, then the Jalbero handler of the type.
        /// </summary>
        private WebAnswer RouteHttpClient(Dictionary<string, string> dicQuery)
        {
            int iGameID, iType;
            if (!int.TryParse(dicQuery.GetValueOrDefault("gameid", ""), out iGameID) || !int.TryParse(dicQuery["type"], out iType))
            {
                return WebAnswer.Fail(400, "bad gameid or type");
            }
            string strData = dicQuery["data"];
            if (CHttpDefCryptor.Sign(iGameID, iType, strData) != dicQuery["sign"].ToLowerInvariant())
            {
                Log("client type " + iType + ": bad signature");
                return WebAnswer.Fail(403, "bad signature");
            }
            byte[] arrMsg = m_pHexPack.unPack(strData);
            if (dicQuery.GetValueOrDefault("crypt", "0") == "1")
            {
                arrMsg = CHttpDefCryptor.Decrypt(arrMsg);
            }
            byte[] arrAnswer = HandleJalbero(iType, arrMsg);
            if (arrAnswer == null)
            {
                return WebAnswer.Fail(404, "no such message type " + iType);
            }
            return WebAnswer.Binary(arrAnswer);
        }

        private WebAnswer RouteDispatcher(string strPath, string strQuery)
        {
            string strHex = FindHex(strPath, strQuery);
            if (strHex.Length < 2)
            {
                return WebAnswer.Fail(404, "no message");
            }
            byte[] arrCipher = m_pHexPack.unPack(strHex);

            HttpAesDecMd5 pLobbyCipher = new HttpAesDecMd5();
            byte[] arrPlain = TryDecrypt(pLobbyCipher, arrCipher);
            if (arrPlain != null)
            {
                return Seal(pLobbyCipher, HandleLobby(arrPlain));
            }
            HttpAesDecMd5 pJalberoCipher = new HttpAesDecMd5JalberoLobby();
            arrPlain = TryDecrypt(pJalberoCipher, arrCipher);
            if (arrPlain != null && arrPlain.Length >= 4)
            {
                int iType = BitConverter.ToInt32(arrPlain, 0);
                byte[] arrAnswer = HandleJalbero(iType, arrPlain);
                if (arrAnswer == null)
                {
                    return WebAnswer.Fail(404, "no such message type " + iType);
                }
                return Seal(pJalberoCipher, arrAnswer);
            }
            Log("a request neither cipher opens (" + arrCipher.Length + " bytes)");
            return WebAnswer.Fail(400, "bad message");
        }

        private byte[] HandleLobby(byte[] arrPlain)
        {
            int iHeadSize = XConvert.GetObjectSize<LBMsgHeadDef>();
            if (arrPlain.Length < iHeadSize)
            {
                return Refuse("消息不完整");
            }
            LBMsgHeadDef head = XConvert.ToObject<LBMsgHeadDef>(arrPlain);
            LobbyHandler pHandler;
            if (!m_dicLobby.TryGetValue(head.iMsgType, out pHandler))
            {
                Log("lobby type " + head.iMsgType + " user " + head.iUserID + ": no handler");
                return Refuse("不支持的请求" + head.iMsgType);
            }
            lock (m_pState.m_objSync)
            {
                ServerUser pUser = m_pState.FindUserByToken(head.iUserID, WebUtil.Text(head.szUserToken));
                if (pUser == null && head.iMsgType != AuthenHandler.MSG_AUTHEN)
                {
                    Log("lobby type " + head.iMsgType + " user " + head.iUserID + ": bad token");
                    return Refuse("登录已失效，请重新登录");
                }
                try
                {
                    byte[] arrAnswer = pHandler(m_pState, pUser, arrPlain);
                    Log("lobby type " + head.iMsgType + " user " + head.iUserID + " -> " + arrAnswer.Length + " bytes");
                    return arrAnswer;
                }
                catch (WebRefusal ex)
                {
                    Log("lobby type " + head.iMsgType + " user " + head.iUserID + " refused: " + ex.Message);
                    return Refuse(ex.Message);
                }
                catch (ArgumentException ex)
                {
                    Log("lobby type " + head.iMsgType + " user " + head.iUserID + ": " + ex.Message);
                    return Refuse("消息不完整");
                }
                catch (Exception ex)
                {
                    Log("lobby type " + head.iMsgType + " user " + head.iUserID + " failed: " + ex);
                    return Refuse("服务器错误");
                }
            }
        }

        private byte[] HandleJalbero(int iType, byte[] arrPlain)
        {
            JalberoHandler pHandler;
            if (!m_dicJalbero.TryGetValue(iType, out pHandler))
            {
                Log("jalbero type " + iType + ": no handler");
                return null;
            }
            lock (m_pState.m_objSync)
            {
                try
                {
                    byte[] arrAnswer = pHandler(m_pState, arrPlain);
                    Log("jalbero type " + iType + " -> " + arrAnswer.Length + " bytes");
                    return arrAnswer;
                }
                catch (WebRefusal ex)
                {
                    Log("jalbero type " + iType + " refused: " + ex.Message);
                    return Refuse(ex.Message);
                }
                catch (ArgumentException ex)
                {
                    Log("jalbero type " + iType + ": " + ex.Message);
                    return Refuse("消息不完整");
                }
                catch (Exception ex)
                {
                    Log("jalbero type " + iType + " failed: " + ex);
                    return Refuse("服务器错误");
                }
            }
        }

        private WebAnswer Seal(HttpAesDecMd5 pCipher, byte[] arrPlain)
        {
            return WebAnswer.Text(m_pHexPack.Pack(pCipher.Encrypt(arrPlain)));
        }

        private static byte[] TryDecrypt(HttpAesDecMd5 pCipher, byte[] arrCipher)
        {
            try
            {
                return pCipher.Decrypt(arrCipher);
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        /// <summary>
        /// The client's error record: CommonRes with iResult -1 (first byte 255) and the reason.
        /// </summary>
        public static byte[] Refuse(string strText)
        {
            CommonRes res = new CommonRes();
            res.iResult = -1;
            res.szMsgText = strText;
            return XConvert.ToByte(res);
        }

        /// <summary>
        /// HttpDispatcher appends the hex to its URL: it is the first query value (or the whole
        /// query), or, for a URL without '?', what follows ".do" in the last path segment.
        /// </summary>
        private static string FindHex(string strPath, string strQuery)
        {
            string strPart = strQuery;
            if (strPart.Length == 0)
            {
                strPart = strPath.Substring(strPath.LastIndexOf('/') + 1);
                int iDo = strPart.IndexOf(".do", StringComparison.OrdinalIgnoreCase);
                if (iDo >= 0)
                {
                    strPart = strPart.Substring(iDo + 3);
                }
            }
            string strFirst = strPart.Split('&')[0];
            int iEq = strFirst.IndexOf('=');
            return iEq >= 0 ? strFirst.Substring(iEq + 1) : strFirst;
        }

        private static Dictionary<string, string> ParseQuery(string strQuery)
        {
            Dictionary<string, string> dicQuery = new Dictionary<string, string>();
            foreach (string strPair in strQuery.Split('&'))
            {
                int iEq = strPair.IndexOf('=');
                if (iEq > 0)
                {
                    dicQuery[Uri.UnescapeDataString(strPair.Substring(0, iEq))] = Uri.UnescapeDataString(strPair.Substring(iEq + 1));
                }
            }
            return dicQuery;
        }

        private static void Log(string strLine)
        {
            Console.WriteLine("web " + strLine);
        }
    }
}
