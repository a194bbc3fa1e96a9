/*
 * Runs the in-game settings menu. The settings button toggles a dropdown holding the leave and
 * music buttons, which starts hidden. Leave asks for confirmation in a message box and, if
 * accepted, returns to the lobby through LeaveGame. Music closes the dropdown and opens the music
 * panel.
 */
using PokerBase.UI;
using Happy_BuYu.GlobalVO;
using Common.Panel;
using Happy_BuYu.Common;
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_SettingPanel : BasePanel
    {
        /// <summary>
        /// 设置按钮
        /// </summary>
        public UIButton set_btn;
        /// <summary>
        /// 退出按钮
        /// </summary>
        public UIButton leave_btn;
        /// <summary>
        /// 音乐按钮
        /// </summary>
        public UIButton music_btn;
        /// <summary>
        /// 遮罩
        /// </summary>
        public UISprite sign02_spr;
        /// <summary>
        /// 设置区域背景
        /// </summary>
        public UISprite set_bg_spr;

        public override void Start()
        {
            base.Start();
            sign02_spr.gameObject.SetActive(false);
            HideSetting();
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void HideSetting()
        {
            leave_btn.gameObject.SetActive(false);
            music_btn.gameObject.SetActive(false);
            set_bg_spr.gameObject.SetActive(false);
        }

        /// <summary>
        /// 显示
        /// </summary>
        private void ShowSetting()
        {
            leave_btn.gameObject.SetActive(true);
            music_btn.gameObject.SetActive(true);
            set_bg_spr.gameObject.SetActive(true);
        }

        /// <summary>
        /// 处理按键
        /// </summary>
        /// <param name="go"></param>
        protected override void OnClick(GameObject go)
        {
            if (go == set_btn.gameObject)
            {
                this.OnClickMusic();
                // The background sprite's visibility stands for the dropdown's open state, so each
                // click flips it.
                if (set_bg_spr.gameObject.activeSelf)
                {
                    this.HideSetting();
                }
                else
                {
                    this.ShowSetting();
                }
            }
            // The leave and music buttons only respond while the dropdown is showing, since
            // HideSetting deactivates them.
            if (go == leave_btn.gameObject)
            {
                this.OnClickMusic();
                // LeaveGame is passed as the confirm callback, so nothing happens unless the
                // player accepts.
                BY_MessageBoxPanel.Instance.NormalBox("确定退出游戏？", this.LeaveGame, -1);
            }
            else if (go == music_btn.gameObject)
            {
                this.OnClickMusic();
                this.HideSetting();
                BY_MusicPanel.Instance.Display();
            }
        }

        /// <summary>
        /// Return to Lobby
        /// </summary>
        private void LeaveGame()
        {
            GamePlatform.Instance().LeaveGameToLobby();
        }
    }
}
