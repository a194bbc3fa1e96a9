/*
 * A phone-bill payment confirmation panel opened through the static Display. Start registers a
 * platform API wrapper, hides the panel and stores the instance that Display relies on. Display
 * titles the panel by carrier and enters the scene. Either button closes it.
 */
using PokerBase.UI;
using PokerUtil;
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_ChargePanel : BasePanel
    {
        public static BY_ChargePanel m_instance;

        public UIButton close_btn;
        public UIButton confirm_btn;
        public UILabel title_lab;

        public override void Start()
        {
            base.Start();
            Platform.CPlatformAPI.sharedInst().ImpPlatformAPI(new PlatformAPIWrapper());

            gameObject.SetActive(false);
            m_instance = this;
        }

        /// <summary>
        /// The entry tween fades from transparent to opaque over 0.5 s with ease-in-out.
        /// </summary>
        protected override bool SetAlphaTween(ref float startAlpha, ref float endAlpha, ref float duration, ref UITweener.Method method)
        {
            startAlpha = 0;
            endAlpha = 1f;
            duration = .5f;
            method = UITweener.Method.EaseInOut;
            return true;
        }

        protected override void OnClick(GameObject go)
        {
            if (go == confirm_btn.gameObject)
            {
                OnClickMusic();
                Close();
            }
            else if (go == close_btn.gameObject)
            {
                OnClickMusic();
                Close();
            }
            // With no arguments, this cancels every pending Invoke on this component, and it runs
            // for any click, matched or not.
            CancelInvoke();
        }

        public static void Display(string phoneNum, string phoneContent, PokerPhoneNotifier.IspType ispType)
        {
            // An already visible panel is left as it is, neither retitled nor re-entered;
            // m_instance must already have been set by Start.
            if (m_instance.gameObject.activeSelf) return;
            // Only three carrier values set a title; any other value keeps the previous text.
            if (ispType == PokerPhoneNotifier.IspType.CMCC)
            {
                m_instance.title_lab.text = "中国移动|手机话费支付";
            }
            else if (ispType == PokerPhoneNotifier.IspType.TELCOM)
            {
                m_instance.title_lab.text = "中国电信|手机话费支付";
            }
            else if (ispType == PokerPhoneNotifier.IspType.UNICOM)
            {
                m_instance.title_lab.text = "中国联通|手机话费支付";
            }
            m_instance.EnterScene();
        }

        private void Close()
        {
            gameObject.SetActive(false);
            // The status is updated alongside the hide, so the base panel treats the panel as off
            // screen.
            m_status = PanelStatus.ALREADY_LEAVE_SCREEN;
        }
    }
}
