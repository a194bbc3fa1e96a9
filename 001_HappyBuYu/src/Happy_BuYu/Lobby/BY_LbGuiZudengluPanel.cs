/*
 * Shows the noble daily-login reward card while the gift bag is active and unclaimed today, and
 * claims it on button press. Init decides visibility and fills two labels from
 * BY_LbData.m_lisGiftBagReProp. The claim button builds the same '|'-joined holdings string as
 * BY_LbGainPanel's NOBEL branch, marks the day claimed and requests gift 1.
 */
using Happy_BuYu.GlobalVO;
using PokerBase.UI;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public class BY_LbGuiZudengluPanel : BasePanel
    {
        public UIButton liqu_btn;
        public UISprite info1;
        public UILabel Labe1;
        public UISprite info2;
        public UILabel Labe2;

        public override void Start()
        {
            base.Start();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Uses the same gate as BY_LbGainPanel.WhetherNobelReceive. The currency entry (ID 0)
        /// shows as an amount per day; any other entry sets info2's icon and a name×count per day,
        /// and a later one overwrites an earlier one.
        /// </summary>
        public void Init()
        {
            if (BY_GlobalData.g_iServerTime < BY_LbData.m_iGiftBagEndTime && !BY_LbData.m_bTodayGetBagProp)
            {
                this.SetVisible(true);
                for (int i = 0; i < BY_LbData.m_lisGiftBagReProp.Count; i++)
                {
                    if (BY_LbData.m_lisGiftBagReProp[i].iPropID == 0)
                    {
                        Labe1.text = BY_LbData.m_lisGiftBagReProp[i].iReceiveNum + "点/天";
                    }
                    else
                    {
                        info2.spriteName = "prop_" + BY_LbData.m_lisGiftBagReProp[i].iPropID;
                        Labe2.text = BY_PropManage.GetPropDes(BY_LbData.m_lisGiftBagReProp[i].iPropID).GetPropName() + "X" + BY_LbData.m_lisGiftBagReProp[i].iReceiveNum + "/天";
                    }
                }
            }
            else
            {
                this.SetVisible(false);
            }
        }
        /// <summary>
        /// 设置显示或隐藏
        /// </summary>
        public void SetVisible(bool bShow)
        {
            // Toggles the GameObject directly and sets m_status by hand, without EnterScene or
            // LeaveScene.
            if (bShow)
            {
                gameObject.SetActive(true);
                m_status = PanelStatus.ALREADY_ENTER_SCREEN;
            }
            else
            {
                gameObject.SetActive(false);
                m_status = PanelStatus.ALREADY_LEAVE_SCREEN;
            }
        }
        protected override void OnClick(GameObject go)
        {
            Debug.Log("OnClick:" + go);
            if (go == liqu_btn.gameObject)
            {
                // Hidden before the request is sent; m_bTodayGetBagProp then keeps Init from
                // showing it again.
                this.SetVisible(false);
                OnClickMusic();
                BY_LbPlayerNode node = BY_LbData.GetLbPlayerNode();
                string str_prop = string.Empty;
                //检测道具，防止外挂
                for (int i = 0; i < BY_LbData.m_lisGiftBagReProp.Count; i++)
                {
                    if (BY_LbData.m_lisGiftBagReProp[i].iPropID == 0)
                    {
                        str_prop = str_prop + node.Money + "|";
                    }
                    else
                    {
                        str_prop = str_prop + node.GetPropNum(BY_LbData.m_lisGiftBagReProp[i].iPropID) + "|";
                    }
                }
                BY_LbData.m_bTodayGetBagProp = true;
                // Gift ID 1 is passed directly here rather than read from BY_LbData.m_iGiftID.
                BY_LbHttpMsgReq.SendGetGiftBagReq(1, str_prop);
            }
        }
    }
}
