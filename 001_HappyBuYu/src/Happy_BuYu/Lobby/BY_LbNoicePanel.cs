/*
 * Shows a lobby notice whose payload is cached in PlayerPrefs and re-downloaded from the web
 * server when the lobby's notice time changes. Start loads the cached time, the cached content and
 * the per-user new-notice flag, then hides the object. InitNoticeInfo runs once: it reuses the
 * cache when its time matches BY_LbData.m_szNoticeTime, and otherwise fetches the notice through
 * the StartWWW coroutine. SetContent turns the payload into the title, date and body labels and
 * decides whether the panel appears at once or waits for SetVisible(true), which clears the flag.
 */
using UnityEngine;
using System;
using System.Collections;

using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 公告面板
    /// </summary>
    public class BY_LbNoicePanel : PokerBase.UI.BasePanel
    {
        public UIButton close_btn;
        public UILabel notice_title_lab;
        public UILabel notice_time_lab;
        public UILabel notice_content_lab;

        /// <summary>
        /// Panel component whose alpha InitNoticeInfo zeroes before the object is activated.
        /// </summary>
        private UIPanel m_panelThis;
        /// <summary>
        /// Guards InitNoticeInfo, so the cache check and any download happen only once per
        /// instance.
        /// </summary>
        private bool bInit = false;
        /// <summary>
        /// Filled from "NoticeTime1" in Start and compared with the server's notice time to decide
        /// whether the cached "NoticeInfo1" content can be reused.
        /// </summary>
        private string m_strCatchedNoticeTime = string.Empty;
        private string m_strCatchedNoticeContent = string.Empty;

        /// <summary>
        /// Static, so all instances share one value. It is loaded from the per-user key in Start,
        /// set after a download, and cleared when the panel is shown or the payload is empty.
        /// </summary>
        public static bool m_bNewNotice = false;

        #region BasePanel implementation
        public override void Start()
        {
            base.Start();

            m_strCatchedNoticeTime = PlayerPrefs.GetString("NoticeTime1");
            m_strCatchedNoticeContent = PlayerPrefs.GetString("NoticeInfo1");
            // The key carries the user ID, so each account on the device keeps its own flag. A
            // missing key reads as 0, meaning no new notice.
            int iNewNotice = PlayerPrefs.GetInt("NewNotice" + BY_GlobalData.g_iUserID, 0);
            if (iNewNotice == 0)
            {
                m_bNewNotice = false;
            }
            else
            {
                m_bNewNotice = true;
            }

            // Fetched before the object is deactivated on the next line. InitNoticeInfo
            // reactivates it later.
            m_panelThis = gameObject.GetComponent<UIPanel>();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Enter tween for the base panel: scale starts at 0.01 and runs linearly over 0.55 s.
        /// SetAlphaTween fades from 0 to 1 over the same 0.55 s, so both tweens finish together.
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
            startAlpha = 0.0f;
            endAlpha = 1.0f;
            duration = 0.55f;
            method = UITweener.Method.EaseInOut;
            return true;
        }

        #endregion

        #region Init and SetVisible
        /// <summary>
        /// 初始化公告信息
        /// </summary>
        public void InitNoticeInfo()
        {
            if (!bInit)
            {
                // Activation is needed before StartCoroutine can run StartWWW. Alpha 0 keeps the
                // panel invisible until a tween or EnterScene shows it.
                gameObject.SetActive(true);
                m_panelThis.alpha = 0.0f;

                bInit = true;
    
                Debug.Log("m_strNowNoticeTime:" + m_strCatchedNoticeTime + " BY_LbData.m_szNoticeTime:" + BY_LbData.m_szNoticeTime);

                // A cache hit needs the stored time to equal the server-reported time exactly.
                if (m_strCatchedNoticeTime == BY_LbData.m_szNoticeTime)
                {
                    try
                    {
                        SetContent(m_strCatchedNoticeContent);
                    }
                    catch (Exception exc)
                    {
                        // A cached payload that fails to parse falls back to a fresh download. For
                        // example, a string shorter than four characters makes Substring throw in
                        // SetContent.
                        Debug.LogError("InitNoticeInfo exc:" + exc.Message);
                        StartCoroutine(StartWWW());
                    }
                }
                else
                {
                    // StartWWW stores this same time in "NoticeTime1", and only after the
                    // downloaded text parses.
                    m_strCatchedNoticeTime = BY_LbData.m_szNoticeTime;
                    StartCoroutine(StartWWW());
                }
            }
        }

        /// <summary>
        /// 设置面板可见性
        /// </summary>
        /// <param name="bVisible"></param>
        public void SetVisible(bool bVisible)
        {
            if (bVisible)
            {
                EnterScene();

                // Opening the panel consumes the new-notice flag and writes 0 for this user, so
                // the flag stays cleared after a restart.
                if (m_bNewNotice)
                {
                    m_bNewNotice = false; 
                    PlayerPrefs.SetInt("NewNotice" + BY_GlobalData.g_iUserID, 0);
                    PlayerPrefs.Save();
                }
            }
            else
            {
                LeaveScene();
            }
        }

        #endregion

        #region On BasePanel
        protected override void OnClick(GameObject go)
        {
            if(go == close_btn.gameObject)
            {
                SetVisible(false);

                OnClickMusic();
            }
        }
        #endregion

        #region Tools
        /// <summary>
        /// 开始加载获取公告资源
        /// </summary>
        /// <returns></returns>
        IEnumerator StartWWW()
        {
            // The query value changes with the server time, so successive requests use different
            // URLs. The loop polls isDone once per frame.
            WWW www = new WWW(BY_CenterServerManage.GetWebMainUrl() + "/notice/notice.html?t=" + BY_GlobalData.g_iServerTime);
            while (!www.isDone)
            {
                yield return 0;
            }
            // Raised before parsing. The catch block clears it again, and SetContent also clears
            // it for an empty ("0000") payload.
            m_bNewNotice = true;

            try
            {
                SetContent(www.text);
                // These writes are skipped if SetContent throws, so a payload that fails to parse
                // is never cached.
                PlayerPrefs.SetString("NoticeInfo1", www.text);
                PlayerPrefs.SetString("NoticeTime1", BY_LbData.m_szNoticeTime);
                PlayerPrefs.SetInt("NewNotice" + BY_GlobalData.g_iUserID, 1);
                PlayerPrefs.Save();
            }
            catch (Exception exc)
            {
                Debug.LogError("StartWWW error:" + exc.Message);
                notice_title_lab.text = "暂无公告";
                notice_time_lab.gameObject.SetActive(false);
                notice_content_lab.gameObject.SetActive(false);
                gameObject.SetActive(false);
                m_bNewNotice = false;
            }
        }

        /// <summary>
        /// 设置公告页面
        /// </summary>
        /// <param name="szNotice"></param>
        public void SetContent(string szNotice)
        {
            // A payload starting with "0000" means there is no notice. The title gets a
            // placeholder, the other labels and the panel are hidden, and the flag is cleared.
            if (szNotice.Substring(0, 4) == "0000")
            {
                m_bNewNotice = false;
                notice_title_lab.text = "暂无公告";
                notice_time_lab.gameObject.SetActive(false);
                notice_content_lab.gameObject.SetActive(false);
                gameObject.SetActive(false);
            }
            else
            {
                int iLength;
                // Byte layout: a NoticeInfo block, which is skipped; a NoticeContent struct giving
                // title, date and body length; then iContentLen bytes of UTF-8 body text.
                byte[] arrBytes = BY_LbCommMethod.GetBytes(szNotice, out iLength);
                int iPosition = 0;

                int iActualNoiceInfoSize = PokerUtil.XConvert.GetObjectSize<NoticeInfo>();
                int iActualNoiceContentSize = PokerUtil.XConvert.GetObjectSize<NoticeContent>();

                iPosition = iActualNoiceInfoSize;
                NoticeContent stNoticeContent = PokerUtil.XConvert.ToObject<NoticeContent>(arrBytes, ref iPosition);
                iPosition += iActualNoiceContentSize;
                string szTitle = stNoticeContent.szTitle;
                string szTimeName = stNoticeContent.szContentDate;
                string strContent = System.Text.Encoding.UTF8.GetString(arrBytes, iPosition, stNoticeContent.iContentLen);
                iPosition += stNoticeContent.iContentLen;

                notice_title_lab.text = szTitle;
                notice_time_lab.text = szTimeName;
                notice_content_lab.text = strContent;

                // The panel shows itself immediately only when the title contains a full-width
                // colon and login has not succeeded. In that case the flag is consumed the same
                // way as in SetVisible. Otherwise the labels are filled but the panel stays
                // hidden.
                if (szTitle.Contains("：") && !BY_GlobalData.g_bLoginSuccess)
                {
                    EnterScene();
                    m_bNewNotice = false; 
                    PlayerPrefs.SetInt("NewNotice" + BY_GlobalData.g_iUserID, 0);
                    PlayerPrefs.Save();
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
        #endregion
    }
}
