using System;
using System.Collections.Generic;
using System.Reflection;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Player;
using PokerCommon.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Shooting in the game scene: the player holds the mouse on a fish; the gun turns to the
    // cursor and fires, the bullet flies to it and touches the fish's collision points on the
    // screen (BY_CollisionOperator), opens a net there, the net sends the fish it touched (6), the
    // server decides the death and answers it with its gold; the game's cursor shows the button
    // held. And the gun's level changed with the - and + buttons of the seat's controls, answered
    // by the server (9), sets the cost of the next shot.
    [Collection("UnityEngine statics")]
    public class ShootingTests
    {
        [Fact]
        public void ABulletThatReachesAFishOpensANetAndTheDeathComesBackWithItsGold()
        {
            using (GameSession session = GameSession.Open())
            {
                session.TakeSeat();
                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                Server.Game.GamePlayer player = session.ServerPlayer;
                int iGoldBefore = BY_PlayMainPanel.m_iMoneyNum;
                Assert.Equal(iGoldBefore, player.m_iGold);
                int iLevel = myPlay.m_iCurGunLevel;

                BY_ShotContain shotContain = GetField(BY_GameContain.Instance(), "m_shotContain") as BY_ShotContain;
                BY_NetContain netContain = GetField(BY_GameContain.Instance(), "m_netContain") as BY_NetContain;
                HashSet<int> setShots = new HashSet<int>();
                Dictionary<KeyValuePair<int, int>, int> dicDead = new Dictionary<KeyValuePair<int, int>, int>();
                bool bNetOpened = false;
                BY_FishBase target = null;
                Vector3 vec3Last = Vector3.zero;

                // The shots of the seat and the fish dead on the board, seen each frame.
                Action observe = () =>
                {
                    foreach (BY_ShotBase shot in shotContain.m_lisShots)
                    {
                        if (shot.GetPlayPos() == myPlay.m_iTableNumExtra && shot.GetShotStatus() != BY_ShotBase.ShotStatus.DESTROY)
                        {
                            setShots.Add(shot.GetShotID());
                        }
                    }
                    bNetOpened |= netContain.m_lisNets.Count > 0;
                    foreach (BY_FishBase fish in BY_GameContain.Instance().GetFishs())
                    {
                        if (fish.m_fishStatus == BY_FishBase.FishStatus.DEAD_FISH_STATUS)
                        {
                            dicDead[new KeyValuePair<int, int>(fish.m_iMainID, fish.m_iSubID)] = fish.m_iFishType;
                        }
                    }
                };

                // The mouse held on the fish nearest the gun, a little ahead of it, until a fish dies.
                session.Execute("press");
                bool bDead = LobbySession.RunRealtime(() =>
                {
                    observe();
                    if (dicDead.Count > 0)
                    {
                        return true;
                    }
                    session.AimAhead(myPlay, ref target, ref vec3Last);
                    return false;
                }, 30f);
                // (the game's cursor shows the button held)
                BY_MouseCursor cursor = GameObject.Find("BY_GameMain").GetComponent<BY_MouseCursor>();
                Assert.Equal(BY_MouseCursor.MouseStatus.PRESSED, GetField(cursor, "m_eMouseStatus"));
                session.Execute("release");
                LobbySession.Settle(0.1f);
                Assert.Equal(BY_MouseCursor.MouseStatus.NORMAL, GetField(cursor, "m_eMouseStatus"));
                Assert.True(bDead, "a fish shot dead (" + setShots.Count + " shots)" + session.Tail());
                Assert.True(bNetOpened, "a net opened");

                // Every bullet in flight ends in a net the server answers; the fish is gone from the
                // server's table and the seat's gold, the same on both sides, is the shots' cost taken
                // and the dead fish's gold (BY_FishProfiles, bet 1) given.
                Server.Game.GameHost host = session.Host;
                Assert.True(LobbySession.RunRealtime(() =>
                {
                    observe();
                    lock (host.m_objLock)
                    {
                        return shotContain.m_lisShots.Count == 0 && player.m_dicShotLevel.Count == 0;
                    }
                }, 10f), "every shot answered" + session.Tail());
                int iCaught = 0;
                lock (host.m_objLock)
                {
                    foreach (KeyValuePair<KeyValuePair<int, int>, int> dead in dicDead)
                    {
                        // (a fish of a group is one of its sub ids)
                        Server.Game.LiveFish fish = player.m_table.FindFish((uint)dead.Key.Key);
                        Assert.True(fish == null || fish.GetFishType(dead.Key.Value) < 0, "fish " + dead.Key + " dead on the server");
                        iCaught += BY_FishProfiles.GetFishGoldNum(dead.Value);
                    }
                }
                Assert.True(iCaught > 0);
                // (fish may die and go between two looks: the gold is at least that of those seen)
                int iAtLeast = iGoldBefore - setShots.Count * iLevel + iCaught;
                Assert.True(LobbySession.RunRealtime(() => BY_PlayMainPanel.m_iMoneyNum == player.m_iGold && player.m_iGold >= iAtLeast, 10f),
                    "gold " + BY_PlayMainPanel.m_iMoneyNum + " server " + player.m_iGold + " at least " + iAtLeast + session.Tail());
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        // A bullet's point inside a fish's outline on the screen is a hit, also when the fish
        // swims slanted and the outline's right edge lies wholly right of the point; a point beside
        // the outline is none.
        [Fact]
        public void ABulletPointInsideASlantedFishOutlineIsAHit()
        {
            List<CollisionPoint> lisFish = new List<CollisionPoint>
            {
                new CollisionPoint(189, 340), new CollisionPoint(211, 329), new CollisionPoint(180, 313), new CollisionPoint(158, 325)
            };
            Assert.True(BY_FishCollision.OccurCollision(lisFish, new List<CollisionPoint> { new CollisionPoint(179, 328) }));
            Assert.True(BY_FishCollision.OccurCollision(lisFish, new List<CollisionPoint> { new CollisionPoint(200, 330) }));
            Assert.False(BY_FishCollision.OccurCollision(lisFish, new List<CollisionPoint> { new CollisionPoint(160, 340) }));
            Assert.False(BY_FishCollision.OccurCollision(lisFish, new List<CollisionPoint> { new CollisionPoint(150, 320) }));
        }

        // A net's circle that a fish outline's edge crosses is a hit, for a slanted edge and for an
        // upright one; a circle away from the outline is none.
        [Fact]
        public void ANetCircleCrossedByAFishOutlineEdgeIsAHit()
        {
            List<CollisionPoint> lisSlanted = new List<CollisionPoint>
            {
                new CollisionPoint(100, 100), new CollisionPoint(200, 150), new CollisionPoint(150, 300)
            };
            Assert.True(BY_FishCollision.PtInCircle(lisSlanted, new CollisionPoint(150, 130), 10));
            Assert.False(BY_FishCollision.PtInCircle(lisSlanted, new CollisionPoint(400, 400), 10));
            List<CollisionPoint> lisUpright = new List<CollisionPoint>
            {
                new CollisionPoint(100, 0), new CollisionPoint(100, 200), new CollisionPoint(300, 100)
            };
            Assert.True(BY_FishCollision.PtInCircle(lisUpright, new CollisionPoint(105, 100), 10));
        }

        [Fact]
        public void TheGunLevelChangedWithTheMinusAndPlusButtonsIsAnsweredAndCostsTheNextShot()
        {
            using (GameSession session = GameSession.Open())
            {
                session.TakeSeat();
                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                Server.Game.GamePlayer player = session.ServerPlayer;
                int iLevel = myPlay.m_iCurGunLevel;
                Assert.Equal(iLevel, player.m_iCurGunLevel);
                // - goes down to the multiple of 5 below, + up to the next one (within the room's
                // lowest and the seat's highest level).
                int iLower = iLevel % 5 > 0 ? iLevel - iLevel % 5 : iLevel - 5;
                int iNewLevel = iLower + 5;
                Assert.True(iLower >= (GDUtil.tableItem as BY_GameTableItem).m_iMinGunLev && iNewLevel <= myPlay.m_iMaxGunLevel,
                    "levels " + iLower + ".." + iNewLevel + " max " + myPlay.m_iMaxGunLevel);

                // A click on one's own seat shows its gun controls; - and + ask the server for the level.
                session.Click("BY_PlaneInfoPanel/weizhi1_spr");
                session.Click("BY_PlaneInfoPanel/changelevel/minus_gunlevel_btn");
                Assert.True(LobbySession.RunRealtime(() => myPlay.m_iCurGunLevel == iLower, 5f), "lower gun level answered" + session.Tail());
                Assert.Equal(iLower, player.m_iCurGunLevel);
                // The buttons rest a second after each change.
                Assert.True(LobbySession.RunRealtime(() =>
                    PlayerConsole.FindObject("BY_PlaneInfoPanel/changelevel/add_gunlevel_btn").GetComponent<BoxCollider>().enabled, 3f), "buttons back");
                LobbySession.Settle(0.2f);
                session.Click("BY_PlaneInfoPanel/changelevel/add_gunlevel_btn");
                Assert.True(LobbySession.RunRealtime(() => myPlay.m_iCurGunLevel == iNewLevel, 5f), "higher gun level answered" + session.Tail());
                Assert.Equal(iNewLevel, player.m_iCurGunLevel);

                // A click beside the controls closes them; the gun fires shots of the new level: the server takes that cost.
                session.Click("BY_PlaneInfoPanel/playInfo_detail_mask");
                Assert.Null(PlayerConsole.FindObject("BY_PlaneInfoPanel/changelevel"));
                // (the gun takes the mouse once its change is over)
                BY_GunBase gun = BY_GameContain.Instance().GetGun(myPlay.m_iTableNumExtra);
                Assert.True(LobbySession.RunRealtime(() => gun.GetGunStatus() == BY_GunBase.GunStatus.NORMAL, 3f), "gun changed");
                int iGold = BY_PlayMainPanel.m_iMoneyNum;
                session.Point(new Vector3(Screen.width / 2f, Screen.height * 0.7f, 0f));
                session.Execute("press");
                bool bShot = LobbySession.RunRealtime(() => BY_PlayMainPanel.m_iMoneyNum < iGold, 5f);
                session.Execute("release");
                Assert.True(bShot, "a shot fired" + session.Tail());
                Assert.Equal(iGold - iNewLevel, BY_PlayMainPanel.m_iMoneyNum);
                Assert.True(LobbySession.RunRealtime(() => myPlay.m_iShotReqConfirCount == 0, 5f), "shot answered" + session.Tail());
                Assert.Equal(iGold - iNewLevel, player.m_iGold);
                Assert.DoesNotContain("[Exception]", session.m_Log.ToString());
            }
        }

        private static object GetField(object obj, string strField)
        {
            return obj.GetType().GetField(strField, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(obj);
        }
    }
}
