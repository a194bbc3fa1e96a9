/*
 * Shows a modal message with a confirm button, an optional close button, an optional countdown
 * that closes it, and three priority levels. MessageBox does the core work: while a box is
 * visible, a new one replaces it only if its level is higher, or equal at NORMAL_LEV. It stores
 * the callbacks and starts a once-per-second TimeCount. Each helper method sends text longer than
 * 19 characters to this panel and shorter text to BY_MessageBoxPanel_S with the same arguments.
 * Closing by button or timeout stops the countdown before the stored callback runs.
 */
using Happy_BuYu.GlobalVO;
using PokerBase.UI;
using PokerCommon.Music;
using UnityEngine;

namespace Common.Panel
{
    public class BY_MessageBoxPanel : BasePanel
    {
        /// <summary>
        /// Compared as integers in MessageBox; a larger value may replace a box on screen.
        /// </summary>
        public enum MessageLevel
        {
            NORMAL_LEV = 0,
            IMPORTANT_LEV = 1,
            EXIT_LEV = 2,
        }

        public static BY_MessageBoxPanel Instance = null;
        private MessageLevel m_nowMessageLev;
        //窗口基本组件
        public UIButton close_btn;
        public UIButton confirm_btn;
        public UILabel main_lab;
        public UILabel time_lab;
        public UISprite mask_spr;

        /// <summary>
        /// Callbacks are replaced by each accepted MessageBox call, and each may be null.
        /// </summary>
        private MessageCallBack m_ConfirmCall;
        private MessageCallBack m_CancelCall;
        private MessageCallBack m_TimeCall;
        /// <summary>
        /// -1 means no countdown; TimeCount does nothing at zero or below.
        /// </summary>
        private int m_iLeftTime;
        /// <summary>
        /// Length threshold: text of 20 or more characters goes to this panel, and 19 or fewer to
        /// BY_MessageBoxPanel_S.
        /// </summary>
        private readonly int m_iBigLen = 19;

        public override void Start()
        {
            base.Start();
            // Instance is set here, so the static accessor is usable only after this Start has
            // run.
            Instance = this;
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
            startAlpha = 0;
            endAlpha = 1;
            duration = 0.55f;
            method = UITweener.Method.EaseInOut;
            return true;
        }

        private void SetVisible(bool bVisible)
        {
            if (bVisible)
            {
                EnterScene();
            }
            else
            {
                FleetingLeaveScene();
            }
        }

        /// <summary>
        /// Returns false when rejected. While an IMPORTANT_LEV box shows, a NORMAL_LEV or another
        /// IMPORTANT_LEV box is refused and an EXIT_LEV box replaces it; a NORMAL_LEV box over
        /// another NORMAL_LEV box replaces its text and callbacks.
        /// </summary>
        public bool MessageBox(string content, MessageCallBack confirmCall, int time, MessageCallBack timeCall, bool cancelButton, MessageCallBack cancelCall, MessageLevel msgLev, bool bMask = true)
        {
            if (gameObject.activeSelf)
            {
                int iPreLev = (int)m_nowMessageLev;
                int iNowLev = (int)msgLev;

                //优先级小，不让弹出
                if (iNowLev < iPreLev)
                {
                    return false;
                }

                //相等的情况只能等第一次的结果
                if ((iPreLev == iNowLev) && iPreLev > 0)
                {
                    return false;
                }
            }

            SetVisible(true);
            m_nowMessageLev = msgLev;
            m_ConfirmCall = confirmCall;
            m_CancelCall = cancelCall;
            m_TimeCall = timeCall;

            // Cancelling first keeps a replaced box's countdown from continuing alongside the new
            // one.
            CancelInvoke("TimeCount");
            if (time > 0)
            {
                m_iLeftTime = time;
                InvokeRepeating("TimeCount", 1.0f, 1.0f);
                time_lab.gameObject.SetActive(true);
                time_lab.text = "(" + m_iLeftTime + "秒后自动关闭)";
            }
            else
            {
                m_iLeftTime = -1;
                time_lab.gameObject.SetActive(false);
            }

            main_lab.text = content;
            close_btn.gameObject.SetActive(cancelButton);
            mask_spr.enabled = bMask;

            return true;
        }

        private void TimeCount()
        {
            // Ticks after the panel is hidden, or with no countdown, are ignored.
            if (!gameObject.activeSelf || m_iLeftTime <= 0)
            {
                return;
            }

            m_iLeftTime--;
            time_lab.text = "(" + m_iLeftTime + "秒后自动关闭)";
            // With time 3 the label shows 2, 1 and 0 over three seconds; at 0 the box closes and
            // only then does the timeout callback run.
            if (m_iLeftTime == 0)
            {
                CloseMsgPanel();
                if (m_TimeCall != null)
                {
                    m_TimeCall.Invoke();
                }
            }
        }

        private void CloseMsgPanel()
        {
            CancelInvoke("TimeCount");
            m_iLeftTime = -1;
            SetVisible(false);
        }

        protected override void OnClick(GameObject go)
        {
            // Both buttons close the box first, then run their callback, then play the click
            // sound.
            if (go == close_btn.gameObject)
            {
                CloseMsgPanel();
                if (m_CancelCall != null)
                {
                    m_CancelCall.Invoke();
                }
                OnClickMusic();
            }
            else if (go == confirm_btn.gameObject)
            {
                CloseMsgPanel();
                if (m_ConfirmCall != null)
                {
                    m_ConfirmCall.Invoke();
                }
                OnClickMusic();
            }
        }

        /// <summary>
        /// 左上弹窗
        /// </summary>
        /// <param name="content">内容</param>
        /// <param name="time">时间:-1表示长时间弹窗</param>
        public void NormalBox(string content, int time = -1)
        {
            // For example, a 25-character message opens here, while a 10-character one goes to
            // BY_MessageBoxPanel_S.
            if (content.Length > m_iBigLen)
            {
                MessageBox(content, null, time, null, true, null, MessageLevel.NORMAL_LEV);
            }
            else
            {
                BY_MessageBoxPanel_S.Instance.MessageBox(content, null, time, null, true, null, MessageLevel.NORMAL_LEV);
            }
        }

        public void NormalBox(string content, MessageCallBack func, int time = -1)
        {
            if (content.Length > m_iBigLen)
            {
                MessageBox(content, func, time, null, true, null, MessageLevel.NORMAL_LEV);
            }
            else
            {
                BY_MessageBoxPanel_S.Instance.MessageBox(content, func, time, null, true, null, MessageLevel.NORMAL_LEV);
            }
        }

        public void NormalBox(string content, bool bMask)
        {
            if (content.Length > m_iBigLen)
            {
                MessageBox(content, null, -1, null, true, null, MessageLevel.NORMAL_LEV, bMask);
            }
            else
            {
                BY_MessageBoxPanel_S.Instance.MessageBox(content, null, -1, null, true, null, MessageLevel.NORMAL_LEV, bMask);
            }
        }

        /// <summary>
        /// 无关闭按钮
        /// </summary>
        public void NoCancelBox(string content, int time)
        {
            // The close button is hidden, so only confirm or the timeout can dismiss the box.
            if (content.Length > m_iBigLen)
            {
                MessageBox(content, null, time, null, false, null, MessageLevel.NORMAL_LEV);
            }
            else
            {
                BY_MessageBoxPanel_S.Instance.MessageBox(content, null, time, null, false, null, MessageLevel.NORMAL_LEV);
            }
        }

        public void NoCancelBox(string content, int time,MessageCallBack func)
        {
            if (content.Length > m_iBigLen)
            {
                // func serves as both confirm and timeout callback; confirming cancels the
                // countdown, so it runs once whichever way the box closes.
                MessageBox(content, func, time, func, false, null, MessageLevel.NORMAL_LEV);
            }
            else
            {
                BY_MessageBoxPanel_S.Instance.MessageBox(content, func, time, func, false, null, MessageLevel.NORMAL_LEV);
            }
        }

        public void ExitBox(string content, MessageCallBack func)
        {
            // Plays the popup sound and uses the highest level with a fixed 10-second countdown,
            // so no other box can replace it while it shows.
            MusicManage.Play2DEffMusic("popup/by_popup");
            if (content.Length > m_iBigLen)
            {
                MessageBox(content, func, 10, func, false, null, MessageLevel.EXIT_LEV);
            }
            else
            {
                BY_MessageBoxPanel_S.Instance.MessageBox(content, func, 10, func, false, null, MessageLevel.EXIT_LEV);
            }
        }

        public void AskBox(string content, MessageCallBack yesFun, MessageCallBack noFun)
        {
            if (content.Length > m_iBigLen)
            {
                // Shown at IMPORTANT_LEV with no countdown; yesFun runs on confirm and noFun on
                // the close button.
                MessageBox(content, yesFun, -1, null, true, noFun, MessageLevel.IMPORTANT_LEV);
            }
            else
            {
                BY_MessageBoxPanel_S.Instance.MessageBox(content, yesFun, -1, null, true, noFun, MessageLevel.IMPORTANT_LEV);
            }
        }
    }
}
