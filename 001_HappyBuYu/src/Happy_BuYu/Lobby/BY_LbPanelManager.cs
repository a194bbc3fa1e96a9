/*
 * Holds references to the lobby panel components and routes lobby button presses to the panel each
 * press opens. InitPanelReference must run first, since it fills the fields by matching each
 * supplied component against the panel types and every other method dereferences them. Presses
 * that need the player's props and equipment are held back: a request is sent, the press is stored
 * as pending, and HandleGetPropAndEquip later replays it through HandleClickPanel. StartShow and
 * StartEnterGame toggle the same five main lobby panels, while HideAllForLogin closes the pop-up
 * panels and four singleton panels.
 */
using System.Collections.Generic;
using PokerCommon.MsgIntercept.Interface;
using Common.Panel;
using UnityEngine;
using PokerCommon;

namespace Happy_BuYu.Lobby
{
    public class BY_LbPanelManager
    {
        /// <summary>
        /// The press deferred until props and equipment arrive. CLICK_MIN, the enum's first member
        /// and so this field's default, means nothing is pending.
        /// </summary>
        private LBPressType m_dealyPress;

        public BY_LbMainMenuPanel m_lbMainMenuPanel;
        public BY_LbExtraMenuPanel m_lbExtraMenuPanel;
        public BY_LbUserInfoPanel m_lbUserInfoPanel;
        public BY_LbEnterGamePanel m_lbEnterGamePanel;
        public BY_LbSettingPanel m_lbSettingPanel;
        public BY_LbWaitScreenPanel m_lbWaitScreenPanel;
        public BY_LbRoomInfoPanel m_lbRoomInfoPanel;

        public BY_LbKnapsackPanel m_lbKnapsackPanel;
        public BY_LbResearchPanel m_lbResearchPanel;
        public BY_LbShopPanel m_lbShopPanel;
        public BY_LbNobelGiftPanel m_lbNobelGiftPanel;
        public BY_LbMonthCardPanel m_lbMonthCardPanel;
        public BY_LbFirstChargePanel m_lbFirstChargePanel;
        public BY_LbActivityRoomPanel m_lbActivityRoomPanel;
        public BY_LbPlayEffectPanel m_pLbPlayEffectPanel;
        public BY_LbExchangePanel m_pLbExchangePanel;
        public BY_LbNoicePanel m_lbNoticePanel;
        public BY_LbStrengthenPanel m_lbStrengthenPanel;
        public BY_LbStudyPanel m_lbStudyPanel;   
        public BY_LbGainPanel m_lbGainPanel;
        public BY_LbPresentPanel m_lbPresentPanel;
        public BY_LbLeaveAniPanel m_lbLeaveAniPanel;
        public BY_LbInfullPanel m_lbInfullPanel;
        public BY_LbWelfarePanel m_lbWelfarePanel;

        /// <summary>
        /// These are the lobby buttons a press can come from. CLICK_MIN and CLICK_MAX have no case
        /// in HandleClickPanel, so they open nothing there; CLICK_MIN also marks an empty pending
        /// press.
        /// </summary>
        public enum LBPressType
        {
            CLICK_MIN,
            CLICK_SIGN,
            CLICK_PACK,
            CLICK_RESEARCH,
            CLICK_SHOP,
            CLICK_NOBEL,
            CLICK_EXCHANGE,
            CLICK_NOTICE,
            CLICK_MONEY,
            CLICK_ICON,
            CLICK_INFULL,
            CLICK_FIRST_CHARGE,
            CLICK_DOUBLE_PACKAGE,
            CLICK_ACTIVITY,
            CLICK_SMITHING,
            CLICK_MAX,
        }

        public BY_LbPanelManager()
        {
        }

        /// <summary>
        /// Only refreshes the notice panel; InitPanel repeats this same refresh alongside the other
        /// panels.
        /// </summary>
        public void BeforeShow()
        {
            m_lbNoticePanel.InitNoticeInfo();
        }

        public void StartShow()
        {
            m_lbMainMenuPanel.SetVisible(true);
            m_lbExtraMenuPanel.SetVisible(true);
            m_lbUserInfoPanel.SetVisible(true);
            m_lbEnterGamePanel.SetVisible(true);
            m_lbSettingPanel.SetVisible(true);

            // Welfare guidance runs only when the gain panel returns false for all three checks;
            // any single true result skips it.
            if (!m_lbGainPanel.WhetherNobelReceive()
                && !m_lbGainPanel.WhetherMonthCardReceive()
                && !m_lbGainPanel.WhetherMRAwardReceive())
            {
                //这个不可放在HandleLbData数据刷新阶段，因为保存还有当天签到信息，可能会引起误差
                m_lbWelfarePanel.WhetherGuidance();
            }
        }

        /// <summary>
        /// Hides the five panels StartShow made visible; pop-up panels opened from them are not
        /// touched here.
        /// </summary>
        public void StartEnterGame()
        {
            m_lbMainMenuPanel.SetVisible(false);
            m_lbExtraMenuPanel.SetVisible(false);
            m_lbUserInfoPanel.SetVisible(false);
            m_lbSettingPanel.SetVisible(false);
            m_lbEnterGamePanel.SetVisible(false);
        }

        /// <summary>
        /// Runs each panel's init method. InitPanelReference must have filled these fields first,
        /// or the first call throws a NullReferenceException.
        /// </summary>
        public void InitPanel()
        {
            m_lbUserInfoPanel.Init();
            m_lbKnapsackPanel.InitKanpsack();
            m_lbMonthCardPanel.Init();
            m_lbResearchPanel.InitResearchInfo();
            m_lbShopPanel.InitShopPanel();
            m_lbWelfarePanel.InitWelfareInfo();
            m_lbNoticePanel.InitNoticeInfo();
        }

        /// <summary>
        /// Opens the panel for a press. A deferred press returns at once with nothing opened, and
        /// HandleGetPropAndEquip later calls back into this method with the stored press. Several
        /// presses share a target: PACK and ICON both show equipment info, SHOP and MONEY both open
        /// the shop, and NOBEL opens the month-card panel rather than the noble-gift panel.
        /// </summary>
        public void HandleClickPanel(LBPressType panel)
        {
            if (CheckNeedPropAndEquip(panel))
            {
                return;
            }
            switch (panel)  
            {
                case LBPressType.CLICK_SIGN:
                    m_lbWelfarePanel.Display(BY_LbWelfarePanel.WelfareType.Sign);
                    break;
                case LBPressType.CLICK_PACK:
                    m_lbKnapsackPanel.DisplayEquipInfo();
                    break;
                case LBPressType.CLICK_RESEARCH:
                    m_lbResearchPanel.SetVisible(true);
                    break;
                case LBPressType.CLICK_SHOP:
                    m_lbShopPanel.SetVisible(true);
                    break;
                case LBPressType.CLICK_NOBEL:
                    m_lbMonthCardPanel.SetVisible(true);
                    break;
                case LBPressType.CLICK_EXCHANGE:
                    m_pLbExchangePanel.SetVisible(true);
                    break;
                case LBPressType.CLICK_NOTICE:
                    m_lbNoticePanel.SetVisible(true);
                    break;
                case LBPressType.CLICK_ICON:
                    m_lbKnapsackPanel.DisplayEquipInfo();
                    break;
                case LBPressType.CLICK_MONEY:
                    m_lbShopPanel.SetVisible(true);
                    break;
                case LBPressType.CLICK_INFULL:
                    m_lbInfullPanel.SetVisible(true);
                    break;
                case LBPressType.CLICK_FIRST_CHARGE:
                    m_lbFirstChargePanel.SetVisible(true);
                    break;
                case LBPressType.CLICK_DOUBLE_PACKAGE:
                    m_lbWelfarePanel.Display(BY_LbWelfarePanel.WelfareType.Privilege, true);
                    break;
                case LBPressType.CLICK_ACTIVITY:
                    m_lbActivityRoomPanel.SetVisible(true);
                    break;
                case LBPressType.CLICK_SMITHING:
                    m_lbKnapsackPanel.DisplayStrengthen();
                    break;
            } 
        }
		
		/// <summary>
		/// Returns true when the press has been deferred. Once m_bPropReceived is set, nothing is
		/// deferred. Before that, each click on one of the seven listed presses sends a request and
		/// overwrites the pending press, so only the latest click is replayed; other presses, such
		/// as CLICK_SIGN or CLICK_NOTICE, go straight through.
		/// </summary>
		private bool CheckNeedPropAndEquip(LBPressType pressType)
        {
            if (BY_LbData.m_pLbPlayerNode.m_bPropReceived)
            {
                return false;
            }
            switch (pressType)
            {
                case LBPressType.CLICK_PACK:
                case LBPressType.CLICK_RESEARCH:
                case LBPressType.CLICK_SHOP:
                case LBPressType.CLICK_MONEY:
                case LBPressType.CLICK_ICON:
                case LBPressType.CLICK_ACTIVITY:
                case LBPressType.CLICK_SMITHING:
                    BY_LbHttpMsgReq.SendGetPropAndEquipmentReq();
					m_dealyPress = pressType;
                    return true;
                default:
                    return false;
            }
        }

		// 获取道具
        public void HandleGetPropAndEquip()
        {
            // With nothing pending, such as on a second call with no new deferral, the method
            // returns without opening anything.
            if (m_dealyPress == LBPressType.CLICK_MIN)
            {
                return;
            }
            if (m_dealyPress == LBPressType.CLICK_DOUBLE_PACKAGE && BY_LbData.m_pLbPlayerNode.GetEquipmentNum(1015) > 0)
            {
                m_dealyPress = LBPressType.CLICK_SHOP;
            }
            HandleClickPanel(m_dealyPress);
            // Cleared after the replay so that a later call without a new deferral does nothing.
            m_dealyPress = LBPressType.CLICK_MIN;
        }

        /// <summary>
        /// Hides four singleton panels and the pop-up lobby panels; the five panels StartShow
        /// manages stay as they are.
        /// </summary>
        public void HideAllForLogin()
        {
            BY_LoginPanel.Instance.SetVisible(false);
            BY_ConfirmBuyPanel.Instance.SetVisible(false);
            BY_MilitaryRankPanel.Instance.SetVisible(false);
            BY_MusicPanel.Instance.SetVisible(false);

            m_lbKnapsackPanel.SetVisible(false);
            m_lbResearchPanel.SetVisible(false);
            m_lbShopPanel.SetVisible(false);
            m_lbNobelGiftPanel.SetVisible(false);
            m_lbMonthCardPanel.SetVisible(false);
            m_lbFirstChargePanel.SetVisible(false);
            m_lbActivityRoomPanel.SetVisible(false);
            m_pLbExchangePanel.SetVisible(false);
            m_lbNoticePanel.SetVisible(false);
            m_lbStrengthenPanel.SetVisible(false);
            m_lbStudyPanel.SetVisible(false);
            m_lbGainPanel.SetVisible(false);
            m_lbPresentPanel.SetVisible(false, false);
            m_lbInfullPanel.SetVisible(false);
            m_lbWelfarePanel.SetVisible(false);
        }
		
		/// <summary>
		/// Assigns each component to the field whose panel type it matches with an is check.
		/// Components of other types are ignored, and if two components match the same type, the
		/// later one in the list wins. Fields with no match keep their earlier value, which is null
		/// on a new manager.
		/// </summary>
		public void InitPanelReference(List<IGameLogicMediator> lisMediators, List<Component> lisComponents)
        {
            foreach(Component com in lisComponents)
            {
                if (com is BY_LbMainMenuPanel)
                {
                    m_lbMainMenuPanel = com as BY_LbMainMenuPanel;
                }
                else if (com is BY_LbExtraMenuPanel)
                {
                    m_lbExtraMenuPanel = com as BY_LbExtraMenuPanel;
                }
                else if (com is BY_LbUserInfoPanel)
                {
                    m_lbUserInfoPanel = com as BY_LbUserInfoPanel;
                }
                else if (com is BY_LbEnterGamePanel)
                {
                    m_lbEnterGamePanel = com as BY_LbEnterGamePanel;
                }
                else if (com is BY_LbSettingPanel)
                {
                    m_lbSettingPanel = com as BY_LbSettingPanel;
                }
                else if (com is BY_LbWaitScreenPanel)
                {
                    m_lbWaitScreenPanel = com as BY_LbWaitScreenPanel;
                }
                else if (com is BY_LbRoomInfoPanel)
                {
                    m_lbRoomInfoPanel = com as BY_LbRoomInfoPanel;
                }
                else if (com is BY_LbKnapsackPanel)
                {
                    m_lbKnapsackPanel = com as BY_LbKnapsackPanel;
                }
                else if (com is BY_LbResearchPanel)
                {
                    m_lbResearchPanel = com as BY_LbResearchPanel;
                }
                else if (com is BY_LbShopPanel)
                {
                    m_lbShopPanel = com as BY_LbShopPanel;
                }
                else if (com is BY_LbNobelGiftPanel)
                {
                    m_lbNobelGiftPanel = com as BY_LbNobelGiftPanel;
                }
                else if (com is BY_LbMonthCardPanel)
                {
                    m_lbMonthCardPanel = com as BY_LbMonthCardPanel;
                }
                else if (com is BY_LbFirstChargePanel)
                {
                    m_lbFirstChargePanel = com as BY_LbFirstChargePanel;
                }
                else if (com is BY_LbActivityRoomPanel)
                {
                    m_lbActivityRoomPanel = com as BY_LbActivityRoomPanel;
                }
                else if (com is BY_LbPlayEffectPanel)
                {
                    m_pLbPlayEffectPanel = com as BY_LbPlayEffectPanel;
                }
                else if (com is BY_LbExchangePanel)
                {
                    m_pLbExchangePanel = com as BY_LbExchangePanel;
                }
                else if (com is BY_LbNoicePanel)
                {
                    m_lbNoticePanel = com as BY_LbNoicePanel;
                }
                else if (com is BY_LbStrengthenPanel)
                {
                    m_lbStrengthenPanel = com as BY_LbStrengthenPanel;
                }
                else if (com is BY_LbStudyPanel)
                {
                    m_lbStudyPanel = com as BY_LbStudyPanel;
                }
                else if (com is BY_LbGainPanel)
                {
                    m_lbGainPanel = com as BY_LbGainPanel;
                }
                else if (com is BY_LbPresentPanel)
                {
                    m_lbPresentPanel = com as BY_LbPresentPanel;
                }
                else if (com is BY_LbLeaveAniPanel)
                {
                    m_lbLeaveAniPanel = com as BY_LbLeaveAniPanel;
                }
                else if (com is BY_LbInfullPanel)
                {
                    m_lbInfullPanel = com as BY_LbInfullPanel;
                }
                else if (com is BY_LbWelfarePanel)
                {
                    m_lbWelfarePanel = com as BY_LbWelfarePanel;
                }
            }
        }
    }
}
