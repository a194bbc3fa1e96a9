/*
 * Shows the month-card gift bag: its contents, the days remaining while a card is running, and a
 * buy button otherwise. Showing happens in two phases. SetVisible(true) on a panel not yet
 * initialised only requests gift data and remembers the wish, and Init later fills the prop slots
 * from BY_LbData and replays the show. Purchase depends on GamePlatform.m_bRMBInfull: either a
 * real-money purchase of good 24713 through the platform, or a game-coin purchase confirmed in a
 * message box whose callback confirmBuy sends the buy request. Each of these steps sets the shared
 * BY_LbData.m_iGiftID to 2 before reading gift data.
 */
using UnityEngine;
using PokerBase.UI;
using PokerCommon.Util;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;
using Common.Panel;

namespace Happy_BuYu.Lobby
{
    ///<summary>
    /// 捕鱼月卡礼包面板
    /// LoadType:LOAD_ALL - 预制体自带的UI元素所有的界面类型（所有界面没有特别注明的）
    ///</summary>
    public class BY_LbMonthCardPanel : BasePanel
    {
        #region 成员定义
        public UIButton close_btn;
        public UIButton confirm_btn;
        public UISprite yuan_spr;
		public UISprite money_spr;
		public UILabel money_price_lab;

		public UILabel prop_1_lab;
		public UITexture gunbase_tex;
		public UILabel prop_3_lab;
		public UISprite prop_3_spr;
		public UILabel prop_4_lab;
		public UISprite prop_4_spr;
		public UILabel prop_5_lab;
		public UISprite prop_5_spr;
		public UILabel prop_6_lab;
		public UISprite prop_6_spr;
        public UILabel left_day_lab;
        public UILabel left_day_lab2;

        private bool m_bInit;
        private bool m_bWaitForShow;
        private int m_iLastPromptDay = -1;
        #endregion

        #region 公用方法
        /// <summary>
        /// 初始化面板
        /// </summary>
        public override void Start()
        {
			base.Start ();
            m_bInit = false;
            m_bWaitForShow = false;
			// In real-money mode the coin icon is hidden, and the price label is re-bound to
			// information/Label04 and filled with the platform price of good 24713. In coin mode
			// the yuan icon is hidden instead.
			if (GamePlatform.Instance().m_bRMBInfull) {
				this.money_spr.gameObject.SetActive(false);
				this.money_price_lab = this.transform.Find("information").Find("Label04").GetComponent<UILabel>();
				this.money_price_lab.text = GamePlatform.Instance().GetPrice(24713) + "";

			} else {
				this.yuan_spr.gameObject.SetActive(false);
			}
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 设置缩放动画
        /// </summary>
        protected override bool SetScaleTween(ref float scaleX, ref float scaleY,
                                    ref float duration, ref UITweener.Method method)
        {
            // Scale values of 0.01 over 0.55 seconds, linear. The alpha tween below uses the same
            // duration, so size and fade finish together.
            scaleX = 0.01f;
            scaleY = 0.01f;
            duration = 0.55f;
            method = UITweener.Method.Linear;
            return true;
        }

        /// <summary>
        /// 设置透明度动画
        /// </summary>
        protected override bool SetAlphaTween(ref float startAlpha, ref float endAlpha,
                                    ref float duration, ref UITweener.Method method)
        {
            startAlpha = 0.0f;
            endAlpha = 1.0f;
            duration = 0.55f;
            method = UITweener.Method.EaseInOut;
            return true;
        }

        /// <summary>
        /// 设置显示状态
        /// </summary>
        public void SetVisible(bool bVisible)
        {
            if (bVisible)
            {
                // Until Init has run, the prop slots are unfilled. The first show therefore only
                // sends GetGiftBagReq and sets m_bWaitForShow, and Init calls SetVisible(true)
                // again once it has filled the slots.
                if (!m_bInit)
                {
                    m_bWaitForShow = true;
                    BY_LbHttpMsgReq.GetGiftBagReq();
                    return;
                }

                // InitTimeInfo runs on every show, so the days-left label reflects the current
                // server time.
                EnterScene();
				InitTimeInfo();
            }
            else
            {
                LeaveScene();
            }
        }

        public void Init()
        {
            Debug.Log("BY_LbMonthCardPanel Init");
            m_bInit = true;

            // index counts slots across both lists. Props take slots from 1, and daily rewards
            // continue after them; for example, 3 props and 2 rewards fill slots 1–5. Any slot
            // past 4 reuses the prop_6 widgets.
            int index = 0;
            BY_LbData.m_iGiftID = 2;
            
            //道具
            for (int i = 0; i < BY_LbData.m_lisGiftBagProp.Count; i++)
            {
                index++;
                SetProp(index, BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID, BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iGetNum, 0);
            }
            //珍珠
            for (int i = 0; i < BY_LbData.m_lisGiftBagReProp.Count; i++)
            {
                index++;
                // rightType 0 marks a one-off amount from m_lisGiftBagProp. rightType 1 marks a
                // daily amount from m_lisGiftBagReProp, which SetProp labels with a per-day
                // suffix.
                SetProp(index, BY_LbData.m_lisGiftBagReProp[i].iPropID, BY_LbData.m_lisGiftBagReProp[i].iReceiveNum, 1);
            }

            // The flag is cleared before SetVisible(true), so SetVisible sees m_bInit set and
            // enters the scene instead of requesting again.
            if (m_bWaitForShow)
            {
                m_bWaitForShow = false;
                SetVisible(true);
            }
            // Also runs when the panel stays hidden, so the button and day labels are current
            // before the next show.
            InitTimeInfo();
        }

		public void InitTimeInfo()
		{
			BY_LbData.m_iGiftID = 2;
			
			// An end time later than the server time means a card is still running. In that case
			// the buy button is hidden and the days-left labels are shown.
			if (BY_LbData.m_iGiftBagEndTime > BY_GlobalData.g_iServerTime)
			{
                this.confirm_btn.gameObject.SetActive(false);
				this.left_day_lab.gameObject.SetActive(true);
				this.left_day_lab2.gameObject.SetActive(true);
				// TimeSpan.Days truncates, hence the +1. With 2.5 days left, Days is 2 and the
				// label reads 3; any remainder under one day reads 1.
				int time = (BY_GlobalMethod.GetTimeByTimestamp(BY_LbData.m_iGiftBagEndTime) - BY_GlobalMethod.GetTimeByTimestamp(BY_GlobalData.g_iServerTime)).Days;
				this.left_day_lab2.text = (time + 1) + "";
				
			}
			else
			{
				this.confirm_btn.gameObject.SetActive(true);
				this.left_day_lab.gameObject.SetActive(false);
				this.left_day_lab2.gameObject.SetActive(false);
			}
		}

        private void SetProp(int index, int propid, int num, int rightType)
        {
            UILabel lab;
            UISprite spr;
            // Slot mapping: 1 uses the prop_1 label with no sprite, 2 uses prop_3, 3 uses prop_4,
            // 4 uses prop_5, and every other index uses prop_6.
            if (index == 1)
            {
                    spr = null;
                lab = this.prop_1_lab;
            }
            else if (index == 2)
            {
                    spr = this.prop_3_spr;
                lab = this.prop_3_lab;
            }
            else if (index == 3)
            {
                    spr = this.prop_4_spr;
                lab = this.prop_4_lab;
            }
            else if (index == 4)
            {
                    spr = this.prop_5_spr;
                lab = this.prop_5_lab;
            }
			else
			{
				spr = this.prop_6_spr;
				lab = this.prop_6_lab;
			}

			// Prop 0 uses the points wording, with a per-day suffix when rightType is 1.
			if (propid == 0)
			{
				//奖励金币
				spr.spriteName = "prop_" + propid;
				spr.MakePixelPerfect();
				if(rightType == 0)
				{
					lab.text = num + "点";
				}
				else
				{
					lab.text = num + "点/天";
				}
			}
			else if (propid == 313)
			{
				// 洛神之心
				this.gunbase_tex.mainTexture = AssetUtil.GetAsset(0, "Common/gun/Texture/hlby_tk_pao_dz_3") as Texture;
				// Prop 313 is drawn with the gun-base texture loaded just above instead of a slot
				// sprite. Its label is the prop name, then X, then the count.
				lab.text = BY_PropManage.GetPropDes(propid).GetPropName() + "X" + num + "";
			}
			else
			{
                // Other props use sprite prop_<id>, resized by MakePixelPerfect. Daily rewards
                // read name, count and a per-day suffix, while one-off amounts read name, X and
                // count.
                spr.spriteName = "prop_" + propid;
				spr.MakePixelPerfect();
				if (rightType == 0)
				{
					lab.text = BY_PropManage.GetPropDes(propid).GetPropName() + "X" + num + "";
				}
				else
				{
					lab.text = BY_PropManage.GetPropDes(propid).GetPropName() + num +"/天";
				}
			}
        }
        #endregion

        #region 内部方法
        /// <summary>
        /// 点击按钮
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            if (go == this.close_btn.gameObject)
            {
                this.SetVisible(false);
                OnClickMusic();
            }
            else if (go == this.confirm_btn.gameObject)
            {
				// Coin path: if m_iPokerMoney covers m_iGiftBagPrice, a confirm box calls
				// confirmBuy on OK. If not, the top-up tips box wires Infull as its callback only
				// when m_bJalberoLobbyInfull is set.
				if(!GamePlatform.Instance().m_bRMBInfull)
				{
                	BY_LbPlayerNode playerNode = BY_LbData.GetLbPlayerNode();
					BY_LbData.m_iGiftID = 2;
					if(playerNode.m_iPokerMoney >= BY_LbData.m_iGiftBagPrice)
					{
						string price = "确定花费"+ BY_LbData.m_iGiftBagPrice+"游戏币购买月卡礼包?";
						BY_MessageBoxPanel.Instance.NormalBox(price,new MessageCallBack(confirmBuy),-1);
					}
					else
					{
						if(GamePlatform.Instance().m_bJalberoLobbyInfull)
						{
							BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(0),new MessageCallBack(GamePlatform.Instance().Infull),-1);
						}
						else 
						{
							BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(0),-1);
						}
					}
				}
				else
				{
					//点击购买
					BY_LbData.m_iGiftID = 2;
					// Real-money path: fills an InfullParameter for good 24713 with its platform
					// price and infull id, stores it with SetInfullParam, then starts Infull.
					InfullParameter parameter = new InfullParameter();
					parameter.iGoodID = 24713;
					parameter.strGoodName = "月卡礼包";
					parameter.iRMB = GamePlatform.Instance().GetPrice(24713);
					parameter.iInfullID = GamePlatform.Instance().GetInfullId(24713);
					GamePlatform.Instance().SetInfullParam(parameter);
					GamePlatform.Instance().Infull();
				}
				
				// Both purchase paths close the panel with FleetingLeaveScene after starting their
				// flow.
				FleetingLeaveScene();
                OnClickMusic();
            }
        }
		
		public void confirmBuy()
		{
			BY_LbPlayerNode playerNode = BY_LbData.GetLbPlayerNode();
			// propInfo starts with 0| and appends the player's current holding of each gift prop,
			// using Money for prop 0. For example, props 0 and 5 give 0|<Money>|<count of 5>|. The
			// string goes to BuyGiftBagReq together with gift id 2, the price, the coin balance
			// and the end time.
			string propInfo = "0|";
			BY_LbData.m_iGiftID = 2;
			for (int i = 0; i < BY_LbData.m_lisGiftBagProp.Count; i++)
			{
				if (BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID == 0)
				{
					propInfo += playerNode.Money + "|";
				}
				else
				{
					propInfo += playerNode.GetPropNum(BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID) + "|";
				}
			}
			
			BY_LbHttpMsgReq.BuyGiftBagReq(BY_LbData.m_iGiftID, BY_LbData.m_iGiftBagPrice, playerNode.m_iPokerMoney, BY_LbData.m_iGiftBagEndTime, propInfo);
		}
		
		public bool NeedDownNobelInfo()
		{
			return true;
		}
        #endregion
    }
}
