/*
 * Runs the lobby's top-left menu: SetVisible shows the panel through the base panel's EnterScene,
 * after RefreshGiftBtn decides which gift offers appear, and hides it with LeaveScene, with the
 * slide set by SetMoveTween. Each click is mapped to one LBPressType and passed, with the click
 * sound, to the panel manager's HandleClickPanel. The gift buttons are shown or hidden by flags
 * read from GamePlatform, BY_GlobalData and BY_LbData each time the panel shows.
 */
using UnityEngine;
using PokerBase.UI;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Lobby
{
    ///<summary>
    /// Top-left lobby menu: sign-in, month card, exchange, notice, charge, activity, and the first-charge and special packages while they can be bought.
    ///</summary>
    public class BY_LbExtraMenuPanel : BasePanel
    {
        public UIButton sign_btn;
        public UIButton nobel_btn;
        public UIButton exchange_btn;
        public UIButton notice_btn;
        public UIButton infull_btn;
        public UIButton activity_btn;
        public UIButton first_charge_btn;
        public UIButton double_package_btn;

        public override void Start()
        {
            base.Start();
            // Hidden until BY_LbPanelManager.StartShow, like the other lobby menus.
            gameObject.SetActive(false);
        }

        protected override bool SetMoveTween(ref float offsetX, ref float offsetY, ref float duration, ref UITweener.Method method)
        {
            // Slides down from 100 units above its rest position.
            offsetX = 0;
            offsetY = 100;
            duration = 0.4f;
            method = UITweener.Method.EaseOut;
            return true;
        }

        /// <summary>
        /// True shows and false hides; this is the way in and out, since Start leaves the object
        /// inactive.
        /// </summary>
        public void SetVisible(bool bVisible)
        {
            if (bVisible)
            {
                // Refreshed on every show, not just once, so the offers follow any change in
                // charge count, equipment or gifts since the last show.
                RefreshGiftBtn();
                EnterScene();
            }
            else
            {
                LeaveScene();
            }
        }

        /// <summary>
        /// The first-charge offer shows while the player has never charged and gift 4 exists; the
        /// double package while no noble gun or purple star medal is owned and gift 3 exists.
        /// </summary>
        public void RefreshGiftBtn()
        {
            BY_LbPlayerNode playerNode = BY_LbData.GetLbPlayerNode();
            // All three must hold: a player with a g_iChargeCount of 1 sees no first-charge
            // button, even when gift 4 exists and the platform flag is on.
            first_charge_btn.gameObject.SetActive(GamePlatform.Instance().m_bFirstCharge && BY_GlobalData.g_iChargeCount == 0 &&
                BY_LbData.IsHaveGift(4));
            // A single owned noble gun (count 1, not below 1) or a nonzero m_iPurpleStarMedal
            // hides the package.
            double_package_btn.gameObject.SetActive(GamePlatform.Instance().m_bTeHuiLiBao && playerNode.GetEquipmentNum(DefCommon.NOBEL_GUN) < 1 &&
                playerNode.m_iPurpleStarMedal == 0 && BY_LbData.IsHaveGift(3));
        }

        protected override void OnClick(GameObject go)
        {
            // CLICK_MIN stands for no match; it stays when the clicked object is none of the eight
            // buttons.
            BY_LbPanelManager.LBPressType pressType = BY_LbPanelManager.LBPressType.CLICK_MIN;
            if (go == sign_btn.gameObject)
            {
                pressType = BY_LbPanelManager.LBPressType.CLICK_SIGN;
            }
            else if (go == nobel_btn.gameObject)
            {
                pressType = BY_LbPanelManager.LBPressType.CLICK_NOBEL;
            }
            else if (go == exchange_btn.gameObject)
            {
                pressType = BY_LbPanelManager.LBPressType.CLICK_EXCHANGE;
            }
            else if (go == notice_btn.gameObject)
            {
                pressType = BY_LbPanelManager.LBPressType.CLICK_NOTICE;
            }
            else if (go == infull_btn.gameObject)
            {
                pressType = BY_LbPanelManager.LBPressType.CLICK_INFULL;
            }
            else if (go == activity_btn.gameObject)
            {
                pressType = BY_LbPanelManager.LBPressType.CLICK_ACTIVITY;
            }
            else if (go == first_charge_btn.gameObject)
            {
                pressType = BY_LbPanelManager.LBPressType.CLICK_FIRST_CHARGE;
            }
            else if (go == double_package_btn.gameObject)
            {
                pressType = BY_LbPanelManager.LBPressType.CLICK_DOUBLE_PACKAGE;
            }

            // Only a matched button plays the click sound and reaches the panel manager; other
            // clicks are dropped.
            if (pressType != BY_LbPanelManager.LBPressType.CLICK_MIN)
            {
                OnClickMusic();
                BY_LbMainMediator.Instance.GetLbPanelManager().HandleClickPanel(pressType);
            }
        }
    }
}
