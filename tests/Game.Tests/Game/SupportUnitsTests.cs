using Happy_BuYu.Game;
using ThinksquirrelSoftware.Utilities;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Job 28, support units: the camera shake sits on the main camera with its presets, and a lamp
    // used from the prop bar (99) calls its guard (BY_SupportContain, BY_SupportGuard): the body
    // flies out, blasts and goes back to the pool.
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
                Assert.True(GameSession.RunRealtime(() => GameObject.Find("prop3D(Clone)") != null, 5f), "guard out" + session.Tail());
                Assert.Equal(1, session.m_User.GetPropNum(364));
                Assert.True(GameSession.RunRealtime(() => GameObject.Find("eff_prop(Clone)") != null, 5f), "guard blast" + session.Tail());
                Assert.Null(GameObject.Find("prop3D(Clone)"));
                Assert.True(GameSession.RunRealtime(() => GameObject.Find("eff_prop(Clone)") == null, 8f), "guard gone" + session.Tail());
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }
    }
}
