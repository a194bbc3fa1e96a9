// Stand-in for the game server (not a rebuild of it): the fish connection (the client's
// BY_GameUdpTollGateCommand / BY_GameUdpGunCommand side). Answers login (1) and the heartbeat's
// level report (42), shots (5), nets (6, 84, 85) and bombs (39) with the fish that die by
// KillRule, gun changes (9, 110), buying shots (16), props (24, 99, 100), skills (37, 121),
// support units (40), seats (98), equipment (97, 122), money (113), talk (29, 30) and the rest,
// each computed from the message and the table's state.
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;
using Happy_BuYu;
using Happy_BuYu.GlobalVO;
using PokerUtil;

namespace Server.Game
{
    public static class FishPortHandler
    {
        // login results (low 2 bits of cResutAndTGID)
        public const byte LOGIN_FAILED = 0;
        public const byte LOGIN_OK = 1;
        // use prop results (low nibble of cPosResult)
        public const int PROP_OK = 0;
        public const int PROP_NOT_ENOUGH = 3;
        public const int PROP_COOLING = 4;
        // buy prop errors the client shows
        public const byte BUY_OK = 0;
        public const byte BUY_REFUSED = 1;
        public const byte BUY_NO_MONEY = 2;
        public const byte BUY_BAD_NUM = 3;
        public const byte BUY_NO_COIN = 7;
        // the room's prices and skill costs (the stand-in's own; the real server's are its own):
        // prices in gold per bet, skill costs in skill stones (prop 323)
        public const int PRICE_SHENDENG = 10;
        public const int PRICE_99_GUN = 20;
        public const int PRICE_SKILL_STONE = 5;
        public const int PROP_SKILL_STONE = 323;
        public const int PROP_ACTIVITY_COIN = 5;
        public const int PROP_SUPER_GUN = 369;
        public const int SUPER_GUN_LEVEL = 99;
        public const int PROP_FIRST_AID = 300;
        public const int PROP_NEEDLE = 301;
        // throw points of a released guard (99), BY_BuYuMediator's five positions
        public const int RELEASE_THROW_POINTS = 5;
        // gold a unit of poker money buys (113)
        public const int POKER_MONEY_RATE = 1;
        // blood a fish's shot takes from a gun (32)
        public const int FISH_SHOT_DAMAGE = 5;
        private static readonly Dictionary<int, int> s_dicSkillStones = new Dictionary<int, int>
        {
            { 102, 1 }, { 101, 2 }, { 106, 1 }, { 107, 1 }, { 103, 2 }
        };

        public static void Handle(GameHost host, GameSession session, int iMsgType, byte[] pMsg)
        {
            if (iMsgType == 1)
            {
                HandleLogin(host, session, XConvert.ToObject<UdpLoginReqDef>(pMsg));
                return;
            }
            GamePlayer player = session.m_player;
            if (player == null || !player.m_bFishLogin || player.m_table == null)
            {
                Console.WriteLine("game: fish message " + iMsgType + " before login");
                return;
            }
            GameTable table = player.m_table;
            switch (iMsgType)
            {
                case 5:
                    HandleShot(host, player, XConvert.ToObject<UdpShotReqDef>(pMsg));
                    break;
                case 6:
                    {
                        int iOffset = 0;
                        UdpShotNetReqDef req = XConvert.ToObject<UdpShotNetReqDef>(pMsg, ref iOffset);
                        int iLevel;
                        if (!player.m_dicShotLevel.TryGetValue(req.cShotID, out iLevel))
                        {
                            iLevel = 0;
                        }
                        player.m_dicShotLevel.Remove(req.cShotID);
                        List<UdpShotDeadFishInfoDef> lisFish = ReadFish(pMsg, ref iOffset, req.sBetAndFishNum & 0xFF);
                        ResolveNet(host, player, 6, req.cShotID, lisFish, iLevel);
                        break;
                    }
                case 84:
                case 85:
                    {
                        int iOffset = 0;
                        UdpSpeShotNetReqDef req = XConvert.ToObject<UdpSpeShotNetReqDef>(pMsg, ref iOffset);
                        List<UdpShotDeadFishInfoDef> lisFish = ReadFish(pMsg, ref iOffset, req.iPosAndFishNum >> 3);
                        ResolveNet(host, player, 6, req.cShotID, lisFish, player.m_iCurGunLevel);
                        break;
                    }
                case 39:
                    {
                        int iOffset = 0;
                        BombFishReq req = XConvert.ToObject<BombFishReq>(pMsg, ref iOffset);
                        List<UdpShotDeadFishInfoDef> lisFish = ReadFish(pMsg, ref iOffset, req.cPosAndcNum & 0x1F);
                        bool bHeld;
                        lock (host.m_state.m_objSync)
                        {
                            bHeld = player.m_user.GetPropNum(req.sPropId) > 0;
                        }
                        int iLevel = (player.m_setSupportProps.Contains(req.sPropId) || bHeld) ? KillRule.BOMB_LEVEL : 0;
                        ResolveNet(host, player, 39, req.cShotId, lisFish, iLevel);
                        break;
                    }
                case 9:
                    HandleChangeGun(host, player, XConvert.ToObject<UdpChangeGunReqDef>(pMsg));
                    break;
                case 110:
                    {
                        GetMaxGunLevelReq res = XConvert.ToObject<GetMaxGunLevelReq>(pMsg);
                        res.cPos = (byte)player.m_iSeat;
                        res.usMaxGunLevel = (ushort)player.m_iMaxGunLevel;
                        table.SendToFish(110, res);
                        break;
                    }
                case 16:
                    HandleBuyShot(host, player);
                    break;
                case 24:
                    HandleUseProp(host, player, XConvert.ToObject<UsePropReq>(pMsg));
                    break;
                case 29:
                    {
                        PlayerTalkInfoReqDef talk = XConvert.ToObject<PlayerTalkInfoReqDef>(pMsg);
                        talk.cPos = (byte)player.m_iSeat;
                        talk.szTalkInfo = GameMsgUtil.CutString(talk.szTalkInfo);
                        table.SendToFish(29, talk);
                        break;
                    }
                case 30:
                    {
                        PlayerExpressionReqDef expression = XConvert.ToObject<PlayerExpressionReqDef>(pMsg);
                        expression.cPos = (byte)player.m_iSeat;
                        table.SendToFish(30, expression);
                        break;
                    }
                case 32:
                    {
                        // a fish's shot (31) hit this gun: once a shot and gun
                        FishShotHitGunDef hit = XConvert.ToObject<FishShotHitGunDef>(pMsg);
                        List<int> lisGuns;
                        if (!table.m_dicFishShots.TryGetValue(hit.cShotID, out lisGuns) || !lisGuns.Remove(player.m_iDisplayPos))
                        {
                            Console.WriteLine("game: user " + player.m_iUserID + " hit by fish shot " + hit.cShotID + ", not aimed at it");
                            break;
                        }
                        if (lisGuns.Count == 0)
                        {
                            table.m_dicFishShots.Remove(hit.cShotID);
                        }
                        player.m_iBlood = Math.Max(0, player.m_iBlood - FISH_SHOT_DAMAGE);
                        SendBlood(table, player);
                        break;
                    }
                case 35:
                    {
                        UdpMeleeAttackDef attack = XConvert.ToObject<UdpMeleeAttackDef>(pMsg);
                        attack.cPos = (byte)player.m_iSeat;
                        if (table.FindFish(attack.sMainID) != null)
                        {
                            table.SendToFishExcept(player, 36, attack);
                        }
                        break;
                    }
                case 37:
                    HandleUseSkill(host, player, XConvert.ToObject<UseSkillReqDef>(pMsg));
                    break;
                case 40:
                    HandleSupport(host, player, XConvert.ToObject<SupportReq>(pMsg));
                    break;
                case 42:
                    player.m_fishSession.Send(42, GameMsgUtil.BuildPlayerLevel(player));
                    break;
                case 44:
                    {
                        ElectricFishNotice notice = XConvert.ToObject<ElectricFishNotice>(pMsg);
                        notice.cPos = (byte)player.m_iSeat;
                        table.SendToFishExcept(player, 44, notice);
                        break;
                    }
                case 97:
                    HandleUseEquipment(host, player, XConvert.ToObject<UseEquipmentReq>(pMsg));
                    break;
                case 98:
                    HandleSelectSeat(player, XConvert.ToObject<SelectSeatReq>(pMsg));
                    // the client never sends 16 (BY_GamePlayerNode.BuyShot has no caller): a seat
                    // taken with no gold buys its shots here
                    if (player.m_bSeatChosen && player.m_iGold == 0)
                    {
                        HandleBuyShot(host, player);
                    }
                    break;
                case 99:
                    HandleReleaseFish(host, player, XConvert.ToObject<RealseFishReq>(pMsg));
                    break;
                case 100:
                    HandleBuyProp(host, player, XConvert.ToObject<BuyPropReq>(pMsg));
                    break;
                case 113:
                    HandleInfullMoney(host, player, XConvert.ToObject<InfullMoneyReq>(pMsg));
                    break;
                case 114:
                    Console.WriteLine("game: user " + player.m_iUserID + " locks its money for a top-up");
                    break;
                case 117:
                    {
                        // a lottery draw (LotteryRule)
                        player.m_fishSession.Send(117, LotteryRule.Draw(host, player, XConvert.ToObject<LeijiLotteryMsg>(pMsg)));
                        break;
                    }
                case 118:
                    {
                        RecordLeaveReasonDef reason = XConvert.ToObject<RecordLeaveReasonDef>(pMsg);
                        Console.WriteLine("game: user " + player.m_iUserID + " leaves (reason " + reason.cReason + ")");
                        break;
                    }
                case 119:
                    {
                        RecordBuySceneMsgDef record = XConvert.ToObject<RecordBuySceneMsgDef>(pMsg);
                        Console.WriteLine("game: user " + player.m_iUserID + " buy scene " + record.cBuyID);
                        break;
                    }
                case 121:
                    {
                        PassiveSkillExecuteMsg msg = XConvert.ToObject<PassiveSkillExecuteMsg>(pMsg);
                        msg.cPos = (byte)player.m_iSeat;
                        table.SendToFishExcept(player, 121, msg);
                        break;
                    }
                case 122:
                    HandleGunSkin(host, player, XConvert.ToObject<ChangeGunSkinMsg>(pMsg));
                    break;
                case 124:
                    {
                        // the login offers no free equipment (usFreeEquipID 0)
                        GetFreeEquipMsg res = XConvert.ToObject<GetFreeEquipMsg>(pMsg);
                        res.cRes = 1;
                        res.cPos = (byte)player.m_iSeat;
                        player.m_fishSession.Send(124, res);
                        break;
                    }
                case 127:
                    {
                        ActivityRule.OpenBoxes(host, player, XConvert.ToObject<ActivityOpenBoxMsg>(pMsg));
                        break;
                    }
                case (int)PropMsgType.PICK_PROP_REQ:
                    {
                        // a prop a dead fish dropped for this seat goes into the user's bag
                        PickPropReq req = XConvert.ToObject<PickPropReq>(pMsg);
                        KeyValuePair<int, int> drop;
                        if (!player.m_dicDrops.TryGetValue(req.iClickId, out drop))
                        {
                            Console.WriteLine("game: user " + player.m_iUserID + " picks prop " + req.iClickId + ", none dropped");
                            break;
                        }
                        player.m_dicDrops.Remove(req.iClickId);
                        lock (host.m_state.m_objSync)
                        {
                            player.m_user.AddProp(drop.Key, drop.Value);
                        }
                        Console.WriteLine("game: user " + player.m_iUserID + " picks prop " + drop.Key + " x" + drop.Value);
                        break;
                    }
                default:
                    Console.WriteLine("game: unknown fish message " + iMsgType + " (" + pMsg.Length + " bytes)");
                    break;
            }
        }

        private static List<UdpShotDeadFishInfoDef> ReadFish(byte[] pMsg, ref int iOffset, int iNum)
        {
            List<UdpShotDeadFishInfoDef> lisFish = new List<UdpShotDeadFishInfoDef>();
            int iSize = XConvert.GetObjectSize<UdpShotDeadFishInfoDef>();
            for (int i = 0; i < iNum && iOffset + iSize <= pMsg.Length; i++)
            {
                lisFish.Add(XConvert.ToObject<UdpShotDeadFishInfoDef>(pMsg, ref iOffset));
            }
            return lisFish;
        }

        /// <summary>
        /// 1: the user signed in on the main connection, seated at that table (0-based), with its
        /// token. The answer carries the toll gate, its frame and the fish alive (as many as the
        /// 10-bit length allows); then the room's bet (112) and the seats (19) follow.
        /// </summary>
        private static void HandleLogin(GameHost host, GameSession session, UdpLoginReqDef req)
        {
            GamePlayer player;
            string strToken = GameMsgUtil.CutString(req.szUserToken);
            bool bOk = host.m_dicPlayers.TryGetValue(req.iUserID, out player) && player.m_strToken == strToken && player.m_table != null
                && player.m_table.m_iTableNum - 1 == req.iTableID;
            UdpLoginResDef res = new UdpLoginResDef();
            int iHeadSize = XConvert.GetObjectSize<UdpLoginResDef>();
            if (!bOk)
            {
                Console.WriteLine("game: fish login of user " + req.iUserID + " table " + req.iTableID + " refused");
                res.cResutAndTGID = LOGIN_FAILED;
                res.cFishNumDataLen = (ushort)(iHeadSize << 6);
                session.Send(2, res);
                return;
            }
            if (player.m_fishSession != null && player.m_fishSession != session)
            {
                player.m_fishSession.m_player = null;
                player.m_fishSession.Close();
            }
            player.m_fishSession = session;
            session.m_player = player;
            player.m_bFishLogin = true;
            GameTable table = player.m_table;

            List<object> lisParts = new List<object>();
            lisParts.Add(res);
            int iRecordSize = XConvert.GetObjectSize<UdpFishInTollGateDef>();
            int iMaxFish = Math.Min(63, (1023 - iHeadSize) / iRecordSize);
            foreach (LiveFish fish in table.m_dicFish.Values)
            {
                if (lisParts.Count > iMaxFish)
                {
                    break;
                }
                UdpFishInTollGateDef record = new UdpFishInTollGateDef();
                record.iMainIDAndFishType = (fish.m_iMainID << 12) | ((uint)fish.m_iFishType & 0x7FF);
                record.iMultiFishFlag = 0;
                record.iTrackAndExtra = (fish.m_bCycle ? 1u << 31 : 0u) | (((uint)fish.m_iTrackID & 0xFFFF) << 15) | ((uint)fish.m_iCreateFrame & 0x7FFF);
                record.iScriptAndExtra = 0;
                if (fish.IsGroup())
                {
                    // a group: flag bit 11, its script, and the fish of it still alive
                    record.iMainIDAndFishType = (fish.m_iMainID << 12) | (1u << 11) | ((uint)fish.m_iFishType & 0x7FF);
                    record.iMultiFishFlag = fish.m_iSubLiveFlag;
                    record.iScriptAndExtra = (uint)fish.m_iScriptID << 16;
                }
                record.cCarrySkill = 0;
                lisParts.Add(record);
            }
            int iFishNum = lisParts.Count - 1;
            res.cMsgType = 2;
            res.cResutAndTGID = (byte)(((table.m_iTollGateID & 0x3F) << 2) | LOGIN_OK);
            res.cTGSwatchAndLineup = SwatchLineupRule.SwatchAndLineup(table);
            res.iTGNowFrameIndex = (uint)table.m_iFrame;
            res.cFishNumDataLen = (ushort)((iFishNum & 0x3F) | ((iHeadSize + iFishNum * iRecordSize) << 6));
            res.cDupLeftTime = 0;
            if (table.m_dup.m_bRunning)
            {
                // in a duplicate (swatch and lineup 1 mark the world boss's), on its clock
                res.cDupLeftTime = (byte)Math.Min(255, table.m_dup.GetLeftSeconds());
                res.cTGSwatchAndLineup = (ushort)(table.m_dup.m_iDupType == DupRule.DUP_TYPE_WORLD_BOSS ? 1 : 0);
                res.iTGNowFrameIndex = (uint)table.m_dup.m_iFrame;
            }
            lock (host.m_state.m_objSync)
            {
                res.iLotteryLeijiMoney = (uint)player.m_user.m_iLotteryMoney;
                res.cTodayLotteryLeftCnt = (byte)LotteryRule.DrawsLeft(player.m_user);
            }
            res.usFreeEquipID = 0;
            res.usFreeEquipLeftTime = 0;
            res.usFreeEquipTotalTime = 0;
            lisParts[0] = res;
            session.Send(2, lisParts);
            Console.WriteLine("game: user " + player.m_iUserID + " on the fish connection, toll gate " + table.m_iTollGateID + " frame "
                + table.m_iFrame + ", " + iFishNum + " fish");

            session.Send(112, BuildBetValueInfo(host));
            for (int i = 0; i < GameTable.MAX_SEAT; i++)
            {
                GamePlayer other = table.m_arrSeats[i];
                if (other != null)
                {
                    session.Send(19, GameMsgUtil.BuildPlayerExtraInfo(other));
                }
            }
            table.SendToFishExcept(player, 19, GameMsgUtil.BuildPlayerExtraInfo(player));
            ActivityRule.SendConfig(host, player);
        }

        private static BetValueInfoNotice BuildBetValueInfo(GameHost host)
        {
            BetValueInfoNotice notice = new BetValueInfoNotice();
            notice.cBetValue = (byte)host.m_iBet;
            notice.cMinGunLev = (byte)host.m_iMinGunLevel;
            notice.cMaxGunLev = (byte)host.m_iMaxGunLevel;
            notice.iServerTime = (uint)GameMsgUtil.UnixTime();
            notice.cShendengPrice = (byte)PRICE_SHENDENG;
            notice.c99GunPrice = (byte)PRICE_99_GUN;
            notice.cSkillStonePrice = (byte)PRICE_SKILL_STONE;
            notice.cSpeedSkillStone = (byte)s_dicSkillStones[102];
            notice.cViolentSkillStone = (byte)s_dicSkillStones[101];
            notice.cBloodSkillSkillStone = (byte)s_dicSkillStones[106];
            notice.cLockSkillStone = (byte)s_dicSkillStones[107];
            notice.cIceSkillStone = (byte)s_dicSkillStones[103];
            notice.cMiniHPValue = (byte)ClientData.GetLittleBloodTip();
            // the lottery rooms, their need and prizes, the level it opens at
            LotteryRule.Fill(ref notice);
            return notice;
        }

        /// <summary>
        /// Highest gun level a seat may fire: its maximum (times a gun status's multiplier,
        /// GunStatusRule), or the super gun while it is on.
        /// </summary>
        private static bool CanUseLevel(GameHost host, GamePlayer player, int iLevel)
        {
            if (iLevel == SUPER_GUN_LEVEL && player.m_setSupportProps.Contains(PROP_SUPER_GUN))
            {
                return true;
            }
            return iLevel >= 1 && iLevel <= GunStatusRule.MaxGunLevel(player);
        }

        /// <summary>
        /// 5: a shot costs its level times the bet. Refused (4, to the shooter) when the level is
        /// not the seat's or the gold is short (or, in an activity room, no snowball is held:
        /// ActivityRule); else the gold is taken and every seat sees it.
        /// </summary>
        private static void HandleShot(GameHost host, GamePlayer player, UdpShotReqDef req)
        {
            int iLevel = req.usShotLevel;
            int iCost = iLevel * host.m_iBet;
            if (req.cPos != player.m_iSeat || !CanUseLevel(host, player, iLevel) || player.m_iGold < iCost || !ActivityRule.Shoot(host, player))
            {
                UdpShotFailNoticeDef fail = new UdpShotFailNoticeDef();
                fail.cPos = (byte)player.m_iSeat;
                fail.cShotID = req.cShotID;
                player.m_fishSession.Send(4, fail);
                return;
            }
            player.m_iGold -= iCost;
            player.m_dicShotLevel[req.cShotID] = iLevel;
            player.m_table.SendToFish(5, req);
            LittleGameRule.CountShot(host, player);
        }

        /// <summary>
        /// A net (6, 84, 85) or bomb (39) of the seat touched these fish: each one alive in the
        /// table with the same type dies by KillRule; the shooter gets their gold times the bet
        /// (as the client adds it from BY_FishProfiles) and every seat gets the answer (type 6 or
        /// 39), which carries the catch's activity score in its low 29 bits (ActivityRule, 125
        /// follows); a dead fish may drop a prop for the
        /// shooter (KillRule.Drops), kept until the shooter picks it (PICK_PROP_REQ).
        /// </summary>
        private static void ResolveNet(GameHost host, GamePlayer player, int iAnswerType, byte cShotID, List<UdpShotDeadFishInfoDef> lisFish, int iLevel)
        {
            GameTable table = player.m_table;
            List<object> lisParts = new List<object>();
            lisParts.Add(null);
            int iGoldBase = 0;
            List<object> lisExtra = new List<object>();
            for (int i = 0; i < lisFish.Count; i++)
            {
                LiveFish fish = table.FindFish(lisFish[i].iFishMainID);
                int iFishType = (fish == null) ? -1 : fish.GetFishType(lisFish[i].cFishSubID);
                if (iFishType < 0 || iFishType != lisFish[i].sFishType)
                {
                    continue;
                }
                if (table.m_dup.IsWorldBoss(fish))
                {
                    // the world boss dies by the duplicate's rule (DupRule, 130)
                    table.m_dup.HitBoss(player, iLevel, lisFish.Count);
                    continue;
                }
                int iFishGold = ClientData.GetFishGold(iFishType);
                if (!KillRule.Dies(table.m_random, iFishGold, iLevel, lisFish.Count))
                {
                    continue;
                }
                // a group goes when the last of its fish dies
                if (fish.IsGroup())
                {
                    fish.m_iSubLiveFlag &= ~(1u << (lisFish[i].cFishSubID - 1));
                }
                if (!fish.IsGroup() || fish.m_iSubLiveFlag == 0)
                {
                    table.m_dicFish.Remove(fish.m_iMainID);
                }
                UdpShotDeadFishInfoDef dead = new UdpShotDeadFishInfoDef();
                dead.iFishMainID = fish.m_iMainID;
                dead.cFishSubID = lisFish[i].cFishSubID;
                dead.sFishType = (ushort)iFishType;
                dead.cExtraInfo = 0;
                if (ClientData.m_lisDropProps.Count > 0 && KillRule.Drops(ref player.m_iDropGold, iFishGold))
                {
                    // the prop waits for the shooter's click (PICK_PROP_REQ) under a click id
                    dead.cExtraInfo = 1;
                    int iClickID = player.m_iNextClickID;
                    player.m_iNextClickID = (player.m_iNextClickID + 1) & 0xFF;
                    int iPropID = ClientData.m_lisDropProps[table.m_random.Next(ClientData.m_lisDropProps.Count)];
                    player.m_dicDrops[iClickID] = new KeyValuePair<int, int>(iPropID, 1);
                    if (fish == table.m_dup.m_boss)
                    {
                        // a duplicate's boss gives its loot in the reward panel, never picked (DupRule)
                        player.m_dicDrops.Remove(iClickID);
                        lock (host.m_state.m_objSync)
                        {
                            player.m_user.AddProp(iPropID, 1);
                        }
                    }
                    UdpDeadFishExtraInfoDef extra = new UdpDeadFishExtraInfoDef();
                    extra.iDropPropInfo = new uint[5];
                    extra.iDropPropInfo[0] = ((uint)iPropID << 16) | (1u << 8) | (uint)iClickID;
                    extra.iRewardGoldNum = 0;
                    lisExtra.Add(extra);
                }
                lisParts.Add(dead);
                // a big catch puts a part of its gold aside for the lottery (LotteryRule)
                iGoldBase += iFishGold - LotteryRule.Share(host, player, iFishGold);
            }
            int iDead = lisParts.Count - 1;
            // the drops follow all the dead fish records
            lisParts.AddRange(lisExtra);
            int iGold = iGoldBase * host.m_iBet;
            player.m_iGold += iGold;

            UdpShotNetReqDef res = new UdpShotNetReqDef();
            res.cMsgType = (byte)iAnswerType;
            res.cShotID = cShotID;
            int iActivityScore = ActivityRule.Score(host, player, iGoldBase);
            res.iPosAndGoldNum = ((uint)player.m_iSeat << 30) | (iDead > 0 ? 1u << 29 : 0u) | ((uint)iActivityScore & 0x1FFFFFFF);
            res.sBetAndFishNum = (ushort)(((host.m_iBet & 0xFF) << 8) | (iDead & 0xFF));
            lisParts[0] = res;
            table.SendToFish(iAnswerType, lisParts.ToArray());
            if (iActivityScore > 0)
            {
                ActivityRule.SendScore(host, player, ActivityRule.MATCH_RUNNING);
            }
            // the seat's mission counts its catch (MissionRule)
            for (int i = 1; i <= iDead; i++)
            {
                MissionRule.CountKill(host, player, ((UdpShotDeadFishInfoDef)lisParts[i]).sFishType);
            }

            if (iGoldBase > 0)
            {
                AddExp(table, player, iGoldBase);
            }
        }

        /// <summary>
        /// Experience: the base gold of the fish caught; a level is left when its experience in
        /// the client's level list is reached (42 to the table).
        /// </summary>
        private static void AddExp(GameTable table, GamePlayer player, int iExp)
        {
            player.m_iExp += iExp;
            bool bUp = false;
            int iNeed = ClientData.GetLevelExp(player.m_iLevel);
            while (iNeed > 0 && player.m_iExp >= iNeed && player.m_iLevel < 255)
            {
                player.m_iExp -= iNeed;
                player.m_iLevel++;
                bUp = true;
                iNeed = ClientData.GetLevelExp(player.m_iLevel);
            }
            if (bUp)
            {
                table.SendToFish(42, GameMsgUtil.BuildPlayerLevel(player));
            }
        }

        /// <summary>
        /// 9: the level is kept within the room's lowest and the seat's highest (the super gun
        /// while it is on); every seat sees the level the server keeps.
        /// </summary>
        private static void HandleChangeGun(GameHost host, GamePlayer player, UdpChangeGunReqDef req)
        {
            int iLevel = req.cChangGunLevel;
            if (!CanUseLevel(host, player, iLevel))
            {
                iLevel = Math.Max(1, Math.Min(player.m_iMaxGunLevel, Math.Max(host.m_iMinGunLevel, iLevel)));
            }
            player.m_iCurGunLevel = iLevel;
            UdpChangeGunReqDef res = new UdpChangeGunReqDef();
            res.cMsgType = 9;
            res.cPos = (byte)player.m_iSeat;
            res.cChangGunLevel = (byte)iLevel;
            player.m_table.SendToFish(9, res);
        }

        /// <summary>
        /// 16: the seat takes all of the user's money into gold (the client leaves the amount to
        /// the server).
        /// </summary>
        private static void HandleBuyShot(GameHost host, GamePlayer player)
        {
            int iAmount;
            lock (host.m_state.m_objSync)
            {
                iAmount = Math.Max(0, player.m_user.m_iMoney);
                player.m_user.m_iMoney -= iAmount;
                player.m_iKnownMoney = player.m_user.m_iMoney;
            }
            player.m_iGold += iAmount;
            UdpBuyShotReqDef res = new UdpBuyShotReqDef();
            res.cMsgType = 16;
            res.cPos = (byte)player.m_iSeat;
            res.iGoldNum = iAmount;
            player.m_table.SendToFish(16, res);
        }

        /// <summary>
        /// 24: the prop must be held and not cooling (its BY_PropManage cooling time); then one is
        /// used and every seat sees it. Mines and nukes get the bomb power, the super gun its shots.
        /// </summary>
        private static void HandleUseProp(GameHost host, GamePlayer player, UsePropReq req)
        {
            int iPropID = req.iPropID;
            long lNow = Environment.TickCount64;
            int iResult = PROP_OK;
            long lLast;
            if (player.m_dicPropUseTime.TryGetValue(iPropID, out lLast) && lNow - lLast < BY_PropManage.GetPropUseCDTime(iPropID))
            {
                iResult = PROP_COOLING;
            }
            else
            {
                lock (host.m_state.m_objSync)
                {
                    if (iPropID == 0 || !player.m_user.UseProp(iPropID, 1))
                    {
                        iResult = PROP_NOT_ENOUGH;
                    }
                }
            }
            UsePropReq res = req;
            res.cMsgType = 24;
            res.cPosResult = (byte)((player.m_iSeat << 4) | iResult);
            if (iResult != PROP_OK)
            {
                player.m_fishSession.Send(24, res);
                return;
            }
            player.m_dicPropUseTime[iPropID] = lNow;
            player.m_setSupportProps.Add(iPropID);
            if (iPropID == PROP_SUPER_GUN)
            {
                res.iExtraDataC = ClientData.GetSuperGunShotNum();
            }
            else if (iPropID == 365 || iPropID == 368)
            {
                res.iExtraDataC = KillRule.BOMB_LEVEL;
            }
            player.m_table.SendToFish(24, res);
            GunStatusRule.OnProp(player, iPropID);
        }

        /// <summary>
        /// 37: a skill costs skill stones (the table sent in 112); kind 1 when paid, kind 2 when
        /// the stones are short.
        /// </summary>
        private static void HandleUseSkill(GameHost host, GamePlayer player, UseSkillReqDef req)
        {
            int iCost;
            if (!s_dicSkillStones.TryGetValue(req.cSkillId, out iCost))
            {
                iCost = 1;
            }
            bool bPaid;
            lock (host.m_state.m_objSync)
            {
                bPaid = player.m_user.UseProp(PROP_SKILL_STONE, iCost);
            }
            UseSkillNoticeDef notice = new UseSkillNoticeDef();
            notice.cMsgType = 38;
            notice.cPos = (byte)player.m_iSeat;
            notice.SkillId = req.cSkillId;
            notice.cMsgInfo = (byte)((bPaid ? 1 : 2) << 4);
            notice.cCostSkillStone = (byte)(bPaid ? iCost : 0);
            if (!bPaid)
            {
                player.m_fishSession.Send(38, notice);
                return;
            }
            if (req.cSkillId == 103)
            {
                // the ice bomb: no fish aimed at
                UseSkilExtraInfoDef extra = new UseSkilExtraInfoDef();
                extra.cExtraInfo = new byte[12];
                player.m_table.SendToFish(38, notice, extra);
                return;
            }
            player.m_table.SendToFish(38, notice);
            GunStatusRule.OnSkill(player, req.cSkillId);
        }

        /// <summary>
        /// 40: a first-aid box (300) fills the blood, a needle (301) gives half of it; the prop
        /// must be held.
        /// </summary>
        private static void HandleSupport(GameHost host, GamePlayer player, SupportReq req)
        {
            bool bUsed;
            lock (host.m_state.m_objSync)
            {
                bUsed = (req.sPropId == PROP_FIRST_AID || req.sPropId == PROP_NEEDLE) && player.m_user.UseProp(req.sPropId, 1);
            }
            if (bUsed)
            {
                int iAdd = (req.sPropId == PROP_FIRST_AID) ? player.m_iMaxBlood : player.m_iMaxBlood / 2;
                player.m_iBlood = Math.Min(player.m_iMaxBlood, player.m_iBlood + iAdd);
            }
            SendBlood(player.m_table, player);
        }

        private static void SendBlood(GameTable table, GamePlayer player)
        {
            LifeBloodNoticeDef notice = new LifeBloodNoticeDef();
            notice.cMsgType = 27;
            notice.cPos = (byte)player.m_iSeat;
            notice.sLifeBloodValue = (uint)player.m_iBlood;
            table.SendToFish(27, notice);
        }

        /// <summary>
        /// 97: equips one of the user's pieces and takes another off; the seat gets the answer
        /// (cErrorType 0, or 1 for a piece it does not own), the others its equipment (106).
        /// </summary>
        private static void HandleUseEquipment(GameHost host, GamePlayer player, UseEquipmentReq req)
        {
            List<object> lisParts = new List<object>();
            UseEquipmentNotice notice = new UseEquipmentNotice();
            lisParts.Add(notice);
            lock (host.m_state.m_objSync)
            {
                ServerEquip will = player.m_user.FindEquip((int)req.iWillUseEquipUWID);
                ServerEquip unUse = req.iUnUseEquipUWID != 0 ? player.m_user.FindEquip((int)req.iUnUseEquipUWID) : null;
                req.cErrorType = (byte)(will != null ? 0 : 1);
                if (will != null)
                {
                    will.m_bEquipped = true;
                    if (unUse != null && unUse != will)
                    {
                        unUse.m_bEquipped = false;
                    }
                }
                for (int i = 0; i < player.m_user.m_lisEquips.Count; i++)
                {
                    if (player.m_user.m_lisEquips[i].m_bEquipped)
                    {
                        lisParts.Add(GameMsgUtil.BuildWeapon(player.m_user.m_lisEquips[i]));
                    }
                }
            }
            req.cMsgType = 97;
            req.cPos = (byte)player.m_iSeat;
            player.m_fishSession.Send(97, req);
            if (req.cErrorType != 0)
            {
                return;
            }
            notice.cMsgType = 106;
            notice.cPos = (byte)player.m_iSeat;
            notice.iUserID = (uint)player.m_iUserID;
            notice.usEquipmentNum = (ushort)(lisParts.Count - 1);
            lisParts[0] = notice;
            player.m_table.SendToFishExcept(player, 106, lisParts.ToArray());
        }

        /// <summary>
        /// 98: a display position (0-3) free of the other seats; the first choice is free, a move
        /// costs what the client offers, from the seat's gold. A taken place or short gold answers
        /// the seat alone with cost -1.
        /// </summary>
        private static void HandleSelectSeat(GamePlayer player, SelectSeatReq req)
        {
            GameTable table = player.m_table;
            int iSelect = req.cSelectSeat;
            bool bFree = iSelect >= 0 && iSelect < GameTable.MAX_SEAT;
            for (int i = 0; i < GameTable.MAX_SEAT && bFree; i++)
            {
                GamePlayer other = table.m_arrSeats[i];
                if (other != null && other != player && other.m_iDisplayPos == iSelect)
                {
                    bFree = false;
                }
            }
            int iCost = player.m_bSeatChosen ? Math.Max(0, (int)req.cCostMoney) : 0;
            SelectSeatReq res = req;
            res.cMsgType = 98;
            res.cPos = (byte)player.m_iSeat;
            if (!bFree || player.m_iGold < iCost)
            {
                res.cCostMoney = -1;
                player.m_fishSession.Send(98, res);
                return;
            }
            player.m_iGold -= iCost;
            player.m_iDisplayPos = iSelect;
            player.m_bSeatChosen = true;
            res.cCostMoney = (sbyte)iCost;
            table.SendToFish(98, res);
        }

        /// <summary>
        /// 99: releasing a fish uses one of the prop (cUseType 0); cErrorType 1 when not held; the
        /// server picks where it lands (cThrowPoint).
        /// </summary>
        private static void HandleReleaseFish(GameHost host, GamePlayer player, RealseFishReq req)
        {
            bool bUsed;
            lock (host.m_state.m_objSync)
            {
                bUsed = req.cUseType == 0 && req.usUseID != 0 && player.m_user.UseProp(req.usUseID, 1);
            }
            RealseFishReq res = req;
            res.cMsgType = 99;
            res.cPos = (byte)player.m_iSeat;
            res.cErrorType = (byte)(bUsed ? 0 : 1);
            if (!bUsed)
            {
                player.m_fishSession.Send(99, res);
                return;
            }
            // the server throws it: one of the client's five throw points (1-based)
            res.cThrowPoint = (byte)(player.m_table.m_random.Next(RELEASE_THROW_POINTS) + 1);
            player.m_table.SendToFish(99, res);
        }

        /// <summary>
        /// 100: the room's own goods (shendeng 364, super gun 369, skill stone 323) cost the room
        /// price times the bet and the number; other props the cost the client shows from its shop.
        /// Paid with gold (0), poker money (2) or activity coins (3, prop 5), checked and taken.
        /// </summary>
        private static void HandleBuyProp(GameHost host, GamePlayer player, BuyPropReq req)
        {
            BuyPropReq res = req;
            res.cMsgType = 100;
            long lCost = req.uiCostMoney;
            if (req.usBuyPropID == 364)
            {
                lCost = (long)PRICE_SHENDENG * host.m_iBet * req.usBuyPropNum;
            }
            else if (req.usBuyPropID == PROP_SUPER_GUN)
            {
                lCost = (long)PRICE_99_GUN * host.m_iBet * req.usBuyPropNum;
            }
            else if (req.usBuyPropID == PROP_SKILL_STONE)
            {
                lCost = (long)PRICE_SKILL_STONE * host.m_iBet * req.usBuyPropNum;
            }
            if (req.usBuyPropNum == 0 || lCost > int.MaxValue)
            {
                res.cErrorType = BUY_BAD_NUM;
            }
            else if (req.usBuyPropID == 0 || (req.cCostType != 0 && req.cCostType != 2 && req.cCostType != 3))
            {
                res.cErrorType = BUY_REFUSED;
            }
            else
            {
                int iCost = (int)lCost;
                lock (host.m_state.m_objSync)
                {
                    ServerUser user = player.m_user;
                    res.cErrorType = BUY_OK;
                    if (req.cCostType == 0)
                    {
                        if (player.m_iGold < iCost)
                        {
                            res.cErrorType = BUY_NO_MONEY;
                        }
                        else
                        {
                            player.m_iGold -= iCost;
                        }
                    }
                    else if (req.cCostType == 2)
                    {
                        if (user.m_iPokerMoney < iCost)
                        {
                            res.cErrorType = BUY_NO_MONEY;
                        }
                        else
                        {
                            user.m_iPokerMoney -= iCost;
                        }
                    }
                    else if (!user.UseProp(PROP_ACTIVITY_COIN, iCost))
                    {
                        res.cErrorType = BUY_NO_COIN;
                    }
                    if (res.cErrorType == BUY_OK)
                    {
                        if (req.usBuyPropID == ActivityRule.PROP_SNOWBALL && req.cCostType == 3)
                        {
                            res.usBuyPropNum = (ushort)ActivityRule.SnowballsFor(iCost);
                        }
                        user.AddProp(req.usBuyPropID, res.usBuyPropNum);
                    }
                }
                res.uiCostMoney = (uint)iCost;
            }
            player.m_fishSession.Send(100, res);
        }

        /// <summary>
        /// 113: poker money into gold (POKER_MONEY_RATE gold a unit), when the user holds it; else
        /// nothing is exchanged (iPokerMoney 0).
        /// </summary>
        private static void HandleInfullMoney(GameHost host, GamePlayer player, InfullMoneyReq req)
        {
            InfullMoneyReq res = new InfullMoneyReq();
            res.cMsgType = 113;
            lock (host.m_state.m_objSync)
            {
                if (req.iPokerMoney > 0 && req.iPokerMoney <= int.MaxValue / POKER_MONEY_RATE && player.m_user.m_iPokerMoney >= (int)req.iPokerMoney)
                {
                    player.m_user.m_iPokerMoney -= (int)req.iPokerMoney;
                    res.iPokerMoney = req.iPokerMoney;
                    res.iMoney = req.iPokerMoney * POKER_MONEY_RATE;
                    player.m_iGold += (int)res.iMoney;
                }
            }
            player.m_fishSession.Send(113, res);
        }

        /// <summary>
        /// 122: a gun skin the user owns as equipment (or 0, the plain gun); every seat sees it.
        /// </summary>
        private static void HandleGunSkin(GameHost host, GamePlayer player, ChangeGunSkinMsg req)
        {
            bool bOwned;
            lock (host.m_state.m_objSync)
            {
                bOwned = req.cGunSkin == 0 || player.m_user.FindEquipByID(req.cGunSkin) != null;
            }
            if (bOwned)
            {
                player.m_iGunSkin = req.cGunSkin;
            }
            ChangeGunSkinMsg res = req;
            res.cMsgType = 122;
            res.cPos = (byte)player.m_iSeat;
            res.cGunSkin = (byte)player.m_iGunSkin;
            player.m_table.SendToFish(122, res);
        }
    }
}
