/*
 * Holds one player's client-side state at a fishing table and answers the checks made before
 * firing, buying or using props, using skills, changing bet or leaving. Most Judge methods combine
 * this player's gun level, gold, pending-request flags and active gun statuses with the current
 * table item from GDUtil.tableItem, cast to BY_GameTableItem. That table supplies the bet value,
 * the prices and the toll gate start time behind the thresholds. Active gun statuses live in
 * m_dicLogicGunStatus, keyed by fight status type. The bShot, bChangeGun, bUseCard and bUseSkill
 * gates each fail on the first entry that forbids the action. Outgoing requests go through
 * DispatcherUtil with the fish child key from the global params, and the pending flags they set
 * are read back by the checks.
 */
using System;
using System.Collections.Generic;
using PokerCommon.Model.GlobalData;
using PokerCommon.Util;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// Prop lookups and counts, AddProp, the money fields and the seat index used below come from
    /// FactoryPlayerNode.
    /// </summary>
    public class BY_GamePlayerNode : FactoryPlayerNode
    {
        public List<UserWeapon> m_equipmentWeapons = new List<UserWeapon>();
        /// <summary>
        /// Keyed by BY_FIGHT_STATUS_TYPE value. The presence of a key alone marks that status as
        /// active for JudgeBuyProp, JudgeChangeFenZhi and iChangeFireFreq.
        /// </summary>
        public Dictionary<int, LogicGunStatus> m_dicLogicGunStatus = new Dictionary<int, LogicGunStatus>();
        public List<LogicMeleeFishAttack> m_lisMeleeAttack = new List<LogicMeleeFishAttack>();

        public int m_iIntervalFrame = 20;
        public int m_iPlaneID;
        /// <summary>
        /// A level of 99 or above is the ceiling checked across the Judge methods. It blocks the
        /// fury prop and skill, bet changes and buying prop 369, and pins iMaxGunLevel to 99.
        /// </summary>
        public int m_iCurGunLevel;
        public int m_iBeforeViolentGunLevel;
        public int m_iMaxGunLevel;
        /// <summary>
        /// In-game gold checked against shot costs and prop thresholds. TotalAddProp raises it
        /// together with m_iMoney for prop id 0.
        /// </summary>
        public int m_iCurGlodNum;
        public int m_iBlood;
        public int m_iEnergy;

        public int m_iMaxBlood;
        public int m_iMaxEnergy;

        public bool m_bPlayerDead;
        /// <summary>
        /// The last shot id handed out by GetShotMainID. It starts at 0, so the first id returned
        /// is 1.
        /// </summary>
        public int m_iNowShotMainID;
        public int m_iReplayEnergy;
        public UInt32 m_iTotalFrame;
        public Int64 m_iEnterTime;
        /// <summary>
        /// Remaining cooldown per prop id, read by GetPropCDTimeRemain, which reports 0 for ids
        /// with no entry.
        /// </summary>
        public Dictionary<int, int> m_dicPropCDTime = new Dictionary<int, int>();
        public int m_iCurExpLevel;
        public int m_iCurExpValue;
        public Int64 m_lLastLevelTime;

        public bool m_bNewSkill;
        public int m_iNowDoingTask = -1;
        public Dictionary<int, int> m_curTaskFishKillNum = new Dictionary<int, int>();
        public MissionStartNotice m_task;
        public MissionFinishNotice m_taskFinaly;

        public static int m_iBloodLowerLimit = 0;
        public List<DropPropInfo> m_lisTaskReward = new List<DropPropInfo>();

        public bool m_bUdpLoginSuccess;
        public int m_iTickets;
        public UInt32 m_iIceGunSkinLastTime;
        public UInt32 m_iFashGunBaseSkinLastTime;
        public int m_iMilitaryRankVal;

        public int m_iDisplayPos = -1;
        public Dictionary<int, int> m_dicShotMoneyHistroy = new Dictionary<int, int>();
        public Dictionary<int, int> m_dicShotLevelHistroy = new Dictionary<int, int>();
        public Dictionary<int, float> m_dicSuperGunPos = new Dictionary<int, float>();
        public List<int> m_lisFailShot = new List<int>();
        public bool m_bPlayerCanShot = true;
        public int m_iGunSkin;
        public int m_iHeadIcon;
        public int m_iActivityScore;
        public int m_iActivityShotNum;
        public UInt32 m_iLotteryLeijiMoney;
        public int m_iTodayLotteryLeftCnt;
        public static UInt32 m_iLotteryLeijiMoneyMax;
        public int m_iFreeEquipID;
        public int m_iFreeEquipLeftTime;
        public int m_iFreeEquipGetTime;
        public long m_activeTime;
        public bool m_bAlreadyBuyReq;
        public long m_bAlreadyBuyReqTime;
        /// <summary>
        /// Private, so it changes only through SetAlreadyShotReq, which also stamps
        /// m_alreadyShotReqTime and counts shots.
        /// </summary>
        bool m_bAlreadyShotReq;
        long m_alreadyShotReqTime;
        public bool m_bAlreadyChangeBetReq;
        public long m_lastChangeBetTime;
        public bool m_bAlreadyBuyPropReq;
        public bool m_bIfLobbyBuyPropReq;
        public bool m_bAlreadyUsePropReq;
        public bool m_bAlreadySellPropReq;
        public bool m_bIfAutoSellPropReq;
        public bool m_bAlreadyOpenPropReq;
        public int m_iCurExistsShot;

        public UdpNewPlayerTaskMsg m_newPlayerTask;
        public int m_curNewPlayerTaskJD;
        public UdpNewPlayerTaskMsg m_newPlayerTaskFinaly;   
        public bool m_bAlreadySitedown;
        public bool m_bAlreadyCallBuyPanel;
        public long m_lastChangeSeatTime;

        /// <summary>
        /// Incremented on each SetAlreadyShotReq(true).
        /// </summary>
        public int iTotalShotNum;
        public int iTotalErrorNum;

        /// <summary>
        /// Together with m_iUseGourdNum and m_bLockUseGourd, this forms the rolling use limit for
        /// prop 364. AlreadyUseGourd maintains the limit and JudgeUseProp releases it.
        /// </summary>
        public long m_iLastUseGourdTime;
        public int m_iUseGourdNum;
        public bool m_bLockUseGourd;
        public int m_iShotReqConfirCount;
        /// <summary>
        /// When set, JudgeBuyProp returns 4, JudgeUseProp returns 3 and JudgeChangeFenZhi returns
        /// false.
        /// </summary>
        public bool m_bSupport;
        public bool m_bLockBet;
        /// <summary>
        /// True at any military rank level above 0. Otherwise it is true only while prop 309 exists
        /// and its iLastTime is still after the server time.
        /// </summary>
        public bool m_bAutoPick { get { if (BY_MilitaryRankProfiles.GetMilitaryRankLevel(m_iMilitaryRankVal) > 0) return true; if (GetPropIDInfo(309) == null) return false; return GetPropIDInfo(309).iLastTime > BY_GlobalData.g_iServerTime; } }
        /// <summary>
        /// Requires rank level 5 or more. When this holds, iChangeFireFreq turns a zero fire-rate
        /// change into -1.
        /// </summary>
        public bool m_bAddSpeed { get { return BY_MilitaryRankProfiles.GetMilitaryRankLevel(m_iMilitaryRankVal) >= 5; } }
        /// <summary>
        /// Counter adjusted by ChangeSupportNum. Any nonzero value makes JudgeChangeFenZhi return
        /// false.
        /// </summary>
        int m_iAppearSupportCardNum;
        public bool m_bLockFishOn;
        public int m_iBombFishType;
        public int m_iLittleGameStatus;
        public int m_iLittleGameTotalTime;
        public int m_iLittleGameMissFishNum;
        public List<LittleGameFishDef> m_littleGameFishs = new List<LittleGameFishDef>();
        public BY_GamePlayerNode()
        {
            // The active time starts 30 000 ms after construction, in milliseconds on the
            // DateTime.UtcNow tick clock (10 000 ticks per ms).
            m_activeTime = DateTime.UtcNow.Ticks / 10000 + 1000 * 30;
        }

        /// <summary>
        /// Stamps the request time and counts a shot only when setting the flag. Clearing the flag
        /// keeps the last timestamp, so GetShotReqTime still reports when the last request went
        /// out.
        /// </summary>
        public void SetAlreadyShotReq(bool bShotReq)
        {
            Int64 iCurMiliTime = DateTime.UtcNow.Ticks / 10000;
            if (bShotReq == true)
            {
                this.m_alreadyShotReqTime = iCurMiliTime;
            }
            this.m_bAlreadyShotReq = bShotReq;
            if (bShotReq == true)
            {
                iTotalShotNum++;
            }
        }

        public bool GetAlreadyShotReq()
        {
            return this.m_bAlreadyShotReq;
        }

        public Int64 GetShotReqTime()
        {
            return this.m_alreadyShotReqTime;
        }

        /// <summary>
        /// Adds 5 while prop 311 is held and its iLastTime is after the server time; otherwise
        /// returns 0.
        /// </summary>
        public int GetAddPower()
        {
            int iAddPower = 0;
            if (GetPropIDInfo(311) != null && GetPropIDInfo(311).iLastTime > BY_GlobalData.g_iServerTime)
            {
                iAddPower += 5;
            }
            return iAddPower;
        }

        /// <summary>
        /// Counts activity shots only inside the table's scoring window, and both bounds are
        /// inclusive. With a window of 50..150, server time 100 adds iNum, while 160 or 40 leaves
        /// the count unchanged.
        /// </summary>
        public void SetActivityShotNum(int iNum)
        {
            if((GDUtil.tableItem as BY_GameTableItem).m_iScoreBeginTime > BY_GlobalData.g_iServerTime
                || (GDUtil.tableItem as BY_GameTableItem).m_iScoreEndTime < BY_GlobalData.g_iServerTime)
            {
                return;
            }
            m_iActivityShotNum += iNum;
        }

        public int GetSkillStone()
        {
            return GetPropNum(323);
        }
        public int GetEnergy()
        {
            return this.m_iEnergy;
        }
        public void SetEnergy(int iValue)
        {
            this.m_iEnergy = iValue;
        }

        /// <summary>
        /// Sends buy-shot message 16 for this seat with zero gold, then sets m_bAlreadyBuyReq and
        /// records the send time in milliseconds. The flag is set after sending and is not cleared
        /// here.
        /// </summary>
        public void BuyShot()
        {
            BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            UdpBuyShotReqDef bShotReq = new UdpBuyShotReqDef();
            
            Int64 iCurMiliTime = DateTime.UtcNow.Ticks / 10000;
            bShotReq.cMsgType = 16;
            bShotReq.cPos = (byte)m_iTableNumExtra;
            bShotReq.iGoldNum = 0;

            DispatcherUtil.SendMsg(16, bShotReq, globalParams.m_strFishChildKey);

            this.m_bAlreadyBuyReq = true;
            this.m_bAlreadyBuyReqTime = iCurMiliTime;
       }
        /// <summary>
        /// SUPER_GUN always displays. Any other type displays when at least one equipped weapon's
        /// sPropID appears in that type's equipment id list.
        /// </summary>
        public bool JudgeDisplayFun(BY_EquipmentProfiles.EQUIPMENT_TYPE specialFeature)
        {
            switch(specialFeature)
            {
                case BY_EquipmentProfiles.EQUIPMENT_TYPE.SUPER_GUN:
                    return true;
                default:
                    break;
            }

            return JudgeContain(m_equipmentWeapons, BY_EquipmentProfiles.GetTypeEquipments(specialFeature));
        }

        /// <summary>
        /// Returns the index, within the type's id list, of the highest equipped sPropID from that
        /// list, or -1 if none is equipped. For example, ids [5, 7, 9] with 9 and 5 equipped
        /// returns 2.
        /// </summary>
        public int WhichDisplayFun(BY_EquipmentProfiles.EQUIPMENT_TYPE specialFeature)
        {
            List<int> ids = BY_EquipmentProfiles.GetTypeEquipments(specialFeature);
            int maxId = -1;
            int pos = -1;
            for (int i = 0; i < m_equipmentWeapons.Count; i++)
                for (int j = 0; j < ids.Count; j++)
                    if (m_equipmentWeapons[i].sPropID == ids[j] && m_equipmentWeapons[i].sPropID > maxId)
                    {
                        maxId = m_equipmentWeapons[i].sPropID;
                        pos = j;
                    }
            return pos;
        }

        /// <summary>
        /// Result codes are 0 allowed, 1 refused with a message in content, 3 price above
        /// m_iPokerMoney, and 4 refused without a message. Prop-specific checks run first, then the
        /// price from the table's price map, which yields 0 for unpriced props.
        /// </summary>
        public int JudgeBuyProp(int iPropId, ref string content)
        {
            if (m_bSupport == true)
            {
                return 4;
            }
            
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            switch (iPropId)
            {
                case 323:
                    int iSkillSell = BY_ShopProfiles.GetSysSellAttri(1, iPropId).m_iSellGroupNum;
                    // Refuses when one more sale group would push the held count above the prop's
                    // maximum. Holding 95 with a group of 10 against a maximum of 100 gives 105 >
                    // 100, so the purchase is refused.
                    if (GetPropNum(iPropId) + iSkillSell > BY_PropManage.GetPropMaxNum(iPropId))
                    {
                        content = "技能石达到数量上限,无法继续获得";
                        return 1;
                    }

                    break;
                case 369:
                    if (this.m_iCurGunLevel == 99)
                    {
                        return 4;
                    }
                    // Required gold is the bet times 600 plus the server kick limit, so bet 10
                    // with a limit of 500 needs 6500.
                    int gold = tableItem.m_iBetValue * 600 + (GDUtil.globalParams as BY_GameGlobalParam).serverUdpInfo.iClientKickLimit;
                    if (m_iCurGlodNum < gold)
                    {
                        content = "使用超级炮需游戏点大于" + gold;
                        return 1;
                    }
                    break;
                case 305:
                    if (m_dicLogicGunStatus.ContainsKey((int)BY_FightStatusProfiles.BY_FIGHT_STATUS_TYPE.SUPER_CANON))
                    {
                        return 4;
                    }
                    break;
                case 306:
                    if (m_dicLogicGunStatus.ContainsKey((int)BY_FightStatusProfiles.BY_FIGHT_STATUS_TYPE.FURY_CANON))
                    {
                        return 4;
                    }
                    if (this.m_iCurGunLevel >= 99)
                    {
                        content = "您目前已使用超级炮了,无需再使用狂怒";
                        return 1;
                    }
                    break;
            }

            int price = tableItem.GetPrice(iPropId);
            if (price > this.m_iPokerMoney)
            {
                return 3;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Result codes are 0 allowed, 1 generic shortage, 2 refused with a message, and 3 with no
        /// message. Code 3 covers support mode, and prop 367 with none held, which the inline
        /// comment ties to automatic purchase. The held-count check runs before any prop-specific
        /// rule, so a prop with a count of zero never reaches the switch.
        /// </summary>
        public int JudgeUseProp(int iPropId, ref string content)
        {
            if (m_bSupport == true)
            {
                return 3;
            }
            if (GetPropNum(iPropId) <= 0)
            {
                if (iPropId == 367)
                {
                    //超级炮卡自动购买
                    return 3;
                }
                else if (iPropId == 222)
                {
                    content = "冰冻卡数量不足";
                    return 2;
                }
                else
                {
                    content = "道具数量不足";
                    return 1;
                }
            }
            switch (iPropId)
            {
                case 222:
                    BY_GameTableItem tableItem1 = GDUtil.tableItem as BY_GameTableItem;

                    Int64 iNowTime = DateTime.UtcNow.Ticks / 10000;
                    // Blocked once more than 560 000 ms (56 * 1000 * 10) have passed since the
                    // toll gate start, unless the screen is in the BOSS stage. The start time is
                    // compared as milliseconds on the same clock as DateTime.UtcNow.Ticks / 10000.
                    if (iNowTime - tableItem1.m_iTollGateStartTime > 56 * 1000 * 10 && tableItem1.m_screenStatus != (int)BY_GameTableItem.ScreenStatus.BOSS)
                    {
                        //不能在鱼潮临近使用冰冻卡
                        content = "鱼潮临近，无法使用冰冻卡";
                        return 2;
                    }
                    // Needs gold of at least gun level times bet. Level 5 at bet 10 needs 50, so
                    // 49 is refused.
                    if (m_iCurGlodNum < this.m_iCurGunLevel * this.iGunLevelMuch())
                    {
                        content = "使用冰冻卡需游戏点大于" + this.m_iCurGunLevel * this.iGunLevelMuch();
                        return 2;
                    }
                    break;
                case 369:
                    BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
                    // This check uses the bet times 800 with no kick limit, unlike the
                    // 600-plus-limit rule in JudgeBuyProp.
                    int iGoldNeedNum = tableItem.m_iBetValue  * 800;
                    if (m_iCurGlodNum < iGoldNeedNum)
                    {
                        content = "使用超级炮需游戏点大于" + iGoldNeedNum;
                        return 2;
                    }
                    break;
                case 364:
                    BY_GameTableItem tableItem2 = GDUtil.tableItem as BY_GameTableItem;

                    Int64 iNowTime2 = DateTime.UtcNow.Ticks / 10000;
                    if (iNowTime2 - tableItem2.m_iTollGateStartTime > 56 * 1000 * 10 && tableItem2.m_screenStatus != (int)BY_GameTableItem.ScreenStatus.BOSS)
                    {
                        content = "鱼潮临近，无法使用神灯";
                        return 2;
                    }

                    // Whole seconds since the last gourd window reset, truncated by integer
                    // division.
                    Int64 iUseGourdTime = (iNowTime2 - m_iLastUseGourdTime) / 1000;
                    // While locked, use is refused for 10 seconds. After that the lock is lifted
                    // just below, and a fresh window starts with a zero count.
                    if (m_bLockUseGourd == true && iUseGourdTime <= 10)
                    {
                        content = "亲,神灯扔的太多啦,休息会吧";
                        return 2;
                    }

                    if (m_bLockUseGourd == true && iUseGourdTime > 10)
                    {
                        m_iLastUseGourdTime = iNowTime2;
                        m_iUseGourdNum = 0;
                        m_bLockUseGourd = false;
                    }
                    break;

                case 306:
                    if (this.m_iCurGunLevel >= 99)
                    {
                        content = "您目前已使用超级炮了,无需再使用狂暴";
                        return 2;
                    }
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Returns 1 when fury is requested at gun level 99 or above. Returns 2 with a message when
        /// one of the listed skills falls outside the toll gate timing limits. Otherwise returns 0.
        /// </summary>
        public int JudgeUseSkill(int iSkillID, ref string content)
        {
            if (iSkillID == (int)BY_SystemSkillDefine.BY_SYSTEM_SKILL_DEFINE.FURY)
            {
                if (this.m_iCurGunLevel >= 99)
                {
                    content = "您目前已使用超级炮了,无需再使用狂暴";
                    return 1;
                }
            }
            switch (iSkillID)
            {
                case (int)BY_SystemSkillDefine.BY_SYSTEM_SKILL_DEFINE.FURY:
                case (int)BY_SystemSkillDefine.BY_SYSTEM_SKILL_DEFINE.SKILL_BOMB_DUO:
                case (int)BY_SystemSkillDefine.BY_SYSTEM_SKILL_DEFINE.SKILL_CHANGE_GOLD_CARD:
                case (int)BY_SystemSkillDefine.BY_SYSTEM_SKILL_DEFINE.SKILL_BOMB_LARGE:
                    BY_GameTableItem tableItem1 = GDUtil.tableItem as BY_GameTableItem;

                    Int64 iNowTime1 = DateTime.UtcNow.Ticks / 10000;
                    Int64 iNowTollGateTime = tableItem1.m_iTollGateStartTime;
                    // Refused after 570 000 ms from the toll gate start outside the BOSS stage,
                    // and also during the first 3 000 ms after it starts. At 2 000 ms the second
                    // check refuses; at 10 000 ms both checks pass.
                    if (iNowTime1 - iNowTollGateTime > 57 * 1000 * 10 && tableItem1.m_screenStatus != (int)BY_GameTableItem.ScreenStatus.BOSS)
                    {
                        //不能在鱼潮临近使用全屏炸弹
                        content = "鱼潮临近，无法使用该技能";
                        return 2;
                    }
                    if (iNowTime1 - iNowTollGateTime < 3 * 1000)
                    {
                        content = "请稍等片刻再使用该技能";
                        return 2;
                    }
                    break;
            }

            return 0;
        }

        public int GetPropCDTimeRemain(int iPropID)
        {
            if (!m_dicPropCDTime.ContainsKey(iPropID))
            {
                return 0;
            }
            return m_dicPropCDTime[iPropID];
        }
        /// <summary>
        /// Any active status with bAbleShot false blocks firing. With no statuses the player may
        /// fire; the three methods below apply the same rule to their own flags.
        /// </summary>
        public bool bShot()
        {
            foreach (KeyValuePair<int, LogicGunStatus> entry in m_dicLogicGunStatus)
            {
                if (entry.Value.bAbleShot == false)
                {
                    return false;
                }
            }
            return true;
        }
        public bool bChangeGun()
        {
            foreach (KeyValuePair<int, LogicGunStatus> entry in m_dicLogicGunStatus)
            {
                if (entry.Value.bAbleChangeGun == false)
                {
                    return false;
                }
            }
            return true;
        }
        public bool bUseCard()
        {
            foreach (KeyValuePair<int, LogicGunStatus> entry in m_dicLogicGunStatus)
            {
                if (entry.Value.bAbleCard == false)
                {
                    return false;
                }
            }
            return true;
        }
        public bool bUseSkill()
        {
            foreach (KeyValuePair<int, LogicGunStatus> entry in m_dicLogicGunStatus)
            {
                if (entry.Value.bAbleSkill == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when any active status entry carries the IMMUNITY value in iGunStatus. The check
        /// reads the value, not the key.
        /// </summary>
        public bool bImmunity()
        {
            foreach (KeyValuePair<int, LogicGunStatus> entry in m_dicLogicGunStatus)
            {
                if (entry.Value.iGunStatus == (int)BY_FightStatusProfiles.BY_FIGHT_STATUS_TYPE.IMMUNITY)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the table's bet value as a float. Callers multiply gun levels or shot costs by
        /// it to get gold amounts.
        /// </summary>
        public float iGunLevelMuch()
        {
            BY_GameTableItem tableItem1 = GDUtil.tableItem as BY_GameTableItem;
            return tableItem1.m_iBetValue;
        }
        /// <summary>
        /// Sums iChangeFireFreq over all active statuses. A sum of 0 becomes -1 when a
        /// COOLING_CANON status is active or m_bAddSpeed holds. For example, statuses of +2 and -2
        /// with COOLING_CANON give -1, while a single +3 stays 3.
        /// </summary>
        public int iChangeFireFreq()
        {
            int iFireChangeFrameAdd = 0;
            bool bChangeGun = false;
            foreach (KeyValuePair<int, LogicGunStatus> entry in m_dicLogicGunStatus)
            {
                iFireChangeFrameAdd += entry.Value.iChangeFireFreq;
                if (entry.Key == (int)BY_FightStatusProfiles.BY_FIGHT_STATUS_TYPE.COOLING_CANON)
                {
                    bChangeGun = true;
                }
            }
            if (iFireChangeFrameAdd == 0 && bChangeGun == true)
            {
                iFireChangeFrameAdd = -1;
            }
            if (iFireChangeFrameAdd == 0 && m_bAddSpeed == true)
            {
                iFireChangeFrameAdd = -1;
            }
            return iFireChangeFrameAdd;
        }
        /// <summary>
        /// At level 99 or above the cap is 99. Otherwise m_iMaxGunLevel is scaled by the first
        /// status, in dictionary enumeration order, whose multiplier differs from 1.0, truncated
        /// toward zero. For example, a maximum of 20 with a multiplier of 1.5 gives 30, and later
        /// multipliers are ignored.
        /// </summary>
        public int iMaxGunLevel()
        {

            if (this.m_iCurGunLevel >= 99)
            {
                return 99;
            }

            int iMaxGunLevel = this.m_iMaxGunLevel;
            foreach (KeyValuePair<int, LogicGunStatus> entry in m_dicLogicGunStatus)
            {
                if (entry.Value.iGunLevelMuch != 1.0f)
                {
                    iMaxGunLevel = (int)(iMaxGunLevel * entry.Value.iGunLevelMuch);
                    break;
                }
            }
            return iMaxGunLevel;
        }

        public int iAddShotExplosionRange()
        {
            int iAddGold = 0;
            return iAddGold;
        }
        /// <summary>
        /// Looks up the equipped weapon with this unique id and returns its prop id, or 0 when none
        /// matches.
        /// </summary>
        public int SearchMedalID(UInt32 iUWID)
        {
            for (int i = 0; i < m_equipmentWeapons.Count; i++)
            {
                if (m_equipmentWeapons[i].iUWID == iUWID)
                {
                    return m_equipmentWeapons[i].sPropID;
                }
            }
            return 0;
        }
        public bool SearchEquipmentMedalType(int iPropID)
        {
            for (int i = 0; i < m_equipmentWeapons.Count; i++)
            {
                if (m_equipmentWeapons[i].sPropID == iPropID)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the level of the first equipped weapon with this prop id, or 0 when it is not
        /// equipped. JudgeCanHitFish relies on 0 meaning absent.
        /// </summary>
        public int SearchEquipmentLevel(int iPropID)
        {
            for (int i = 0; i < m_equipmentWeapons.Count; i++)
            {
                if (m_equipmentWeapons[i].sPropID == iPropID)
                {
                    return m_equipmentWeapons[i].cLevelNum;
                }
            }
            return 0;
        }

        public void ChangeSupportNum(int iNum)
        {
            m_iAppearSupportCardNum += iNum;
        }
        /// <summary>
        /// True only when every blocking condition is clear: no support cards counted, not in
        /// support mode, and gun level below 99. In addition, none of the four listed cannon
        /// statuses may be active, and no buy-prop or use-prop request may be pending.
        /// </summary>
        public bool JudgeChangeFenZhi()
        {
            if(m_iAppearSupportCardNum != 0)
            {
                return false;
            }
            if (m_bSupport == true)
            {
                return false;
            }
            if (this.m_iCurGunLevel >= 99)
            {//最高炮的时候
                return false;
            }
            if (m_dicLogicGunStatus.ContainsKey((int)BY_FightStatusProfiles.BY_FIGHT_STATUS_TYPE.SUPER_CANON)
                || m_dicLogicGunStatus.ContainsKey((int)BY_FightStatusProfiles.BY_FIGHT_STATUS_TYPE.LIGHTNING_CANON)
                || m_dicLogicGunStatus.ContainsKey((int)BY_FightStatusProfiles.BY_FIGHT_STATUS_TYPE.FURY_CANON)
                || m_dicLogicGunStatus.ContainsKey((int)BY_FightStatusProfiles.BY_FIGHT_STATUS_TYPE.STONE_CANON))
            {
                return false;
            }
            if (this.m_bAlreadyBuyPropReq == true)
            {
                return false;
            }
            if (this.m_bAlreadyUsePropReq == true)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns 1 when the room says firing is not possible with the held count of prop 622.
        /// Otherwise returns 0 when gold above the kick limit covers one shot at the current level
        /// times the bet; gold 1000, limit 500, shot cost 5 and bet 10 give 500 &gt;= 50, so 0.
        /// When gold falls short, the result is 3 if poker money is at least 10 or m_bRMBInfull is
        /// set, else 5.
        /// </summary>
        public int JudgeLeaveGame()
        {
            if (BY_RoomContain.Instance().JudgeCanFire(base.GetPropNum(622)) != true)
            {
                return 1;
            }
            int iGooldLeftNum = BY_GunProfiles.m_gunAttri.GetShotCostMoney(this.m_iCurGunLevel);
            int iClientKickLimit = (GDUtil.globalParams as BY_GameGlobalParam).serverUdpInfo.iClientKickLimit;
            
            int iRealGoldNum = this.m_iCurGlodNum - iClientKickLimit;
            if (iRealGoldNum >= iGooldLeftNum * iGunLevelMuch())
            {
                return 0;
            }
            else
            {
                if (this.m_iPokerMoney >= 10)
                {
                    return 3;
                }
                if (GamePlatform.Instance().m_bRMBInfull == true)
                {
                    return 3;
                }
                return 5;
            }
        }

        /// <summary>
        /// Returns 1 to allow a hit. Returns 2 when fish types 69, 70, 71 or 1001 are hit below gun
        /// level 10. Returns 0 when types 1002, 42 or 78 are in PROTECTION_FISH_STATUS and
        /// equipment 1015 is below level 1.
        /// </summary>
        public int JudgeCanHitFish(BY_FishBase fishBase, int iGunLevel)
        {
            int iFishType = fishBase.m_iFishType;
            switch (iFishType)
            {
                case 69:
                case 70:
                case 71:
                case 1001:
                    if (iGunLevel < 10)
                    {
                        return 2;
                    }
                    break;
                case 1002:
                case 42:
                case 78:
                    if (SearchEquipmentLevel(1015) < 1 && fishBase.m_fishStatus == BY_FishBase.FishStatus.PROTECTION_FISH_STATUS)
                    {
                        return 0;
                    }
                    break;
            }
            return 1;
        }

        /// <summary>
        /// Records one use of prop 364 in a rolling window measured in whole seconds from
        /// m_iLastUseGourdTime. If more than 5 seconds have passed since the window start, the
        /// window restarts with this use as count 1. Within the window, the tenth use sets
        /// m_bLockUseGourd and moves the window start to now, so JudgeUseProp refuses for the next
        /// 10 seconds. For example, ten uses within 3 seconds lock on the tenth.
        /// </summary>
        public void AlreadyUseGourd()
        {
            Int64 iCurTime = DateTime.UtcNow.Ticks / 10000;
            m_iUseGourdNum++;
            Int64 iUseGourdTime = (iCurTime - m_iLastUseGourdTime) / 1000;
            if(iUseGourdTime > 5)
            {
                m_iLastUseGourdTime = iCurTime;
                m_bLockUseGourd = false;
                m_iUseGourdNum = 1;
                return;
            }
            if (iUseGourdTime < 5 && m_iUseGourdNum < 10)
            {
                m_bLockUseGourd = false;
                return;
            }
            if (iUseGourdTime < 5 && m_iUseGourdNum >= 10)
            {
                m_iLastUseGourdTime = iCurTime;
                m_bLockUseGourd = true;
                return;
            }
        }

        /// <summary>
        /// Picks a top-up amount: 50 when the platform flag is set. Otherwise it picks the largest
        /// of 100, 50 or 10 not above m_iPokerMoney, and below 10 the balance itself truncated to
        /// int. For example, 73 gives 50 and 7 gives 7.
        /// </summary>
        public int GetInfullPokerMoney()
        {
            if (GamePlatform.Instance().m_bRMBInfull == true)
            {
                return 50;
            }
            if (this.m_iPokerMoney >= 100)
            {
                return 100;
            }

            if (this.m_iPokerMoney >= 50)
            {
                return 50;
            }
            if (this.m_iPokerMoney >= 10)
            {
                return 10;
            }
            return (int)this.m_iPokerMoney;
        }

        /// <summary>
        /// Hands out shot ids cycling from 1 to 249. Starting from 0, after 249 the increment
        /// reaches 250 and wraps to 1, so neither 0 nor 250 is returned.
        /// </summary>
        public int GetShotMainID()
        {
            this.m_iNowShotMainID++;
            if (this.m_iNowShotMainID >= 250)
            {
                this.m_iNowShotMainID = 1;
            }
            return this.m_iNowShotMainID;
        }

        public void Rest()
        {
        }

        /// <summary>
        /// Returns true as soon as any weapon's prop id equals any id in the list. If either list
        /// is empty, it returns false.
        /// </summary>
        public bool JudgeContain(List<UserWeapon> array, List<int> equipmentIds)
        {
            for (int i = 0; i < array.Count; i++)
            {
                for (int j = 0; j < equipmentIds.Count; j++)
                {
                    if (array[i].sPropID == equipmentIds[j])
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the index of the first equipped weapon with this prop id, or -1.
        /// JudgeDisplayMedal uses the index to read the weapon back.
        /// </summary>
        public int SearchEquipDestMedalID(int iMedalID)
        {
            for (int i = 0; i < m_equipmentWeapons.Count; i++)
            {
                if (m_equipmentWeapons[i].sPropID == iMedalID)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Comparison for sorting with higher cLevelNum first: x goes ahead of y when its level is
        /// greater, otherwise after it.
        /// </summary>
        public static int CompareUserWeapon(UserWeapon x, UserWeapon y)
        {
            if (x.cLevelNum > y.cLevelNum)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// Walks the id list for this equipment's type and takes the first id that is equipped.
        /// Returns 0 when none is equipped or that equipped id is lower than iEquipID, else 2. For
        /// example, with only 7 equipped from the list, asking for 5 gives 2 and asking for 9 gives
        /// 0.
        /// </summary>
        public int JudgeDisplayMedal(int iEquipID)
        {
            List<int> ids = BY_EquipmentProfiles.GetTypeEquipments(BY_EquipmentProfiles.GetEquipmentType(iEquipID));
            int pos = -1;
            for (int j = 0; j < ids.Count; j++)
            {
                pos = SearchEquipDestMedalID(ids[j]);
                if (pos != -1)
                {
                    break;
                }
            }
            if (pos < 0)
            {
                return 0;
            }

            if (m_equipmentWeapons[pos].sPropID < iEquipID)
            {
                return 0;
            }

            return 2;
        }

        public void TotalAddProp(int iPorpId, int iPorpNum)
        {
            TotalAddProp(iPorpId, iPorpNum, true);
        }

        /// <summary>
        /// Routes a gain by id. Id 0 adds to both m_iMoney and m_iCurGlodNum, id 1 adds to
        /// m_iIntegral, and any other positive id becomes a prop capped at that prop's iMaxNum.
        /// Non-positive counts and negative ids are ignored.
        /// </summary>
        public void TotalAddProp(int iPorpId, int iPorpNum, bool bTips)
        {

            if(iPorpId == 0 && iPorpNum > 0)
            {
                m_iMoney += iPorpNum;
                m_iCurGlodNum += iPorpNum;
            }
            else if(iPorpId == 1 && iPorpNum > 0)
            {
                m_iIntegral += iPorpNum;
            }
            else if(iPorpId > 0 && iPorpNum > 0)
            {
                string content = BY_PropManage.GetPropDes(iPorpId).GetPropName();
                int iMaxNum = BY_PropManage.GetPropDes(iPorpId).iMaxNum;
                int iPropNum = 0;
                if (GetPropIDInfo(iPorpId) != null)
                {
                    iPropNum = GetPropIDInfo(iPorpId).iPropNum;
                }
                // Reaching the cap exactly also takes this branch. Holding 8 of a maximum 10,
                // adding 2 shows the tip (if bTips) and adds 2, while adding 5 adds only 2.
                // Already holding 10 adds nothing.
                if( iPropNum + iPorpNum >= iMaxNum)
                {
                    if (bTips == true)
                    {
                        InsideMsgUtil.SendInsideMsg("tipsShow", content + "达到数量上限,无法继续获得", ((GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey));
                    }
                    if (iPropNum < iMaxNum)
                    {
                        base.AddProp(iPorpId, iMaxNum - iPropNum, 0, 0);
                    }
                    return;
                }
                base.AddProp(iPorpId, iPorpNum, 0, 0);
                
            }
        }

        /// <summary>
        /// Sends message 110 for this seat with the max level field set to zero.
        /// </summary>
        public void SendGetMaxGunLevelReq()
        {
            GetMaxGunLevelReq getReq = new GetMaxGunLevelReq();
            getReq.cPos = (byte)this.m_iTableNumExtra;
            getReq.usMaxGunLevel = 0;
            DispatcherUtil.SendMsg(110, getReq, ((GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey));
        }

        /// <summary>
        /// Only posts a tipsShow inside message; it sends no DispatcherUtil request.
        /// </summary>
        public void SendReceiveMRAwardReq()
        {
            InsideMsgUtil.SendInsideMsg("tipsShow", "恭喜您提升到中将军衔，请在游戏大厅领取军衔奖励", ((GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey));
        }
    }

    /// <summary>
    /// 逻辑上的炮状态
    /// </summary>
    public class LogicGunStatus
    {
        /// <summary>
        /// 炮当前状态
        /// </summary>
        public int iGunStatus;
        /// <summary>
        /// 离状态结束剩余帧数
        /// </summary>
        public int iCurRemainFrame;
        /// <summary>
        /// 状态产生的间隔时间(单位常规帧)
        /// </summary>
        public int iInteralFrame;
        /// <summary>
        /// 连续状态血变化
        /// </summary>
        public int iContinueBloodChange;
        /// <summary>
        /// 加速频率
        /// </summary>
        public int iChangeFireFreq;
        /// <summary>
        /// 是否允许使用技能
        /// </summary>
        public bool bAbleSkill = true;
        /// <summary>
        /// 是否允许炸
        /// </summary>
        public bool bAbleCard = true;
        /// <summary>
        /// 是否允许开炮
        /// </summary>
        public bool bAbleShot = true;
        /// <summary>
        /// 是否允许变炮
        /// </summary>
        public bool bAbleChangeGun = true;
        /// <summary>
        /// 炮等级状态倍数
        /// </summary>
        public float iGunLevelMuch = 1.0f;
    }
    /// <summary>
    /// 逻辑上近战鱼攻击信息
    /// </summary>
    public class LogicMeleeFishAttack
    {
        /// <summary>
        /// mainID
        /// </summary>
        public UInt32 sMainID;
        /// <summary>
        /// 鱼类型
        /// </summary>
        public UInt16 cFishType;
        /// <summary>
        /// 攻击变化组间隔时间
        /// </summary>
        public byte cIntervalTime;
        /// <summary>
        /// 攻击变化组次数
        /// </summary>
        public byte cChangeNum;
        /// <summary>
        /// 每次投出鱼数
        /// </summary>
        public byte cFishNum;
        /// <summary>
        /// 当前帧
        /// </summary>
        public UInt32 iCurFrameIndex;
    }

    /// <summary>
    /// 逻辑上的道具信息
    /// </summary>
    public class LogicCardDetailInfo
    {
        /// <summary>
        /// 道具id
        /// </summary>
        public int iId;
        /// <summary>
        /// 道具数量
        /// </summary>
        public int iNum;
    }

    /// <summary>
    /// 任务总览(目前有步新手任务,日常任务,冲级任务,成就任务)
    /// </summary>
    public class GameDailyTaskInfo
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public int iTaskID;
        /// <summary>
        /// 任务类型(0,成就,1鱼类任务(n条鱼类型),2 购物任务(n个道具类型))
        /// </summary>
        public int iTaskType;
        /// <summary>
        /// 如果杀鱼,则是杀鱼ID,如果道具则是道具ID
        /// </summary>
        public int iFishIDORPropID;
        /// <summary>
        /// 需要任务ID的总数
        /// </summary>
        public int iNeedNum;
        /// <summary>
        /// 任务ID的进度
        /// </summary>
        public int iProgressNum;
    }
    /// <summary>
    /// 皮肤卡道具属性
    /// </summary>
    public class SkinCardProperty
    {
        public int iCardID = 0;
        public int iLeftMinute = 0;
    }
}
