using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.Util;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The message boxes: the long box listing the presents received at login, closed by
    // its confirm button; and the short exit box of a client older than the server's minimum
    // version, counting down its ten seconds and then quitting. And the gun's tips in the game
    // (BY_GunTipsPanel), shown for a status the server puts on the seat's gun.
    [Collection("UnityEngine statics")]
    public class MessageBoxTests
    {
        [Fact]
        public void PresentsBoxClosesAndTheExitBoxCountsDownToQuit()
        {
            using (LobbySession session = LobbySession.OpenLobby())
            {
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_MessageBoxPanel/confirm_btn"), 5f), "presents box shown" + session.Tail());
                Assert.Contains("送了您", LobbySession.LabelText("BY_MessageBoxPanel/main_lab"));
                Assert.False(LobbySession.IsShown("BY_MessageBoxPanel/time_lab"));
                session.Click("BY_MessageBoxPanel/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => !LobbySession.IsShown("BY_MessageBoxPanel/confirm_btn"), 5f), "presents box closed" + session.Tail());
            }

            // As in a new process, no day's first login is remembered (the lobby would ask before
            // quitting); the refused authentication doesn't set one.
            BY_LbData.m_pLbPlayerNode.m_bTodayFirstLogin = false;
            using (LobbySession session = LobbySession.Open(LobbySession.DEFAULT_USER_NAME, state => state.m_dicSettings["min_version"] = "9.0"))
            {
                session.Execute("type JalberoSimpleLogin/user_name " + session.m_User.m_strName);
                session.Execute("type JalberoSimpleLogin/password " + session.m_User.m_strPassword);
                session.Execute("click JalberoSimpleLogin/confirm_btn");
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_MessageBoxPanel_S/confirm_btn"), 60f), "exit box shown" + session.Tail());
                Assert.False(BY_GlobalData.g_bLobbyAuthenSuccess);
                Assert.Equal("版本过旧，请更新游戏", LobbySession.LabelText("BY_MessageBoxPanel_S/main_lab"));
                Assert.False(LobbySession.IsShown("BY_MessageBoxPanel_S/close_btn"));
                Assert.Equal("(10秒后自动关闭)", LobbySession.LabelText("BY_MessageBoxPanel_S/time_lab"));
                Assert.True(LobbySession.RunRealtime(() => LobbySession.LabelText("BY_MessageBoxPanel_S/time_lab") == "(8秒后自动关闭)", 4f), "counting down" + session.Tail());
                Assert.False(EngineLoop.HasQuit);
                // At the end the box closes and the game quits.
                Assert.True(LobbySession.RunRealtime(() => EngineLoop.HasQuit, 10f), "quit after the countdown" + session.Tail());
                Assert.Contains("[Warning] ExitGame -> Application.Quit", session.m_Log.ToString());
            }
        }

        // The gun's tips: the speed skill (102) of the operation panel (an eagle medal worn, skill
        // stones held), paid by the server, puts rapid fire on the seat's gun (34): the gun tips
        // panel shows it over the seat; at its end on the room's clock (33) the status goes.
        [Fact]
        public void GunTipsShowTheSpeedSkillsStatusUntilItEnds()
        {
            using (GameSession session = GameSession.Open(GameSession.DEFAULT_USER_NAME, GameSession.DEFAULT_ROOM_SERVER_ID, state =>
            {
                ServerUser user = state.FindUserByName(GameSession.DEFAULT_USER_NAME);
                user.AddProp(323, 5);
                user.m_lisEquips.Add(new ServerEquip { m_iUUID = 900, m_iEquipmentID = BY_EquipmentProfiles.m_scIronEagleMedalID, m_iLevel = 1, m_bEquipped = true });
            }))
            {
                session.TakeSeat();
                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                Server.Game.GamePlayer player = session.ServerPlayer;
                BY_GunTipsPanel tips = BY_UIMediator.Instance.m_gunTipsPanel;
                Assert.False(tips.gameObject.activeSelf);
                Assert.True(LobbySession.RunRealtime(() => LobbySession.IsShown("BY_OperationPanel/card_bg1_btn/eff_jineng"), 5f), "speed skill ready" + session.Tail());
                session.Click("BY_OperationPanel/card_bg1_btn");
                Assert.True(LobbySession.RunRealtime(() => tips.gameObject.activeSelf, 5f), "gun tips shown" + session.Tail());
                Assert.Equal("hlby_main_fh5", tips.weili_spr.spriteName);
                Assert.True(myPlay.m_dicLogicGunStatus.ContainsKey((int)BY_GameGlobalParam.GunStatus.GUNBASE_SPEED_STATUS));
                Assert.True(LobbySession.IsShown("BY_OperationPanel/card_mask1_spr"));
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(5 - 1, session.m_User.GetPropNum(323));
                }

                // The status's end comes on the room's clock.
                lock (session.Host.m_objLock)
                {
                    Assert.True(player.m_dicGunStatus.ContainsKey((int)BY_GameGlobalParam.GunStatus.GUNBASE_SPEED_STATUS));
                    player.m_dicGunStatus[(int)BY_GameGlobalParam.GunStatus.GUNBASE_SPEED_STATUS] = 1;
                }
                Assert.True(LobbySession.RunRealtime(() => !myPlay.m_dicLogicGunStatus.ContainsKey((int)BY_GameGlobalParam.GunStatus.GUNBASE_SPEED_STATUS), 3f),
                    "status ended" + session.Tail());
                Assert.False(LobbySession.IsShown("BY_OperationPanel/card_mask1_spr"));
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }
    }
}
