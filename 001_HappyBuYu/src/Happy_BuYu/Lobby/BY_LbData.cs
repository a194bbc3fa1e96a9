/*
 * Holds the lobby's shared state as static fields that any lobby code reads and writes directly:
 * the player node, daily sign-in, equipment upgrade, match and ranking, friends, ammo recovery,
 * web view and gift bag data. The per-gift properties are all keyed by m_iGiftID, so a caller sets
 * that id first and then reads or writes price, times, flags and goods for that gift. Getters
 * return 0 or false when the id has no entry. The list getters create an empty entry on first
 * read. InitLobbyData resets the player's prop and equipment state and the level gift lists, while
 * ClearLobbyData only resets the player node.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// One entry in a gift's goods list: a numeric type paired with its GiftBagTimevalGood. Lists
    /// of these are stored per gift id in m_lMapGiftBagProp.
    /// </summary>
    public class GiftBagGoodDef
    {
        public int iType;
        public GiftBagTimevalGood m_GiftBag;
    }
    // lobby data.
    public class BY_LbData
    {
        /// <summary>
        /// Every member is static, so the private constructor stops any instances from being
        /// created.
        /// </summary>
        private BY_LbData()
        { }

        // 主玩家玩家数据结点
        static public BY_LbPlayerNode m_pLbPlayerNode = new BY_LbPlayerNode();

        //每日签到数据
        static public List<DailySignInfo> m_listDailySignInfo = new List<DailySignInfo> ();
        static public string m_strSignMonth = string.Empty;			//签到月份
        static public int m_iSignDay = 0;							//本月已签到次数
        static public int m_iSignLeftTime = 0;						//签到等待时间（秒）
        static public int m_iSignMonthLastTime = 0;					//签到月份保留时间（秒）
        /// <summary>
        /// CanSign adds this to m_iSignLeftTime and compares the sum with the global server time.
        /// </summary>
        static public int m_iLastSignTime = 0;						//上次签到时间
        static public int m_iAwardInfoNum = 0;						//奖励内容个数

        //装备升级数据
        static public int m_iLastResearTime = 0;					//上次升级时间
        static public int m_iResearLeftTime = 0;					//升级等待时间（秒）
        static public List<MunitionAttribute> m_listResearchInfo = new List<MunitionAttribute>();

        //公告变更时间
        static public string m_szNoticeTime = string.Empty;

        //是否是账号切换
        static public bool m_bChangeAccount = false;

        //玩家初始化信息执行步骤(1.请求玩家道具/装备信息 2.请求捕鱼信息)
        static public int m_iUserInfoStep = 0;

        static public int m_iServerTime;


        public enum LbMatchState
        {
            /// <summary>
            /// NONE is -1, so the states after it number 0 to 3.
            /// </summary>
            NONE = -1,
            OFF_SEASON,                       //休赛期
            MATCH_NOTICE_TODAY,               //当日赛程
            MATCH_NOTICE,                     //预告赛程
            IN_MATCH,                         //正式比赛
        };
        static public LbMatchState m_matchState = LbMatchState.NONE;
        static public DateTime m_dtMatch = new DateTime();
        static public bool m_bRefreshRank = true;                   //是否刷新排行榜
        static public MatchNoticeInfo m_matchNoticeInfo = null;
        static public List<MatchAwardInfo> m_listMatchAwardInfo = new List<MatchAwardInfo>();
        static public List<MatchRuleInfo> m_listMatchRuleInfo = new List<MatchRuleInfo>();
        static public InMatchInfo m_inMatchInfo = null;
        static public List<ReceiveAwardInfo> m_listReceiveAwardInfo = new List<ReceiveAwardInfo>();
        static public int m_iWeekWinnerPoint = 0;                   //上周冠军比赛分
        static public int m_iWeekWinnerLevel = 0;                   //上周冠军比赛等级
        static public int m_iMyScore = 0;                           //我的积分
        static public int m_iMyRank = 0;                            //我的排名
        static public string m_szCyclePeriod = string.Empty;        //上周比赛周期

        //历史榜
        static public int[] iArrHistoryRankTime = new int[3];
        /// <summary>
        /// Parallel to iArrHistoryRankTime; both hold exactly three entries.
        /// </summary>
        static public string[] szArrHistoryRankKey = new string[3];
        static public string m_szWeekWinnerName = string.Empty;     //榜首名称

        ////////////////////////////////////////        
        // 好友信息
        static public List<FriendInfoDetail> m_listFriendInfo = new List<FriendInfoDetail>();
        static public int m_iFriendNum;

        // 好友赠送时间
        static public DateTime m_dtFirendPercent;
        // 自动补充子弹
        static public int m_iRecoverSpeed = 999;
        static public int m_iRecoverCost = 0;              // 客户端向服务器发送一次恢复的子弹数量
        static public DateTime m_dtCollectEnd;

        ////////////////////////////////////////
        // url
        static public int m_iWebType = 1;
        static public bool m_bWebViewStart = false;
        static public string m_szWebContent = String.Empty;

        // 礼包赠送使用
        static public int m_iGiftIDBak = -1;                // 当前玩家要赠送的id
        /// <summary>
        /// Key for every per-gift property below. It starts at -1, so accessing those properties
        /// before an id is chosen reads and writes entries under -1.
        /// </summary>
        static public int m_iGiftID = -1;                   // 问答使用如果受赠 则 iGiftID = m_iGiftIDBak
                                                            // 取得策划表中对应的礼包价格
        static public Dictionary<int, int> m_iMapGiftBagPrice = new Dictionary<int, int>();
        /// <summary>
        /// Reads 0 when the current gift id has no price, and setting it adds or overwrites the
        /// entry. IsHaveGift checks this map only, so a gift counts as present once its price has
        /// been set. For example, with m_iGiftID = 5, setting 30 gives {5: 30} and IsHaveGift(5)
        /// returns true.
        /// </summary>
        static public int m_iGiftBagPrice  
        {
            get
            {
                if (m_iMapGiftBagPrice.ContainsKey(m_iGiftID))
                {
                    return m_iMapGiftBagPrice[m_iGiftID];
                }
                return 0;
            }
            set
            {
                if (m_iMapGiftBagPrice.ContainsKey(m_iGiftID))
                {
                    m_iMapGiftBagPrice[m_iGiftID] = value;
                }
                else
                {
                    m_iMapGiftBagPrice.Add(m_iGiftID, value);
                }
            }
        }

        // 礼包开始时间
        static public Dictionary<int, int> m_iMapGiftBagStartTime = new Dictionary<int, int>();
        /// <summary>
        /// Same pattern as the price: keyed by m_iGiftID, it reads 0 when absent, and setting it
        /// adds or replaces the entry.
        /// </summary>
        static public int m_iGiftBagStartTime  
        {
            get
            {
                if (m_iMapGiftBagStartTime.ContainsKey(m_iGiftID))
                {
                    return m_iMapGiftBagStartTime[m_iGiftID];
                }
                return 0;
            }
            set
            {
                if (m_iMapGiftBagStartTime.ContainsKey(m_iGiftID))
                {
                    m_iMapGiftBagStartTime[m_iGiftID] = value;
                }
                else
                {
                    m_iMapGiftBagStartTime.Add(m_iGiftID, value);
                }
            }
        }

        // 礼包结束时间
        static public Dictionary<int, int> m_iMapGiftBagEndTime = new Dictionary<int, int>();
        /// <summary>
        /// Keyed by m_iGiftID like the start time; reads 0 when no end time has been stored for the
        /// current id.
        /// </summary>
        static public int m_iGiftBagEndTime  
        {
            get
            {
                if (m_iMapGiftBagEndTime.ContainsKey(m_iGiftID))
                {
                    return m_iMapGiftBagEndTime[m_iGiftID];
                }
                return 0;
            }
            set
            {
                if (m_iMapGiftBagEndTime.ContainsKey(m_iGiftID))
                {
                    m_iMapGiftBagEndTime[m_iGiftID] = value;
                }
                else
                {
                    m_iMapGiftBagEndTime.Add(m_iGiftID, value);
                }
            }
        }

        // 从服务器来的礼包 今天是否已经领取
        static public Dictionary<int, bool> m_bMapTodayGetBagProp = new Dictionary<int, bool>();
        /// <summary>
        /// Reads false when the current gift id has no entry, so a gift never written counts as not
        /// yet taken today.
        /// </summary>
        static public bool m_bTodayGetBagProp  
        {
            get
            {
                if (m_bMapTodayGetBagProp.ContainsKey(m_iGiftID))
                {
                    return m_bMapTodayGetBagProp[m_iGiftID];
                }
                return false;
            }
            set
            {
                if (m_bMapTodayGetBagProp.ContainsKey(m_iGiftID))
                {
                    m_bMapTodayGetBagProp[m_iGiftID] = value;
                }
                else
                {
                    m_bMapTodayGetBagProp.Add(m_iGiftID, value);
                }
            }
        }

        // 每日礼包 类型,钱数,状态
        static public Dictionary<int, List<GiftBagGoodDef>>  m_lMapGiftBagProp = new Dictionary<int, List<GiftBagGoodDef>>();
        /// <summary>
        /// Has no setter. The first read for an id inserts an empty list, so the result is never
        /// null, and callers fill or clear the returned list in place. Even a read-only check
        /// therefore leaves a key for that id in the map.
        /// </summary>
        static public List<GiftBagGoodDef> m_lisGiftBagProp  
        {
            get
            {
                if (!m_lMapGiftBagProp.ContainsKey(m_iGiftID))
                {
                    m_lMapGiftBagProp.Add(m_iGiftID, new List<GiftBagGoodDef>());
                }
                return m_lMapGiftBagProp[m_iGiftID];
            }
        }

        // 可重复购买的物品
        static public Dictionary<int, List<GiftBagNormalGood>>  m_lMapGiftBagReProp = new Dictionary<int, List<GiftBagNormalGood>>();
        /// <summary>
        /// Works like m_lisGiftBagProp: an empty list is created on first read for the current id,
        /// and callers change it in place.
        /// </summary>
        static public List<GiftBagNormalGood> m_lisGiftBagReProp  
        {
            get
            {
                if (!m_lMapGiftBagReProp.ContainsKey(m_iGiftID))
                {
                    m_lMapGiftBagReProp.Add(m_iGiftID, new List<GiftBagNormalGood>());
                }
                return m_lMapGiftBagReProp[m_iGiftID];
            }
        }

        // 是否成功购买礼包
        static public Dictionary<int, bool>  m_bMapSuccessBuyGiftBag = new Dictionary<int, bool>();
        /// <summary>
        /// Reads false until a value is stored for the current gift id.
        /// </summary>
        static public bool m_bSuccessBuyGiftBag  
        {
            get
            {
                if (m_bMapSuccessBuyGiftBag.ContainsKey(m_iGiftID))
                {
                    return m_bMapSuccessBuyGiftBag[m_iGiftID];
                }
                return false;
            }
            set
            {
                if (m_bMapSuccessBuyGiftBag.ContainsKey(m_iGiftID))
                {
                    m_bMapSuccessBuyGiftBag[m_iGiftID] = value;
                }
                else
                {
                    m_bMapSuccessBuyGiftBag.Add(m_iGiftID, value);
                }
            }
        }

        //奖励领取
        static public int m_iReceiveLevel = 0;                                  //玩家领取vip对应奖励等级
        static public List<LevelGiftBagInfoDef> m_lisLevelGiftBagInfo = new List<LevelGiftBagInfoDef>();
        /// <summary>
        /// Kept alongside m_lisLevelGiftBagInfo; both are cleared together in InitLobbyData.
        /// </summary>
        static public List<List<LevelGiftBagAwardInfoDef>> m_lisLevelGiftBagAwardInfo = new List<List<LevelGiftBagAwardInfoDef>>();

        //分享游戏
        static public int m_iShareNum = 0;

        //积分活动榜
        static public List<ActivityRankInfoDef> m_lisActivityRankInfo = new List<ActivityRankInfoDef>();        


        // vip表中对应的赠送类型
        public enum GiftType
        {
            /// <summary>
            /// Values are fixed ids rather than positions: 5 and 6 are skipped, and NONE is -1.
            /// </summary>
            NONE        = -1 ,
            NOBLE       =  1 ,
            MONTHCARD   =  2 ,
            DOUBLEBAG   =  3 ,
            FIRSTBAG    =  4 ,
            RECEIVEMR   =  7 , // 领取军衔奖励
            COMMENT     =  8 , // 评论
        }

        // 奖励对应的类型
        public enum AwardType
        {
            /// <summary>
            /// Numbering differs from GiftGoodsType, where POKER_POINT is 1 and PROP is 2, so
            /// values of the two enums can't be cast into each other.
            /// </summary>
            POKER_POINT                 = 0,
            TICKET                      = 1,
            PROP                        = 2,
            EQUIPMENT                   = 3,
            INTEGRAL                    = 4,
        }

        public enum GiftGoodsType
        {
            /// <summary>
            /// Values run on from 0, so MILITARY_RANK_VAL is 6.
            /// </summary>
            EQUITIES                      = 0 ,
            POKER_POINT                         , // 积分
            PROP                                , // 乌贼墨 闪光弹 水雷 核弹
            EQUIPMENT                           ,
            INTEGRAL_CONTRIBUTE                 , // 活动积分
            CHARGE_CONTRIBUTE                   , // 充值积分
            MILITARY_RANK_VAL                   , // 军衔积分
        }


        // 初始化
        static public void InitLobbyData()
        {
            // Marks props as not yet received and both props and equipment as needing an update,
            // then empties their dictionaries. The gift maps and sign-in data are left untouched.
            BY_LbData.m_pLbPlayerNode.m_bPropReceived = false;
            BY_LbData.m_pLbPlayerNode.m_bPropUpdated = true;
            BY_LbData.m_pLbPlayerNode.m_dicUserProp.Clear();
            BY_LbData.m_pLbPlayerNode.m_bEquipUpdated = true;
            BY_LbData.m_pLbPlayerNode.m_dicEquipment.Clear();

            m_lisLevelGiftBagInfo.Clear();
            m_lisLevelGiftBagAwardInfo.Clear();
            // Also clears a map owned by BY_CenterServerManage, so lobby entries held there are
            // dropped as well.
            BY_CenterServerManage.m_mapFishLobbyInfo.Clear();
        }

        // 清除
        static public void ClearLobbyData()
        {
            // Only the player node is reset here; the lists and maps cleared by InitLobbyData keep
            // their contents.
            m_pLbPlayerNode.Reset();
        }

        // 玩家对象
        static public BY_LbPlayerNode GetLbPlayerNode()
            {
            // Returns the shared static node, so if the field is replaced later, later calls see
            // the new object.
            return m_pLbPlayerNode;
            }

        // 是否可以签到
        static public bool CanSign()
        {
            // Signing waits until the last sign time plus the wait has passed. For example, last =
            // 1000 and wait = 600 give 1600, so at server time 1500 this returns false, and from
            // 1600 on it passes.
            if (m_iLastSignTime + m_iSignLeftTime > BY_GlobalData.g_iServerTime)
                return false;
            // Fails once the days signed reach the number of sign entries. With an empty list it
            // always returns false.
            if (m_iSignDay >= m_listDailySignInfo.Count)
                return false;
            return true;
        }

        //判断指定礼包是否存在
        static public bool IsHaveGift(int iGiftId)
        {
            // Only the price map is checked; times or flags stored without a price don't count.
            return m_iMapGiftBagPrice.ContainsKey(iGiftId);
        }
    }
}
