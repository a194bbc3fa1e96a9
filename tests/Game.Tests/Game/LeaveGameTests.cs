using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Leaving the game for the lobby as a user does (the gear menu's leave button, then the
    // confirm box): the player's state goes back into the lobby's globals, the game server lets the
    // seat go with its gold back in the user's money, and the lobby scene is loaded.
    [Collection("UnityEngine statics")]
    public class LeaveGameTests
    {
        [Fact]
        public void LeaveButtonReturnsToTheLobbyWithTheSeatsGold()
        {
            using (GameSession session = GameSession.Open())
            {
                // The lobby had signed in before it entered the room.
                BY_GlobalData.g_bLoginSuccess = true;
                try
                {
                    session.TakeSeat();
                    BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                    int iGold = session.ServerPlayer.m_iGold;
                    Assert.True(iGold > 0);
                    int iMoneyBefore;
                    lock (session.m_State.m_objSync)
                    {
                        iMoneyBefore = session.m_User.m_iMoney;
                    }

                    session.Click("BY_SettingPanel/set_btn");
                    LobbySession.Settle(0.2f);
                    session.Click("BY_SettingPanel/leave_btn");
                    // The confirm box takes clicks once its opening tween has run.
                    LobbySession.Settle(1f);
                    session.Click("BY_MessageBoxPanel_S/confirm_btn");

                    Assert.True(LobbySession.RunRealtime(() => Application.loadedLevelName == "NewLobby", 10f), "lobby loaded" + session.Tail());
                    Assert.Contains("[Log] LeaveGameToLobby -> LoadLevel NewLobby", session.m_Log.ToString());
                    // BY_GlobalData.GameToLobby: the seat's state for the lobby, no game server any more.
                    Assert.Equal(myPlay.m_iCurGlodNum, BY_GlobalData.g_iMoney);
                    Assert.Equal(0, BY_GlobalData.m_iServerID);
                    // The closed connections free the seat; its gold goes back into the user's money.
                    Assert.True(LobbySession.RunRealtime(() => { lock (session.Host.m_objLock) { return !session.Host.m_dicPlayers.ContainsKey(session.m_User.m_iUserID); } }, 5f), "seat freed" + session.Tail());
                    lock (session.m_State.m_objSync)
                    {
                        Assert.Equal(iMoneyBefore + iGold, session.m_User.m_iMoney);
                    }
                }
                finally
                {
                    BY_GlobalData.g_bLoginSuccess = false;
                }
            }
        }
    }
}
