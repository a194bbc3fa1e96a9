/*
 * Shows the lobby's start-game panel with the client version, and on the start click decides
 * whether to offer a paid blood refill before sending ClickEnterGame.
 */
namespace Happy_BuYu.Lobby
{
    using global::Common.Panel;
    using Happy_BuYu.GlobalVO;
    using PokerBase.UI;
    using PokerCommon.Util;
    using UnityEngine;

    public class BY_LbEnterGamePanel : BasePanel
    {
        [HideInInspector]
        public UIButton sartgame_btn;
        [HideInInspector]
        public UILabel version_num_lab;

        public override void Start()
        {
            base.Start();
        }

        protected override void OnClick(GameObject go)
        {
            if (go == this.sartgame_btn.gameObject)
            {
                this.OnClickMusic();
                // The threshold is 60% of m_iMaxBlood: with a maximum of 1000, blood 599 asks
                // first and blood 600 enters at once. Confirming sends the full-blood request
                // instead of entering; cancelling enters through CancelAddBlood.
                if (BY_LbData.m_pLbPlayerNode.m_iBlood < (BY_LbData.m_pLbPlayerNode.m_iMaxBlood * 0.6))
                {
                    BY_MessageBoxPanel.Instance.AskBox("是否花费" + BY_LbData.m_iRecoverCost + "点券恢复满血量 ? ", new MessageCallBack(BY_LbHttpMsgReq.SendAddFullBloodReq), new MessageCallBack(this.CancelAddBlood));
                }
                else
                {
                    InsideMsgUtil.SendInsideMsg("ClickEnterGame", null);
                }
            }
        }

        /// <summary>
        /// Fills the BasePanel move-tween parameters with offset 0, -100 over 0.4 s, easing out.
        /// </summary>
        protected override bool SetMoveTween(ref float offsetX, ref float offsetY, ref float duration, ref UITweener.Method method)
        {
            offsetX = 0f;
            offsetY = -100f;
            duration = 0.4f;
            method = UITweener.Method.EaseOut;
            return true;
        }

        public void SetVisible(bool bVisible)
        {
            if (bVisible)
            {
                this.EnterScene();
                // The version text is refreshed on every show.
                this.version_num_lab.text = BY_CenterServerManage.m_sVersion;
            }
            else
            {
                this.LeaveScene();
            }
        }

        private void CancelAddBlood()
        {
            InsideMsgUtil.SendInsideMsg("ClickEnterGame", null);
        }
    }
}
