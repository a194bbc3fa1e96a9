/*
 * Lets the player type an exchange code and submit it. Confirm sends the code in a gift-exchange
 * request and closes the panel; close just hides it. Showing and hiding go through BasePanel's
 * EnterScene and LeaveScene, with alpha and scale tween settings given by the overrides below.
 */
namespace Happy_BuYu.Lobby
{
    using global::Common.Panel;
    using PokerBase.UI;
    using UnityEngine;

    public class BY_LbExchangePanel : BasePanel
    {
        [HideInInspector]
        public UIButton close_btn;
        [HideInInspector]
        public UIButton confirm_btn;
        [HideInInspector]
        public UIInput Exchange;

        public override void Start()
        {
            base.Start();
            // The panel starts hidden and is opened through SetVisible(true).
            base.gameObject.SetActive(false);
        }

        protected override void OnClick(GameObject go)
        {
            if (go == this.close_btn.gameObject)
            {
                this.SetVisible(false);
                this.OnClickMusic();
            }
            else if (go == this.confirm_btn.gameObject)
            {
                // A code counts as entered only when it is non-empty and differs from the input's
                // placeholder defaultText. The raw value is sent without trimming, and a rejected
                // code leaves the panel open.
                if ((this.Exchange.value != this.Exchange.defaultText) && (this.Exchange.value != string.Empty))
                {
                    BY_LbHttpMsgReq.SendGetExchangeGiftReq(this.Exchange.value);
                    this.SetVisible(false);
                }
                else
                {
                    BY_MessageBoxPanel.Instance.NormalBox("兑换码不符合规则！", -1);
                }
                this.OnClickMusic();
            }
        }

        protected override bool SetAlphaTween(ref float startAlpha, ref float endAlpha, ref float duration, ref UITweener.Method method)
        {
            startAlpha = 0f;
            endAlpha = 1f;
            duration = 0.55f;
            method = UITweener.Method.EaseInOut;
            return true;
        }

        protected override bool SetScaleTween(ref float scaleX, ref float scaleY, ref float duration, ref UITweener.Method method)
        {
            // The panel scales from 0.01 on both axes over 0.55 s, the same duration as the alpha
            // tween.
            scaleX = 0.01f;
            scaleY = 0.01f;
            duration = 0.55f;
            method = UITweener.Method.Linear;
            return true;
        }

        public void SetVisible(bool bVisible)
        {
            if (bVisible)
            {
                this.EnterScene();
            }
            else
            {
                this.LeaveScene();
            }
        }
    }
}
