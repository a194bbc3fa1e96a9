using Happy_BuYu.Game;
using PokerCommon.Util;
using ThinksquirrelSoftware.Utilities;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Support units: the camera shake sits on the main camera with its presets, and a lamp
    // used from the prop bar (99) calls its guard (BY_SupportContain, BY_SupportGuard): the body
    // flies out, blasts and goes back to the pool; a mine is aimed on the select panel (24) and
    // thrown (BY_Mine, BY_SupportMine): it sinks, blasts and the camera shakes.
    [Collection("UnityEngine statics")]
    public class SupportUnitsTests
    {
        [Fact]
        public void ALampCallsItsGuardWhichBlastsAndLeaves()
        {
            using (GameSession session = GameSession.Open(edit: state => state.FindUserByName(GameSession.DEFAULT_USER_NAME).AddProp(364, 2)))
            {
                session.TakeSeat();

                // The shake presets are loaded and the shake rides on the main camera.
                Assert.Equal(4, BY_SupportContain.m_lisShakeData.Count);
                Assert.DoesNotContain(null, BY_SupportContain.m_lisShakeData);
                Assert.NotNull(BY_SupportContain.m_shake);
                Assert.Same(BY_SupportContain.m_lisShakeData[0], BY_SupportContain.m_shake.shakeData);

                Assert.Equal("2", BY_UIMediator.Instance.m_usePropPanel.prop_1_num_lab.text);
                session.Click("BY_UsePropPanel/prop_1_btn");
                Assert.True(LobbySession.RunRealtime(() => GameObject.Find("prop3D(Clone)") != null, 5f), "guard out" + session.Tail());
                Assert.Equal(1, session.m_User.GetPropNum(364));
                Assert.True(LobbySession.RunRealtime(() => GameObject.Find("eff_prop(Clone)") != null, 5f), "guard blast" + session.Tail());
                Assert.Null(GameObject.Find("prop3D(Clone)"));
                Assert.True(LobbySession.RunRealtime(() => GameObject.Find("eff_prop(Clone)") == null, 8f), "guard gone" + session.Tail());
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        [Fact]
        public void AMineIsAimedThrownAndBlastsShakingTheCamera()
        {
            using (GameSession session = GameSession.Open(edit: state => state.FindUserByName(GameSession.DEFAULT_USER_NAME).AddProp(365, 1)))
            {
                session.TakeSeat();
                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                // A mine card has reached the gun (as BY_Card tells it): the gun turns into the
                // mine silo and the select panel asks where to throw.
                InsideMsgUtil.SendInsideMsg(BY_SelectPanel.GET_BOMB_PROP, new object[] { 365, 1 }, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
                Assert.True(LobbySession.RunRealtime(() => global::Player.PlayerConsole.FindObject("BY_SelectPanel/collisionBombArea") != null, 2f), "aim" + session.Tail());
                Assert.Equal(365, myPlay.m_iBombFishType);
                Assert.NotNull(GameObject.Find("gunBase2(Clone)"));
                // The luck bar shows the mine and how many are left to throw.
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_SelectPanel/luckbar_bg_spr/prop_365"), 2f), "mine on the luck bar" + session.Tail());
                Assert.Equal("x1", LobbySession.LabelText("BY_SelectPanel/luckbar_bg_spr/prop_num"));
                // the panel takes the throw once its lock time is over
                LobbySession.Settle((BY_SelectPanel.m_attackLockTime + 300) / 1000f);
                session.Point(new Vector3(Screen.width / 2f, Screen.height * 0.6f, 0f));
                session.Click("BY_SelectPanel/collisionBombArea");

                // The server takes the mine; it flies out, sinks and blasts, and the camera shakes.
                Assert.True(LobbySession.RunRealtime(() => session.m_User.GetPropNum(365) == 0, 5f), "mine used" + session.Tail());
                Assert.True(LobbySession.RunRealtime(() => GameObject.Find("net_shuilei_03(Clone)") != null, 12f), "mine blast" + session.Tail());
                Assert.Equal(1, BY_SupportContain.m_iShakeType);
                Assert.Same(BY_SupportContain.m_lisShakeData[1], BY_SupportContain.m_shake.shakeData);
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }
    }
}
