/**
 * @brief 游戏流程中用到的所有全局数据, 客户端模块通用  
 */

using UnityEngine;
using System;
using System.Collections.Generic;
using PokerCommon.Model.Msg;

using Happy_BuYu.Game;
using Happy_BuYu.Common;
using Happy_BuYu.Lobby;
using Utilities;

namespace Happy_BuYu.GlobalVO
{
    /// <summary>
    /// Static state shared across scene loads. LBSetGlobalDate fills these fields from a lobby
    /// node, GameToLobby copies the in-game player into them, and LBGetGlobalDate writes them back
    /// onto the lobby node. The private constructor keeps the class from being instantiated.
    /// </summary>
    public class BY_GlobalData
    {
        public enum LeaveReason
        {
            NORAML_EXIT = 0, //正常退出
            NO_MONEY = 1,  //没钱退出
            TOKEN_INVALID = 2, //token失效退出
            GET_MILITARY_RANK = 3, //获得军衔运退出
        };

        public enum SERVER_ROOM_TYPE
        {
            ROOM_NONEROOM          = 0,
            ROOM_ENTER_MIN         = ROOM_NONEROOM, // room number when an entry type finds no room
            ROOM_NEW_PLAYER_LEARN  = 1,
            ROOM_RAINBOW_ISLAND    = 3,
            ROOM_RAINBOW_ISLAND1   = 4,
            ROOM_RAINBOW_ISLAND2   = 5,
            ROOM_RAINBOW_ISLAND3   = 6,
            ROOM_ANCIENT_TEMPLE1   = 7,
            ROOM_ANCIENT_TEMPLE2   = 8,
            ROOM_ANCIENT_TEMPLE3   = 9,
        };

        public const string LOCK_MONEY_FOR_INFULL = "LockMoneyInfull";
        public const string INFULL_REFRESH = "InfullRefresh";
        public const string SEND_REQUEST_ORDERS = "RequestOrders";
        public const string SEND_ORDERS_QUERY = "OrdersQuery";

        public const int g_iGameId = 247;

        private BY_GlobalData()
        {
        }

        //游戏板显示区域使用
        public static float g_fBoardRatio = (float)Screen.width / (float)Screen.height;
        /// <summary>
        /// The board size is fixed at 1200 by 720, a 5:3 shape. g_fBoardRatio is read from the
        /// screen once, when the class is first initialised, and nothing in this class refreshes
        /// it.
        /// </summary>
        public const int g_iFishBoardW = 1200;
        public const int g_iFishBoardH = 720;

        public static int g_iBuyGoodsID = 0; 
        public static bool g_bUserNameLogin = false;

        //游戏用户数据
        public static bool m_bCanCloseWindows = true;
        public static int g_iUserID = 0;     //USERID
        public static string g_szUserToken = String.Empty; //Token
        public static string g_szPassword = String.Empty;
        public static string g_szUserName = String.Empty;
        public static string g_szNickName = String.Empty;
        public static int g_iGender = 0;
        public static int g_iIconIndex = 0;
        public static int g_iIconInvalidTime = 0;
        public static int g_iUserVipType = 0; // 0未开通,1年，2季度，3月
        public static int g_iNewPlayer = 0; //是否为新手,0不是，1是
        public static bool g_bLobbyAuthenSuccess = false;
        public static string g_szGameVersion = "V3.0";
        public const string USER_NAME_KEY = "userNameKey";
        public const string USER_PASSED_KEY = "userPassedKey";

        //游戏服务器 
        public static string m_szIp = String.Empty;
        public static uint m_iPort = 0;
        //内网
        public static string m_szIntranetIp = String.Empty;
        public static uint m_iIntranetPort = 0;
        //proxy
        public static string m_szProxyIp = String.Empty;
        public static uint m_iProxyPort = 0;

        //GLOB_KEY
        public static string g_strJalberoLobbyKey = String.Empty;
        public static string g_strJalberoWebKey = String.Empty;
        //字符串编码后密钥
        public static string g_strWebKey = String.Empty;

        //游戏时服务器
        public static int g_iLoginTime = 0; //登录时服务器时间
        public static int g_iServerTime = 0; //登录时服务器时间
        public static long g_iLastSynServerTime = 0;  //最近一次跟服务器同步时间点
        public static LeaveReason g_leaveReason = LeaveReason.NORAML_EXIT;
        public static int m_iServerID = 0; //当前所在服务器ID
        public static int m_iCentServerID = 0;
        public static bool m_bDisconnect = false;
        public static SERVER_ROOM_TYPE m_serverRoomType = SERVER_ROOM_TYPE.ROOM_NONEROOM; //当前服务器类型

        //游戏音乐和特效
        public static float g_f2DEffVolum = 0.3f;
        public static float g_fBgVolum = 0.3f;
        public static float g_fShotVolum = 0.2f;
        //游戏内需求数据
        public static int g_iMoney = 0;
        /// <summary>
        /// GameToLobby fills this from the game player and LBSetGlobalDate zeroes it.
        /// LBGetGlobalDate gives it to the lobby node as prop ID 1, but only when it is above zero.
        /// </summary>
        public static int g_iIntegral = 0; //银行积分+积分之和
        public static int g_iPokerMoney = 0;//红包卡
        public static int g_iTicket = 0;//捕鱼积分
        /// <summary>
        /// This is the base gun level with the military-rank bonus and the player bonus taken off.
        /// GameToLobby only ever raises it, while LBSetGlobalDate overwrites it from the lobby
        /// node.
        /// </summary>
        public static int g_iMaxGunLev = 0;

        public static int g_iBuYuLevel = 0;
        public static int g_iBuYuExperience = 0;   // 经验值
        public static int g_iMilitaryRankVal = 0;   // 军衔值
        public static bool g_bLoginSuccess = false;

        public static bool g_bNeedExchange = false;
        public static int g_iBloodValue = 0;  	//鱼血
        public static int g_iMaxBlood = 0;
        public static bool g_bPlayerDead = false;

        public static int g_iChargeCount = 0;       //充值次数

		/// <summary>
		/// Keyed by prop ID. GameToLobby rebuilds it without IDs 1 and below, and LBSetGlobalDate
		/// copies the lobby node's entries under their existing keys.
		/// </summary>
		public static Dictionary<int, UserProp> g_dicUserProp = new Dictionary<int,UserProp>();
		//道具使用的记录
		public static Dictionary<int,int> g_idicPropRecord = new Dictionary<int,int>();

        public static List<UserWeapon> m_lisUserWeapons = new List<UserWeapon>();

        // 数据统计
        public static int g_iGameEventTrackValue = 0;
        public static int g_iGameEventTrack2Value = 0;
        public static Dictionary<LOBBY_RECORD_STATE, int> g_dicGameEventTrackValue = new Dictionary<LOBBY_RECORD_STATE,int>();

        public static int[] g_arrLevelGifts = { 5, 10, 15, 20, 25, 30 };

        /// <summary>
        /// Volumes are saved in PlayerPrefs as ints equal to volume times 1000. The three fields
        /// below start at -1 until GetGameMusicVolume loads them.
        /// </summary>
        public static string KEY_MUSIC_BG_VOLUME = "GameMusicBgVolume";
        public static string KEY_MUSIC_2DEFF_VOLUME = "GameMusic2DEffVolume";
        public static string KEY_MUSIC_SHOT_VOLUME = "GameMusicShotVolume";
        public static float g_fGameMusicBgVolume = -1;
        public static float g_fGameMusic2DEffVolume = -1;
        public static float g_fGameMusicShotVolume = -1;


        public static void SuccessEnterLobby()
        {
            m_serverRoomType = SERVER_ROOM_TYPE.ROOM_NONEROOM;
        }

        public static void PrepareEnterGame()
        {
        }

        public static void SuccessEnterGame()
        {
        }

        public static int g_iBuyPointPokerMoney = 0; //两折点卡价格
        public static bool g_bBuyPointDouble = true; //两折商品是否有双倍
        public static List<int> g_lisBuyPointDouble = new List<int>(); // 当日两折双倍商品

        public static string g_strLastLevel = string.Empty;
		/// <summary>
		/// New collection instances are assigned instead of emptying the old ones, so any reference
		/// to the previous dictionary or list kept elsewhere still holds its old contents. The
		/// double-goods flag goes back to its default of true.
		/// </summary>
		public static void Clear ()
		{
            g_dicGameEventTrackValue = new Dictionary<LOBBY_RECORD_STATE, int>();

            g_bBuyPointDouble = true;            //默认为true   
            g_lisBuyPointDouble = new List<int>();
		}

        /// <summary>
        /// Copies the game player's progress, currencies, blood, props and equipped weapons into
        /// the static fields, and zeroes m_iServerID. It returns without touching anything unless
        /// login has succeeded. Past that check, gamePlayer must not be null.
        /// </summary>
        public static void GameToLobby(BY_GamePlayerNode gamePlayer)
        {
            if(! g_bLoginSuccess)
            {
                return;
            }

            g_iBuYuExperience = gamePlayer.m_iCurExpValue;
            g_iBuYuLevel = gamePlayer.m_iCurExpLevel;
            g_iIntegral = gamePlayer.m_iIntegral + gamePlayer.m_iBankIntegral;
            g_iMoney = gamePlayer.m_iCurGlodNum;
            g_iPokerMoney = (int)gamePlayer.m_iPokerMoney;
            g_iMaxBlood = gamePlayer.m_iMaxBlood;
            g_iBloodValue = gamePlayer.m_iBlood;
            g_iMilitaryRankVal = gamePlayer.m_iMilitaryRankVal;
            m_iServerID = 0;

            // Blood brought back from the game is raised to the lower limit, so the lobby never
            // sees less than m_iBloodLowerLimit.
            if (g_iBloodValue < BY_GamePlayerNode.m_iBloodLowerLimit)
            {
                g_iBloodValue = BY_GamePlayerNode.m_iBloodLowerLimit;
            }

            // The game-side level includes both bonuses, and subtracting them gives the base
            // level. Example: level 50, rank bonus 5 and player bonus 3 give 42. That replaces a
            // stored 40 but leaves a stored 45 unchanged, so this step never lowers the value.
            if (g_iMaxGunLev < 
                gamePlayer.m_iMaxGunLevel - BY_MilitaryRankProfiles.GetAddPower(g_iMilitaryRankVal) - gamePlayer.GetAddPower())
            {
                g_iMaxGunLev = 
                    gamePlayer.m_iMaxGunLevel - BY_MilitaryRankProfiles.GetAddPower(g_iMilitaryRankVal) - gamePlayer.GetAddPower();
            }

            //存储任务道具数据
            g_dicUserProp.Clear();
            foreach (var pair in gamePlayer.m_dicUserProp)
            {
                // Prop ID 1 is skipped because LBGetGlobalDate rebuilds it from g_iIntegral. Each
                // kept prop is copied into a new UserProp keyed by its own iPropID, and Add throws
                // if two entries share that ID.
                if (pair.Value.iPropID > 1)
                {
                    UserProp userProp = new UserProp(pair.Value.iPropID, pair.Value.iPropNum, pair.Value.iPropUsed, pair.Value.iLastTime);
                    g_dicUserProp.Add(userProp.iPropID,userProp) ;
                }
            }
            //背包数据
            m_lisUserWeapons.Clear();
            foreach (var pair in gamePlayer.m_equipmentWeapons)
            {
                m_lisUserWeapons.Add(pair);
            }
        }

        /// <summary>
        /// Loads the static fields from a lobby node; a null node changes nothing. It zeroes
        /// g_iIntegral and clears the login flag, which keeps GameToLobby inactive until login
        /// succeeds again. It also replaces the props with the node's entries and empties the
        /// weapon list.
        /// </summary>
        public static void LBSetGlobalDate(BY_LbPlayerNode pLBPlayerNode)
        {
            if(pLBPlayerNode == null)
            {
                return;
            }
            g_iMoney = pLBPlayerNode.Money;
            g_iPokerMoney = pLBPlayerNode.m_iPokerMoney;
            g_iTicket = pLBPlayerNode.m_iTicket;

            g_iBloodValue = pLBPlayerNode.m_iBlood;
            g_iMilitaryRankVal = pLBPlayerNode.m_iMilitaryRankVal;
            g_iMaxGunLev = pLBPlayerNode.m_iMaxGunLev;

            g_iIntegral = 0;
            g_bLoginSuccess = false;

            g_dicUserProp.Clear();
            foreach (var pair in pLBPlayerNode.m_dicUserProp)
            {
                g_dicUserProp.Add(pair.Key, pair.Value);
            }
            m_lisUserWeapons.Clear();
        }

		/// <summary>
		/// Does the reverse of LBSetGlobalDate and writes the static fields onto a lobby node; a
		/// null node is ignored. Props are rebuilt from scratch, with the integral added as prop 1
		/// before the others.
		/// </summary>
		public static void LBGetGlobalDate (BY_LbPlayerNode pLBPlayerNode)
		{
            if (pLBPlayerNode == null)
            {
                return;
            }
            // The upgrade flag set after this call must be computed before m_iBuYuLevel is
            // overwritten below. With a stored level of 12 and a node level of 11 the flag is
            // true, whereas after the copy both values would read 12.
            pLBPlayerNode.ClearMaterial();
            //升级标志
            pLBPlayerNode.m_bUpgrade = g_iBuYuLevel > pLBPlayerNode.m_iBuYuLevel;
            //金币
            pLBPlayerNode.Money = g_iMoney;
            //红包卡
            pLBPlayerNode.m_iPokerMoney = g_iPokerMoney;
            //门票积分
            pLBPlayerNode.m_iTicket = g_iTicket;
            //捕鱼等级,经验值,军衔等级
            pLBPlayerNode.m_iBuYuLevel = g_iBuYuLevel;
            pLBPlayerNode.m_iBuYuExperience = g_iBuYuExperience;
            pLBPlayerNode.m_iBlood = g_iBloodValue;
            pLBPlayerNode.m_iMilitaryRankVal = g_iMilitaryRankVal;
            //道具全局变量
            pLBPlayerNode.m_bPropReceived = true;
            pLBPlayerNode.m_iMaxGunLev = g_iMaxGunLev;
            // Existing props are cleared first, so the AddProp calls below rebuild the set rather
            // than add to it.
            pLBPlayerNode.ClearUserProp();

            //捕鱼积分
            if (g_iIntegral > 0)
            {
                pLBPlayerNode.AddProp(1, g_iIntegral, 0, 0, false);
            }

            foreach (var pair in g_dicUserProp)
            {
                pLBPlayerNode.AddProp(pair.Value.iPropID, pair.Value.iPropNum, pair.Value.iPropUsed, pair.Value.iLastTime, true);
            }
            //武器信息
            if (m_lisUserWeapons.Count > 0)
            {
                // This runs only when the list has entries, so an empty list leaves the node's
                // equipment as it was. Each weapon is re-added with its ID and prop ID, and zeros
                // for the last two arguments.
                pLBPlayerNode.ClearEquipmentInfo();
                for (int i = 0;i < m_lisUserWeapons.Count;i ++)
                {
                    pLBPlayerNode.AddEquipmentInfo(m_lisUserWeapons[i].iUWID,m_lisUserWeapons[i].sPropID,0,0);
                }
            }

            // This runs after blood is copied over and caps it at the node's own m_iMaxBlood.
            // g_iMaxBlood is not written onto the node here.
            if (pLBPlayerNode.m_iBlood > pLBPlayerNode.m_iMaxBlood)
            {
                pLBPlayerNode.m_iBlood = pLBPlayerNode.m_iMaxBlood;
            }
		}

        /// <summary>
        /// Only the background key is checked. If it exists, all three volumes are read as ints
        /// divided by 1000 (300 gives 0.3), and a missing effect or shot key reads as 0. Otherwise
        /// the defaults 0.3, 0.3 and 0.2 are used. The volumes are applied and the background
        /// volume is returned.
        /// </summary>
        public static float GetGameMusicVolume()
        {
            if (PlayerPrefs.HasKey(KEY_MUSIC_BG_VOLUME))
            {
                g_fGameMusicBgVolume = PlayerPrefs.GetInt(KEY_MUSIC_BG_VOLUME, 0) / 1000.0f;
                g_fGameMusic2DEffVolume = PlayerPrefs.GetInt(KEY_MUSIC_2DEFF_VOLUME, 0) / 1000.0f;
                g_fGameMusicShotVolume = PlayerPrefs.GetInt(KEY_MUSIC_SHOT_VOLUME, 0) / 1000.0f;
            }
            else
            {
                g_fGameMusicBgVolume = g_fBgVolum;
                g_fGameMusic2DEffVolume = g_f2DEffVolum;
                g_fGameMusicShotVolume = g_fShotVolum;
            }
            PokerCommon.Music.MusicManage.ChangeBgMusicVolum(g_fGameMusicBgVolume);
            PokerCommon.Music.MusicManage.Change2DEffMusicVolum(g_fGameMusic2DEffVolume);
            PokerCommon.Music.BY_MusicManage.ChangeShotMusicVolum(g_fGameMusicShotVolume);
            return g_fGameMusicBgVolume;
        }

        /// <summary>
        /// Applies the current volumes, then saves them. The cast truncates, so 0.2567 is stored as
        /// 256 and reads back as 0.256.
        /// </summary>
        public static void SetGameMusicVolume()
        {
            PokerCommon.Music.MusicManage.ChangeBgMusicVolum(g_fGameMusicBgVolume);
            PokerCommon.Music.MusicManage.Change2DEffMusicVolum(g_fGameMusic2DEffVolume);
            PokerCommon.Music.BY_MusicManage.ChangeShotMusicVolum(g_fGameMusicShotVolume);

            PlayerPrefs.SetInt(KEY_MUSIC_BG_VOLUME, (int)(g_fGameMusicBgVolume * 1000));
            PlayerPrefs.SetInt(KEY_MUSIC_2DEFF_VOLUME, (int)(g_fGameMusic2DEffVolume * 1000));
            PlayerPrefs.SetInt(KEY_MUSIC_SHOT_VOLUME, (int)(g_fGameMusicShotVolume * 1000));
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The result depends on the loaded scene. A lobby scene gives the lobby node's level. A
        /// game scene gives the player's m_iMaxGunLevel, which is the figure GameToLobby reduces by
        /// the bonuses, or the stored base level when there is no player. Any other scene gives the
        /// stored base level.
        /// </summary>
        public static int GetMaxGunLev()
        {
            if (Application.loadedLevelName == "Lobby" || Application.loadedLevelName == "NewLobby")
            {
                return BY_LbData.GetLbPlayerNode().m_iMaxGunLev;
            }
            else if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "NewGame")
            {
                if (PokerCommon.Util.GDUtil.myPlay == null)
                {
                    return BY_GlobalData.g_iMaxGunLev;
                }
                else
                {
                    return (PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode).m_iMaxGunLevel;
                }
            }
            return BY_GlobalData.g_iMaxGunLev;
        }

        /// <summary>
        /// Does nothing while the recorder is off. A state seen for the first time starts at 0, so
        /// progress of 0 or less is never reported. After that, only a new high is stored and sent:
        /// calls with 3, 2 and then 5 report 3 and 5.
        /// </summary>
        public static void GameSubEventTrack(LOBBY_RECORD_STATE eRecordState, int iProgress)
        {
            if (BY_VersionProfiles.m_iOpenRecorder == 0)
            {
                return;
            }
            if (!g_dicGameEventTrackValue.ContainsKey(eRecordState))
            {
                g_dicGameEventTrackValue[eRecordState] = 0;
            }
            if (iProgress > g_dicGameEventTrackValue[eRecordState])
            {
                g_dicGameEventTrackValue[eRecordState] = iProgress;
                GameRecorderAdapter.getRecorder().recordByUserId(eRecordState, g_dicGameEventTrackValue[eRecordState]);
            }
            return ;
        }

        /// <summary>
        /// Does nothing while the recorder is off. Clearing the progress lets GameSubEventTrack
        /// report every state again from zero. The recorder then receives the game ID, agent,
        /// bundle version, user and MAC address, and release mode is on only for run type 3.
        /// </summary>
        public static void RegisterEventTrack()
        {
            if (BY_VersionProfiles.m_iOpenRecorder == 0)
            {
                return;
            }
            g_dicGameEventTrackValue.Clear();
            GameRecorder gameRecorder = GameRecorderAdapter.getRecorder();
            gameRecorder.setGameId(BY_GlobalData.g_iGameId);
            gameRecorder.setAgentId(BY_CenterServerManage.m_iAgentID);
            gameRecorder.setVersion(BY_CenterServerManage.GetBundleVersion());
            gameRecorder.setUserId(g_iUserID);
            gameRecorder.setUserName(g_szUserName);
            gameRecorder.setMac(PlatformAPI.GetMacAddress());
            if (BY_CenterServerManage.GetRunType() == 3)
            {
                GameRecorderAdapter.sharedInst().setReleaseMode(true);
            }
            else
            {
                GameRecorderAdapter.sharedInst().setReleaseMode(false);
            }
        }



        public static void ExitGame()
        {
            Application.Quit();
            if (g_leaveReason == LeaveReason.NO_MONEY)
            {
                //do nothing         
            }
            else if (g_leaveReason == LeaveReason.TOKEN_INVALID)
            {
            }
        }

        /// <summary>
        /// Works only from the Game or NewGame scene; from any other scene it logs an error and
        /// returns. The player's state is copied back and the leave reason is recorded before the
        /// platform is asked to go to the lobby.
        /// </summary>
        public static void LeaveByMilitaryRank()
        {
            if (!(Application.loadedLevelName == "Game" || Application.loadedLevelName == "NewGame"))
            {
                Debug.LogError("LeaveGameToLobby(),Current Loaded Level Is Not Game And Not New Game");
                return;
            }
            Debug.Log("LeaveGameToLobby -> LoadLevel NewLobby");

            BY_GlobalData.GameToLobby(PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode);
            BY_GlobalData.g_leaveReason = BY_GlobalData.LeaveReason.GET_MILITARY_RANK;
            GamePlatform.Instance().LeaveGameToLobby();
        }
    }
}
