/*
 * Opens the music panel from the settings menu and moves both volume sliders with slide commands.
 * It then checks the effect in three places: the slider values, the AudioSource volumes under the
 * root MusicManage object, and the PlayerPrefs keys. Confirm must restore the BY_GlobalData
 * defaults in all three before the panel is closed.
 */
using Common.Panel;
using Happy_BuYu.GlobalVO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The lobby's settings menu opens the music panel; a volume slider moved sets the
    // lobby's music sources (MusicManage) and is saved; confirm puts the default volumes back.
    [Collection("UnityEngine statics")]
    public class SettingMusicTests
    {
        [Fact]
        public void MusicPanelSetsAndSavesTheVolumes()
        {
            using (LobbySession session = LobbySession.OpenLobby())
            {
                session.Execute("click BY_MessageBoxPanel/confirm_btn");
                session.Execute("click BY_LbWelfarePanel/close_btn");
                LobbySession.Settle();

                // The music button is hidden until setting_btn opens the menu, and it is hidden
                // again once it is clicked.
                Assert.False(LobbySession.IsShown("BY_LbSettingPanel/music_btn"));
                session.Click("BY_LbSettingPanel/setting_btn");
                Assert.True(LobbySession.IsShown("BY_LbSettingPanel/gonggao_btn"));
                session.Click("BY_LbSettingPanel/music_btn");
                Assert.False(LobbySession.IsShown("BY_LbSettingPanel/music_btn"));
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_MusicPanel/confirm_btn"), 5f), "music panel shown" + session.Tail());
                LobbySession.Settle();
                BY_MusicPanel panel = BY_MusicPanel.Instance;
                // The last argument makes the compare precise to 3 decimal places.
                Assert.Equal(BY_GlobalData.g_fBgVolum, panel.bg_filled_slider.value, 3);
                Assert.Equal(BY_GlobalData.g_fShotVolum, panel.shot_filled_slider.value, 3);

                // The player drags the background and shot sliders.
                session.Execute("slide BY_MusicPanel/bg_filled_spr 0.8");
                session.Execute("slide BY_MusicPanel/shot_filled_spr 0.5");
                Assert.Equal(256, panel.bg_filled_spr.width);
                Assert.Equal(0.8f, Source("bgMusic").volume, 3);
                Assert.Equal(0.5f, Source("shotMusic").volume, 3);
                // Volumes are saved as thousandths, so 0.8 becomes 800 and 0.5 becomes 500. The
                // default of 0 makes a missing key fail.
                Assert.Equal(800, PlayerPrefs.GetInt(BY_GlobalData.KEY_MUSIC_BG_VOLUME, 0));
                Assert.Equal(500, PlayerPrefs.GetInt(BY_GlobalData.KEY_MUSIC_SHOT_VOLUME, 0));

                // Confirm: the defaults again.
                session.Click("BY_MusicPanel/confirm_btn");
                Assert.Equal(BY_GlobalData.g_fBgVolum, panel.bg_filled_slider.value, 3);
                Assert.Equal(BY_GlobalData.g_fBgVolum, Source("bgMusic").volume, 3);
                Assert.Equal(BY_GlobalData.g_fShotVolum, Source("shotMusic").volume, 3);
                // The default is saved the same way, with the int cast dropping any fraction; a
                // default of 0.75 would be stored as 750.
                Assert.Equal((int)(BY_GlobalData.g_fBgVolum * 1000), PlayerPrefs.GetInt(BY_GlobalData.KEY_MUSIC_BG_VOLUME, 0));
                session.Click("BY_MusicPanel/close_btn");
                Assert.True(LobbySession.RunRealtime(() => !LobbySession.IsShown("BY_MusicPanel/confirm_btn"), 5f), "music panel closed" + session.Tail());
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        private static AudioSource Source(string strKey)
        {
            // The leading slash limits the search to a root object named MusicManage. The assert
            // names the missing key instead of letting GetComponent fail on null.
            GameObject go = GameObject.Find("/MusicManage/" + strKey);
            Assert.True(go != null, "no music source " + strKey);
            return go.GetComponent<AudioSource>();
        }
    }
}
