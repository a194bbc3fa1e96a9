/*
 * A lobby settings drop-down. A settings button shows or hides a column of option buttons: music,
 * notice, gift code and re-login, with the last two included only when version flags allow. While
 * the panel is visible, a repeating 0.5-second poll shows or hides the free-money button based on
 * the player's balance and syncs the new-notice badges. Clicks go to other lobby panels, send the
 * free-money request, or open the shop web view with a signed URL. Start caches the badge sprites
 * that UpdateBtnStatus reads, so it must run before SetVisible(true).
 */
using UnityEngine;
using System.Collections.Generic;
using PokerBase.UI;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Lobby
{
    public class BY_LbSettingPanel : BasePanel
    {
        public UIButton login_btn;
        public UIButton setting_btn;
        UISprite new_setting_spr;
        public UIButton music_btn;
        public UISprite sign01_spr;
        public UISprite sign02_spr;
        public UIButton gift_btn;
        UISprite new_gift_spr;
        public UIButton gonggao_btn;
        UISprite new_gonggao_spr;
        public UISprite bg_spr;
        /// <summary>
        /// Vertical slots for the option column, filled in list order by Start. The four entries
        /// match the most buttons Start can add: login, gift, music and notice.
        /// </summary>
        readonly int[] BtnPos = new int[] { -103, -171, -242, -313 };

        public UIButton charge_btn;
		
		public UIButton exchange_btn;
		/// <summary>
		/// Amount from the last ReceiveFreeMoney call, shown in both "received" message boxes; it
		/// stays 0 until that call happens.
		/// </summary>
		int m_iReceiveFreeMoney=0;
		

        public BY_LbSettingPanel()
        {
        }

        // Use this for initialization
        public override void Start()
        {
            base.Start();

            // The child named "Sprite" under each button serves as its new-item badge, and every
            // badge starts hidden.
            new_setting_spr = setting_btn.gameObject.transform.Find("Sprite").GetComponent<UISprite>();
            new_setting_spr.gameObject.SetActive(false);

            new_gift_spr = gift_btn.gameObject.transform.Find("Sprite").GetComponent<UISprite>();
            new_gift_spr.gameObject.SetActive(false);

            new_gonggao_spr = gonggao_btn.gameObject.transform.Find("Sprite").GetComponent<UISprite>();
            new_gonggao_spr.gameObject.SetActive(false);

            // Hidden at first; UpdateBtnStatus turns it on once JudgeCanReceive becomes true.
            charge_btn.gameObject.SetActive(false);

            CloseSetting();

            sign01_spr.gameObject.SetActive(true);
            sign02_spr.gameObject.SetActive(false);

            float fMusicVolume = BY_GlobalData.GetGameMusicVolume();
			exchange_btn.gameObject.SetActive( GlobalVO.BY_VersionProfiles.ExchangeShopValid );
			// The exchange button takes the charge button's spot while the charge button is
			// hidden, and UpdateBtnStatus moves it when that changes.
			exchange_btn.transform.localPosition = this.charge_btn.transform.localPosition;

            // List order sets the slot. With login and gift both enabled, login is at -103, gift
            // at -171, music at -242 and notice at -313; with neither, music is at -103 and notice
            // at -171.
            List<UIButton> listBtn = new List<UIButton>();
            if (GamePlatform.Instance().m_bSwitchAccount && GlobalVO.BY_VersionProfiles.ReLoginValid)
            {
                listBtn.Add(login_btn);
            }
            else
            {
                login_btn.gameObject.SetActive(false);
            }

            if (GlobalVO.BY_VersionProfiles.GiftCodeValid)
            {
                listBtn.Add(gift_btn);
            }
            else
            {
                gift_btn.gameObject.SetActive(false);
            }

            listBtn.Add(music_btn);
            listBtn.Add(gonggao_btn);

            for (int i = 0; i < listBtn.Count; ++i)
            {
                listBtn[i].gameObject.transform.localPosition = new Vector3(-45f, BtnPos[i], 0f);
            }
        }

        protected override bool SetMoveTween(ref float offsetX, ref float offsetY, ref float duration, ref UITweener.Method method)
        {
            offsetX = 0f;
            offsetY = 50f;
            duration = 0.4f;
            method = UITweener.Method.EaseOut;
            return true;
        }

        public void SetVisible(bool bVisible)
        {
            if (bVisible)
            {
                EnterScene();

                // Cancelling first keeps repeated SetVisible(true) calls from stacking several
                // polls.
                CancelInvoke("UpdateBtnStatus");
                InvokeRepeating("UpdateBtnStatus", 0f, 0.5f);
            }
            else
            {
                CloseSetting();

                LeaveScene();
            }
        }

        void UpdateBtnStatus()
        {
            // It flips only when visibility and eligibility disagree, so after the flip the charge
            // button's visibility matches JudgeCanReceive.
            if (charge_btn.gameObject.activeSelf != JudgeCanReceive())
            {
                charge_btn.gameObject.SetActive(!charge_btn.gameObject.activeSelf);
				 // When the charge button appears, the exchange button shifts 77 units left of it
				 // so they don't overlap; when it hides, the exchange button returns to its spot.
				 if (exchange_btn.gameObject.activeSelf)
				{ 
					if (charge_btn.gameObject.activeSelf == true)
					{ exchange_btn.transform.localPosition = this.charge_btn.transform.localPosition+ new Vector3( -77f, 0f, 0f );}
					else  
					{ exchange_btn.transform.localPosition = this.charge_btn.transform.localPosition;}
				    
				}
            }

            // Both badges are set together from the static notice flag, so checking only the
            // settings badge keeps the notice badge in step.
            if (BY_LbNoicePanel.m_bNewNotice != new_setting_spr.gameObject.activeSelf)
            {
                new_setting_spr.gameObject.SetActive(BY_LbNoicePanel.m_bNewNotice);
                new_gonggao_spr.gameObject.SetActive(BY_LbNoicePanel.m_bNewNotice);
            }
        }

        void OpenSetting()
        {
            music_btn.gameObject.SetActive(true);
            bg_spr.gameObject.SetActive(true);
            gonggao_btn.gameObject.SetActive(true);

            // Uses the same version and account checks as Start, so reopening shows only the
            // buttons that were laid out.
            if (GlobalVO.BY_VersionProfiles.GiftCodeValid)
            {
                gift_btn.gameObject.SetActive(true);
            }

            if (GlobalVO.BY_VersionProfiles.ReLoginValid && GamePlatform.Instance().m_bSwitchAccount)
            {
                login_btn.gameObject.SetActive(true);
            }
        }

        void CloseSetting()
        {
            music_btn.gameObject.SetActive(false);
            gift_btn.gameObject.SetActive(false);
            bg_spr.gameObject.SetActive(false);
            gonggao_btn.gameObject.SetActive(false);
            login_btn.gameObject.SetActive(false);
        }

        protected override void OnClick(GameObject go)
        {
            if (go == setting_btn.gameObject)
            {
                // The background's visibility serves as the open/closed state of the drop-down.
                if (bg_spr.gameObject.activeSelf)
                {
                    CloseSetting();
                }
                else
                {
                    OpenSetting();
                }
                OnClickMusic();
            }
            else if (go == gift_btn.gameObject)
            {
                CloseSetting();
                OnClickMusic();

                BY_LbMainMediator.Instance.GetLbPanelManager().HandleClickPanel(BY_LbPanelManager.LBPressType.CLICK_EXCHANGE);
            }
            else if (go == gonggao_btn.gameObject)
            {
                CloseSetting();
                OnClickMusic();
                BY_LbMainMediator.Instance.GetLbPanelManager().HandleClickPanel(BY_LbPanelManager.LBPressType.CLICK_NOTICE);
            }
            else if (go == music_btn.gameObject)
            {
                CloseSetting();

                OnClickMusic();

                global::Common.Panel.BY_MusicPanel.Instance.Display();
            }
            else if (go == charge_btn.gameObject)
            {
                OnClickMusic();
                // The event is tracked before the eligibility check, so clicks from players who
                // don't qualify are still recorded.
                BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD5, 15);

                if (!JudgeCanReceive())
                    return;

                // The collider is disabled for 5 seconds to block repeated requests, and
                // ResumeZanzhiCollider turns it back on.
                BY_JalberoWebCmd.SendZanZhiMoneyReq();
                charge_btn.collider.enabled = false;
                Invoke("ResumeZanzhiCollider", 5f);
            }
            else if (go == login_btn.gameObject)
            {
                global::Common.Panel.BY_LoginPanel.Instance.SetVisible(true);
            }
			else if (go == exchange_btn.gameObject)
			{
				// The sign is an MD5 of "userId_token" plus a fixed suffix, turned into text by
				// HttpDataPackDefault.Pack and lowercased before being sent as the encrypt
				// parameter.
				string strTemp = GlobalVO.BY_GlobalData.g_iUserID+"_"+GlobalVO.BY_GlobalData.g_szUserToken+"_SHOP_SIGN_SALT_PLACEHOLDER";
				byte[] byTemp = System.Text.Encoding.UTF8.GetBytes ( strTemp );
				System.Security.Cryptography.MD5CryptoServiceProvider md5Temp = new System.Security.Cryptography.MD5CryptoServiceProvider(); 
				byte[] md5Encrypt = md5Temp.ComputeHash( byTemp );
				PokerCommon.Net.HttpImpl.HttpDataPackDefault httpData = new PokerCommon.Net.HttpImpl.HttpDataPackDefault ();
				string strMd5 = httpData.Pack(md5Encrypt);
				strMd5=strMd5.ToLower();
				// versionNum is the float version times 100, so 1.5 becomes 150. The game id is
				// fixed, and OS name and MAC come from PlatformAPI.
				string strUrl= GlobalVO.BY_CenterServerManage.GetShopUrl()+"userName="+GlobalVO.BY_GlobalData.g_szUserName+"&userId="+GlobalVO.BY_GlobalData.g_iUserID+"&token="
					+GlobalVO.BY_GlobalData.g_szUserToken+"&encrypt="+strMd5+"&versionNum="+GlobalVO.BY_CenterServerManage.m_fVersion*100
						+"&gameId=247&osName="+PlatformAPI.GetOsName()+"&deviceMac="+PlatformAPI.GetMacAddress();
				Debug.Log("shopurl:"+GlobalVO.BY_CenterServerManage.GetShopUrl());
				PlatformAPI.OpenWebView (strUrl, "商城|1", true);
				
			}
        }

        /// <summary>
        /// Takes the granted amount and stores it for the message text. It refreshes the user info
        /// panel and asks whether to enter a game; confirming calls ZanZhiEnterGame.
        /// </summary>
        public void ReceiveFreeMoney(int iMoney)
        {
			m_iReceiveFreeMoney = iMoney;
			BY_LbMainMediator.Instance.GetLbPanelManager().m_lbUserInfoPanel.Init();
			global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox("成功领取" + m_iReceiveFreeMoney + "游戏点\n现在就进入游戏吗？", ZanZhiEnterGame);
        }

        void OnShareGetMoney()
        {
            BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD5, 19);

            PlatformAPI.SetCallBack(gameObject.name, "OnGameShareHandler");
            PlatformAPI.GameShare("4", "wx_share_1", "我是第" + (BY_GlobalData.g_iServerTime - 1460000000) / 20 + "名捕鱼高手，快来一起玩吧~", "我是第" + (BY_GlobalData.g_iServerTime - 1460000000) / 20 + "名捕鱼高手，快来一起玩吧~", "http://www.game-share.example/share.html?t=1", "WECHAT_APP_ID", "WECHAT_APP_SECRET",
                "http://www.game-share.example", "0");
        }

        void ResumeZanzhiCollider()
        {
            charge_btn.collider.enabled = true;
        }

        /// <summary>
        /// A player qualifies only with no poker money and a balance below 500. For example, Money
        /// 499 with m_iPokerMoney 0 gives true, while Money 500 or any poker money gives false.
        /// </summary>
        bool JudgeCanReceive()
        {
            BY_LbPlayerNode lbPlayerNode = BY_LbData.GetLbPlayerNode();

            if (lbPlayerNode.m_iPokerMoney > 0)
            {
                return false;
            }

            if (lbPlayerNode.Money >= 500)
            {
                return false;
            }

            return true;
        }

        void ZanZhiEnterGame()
        {
            // Sends the "ClickEnterGame" inside message with no payload for whatever listener
            // handles entering a game.
            PokerCommon.Util.InsideMsgUtil.SendInsideMsg("ClickEnterGame", null);
        }

        /// <summary>
        /// A callback invoked by name through PlatformAPI.SetCallBack on this GameObject. It tracks
        /// event 20, refreshes the user info and shows the same prompt using the stored
        /// m_iReceiveFreeMoney, which is 0 if ReceiveFreeMoney has not run.
        /// </summary>
        public void OnGameShareHandler(string strResult)
        {
            BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD5, 20);
            BY_LbMainMediator.Instance.GetLbPanelManager().m_lbUserInfoPanel.Init();
			global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox("成功领取" + m_iReceiveFreeMoney + "游戏点\n现在就进入游戏吗？", ZanZhiEnterGame);
        }
    }
}
