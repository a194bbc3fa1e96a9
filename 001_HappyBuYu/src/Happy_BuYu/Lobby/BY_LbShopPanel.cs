/*
 * Drives a set of lobby panels built on BasePanel: a shop whose tiles are built from
 * BY_BuyProfiles.m_listBuyAttri, a cannon strengthen panel, a study panel, a top user bar with
 * timed stamina refill, and a wait overlay that locks input while requests are pending. The shop
 * is built lazily on its first show. It wraps the scene template as tile 0 and clones it for every
 * further config entry. A tile click runs checks, stores the tile in m_waitBuyGood and opens
 * BY_ConfirmBuyPanel. That panel calls ConfirmBuy, which sends an exchange or buy request or hands
 * the purchase to GamePlatform.Infull. The static atlas that the shop captures is read back by
 * GoodView.InitInfull, so the shop must initialise before any tile is filled.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerBase.UI;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;
using PokerUtil;
using PokerCommon.Util;
using Common.Panel;
using Happy_BuYu.Lobby;

namespace Happy_BuYu.Lobby {
    /// <summary>
    /// Shop panel. It is hidden at Start and fills its tiles from the buy config the first time it
    /// is shown. Between a tile click and the confirm callback it holds one pending purchase.
    /// </summary>
    public class BY_LbShopPanel : BasePanel
    {
        /// <summary>
        /// Overlay that SetMaskVisible toggles; BY_MilitaryRankUpPanel reaches it through the
        /// delegate registered in Start.
        /// </summary>
        public UISprite mask_spr;

        /// <summary>
        /// Tile views. Index 0 wraps the scene template and the rest are its clones. The list only
        /// grows: when the config shrinks, surplus tiles are hidden rather than destroyed.
        /// </summary>
        private List<GoodView> m_lisGoodsView = new List<GoodView>();

        public UIButton close_btn;

        public UIButton military_rank_btn;

        public UISprite mr_bar_spr;

        public UILabel mr_num_lab;

        public UILabel next_mr_lab;

        public UISprite mr_spr;

        public UISprite next_mr_spr;

        /// <summary>
        /// Template tile found under this transform at Start; clones copy it and are parented
        /// beside it so they share the same table.
        /// </summary>
        private GameObject m_goGoodView;

        public UIPanel ShopGridView;

        public UITable ShopGridTable;

        /// <summary>
        /// Tile that passed every check in OnClick and that ConfirmBuy acts on. It is cleared at
        /// the start of each tile click, so a click that fails a check leaves nothing pending.
        /// </summary>
        private GoodView m_waitBuyGood;

        /// <summary>
        /// Set only once InitShopPanel has filled tiles from a non-empty config; until then
        /// SetVisible(true) keeps routing through initialisation.
        /// </summary>
        private bool m_bInit;

        /// <summary>
        /// Remembers that a show request triggered initialisation, so InitShopPanel can replay it
        /// once tiles exist.
        /// </summary>
        private bool m_bWaitForShow;

        private BuyAttribute m_speBuy = null;

        /// <summary>
        /// Atlas of the template's good_spr2, captured on the first InitShopPanel call. InitInfull
        /// assigns it to good_spr2 for currency and head-icon goods, so it must be set before any
        /// tile is filled.
        /// </summary>
        public static UIAtlas m_atlasIcon;

        public BY_LbShopPanel()
        {
        }

        public static string SHOW_SHOP = "ShowShop";
        public static string SHOW_MASK = "ShowMask";

        public override void Start()
        {
            base.Start();

            // The template must exist before InitShopPanel runs, because the first init wraps it
            // as tile 0 and every clone copies it.
            m_goGoodView = TransforUtil.GetBone("CHooseA", transform).gameObject;

            m_bInit = false;
            m_bWaitForShow = false;

            // Registers SetMaskVisible as the mask callback of the military rank up panel, so that
            // panel can show or hide this shop's mask.
            global::Common.Panel.BY_MilitaryRankUpPanel.Instance.SetMaskFun(SetMaskVisible);

            // The panel starts inactive; Display or SetVisible(true) is the way in.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Entry scale runs from 1% to full over 0.55 s with a linear curve. Its duration matches
        /// the alpha tween below, so the grow and the fade finish together.
        /// </summary>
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

        public void Display()
        {
            Display(false);
        }

        /// <summary>
        /// With bDown, the grid's scroll panel is sprung toward local position (0, 185, 0) with
        /// strength 9, on top of the normal show.
        /// </summary>
        public void Display(bool bDown)
        {
            SetVisible(true);

            if (bDown)
            {
                SpringPanel.Begin(ShopGridView.gameObject, new Vector3(0f, 185f, 0f), 9f);
            }
        }

       /// <summary>
       /// The first show goes through InitShopPanel, which calls back into this method once m_bInit
       /// is true. Later shows refresh the rank bar and play the enter tween. With an empty config,
       /// init returns early and the panel never appears; the request stays remembered in
       /// m_bWaitForShow.
       /// </summary>
       public void SetVisible(bool bVisible)
        {
            if (bVisible)
            {
                if (!m_bInit)
                {
                    m_bWaitForShow = true;
                    InitShopPanel();
                }
                else
                {
                    UpdateMilitaryRankLevel();

                    EnterScene();
                }
            }
            else
            {
                LeaveScene();
            }
        }

        /// <summary>
        /// Type 0 hides the mask, but only while the shop itself is active. Any other type shows it
        /// if it is hidden.
        /// </summary>
        public void SetMaskVisible(int iType)
        {
            if(iType == 0)
            {
                if (gameObject.activeSelf)
                {
                    mask_spr.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!mask_spr.gameObject.activeSelf)
                {
                    mask_spr.gameObject.SetActive(true);
                }
            }
        }

        public void InitShopPanel()
        {
            // Returning here leaves m_bInit false, so every later show retries initialisation.
            if(BY_BuyProfiles.m_listBuyAttri.Count == 0)
            {
                Debug.Log("InitShopPanel 商店没有东西 无充值配置");
                return;
            }

            // Only on the first call: the template becomes tile 0 and its icon atlas is captured
            // for InitInfull.
            if(m_lisGoodsView.Count == 0)
            {
                GoodView goodView = new GoodView(m_goGoodView);

                m_atlasIcon = goodView.good_spr2.atlas;

                m_lisGoodsView.Add(goodView);
                AddClick(goodView.goGood);
            }

            // Difference between config size and tile count. For example, 5 entries and 1 tile
            // clone 4 more, while 3 entries and 5 tiles hide indices 4 and 3.
            int iDynamicNum = BY_BuyProfiles.m_listBuyAttri.Count - m_lisGoodsView.Count;
            if (iDynamicNum > 0)
            {
                for (int i = 0; i < iDynamicNum; ++i)
                {
                    // Clones the template as it currently stands, so each clone starts with tile
                    // 0's children and components.
                    GameObject goGood = UnityEngine.GameObject.Instantiate(m_goGoodView) as UnityEngine.GameObject;
                    GoodView goodView = new GoodView(goGood);

                    m_lisGoodsView.Add(goodView);
                     goodView.goGood.transform.parent = m_goGoodView.transform.parent;
					// Setting transform.parent keeps the world transform, which can change
					// localScale under the new parent, so the scale is reset to 1 after
					// reparenting.
					goodView.goGood.transform.localScale = new Vector3(1f,1f,1f);
                    AddClick(goodView.goGood);
                }
            }
            else if (iDynamicNum < 0)
            {
                // Walks from the last tile down to index Count + iDynamicNum. With 5 tiles and
                // iDynamicNum of -2, it hides 4 and 3 and keeps the first three.
                for (int i = m_lisGoodsView.Count - 1; i >= m_lisGoodsView.Count + iDynamicNum; --i)
                {
                    m_lisGoodsView[i].Hide();
                }
            }

            // Tiles are filled in config order. iIndex counts only filled tiles, so a skipped
            // entry does not leave a gap.
            int iIndex = 0;
            foreach (BuyAttribute attriTemp in BY_BuyProfiles.m_listBuyAttri)
            {
                if (attriTemp == m_speBuy)
                    continue;

                m_lisGoodsView[iIndex].InitInfull(attriTemp, false);
                m_lisGoodsView[iIndex].Show();

                ++iIndex;
            }
            // Asks the UITable to lay out its children again after tiles were shown, hidden or
            // refilled.
            ShopGridTable.GetComponent<UITable>().repositionNow = true;

            m_bInit = true;

            // Replays the pending show. Because m_bInit is now true, the second SetVisible call
            // takes the refresh-and-enter branch.
            if(m_bWaitForShow)
            {
                m_bWaitForShow = false;
                SetVisible(true);
            }
        }

        public void UpdateMilitaryRankLevel()
        {
            // The rank level is derived from the player's accumulated rank value. Level 0 means no
            // rank yet.
            int iLevel = BY_MilitaryRankProfiles.GetMilitaryRankLevel(BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal);

            if (iLevel == 0)
            {
                mr_spr.gameObject.SetActive(false);
            }
            else
            {
                mr_spr.gameObject.SetActive(true);
                // The sprite name is the prefix plus the level; for example, level 3 gives
                // "hl_tools_03".
                mr_spr.spriteName = "hl_tools_0" + iLevel;
            }

            // valMax is the threshold of the level after the current one, and it is the
            // denominator of the bar below.
            int valMax = BY_MilitaryRankProfiles.GetMilitaryRankVal(iLevel + 1);

            // At or above the top level, the bar is drawn full, the label shows the threshold on
            // both sides, and the next-rank icon is hidden.
            if(iLevel >= BY_MilitaryRankProfiles.iMaxMilitaryRankLevel)
            {
                mr_bar_spr.fillAmount = (float)valMax / (float)valMax;
                mr_num_lab.text = valMax + " / " + valMax;

                next_mr_spr.gameObject.SetActive(false);
                next_mr_lab.text = "当前军功已累计到最大值";
            }
            else
            {
                // Progress toward the next level. For example, 1200 of 2000 fills 0.6, and the
                // hint asks for 800 more.
                mr_bar_spr.fillAmount = (float)BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal / (float)valMax;
                mr_num_lab.text = BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal + " / " + valMax;

                next_mr_spr.spriteName = "hl_tools_0" + (iLevel + 1);
                next_mr_lab.text = "[90D3FE]再累积[-] " + (valMax - BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal) +
                    "军功 [90D3FE]可升" + BY_MilitaryRankProfiles.GetMilitaryRankName(iLevel + 1) + "军衔";
            }

            // While double points are on, tiles of happy-point goods (no iYBNum) rebuild their
            // description. This picks up changes to g_lisBuyPointDouble made after the tiles were
            // filled.
            foreach (GoodView goodTemp in m_lisGoodsView)
            {
                if (BY_GlobalData.g_bBuyPointDouble)//判断是否开启双倍
                {
                    if (goodTemp.sysBuyAttri.iYBNum <= 0 && goodTemp.sysBuyAttri.iHappyPoint > 0)
                    {
                        goodTemp.UpdateGoodDes(goodTemp.sysBuyAttri);
                    }
                }

            }
        }

        protected override void OnClick(GameObject go)
        {
            if (go == close_btn.gameObject)
            {
                SetVisible(false);

                OnClickMusic();
            }
            else if (go == military_rank_btn.gameObject)
            {
                // The shop leaves through FleetingLeaveScene, then the rank panel opens with the
                // player's current rank value.
                FleetingLeaveScene();
                OnClickMusic();
                global::Common.Panel.BY_MilitaryRankPanel.Instance.Display(BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal);
            }
            else
            {
                // Tile clicks are checked by payment kind in the same order InitInfull and
                // ConfirmBuy use: iYBNum first, then iHappyPoint, then iGoodsID. Any failing check
                // shows a tip and breaks out with m_waitBuyGood still null.
                foreach (GoodView goodTemp in m_lisGoodsView)
                {
                    if (go == goodTemp.goGood)
                    {
                        OnClickMusic();
                        if (goodTemp.sysBuyAttri == null)
                            break;

                        m_waitBuyGood = null;

                        // Currency goods compare the player's prop 1 count against iYBNum.
                        if(goodTemp.sysBuyAttri.iYBNum > 0)
                        {
                            if(BY_LbData.m_pLbPlayerNode.GetPropNum(1) < goodTemp.sysBuyAttri.iYBNum)
                            {
                                global::Common.Panel.BY_TipsPanel.Instance.DisplaySubTips("元宝数量不足，无法兑换");
                                break;
                            }
                        }
                        else if (goodTemp.sysBuyAttri.iHappyPoint > 0)
                        {
                            // The m_iPokerMoney balance is checked only when the tile is special
                            // or the RMB flag is off. With the flag on, payment goes through
                            // Infull in ConfirmBuy and no balance check runs here.
                            if (goodTemp.bSpeBuy || GamePlatform.Instance().m_bRMBInfull == false)
                            {
                                if (BY_LbData.m_pLbPlayerNode.m_iPokerMoney < goodTemp.sysBuyAttri.iPokerMoney)
                                {
                                    // The message box offers Infull as its action only when
                                    // m_bJalberoLobbyInfull is set; otherwise it just shows the
                                    // tip.
                                    if (GamePlatform.Instance().m_bJalberoLobbyInfull == true)
                                    {
                                        global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(0), GamePlatform.Instance().Infull);
                                    }
                                    else
                                    {
                                        global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(0));
                                    }
                                    break;
                                }
                            }
                        }
                        else if (goodTemp.sysBuyAttri.iGoodsID > 0)
                        {
                            // Props are refused when one more group would pass the cap. For
                            // example, holding 8 with a group of 5 and a cap of 10 gives 13 > 10,
                            // so the click is rejected.
                            if(goodTemp.sysBuyAttri.iGoodsType == 1)
                            {
                                int iMaxNum = BY_PropManage.GetPropMaxNum(goodTemp.sysBuyAttri.iPropID);
                                int iPropNum = BY_LbData.m_pLbPlayerNode.GetPropNum(goodTemp.sysBuyAttri.iPropID);
                                if(iPropNum + goodTemp.sysBuyAttri.iSellGroupNum > iMaxNum)
                                {
                                    global::Common.Panel.BY_TipsPanel.Instance.DisplaySubTips("数量已到上限，无法购买");
                                    break;
                                }
                            }
                            else if(goodTemp.sysBuyAttri.iGoodsType == 2)
                            {
                                // A gun-level equipment is refused once the player's max gun level
                                // reaches the level it grants. Otherwise the equipment is refused
                                // if already owned, or if any owned equipment of the same type has
                                // an equal or larger id.
                                if(BY_EquipmentProfiles.GetEquipmentType(goodTemp.sysBuyAttri.iPropID) == BY_EquipmentProfiles.EQUIPMENT_TYPE.ADD_GUN_LEVEL &&
                                    BY_LbData.m_pLbPlayerNode.m_iMaxGunLev >= BY_EquipmentProfiles.GetEquipmentGunLev(goodTemp.sysBuyAttri.iPropID))
                                {
                                    global::Common.Panel.BY_TipsPanel.Instance.DisplaySubTips("您已开启20级炮台，无需再购买");
                                    break;
                                }
                                else
                                {
                                    if (BY_LbData.m_pLbPlayerNode.GetEquipmentNum(goodTemp.sysBuyAttri.iPropID) > 0)
                                    {
                                        global::Common.Panel.BY_TipsPanel.Instance.DisplaySubTips("您已拥有此勋章，无需再购买");
                                        break;
                                    }
                                    else
                                    {
                                        BY_EquipmentProfiles.EQUIPMENT_TYPE eqType = BY_EquipmentProfiles.GetEquipmentType(goodTemp.sysBuyAttri.iPropID);
                                        bool bFind = false;
                                        foreach (KeyValuePair<uint, EquipmentInfoDef> keyPair in BY_LbData.m_pLbPlayerNode.m_dicEquipment)
                                        {
                                            if(BY_EquipmentProfiles.GetEquipmentType(keyPair.Value.iEquipmentID) == eqType)
                                            {
                                                if(keyPair.Value.iEquipmentID >= goodTemp.sysBuyAttri.iPropID)
                                                {
                                                    global::Common.Panel.BY_TipsPanel.Instance.DisplaySubTips("您已拥有更高等级勋章，无需再购买");
                                                    bFind = true;
                                                    break;
                                                }
                                            }
                                        }

                                        if(bFind)
                                            break;
                                    }
                                }
                            }

                            // Same balance rule as happy-point goods, but this message box always
                            // offers Infull.
                            if (goodTemp.bSpeBuy || GamePlatform.Instance().m_bRMBInfull == false)
                            {
                                if (BY_LbData.m_pLbPlayerNode.m_iPokerMoney < goodTemp.sysBuyAttri.iPokerMoney)
                                {
                                    global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(0), GamePlatform.Instance().Infull);
                                    break;
                                }
                            }
                        }

                        // All checks passed; ConfirmBuy will act on this tile when the confirm
                        // panel calls back.
                        m_waitBuyGood = goodTemp;
                        int iPokerMoney = goodTemp.sysBuyAttri.iPokerMoney;
                        // Currency and happy-point goods show good_spr2 in the confirm panel.
                        // Goods show whichever of good_spr (type 1) or good_spr1 (type 2)
                        // InitInfull made visible.
                        if(goodTemp.sysBuyAttri.iYBNum > 0 || goodTemp.sysBuyAttri.iHappyPoint > 0)
                        {
                            global::Common.Panel.BY_ConfirmBuyPanel.Instance.ShowConfirmBuy(goodTemp.good_spr2, iPokerMoney, goodTemp.sysBuyAttri.iYBNum,
                                goodTemp.good_name.text, goodTemp.good_des.text, goodTemp.bSpeBuy, ConfirmBuy);
                        }
                        else if(goodTemp.sysBuyAttri.iGoodsID > 0)
                        {
                            if (goodTemp.good_spr.gameObject.activeSelf)
                            {
                                global::Common.Panel.BY_ConfirmBuyPanel.Instance.ShowConfirmBuy(goodTemp.good_spr, iPokerMoney, 0,
                                    goodTemp.good_name.text, goodTemp.good_des.text, goodTemp.bSpeBuy, ConfirmBuy);
                            }
                            else
                            {
                                global::Common.Panel.BY_ConfirmBuyPanel.Instance.ShowConfirmBuy(goodTemp.good_spr1, iPokerMoney, 0,
                                    goodTemp.good_name.text, goodTemp.good_des.text, goodTemp.bSpeBuy, ConfirmBuy);
                            }
                        }

                        // Stops the scan after the matching tile, whether or not the purchase went
                        // ahead.
                        break;
                    }
                }
            }
        }

        void ConfirmBuy(int iPrice)
        {
            // Guards against a confirm arriving with no tile pending, for example after a click
            // that failed a check.
            if (m_waitBuyGood == null)
            {
                Debug.LogError("ConfirmBuy m_waitBuyGood == null");
                return;
            }

            // Reset on every confirm and set only for happy-point goods, so any other purchase
            // leaves it at 0.
            BY_GlobalData.g_iBuyPointPokerMoney = 0;

            if (m_waitBuyGood.sysBuyAttri != null)
            {
                if(m_waitBuyGood.sysBuyAttri.iYBNum > 0)
                {
                     // Currency exchange sends a request with no arguments taken from the tile.
                     BY_JalberoWebCmd.SendYBExchangeMoneyReq();
                }
                else if (m_waitBuyGood.sysBuyAttri.iHappyPoint > 0)
                {
                    BY_GlobalData.g_iBuyPointPokerMoney = m_waitBuyGood.sysBuyAttri.iPokerMoney;
                    // Happy-point goods either send an exchange request for iHappyPoint, or fill
                    // an InfullParameter with the point amount and config name and start Infull.
                    if (m_waitBuyGood.bSpeBuy || GamePlatform.Instance().m_bRMBInfull == false)
                    {
                        BY_LbHttpMsgReq.SendExchangeHappyPointReq(m_waitBuyGood.sysBuyAttri.iHappyPoint);
                    }
                    else
                    {
                        InfullParameter param = new InfullParameter();
                        param.iHappyPoint = m_waitBuyGood.sysBuyAttri.iHappyPoint;
                        param.strGoodName = m_waitBuyGood.sysBuyAttri.strIconName;
                        GamePlatform.Instance().SetInfullParam(param);
                        GamePlatform.Instance().Infull();
                    }
                }
                else if (m_waitBuyGood.sysBuyAttri.iGoodsID > 0 &&
                    BY_LbHttpMsgReq.MsgTypeWhetherSendReq(32) == false)
                {
                    int iPropID = m_waitBuyGood.sysBuyAttri.iPropID;
                    int iPropNum = 0;
                    int iPropMaxNum = 0;
                    if (m_waitBuyGood.sysBuyAttri.iGoodsType == 1)
                    {
                        iPropNum = BY_LbData.m_pLbPlayerNode.GetPropNum(iPropID);
                        iPropMaxNum = BY_PropManage.GetPropMaxNum(iPropID);
                    }
                    else
                    {
                        iPropNum = BY_LbData.m_pLbPlayerNode.GetEquipmentNum(iPropID);
                        // Equipment counts are capped at 1, matching the ownership check in
                        // OnClick.
                        iPropMaxNum = 1;
                    }

                    int iHadMoney = BY_LbData.m_pLbPlayerNode.m_iPokerMoney;
                    int iMoney = m_waitBuyGood.sysBuyAttri.iPokerMoney;
                    if (m_waitBuyGood.bSpeBuy || GamePlatform.Instance().m_bRMBInfull == false)
                    {
                        // The buy request carries the current count, the current balance and the
                        // price along with iPcBuyGoodsID.
                        BY_LbHttpMsgReq.SendBuyGoodsReq(m_waitBuyGood.sysBuyAttri.iPcBuyGoodsID,
                    iPropNum, iHadMoney, iMoney);
                    }
                    else
                    {
                        // The Infull path repeats the cap check and returns silently. For example,
                        // owning 1 equipment with a group of 1 gives 2 > 1, so nothing starts.
                        if (iPropNum + m_waitBuyGood.sysBuyAttri.iSellGroupNum > iPropMaxNum)
                            return;
                        InfullParameter param = new InfullParameter();
                        param.strGoodName = m_waitBuyGood.good_name.text;
                        param.iGoodID = m_waitBuyGood.sysBuyAttri.iGoodsID;
                        GamePlatform.Instance().SetInfullParam(param);
                        GamePlatform.Instance().Infull();
                    }
                }
            }
        }
    }

    /// <summary>
    /// One shop tile. The constructor looks up fixed child names, so a prefab without any of them
    /// fails here at build time.
    /// </summary>
    public class GoodView
    {
        /// <summary>
        /// Null until InitInfull runs; OnClick ignores a tile whose config is still null.
        /// </summary>
        public BuyAttribute sysBuyAttri;
        /// <summary>
        /// True sends payment and the currency icon down the non-RMB path whatever the platform
        /// flag says; the shop fills its tiles with false.
        /// </summary>
        public bool bSpeBuy;
        public GameObject goGood;
        public UISprite gold_spr;
        public UISprite good_spr;
        public UISprite good_spr1;
        public UISprite good_spr2;
        public UISprite send_spr;
        public UILabel good_time;
        public UILabel good_name;
        public UILabel good_price;
        public UILabel good_des;

        /// <summary>
        /// transform.Find with a bare name searches direct children only, so each named object must
        /// sit directly under the tile root.
        /// </summary>
        public GoodView(GameObject go)
        {
          goGood = go;
          good_spr = go.transform.Find("Sprite").GetComponent<UISprite>();
          good_spr1 = go.transform.Find("Sprite1").GetComponent<UISprite>();
          good_spr2 = go.transform.Find("Sprite2").GetComponent<UISprite>();
          good_time = go.transform.Find("Label4").GetComponent<UILabel>();
          good_name = go.transform.Find("Label2").GetComponent<UILabel>();
          good_price = go.transform.Find("Label1").GetComponent<UILabel>();
          good_des = go.transform.Find("Label3").GetComponent<UILabel>();
          gold_spr = go.transform.Find("hl_tk_bkb").GetComponent<UISprite>();
          send_spr = go.transform.Find("send_spr").GetComponent<UISprite>();
        }

        /// <summary>
        /// 用物品配置数据初始化每件物品界面显示
        /// </summary>
        public void InitInfull(BuyAttribute sysSellAttri, bool bSpeBuy)
        {
            // Kept so OnClick and ConfirmBuy read the same config the tile displays.
            sysBuyAttri = sysSellAttri; 
			
			this.bSpeBuy = bSpeBuy;
			
            // Resets the icons to the good_spr2-only layout that the currency and head-icon
            // branches use, so a refilled tile does not keep an earlier kind's icon; the goods
            // branch switches icons again below.
            good_spr.gameObject.SetActive(false);
            good_spr1.gameObject.SetActive(false);
            good_spr2.gameObject.SetActive(true);

			// The same precedence as the shop's click handling: an iYBNum above 0 wins even if
			// iHappyPoint or iGoodsID is also set.
			if (sysSellAttri.iYBNum > 0)
            {
                good_spr2.atlas = BY_LbShopPanel.m_atlasIcon;
				good_spr2.spriteName = "hl_icon_zs";
                good_spr2.SetDimensions(90, 90);
                
				good_time.gameObject.SetActive(false);
                send_spr.gameObject.SetActive(false);
                good_des.text = sysSellAttri.strDescription;
                good_name.text = sysSellAttri.strIconName;
                gold_spr.spriteName = "hl_tk_yubao";
                good_price.text = sysSellAttri.iYBNum.ToString();
            }
            else if (sysSellAttri.iHappyPoint > 0)
            {
				good_spr2.atlas = BY_LbShopPanel.m_atlasIcon;
                // The head icon name is the prefix plus iIconID; for example, 7 gives
                // "hl_touxiang7".
                good_spr2.spriteName = "hl_touxiang" + sysSellAttri.iIconID;

				// The timer label and the gift badge are turned on only for happy-point goods; the
				// other branches hide the badge.
				good_time.gameObject.SetActive(true);
                send_spr.gameObject.SetActive(true);

                 UpdateGoodDes(sysSellAttri);

                good_name.text = sysSellAttri.strIconName;
                good_price.text = sysSellAttri.iPokerMoney.ToString();
				
				// The RMB icon is shown only for non-special purchases when the platform flag is
				// on; special purchases always show the default currency icon.
				if (bSpeBuy == false && GamePlatform.Instance().m_bRMBInfull) 
				{
			        gold_spr.spriteName = "hl_tb_rmb";
				}
			    else
			    {
			        gold_spr.spriteName = "hl_tk_bkb";
			    }
            }
            else if (sysSellAttri.iGoodsID > 0)
            {
                // Name and description are cleared first so a goods type other than 1 or 2, or a
                // missing config, leaves them blank instead of showing a previous item's text.
                good_name.text = string.Empty;
                good_des.text = string.Empty;

                if (sysSellAttri.iGoodsType == 1)
                {
                    good_spr.gameObject.SetActive(true);
                    good_spr1.gameObject.SetActive(false);
                    good_spr2.gameObject.SetActive(false);
                    send_spr.gameObject.SetActive(false);
                    
					//道具
                    good_spr.atlas = BY_LbKnapsackPanel.m_atlasProp;
                    good_spr.spriteName = "prop_" + sysSellAttri.iPropID;
                    
                    
                    // When no description is found, the name and description stay blank from the
                    // clearing above.
                    PropDescription sysPropDes = BY_PropManage.GetPropDes(sysSellAttri.iPropID);

                    if (sysPropDes != null)
                    {
                        string strName = sysPropDes.GetPropName();

                        // A group count above 1 is appended to the name, e.g. a pack of 5 reads
                        // "nameX5".
                        if (sysSellAttri.iSellGroupNum > 1)
                        {
                            strName = strName + "X" + sysSellAttri.iSellGroupNum;
                        }

                        good_name.text = strName;
                        // Index 1 of strPropDepict is used, so each prop description needs at
                        // least two entries.
                        good_des.text = "[42464a]" + sysPropDes.strPropDepict[1].RemoveEmoji();
                    }
                }
                else if (sysSellAttri.iGoodsType == 2)
                {
                    good_spr.gameObject.SetActive(false);
                    good_spr1.gameObject.SetActive(true);
                    good_spr2.gameObject.SetActive(false);
                    send_spr.gameObject.SetActive(false);

                    //装备
                    good_spr1.spriteName = "equipment_" + sysSellAttri.iPropID;
                    BaseAtt sysEquipAtt = BY_EquipmentProfiles.GetEquipmentBaseAtt(sysSellAttri.iPropID);

                    if (sysEquipAtt != null)
                    {
                        good_name.text = sysEquipAtt.m_szName;
                        good_des.text = "[42464a]" + sysEquipAtt.m_szExplain.RemoveEmoji();
                    }
                }

                // Both goods types are priced in iPokerMoney, and the same currency-icon rule as
                // happy-point goods applies.
                good_price.text = sysSellAttri.iPokerMoney.ToString();
				
				if (bSpeBuy == false && GamePlatform.Instance().m_bRMBInfull) 
				{
			        gold_spr.spriteName = "hl_tb_rmb";
				}
			    else
			    {
			        gold_spr.spriteName = "hl_tk_bkb";
			    }
            }
        }

		/// <summary>
		/// Builds the bonus line in good_des and picks the send_spr badge. InitInfull calls it, and
		/// so does the shop's rank refresh, so a tile can follow double-point changes.
		/// </summary>
		public void UpdateGoodDes(BuyAttribute sysSellAttri)
        {
			string strText = string.Empty;
			
            // The bonus-point line appears only while double points are on and this price is not
            // in g_lisBuyPointDouble, and the badge switches to match. Points show in units of
            // 10,000 with integer division, e.g. 25000 shows "2w".
            if (BY_GlobalData.g_bBuyPointDouble && BY_GlobalData.g_lisBuyPointDouble.Contains(sysSellAttri.iPokerMoney) == false)  
			{
				strText += "[bf3b00]赠" + sysSellAttri.iHappyPoint / 10000 + "w奖励点(限1次)";
				send_spr.spriteName = "hl_sc_sb";
			}
			else
			{
			    send_spr.spriteName = "hl_sc_zeng";
			}

			if (sysSellAttri.iGiveMilitaryVal > 0) 
			{
				// The first gift opens with the colour tag and "赠"; later gifts are joined with a
				// full-width comma, so the order here is the order shown.
				if (strText == string.Empty) 
				{
				   strText += "[bf3b00]赠" + sysSellAttri.iGiveMilitaryVal + "军功";	
				}
				else
				{
				   strText += "，" + sysSellAttri.iGiveMilitaryVal + "军功";	
				}
			}
			
			// Activity currency is listed only while the activity flag is on and the config gives
			// a positive amount.
			if (BY_ActivityProfiles.bActivityMoneyPresent && sysSellAttri.iGiveActivityVal > 0) 
			{
				if (strText == string.Empty) 
				{
				   strText += "[bf3b00]赠" + sysSellAttri.iGiveActivityVal + "活动币";	
				}
				else
				{
				   strText += "，" + sysSellAttri.iGiveActivityVal + "活动币";	
				}
			}
			
			// The text is measured at size 19 first; if it is wider than 270 px it drops to size
			// 14. Setting 19 before measuring keeps a tile reused from a long text from staying
			// small.
			good_des.fontSize = 19;
			good_des.text = strText; 
			// MakePixelPerfect sizes the label to its text, which is what makes the width check
			// below meaningful.
			good_des.MakePixelPerfect();
			if (good_des.width > 270) 
			{
			  good_des.fontSize = 14; 
			  good_des.MakePixelPerfect();
			}
			else
			{
				good_des.fontSize = 19;
				good_des.MakePixelPerfect();
			}
        }
		
		/// <summary>
		/// Only toggles the object; a hidden tile keeps its last config and text until InitInfull
		/// runs again.
		/// </summary>
		public void Show()
		{
		    goGood.SetActive(true);
		}
		
		public void Hide()
		{
			goGood.SetActive(false);	
	    }
    }

    /// <summary>
    /// Cannon upgrade panel. Up to three material slots; the confirm button sends the request only
    /// when every material count meets its requirement.
    /// </summary>
    public class BY_LbStrengthenPanel : BasePanel
    {
        public UIButton close_btn;
        public UIButton confirm_btn;
        public UITexture gun_tex;
        public UILabel gunlevel_lab;
        public UILabel level_lab;
        public UILabel next_level_lab;
        public UISprite arrow_spr;
        public UISprite tips_spr;
        public UILabel info_lab;
        public UISprite tools01_spr;
        public UISprite tools02_spr;
        public UISprite tools03_spr;
        public UILabel tools01_num_lab;
        public UILabel tools02_num_lab;
        public UILabel tools03_num_lab;

        /// <summary>
        /// Filled in Start in slot order, so index i pairs a material sprite, its count label and
        /// the tip position at m_arrTipsPos[i].
        /// </summary>
        private List<UISprite> m_lisProp = new List<UISprite>();
        private List<UILabel> m_lisPropInfo = new List<UILabel>();

        /// <summary>
        /// Tip positions for slots 0, 1 and 2, in the panel's local space.
        /// </summary>
        private Vector3[] m_arrTipsPos = new Vector3[3]{new Vector3(110, 125), new Vector3(-20,-90), new Vector3(240, -90)};

        /// <summary>
        /// Whether the last refresh found every material count high enough; the confirm click reads
        /// it.
        /// </summary>
        private bool m_bCanStrengthen = false;

        public override void Start()
        {
            base.Start();

            tips_spr.gameObject.SetActive(false);
            info_lab.gameObject.SetActive(false);

            m_lisProp.Add(tools01_spr);
            m_lisProp.Add(tools02_spr);
            m_lisProp.Add(tools03_spr);

            m_lisPropInfo.Add(tools01_num_lab);
            m_lisPropInfo.Add(tools02_num_lab);
            m_lisPropInfo.Add(tools03_num_lab);

            // The first hide runs without a refresh; SetStrengthenInfo runs only on a show.
            SetVisible(false);
        }

        /// <summary>
        /// Shows refresh the materials before activating; hides only deactivate. Unlike the other
        /// panels, no enter or leave tween is played.
        /// </summary>
        public void SetVisible(bool bVisible)
        {
            if (bVisible)
            {
                SetStrengthenInfo();
            }

			gameObject.SetActive(bVisible);
        }

        public void SetStrengthenInfo()
        { 
            // This placeholder is replaced on every branch below by a row from
            // BY_StrengthenProfiles.
            StrengthenAttribute sysStrengthenAttri = new StrengthenAttribute();

            // Below the minimum level or above the maximum, the confirm button is hidden and the
            // materials of the nearest end of the table are shown only for display.
            if (BY_LbData.m_pLbPlayerNode.m_iMaxGunLev < BY_StrengthenProfiles.iMinStrengthenGunLev)
            {
                info_lab.gameObject.SetActive(true);
                confirm_btn.gameObject.SetActive(false);
                info_lab.text = "炮台等级达到15级后可进行强化";
                sysStrengthenAttri = BY_StrengthenProfiles.GetMinStrengthen();
            }
            else if (BY_LbData.m_pLbPlayerNode.m_iMaxGunLev > BY_StrengthenProfiles.iMaxStrengthenGunLev)
            {
                info_lab.gameObject.SetActive(true);
                confirm_btn.gameObject.SetActive(false);
                info_lab.text = "当前炮台等级已强化到最大";
                sysStrengthenAttri = BY_StrengthenProfiles.GetMaxStrengthen();
            }
            else
            {
                info_lab.gameObject.SetActive(false);
                confirm_btn.gameObject.SetActive(true);
                sysStrengthenAttri = BY_StrengthenProfiles.GetStrengthen(BY_LbData.m_pLbPlayerNode.m_iMaxGunLev);
            }

            // The labels show the row's gun level and strengthen level next to the player's own
            // max gun level.
            level_lab.text = sysStrengthenAttri.iGunLev.ToString();
            next_level_lab.text = sysStrengthenAttri.iStrengthenLev.ToString();
            gunlevel_lab.text = BY_LbData.m_pLbPlayerNode.m_iMaxGunLev.ToString();

            int iMilitaryRankLevel = BY_MilitaryRankProfiles.GetMilitaryRankLevel(BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal);

            // Cannon picture priority: military rank equipment, then the prop 312 frozen look
            // while it has time left, then the picture for the max cannon level.
            if (iMilitaryRankLevel > 0)
            {
                int iEquipment = BY_MilitaryRankProfiles.GetMilitaryRank(iMilitaryRankLevel).iEquipmentId;
                gun_tex.mainTexture = AssetUtil.GetAsset(AssetType.LB_COMMON, "Common/gun/Texture/guntex_" + iEquipment) as Texture;
            }
            else if (BY_LbData.m_pLbPlayerNode.GetPropLastTime(312) > BY_GlobalData.g_iServerTime)
            {
                gun_tex.mainTexture = AssetUtil.GetAsset(AssetType.LB_COMMON, "Common/gun/Texture/guntex_bingdong") as Texture;
            }
            else
            {
                // Without rank equipment or the frozen look, the picture index comes from the
                // shot-net level of the max gun level.
                int iGunIndex = BY_GunProfiles.GetGunShotNetLevel(BY_LbData.m_pLbPlayerNode.m_iMaxGunLev);
                gun_tex.mainTexture = AssetUtil.GetAsset(AssetType.LB_COMMON, "Common/gun/Texture/guntex_" + iGunIndex) as Texture;
            }

            // Starts true and any short material clears it. A list longer than three slots would
            // index past m_lisProp.
            m_bCanStrengthen = true;
            for (int i = 0; i < sysStrengthenAttri.m_listPropID.Count; i++)
            { 
                m_lisProp[i].spriteName = "prop_" + sysStrengthenAttri.m_listPropID[i];
                // Counts below the requirement print plainly; met counts get a green colour tag.
                // For example, 3 of 5 shows "3/5" and 6 of 5 shows "[23FF00]6/5".
                if (BY_LbData.m_pLbPlayerNode.GetPropNum(sysStrengthenAttri.m_listPropID[i]) < sysStrengthenAttri.m_listPropNum[i])
                {
                    m_bCanStrengthen = false;
                    m_lisPropInfo[i].text = BY_LbData.m_pLbPlayerNode.GetPropNum(sysStrengthenAttri.m_listPropID[i]) + "/" + sysStrengthenAttri.m_listPropNum[i];
                }
                else
                {
                    m_lisPropInfo[i].text = "[23FF00]" + BY_LbData.m_pLbPlayerNode.GetPropNum(sysStrengthenAttri.m_listPropID[i]) + "/" + sysStrengthenAttri.m_listPropNum[i];
                }
            }
        }

        /// <summary>
        /// Close hides the panel without a tween; confirm either sends the strengthen request or
        /// shows the missing-materials tip.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            if (go == close_btn.gameObject)
            {
                this.SetVisible(false);
                OnClickMusic();
            }
            else if (go == confirm_btn.gameObject)
            {
                // m_bCanStrengthen reflects the counts from the last SetStrengthenInfo call, made
                // whenever the panel is shown.
                if (m_bCanStrengthen)
                {
					BY_LbHttpMsgReq.SendStrengthenReq();
                }
                else
                {
                    BY_TipsPanel.Instance.DisplayMainTips("强化所需材料数量不足，请前往游戏中收集");
                }
                OnClickMusic();
            }
            else
            {
                // Tapping a material sprite moves the shared tip sprite to that slot's position.
                for (int i = 0; i < m_lisProp.Count; i++)
                {
                   if (go == m_lisProp[i].gameObject)
                    {
                        // Tip positions pair with slots by index, so m_arrTipsPos must have an
                        // entry for each slot.
                        tips_spr.gameObject.transform.localPosition = m_arrTipsPos[i];
                        tips_spr.gameObject.SetActive(true);
                        // Cancelling first restarts the 2 s hide timer on every tap instead of
                        // letting an earlier tap hide the tip early.
                        CancelInvoke("HidePropDes");
                        Invoke("HidePropDes", 2f);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Called by Invoke after 2 s; it only hides the shared tip.
        /// </summary>
        private void HidePropDes()
        {
           tips_spr.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Panel with only enter and leave tweens. It is hidden at Start and toggled by SetVisible.
    /// </summary>
    public class BY_LbStudyPanel : BasePanel 
    {	
	   public override void Start () 
      {
         base.Start ();
			
		 this.gameObject.SetActive(false);
	  }
	
	  /// <summary>
	  /// The same entry animation as the shop: scale from 1% over 0.55 s linearly, with a 0.55 s
	  /// EaseInOut fade.
	  /// </summary>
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
	  
	  public void SetVisible(bool bVisible)
	  {
        // Ignoring a request for the current state keeps the enter or leave tween from replaying.
        if(this.gameObject.activeSelf == bVisible)
		{
			return;
		}
		
        if (bVisible)
        {
            EnterScene();
        }
        else
        {
            LeaveScene();
        }
		
	  }
    }
	
	/// <summary>
	/// Top lobby bar showing money, nickname, balance, level, avatar and stamina. Stamina refills
	/// on a timer while the bar is shown.
	/// </summary>
	public class BY_LbUserInfoPanel : BasePanel
    {
        public UILabel money_lab;
        public UIButton money_btn;
        public UIButton PlayerInfo_btn;
        public UISprite blood_spr;
        public UILabel blood_zi;
        public UILabel name_lab;
        public UILabel poker_money_lab;
        public UISprite player_spr;

        public UILabel dj_nub;
		
		public UISprite coin;

        /// <summary>
        /// Ticks of the last counted refill step; UpdateUserInfo advances it in whole steps.
        /// </summary>
        private long m_lCurTicksTime = 0;

        public override void Start()
        {
            base.Start();

            money_lab.text = "0";
            name_lab.text = string.Empty;
            poker_money_lab.text = "0";
            // Tick origin for stamina recovery; taken once at Start, not when the bar is shown.
            m_lCurTicksTime = System.DateTime.Now.Ticks;

			// With the RMB flag on, the coin icon is switched to match Init showing prop 1's count
			// instead of m_iPokerMoney.
			if (GamePlatform.Instance().m_bRMBInfull)
			{
			   coin.spriteName = "hl_tk_yubao";
			}
        }

        /// <summary>
        /// Entry slides in from an offset of 100 units down over 0.4 s with an EaseOut curve.
        /// </summary>
        protected override bool SetMoveTween(ref float offsetX, ref float offsetY, ref float duration, ref UITweener.Method method)
        {
           offsetX = 0;
           offsetY = -100;
           duration = 0.4f;
           method = UITweener.Method.EaseOut;
           return true;
        }

        public void SetVisible(bool bVisible)
        {
            if (bVisible)
            {
                EnterScene();
                // The first refresh runs at once, then every 0.5 s while the bar is shown. Hiding
                // cancels it, so stamina stops catching up on screen until shown again; the tick
                // origin is not reset, so the next refresh adds all whole steps that elapsed
                // meanwhile.
                InvokeRepeating("UpdateUserInfo", 0, 0.5f);
                Init();
            }
            else
            {
                CancelInvoke("UpdateUserInfo");
                LeaveScene();
            }
        }

        /// <summary>
        /// A snapshot. The repeating update refreshes only stamina, so money, name, level and
        /// avatar change only when Init runs again.
        /// </summary>
        public void Init()
        {
            BY_LbPlayerNode lbPlayer = BY_LbData.m_pLbPlayerNode;

            money_lab.text = lbPlayer.Money + string.Empty;
            name_lab.text = BY_GlobalData.g_szNickName;

			// With the RMB flag on, this label shows prop 1's count instead of m_iPokerMoney.
			if (GamePlatform.Instance().m_bRMBInfull)
			{
			    poker_money_lab.text = BY_LbData.m_pLbPlayerNode.GetPropNum(1).ToString();
			}
			else
			{
			    poker_money_lab.text = BY_LbData.m_pLbPlayerNode.m_iPokerMoney.ToString();
			}
           

            dj_nub.text = BY_LbData.m_pLbPlayerNode.m_iBuYuLevel.ToString();

            // A custom icon is used only while it has not expired and its index is positive;
            // otherwise gender 0 maps to hl_touxiang2 and any other value to hl_touxiang1.
            if (BY_GlobalData.g_iIconInvalidTime > BY_GlobalData.g_iServerTime && BY_GlobalData.g_iIconIndex > 0)
            {
                player_spr.spriteName = "hl_touxiang" + BY_GlobalData.g_iIconIndex;
            }
            else if (BY_GlobalData.g_iGender == 0)
            {
                player_spr.spriteName = "hl_touxiang2";
            }
            else
            {
                player_spr.spriteName = "hl_touxiang1";
            }
        }

        private void UpdateUserInfo()
        { 
            // Stamina is kept on the player node itself, so refills made here persist while the
            // bar is hidden.
            BY_LbPlayerNode player = BY_LbData.GetLbPlayerNode();

            // Stamina refill catches up in whole steps of m_iRecoverSpeed seconds (DateTime ticks
            // are 100 ns, so 10,000,000 per second). With a speed of 30 and 95 s elapsed, three
            // steps are added, and the leftover 5 s stays counted because m_lCurTicksTime moves by
            // whole steps rather than to now. A speed of zero or less keeps this condition true
            // forever, so it must stay positive.
            while (System.DateTime.Now.Ticks - m_lCurTicksTime >= BY_LbData.m_iRecoverSpeed * 10000000L)
            {
                // The clock still advances when stamina is full, so time spent at the cap is not
                // banked for later.
                m_lCurTicksTime += BY_LbData.m_iRecoverSpeed * 10000000L;
                // Full stamina consumes the step without adding to it.
                if (player.m_iBlood < player.m_iMaxBlood)
                {
                    player.m_iBlood++;
                }
            }

            // The label shows the raw values, while the bar below applies the 0.1 floor.
            blood_zi.text = player.m_iBlood.ToString() + "/" + player.m_iMaxBlood.ToString();

            // A zero m_iMaxBlood gives NaN or infinity here. The 0.1 floor keeps a sliver of the
            // bar visible even at 0 stamina, e.g. 3/50 = 0.06 is drawn as 0.1.
            float fAmount = (float)(player.m_iBlood) / (float)(player.m_iMaxBlood);
            if(fAmount < 0.1f)
            {
                fAmount = 0.1f;
            }
            blood_spr.fillAmount = fAmount;
        }

        protected override void OnClick(GameObject go)
        {
            if (go == money_btn.gameObject)
            {
                OnClickMusic();

                // The first-charge panel opens only if the platform offers it, the player has
                // never charged and gift 4 is available. Otherwise, with the special-offer flag,
                // gift 3 is offered until equipment 1015 is owned; every other case opens the
                // shop.
                if (GamePlatform.Instance().m_bFirstCharge && BY_GlobalData.g_iChargeCount == 0 && BY_LbData.IsHaveGift(4))
                {
                    BY_LbMainMediator.Instance.GetLbPanelManager().HandleClickPanel(BY_LbPanelManager.LBPressType.CLICK_FIRST_CHARGE);
                }
                else if (GamePlatform.Instance().m_bTeHuiLiBao)
                {
                    BY_LbPlayerNode lbPlayer = BY_LbData.GetLbPlayerNode();

                    if (lbPlayer.GetEquipmentNum(1015) < 1 && BY_LbData.IsHaveGift(3))
                    {
                        BY_LbMainMediator.Instance.GetLbPanelManager().HandleClickPanel(BY_LbPanelManager.LBPressType.CLICK_DOUBLE_PACKAGE);
                    }
                    else
                    {
                        BY_LbMainMediator.Instance.GetLbPanelManager().HandleClickPanel(BY_LbPanelManager.LBPressType.CLICK_SHOP);
                    }
                }
                else
                {
                    BY_LbMainMediator.Instance.GetLbPanelManager().HandleClickPanel(BY_LbPanelManager.LBPressType.CLICK_SHOP);
                }
            }
            else if (go == PlayerInfo_btn.gameObject)
            {
                OnClickMusic();
                // The avatar button always routes to the icon panel.
                BY_LbMainMediator.Instance.GetLbPanelManager().HandleClickPanel(BY_LbPanelManager.LBPressType.CLICK_ICON);  
            }
        }
    }
	
	/// <summary>
	/// Overlay that shows juhua_spr and lock_spr while either request queue is waiting, plus a mask
	/// for web content. It polls from Start onward.
	/// </summary>
	public class BY_LbWaitScreenPanel : BasePanel 
	{
        public UISprite juhua_spr;
        public UISprite lock_spr;

		public UISprite mask_spr;
        public UILabel mask_lab;

	    public override void Start () 
        {
            base.Start ();

            // Polled every 0.02 s. The spinner turns 20° per poll, about 1000°/s, as long as
            // either request queue is waiting.
            InvokeRepeating("CheckLockScreen", 0, 0.02f);
	    }

        private void CheckLockScreen()
        {
            if (BY_LbHttpMsgReq.WhetherWaitReponses() || BY_JalberoLobbyCmd.WaittingForResponses())
            {
                // Spinner and lock are toggled together and only on change, so the lock covers the
                // screen exactly while a response is pending.
                if (!juhua_spr.gameObject.activeSelf)
			    {
					juhua_spr.gameObject.SetActive(true);
					lock_spr.gameObject.SetActive(true);
			    }
		        
                // Rotates juhua_spr by -20° on each poll while waiting; the sprite is left at
                // whatever angle it reached when waiting ends.
                juhua_spr.transform.Rotate(0, 0, -20);
            }
            else 
            {
                if (juhua_spr.gameObject.activeSelf)
                {
					juhua_spr.gameObject.SetActive(false);
					lock_spr.gameObject.SetActive(false);
                }
            }

			// The web mask follows m_bWebViewStart only when m_iWebType is positive, and is
			// touched only when it differs; its text is refreshed on showing.
			if (BY_LbData.m_iWebType > 0 && BY_LbData.m_bWebViewStart != mask_spr.gameObject.activeSelf)
			{
			   mask_spr.gameObject.SetActive(BY_LbData.m_bWebViewStart);
			   mask_lab.gameObject.SetActive(BY_LbData.m_bWebViewStart);
			   if (BY_LbData.m_bWebViewStart)
			   {
			       // The mask text is set only when the mask turns on, so later changes to
			       // m_szWebContent while it is showing are not picked up.
			       mask_lab.text = BY_LbData.m_szWebContent;
			   }
			}
        }
    }
}
