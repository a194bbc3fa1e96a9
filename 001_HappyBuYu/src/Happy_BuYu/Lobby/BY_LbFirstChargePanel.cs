using UnityEngine;
using PokerBase.UI;
using Common.Panel;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;
using Utilities;

namespace Happy_BuYu.Lobby
{
    ///<summary>
    /// First-charge panel: the charge happens on the first-charge page; afterwards the point totals are asked
    /// and BY_LbMainMediator calls DisplayChargeResTip with what the totals show.
    ///</summary>
    public class BY_LbFirstChargePanel : BasePanel, IWebViewClose
    {
        // gift id of the first-charge bag (BY_LbData.GiftType.FIRSTBAG)
        private const int FIRST_CHARGE_GIFT_ID = 4;

        public UIButton close_btn;
        public UIButton charge_btn;
        public UILabel price_lab;

        private BY_WebView m_webView = null;

        public override void Start()
        {
            base.Start();
            gameObject.SetActive(false);
        }

        protected override bool SetScaleTween(ref float scaleX, ref float scaleY, ref float duration, ref UITweener.Method method)
        {
            scaleX = 0.01f;
            scaleY = 0.01f;
            duration = 0.3f;
            method = UITweener.Method.EaseOut;
            return true;
        }

        public void SetVisible(bool bVisible)
        {
            if (bVisible)
            {
                BY_LbData.m_iGiftID = FIRST_CHARGE_GIFT_ID;
                price_lab.text = BY_LbData.m_iGiftBagPrice.ToString();
                EnterScene();
            }
            else
            {
                LeaveScene();
            }
        }

        /// <summary>
        /// 1: the charge arrived; 2: nothing arrived (yet).
        /// </summary>
        public void DisplayChargeResTip(int iResType)
        {
            if (iResType == 1)
            {
                BY_MessageBoxPanel.Instance.NormalBox("充值成功，首充礼包已发放", -1);
                SetVisible(false);
                BY_LbMainMediator.Instance.GetLbPanelManager().m_lbExtraMenuPanel.RefreshGiftBtn();
            }
            else
            {
                BY_MessageBoxPanel.Instance.NormalBox("暂未查询到充值结果，如已付款请稍后查看", -1);
            }
        }

        protected override void OnClick(GameObject go)
        {
            if (go == close_btn.gameObject)
            {
                OnClickMusic();
                SetVisible(false);
            }
            else if (go == charge_btn.gameObject)
            {
                OnClickMusic();
                OpenChargeWebView();
            }
        }

        /// <summary>
        /// The Windows player shows the page in its own web view and queries when it closes;
        /// elsewhere the page opens outside the game and the player confirms when done.
        /// </summary>
        private void OpenChargeWebView()
        {
            string strUrl = BY_CenterServerManage.GetFirstChargeURL() + "?userId=" + BY_GlobalData.g_iUserID
                + "&userToken=" + StringUtils.EraseZeroTail(BY_GlobalData.g_szUserToken) + "&giftId=" + FIRST_CHARGE_GIFT_ID;
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                if (m_webView != null)
                {
                    return;
                }
                BY_LbData.m_szWebContent = "关闭充值页面后继续游戏";
                m_webView = gameObject.AddComponent<BY_WebView>();
                m_webView.OpenWeb(strUrl, this);
            }
            else
            {
                PlatformAPI.OpenWebView(strUrl, "首充礼包|1", true);
                BY_MessageBoxPanel.Instance.NormalBox("充值完成后点击确定查询到账", QueryChargeResult, -1);
            }
        }

        private void QueryChargeResult()
        {
            BY_LbHttpMsgReq.SendGetPokerPointReq(DefCommon.INFULL_NORMAL);
        }

        public void HandleWebStart()
        {
            BY_LbData.m_bWebViewStart = true;
        }

        /// <summary>
        /// The page's result is not trusted: the points are asked from the server, and its answer
        /// decides which tip shows.
        /// </summary>
        public void HandleWebClose(string content)
        {
            BY_LbData.m_bWebViewStart = false;
            Object.Destroy(m_webView);
            m_webView = null;
            QueryChargeResult();
        }
    }
}
