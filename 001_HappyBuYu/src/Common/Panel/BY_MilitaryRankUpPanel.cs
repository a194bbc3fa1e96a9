/*
 * Pops up a rank-promotion notice showing the old and new rank, the new gun and its privileges,
 * with a confirm button and a share button that both close it. The public MilitaryRankUp compares
 * the levels before and after a gain and, only when they differ, schedules the private overload
 * two seconds later. That overload fills the widgets from BY_MilitaryRankProfiles and opens the
 * panel with an effect and a sound. Closing runs the confirm callback once and then drops it, so
 * callers must set it again for each popup.
 */
using UnityEngine;
using PokerBase.UI;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;

namespace Common.Panel
{
    public class BY_MilitaryRankUpPanel : BasePanel
    {
        //静态单例模式
        public static BY_MilitaryRankUpPanel Instance;

        public UITexture qr_code_tex;

        public UIButton confirm_btn;

        public UISprite sign_spr;
        public UIButton share_btn;
        public UISprite qq_spr;
        public UISprite wx_spr;

        //旧/新军衔
        public UISprite mr_spr;                                //旧军衔
        public UILabel mr_lab;
        public UISprite next_mr_spr;                               //新军衔
        public UILabel next_mr_lab;

        public UITexture gun_tex;                                    //枪图
        public UILabel name_lab;
        public UILabel privilege_des_lab;

        //武器升级工具
        public UIObject tool1;
        public UIObject tool2;
        public UIObject tool3;

        public UIObject eff_up;

        /// <summary>
        /// Levels from the latest MilitaryRankUp(int, int) call, read later by the delayed
        /// overload.
        /// </summary>
        private int iOldMilitaryRankLevel;
        private int iNewMilitaryRankLevel;

        private MessageCallBack m_funConfirm;
        private MessageCallBack2 m_funMask;

        #region Base

        //初始化
        public override void Start()
        {
            base.Start();

            Instance = this;

            // Start leaves the first share icon showing, hides the second icon and the code
            // texture, and then hides the panel.
            qq_spr.gameObject.SetActive(true);
            wx_spr.gameObject.SetActive(false);
            qr_code_tex.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        protected override bool SetScaleTween(ref float scaleX, ref float scaleY,
            ref float duration, ref UITweener.Method method)
        {
            scaleX = 0.01f;
            scaleY = 0.01f;
            duration = 0.55f;
            method = UITweener.Method.Linear;
            return true;
        }

        protected override bool SetAlphaTween(ref float startAlpha, ref float endAlpha,
            ref float duration, ref UITweener.Method method)
        {
            startAlpha = 0f;
            endAlpha = 1f;
            duration = 0.55f;
            method = UITweener.Method.EaseInOut;
            return true;
        }

        #endregion

        //军衔升阶
        public void MilitaryRankUp(int iAddMilitaryRankVal, int iMilitaryRankVal)
        {
            // The old level is taken at the value before the gain: adding 50 to reach 1000
            // compares the level at 950 with the level at 1000; equal levels mean no promotion, so
            // nothing is scheduled.
            iOldMilitaryRankLevel = BY_MilitaryRankProfiles.GetMilitaryRankLevel(iMilitaryRankVal - iAddMilitaryRankVal);
            iNewMilitaryRankLevel = BY_MilitaryRankProfiles.GetMilitaryRankLevel(iMilitaryRankVal);
            if (iOldMilitaryRankLevel == iNewMilitaryRankLevel)
            {
                return;
            }

            // Restarting the two-second delay means several gains in quick succession produce one
            // popup, built from the last call's levels.
            CancelInvoke("MilitaryRankUp");
            Invoke("MilitaryRankUp", 2);
        }

        private void MilitaryRankUp()
        {
            // If the panel is already open, this promotion is dropped rather than queued.
            if (gameObject.activeSelf == true)
            {
                return;
            }

            // From level 0 there is no previous rank, so the old-rank sign and the first tool are
            // hidden and the second tool moves to x 0; otherwise the second tool sits at x 114
            // beside the first.
            if (iOldMilitaryRankLevel == 0)
            {
                sign_spr.gameObject.SetActive(false);
                tool1.gameObject.SetActive(false);
                tool2.gameObject.transform.localPosition = new Vector3(0, tool2.gameObject.transform.localPosition.y);
            }
            else
            {
                sign_spr.gameObject.SetActive(true);
                tool1.gameObject.SetActive(true);
                tool2.gameObject.transform.localPosition = new Vector3(114, tool2.gameObject.transform.localPosition.y);

                mr_spr.spriteName = "hl_tools_0" + iOldMilitaryRankLevel;
                mr_lab.text = BY_MilitaryRankProfiles.GetEquipmentName(iOldMilitaryRankLevel);
            }

            // The new level's attributes supply the name, the gun texture path (by equipment id)
            // and the privilege text.
            MilitaryRankAttribute militaryRankAttribute = BY_MilitaryRankProfiles.GetMilitaryRank(iNewMilitaryRankLevel);

            next_mr_spr.spriteName = "hl_tools_0" + iNewMilitaryRankLevel;
            next_mr_lab.text = militaryRankAttribute.szEquipmentName;

            gun_tex.mainTexture = (Texture)PokerCommon.Util.AssetUtil.GetAsset(0, "Common/gun/Texture/" + "guntex_" + militaryRankAttribute.iEquipmentId);
            name_lab.text = "获得" + militaryRankAttribute.szEquipmentName + "时装炮";
            privilege_des_lab.text = militaryRankAttribute.szPrivilegeDes;

            MusicManage.Play2DEffMusic("popup/chenggong");

            // The effect is shown on entry and hidden again in ClosePanel.
            eff_up.gameObject.SetActive(true);
            SetVisible(true);
        }

        private void SetVisible(bool bVisible)
        {
            if (bVisible == true)
            {
                EnterScene();
            }
            else
            {
                LeaveScene();
            }
        }

        public void SetConfirmFun(MessageCallBack m_funConfirm)
        {
            this.m_funConfirm = m_funConfirm;
        }

        public void SetMaskFun(MessageCallBack2 m_funMask)
        {
            this.m_funMask = m_funMask;
        }

        #region Event

        //按钮事件
        protected override void OnClick(GameObject go)
        {
            if (go == confirm_btn.gameObject)
            {
                OnClickMusic();
                ClosePanel();
            }
            else if (go == share_btn.gameObject)
            {
                OnClickMusic();
                // The panel closes, and its callback runs, before the external URL is opened.
                ClosePanel();

                Application.OpenURL(BY_CenterServerManage.GetQzoneURL(2));
                
            }
        }

        private void DelayGameShare()
        {
            PlatformAPI.SetCallBack(gameObject.name, "OnGameShareHandler");
            PlatformAPI.GameShare("4",
                                  "wx_share_1",
                                  "人生得意须尽欢，当个将军玩一玩！",
                                  "人生得意须尽欢，当个将军玩一玩！",
                                  "http://www.share-site.example/ks/bkby.html?t=2",
                                  "YOUR_WX_APP_ID",
                                  "YOUR_WX_APP_SECRET",
                                  "http://www.share-site.example",
                                  "0");
        }

        private void ClosePanel()
        {
            eff_up.gameObject.SetActive(false);
            SetVisible(false);

            // Fires at most once per setting: clearing it stops a later close from repeating the
            // action.
            if (m_funConfirm != null)
            {
                m_funConfirm();
                m_funConfirm = null;
            }
        }

        #endregion

        public void OnGameShareHandler(string strResult)
        {
        }
    }
}
