/*
 * Builds and runs a recharge or exchange shop panel that turns each entry of
 * BY_BuyProfiles.m_listBuyAttri into a clickable goods cell. ChargeGridView wraps one cell's child
 * widgets and fills them from a BuyAttribute, choosing a yuanbao price or a poker-money price by
 * whether iYBNum is positive. BY_LbInfullPanel clones a template cell once per extra config entry,
 * then handles clicks by checking the player's balance and opening a confirm dialog. On confirm,
 * ConfirmBuy sends an exchange request through the item stored in m_waitBuyGood.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerBase.UI;
using PokerUtil;
using Common.Panel;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Common;

namespace Happy_BuYu.Lobby
{
    //充值界面view表示类
    public class ChargeGridView
    {
        public BuyAttribute sysBuyAttri;
        public GameObject goGood;
        public UISprite good_spr;
        public UILabel good_time;
        public UILabel good_name;
        public UILabel good_price;
        public UILabel good_des;
        public UISprite gold_spr;

        /// <summary>
        /// Looks up fixed child names under the cell, so every clone of the template must keep
        /// these children.
        /// </summary>
        public ChargeGridView(GameObject go)
        {
            goGood = go;
            good_spr = go.transform.Find("Sprite").GetComponent<UISprite>();
            good_time = go.transform.Find("Label4").GetComponent<UILabel>();
            good_name = go.transform.Find("Label2").GetComponent<UILabel>();
            good_price = go.transform.Find("Label1").GetComponent<UILabel>();
            good_des = go.transform.Find("Label3").GetComponent<UILabel>();
            gold_spr = go.transform.Find("hl_tk_bkb").GetComponent<UISprite>();
        }
        /// <summary>
        /// A positive iYBNum marks a yuanbao-priced item. It uses the lobby atlas with a fixed icon
        /// and hides the time label. Otherwise the icon comes from the panel's shared atlas, so
        /// iIconID 3 gives "hl_touxiang3".
        /// </summary>
        public void InitGood(BuyAttribute sysSellAttri)
        {
            sysBuyAttri = sysSellAttri;
            //图标
            if (sysSellAttri.iYBNum > 0)
            {
                good_spr.atlas = BY_LbMainMenuPanel.m_LobbyAtlas;
                good_spr.spriteName = "hl_icon_zs";
                good_time.gameObject.SetActive(false);
            }
            else
            {
                good_spr.atlas = BY_LbInfullPanel.m_atlasIcon;
                good_spr.spriteName = "hl_touxiang" + sysSellAttri.iIconID;
                good_time.gameObject.SetActive(true);
            }
            //标题
            good_name.text = sysSellAttri.strIconName;
            //说明
            good_des.text = sysSellAttri.strDescription;
            //价格
            if (sysSellAttri.iYBNum > 0)
            {
                gold_spr.spriteName = "hl_tk_yubao";
                good_price.text = sysSellAttri.iYBNum.ToString();
            }
            else
            {
                gold_spr.spriteName = "hl_tk_bkb";
                good_price.text = sysSellAttri.iPokerMoney.ToString();
            }
        }
        public void Show()
        {
            goGood.SetActive(true);
        }

        public void Hide()
        {
            goGood.SetActive(false);
        }
    }

    public class BY_LbInfullPanel : BasePanel
    {
        private List<ChargeGridView> m_lisInfullView = new List<ChargeGridView>();
        public UIButton close_btn;
        private GameObject m_goGoodView;
        public UITable ShopGridTable;
        /// <summary>
        /// Set only after a click passes the balance checks, and read back by ConfirmBuy.
        /// </summary>
        private ChargeGridView m_waitBuyGood; //准备购买的物品
        /// <summary>
        /// Static so ChargeGridView.InitGood can reach the atlas taken from the template cell.
        /// </summary>
        public static UIAtlas m_atlasIcon;

        public static string SHOW_INFULL = "ShowRecharge";

        public override void Start()
        {
            base.Start();

            //道具
            m_goGoodView = PokerUtil.TransforUtil.GetBone("CHooseA", transform).gameObject;

            // Hides the panel at startup, so the first SetVisible(true) passes the early-return
            // check and builds the cells.
            SetVisible(false);
            m_lisInfullView.Clear();
        }
        public void SetVisible(bool bVisible)
        {
            // Nothing happens when the state is unchanged, so reopening an open panel does not
            // rebuild it.
            if (gameObject.activeSelf == bVisible)
            {
                return;
            }
            if (bVisible)
            {
                // Cells are filled before activation so the table lays them out with their
                // content.
                InitInfullPanel();
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        private void InitInfullPanel()
        {
            if (BY_BuyProfiles.m_listBuyAttri.Count == 0)
            {
                Debug.LogError("InitInfullPanel 无充值配置");
                return;
            }
            //only load once
            if (m_lisInfullView.Count == 0)
            {
                ChargeGridView infullView = new ChargeGridView(m_goGoodView);
                m_lisInfullView.Add(infullView);

                // Captured before any InitGood call changes the sprite, so it holds the template's
                // original atlas.
                m_atlasIcon = infullView.good_spr.atlas;

                AddClick(infullView.goGood);
            }
            else
            {
                return;
            }

            // Right after the template is added the list holds one view, so 4 config entries give
            // iDis = 3 clones.
            int iDis = BY_BuyProfiles.m_listBuyAttri.Count - m_lisInfullView.Count;
            if (iDis > 0)
            {
                //参照创建新的
                for (int i = 0; i < iDis; i++)
                {
                    GameObject goNewChargeGood = MonoBehaviour.Instantiate(m_goGoodView) as GameObject;
                    ChargeGridView newInfullView = new ChargeGridView(goNewChargeGood);
                    m_lisInfullView.Add(newInfullView);

                    // Clones sit under the template's parent so the same table lays them out.
                    // Scale is reset to one after reparenting.
                    newInfullView.goGood.transform.parent = m_goGoodView.transform.parent;
                    newInfullView.goGood.transform.localScale = new Vector3(1, 1, 1);
                    AddClick(newInfullView.goGood);
                }
            }
            else if (iDis < 0)
            {
                for (int i = m_lisInfullView.Count - 1; i >= m_lisInfullView.Count + iDis; i--)
                {
                    m_lisInfullView[i].Hide();
                }
            }

            int iIndex = 0;
            // Views are matched to config entries by position, so the list needs at least as many
            // views as entries.
            foreach (var item in BY_BuyProfiles.m_listBuyAttri)
            {
                m_lisInfullView[iIndex].InitGood(item);
                m_lisInfullView[iIndex].Show();

                iIndex++;
            }

            // Asks the table to lay the cells out again after they change.
            ShopGridTable.GetComponent<UITable>().repositionNow = true;
        }

        protected override void OnClick(GameObject go)
        {
            //关闭按钮
            if (go == close_btn.gameObject)
            {
                SetVisible(false);
                OnClickMusic();
                return;
            }
            //购买按钮
            foreach (var item in m_lisInfullView)
            {
                if (go == item.goGood)
                {
                    // Cleared first, so a click that fails a balance check leaves no earlier item
                    // pending.
                    m_waitBuyGood = null;
                    OnClickMusic();
                    //元宝数量 检查
                    if (item.sysBuyAttri.iYBNum > 0)
                    {
                        // Yuanbao items compare against the player's prop 1 count. Other items
                        // compare against m_iPokerMoney, and a shortfall opens a box whose button
                        // runs GamePlatform.Infull.
                        if (BY_LbData.m_pLbPlayerNode.GetPropNum(1) < item.sysBuyAttri.iYBNum)
                        {
                            BY_TipsPanel.Instance.DisplaySubTips("元宝数量不足，无法兑换");
                            return;
                        }
                    }
                    else if (BY_LbData.m_pLbPlayerNode.m_iPokerMoney < item.sysBuyAttri.iPokerMoney)
                    {
                        //充值 提示
                        BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(EmTips.ChargeExchageTips), GamePlatform.Instance().Infull);
                        return;
                    }

                    m_waitBuyGood = item;

                    // ConfirmBuy is passed as the callback and receives the price back as iPrice.
                    BY_ConfirmBuyPanel.Instance.ShowConfirmBuy(item.good_spr, item.sysBuyAttri.iPokerMoney, item.sysBuyAttri.iYBNum, item.good_name.text, item.good_des.text, false, ConfirmBuy);
                    return;
                }
            }
        }

        private void ConfirmBuy(int iPrice)
        {
            // Guards against a confirm that arrives when no item passed the checks.
            if (m_waitBuyGood == null)
            {
                Debug.LogError("ConfirmBuy m_waitBuyGood == null");
                return;
            }

            if(m_waitBuyGood.sysBuyAttri.iYBNum == 0)
            {
                // A true result from MsgTypeWhetherSendReq(9) stops the call and no request is
                // sent.
                if (BY_LbHttpMsgReq.MsgTypeWhetherSendReq(9))
                {
                    return;
                }
                // The amount is scaled by 1000, so a price of 5 sends 5000.
                BY_LbHttpMsgReq.SendExchangeHappyPointReq(iPrice * 1000);
            }
            else
            {
                // The yuanbao path sends its request without item or price arguments.
                BY_JalberoWebCmd.SendYBExchangeMoneyReq();
            }
        }
    }
}
