/*
 * A popup that starts hidden and closes from its close button. Through the base panel's enter and
 * leave scenes it scales from 1% and fades from 0 to 1, each over 0.55 seconds.
 */
using UnityEngine;
using PokerBase.UI;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_LotteryInfoPanel : BasePanel
    {
        public UIButton close_btn;

        public override void Start()
        {
            base.Start();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Supplies the start scale, duration and easing that the base panel uses for its scale
        /// tween.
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
            endAlpha = 1f;
            duration = 0.55f;
            method = UITweener.Method.EaseInOut;
            return true;
        }

        /// <summary>
        /// Visibility goes through EnterScene and LeaveScene, so the tweens play instead of the
        /// object switching at once.
        /// </summary>
        public void SetVisible(bool bVisible)
        {
            if (bVisible)
            {
                EnterScene();
            }
            else
            {
                LeaveScene();
            }
        }

        protected override void OnClick(GameObject go)
        {
            Debug.Log("OnClick:" + go);
            if (go == close_btn.gameObject)
            {
                OnClickMusic();
                SetVisible(false);
            }
        }
    }
}
