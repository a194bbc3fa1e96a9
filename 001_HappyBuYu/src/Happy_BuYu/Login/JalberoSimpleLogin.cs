/*
 * Runs the login screen: it prefills saved credentials, sends one login message over an encrypted
 * HTTP client, and routes the reply to success or error handling. Start must run first, because it
 * creates the client, loads the server list that supplies the lobby URL, turns on encryption and
 * starts the 50 ms LogicUpdate poll. The poll drives PumpMsg, and HandleMsg is the listener
 * callback for that client. A click calls Login, which sends the message. The reply then goes to
 * HandleLobbyHttpUserLogin, which either shows an error for four seconds or stores the session in
 * BY_GlobalData and PlayerPrefs and switches scene.
 */
using System;
using System.Text;

using UnityEngine;

using PokerBase.UI;
using PokerCommon.Util;
using NetComm;
using Utilities;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;

using PokerUtil;
using PokerCommon.Net;


namespace Happy_BuYu.Login
{
	/// <summary>
	/// 简单登陆界面
	/// </summary>
	public class JalberoSimpleLogin:PokerBase.UI.BasePanel,IMsgListener
	{
		/// <summary>
		/// PlayerPrefs keys under which the last successful login is saved by
		/// HandleLobbyHttpUserLogin and read back by Start.
		/// </summary>
		const string USER_NAME_KEY="userNameKey";
		const string USER_PASSED_KEY="userPassedKey";
		
		public UIButton confirm_btn;
		public UILabel error_info;
		public UIInput user_name;
		public UIInput password;
		private CHttpClient m_pHttpClient = null;
		
		private string userName= string.Empty;
		private string userPasswd= string.Empty;
		
		public override void Start()
		{
			base.Start();
			
			userName=PlayerPrefs.GetString(USER_NAME_KEY,string.Empty);
			userPasswd=PlayerPrefs.GetString(USER_PASSED_KEY,string.Empty);
			
			// Only a saved name of three or more characters is restored, so a saved "ab" leaves
			// both fields as they are.
			if(userName.Length>2)
			{
				user_name.value =userName;
				password.value = userPasswd;
			}
			
			
			AddClick(confirm_btn.gameObject);
			
			m_pHttpClient = new CHttpClient();
			m_pHttpClient.SetListener(this);
			
			// LoadFile has to come before GetLobbyWebUrl, which reads the loaded data for the
			// host.
			Happy_BuYu.GlobalVO.BY_CenterServerManage.LoadFile();

			m_pHttpClient.SetMainHost(Happy_BuYu.GlobalVO.BY_CenterServerManage.GetLobbyWebUrl());
			Debug.Log("LOBBY_URL:"+Happy_BuYu.GlobalVO.BY_CenterServerManage.GetLobbyWebUrl());
			CHttpDefCryptor cryptor = (CHttpDefCryptor)m_pHttpClient.GetCryptor();
			cryptor.EnableCrypt(true);
			cryptor.SetGameID(247);//测试地址是245 正式为247
			// Polling starts after the client and cryptor are configured, so no message is pumped
			// before encryption is on.
			InvokeRepeating("LogicUpdate", 0.05f, 0.05f);
			
			DisplayMainTitle();
		}
		
		protected override void OnClick(GameObject go)
		{
			if(go==confirm_btn.gameObject)
			{
				this.Login(user_name.value, password.value);
				// Disabling the collider blocks a second submit while a request is pending. Only
				// the error paths turn it back on; on success the scene changes instead.
				confirm_btn.collider.enabled=false;
				error_info.text="努力登录中...";
				
			}
		}
		
		private void DisplayMainTitle()
		{
			if(BY_CenterServerManage.GetRunType()==2)
			{
				error_info.text="星海捕鱼-测试";
			}
			else
				error_info.text="星海捕鱼-内测版";
			
		}
		
		private void Login(string szUserName, string szPasswd)
		{
			// A user name longer than 16 UTF-8 bytes, or a hash longer than 36, makes Array.Copy
			// throw, because the byte fields below have fixed sizes. Unused bytes stay zero.
			szUserName = StringUtils.EraseZeroTail(szUserName);
			szPasswd = StringUtils.EraseZeroTail(szPasswd);
			
			UserLoginMsgDef pUserLoginMsgDef = new UserLoginMsgDef();
			pUserLoginMsgDef.iMsgType = 40965;//CMD_USER_LOGIN;
			pUserLoginMsgDef.szUserName = new byte[16];
			pUserLoginMsgDef.szPasswd = new byte[36];
			pUserLoginMsgDef.szMac = new byte[40];
			pUserLoginMsgDef.szOsName = new byte[12];
			byte[] bSN = Encoding.UTF8.GetBytes(szUserName);
			System.Array.Copy(bSN, pUserLoginMsgDef.szUserName, bSN.Length);
			szPasswd =StringUtils.StrToMD5(szPasswd);
			bSN = Encoding.UTF8.GetBytes(szPasswd);
			System.Array.Copy(bSN, pUserLoginMsgDef.szPasswd, bSN.Length);
			bSN = Encoding.UTF8.GetBytes("android");
			System.Array.Copy(bSN, pUserLoginMsgDef.szOsName, bSN.Length);
			
			// The message type sent here is the one HandleMsg routes back to
			// HandleLobbyHttpUserLogin.
			m_pHttpClient.Send(40965, pUserLoginMsgDef);
		}
		
		public bool HandleMsg(int iClientID, int iMsgType, object oMsgContent, int iMsgLen)
		{
			CHttpRequest request = null;
			// A null content leaves request null. Any other object must be a CHttpRequest, or the
			// cast throws.
			if(oMsgContent!=null)
			{
				request =(CHttpRequest) oMsgContent;
			}
			switch(iMsgType)
			{
			case 40965:
				HandleLobbyHttpUserLogin(request);
				return true;
			}
			// Returning false tells the caller that this listener did not handle the message type.
			return false;
		}
		
		
		private void LogicUpdate()
		{
			m_pHttpClient.PumpMsg();
		}
		
		private void HandleLobbyHttpUserLogin(CHttpRequest request)
		{
			if(request.GetError()!=null)
			{
				error_info.text=request.GetError();
				confirm_btn.collider.enabled=true;
				
				// Cancelling first keeps a single pending title restore, so a repeated error still
				// shows for the full four seconds before DisplayMainTitle replaces it.
				CancelInvoke("DisplayMainTitle");
				Invoke("DisplayMainTitle",4);
				return;
			}

		
			UserLoginResDef pUserLoginResDef = XConvert.ToObject<UserLoginResDef>(request.GetResBytes());
			Debug.Log("iLoginResult:"+pUserLoginResDef.iLoginResult);
			// A result of 2 gets its own text. Any other positive value is a generic error, and 0
			// or a negative value counts as success and falls through.
			if(pUserLoginResDef.iLoginResult == 2)
			{
				error_info.text="密码错误";	//三国中，密码错误时与其他错误抽象不同，这里也单独处理
				confirm_btn.collider.enabled=true;
				
				CancelInvoke("DisplayMainTitle");
				Invoke("DisplayMainTitle",4);
				return;
			}
			else if(pUserLoginResDef.iLoginResult > 0)
			{
				error_info.text="登陆错误";
				confirm_btn.collider.enabled=true;
				
				CancelInvoke("DisplayMainTitle");
				Invoke("DisplayMainTitle",4);
				return;
			}

			Debug.Log("iUserID:"+pUserLoginResDef.iUserID);
			Debug.Log("szUserToken: ***");
			
			// The name and password come from the input fields, not from the trimmed values that
			// Login sent.
			BY_GlobalData.g_szUserName = user_name.value;
			BY_GlobalData.g_szPassword = password.value;
			BY_GlobalData.g_iUserID = (int)pUserLoginResDef.iUserID;
			BY_GlobalData.g_szUserToken = StringUtils.EraseZeroTail(pUserLoginResDef.szUserToken);
			
			PlayerPrefs.SetString(USER_NAME_KEY,BY_GlobalData.g_szUserName);
			PlayerPrefs.SetString(USER_PASSED_KEY,BY_GlobalData.g_szPassword);
			PlayerPrefs.Save();
			
			Application.LoadLevel("NewLobby");
			
		}
	}
}
