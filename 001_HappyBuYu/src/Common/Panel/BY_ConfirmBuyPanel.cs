/*
 * Shows a purchase confirmation dialog. One overload fills it from a given sprite and prices, and
 * the other from the buy-profile entry that matches a price. Both overloads store a callback and a
 * price, and the confirm button calls that callback with the stored price and then hides the
 * dialog. Both return at once if the dialog is already open, so a second request made while it is
 * showing is dropped. Hiding skips the leave animation: the object is turned off and every tween
 * is reset so that the next open plays from the start.
 */
using Happy_BuYu.GlobalVO;
using PokerBase.UI;
using UnityEngine;
using Happy_BuYu.Common;

namespace Common.Panel
{
    public class BY_ConfirmBuyPanel : BasePanel
    {
        public static BY_ConfirmBuyPanel Instance;
        public UISprite tool_spr;
        public UILabel yellow_lab;
        public UILabel white_lab;
        public UILabel num_lab;
        public UISprite money_spr;
        public UISprite mask_spr;
        public UIButton close_btn;
        public UIButton confirm_btn;

        /// <summary>
        /// Set by either ShowConfirmBuy overload, and called by OnClick with m_iPrice when the
        /// confirm button is pressed.
        /// </summary>
        private MessageCallBack2 m_funConfirm;
        private int m_iPrice;
        public override void Start()
        {
            base.Start();
            Instance = this;
            gameObject.SetActive(false);
        }
        protected override bool SetScaleTween(ref float scaleX, ref float scaleY, ref float duration, ref UITweener.Method method)
        {
            scaleX = 0.01f;
            scaleY = 0.01f;
            duration = 0.55f;
            method = UITweener.Method.Linear;
            return true;
        }

        protected override bool SetAlphaTween(ref float startAlpha, ref float endAlpha, ref float duration, ref UITweener.Method method)
        {
            startAlpha = 0f;
            endAlpha = 1f;
            duration = 0.55f;
            method = UITweener.Method.EaseInOut;

            return true;
        }
        /// <summary>
        /// 显示并填充购买界面
        /// </summary>
        /// <param name="spr">物品图标</param>
        /// <param name="yb_num">物品价格</param>
        /// <param name="confun">确认购买回调方法</param>
        public void ShowConfirmBuy(UISprite spr, int poker_money, int yb_num, string name, string desc, bool bSpeBuy, MessageCallBack2 confun)
        {
            if (gameObject.activeSelf)
                return;

            m_funConfirm = confun;

            // A positive yb_num takes priority over poker_money and always shows the coin icon.
            // Otherwise the price shows as "￥" with no icon only in RMB mode when bSpeBuy is
            // false.
            if (yb_num > 0)//流水鱼宝
            {
                m_iPrice = yb_num;
                money_spr.spriteName = "hl_tk_yubao";
                money_spr.gameObject.SetActive(true);
                num_lab.text = m_iPrice.ToString();
            }
            else
            {
                m_iPrice = poker_money;
                money_spr.spriteName = "hl_tk_bkb";
                if (bSpeBuy == false && GamePlatform.Instance().m_bRMBInfull)
                {
                    money_spr.gameObject.SetActive(false);
                    num_lab.text = "￥" + m_iPrice;
                }
                else
                {
                    money_spr.gameObject.SetActive(true);
                    num_lab.text = m_iPrice.ToString();
                }
            }

            tool_spr.atlas = spr.atlas;
            // Keeps the source sprite's aspect ratio at the dialog's fixed height; for example, an
            // 80x40 source at height 60 gives width 120.
            tool_spr.width = (int)(tool_spr.height * ((float)spr.width / (float)spr.height));//根据旧的XY比，计算出新物体宽度
            tool_spr.spriteName = spr.spriteName;

            yellow_lab.text = name;
            white_lab.text = ExtensionUtil.RemoveEmoji(desc);
            SetVisible(true);
        }

        /// <summary>
        /// 显示并填充购买界面
        /// </summary>
        /// <param name="iPokerMoney">物品波克币价格</param>
        /// <param name="confun">回调</param>
        public void ShowConfirmBuy(int iPokerMoney, MessageCallBack2 confun)
        {
            if (gameObject.activeSelf)
                return;

            // Uses the first profile entry whose price matches; if none matches, nothing is shown
            // and the earlier callback stays in place.
            foreach (var tem in BY_BuyProfiles.m_listBuyAttri)
            {
                if (tem.iPokerMoney == iPokerMoney)
                {
                    m_funConfirm = confun;
                    m_iPrice = tem.iPokerMoney;
                    // In RMB mode the price is shown as "￥" plus the number, with no coin icon.
                    if (Happy_BuYu.Common.GamePlatform.Instance().m_bRMBInfull)
                    {
                        money_spr.gameObject.SetActive(false);
                        num_lab.text = "￥" + m_iPrice;
                    }
                    else
                    {
                        money_spr.gameObject.SetActive(true);
                        num_lab.text = m_iPrice.ToString();
                    }

                    tool_spr.spriteName = "hl_touxiang" + tem.iIconID;
                    yellow_lab.text = tem.strIconName;
                    string toolString_withInfo = string.Empty;
                    // Builds the reward line, adding the activity coins only while the activity is
                    // on. For example, 10 military points and 5 activity coins give "赠10军功，5活动币",
                    // while activity coins alone give "赠5活动币".
                    if (tem.iGiveMilitaryVal>0)
                    {
                        toolString_withInfo += "赠" + tem.iGiveMilitaryVal + "军功";
                    }
                    if (BY_ActivityProfiles.bActivityMoneyPresent&&tem.iGiveActivityVal > 0)
                    {
                        if (toolString_withInfo == string.Empty)
                            toolString_withInfo += "赠" + tem.iGiveActivityVal + "活动币";
                        else
                            toolString_withInfo += "，" + tem.iGiveActivityVal + "活动币";
                    }
                    white_lab.text = toolString_withInfo;
                    mask_spr.gameObject.SetActive(false);
                    SetVisible(true);
                    break;
                }
            }
        }
        public void SetVisible(bool bVisible)
        {
            if (bVisible)
                EnterScene();
            else
            {
                // Hides the dialog at once and sets the status to already-left, instead of playing
                // the leave animation.
                m_status = PanelStatus.ALREADY_LEAVE_SCREEN;
                gameObject.SetActive(false);
                if (m_tweenScale != null)
                    m_tweenScale.ResetToBeginning();
                if (m_tweenPosition != null)
                    m_tweenPosition.ResetToBeginning();
                if (m_tweenAlpha != null)
                    m_tweenAlpha.ResetToBeginning();
            }
        }
        protected override void OnClick(GameObject go)
        {
            if (go == confirm_btn.gameObject)
            {
                OnClickMusic();
                // The callback runs before the dialog hides, and the dialog hides whether or not a
                // callback was set.
                if (m_funConfirm == null)
                    Debug.LogError("确定购买 m_funConfirm == null");
                else
                    m_funConfirm(m_iPrice);
                SetVisible(false);
            }
            else if (go == close_btn.gameObject)
            {
                OnClickMusic();
                SetVisible(false);
            }
        }
    }
}
