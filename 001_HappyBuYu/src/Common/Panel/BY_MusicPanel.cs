/*
 * Lets the player set three volumes (bg, eff and shot) through sliders whose fill sprites track
 * their values. Display loads the stored volumes from BY_GlobalData into the sliders and opens the
 * panel. Each slider change writes its value back and applies it through SetGameMusicVolume at
 * once, so closing needs no save step. The confirm button instead copies the three g_f...Volum
 * values over the current volumes and reloads the sliders.
 */
using UnityEngine;
using PokerBase.UI;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Common.Panel
{
    public class BY_MusicPanel : BasePanel
    {
        //静态单例模式
        public static BY_MusicPanel Instance;

        public UIButton close_btn;        //关闭按钮
        public UIButton confirm_btn;
        public UISprite bg_filled_spr;
        public UISprite eff_filled_spr;
        public UISprite shot_filled_spr;
        public UISlider bg_filled_slider;
        public UISlider eff_filled_slider;
        public UISlider shot_filled_slider;

        #region Base

        //初始化
        public override void Start()
        {
            base.Start();

            Instance = this;

            // The sliders are looked up on the fill sprites' own objects, replacing whatever these
            // fields held before.
            bg_filled_slider = bg_filled_spr.gameObject.GetComponent<UISlider>();
            eff_filled_slider = eff_filled_spr.gameObject.GetComponent<UISlider>();
            shot_filled_slider = shot_filled_spr.gameObject.GetComponent<UISlider>();

            // Handlers are bound by method name, so renaming UpdateBGVolume or its siblings breaks
            // the link without a compile error.
            bg_filled_slider.onChange.Add(new EventDelegate(this, "UpdateBGVolume"));
            eff_filled_slider.onChange.Add(new EventDelegate(this, "UpdateEFFVolume"));
            shot_filled_slider.onChange.Add(new EventDelegate(this, "UpdateSHOTVolume"));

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

        public void SetVisible(bool bVisible)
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

        public void Display()
        {
            SetFilled();
            SetVisible(true);
        }

        private void SetFilled()
        {
            // Sliders are set from the stored volumes, so those values are expected in the
            // slider's 0 to 1 range.
            bg_filled_slider.value = BY_GlobalData.g_fGameMusicBgVolume;
            eff_filled_slider.value = BY_GlobalData.g_fGameMusic2DEffVolume;
            shot_filled_slider.value = BY_GlobalData.g_fGameMusicShotVolume;

            // Fill width is 320 times the value, rounded up: 0.5 gives 160, and 0.33 gives 106.
            bg_filled_spr.width = Mathf.CeilToInt(320 * bg_filled_slider.value);
            eff_filled_spr.width = Mathf.CeilToInt(320 * eff_filled_slider.value);
            shot_filled_spr.width = Mathf.CeilToInt(320 * shot_filled_slider.value);

            bg_filled_slider.ForceUpdate();
            eff_filled_slider.ForceUpdate();
            shot_filled_slider.ForceUpdate();
        }

        #endregion

        #region Event

        private void UpdateBGVolume()
        {
            // Resizes the fill first, then stores the volume globally and applies it.
            bg_filled_spr.width = Mathf.CeilToInt(320 * bg_filled_slider.value);

            BY_GlobalData.g_fGameMusicBgVolume = bg_filled_slider.value;
            BY_GlobalData.SetGameMusicVolume();
        }

        private void UpdateEFFVolume()
        {
            eff_filled_spr.width = Mathf.CeilToInt(320 * eff_filled_slider.value);

            BY_GlobalData.g_fGameMusic2DEffVolume = eff_filled_slider.value;
            BY_GlobalData.SetGameMusicVolume();
        }

        private void UpdateSHOTVolume()
        {
            shot_filled_spr.width = Mathf.CeilToInt(320 * shot_filled_slider.value);

            BY_GlobalData.g_fGameMusicShotVolume = shot_filled_slider.value;
            BY_GlobalData.SetGameMusicVolume();
        }

        //按钮事件
        protected override void OnClick(GameObject go)
        {
            if (go == close_btn.gameObject)
            {
                OnClickMusic();
                // Closing keeps the volumes already applied while dragging.
                SetVisible(false);
            }
            else if (go == confirm_btn.gameObject)
            {
                OnClickMusic();

                // Overwrites the current volumes with the g_f...Volum values, applies them, and
                // then refreshes the sliders and fills to match.
                BY_GlobalData.g_fGameMusicBgVolume = BY_GlobalData.g_fBgVolum;
                BY_GlobalData.g_fGameMusic2DEffVolume = BY_GlobalData.g_f2DEffVolum;
                BY_GlobalData.g_fGameMusicShotVolume = BY_GlobalData.g_fShotVolum;

                BY_GlobalData.SetGameMusicVolume();
                SetFilled();
            }
        }

        #endregion
    }
}
