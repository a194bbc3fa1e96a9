/*
 * Drives the lobby's function menu of backpack, study, shop and smithing buttons. Start looks up
 * each button's hover effect and red-dot sprite by child name, hides them and the two tip bubbles,
 * publishes the background atlas through a static field and hides the panel. SetVisible(true) runs
 * Init, which uses per-user PlayerPrefs day stamps to decide whether a tip bubble shows, and then
 * plays the enter tween defined by SetMoveTween. Clicks and hovers are matched against each
 * button's GameObject. Clicks are routed to the lobby panel manager, and the shop button first
 * checks for gift offers.
 */
using System;
using UnityEngine;
using PokerBase.UI;
using PokerCommon.Util;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Lobby
{
    ///<summary>
    /// 捕鱼大厅菜单面板
    /// LoadType:LOAD_ALL - 预制体自带的UI元素所有的界面类型（所有界面没有特别注明的）
    ///</summary>
    public class BY_LbMainMenuPanel : BasePanel
    {
        #region 成员定义
        //大厅图集
        public static UIAtlas m_LobbyAtlas;
        //背景
        public UISprite bg_spr;
        //背包按钮
        public UIButton bag_btn;
        GameObject bag_btn_eff;
        UISprite new_bag_point_spr;
        //日志按钮
        public UIButton study_btn;
        public UIObject study_tips;//教学提示
        GameObject study_btn_eff;
        UISprite new_study_point_spr;
        //商城按钮
        public UIButton shop_btn;
        GameObject shop_btn_eff;
        //锻造按钮
        public UIButton smithing_btn;
        public UIObject smithing_tips;//新手教学
        GameObject smithing_btn_eff;
        UISprite new_smithing_point_spr;
        #endregion

        #region 公共方法
        /// <summary>
        /// 初始化面板
        /// </summary>
        public override void Start()
        {
            base.Start();

            //初始化动画
            bag_btn_eff = bag_btn.transform.Find("eff_icon").gameObject;
            bag_btn_eff.SetActive(false);
            new_bag_point_spr = bag_btn.transform.Find("redpoint_spr").GetComponent<UISprite>();
            new_bag_point_spr.gameObject.SetActive(false);

            study_btn_eff = study_btn.transform.Find("eff_icon").gameObject;
            study_btn_eff.SetActive(false);
            new_study_point_spr = study_btn.transform.Find("redpoint_spr").GetComponent<UISprite>();
            new_study_point_spr.gameObject.SetActive(false);

            shop_btn_eff = shop_btn.transform.Find("eff_icon").gameObject;
            shop_btn_eff.SetActive(false);

            // Smithing is the only button checked for null here, so setup still completes on a
            // prefab without it.
            if (smithing_btn != null)
            {
                smithing_btn_eff = smithing_btn.transform.Find("eff_icon").gameObject;
                smithing_btn_eff.SetActive(false);
                new_smithing_point_spr = smithing_btn.transform.Find("redpoint_spr").GetComponent<UISprite>();
                new_smithing_point_spr.gameObject.SetActive(false);
            }

            // Stored statically so the lobby atlas is reachable without a panel reference. It is
            // overwritten each time a menu panel starts.
            BY_LbMainMenuPanel.m_LobbyAtlas = bg_spr.atlas;

            study_tips.gameObject.SetActive(false);//教学提示
            smithing_tips.gameObject.SetActive(false);//新手教学
            // The menu starts hidden until it is shown through SetVisible(true).
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 设置动画
        /// </summary>
        protected override bool SetMoveTween(ref float offsetX, ref float offsetY,
                                    ref float duration, ref UITweener.Method method)
        {
            // The move tween offsets the panel by -50 on Y with no X shift, over 0.4 seconds,
            // easing out.
            offsetX = 0;
            offsetY = -50;
            duration = 0.4f;
            method = UITweener.Method.EaseOut;
            return true;
        }

        /// <summary>
        /// 设置显示状态
        /// </summary>
        public void SetVisible(bool bVisible)
        {
            // Init runs before EnterScene so the tip bubbles are already decided when the enter
            // tween starts.
            if (bVisible)
            {
                Init();
                EnterScene();
            }
            else
            {
                LeaveScene();
            }
        }

        public void Init()
        {
            //判断是否显示教学指引
            int showTips = PlayerPrefs.GetInt("StudyTips" + BY_GlobalData.g_iUserID, 0);
            // The day stamp is the UTC year × 1000 plus the day of year, so day 45 of year Y
            // becomes Y·1000+45. DayOfYear never exceeds 366, so stamps from different years
            // cannot collide.
            int curDay = DateTime.UtcNow.Year * 1000 + DateTime.UtcNow.DayOfYear;
            // A missing key reads as 0, which never equals curDay, so a first visit also shows the
            // tip. The tip therefore appears once per user per UTC day, and the new stamp is saved
            // immediately.
            if (showTips == 0 || showTips != curDay)
            {
                study_tips.gameObject.SetActive(true);
                PlayerPrefs.SetInt("StudyTips" + BY_GlobalData.g_iUserID, curDay);
                PlayerPrefs.Save();
            }

            // The smithing tip is considered only while the study tip is inactive, so at most one
            // bubble is raised by Init. It also requires that the player's max gun level is at or
            // below the strengthening cap.
            if (!study_tips.gameObject.activeSelf && BY_LbData.m_pLbPlayerNode.m_iMaxGunLev <= BY_StrengthenProfiles.iMaxStrengthenGunLev)
            {
                //判断是否显示新手教学
                showTips = PlayerPrefs.GetInt("SmithingTips" + BY_GlobalData.g_iUserID, 0);
                if (showTips == 0 || showTips != curDay)
                {
                    smithing_tips.gameObject.SetActive(true);
                    PlayerPrefs.SetInt("SmithingTips" + BY_GlobalData.g_iUserID, curDay);
                    PlayerPrefs.Save();
                }
            }
        }
        #endregion

        #region 内部方法
        /// <summary>
        /// 点击功能按钮
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            // Each branch compares the clicked object with one button in turn. Every recognised
            // click plays the click sound before dispatching to the panel manager.
            if (go == bag_btn.gameObject)
            {
                OnClickMusic();
                BY_LbMainMediator.Instance.GetLbPanelManager().HandleClickPanel(BY_LbPanelManager.LBPressType.CLICK_PACK);
            }
            else if (go == study_btn.gameObject)
            {
                OnClickMusic();
                // Clicking study hides its tip bubble. The stored day stamp already keeps Init
                // from raising it again today.
                study_tips.gameObject.SetActive(false);
                BY_LbMainMediator.Instance.GetLbPanelManager().HandleClickPanel(BY_LbPanelManager.LBPressType.CLICK_RESEARCH);
            }
            else if (go == shop_btn.gameObject)
            {
                OnClickMusic();
                // Shop priority: the first-charge offer opens when the platform flag is set, the
                // charge count is zero and gift 4 is available. Otherwise the discount pack is
                // tried, and otherwise the plain shop opens. Each offer returns early, so one
                // click opens only one panel.
                if (GamePlatform.Instance().m_bFirstCharge && BY_GlobalData.g_iChargeCount == 0 &&
                    BY_LbData.IsHaveGift(4))
                {
                    BY_LbMainMediator.Instance.GetLbPanelManager().HandleClickPanel(BY_LbPanelManager.LBPressType.CLICK_FIRST_CHARGE);
                    return;
                }

                if (GamePlatform.Instance().m_bTeHuiLiBao)
                {
                    BY_LbPlayerNode playerNode = BY_LbData.GetLbPlayerNode();
                    // The double pack is offered only when the player owns no equipment 1015, has
                    // a purple star medal count of zero and gift 3 is available.
                    if (playerNode.GetEquipmentNum(1015) < 1 && playerNode.m_iPurpleStarMedal == 0 &&
                        BY_LbData.IsHaveGift(3))
                    {
                        BY_LbMainMediator.Instance.GetLbPanelManager().HandleClickPanel(BY_LbPanelManager.LBPressType.CLICK_DOUBLE_PACKAGE);
                        return;
                    }
                }

                BY_LbMainMediator.Instance.GetLbPanelManager().HandleClickPanel(BY_LbPanelManager.LBPressType.CLICK_SHOP);
            }
            else if (go == smithing_btn.gameObject)
            {
                OnClickMusic();
                smithing_tips.gameObject.SetActive(false);
                BY_LbMainMediator.Instance.GetLbPanelManager().HandleClickPanel(BY_LbPanelManager.LBPressType.CLICK_SMITHING);
            }
        }

        /// <summary>
        /// 悬停在功能按钮上时
        /// </summary>
        protected override void OnHover(GameObject go, bool bState)
        {
            // Hover toggles only the button's eff_icon child. bState is true on hover-in and false
            // on hover-out, so the effect follows the pointer.
            if (go == bag_btn.gameObject)
            {
                bag_btn_eff.SetActive(bState);
            }
            else if (go == study_btn.gameObject)
            {
                study_btn_eff.SetActive(bState);
            }
            else if (go == shop_btn.gameObject)
            {
                shop_btn_eff.SetActive(bState);
            }
            else if (go == smithing_btn.gameObject)
            {
                smithing_btn_eff.SetActive(bState);
            }
        }
        #endregion
    }
}
