using System.Text.RegularExpressions;
using Happy_BuYu.Game;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The Player's pointer lines in the game: show lists each fish on the screen with the middle of
    // its collision points (where the game hit-tests shots); point and press there reach the
    // engine's Input and the gun fires at it; after release it fires no more.
    [Collection("UnityEngine statics")]
    public class PlayerConsoleTests
    {
        [Fact]
        public void ShowListsTheFishOnTheScreenAndThePointerLinesFireAtOne()
        {
            using (GameSession session = GameSession.Open())
            {
                session.TakeSeat();
                string strShown = null;
                Match match = null;
                Assert.True(LobbySession.RunRealtime(() =>
                {
                    strShown = PlayerConsole.Show();
                    match = Regex.Match(strShown, @"fish (\d+)\.(\d+) type (\d+): (\d+) (\d+)");
                    return match.Success;
                }, 20f), "a fish listed" + session.Tail());
                Assert.Contains("pointer: 1280x720 screen", strShown);
                BY_FishBase fish = BY_GameContain.Instance().GetFishs().Find(f => f.m_iMainID == int.Parse(match.Groups[1].Value)
                    && f.m_iSubID == int.Parse(match.Groups[2].Value));
                Assert.NotNull(fish);
                Assert.Equal(fish.m_iFishType, int.Parse(match.Groups[3].Value));
                Vector3 vec3Centre = GameSession.Centre(fish);
                Assert.Equal((int)vec3Centre.x, int.Parse(match.Groups[4].Value));
                Assert.Equal((int)vec3Centre.y, int.Parse(match.Groups[5].Value));

                session.Execute("point " + match.Groups[4].Value + " " + match.Groups[5].Value);
                Assert.Equal(new Vector3((int)vec3Centre.x, (int)vec3Centre.y, 0f), Input.mousePosition);
                int iGold = BY_PlayMainPanel.m_iMoneyNum;
                session.Execute("press");
                Assert.True(LobbySession.RunRealtime(() => BY_PlayMainPanel.m_iMoneyNum < iGold, 5f), "a shot fired" + session.Tail());
                // released, the gun stops: no shot is bought any more
                session.Execute("release");
                LobbySession.Settle(0.5f);
                iGold = BY_PlayMainPanel.m_iMoneyNum;
                LobbySession.Settle(1f);
                Assert.True(BY_PlayMainPanel.m_iMoneyNum >= iGold, "no shot after the release" + session.Tail());
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }
    }
}
