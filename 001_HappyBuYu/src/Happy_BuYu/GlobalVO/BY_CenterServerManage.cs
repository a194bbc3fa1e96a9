/*
 * Holds the client's static run settings. LoadFile reads a center-manager config file once and
 * keeps its reader; from it comes the run type, agent id, version number, test account, and a
 * login type chosen by platform. LoadConfig then takes the game data already placed in
 * m_ConfigData and hands it to each profile class to parse, then adds the build number to the
 * version text. Web addresses come from the section web_url_N, where N is the run type, or from
 * fixed live and test hosts, where run type 3 picks live. A proxy entry is picked at random from a
 * shared list and read back by index.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Happy_BuYu.GlobalVO
{
    public class BY_CenterServerManage
    {
        // 游戏ID
        public static int m_iGameID = 247;
        public static int m_iLoginType;
        /// <summary>
        /// Read from the run_type section in LoadFile, falling back to 247 when the key gives no
        /// value.
        /// </summary>
        public static int m_iAgentID;
        public static float m_fVersion; // 版本信息

        /// <summary>
        /// After LoadFile this is "V" plus the version with one decimal; after LoadConfig it also
        /// ends with "." plus the build number.
        /// </summary>
        public static string m_sVersion;
        public static float m_fBundleVersion;
        public static int m_iBuildVersion;

        /// <summary>
        /// The reader loaded by LoadFile. Every URL getter and the local test IP lookup query it,
        /// so they depend on LoadFile having run first.
        /// </summary>
        private static Utilities.ConfFileReader m_pFileCenterManagerInfo = new Utilities.ConfFileReader();
        /// <summary>
        /// Both flags are set before their load runs, so each body runs at most once and any later
        /// call returns true straight away.
        /// </summary>
        private static bool m_bReadManConfFile = false;
        private static bool m_bLoadAllConf = false;
        /// <summary>
        /// 配置运行版本 1:正式裸包 2:测试 3:正式灰度
        /// </summary>
        public static int m_iRunType = 0;

        public static int m_iConfigUserId = 0; //  这个参数用于正式包后台IOS渠道审核
        public static string m_szConfigUserToken = string.Empty;
        public static int m_iOpenScreenLog = 0;
        /// <summary>
        ///进入游戏后，下载张桌子数据
        /// </summary>
        public static Dictionary<int, List<FishLobbyInfoDef>> m_mapFishLobbyInfo = new Dictionary<int, List<FishLobbyInfoDef>>();
        /// <summary>
        /// Must be assigned before LoadConfig is called; while it is null, LoadConfig logs an error
        /// and returns false.
        /// </summary>
        public static ConfGameData m_ConfigData = null;

        /// <summary>
        /// Index into m_lisProxyInfo, chosen by RandomCreateProxyInfo and read by GetProxyInfo; it
        /// stays 0 until a pick is made.
        /// </summary>
        private static int m_iProxyIndex = 0;
        public static List<FishProxyInfoDef> m_lisProxyInfo = new List<FishProxyInfoDef>();

        // 读取IFSC格式的配置文件
        // true 加载成功
        // false 加载失败
        public static bool LoadConfig()
        {
            if (m_bLoadAllConf)
            {
                return true;
            }
            if (m_ConfigData == null)
            {
                Debug.LogError("m_ConfigData == null");
                return false;
            }
            // Set before parsing, so a second call returns true without parsing again.
            m_bLoadAllConf = true;
            m_ConfigData.TestCount();
            // Each profile class reads its own part of the same data object. Several of them clear
            // and refill static dictionaries with Dictionary.Add, which throws on a repeated id.
            BY_BuyProfiles.ParseConf(m_ConfigData);
            BY_EquipmentProfiles.ParseEquipmentConf(m_ConfigData);
            BY_FishProfiles.ParseConf(m_ConfigData);
            BY_GameLevelProfiles.ParseConfig(m_ConfigData);
            BY_GunProfiles.ParseConfig(m_ConfigData);
            BY_LoadTipsProfiles.ParseConfig(m_ConfigData);
            BY_PropManage.ParseConfig(m_ConfigData);
            BY_RoomProfiles.ParseConfig(m_ConfigData);
            BY_ShopProfiles.ParseConfig(m_ConfigData);
            BY_BadWordProfiles.ParseConf(m_ConfigData);
            BY_ActivityProfiles.ParseConfig(m_ConfigData);
            BY_MilitaryRankProfiles.ParseConfig(m_ConfigData);
            BY_VersionProfiles.ParseConf(m_ConfigData);
            BY_StrengthenProfiles.ParseConfig(m_ConfigData);

            m_fBundleVersion = m_ConfigData.fBundleVersion;
            m_iBuildVersion = m_ConfigData.iBuildVerion;
            // Example: version 2.0 from LoadFile and build 5 give "V2.0.5". m_fVersion is only set
            // by LoadFile, so that must run first for the number to be right.
            m_sVersion = "V" + m_fVersion.ToString("f1") + "." + m_ConfigData.iBuildVerion;

            return true;
        }

        public static bool LoadFile()
        {
            if (!m_bReadManConfFile)
            {
                // Set before the file is read, so a later call returns true without reading again,
                // whatever the first call found.
                m_bReadManConfFile = true;

                byte[] content = BY_GlobalMethod.GetFileContent("HappyBY/Common/Profiles/centerManager");
                if (null == content)
                {
                    Utilities.Logger.LogError(string.Format("读取文件 {0} 失败", "centerManager"));
                    return false;
                }
                m_pFileCenterManagerInfo.Load(content);

                // The run type read here decides which web_url_N and test_user_infoN sections the
                // other getters use.
                m_iRunType = m_pFileCenterManagerInfo.GetInt("run_type", "mb_run_type", 0);
                // Login type by platform: 2 on Android, 1 on iPhone, 0 on anything else, including
                // the editor.
                if (Application.platform == RuntimePlatform.Android)
                {
                    m_iLoginType = 2;
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    m_iLoginType = 1;
                }
                else
                {
                    m_iLoginType = 0;
                }
                m_iAgentID = m_pFileCenterManagerInfo.GetInt("run_type", "agent_id", 247);
                m_fVersion = m_pFileCenterManagerInfo.GetFloat("run_type", "version_num", 0.0f);
                // A first version text; LoadConfig rebuilds it with the build number added.
                m_sVersion = "V" + m_fVersion.ToString("f1");

                // The section name carries the run type, so run type 2 reads user id and token
                // from test_user_info2.
                m_iConfigUserId = m_pFileCenterManagerInfo.GetInt(string.Format("test_user_info{0}", m_iRunType), "user_id", 0);
                m_szConfigUserToken = m_pFileCenterManagerInfo.GetString(string.Format("test_user_info{0}", m_iRunType), "user_token", string.Empty);
                m_iOpenScreenLog = m_pFileCenterManagerInfo.GetInt("run_type", "open_screen_log", 0);
            }
            return true;
        }

        public static FishLobbyInfoDef GetLocalTestIPConfInfo(int iIPConfIndex)
        {
            // Local test server entries are only given in run type 1; other run types get null,
            // not an empty entry.
            if (m_iRunType != 1)
            {
                return null;
            }
            FishLobbyInfoDef pFishRoomData = new FishLobbyInfoDef();
            // Index 0 reads section local_test_ip0, index 2 reads local_test_ip2, and so on.
            string szEntry = string.Format("local_test_ip{0}", iIPConfIndex);
            pFishRoomData.szServerIp = m_pFileCenterManagerInfo.GetString(szEntry, "test_ip", string.Empty);
            pFishRoomData.iServerPort = m_pFileCenterManagerInfo.GetInt(szEntry, "test_port", 0);
            pFishRoomData.iServerId = m_pFileCenterManagerInfo.GetInt(szEntry, "test_serverID", 0);
            return pFishRoomData;
        }

        public static string GetWebUrl()
        {
            string szValue = string.Empty;
            // Run types outside 1 to 3, including the starting value 0, give an empty string
            // without touching the reader.
            if (m_iRunType >= 1 && m_iRunType <= 3)
            {
                szValue = m_pFileCenterManagerInfo.GetString(string.Format("web_url_{0}", m_iRunType), "url_1", string.Empty);
            }
            return szValue;
        }

        public static string GetWebUrl(int iIndex)
        {
            string szValue = string.Empty;
            if (m_iRunType >= 1 && m_iRunType <= 3)
            {
                // With run type 2 and index 3, this reads key url_3 from section web_url_2. The
                // overload without an index is the same lookup fixed at url_1.
                szValue = m_pFileCenterManagerInfo.GetString(string.Format("web_url_{0}", m_iRunType), "url_" + iIndex, string.Empty);
            }
            return szValue;
        }

        public static string GetLobbyWebUrl()
        {
            string szValue = string.Empty;
            if (m_iRunType >= 1 && m_iRunType <= 3)
            {
                szValue = m_pFileCenterManagerInfo.GetString(string.Format("web_url_{0}", m_iRunType), "url_jalbero_lobby", string.Empty);
            }
            return szValue;
        }

        public static string GetWebMainUrl()
        {
            string szUrl = GetWebUrl();
            // A value shorter than the seven-character scheme prefix gives an empty string. This
            // includes the empty result GetWebUrl returns for run types outside 1 to 3.
            if (szUrl.Length < 7)
            {
                return string.Empty;
            }
            string szValue = szUrl.Substring(7); //去掉前面的http://
            int index = szValue.IndexOf('/');
            return "http://" + (index >= 0 ? szValue.Substring(0, index) : szValue);
        }

        public static string GetWebBackUrl()
        {
            string szValue = string.Empty;
            if (m_iRunType >= 1 && m_iRunType <= 3)
            {
                szValue = m_pFileCenterManagerInfo.GetString(string.Format("web_url_{0}", m_iRunType), "url_back_1", string.Empty);
            }
            return szValue;
        }

        public static int GetRunType()
        {
            return m_iRunType;
        }

        public static string GetMainVersion()
        {
            return "V" + m_fVersion.ToString("f1");
        }

        public static int GetSubVersion()
        {
            // Example: version 2.0 and build 5 give 2000 + 5 = 2005. The cast to int truncates the
            // scaled float.
            return (int)(m_fVersion * 1000) + m_iBuildVersion; ;
        }

        public static float GetBundleVersion()
        {
            return m_fBundleVersion;
        }

        public static string GetConfURL()
        {
            string szValue = string.Empty;
            if (m_iRunType >= 1 && m_iRunType <= 3)
            {
                szValue = m_pFileCenterManagerInfo.GetString(string.Format("web_url_{0}", m_iRunType), "url_conf", string.Empty);
            }
            return szValue;
        }

        public static string GetPokerWebURL()
        {
            string szValue = string.Empty;
            if (m_iRunType >= 1 && m_iRunType <= 3)
            {
                szValue = m_pFileCenterManagerInfo.GetString(string.Format("web_url_{0}", m_iRunType), "url_jalbero_web", string.Empty);
            }
            return szValue;
        }

        public static string GetFirstChargeURL()
        {
            string szValue = string.Empty;
            if (m_iRunType >= 1 && m_iRunType <= 3)
            {
                szValue = m_pFileCenterManagerInfo.GetString(string.Format("web_url_{0}", m_iRunType), "url_first_charge", string.Empty);
            }
            return szValue;
        }
        public static string GetActivityRankURL()
        {
            string szValue = string.Empty;
            // Only run type 3 gets the live host; every other value, including 0 and the test
            // types, gets the test host. The fixed-address getters below follow the same rule.
            if (m_iRunType == 3)
            {
                szValue = @"http://game-live.example/activity/hybyRankPage.do";
            }
            else
            {
                szValue = @"http://game-test.example/activity/hybyRankPage.do";
            }
            
            return szValue;
        }
        public static string GetGameRankURL()
        {
            string szValue = string.Empty;
            if (m_iRunType == 3)
            {
                szValue = @"http://game-live.example/activityInfo/worldboss.html";
            }
            else
            {
                szValue = @"http://game-test.example/activityInfo/worldboss.html";
            }

            return szValue;
        }
        public static string GetQzoneURL(int iContentID)
        {
            string szValue = string.Empty;
            if (m_iRunType == 3)
            {
                // The content id is appended to the query string as a plain decimal number.
                szValue = @"http://lobby-live.example/fenxiang.html?type=qzone&contentType=4708&contentId=" + iContentID;
            }
            else
            {
                szValue = @"http://lobby-test.example/fenxiang.html?type=qzone&contentType=4708&contentId=" + iContentID;
            }

            return szValue;
        }
        public static string GetActivityRuleURL()
        {
            string szValue = string.Empty;
            if (m_iRunType == 3)
            {
                szValue = @"http://game-live.example/activityInfo/activity_rule_pc.html";
            }
            else
            {
                szValue = @"http://game-test.example/activityInfo/activity_rule_pc.html";
            }

            return szValue;
        }

        /**
		 * 获取商城网页地址
		 * @param void
		 * @return string:可以获取服务器地址
		 */
        public static string GetShopUrl()
        {
            if (m_iRunType == 3)
            {
                return "http://shop-live.example/mobile/mobileLogin.do?";
            }
            else
            {
                return "http://shop-test.example/mobile/mobileLogin.do?";
            }
        }

        public static string GetSmallGameRuleURL()
        {
            if (m_iRunType == 3)
            {
                return @"http://game-live.example/activityInfo/hermitCrab_pc.html";
            }
            else
            {
                return @"http://game-test.example/activityInfo/hermitCrab_pc.html";
            }
        }
        /// <summary>
        /// 获取支付宝回调地址
        /// </summary>
        /// <returns></returns>
        public static string GetAlipayCallBackUrl()
        {
            string szValue = string.Empty;
            return szValue;
        }

        public static void RandomCreateProxyInfo()
        {
            // Unity's integer Random.Range leaves out the upper bound, so the index falls inside
            // the list; with an empty list it returns 0.
            m_iProxyIndex = Random.Range(0, m_lisProxyInfo.Count);
        }

        public static FishProxyInfoDef GetProxyInfo()
        {
            // An empty list gives a new default entry, with an empty IP and port 0, rather than
            // null.
            if (m_lisProxyInfo.Count > 0)
            {
                return m_lisProxyInfo[m_iProxyIndex];
            }
            return new FishProxyInfoDef();
        }
    }
    
    // 服务器信息定义
    public class FishLobbyInfoDef
    {
        /// <summary>
        /// GetLocalTestIPConfInfo fills only IP, port and server id; the other fields keep their
        /// zero or empty starting values.
        /// </summary>
        public string szServerIp = string.Empty;           // 服务器IP
        public int iServerId;							// 服务器ID

        public int iServerPort;						// 服务器端口
        public int iIntranetPort;				//内网端口
        public int iRoomId;						// 房间ID
        public int iMoneyLimit;				// 房间最低金币数
        public int iMaxMoneyLimit;     //房间最高金币数
        public short sChecked;						// 是否准备开放，1是，0否
        public short sIfFreeRoom;       	//是否是免费游戏的练习场 1是0否
        public int iBasePoint;					//房间倍率
        public int iBegineTime;				//开放时间
        public int iEndTime;					//结束时间
        public short sRoomOnLineNum;		//房间人数
        public string szIntranetIp = string.Empty; //房间内网ip
        /// <summary>
        /// A 50-entry buffer, allocated new with each instance.
        /// </summary>
        public sbyte[] szVipType = new sbyte[50];					// vip等级区分
    }

    /// <summary>
    /// Address and port of one proxy. GetProxyInfo returns a default instance when the proxy list
    /// is empty.
    /// </summary>
    public class FishProxyInfoDef
    {
        public string szProxyIp = string.Empty;           // 服务器IP
        public int iProxyPort;
    };
}
