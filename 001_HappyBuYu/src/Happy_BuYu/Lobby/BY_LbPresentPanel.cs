/*
 * Lets the player give a quantity of an owned prop to another user by name. DisplayPresentPanel
 * checks the prop ID, count, prop description and owned quantity before storing them and opening
 * the panel. Any failed check returns silently and leaves the panel unchanged. The confirm button
 * removes spaces from the typed name and rejects the player's own user name. For names longer than
 * three characters it sends the present request with the stored prop, the stored count and the
 * current owned count.
 */
using Happy_BuYu.GlobalVO;
using PokerBase.UI;
using UnityEngine;
using Utilities;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 赠送物品面板
    /// </summary>
    public class BY_LbPresentPanel : BasePanel
    {
        public UIButton close_btn;
        public UISprite prop_spr;
        public UILabel prop_num_lab;
        public UIInput Exchange;
        public UIButton confirm_btn;

        /// <summary>
        /// Set by DisplayPresentPanel and read when confirm is clicked.
        /// </summary>
        public int m_iPresentID = 0;
        public int m_iPresentNum = 0;

        public void DisplayPresentPanel(int iPropID, int iPropNum)
        {
            // Ignored while the panel is open, so a pending prop and count are not overwritten.
            if (gameObject.activeSelf)
            {
                return;
            }

            if (iPropID <= 0 || iPropNum <= 0)
            {
                return;
            }
            if (null == BY_PropManage.GetPropDes(iPropID))
            {
                return;
            }
            // Rejects counts above what is owned. For example, owning 2 and asking to give 3
            // returns without showing the panel.
            if (BY_LbData.m_pLbPlayerNode.GetPropNum(iPropID) < iPropNum)
            {
                return;
            }
            m_iPresentID = iPropID;
            m_iPresentNum = iPropNum;
            prop_num_lab.text = iPropNum.ToString();
            prop_spr.spriteName = "prop_" + m_iPresentID;
            SetVisible(true);
        }

        #region BasePanel implementation
        public override void Start()
        {
            base.Start();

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
            startAlpha = 0.0f;
            endAlpha = 1.0f;
            duration = 0.55f;
            method = UITweener.Method.EaseInOut;
            return true;
        }
        #endregion

        #region SetVisible
        /// <summary>
        /// 设置面板可见性
        /// </summary>
        /// <param name="bVisible"></param>
        /// <param name="bDirect"></param>
        public void SetVisible(bool bVisible, bool bDirect = false)
        {
            // Does nothing when the object is already in the requested state.
            if (gameObject.activeSelf == bVisible)
            {
                return;
            }
            if (bVisible)
            {
                EnterScene();
            }
            else
            {
                // bDirect hides the panel at once without LeaveScene's tween, setting the base
                // status to ALREADY_LEAVE_SCREEN itself.
                if (bDirect)
                {
                    m_status = PanelStatus.ALREADY_LEAVE_SCREEN;
                    gameObject.SetActive(false);
                }
                else
                {
                    LeaveScene();
                }
            }
        }
        #endregion

        #region On BasePanel
        protected override void OnClick(GameObject go)
        {
            if (go == close_btn.gameObject)
            {
                SetVisible(false);

                OnClickMusic();
            }
            else if (go == confirm_btn.gameObject)
            {
                OnClickMusic();
                // Writes the cleaned name back into the input. Trim removes whitespace at both
                // ends and Replace removes inner spaces, so "  ab c " becomes "abc".
                Exchange.value = Exchange.value.Trim().Replace(" ", string.Empty);
                // Compared against the user name after EraseZeroTail is applied to it.
                if (Exchange.value.Equals(StringUtils.EraseZeroTail(BY_GlobalData.g_szUserName)))
                {
                    global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox("不可赠送自己", -1);
                    return;
                }
                else if (Exchange.value != string.Empty && Exchange.value.Length > 3)
                {
                    int iMyPropNum = BY_LbData.m_pLbPlayerNode.GetPropNum(m_iPresentID);
                    BY_LbHttpMsgReq.SendPresentGiftReq(BY_GlobalData.g_szNickName, 0, string.Empty, Exchange.value,
                        m_iPresentID, m_iPresentNum, iMyPropNum, string.Empty);
                }
            }
        }
        #endregion
    }
}
