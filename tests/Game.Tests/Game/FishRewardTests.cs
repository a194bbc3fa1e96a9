using System.Collections.Generic;
using Happy_BuYu.Game;
using PokerCommon.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Fish death and rewards in the game scene: nets of a level 20 gun land on fish one at a time
    // (the message BY_NetBase sends); the server decides each death, the client plays it, the coins
    // fly to the seat and its gold rises by the fish's gold; once the seat has caught 20 in fish
    // multiples a dead fish drops a prop, which the player clicks into the bag.
    [Collection("UnityEngine statics")]
    public class FishRewardTests
    {
        private const int NET_SHOT_ID = 200;
        private const int GUN_LEVEL = 20;

        [Fact]
        public void CaughtFishPayGoldAndDropAPropToPickUp()
        {
            using (GameSession session = GameSession.Open())
            {
                session.TakeSeat();
                Server.Game.GameHost host = session.Host;
                Server.Game.GamePlayer player = session.ServerPlayer;
                int iPropsBefore = CountProps(session);
                int iGoldBefore = BY_PlayMainPanel.m_iMoneyNum;
                int iCaught = 0;
                GameObject goDrop = null;
                for (int iNet = 0; iNet < 30 && goDrop == null; iNet++)
                {
                    Assert.True(LobbySession.RunRealtime(() => FirstFish(host, player) != null, 10f), "a fish to catch" + session.Tail());
                    Server.Game.LiveFish fish = FirstFish(host, player);
                    lock (host.m_objLock)
                    {
                        // a shot of the gun in flight, as message 5 leaves it
                        player.m_dicShotLevel[NET_SHOT_ID] = GUN_LEVEL;
                    }
                    GameSession.SendNet(NET_SHOT_ID, fish.m_iMainID, 0, fish.m_iFishType);
                    Assert.True(LobbySession.RunRealtime(() => !Alive(host, player, fish), 5f), "fish " + fish.m_iMainID + " caught" + session.Tail());
                    iCaught += Server.Game.ClientData.GetFishGold(fish.m_iFishType);
                    if (Dropped(host, player))
                    {
                        LobbySession.RunRealtime(() => (goDrop = Drop()) != null, 3f);
                        Assert.True(goDrop != null, "the dropped prop shown" + session.Tail());
                    }
                }
                Assert.True(goDrop != null, "a prop dropped" + session.Tail());
                Assert.True(iCaught >= Server.Game.KillRule.DROP_GOLD);

                // The coins fly to the seat: its gold rises by the fish's gold (bet 1), as the server has it.
                Assert.True(LobbySession.RunRealtime(() => BY_PlayMainPanel.m_iMoneyNum == iGoldBefore + iCaught, 10f),
                    "gold " + BY_PlayMainPanel.m_iMoneyNum + " expected " + (iGoldBefore + iCaught) + session.Tail());
                Assert.Equal(BY_PlayMainPanel.m_iMoneyNum, player.m_iGold);

                // The prop waits for the player's click and goes into the bag on the server.
                Assert.True(LobbySession.RunRealtime(() =>
                {
                    UICamera.Click(goDrop);
                    return CountProps(session) > iPropsBefore;
                }, 5f), "prop picked" + session.Tail());
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        // A fish of the table that the client shows and that dies to a level 20 net.
        private static Server.Game.LiveFish FirstFish(Server.Game.GameHost host, Server.Game.GamePlayer player)
        {
            lock (host.m_objLock)
            {
                foreach (Server.Game.LiveFish fish in player.m_table.m_dicFish.Values)
                {
                    int iGold = Server.Game.ClientData.GetFishGold(fish.m_iFishType);
                    if (!fish.m_bBoss && iGold > 0 && iGold < GUN_LEVEL && player.m_table.m_iFrame - fish.m_iCreateFrame > 20)
                    {
                        return fish;
                    }
                }
            }
            return null;
        }

        private static bool Alive(Server.Game.GameHost host, Server.Game.GamePlayer player, Server.Game.LiveFish fish)
        {
            lock (host.m_objLock)
            {
                return player.m_table.m_dicFish.ContainsKey(fish.m_iMainID);
            }
        }

        private static bool Dropped(Server.Game.GameHost host, Server.Game.GamePlayer player)
        {
            lock (host.m_objLock)
            {
                return player.m_dicDrops.Count > 0;
            }
        }

        // A dropped prop shown on the drop panel, waiting for the click.
        private static GameObject Drop()
        {
            GameObject goPanel = GameObject.Find("BY_DropPanel");
            if (goPanel == null)
            {
                return null;
            }
            foreach (Transform child in goPanel.transform)
            {
                if (child.gameObject.activeSelf && child.GetComponent<BoxCollider>() != null && child.name.EndsWith("(Clone)"))
                {
                    return child.gameObject;
                }
            }
            return null;
        }

        private static int CountProps(GameSession session)
        {
            int iNum = 0;
            lock (session.m_State.m_objSync)
            {
                foreach (int iPropID in Server.Game.ClientData.m_lisDropProps)
                {
                    iNum += session.m_User.GetPropNum(iPropID);
                }
            }
            return iNum;
        }
    }
}
