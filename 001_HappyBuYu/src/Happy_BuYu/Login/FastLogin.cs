/*
 * Runs the quick-login screen. A saved account logs in directly; without one, the server is asked
 * to register a random account, whose credentials are saved and then used to log in. Start loads
 * the saved credentials and sets up an encrypting CHttpClient with this object as its listener.
 * LogicUpdate pumps that client every 0.05 s so that replies reach HandleMsg, which routes type 26
 * to HandleLobbyHttpRand and 40965 to HandleLobbyHttpUserLogin. A successful login stores the user
 * id and token and then loads the NewLobby scene; any failure goes through LoginErrorMsg.
 */
using System;
using System.Linq;
using System.Text;
using PokerBase.UI;
using NetComm;
using PokerCommon.Net;
using Happy_BuYu.Common;
using Utilities;
using UnityEngine;

using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Login
{
    public class FastLogin : BasePanel, IMsgListener
    {
        public UIButton start_btn;
        public UILabel info_lab;
        public UISprite msg_lab;
        private CHttpClient m_pHttpClient;

        private string m_userName = string.Empty;
        private string m_userPasswd = string.Empty;
        public FastLogin()
        {

        }

        public override void Start()
        {
            base.Start();

            m_userName = PlayerPrefs.GetString("userNameKey", string.Empty);
            m_userPasswd = PlayerPrefs.GetString("userPassedKey", string.Empty);

            AddClick(start_btn.gameObject);

            m_pHttpClient = new CHttpClient();
            m_pHttpClient.SetListener(this);
            // The center server file is loaded before its lobby URL is read as the main host.
            BY_CenterServerManage.LoadFile();
            m_pHttpClient.SetMainHost(BY_CenterServerManage.GetLobbyWebUrl());
            Debug.Log("LOBBY_URL:" + BY_CenterServerManage.GetLobbyWebUrl());
            CHttpDefCryptor pCryptor = (CHttpDefCryptor)m_pHttpClient.GetCryptor();
            pCryptor.EnableCrypt(true);
            pCryptor.SetGameID(247);
            // Replies are delivered only while LogicUpdate keeps pumping the client, here 20 times
            // a second starting 0.05 s after Start.
            InvokeRepeating("LogicUpdate", 0.05f, 0.05f);

            msg_lab.gameObject.SetActive(false);
        }

        protected override void OnClick(GameObject go)
        {
            if (go == start_btn.gameObject)
            {
                // Disabling the collider blocks repeat clicks while a request is pending; only
                // LoginErrorMsg turns it back on, and a successful login leaves the scene.
                start_btn.gameObject.collider.enabled = false;
                msg_lab.gameObject.SetActive(true);
                info_lab.text = "正在努力登录中...";
                // The background is sized to the text plus 22 units, so a 120-unit label gives a
                // 142-unit sprite.
                msg_lab.width = info_lab.width + 22;

                if (m_userName != string.Empty && m_userPasswd != string.Empty)
                {
                    BY_GlobalData.g_szUserName = m_userName.EraseZeroTail();
                    BY_GlobalData.g_szPassword = m_userPasswd;
                    this.Login(m_userName, m_userPasswd);

                }
                else
                {
                    RandRegMsgDef pRandRegMsg = new RandRegMsgDef();
                    pRandRegMsg.iMsgType = 26;
                    pRandRegMsg.szMac = new byte[40];
                    string mac = PlatformAPI.GetMacAddress();
                    byte[] arr1 = System.Text.Encoding.ASCII.GetBytes(mac);
                    // Copies at most 40 MAC bytes. A 17-character address fills the first 17 and
                    // leaves the rest zero, and the udid, spread name and channel user arrays stay
                    // all zero too.
                    int iCountMac = Mathf.Min(pRandRegMsg.szMac.Length, arr1.Length);
                    for (int i = 0; i < iCountMac; ++i)
                    {
                        pRandRegMsg.szMac[i] = arr1[i];
                    }
                    pRandRegMsg.szUdid = new byte[36];
                    pRandRegMsg.iAgentId = BY_CenterServerManage.m_iAgentID;
                    pRandRegMsg.cSpreadName = new byte[16];
                    pRandRegMsg.iRegFlag = 0;
                    pRandRegMsg.szChannelUser = new byte[36];
                    Debug.Log("m_iAgentID:" + pRandRegMsg.iAgentId + " mac:" + mac);
                    m_pHttpClient.Send(26, pRandRegMsg);
                }
            }


        }
		
		private void LoginErrorMsg(string errorInfo)
		{
			msg_lab.gameObject.SetActive(true);
			info_lab.text = errorInfo;
			msg_lab.width = info_lab.width + 22;
			start_btn.gameObject.collider.enabled = true;
			
			// Cancelling first restarts the 3 s timer, so a newer error stays visible for its full
			// time.
			CancelInvoke("DelayHideErrorInfo");
			Invoke("DelayHideErrorInfo", 3f);
			
		}
		
		private void DelayHideErrorInfo()
		{
			msg_lab.gameObject.SetActive(false);
		}

        void HandleLobbyHttpRand(CHttpRequest request)
        {
            RandRegResDef pRandUser = PokerUtil.XConvert.ToObject<RandRegResDef>(request.GetResBytes());

            // A non-zero result shows the server's message text and stops here; LoginErrorMsg
            // re-enables the start button.
            if (pRandUser.iResult != 0)
            {
                LoginErrorMsg(pRandUser.szMsgText);
                return;
            }

            m_userName = pRandUser.szUserName.EraseZeroTail();
            m_userPasswd = pRandUser.szPasswd.EraseZeroTail();

            // With the credentials saved, the next Start logs in directly without registering
            // again.
            PlayerPrefs.SetString("userNameKey", m_userName);
            PlayerPrefs.SetString("userPassedKey", m_userPasswd);
            PlayerPrefs.Save();
            BY_GlobalData.g_szUserName = m_userName;
            BY_GlobalData.g_szPassword = m_userPasswd;
            Debug.Log("HandleLobbyHttpRand userName:" + m_userName);
            this.Login(BY_GlobalData.g_szUserName, BY_GlobalData.g_szPassword);
        }


        void Login(string szUserName, string szPasswd)
        {
            szUserName = szUserName.EraseZeroTail();
            szPasswd = szPasswd.EraseZeroTail();
            UserLoginMsgDef pUserLoginMsg = new UserLoginMsgDef();
            pUserLoginMsg.iMsgType = 40965;
            // The fields are fixed-size byte arrays. The user name must encode to at most 16 UTF-8
            // bytes and the hashed password to at most 36, or Array.Copy throws; unused bytes stay
            // zero.
            pUserLoginMsg.szUserName = new byte[16];
            pUserLoginMsg.szPasswd = new byte[36];
            pUserLoginMsg.szMac = new byte[40];
            pUserLoginMsg.szOsName = new byte[12];
            byte[] arr2 = System.Text.Encoding.UTF8.GetBytes(szUserName);
            System.Array.Copy(arr2, pUserLoginMsg.szUserName, arr2.Length);
            // Only the StringUtils.StrToMD5 form of the password goes into the message.
            szPasswd = StringUtils.StrToMD5(szPasswd);
            arr2 = System.Text.Encoding.UTF8.GetBytes(szPasswd);
            System.Array.Copy(arr2, pUserLoginMsg.szPasswd, arr2.Length);
            arr2 = System.Text.Encoding.UTF8.GetBytes("android");

            System.Array.Copy(arr2, pUserLoginMsg.szOsName, arr2.Length);
            m_pHttpClient.Send(40965, pUserLoginMsg);

          
        }
		
		public bool HandleMsg(int iClientID, int iMsgType, object oMsgContent, int iMsgLen)
        {
            CHttpRequest pRequest = null;

			if (oMsgContent != null)
            {
                pRequest = (CHttpRequest)oMsgContent;
				
				// A transport error is shown, and the message counts as handled whatever its type.
				if(pRequest.GetError() != null)
				{
					LoginErrorMsg(pRequest.GetError());
					return true;
				}
				
                switch (iMsgType)
                {
                    case 26:
                        this.HandleLobbyHttpRand(pRequest);
                        return true;
                    case 40965:
                        this.HandleLobbyHttpUserLogin(pRequest);
                        return true;
                }
            }
			// Returns false for null content or for any message type other than 26 and 40965.
			return false;
        }

        void LogicUpdate()
        {
            m_pHttpClient.PumpMsg();
        }

        void HandleLobbyHttpUserLogin(CHttpRequest request)
        {
            if (request.GetError() != null)
            {
                LoginErrorMsg(request.GetError());
                return;
            }

            UserLoginResDef pUserLogin = PokerUtil.XConvert.ToObject<UserLoginResDef>(request.GetResBytes());
			
			Debug.Log("iLoginResult:" + pUserLogin.iLoginResult);
            // Results are unsigned, so every value other than 0 and 2 falls into the second test;
            // only 0 goes on to store the session.
            if (pUserLogin.iLoginResult == 2u) //密码错误
            {
                LoginErrorMsg("密码错误");
                return;
            }
            else if (pUserLogin.iLoginResult > 0u) //登陆错误
            {
                LoginErrorMsg("登陆错误");
                return;
            }

            Debug.Log("iUserID:" + pUserLogin.iUserID);
            
            // The unsigned id is cast to int for BY_GlobalData.
            BY_GlobalData.g_iUserID = (int)pUserLogin.iUserID;
            BY_GlobalData.g_szUserToken = pUserLogin.szUserToken.EraseZeroTail();

            Application.LoadLevel("NewLobby");
        }
    }
}
