using Happy_BuYu.Game;
using PokerCommon.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The game's panels as a user uses them once seated: the play main panel shows the
    // seat's gold, the plane info panel raises the gun level (the server answers for the seat), the
    // express panel sends an expression that the server shows at the seat, and the gear menu opens.
    [Collection("UnityEngine statics")]
    public class GamePanelsTests
    {
        [Fact]
        public void SeatedPlayerUsesThePlayPanels()
        {
            using (GameSession session = GameSession.Open())
            {
                session.TakeSeat();
                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                BY_UIMediator ui = BY_UIMediator.Instance;

                // Play main panel: the seat's gold as the server holds it.
                Assert.Equal(session.ServerPlayer.m_iGold.ToString(), ui.m_playMainPanel.amount_lab.text);

                // Plane info panel: the next gun level (past the seat's maximum it wraps to the room's
                // minimum), answered by the server (9) for the seat.
                int iLevel = myPlay.m_iCurGunLevel;
                // A click on one's own seat toggles the gun level controls (the seat taken may have
                // opened them already).
                if (PlayerConsole_Find("BY_PlaneInfoPanel/changelevel/add_gunlevel_btn") == null)
                {
                    session.Click("BY_PlaneInfoPanel/weizhi" + (myPlay.m_iDisplayPos + 1) + "_spr");
                    LobbySession.Settle(0.2f);
                }
                session.Click("BY_PlaneInfoPanel/changelevel/add_gunlevel_btn");
                Assert.True(LobbySession.RunRealtime(() => myPlay.m_iCurGunLevel != iLevel, 5f), "gun level changed" + session.Tail());
                Assert.Equal(myPlay.m_iCurGunLevel, session.ServerPlayer.m_iCurGunLevel);

                // Express panel: the box of expressions, one sent to the table and shown at the seat.
                session.Click("BY_ExpressPanel/expression_btn");
                LobbySession.Settle(0.2f);
                session.Click("BY_ExpressPanel/express_box/expression1_spr");
                string strShow = "show_expression" + (myPlay.m_iDisplayPos + 1) + "_spr";
                Assert.True(LobbySession.RunRealtime(() => PlayerConsole_Find("BY_PlaneInfoPanel/" + strShow) != null, 5f), "expression shown" + session.Tail());
                Assert.StartsWith("hlbu_dt_face", PlayerConsole_Find("BY_PlaneInfoPanel/" + strShow).GetComponent<UISprite>().spriteName);

                // Gear menu: the leave and music buttons appear and hide again.
                session.Click("BY_SettingPanel/set_btn");
                LobbySession.Settle(0.2f);
                Assert.True(ui.m_settingPanel.leave_btn.gameObject.activeSelf);
                session.Click("BY_SettingPanel/set_btn");
                LobbySession.Settle(0.2f);
                Assert.False(ui.m_settingPanel.leave_btn.gameObject.activeSelf);
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        private static GameObject PlayerConsole_Find(string strPath)
        {
            return Player.PlayerConsole.FindObject(strPath);
        }
    }
}
