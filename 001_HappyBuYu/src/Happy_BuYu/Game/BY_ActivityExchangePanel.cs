/*
 * Shows three fixed activity exchange options and sends a buy request for the chosen one. Start
 * gathers the numbered buttons and labels into three parallel lists, so index i in each list and
 * in the table item's m_arrActivityBuyPrice all refer to the same option. Init fills the labels
 * and shows the panel. A confirm click checks the prop 622 cap and the prop 5 balance, then sends
 * message 100 and hides the panel. A close click runs the callback passed to SetConfirmFun, then
 * hides. Hiding always clears that callback, so it runs at most once per showing and must be set
 * again before each one.
 */
using System.Collections.Generic;
using Common.Panel;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;
using PokerBase.UI;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_ActivityExchangePanel : BasePanel
    {
        public UIButton close_btn;
        public UIButton confirm1_btn;
        public UIButton confirm2_btn;
        public UIButton confirm3_btn;
        public UILabel activityMoney1_lab;
        public UILabel activityMoney2_lab;
        public UILabel activityMoney3_lab;
        public UILabel snowBall1_lab;
        public UILabel snowBall2_lab;
        public UILabel snowBall3_lab;

        private bool bInit = false;
        /// <summary>
        /// Callback run on a close click. SetVisible(false) nulls it, so it is lost on any hide,
        /// including the hide after a purchase.
        /// </summary>
        private MessageCallBack m_funConfirm;
        private List<UIButton> m_lisConfirmBtn = new List<UIButton>();
        private List<UILabel> m_lisActivityMoneyLab = new List<UILabel>();
        private List<UILabel> m_lisSnowBallLab = new List<UILabel>();

        public override void Start()
        {
            base.Start();
            // The order of these adds sets the index pairing: button i, its money label and its
            // other label all map to price entry i.
            m_lisConfirmBtn.Add(confirm1_btn);
            m_lisConfirmBtn.Add(confirm2_btn);
            m_lisConfirmBtn.Add(confirm3_btn);
            m_lisActivityMoneyLab.Add(activityMoney1_lab);
            m_lisActivityMoneyLab.Add(activityMoney2_lab);
            m_lisActivityMoneyLab.Add(activityMoney3_lab);
            m_lisSnowBallLab.Add(snowBall1_lab);
            m_lisSnowBallLab.Add(snowBall2_lab);
            m_lisSnowBallLab.Add(snowBall3_lab);

            // The panel stays hidden until Init is called.
            gameObject.SetActive(false);
        }

        public void SetVisible(bool bVisible)
        {
            if (!bVisible)
            {
                m_funConfirm = null;
            }
            gameObject.SetActive(bVisible);
        }
        public void SetConfirmFun(MessageCallBack m_funConfirm)
        {
            this.m_funConfirm = m_funConfirm;
        }
        public void Init()
        {
            if (!bInit)
            {
                BY_GameTableItem tableitem = GDUtil.tableItem as BY_GameTableItem;
                // The loop bound is the button count (3), so m_arrActivityBuyPrice must hold at
                // least three entries. For example, price 10 with m_iActivityBuyNum 5 gives the
                // money label "10" and the other label "50" followed by prop 622's name.
                for (int i = 0; i < m_lisConfirmBtn.Count; i++)
                {
                    m_lisActivityMoneyLab[i].text = tableitem.m_arrActivityBuyPrice[i].ToString();
                    m_lisSnowBallLab[i].text = tableitem.m_arrActivityBuyPrice[i] * tableitem.m_iActivityBuyNum
                                               + BY_PropManage.GetPropDes(622).GetPropName();
                }
            }
            SetVisible(true);
        }

        protected override void OnClick(GameObject go)
        {
            if (go == close_btn.gameObject)
            {
                // The callback has to run before SetVisible(false), because that call clears it.
                if (m_funConfirm != null)
                {
                    m_funConfirm();
                }
                SetVisible(false);
            }
            else
            {
                //activity exchange
                for (int i = 0; i < m_lisConfirmBtn.Count; i++)
                {
                    // Buttons are matched by GameObject reference, and the loop stops at the first
                    // match.
                    if (go == m_lisConfirmBtn[i].gameObject)
                    {
                        BY_GameTableItem tableitem = GDUtil.tableItem as BY_GameTableItem;
                        ConfirmActivityExchange(tableitem.m_arrActivityBuyPrice[i], tableitem.m_iActivityBuyNum);
                        break;
                    }
                }
            }
        }

        //activity exchange
        private void ConfirmActivityExchange(int iActivityBuyPrice, int iActivityBuyNum)
        {
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            // The cap is checked before the balance. Example: holding 95, price 10, num 1, max 100
            // gives 105 > 100, so a message box is shown and no request is sent. Otherwise prop 5
            // must be at least the price.
            if ((myPlayer.GetPropNum(622) + iActivityBuyPrice * iActivityBuyNum)
                > BY_PropManage.GetPropMaxNum(622))
            {
                BY_MessageBoxPanel.Instance.NormalBox(BY_PropManage.GetPropDes(622).GetPropName()
                                                      + "达到数量上限,无法继续获得", -1);
                return;
            }
            else if (myPlayer.GetPropNum(5) < iActivityBuyPrice)
            {
                BY_MessageBoxPanel.Instance.NormalBox("活动币不足，其他房间捕鱼得免费活动币", -1);
                return;
            }

            // The request names prop 622, with a quantity and cost both equal to the price and
            // cost type 3. It is sent as message 100 on the fish child key. The panel then hides
            // at once, without waiting for a reply.
            BuyPropReq buyProp = new BuyPropReq();
            buyProp.usBuyPropID = 622;
            buyProp.usBuyPropNum = (ushort)iActivityBuyPrice;
			buyProp.cCostType = 3;
            buyProp.uiCostMoney = (uint)iActivityBuyPrice;
            DispatcherUtil.SendMsg(100, buyProp, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            SetVisible(false);
        }
    }
}
