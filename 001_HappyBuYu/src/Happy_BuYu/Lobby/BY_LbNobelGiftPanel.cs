/*
 * Shows the noble gift bag using the same two-phase show as the month-card panel, but with gift id
 * 1. A show request before Init only calls GetGiftBagReq and waits, and Init then fills the prop
 * slots from BY_LbData and replays the show. Visibility is toggled by activating the GameObject
 * directly rather than through scene tweens, and SetVisible ignores calls that match the current
 * activeSelf. InitTimeInfo switches between the buy button and a days-left count.
 */
using UnityEngine;
using PokerCommon.Util;
using PokerBase.UI;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Lobby
{
    ///<summary>
    /// 捕鱼高贵礼包面板
    /// LoadType:LOAD_ALL - 预制体自带的UI元素所有的界面类型（所有界面没有特别注明的）
    ///</summary>
    public class BY_LbNobelGiftPanel : BasePanel
    {
        #region 成员定义
        public UIButton close_btn;
        public UIButton confirm_btn;

        public UILabel prop_1_lab;
        public UISprite prop_1_spr;
        public UILabel prop_3_lab;
        public UISprite prop_3_spr;
        public UILabel prop_4_lab;
        public UISprite prop_4_spr;
        public UILabel prop_5_lab;
        public UISprite prop_5_spr;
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
            // Start then hides the panel through SetVisible before clearing the flags. activeSelf
            // is true while Start runs, so the guard passes and the object is deactivated.
            base.Start();
            //初始隐藏
            SetVisible(false);
            m_bInit = false;
            m_bWaitForShow = false;
        }

        /// <summary>
        /// 设置显示状态
        /// </summary>
        public void SetVisible(bool bVisible)
        {
            // Returns when the panel is already in the requested state. Once the panel is visible,
            // repeated shows neither re-activate it nor rerun InitTimeInfo.
            if (gameObject.activeSelf == bVisible)
            {
                return;
            }

            if (bVisible)
            {
                // Before Init the object stays inactive, so another call in that window passes the
                // guard and sends another GetGiftBagReq.
                if (!m_bInit)
                {
                    m_bWaitForShow = true;
                    BY_LbHttpMsgReq.GetGiftBagReq();
                    return;
                }

                this.gameObject.SetActive(true);
                InitTimeInfo();
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }

        public void Init()
        {
            Debug.Log("BY_LbNobelGiftPanel Init");
            m_bInit = true;

            // Gift id 1 is set before the slots are filled. Props take slots from 1 and daily
            // rewards follow; for example, 2 props and 1 reward fill slots 1–3. Every index from 4
            // on lands on prop_5.
            int index = 0;
            BY_LbData.m_iGiftID = 1;
            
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
                SetProp(index, BY_LbData.m_lisGiftBagReProp[i].iPropID, BY_LbData.m_lisGiftBagReProp[i].iReceiveNum, 1);
            }

            // The flag is cleared before SetVisible(true), so the replay activates the panel
            // instead of requesting again.
            if (m_bWaitForShow)
            {
                m_bWaitForShow = false;
                SetVisible(true);
            }
            InitTimeInfo();
        }

        public void InitTimeInfo()
        {
            BY_LbData.m_iGiftID = 1;
            
            if (BY_LbData.m_iGiftBagEndTime > BY_GlobalData.g_iServerTime)
            {
                this.confirm_btn.gameObject.SetActive(false);
                this.left_day_lab.gameObject.SetActive(true);
                this.left_day_lab2.gameObject.SetActive(true);
                // Days remaining is the truncated TimeSpan.Days plus one: 0.3 days left shows 1,
                // and 1.9 days left shows 2.
                int time = (BY_GlobalMethod.GetTimeByTimestamp(BY_LbData.m_iGiftBagEndTime) - BY_GlobalMethod.GetTimeByTimestamp(BY_GlobalData.g_iServerTime)).Days;
                left_day_lab2.text = (time + 1) + "";
            }
            else
            {
                this.confirm_btn.gameObject.SetActive(true);
                this.left_day_lab.gameObject.SetActive(false);
                this.left_day_lab2.gameObject.SetActive(false);
            }
        }

        public void WhetherGuidance()
        {
            BY_LbData.m_iGiftID = 1;
            // When both the start and end times are -1 and login has not succeeded,
            // m_iLastPromptDay is updated to the local DayOfYear whenever it differs. This uses
            // local time, unlike the UTC stamps in the menu panel.
            if (   BY_LbData.m_iGiftBagStartTime == -1 
                && BY_LbData.m_iGiftBagEndTime == -1
                && !BY_GlobalData.g_bLoginSuccess 
            )
            {
                int day = System.DateTime.Now.DayOfYear;
                if (day != m_iLastPromptDay)
                {
                    this.m_iLastPromptDay = day;
                }
            }
        }
        
        private void SetProp(int index, int propid, int num, int rightType)
        {
            // propid is replaced before any use, so for prop 312 both the sprite and the name come
            // from 222.
            if (propid == 312)
            {
                propid = 222;
            }

            UILabel lab;
            UISprite spr;

            // Slot 1 uses prop_1, 2 uses prop_3, 3 uses prop_4, and any other index uses prop_5.
            if (index == 1)
            {
                spr = this.prop_1_spr;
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
            else
            {
                spr = this.prop_5_spr;
                lab = this.prop_5_lab;
            }

            // Sprites are not resized with MakePixelPerfect here. Prop 0 gets the points wording,
            // and rightType 1 adds a per-day suffix.
            if (propid == 0)
            {
                spr.spriteName = "prop_" + propid;
                if (rightType == 0)
                {
                    lab.text = num + "点";
                }
                else
                {
                    lab.text = num + "点/天";
                }
            }
            else
            {
                spr.spriteName = "prop_" + propid;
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
            //关闭
            if (go == this.close_btn.gameObject)
            {
                this.SetVisible(false);
                OnClickMusic();
            }
            //购买
            else if (go == this.confirm_btn.gameObject)
            {
                // Confirm hides the panel the same way close does, but without the click sound.
                SetVisible(false);
            }
        }

        private void confirmBuy()
        {
            BY_LbPlayerNode playerNode = BY_LbData.GetLbPlayerNode();
            // Builds the same 0|-prefixed holdings string as the month card, with gift id 1, and
            // sends it to BuyGiftBagReq together with the price, the coin balance and the end
            // time.
            string propInfo = "0|";
            BY_LbData.m_iGiftID = 1;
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

        //是否需要下载高贵礼包信息（只在展示界面时调用）
        public bool NeedDownNobelInfo()
        {
            return true;
        }
        #endregion
    }
}
