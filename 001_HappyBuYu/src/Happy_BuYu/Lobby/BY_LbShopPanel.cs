using UnityEngine;
using System.Collections.Generic;
using PokerBase.UI;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;
using PokerUtil;
using Happy_BuYu.Lobby;

namespace Happy_BuYu.Lobby {
    public class BY_LbShopPanel : BasePanel
    {
        public UISprite mask_spr;

        private List<GoodView> m_lisGoodsView = new List<GoodView>();

        public UIButton close_btn;

        public UIButton military_rank_btn;

        public UISprite mr_bar_spr;

        public UILabel mr_num_lab;

        public UILabel next_mr_lab;

        public UISprite mr_spr;

        public UISprite next_mr_spr;

        private GameObject m_goGoodView;

        public UIPanel ShopGridView;

        public UITable ShopGridTable;

        private GoodView m_waitBuyGood;

        private bool m_bInit;

        private bool m_bWaitForShow;

        private BuyAttribute m_speBuy = null;

        public static UIAtlas m_atlasIcon;

        public BY_LbShopPanel()
        {
        }

        public static string SHOW_SHOP = "ShowShop";
        public static string SHOW_MASK = "ShowMask";

        public override void Start()
        {
            base.Start();

            m_goGoodView = TransforUtil.GetBone("CHooseA", transform).gameObject;

            m_bInit = false;
            m_bWaitForShow = false;

            global::Common.Panel.BY_MilitaryRankUpPanel.Instance.SetMaskFun(SetMaskVisible);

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

        public void Display()
        {
            Display(false);
        }

        public void Display(bool bDown)
        {
            SetVisible(true);

            if (bDown)
            {
                SpringPanel.Begin(ShopGridView.gameObject, new Vector3(0f, 185f, 0f), 9f);
            }
        }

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
            if(BY_BuyProfiles.m_listBuyAttri.Count == 0)
            {
                Debug.Log("InitShopPanel 商店没有东西 无充值配置");
                return;
            }

            if(m_lisGoodsView.Count == 0)
            {
                GoodView goodView = new GoodView(m_goGoodView);

                m_atlasIcon = goodView.good_spr2.atlas;

                m_lisGoodsView.Add(goodView);
                AddClick(goodView.goGood);
            }

            int iDynamicNum = BY_BuyProfiles.m_listBuyAttri.Count - m_lisGoodsView.Count;
            if (iDynamicNum > 0)
            {
                for (int i = 0; i < iDynamicNum; ++i)
                {
                    GameObject goGood = UnityEngine.GameObject.Instantiate(m_goGoodView) as UnityEngine.GameObject;
                    GoodView goodView = new GoodView(goGood);

                    m_lisGoodsView.Add(goodView);
                     goodView.goGood.transform.parent = m_goGoodView.transform.parent;
					goodView.goGood.transform.localScale = new Vector3(1f,1f,1f);
                    AddClick(goodView.goGood);
                }
            }
            else if (iDynamicNum < 0)
            {
                for (int i = m_lisGoodsView.Count - 1; i >= m_lisGoodsView.Count + iDynamicNum; --i)
                {
                    m_lisGoodsView[i].Hide();
                }
            }

            int iIndex = 0;
            foreach (BuyAttribute attriTemp in BY_BuyProfiles.m_listBuyAttri)
            {
                if (attriTemp == m_speBuy)
                    continue;

                m_lisGoodsView[iIndex].InitInfull(attriTemp, false);
                m_lisGoodsView[iIndex].Show();

                ++iIndex;
            }
            ShopGridTable.GetComponent<UITable>().repositionNow = true;

            m_bInit = true;

            if(m_bWaitForShow)
            {
                m_bWaitForShow = false;
                SetVisible(true);
            }
        }

        public void UpdateMilitaryRankLevel()
        {
            int iLevel = BY_MilitaryRankProfiles.GetMilitaryRankLevel(BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal);

            if (iLevel == 0)
            {
                mr_spr.gameObject.SetActive(false);
            }
            else
            {
                mr_spr.gameObject.SetActive(true);
                mr_spr.spriteName = "hl_tools_0" + iLevel;
            }

            int valMax = BY_MilitaryRankProfiles.GetMilitaryRankVal(iLevel + 1);

            if(iLevel >= BY_MilitaryRankProfiles.iMaxMilitaryRankLevel)
            {
                mr_bar_spr.fillAmount = (float)valMax / (float)valMax;
                mr_num_lab.text = valMax + " / " + valMax;

                next_mr_spr.gameObject.SetActive(false);
                next_mr_lab.text = "当前军功已累计到最大值";
            }
            else
            {
                mr_bar_spr.fillAmount = (float)BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal / (float)valMax;
                mr_num_lab.text = BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal + " / " + valMax;

                next_mr_spr.spriteName = "hl_tools_0" + (iLevel + 1);
                next_mr_lab.text = "[90D3FE]再累积[-] " + (valMax - BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal) +
                    "军功 [90D3FE]可升" + BY_MilitaryRankProfiles.GetMilitaryRankName(iLevel + 1) + "军衔";
            }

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
                FleetingLeaveScene();
                OnClickMusic();
                global::Common.Panel.BY_MilitaryRankPanel.Instance.Display(BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal);
            }
            else
            {
                foreach (GoodView goodTemp in m_lisGoodsView)
                {
                    if (go == goodTemp.goGood)
                    {
                        OnClickMusic();
                        if (goodTemp.sysBuyAttri == null)
                            break;

                        m_waitBuyGood = null;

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
                            if (goodTemp.bSpeBuy || GamePlatform.Instance().m_bRMBInfull == false)
                            {
                                if (BY_LbData.m_pLbPlayerNode.m_iPokerMoney < goodTemp.sysBuyAttri.iPokerMoney)
                                {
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

                            if (goodTemp.bSpeBuy || GamePlatform.Instance().m_bRMBInfull == false)
                            {
                                if (BY_LbData.m_pLbPlayerNode.m_iPokerMoney < goodTemp.sysBuyAttri.iPokerMoney)
                                {
                                    global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(0), GamePlatform.Instance().Infull);
                                    break;
                                }
                            }
                        }

                        m_waitBuyGood = goodTemp;
                        int iPokerMoney = goodTemp.sysBuyAttri.iPokerMoney;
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

                        break;
                    }
                }
            }
        }

        void ConfirmBuy(int iPrice)
        {
            if (m_waitBuyGood == null)
            {
                Debug.LogError("ConfirmBuy m_waitBuyGood == null");
                return;
            }

            BY_GlobalData.g_iBuyPointPokerMoney = 0;

            if (m_waitBuyGood.sysBuyAttri != null)
            {
                if(m_waitBuyGood.sysBuyAttri.iYBNum > 0)
                {
                     BY_JalberoWebCmd.SendYBExchangeMoneyReq();
                }
                else if (m_waitBuyGood.sysBuyAttri.iHappyPoint > 0)
                {
                    BY_GlobalData.g_iBuyPointPokerMoney = m_waitBuyGood.sysBuyAttri.iPokerMoney;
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
                        iPropMaxNum = 1;
                    }

                    int iHadMoney = BY_LbData.m_pLbPlayerNode.m_iPokerMoney;
                    int iMoney = m_waitBuyGood.sysBuyAttri.iPokerMoney;
                    if (m_waitBuyGood.bSpeBuy || GamePlatform.Instance().m_bRMBInfull == false)
                    {
                        BY_LbHttpMsgReq.SendBuyGoodsReq(m_waitBuyGood.sysBuyAttri.iPcBuyGoodsID,
                    iPropNum, iHadMoney, iMoney);
                    }
                    else
                    {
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
}
