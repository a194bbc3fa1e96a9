/*
 * Holds the client's view of the current fishing table: stage and timing, bet value, prices, the
 * last message of each kind, special fish tracking, and activity and world boss figures. Player
 * logic reads it through GDUtil.tableItem cast to BY_GameTableItem. The main values used are
 * m_iBetValue as a gold multiplier, m_iTollGateStartTime and m_screenStatus for stage timing, the
 * score window bounds, and GetPrice. Its two lookups return 0 for unknown ids instead of throwing.
 */
using System;
using System.Collections.Generic;
using PokerCommon.Model.GlobalData;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_GameTableItem : FactoryTableItem
    {
        public int m_iTollGateId;
        public int m_iRandSwatchId;
        public int m_iLineupId;
        /// <summary>
        /// Multiplier used by the player checks: gun level times bet, shot cost times bet, and bet
        /// times 600 or 800 for gold thresholds.
        /// </summary>
        public int m_iBetValue;
        /// <summary>
        /// Holds a ScreenStatus value as an int. The BOSS stage lifts the late toll gate bans on
        /// the freeze and gourd props and on the listed skills.
        /// </summary>
        public int m_screenStatus;
        public int m_iLotteryLevel;
        public int m_iGlodValue = 10;
        public int m_iServerFrameIndex;
        /// <summary>
        /// The default gun level range is 1 to 99, and 99 matches the ceiling the player checks
        /// treat as the top level.
        /// </summary>
        public int m_iMinGunLev = 1;
        public int m_iMaxGunLev = 99;
        public List<int> m_iEnterMainIDs = new List<int>();
        public List<int> m_iEnterSubIDs = new List<int>();
        public int m_iLastBetValue;
        public int m_iLastShotId;
        public LogicShotInfo m_lastBaseShot = new LogicShotInfo();
        public UdpBuyShotReqDef m_lastBuyShot;
        public List<LogicFishDeadInfo> m_lisLastDeadFishInfo = new List<LogicFishDeadInfo>();
        public PickPropReq m_lastPickProp;
        public int m_iLastPos = -1;
        public int m_lastChangeGunPos;
        public int m_lastChangeBetPos;
        /// <summary>
        /// Compared with DateTime.UtcNow.Ticks / 10000, so it is read as milliseconds on that
        /// clock. The 560 000 and 570 000 ms limits and the 3 000 ms start delay count from here.
        /// </summary>
        public Int64 m_iTollGateStartTime;
        public int m_iDelayInfluenceTime;
        public LogicSpeFishCreateInfo m_lastSpeFishCreate= new LogicSpeFishCreateInfo();
        public LogicFishShotInfo m_lastFishShotInfo = new LogicFishShotInfo();
        public LogicBossCreateInfo m_lastBossCreateInfo = new LogicBossCreateInfo();
        public BY_GameFishData m_fishSpeStatusData = new BY_GameFishData();
        public Dictionary<uint, LogicSpeLifeInfo> m_dicLogicSpeLife = new Dictionary<uint, LogicSpeLifeInfo>();
        public List<LogicSpeFishCreateInfo> m_lisEnterFishCreateInfo = new List<LogicSpeFishCreateInfo>();
        public List<int> m_lisForbidRandSwitchFishType = new List<int>();
        public List<int> m_lisGlobalPlayerNumFishType = new List<int>();
        public int m_iCurInfluenceCoefficient = 1;
        public int m_iNextInfluenceCoefficient = 1;
        public int m_iDupType;
        public int m_iDupLeftTime;
        public int m_iDupBossFrame;
        public Dictionary<int, int> m_dicPriceMap = new Dictionary<int, int>();
        public int[] m_arrActivityBuyPrice = new int[3];
        public int m_iAutoPickPrice;
        public int m_iActivityBuyNum;
        public int m_iRoomAddition;
        public int m_iMatchShotNum;
        /// <summary>
        /// This and m_iScoreEndTime are the inclusive bounds of the activity score window, compared
        /// with server time in SetActivityShotNum.
        /// </summary>
        public int m_iScoreBeginTime;
        public int m_iScoreEndTime;
        public int[] m_arrMilitaryAddition = new int[7];
        public int m_iWorldBoss;
        public int m_iMyWorldBossRankNum;
        public int m_iMyWorldBossBombMoney;
        public int m_iTotalWorldBossBombMoney;
        public List<WorldBossRankInfo> m_lisWorldBossRankInfo = new List<WorldBossRankInfo>();
        public enum DupType
        {
            NORMAL = 0,
            RED_DRAGON = 1,
            WORLD_BOSS = 2,
        }
        /// <summary>
        /// 关卡阶段
        /// </summary>
        public enum ScreenStatus
        {
            /// <summary>
            /// 正常刷鱼阶段
            /// </summary>
            NORMAL = 0,
            /// <summary>
            /// 鱼群离场阶段
            /// </summary>
            ALL_FISH_LEAVE = 1,
            /// <summary>
            /// boss阶段
            /// </summary>
            BOSS = 2,
        }
        public enum WorldBoss
        {
            NULL = 0,
            NORMAL = 1,
            KILLED = 2,
        }
        public Dictionary<int, int> m_dicSkillStoneMap = new Dictionary<int, int>();
        /// <summary>
        /// One slot per seat, four in all, each starting at -1.
        /// </summary>
        public int[] m_arrPlayerSIndex = new int[] { -1,-1,-1,-1 };
        public bool m_bShowLottery = true;
        public bool m_bLotteryOpen = true;
        public Dictionary<int, RoomLotteryInfo> m_dicRoomLotteryMap = new Dictionary<int, RoomLotteryInfo>();
        /// <summary>
        /// An unlisted prop costs 0, so JudgeBuyProp then passes its price check whenever
        /// m_iPokerMoney is at least 0.
        /// </summary>
        public int GetPrice(int iPropId)
        {
            if (!m_dicPriceMap.ContainsKey(iPropId))
            {
                return 0;
            }
            return m_dicPriceMap[iPropId];
        }

        /// <summary>
        /// An unlisted skill maps to 0 rather than throwing.
        /// </summary>
        public int GetSkillStone(int iSkillId)
        {
            if (!m_dicSkillStoneMap.ContainsKey(iSkillId))
            {
                return 0;
            }
            return m_dicSkillStoneMap[iSkillId];
        }
    }
    public class LogicShotInfo
    {
        public int iPos = -1;
        public int iShotID;
        public float fAngleValue;
        public int iSignFlag;
        public BY_GameGlobalParam.ShotClassType iShotType;
        public int iShotLevel;
        public int iShotStatus;
        public UInt32 uiAimFishMainID;
        public UInt32 uiAimFishSubID;
    }
    public class LogicFishDeadInfo
    {
        public int iMainID;
        public int iSubID;
        public int iFishType;
        public List<DropPropInfo> lisPropInfo = new List<DropPropInfo>();
        public int iExtraGoldNum;
        public int sPropIDExtraInfo2;
        public int iLeijiMoney;
    }
    public class DropPropInfo
    {
        public int iPropID;
        public int iPropNum;
        public int iClickID;
    }

    public class LogicSpeFishCreateInfo
    {
        public int iCreateFrame;
        public int iTrackOrScript;
        public int iFishType;
        public int iFishMainID;
        public UInt32 iMultiFlag;
        public bool bCycle = false;
        public int iEnterTrackID;
        public int iCarrySkill;
    }
    public class LogicSpeLifeInfo
    {
        
        public UInt32 iMainID;
        public int iFishLeftTime;
    }
    public class LogicFishShotInfo
    {
        public byte cAttackPos;
        public byte cShotID;
        public byte cShotType;
        public int iMainID;
        public int iSubID;
        public int iFishType;
        public bool bTrackAttack = false;
    }
    public class LogicBossCreateInfo
    {
        public int cStoryId;
        public List<LogicSpeFishCreateInfo> creates = new List<LogicSpeFishCreateInfo>();
    }
}
