// Stand-in for the game server (not a rebuild of it): the main and bullet connections. Answers the
// requests of the client's BaseSendMsg (authentication 0xe8, sit down 0xe9, escape 210, keep-alive
// 0xef, speed test 0xf1) and of BY_GameLogicCommand and its panels (money refresh 6, the little
// game 0x40-0x42, its fish and hits by LittleGameRule), and sends what the client expects around
// them: the udp info (4), poker money (3), props (0x25), equipment (0x4f/12), the sit-down
// invitation (0x4f/15), player notices (0xd0, 8) and the ready notice (0xd1).
using System;
using System.Collections.Generic;
using System.Net;
using Happy_BuYu.Game;
using PokerCommon.BaseBusiness;
using PokerCommon.Model.Msg;
using PokerUtil;

namespace Server.Game
{
    public static class MainPortHandler
    {
        // authentication results the client knows (BaseGameLogic.HandleAuthenRes)
        public const byte AUTHEN_OK = 0;
        public const byte AUTHEN_FAILED = 3;
        public const byte AUTHEN_NO_USER = 4;
        public const byte AUTHEN_NO_MONEY = 5;
        // sit-down results (BaseGameLogic.HandleSitdownRes)
        public const sbyte SIT_DOWN_ERROR = 0;
        public const sbyte SIT_DOWN_OK = 1;
        public const sbyte SIT_DOWN_ROOM_FULL = 20;
        // kick reason: logged in elsewhere
        public const sbyte KICK_LOGIN_ELSEWHERE = 12;
        // speed test kinds (TestNetMsgDef.cType): probe, client's echo, result
        public const byte TEST_PROBE = 0;
        public const byte TEST_ECHO = 1;
        public const byte TEST_RESULT = 2;
        // little game: seconds, fish a round (enough for the whole round: the client puts one up
        // every half second but in the last three seconds, and ends the round when they run out)
        public const int LITTLE_GAME_TIME = 30;
        public const int LITTLE_GAME_FISH = (LITTLE_GAME_TIME - 3) * 2;

        public static void Handle(GameHost host, GameSession session, int iMsgType, byte[] pMsg)
        {
            switch (iMsgType)
            {
                case BaseSendMsg.AUTHEN_REQ:
                    HandleAuthen(host, session, pMsg);
                    break;
                case BaseSendMsg.KEEP_ALIVE_REQ:
                    break;
                default:
                    if (session.m_kind == SessionKind.Bullet)
                    {
                        Console.WriteLine("game: bullet connection sent message " + iMsgType + ", which it never sends");
                        break;
                    }
                    HandleMain(host, session, iMsgType, pMsg);
                    break;
            }
        }

        private static void HandleMain(GameHost host, GameSession session, int iMsgType, byte[] pMsg)
        {
            GamePlayer player = session.m_player;
            if (player == null)
            {
                Console.WriteLine("game: message " + iMsgType + " before authentication");
                return;
            }
            switch (iMsgType)
            {
                case BaseSendMsg.SIT_DOWN_REQ:
                    HandleSitDown(host, player);
                    break;
                case BaseSendMsg.ESCAPE_REQ:
                    host.Leave(player);
                    break;
                case BaseSendMsg.TEST_NET_REQ:
                    HandleTestNet(player, XConvert.ToObject<TestNetMsgDef>(pMsg));
                    break;
                case 6:
                    HandleSeeMoney(host, player);
                    break;
                case 0x40:
                    HandleLittleGameStart(host, player);
                    break;
                case 0x41:
                    HandleLittleGameHit(host, player, XConvert.ToObject<LittleGameHitFishDef>(pMsg));
                    break;
                case 0x42:
                    HandleLittleGameEnd(player);
                    break;
                default:
                    Console.WriteLine("game: unknown main message " + iMsgType + " (" + pMsg.Length + " bytes)");
                    break;
            }
        }

        private static AuthenResBaseDef BuildAuthenRes(GameHost host, GamePlayer player, byte cResult, int iMoney)
        {
            AuthenResBaseDef res = new AuthenResBaseDef();
            res.cResult = cResult;
            if (player != null)
            {
                res.PlayerInfo = GameMsgUtil.BuildPlayerInfo(player, iMoney);
            }
            res.iMinPoint = IPAddress.HostToNetworkOrder(host.m_room != null ? host.m_room.m_iMinMoney : 0);
            res.iMaxPoint = IPAddress.HostToNetworkOrder(host.m_room != null ? host.m_room.m_iMaxMoney : 0);
            res.iBasePoint = IPAddress.HostToNetworkOrder(host.m_iBet);
            res.iServerID = host.m_iServerID;
            res.iCenterServerID = 0;
            res.iGameType = host.m_iRoomType;
            res.iServerTime = IPAddress.HostToNetworkOrder(GameMsgUtil.UnixTime());
            return res;
        }

        /// <summary>
        /// 0xe8: the user must exist with that token and bring the room's minimum money. On the
        /// main connection a success seats nobody yet: the client is sent its data and then asked
        /// to sit down (0x4f/15). On the bullet connection the user must be signed in on the main.
        /// </summary>
        private static void HandleAuthen(GameHost host, GameSession session, byte[] pMsg)
        {
            AuthenReqDef req = XConvert.ToObject<AuthenReqDef>(pMsg);
            int iUserID = IPAddress.NetworkToHostOrder(req.iUserID);
            string strToken = GameMsgUtil.CutString(req.szUserToken);
            ServerUser user;
            byte cResult = AUTHEN_OK;
            int iMoney = 0;
            lock (host.m_state.m_objSync)
            {
                user = host.m_state.FindUserById(iUserID);
                if (user == null)
                {
                    cResult = AUTHEN_NO_USER;
                }
                else if (user.m_strToken != strToken)
                {
                    cResult = AUTHEN_FAILED;
                }
                else if (host.m_room != null && user.m_iMoney < host.m_room.m_iMinMoney)
                {
                    cResult = AUTHEN_NO_MONEY;
                }
                if (user != null)
                {
                    iMoney = user.m_iMoney;
                }
            }

            if (session.m_kind == SessionKind.Bullet)
            {
                // the bullet connection signs in by itself (it may come before the main one); it
                // joins the player once the main connection has made one
                GamePlayer owner = null;
                if (cResult == AUTHEN_OK && host.m_dicPlayers.TryGetValue(iUserID, out owner))
                {
                    owner.m_bulletSession = session;
                    session.m_player = owner;
                }
                session.Send(BaseSendMsg.AUTHEN_REQ, BuildAuthenRes(host, owner, cResult, iMoney));
                return;
            }

            if (cResult != AUTHEN_OK)
            {
                Console.WriteLine("game: authentication of user " + iUserID + " refused (" + cResult + ")");
                session.Send(BaseSendMsg.AUTHEN_REQ, BuildAuthenRes(host, null, cResult, 0));
                return;
            }

            // a client sent to this server for another one (its account still sits there: the
            // lobby's sub server id) is told where that server is (240), and reconnects to it
            int iServerID = IPAddress.NetworkToHostOrder(req.iServerID);
            if (iServerID != 0 && iServerID != host.m_iServerID)
            {
                SendMiddleServer(session, GameHost.FindHost(iServerID));
                return;
            }

            GamePlayer old;
            if (host.m_dicPlayers.TryGetValue(iUserID, out old))
            {
                // signed in again: elsewhere (the old connection is kicked) or on this connection
                if (old.m_mainSession != null && old.m_mainSession != session)
                {
                    KickOutServerDef kick = new KickOutServerDef();
                    kick.cType = KICK_LOGIN_ELSEWHERE;
                    old.m_mainSession.Send(0xec, kick);
                    old.m_mainSession.m_player = null;
                    old.m_mainSession.Close();
                    old.m_mainSession = null;
                }
                host.Leave(old);
            }

            GamePlayer player = new GamePlayer();
            lock (host.m_state.m_objSync)
            {
                player.m_user = user;
                player.m_iUserID = user.m_iUserID;
                player.m_strToken = user.m_strToken;
                player.m_strNickName = user.m_strNickName;
                player.m_iLoginType = req.cLoginType;
                player.m_iMaxGunLevel = Math.Max(host.m_iMinGunLevel, Math.Min(host.m_iMaxGunLevel, user.m_iGunLev));
                player.m_iCurGunLevel = player.m_iMaxGunLevel;
                player.m_iMaxBlood = ClientData.GetMaxBlood();
                player.m_iBlood = Math.Min(player.m_iMaxBlood, ClientData.GetInitBlood());
                player.m_iLevel = Math.Max(1, user.m_iLevel);
                player.m_iExp = user.m_iExp;
                player.m_iMilitaryValue = user.m_iMilitaryRankVal;
                player.m_iHeadIcon = user.m_iIcon;
                player.m_iKnownMoney = user.m_iMoney;
            }
            player.m_mainSession = session;
            session.m_player = player;
            host.m_dicPlayers[iUserID] = player;
            Console.WriteLine("game: user " + iUserID + " signed in on server " + host.m_iServerID);

            session.Send(BaseSendMsg.AUTHEN_REQ, BuildAuthenRes(host, player, AUTHEN_OK, iMoney));

            ServerUdpInfoRes udpInfo = new ServerUdpInfoRes();
            udpInfo.iMaxTableForOnePort = GameHost.MAX_TABLE_FOR_ONE_PORT;
            udpInfo.iClientKickLimit = GameHost.CLIENT_KICK_LIMIT;
            session.Send(4, udpInfo);

            UserExtraInfoMsg extra = new UserExtraInfoMsg();
            lock (host.m_state.m_objSync)
            {
                extra.iPokerMoney = user.m_iPokerMoney;
            }
            session.Send(3, extra);

            GameMsgUtil.SendProps(host, player);
            GameMsgUtil.SendWeapons(host, player);

            FishMainInfoResDef sitDownAsk = new FishMainInfoResDef();
            sitDownAsk.cChildTypeMsg = 15;
            session.Send(0x4f, sitDownAsk);
        }

        /// <summary>
        /// 240: the game server the client asked for (game and intranet lists, one entry each), or
        /// none when there is no such server.
        /// </summary>
        private static void SendMiddleServer(GameSession session, GameHost target)
        {
            MiddleSeverNumResDef res = new MiddleSeverNumResDef();
            if (target == null)
            {
                res.iSeverNum = 0;
                session.Send(240, res);
                return;
            }
            res.iSeverNum = 1;
            SeverInfoDef server = new SeverInfoDef();
            byte[] arrIp = IPAddress.Loopback.GetAddressBytes();
            server.cServerIpOne = arrIp[0];
            server.cServerIpTwo = arrIp[1];
            server.cServerIpThree = arrIp[2];
            server.cServerIpFour = arrIp[3];
            server.iServerPort = (uint)target.m_iMainPort;
            Console.WriteLine("game: client sent on to server " + target.m_iServerID + " at port " + target.m_iMainPort);
            session.Send(240, res, server, server);
        }

        /// <summary>
        /// 0xe9: a free seat at the first table with players (else a new table). A player already
        /// seated (back from the little game) keeps its seat.
        /// </summary>
        private static void HandleSitDown(GameHost host, GamePlayer player)
        {
            SitDownResDef res = new SitDownResDef();
            GameTable table = player.m_table;
            if (table == null)
            {
                table = host.FindTable();
                if (table == null)
                {
                    res.cResult = SIT_DOWN_ROOM_FULL;
                    player.m_mainSession.Send(BaseSendMsg.SIT_DOWN_REQ, res);
                    return;
                }
                int iSeat = table.GetFreeSeat();
                table.m_arrSeats[iSeat] = player;
                player.m_table = table;
                player.m_iSeat = iSeat;
                player.m_iDisplayPos = GamePlayer.NO_DISPLAY_POS;
                player.m_bSeatChosen = false;
                Console.WriteLine("game: user " + player.m_iUserID + " sits at table " + table.m_iTableNum + " seat " + iSeat);
            }
            player.m_bInLittleGame = false;
            res.cResult = SIT_DOWN_OK;
            res.iTableNum = table.m_iTableNum;
            res.cRoomNum = (byte)host.m_iRoomType;
            res.cTableNumExtra = (byte)player.m_iSeat;
            player.m_mainSession.Send(BaseSendMsg.SIT_DOWN_REQ, res);

            GameMsgUtil.SendPlayerInfoNotice(host, table);

            for (int i = 0; i < GameTable.MAX_SEAT; i++)
            {
                GamePlayer other = table.m_arrSeats[i];
                if (other == null)
                {
                    continue;
                }
                PlayerExtraInfoMsg nick = new PlayerExtraInfoMsg();
                nick.cPos = (byte)other.m_iSeat;
                nick.szNickName2 = other.m_strNickName;
                player.m_mainSession.Send(8, nick);
                if (other != player && other.m_mainSession != null)
                {
                    PlayerExtraInfoMsg mine = new PlayerExtraInfoMsg();
                    mine.cPos = (byte)player.m_iSeat;
                    mine.szNickName2 = player.m_strNickName;
                    other.m_mainSession.Send(8, mine);
                }
            }

            ReadyNoticeDef ready = new ReadyNoticeDef();
            ready.cTableNumExtra = (byte)player.m_iSeat;
            table.SendToMain(0xd1, ready);

            SendProbe(player);
        }

        private static void SendProbe(GamePlayer player)
        {
            TestNetMsgDef probe = new TestNetMsgDef();
            probe.cType = TEST_PROBE;
            probe.cTableNumExtra = (byte)Math.Max(0, player.m_iSeat);
            probe.iDelayTime = 0;
            player.m_lProbeTicks = DateTime.UtcNow.Ticks;
            player.m_mainSession.Send(BaseSendMsg.TEST_NET_REQ, probe);
        }

        /// <summary>
        /// 0xf1: the client's request (0) gets a probe; its echo of the probe (1) gives the round
        /// trip, which the whole table is told (2).
        /// </summary>
        private static void HandleTestNet(GamePlayer player, TestNetMsgDef msg)
        {
            if (player.m_table == null)
            {
                return;
            }
            if (msg.cType == TEST_PROBE)
            {
                SendProbe(player);
                return;
            }
            TestNetMsgDef result = new TestNetMsgDef();
            result.cType = TEST_RESULT;
            result.cTableNumExtra = (byte)player.m_iSeat;
            result.iDelayTime = (uint)Math.Max(0L, (DateTime.UtcNow.Ticks - player.m_lProbeTicks) / TimeSpan.TicksPerMillisecond);
            player.m_table.SendToMain(BaseSendMsg.TEST_NET_REQ, result);
        }

        /// <summary>
        /// 6: after a top-up on the web the client asks for its money: a rise of the user's money
        /// since the seat last looked goes into the seat's gold (result 1, the new gold); no rise,
        /// result 0.
        /// </summary>
        private static void HandleSeeMoney(GameHost host, GamePlayer player)
        {
            HappySeeMoneyReq res = new HappySeeMoneyReq();
            lock (host.m_state.m_objSync)
            {
                int iRise = player.m_user.m_iMoney - player.m_iKnownMoney;
                if (iRise > 0 && player.m_table != null)
                {
                    player.m_user.m_iMoney -= iRise;
                    player.m_iGold += iRise;
                    res.cResult = 1;
                }
                player.m_iKnownMoney = player.m_user.m_iMoney;
            }
            res.iMoney = (uint)Math.Max(0, player.m_iGold);
            player.m_mainSession.Send(6, res);
        }

        private static void HandleLittleGameStart(GameHost host, GamePlayer player)
        {
            LittleGameStartMsgDef res = new LittleGameStartMsgDef();
            List<object> lisParts = new List<object>();
            lisParts.Add(res);
            player.m_lisLittleGameFish.Clear();
            if (player.m_table == null)
            {
                res.iRes = 1;
            }
            else
            {
                res.iRes = 0;
                res.iTime = LITTLE_GAME_TIME;
                for (int i = 0; i < LITTLE_GAME_FISH; i++)
                {
                    int iType = LittleGameRule.RoundFish(player.m_table.m_random);
                    player.m_lisLittleGameFish.Add(iType);
                    LittleGameFishDef fish = new LittleGameFishDef();
                    fish.iFishType = iType;
                    lisParts.Add(fish);
                }
                res.iGameFishNum = player.m_lisLittleGameFish.Count;
                player.m_iLittleGameScore = 0;
                player.m_iLittleGameCombo = 0;
                player.m_bInLittleGame = true;
            }
            lisParts[0] = res;
            player.m_mainSession.Send(0x40, lisParts);
        }

        /// <summary>
        /// 0x41: a hit fish scores its gold times the bet; hits in a row without a miss add a combo
        /// bonus of a tenth of the score a step. A hit bomb costs its gold times the bet and breaks
        /// the combo (LittleGameRule). The gold goes to the seat as the client adds it. The index is
        /// the fish's sub id, which the client counts from 1 in the order of the round's fish.
        /// </summary>
        private static void HandleLittleGameHit(GameHost host, GamePlayer player, LittleGameHitFishDef req)
        {
            LittleGameHitFishDef res = new LittleGameHitFishDef();
            res.iIndex = req.iIndex;
            res.cIfMissBefore = req.cIfMissBefore;
            if (player.m_bInLittleGame && req.iIndex >= 1 && req.iIndex <= player.m_lisLittleGameFish.Count)
            {
                int iType = player.m_lisLittleGameFish[req.iIndex - 1];
                res.iScore = ClientData.GetFishGold(iType) * host.m_iBet;
                if (iType == LittleGameRule.BOMB)
                {
                    player.m_iLittleGameCombo = 0;
                    res.iScore = -Math.Min(res.iScore, Math.Max(0, player.m_iGold));
                }
                else
                {
                    player.m_iLittleGameCombo = (req.cIfMissBefore != 0) ? 0 : player.m_iLittleGameCombo + 1;
                }
                res.iComboScore = res.iScore * player.m_iLittleGameCombo / 10;
                res.iComboTime = player.m_iLittleGameCombo;
                player.m_iGold += res.iScore + res.iComboScore;
                player.m_iLittleGameScore += res.iScore + res.iComboScore;
            }
            player.m_mainSession.Send(0x41, res);
        }

        private static void HandleLittleGameEnd(GamePlayer player)
        {
            LittleGameEndMsgDef res = new LittleGameEndMsgDef();
            res.iTotalScore = player.m_bInLittleGame ? player.m_iLittleGameScore : 0;
            player.m_bInLittleGame = false;
            player.m_iLittleGameScore = 0;
            player.m_mainSession.Send(0x42, res);
        }
    }
}
