/*
 * Shows one modal message with an optional close button, an optional mask and an optional
 * countdown, and reports how it ended through one of three callbacks. MessageBox stores the
 * callbacks and the level, starts a once-per-second TimeCount timer when a time is given, and
 * opens the panel. The timer reaching zero, the close button and the confirm button each go
 * through CloseMsgPanel, which stops the timer and hides the panel, and only then does the
 * matching callback run. While the panel is active, a new message is accepted only if its level is
 * higher than the current one, or both are level zero.
 */
using UnityEngine;
using PokerBase.UI;
using Happy_BuYu.GlobalVO;

namespace Common.Panel
{
    public class BY_MessageBoxPanel_S : BasePanel
    {
        //静态单例模式
        public static BY_MessageBoxPanel_S Instance;

        public UIButton close_btn;            //关闭按钮
        public UIButton confirm_btn;            //确定按钮
        public UILabel main_lab;            //内容
        public UILabel time_lab;                //倒数时间
        public UISprite mask_spr;

        //确定回掉
        private MessageCallBack m_ConfirmCall;
        //取消回掉
        private MessageCallBack m_CancelCall;
        //超时回掉
        private MessageCallBack m_TimeCall;
        //倒数秒
        private int m_iLeftTime;

        /// <summary>
        /// Level of the message now on screen; MessageBox compares incoming levels against it, and
        /// the stored value only matters while the panel is active.
        /// </summary>
        private BY_MessageBoxPanel.MessageLevel m_nowMessageLev;

        #region Base

        //初始化
        public override void Start()
        {
            base.Start();

            // Registers the singleton and starts hidden, so the panel becomes visible only through
            // MessageBox.
            Instance = this;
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
        public bool MessageBox(string content, MessageCallBack confirmCall,
            int time,MessageCallBack timeCall,
            bool cancelButton,
            MessageCallBack cancelCall,
            BY_MessageBoxPanel.MessageLevel msgLev,
            bool bMask = true)
        {
            // Priority gate, checked only while the panel is shown: if the current level is 2, a
            // level-1 request returns false, a level-2 request also returns false, and a level-3
            // request replaces it; two level-0 messages replace each other freely.
            if (gameObject.activeSelf == true)
            {
                int nowLev = (int)m_nowMessageLev;
                int nextLev = (int)msgLev;
                if (nextLev < nowLev)
                {
                    return false;
                }
                else if (nowLev == nextLev && nowLev > 0)
                {
                    return false;
                }
            }

            SetVisible(true);

            m_nowMessageLev = msgLev;
            m_ConfirmCall = confirmCall;
            m_CancelCall = cancelCall;
            m_TimeCall = timeCall;
            // Stops any countdown left over from a message being replaced; otherwise two repeating
            // timers would both decrement the same counter.
            CancelInvoke("TimeCount");
            if (time > 0)
            {
                m_iLeftTime = time;
                InvokeRepeating("TimeCount", 1f, 1f);
                time_lab.gameObject.SetActive(true);
                time_lab.text = "(" + m_iLeftTime + "秒后自动关闭)";
            }
            else
            {
                // -1 marks "no countdown", so TimeCount ignores any stray tick.
                m_iLeftTime = -1;
                time_lab.gameObject.SetActive(false);
            }
            main_lab.text = content;

            // The confirm button always stays visible; only the close button depends on
            // cancelButton.
            close_btn.gameObject.SetActive(cancelButton);
            mask_spr.enabled = bMask;

            return true;
        }

        void TimeCount()
        {
            if (gameObject.activeSelf == false || m_iLeftTime <= 0)
            {
                return;
            }

            m_iLeftTime--;
            time_lab.text = "(" + m_iLeftTime + "秒后自动关闭)";

            // With time 3 the label reads 3, then 2, 1 and 0 on successive seconds, and on 0 the
            // panel closes before the timeout callback runs.
            if (m_iLeftTime == 0)
            {
                CloseMsgPanel();

                if (m_TimeCall != null)
                {
                    m_TimeCall();
                }
            }
        }

        private void CloseMsgPanel()
        {
            CancelInvoke("TimeCount");

            m_iLeftTime = -1;

            SetVisible(false);
        }

        #region Event

        //按钮事件
        protected override void OnClick(GameObject go)
        {
            if (go == close_btn.gameObject)
            {
                CloseMsgPanel();

                OnClickMusic();

                if (m_CancelCall != null)
                {
                    m_CancelCall();
                }
            }
            else if (go == confirm_btn.gameObject)
            {
                CloseMsgPanel();

                OnClickMusic();

                if (m_ConfirmCall != null)
                {
                    m_ConfirmCall();
                }
            }
        }

        #endregion
    }
}
