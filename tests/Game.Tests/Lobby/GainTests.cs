using System.Linq;
using Happy_BuYu.Lobby;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Rewards and mail. The presents mailed to the user arrive at login (the props and
    // a message naming the senders); the gain panel offers the military rank award of a rank 7
    // user, whose confirm button takes it (the rights items of gift bag 7: 3000 points and a
    // first-aid kit in the seed).
    [Collection("UnityEngine statics")]
    public class GainTests
    {
        [Fact]
        public void MailArrivesAndTheGainPanelTakesTheRankAward()
        {
            // The gift bags the client keeps by id live in statics that an earlier session in this
            // process filled (a Player process logs in once): this session starts without them.
            BY_LbData.m_iMapGiftBagPrice.Clear();
            BY_LbData.m_iMapGiftBagStartTime.Clear();
            BY_LbData.m_iMapGiftBagEndTime.Clear();
            BY_LbData.m_bMapTodayGetBagProp.Clear();
            BY_LbData.m_lMapGiftBagProp.Clear();
            BY_LbData.m_lMapGiftBagReProp.Clear();
            BY_LbData.m_bMapSuccessBuyGiftBag.Clear();
            using (LobbySession session = LobbySession.OpenLobby(LobbySession.DEFAULT_USER_NAME,
                state => state.FindUserByName(LobbySession.DEFAULT_USER_NAME).m_iMilitaryRankVal = 20000))
            {
                BY_LbPlayerNode node = BY_LbData.m_pLbPlayerNode;
                lock (session.m_State.m_objSync)
                {
                    Assert.Empty(session.m_State.m_lisMails.Where(m => m.m_iToUserID == session.m_User.m_iUserID));
                    Assert.Equal(5 + 1, session.m_User.GetPropNum(300));
                    Assert.Equal(3 + 2, session.m_User.GetPropNum(301));
                }
                Assert.True(LobbySession.RunRealtime(() => Label("BY_MessageBoxPanel/main_lab") != null, 10f), "mail shown" + session.Tail());
                Assert.Equal("深海猎手送了您1个急救箱\n系统送了您2个肾上腺针", Label("BY_MessageBoxPanel/main_lab"));
                // The mailed props are added to what the client knows (the rest of the bag comes when it opens).
                Assert.Equal(2, node.GetPropNum(301));

                Assert.True(LobbySession.RunRealtime(() => Label("BY_LbGainPanel/day_lab") == "中将军衔奖励", 10f), "rank award offered" + session.Tail());
                Assert.Equal("3000", Label("BY_LbGainPanel/tool1/gain_num_1_lab"));
                LobbySession.RunRealtime(() => false, 1f);
                int iMoney = node.Money;
                int iKits = node.GetPropNum(300);
                int iServerKits;
                lock (session.m_State.m_objSync)
                {
                    iServerKits = session.m_User.GetPropNum(300);
                }
                session.Execute("click BY_LbGainPanel/confirm2_btn");
                Assert.True(LobbySession.RunRealtime(() => node.m_iReceiveMRAward == 1, 15f), "rank award taken" + session.Tail());
                Assert.Equal(iMoney + 3000, node.Money);
                Assert.Equal(iKits + 1, node.GetPropNum(300));
                lock (session.m_State.m_objSync)
                {
                    Assert.Equal(1, session.m_User.m_iReceiveMRAward);
                    Assert.Equal(iMoney + 3000, session.m_User.m_iMoney);
                    Assert.Equal(iServerKits + 1, session.m_User.GetPropNum(300));
                }
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        private static string Label(string strPath)
        {
            GameObject go = PlayerConsole.FindObject(strPath);
            return go == null ? null : go.GetComponent<UILabel>().text;
        }
    }
}
