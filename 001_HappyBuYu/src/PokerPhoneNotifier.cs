/*
 * Stores lobby, charge and balance values as integer keys in local_data.conf, and push entries in
 * special_push.cf, both through the single static ConfFileReader m_confReader. Each setter loads
 * the file into the reader, sets its keys under LOCAL_DATA_INFO and saves the whole reader back;
 * each check loads the file and reads one key. WriteSpePushInfo runs the same load, set and save
 * cycle on special_push.cf, placing the fields of a PokerPushInfo under that object's own section.
 * Files are read and written only on Android; on other platforms the loads and saves do nothing
 * and values stay in the reader in memory. A screenshot coroutine and an ISP code mapping sit
 * alongside.
 */
using UnityEngine;
using System.IO;
using Utilities;

public class PokerPhoneNotifier
{

    /// <summary>
    /// Set to the name passed to CaptureScreenshot, before it waits for the end of the frame.
    /// </summary>
    public static string m_strScreenImgName = string.Empty;

    // 在手机平台的SDK接口
    public static string FILE_NAME = "local_data.conf";
    /// <summary>
    /// Every value this class reads or writes in local_data.conf sits under this section.
    /// </summary>
    public static string SECTION_NAME = "LOCAL_DATA_INFO";

    /// <summary>
    /// Key names used in the file; they are mutable static fields, so changing one changes every
    /// later read and write.
    /// </summary>
    public static string TOKEN_FLAG = "key_lobby_invalid_token";
    public static string CHARGE_LAUNCH_FLAG = "key_lobby_enter_room_rt";
    public static string CHARGE_TYPE_FLAG = "lobby_vac_method";
    public static string CHARGE_AMOUNT_FLAG = "lobby_vac_value";
    public static string MONEY_FLAG = "key_int_userinfo_money";
    public static string POKER_MONEY_FLAG = "key_int_userinfo_pkmoney";
    public static string YB_FLAG = "key_int_userinfo_yb";
    public static string BANK_YB_FLAG = "key_int_userinfo_bank_yb";

    public static string ALI_PAY_MARK = "key_pk_suc_zfb_vac";
    public static string WEIXIN_PAY_MARK = "key_pk_suc_weixin_vac";
    public static string YIBAO_PAY_MARK = "key_pk_suc_yibao_vac";

    public static string CAN_USE_THIRD_PAY = "lobby_third_pay";
    /// <summary>
    /// Shared by local_data.conf and special_push.cf, so it holds whichever file was loaded last;
    /// on Android, each method that uses it loads its file first.
    /// </summary>
    protected static ConfFileReader m_confReader = new ConfFileReader();
    /// <summary>
    /// Joined to file names by plain concatenation, so it must end with a path separator: a
    /// directory "files" would give "fileslocal_data.conf"; left empty, the paths resolve against
    /// the working directory.
    /// </summary>
    protected static string FILE_DIR = string.Empty;

    public enum SDKVacType
    {
        VAC_YD_MM_SDK = 25,
        VAC_YD_JD_SDK = 18,
        VAC_LT_WO_SDK = 20,
        VAC_DX_AYX_SDK = 38,
        VAC_ZFB_SDK = 21,
        VAC_YB_SDK = 41,
        VAC_YL_MB_SDK = 24,
        VAC_YL_CT_SDK = 40,
        VAC_WZF_SDK = 39,
        /// <summary>
        /// Each LOOY entry equals 100000 plus the value of another member: 100025, 100020 and
        /// 100038 pair with 25, 20 and 38.
        /// </summary>
        VAC_LOOY_YD_MM_SDK = 100025,
        VAC_LOOY_LT_SDK = 100020,
        VAC_LOOY_DX_SDK = 100038,
    }

    /// <summary>
    /// Stored in the file as its int value; 5 is not used.
    /// </summary>
    public enum PokerChargeType
    {
        NO_CHARGE = 0,     // 没有充值行为
        HALF_PRICE_CHARGE = 1,     // 手机半价起拍充值
        SIM_CARD_CHARGE = 2,     // 手机SIM卡充值(10元)
        ALIPAY_CHARGE = 3,     // 手机支付宝充值
        CHOOSE_CHARGE = 4,     // 手机全部充值
        UNIONPAY_CHARGE = 6,   // 手机银联充值
        WEIXIN_CHARGE = 7,     // 手机微信充值
    }

    /// <summary>
    /// Call this before any load or save, since each access builds the path from this value.
    /// </summary>
    public static void SetDir(string dir)
    {
        FILE_DIR = dir;
    }

    /// <summary>
    /// Returns true without reading when not on Android. The setters and checks do not look at the
    /// result, so after a failed read they still set or read keys in whatever the reader holds.
    /// </summary>
    protected static bool LoadFile()
    {
        if (Application.platform == RuntimePlatform.Android)
        { // load file from local storage
            try
            {
                StreamReader reader = new StreamReader(FILE_DIR + FILE_NAME);
                string str = reader.ReadToEnd();
                m_confReader.LoadStr(str);
                reader.Close();
                return true;
            }
            catch (System.Exception e)
            {
                Debug.Log("PokerPhoneNotifier.Load: " + e.Message);
                // Only a missing file resets the reader; any other error skips the reset.
                if (e is FileNotFoundException)
                {
                    // not written yet: start empty, not with the keys of special_push.cf the reader may hold
                    m_confReader.LoadStr(string.Empty);
                }
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Writes the reader's full serialized content and replaces the file, so keys that were loaded
    /// but not set go back out unchanged.
    /// </summary>
    protected static bool SaveFile()
    {
        if (Application.platform == RuntimePlatform.Android)
        { // save it to local storage
            try
            {
                StreamWriter writer = new StreamWriter(FILE_DIR + FILE_NAME);
                string str = m_confReader.GetSerialString();
                writer.Write(str);
                writer.Close();
                return true;
            }
            catch (System.Exception e)
            {
                Debug.Log("PokerPhoneNotifier.Save: " + e.Message);
                return false;
            }
        }

        return true;
    }

    // iFlag = 1, 如果无效
    public static void SetTokenInvalidFlag(int iFlag)
    {
        // Loading first keeps the keys stored by earlier calls in the reader, so they survive the
        // full rewrite in SaveFile.
        LoadFile();
        m_confReader.SetInt(SECTION_NAME, TOKEN_FLAG, iFlag);
        SaveFile();
    }

    /// <summary>
    /// Sets the launch flag to 1, stores the type's int value and resets the amount to 10 for
    /// SIM_CARD_CHARGE or 50 for any other type, so a SetChargeAmount call must come after this one
    /// for its value to last.
    /// </summary>
    public static void SetChargeType(PokerChargeType type)
    {
        LoadFile();
        m_confReader.SetInt(SECTION_NAME, CHARGE_LAUNCH_FLAG, 1);
        m_confReader.SetInt(SECTION_NAME, CHARGE_TYPE_FLAG, (int)type);

        if (type == PokerChargeType.SIM_CARD_CHARGE)
            m_confReader.SetInt(SECTION_NAME, CHARGE_AMOUNT_FLAG, 10);
        else
            m_confReader.SetInt(SECTION_NAME, CHARGE_AMOUNT_FLAG, 50);

        SaveFile();
    }

    public static void SetChargeAmount(int iAmount)
    {
        LoadFile();
        m_confReader.SetInt(SECTION_NAME, CHARGE_AMOUNT_FLAG, iAmount);
        SaveFile();
    }

    /// <summary>
    /// Writes all four balances in a single load and save cycle rather than four.
    /// </summary>
    public static void SetMoney(int iMoney, int iPokerMoney, int iYB, int iBankYB)
    {
        LoadFile();
        m_confReader.SetInt(SECTION_NAME, MONEY_FLAG, iMoney);
        m_confReader.SetInt(SECTION_NAME, POKER_MONEY_FLAG, iPokerMoney);
        m_confReader.SetInt(SECTION_NAME, YB_FLAG, iYB);
        m_confReader.SetInt(SECTION_NAME, BANK_YB_FLAG, iBankYB);
        SaveFile();
    }

    public static void SetPokerMoney(int iPokerMoney)
    {
        LoadFile();
        m_confReader.SetInt(SECTION_NAME, POKER_MONEY_FLAG, iPokerMoney);
        SaveFile();
    }

    /// <summary>
    /// Coroutine: waiting for the end of the frame lets rendering finish before ReadPixels copies
    /// the full screen into an RGB24 texture, which is then encoded as PNG.
    /// </summary>
    public static System.Collections.IEnumerator CaptureScreenshot(string szFileName)
    {
        m_strScreenImgName = szFileName;
        yield return new WaitForEndOfFrame();
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();
        byte[] bytes = texture.EncodeToPNG();
        // Destroyed explicitly, because garbage collection does not release Unity textures.
        Object.Destroy(texture);
    }

    public enum IspType
    {
        NONE = 0,
        UNICOM,
        CMCC,
        TELCOM
    };

    /// <summary>
    /// Trims, then maps "1" to CMCC, "2" to UNICOM and "3" to TELCOM, so " 2 " gives UNICOM; any
    /// other text gives NONE, and a null argument throws at Trim.
    /// </summary>
    public static IspType GetIspType(string strIsp)
    {
        strIsp = strIsp.Trim();
        Debug.Log("GetIspType: " + strIsp);

        if (strIsp == "2")
        {
            return IspType.UNICOM;
        }
        else if (strIsp == "1")
        {
            return IspType.CMCC;
        }
        else if (strIsp == "3")
        {
            return IspType.TELCOM;
        }

        return IspType.NONE;
    }

    /// <summary>
    /// Each of these checks returns true only when its key holds exactly 1; a missing key falls
    /// back to the default 0 and so returns false.
    /// </summary>
    public static bool CheckBeingUsedAlipay()
    {
        LoadFile();
        int iRet = m_confReader.GetInt(SECTION_NAME, ALI_PAY_MARK, 0);
        return iRet == 1;
    }

    public static bool CheckBeingUsedWeiXinPay()
    {
        LoadFile();
        int iRet = m_confReader.GetInt(SECTION_NAME, WEIXIN_PAY_MARK, 0);
        return iRet == 1;
    }

    public static bool CheckBeingUsedYiBaoPay()
    {
        LoadFile();
        int iRet = m_confReader.GetInt(SECTION_NAME, YIBAO_PAY_MARK, 0);
        return iRet == 1;
    }

    // 是否使用第三方充值 1 不使用 0 使用第三方

    public static bool CheckCanUseThirdPay()
    {
        LoadFile();
        int iRet = m_confReader.GetInt(SECTION_NAME, CAN_USE_THIRD_PAY, 0);
        // A missing key falls back to 0 and so returns true.
        return iRet == 0;
    }
    /// <summary>
    /// Returns 0 on success, -1 when reading fails for any reason other than a missing file, and -2
    /// when writing fails; off Android it always returns 0 and only updates the reader in memory.
    /// </summary>
    public static int WriteSpePushInfo(PokerPushInfo pushInfo)
    {
        if (Application.platform == RuntimePlatform.Android)
        { // load file from local storage
            try
            {
                StreamReader reader = new StreamReader(FILE_DIR + "special_push.cf");
                string str = reader.ReadToEnd();
                m_confReader.LoadStr(str);
                reader.Close();
            }
            catch (System.Exception e)
            {
                Debug.Log("PokerPhoneNotifier Load:" + FILE_DIR + "special_push.cf" + " error:" + e.Message);
                // A missing special_push.cf starts empty (it returned here, so the first push entry
                // could never create the file).
                if (!(e is FileNotFoundException))
                {
                    return -1;
                }
                m_confReader.LoadStr(string.Empty);
            }
        }

        // GetPushInfo clears and refills both dictionaries, so these fresh ones only receive its
        // output.
        System.Collections.Generic.Dictionary<string, string> strInfo = new System.Collections.Generic.Dictionary<string, string>();
        System.Collections.Generic.Dictionary<string, int> intInfo = new System.Collections.Generic.Dictionary<string, int>();
        pushInfo.GetPushInfo(ref strInfo, ref intInfo);
        foreach (System.Collections.Generic.KeyValuePair<string, string> pair in strInfo)
        {
            Debug.Log("1Section:" + pushInfo.section + " key:" + pair.Key + " value:" + pair.Value);
            // Keys go under pushInfo.section, not LOCAL_DATA_INFO.
            m_confReader.SetString(pushInfo.section, pair.Key, pair.Value);
        }
        foreach (System.Collections.Generic.KeyValuePair<string, int> pair in intInfo)
        {
            Debug.Log("2Section:" + pushInfo.section + " key:" + pair.Key + " value:" + pair.Value);
            m_confReader.SetInt(pushInfo.section, pair.Key, pair.Value);
        }

        if (Application.platform == RuntimePlatform.Android)
        { // save it to local storage
            try
            {
                StreamWriter writer = new StreamWriter(FILE_DIR + "special_push.cf");
                string str = m_confReader.GetSerialString();
                writer.Write(str);
                writer.Close();
            }
            catch (System.Exception e)
            {
                Debug.Log("PokerPhoneNotifier Save:" + FILE_DIR + "special_push.cf" + " error:" + e.Message);
                return -2;
            }
        }

        return 0;
    }
}

/// <summary>
/// Fields of one push entry; GetPushInfo splits them into a string dictionary and an int dictionary
/// for WriteSpePushInfo.
/// </summary>
public class PokerPushInfo
{
    public string section = string.Empty;               // 字段
    public string push_title = string.Empty;            // 标题
    public string push_content = string.Empty;          // 内容
    public string push_url = string.Empty;               // 跳转地址
    public int push_login_flag = 0;           // 连接服务器类型 0 随机 1 弱连服务器 2 强连服务器
    public int push_only_game = 0;           // 仅游戏内推送标识
    public int push_only_lobby = 0;           // 仅大厅内推送标识
    public string push_begin_date = string.Empty;       // 客户端展现起始时间
    public string push_end_date = string.Empty;         // 客户端展现终止时间
    public int push_unlogin_day = 0;          // 用户一定天数未登录
    public int push_app_no_run = 0;           // 当用户最近一次登录时间距离app推送次数大于指定值时推送
    public int push_need_net = 0;             // push需要访问平台服务器   0 访问  1 不访问
    public int push_min_money = 0;            // 筹码最小数量
    public int push_max_money = 999999999;    // 筹码最大数量
    public int push_min_yb = 0;               // 钻   最小数量
    public int push_max_yb = 99999999;        // 钻   最大数量
    public int push_yb_and_money = 0;         // 筹码/钻   1 并且 0 任意
    public int push_user_id = -1;             // 指定用户 -1 忽略

    public string forbid_sound_begin_date = string.Empty;          // 禁止声音起始时间
    public string forbid_sound_end_date = string.Empty;            // 禁止声音终止时间

    /// <summary>
    /// Clears both dictionaries before filling them, so entries from an earlier use are never
    /// written again.
    /// </summary>
    public void GetPushInfo(ref System.Collections.Generic.Dictionary<string, string> strInfo,
        ref System.Collections.Generic.Dictionary<string, int> intInfo)
    {
        strInfo.Clear();
        strInfo["push_title"] = push_title;
        strInfo["push_content"] = push_content;
        // Optional strings are added only when set: push_url when it is non-empty, and the
        // forbid-sound pair only when both dates are non-empty; an omitted key keeps any value the
        // section already holds in the reader.
        if (push_url != string.Empty)
            strInfo["push_url"] = push_url;
        strInfo["push_begin_date"] = push_begin_date;
        strInfo["push_end_date"] = push_end_date;
        if (forbid_sound_begin_date != string.Empty && forbid_sound_end_date != string.Empty)
        {
            strInfo["forbid_sound_begin_date"] = forbid_sound_begin_date;
            strInfo["forbid_sound_end_date"] = forbid_sound_end_date;
        }

        intInfo.Clear();
        intInfo["push_login_flag"] = push_login_flag;
        intInfo["push_only_game"] = push_only_game;
        intInfo["push_only_lobby"] = push_only_lobby;
        intInfo["push_unlogin_day"] = push_unlogin_day;
        intInfo["push_app_no_run"] = push_app_no_run;
        intInfo["push_need_net"] = push_need_net;
        intInfo["push_min_money"] = push_min_money;
        intInfo["push_max_money"] = push_max_money;
        intInfo["push_min_yb"] = push_min_yb;
        intInfo["push_max_yb"] = push_max_yb;
        intInfo["push_yb_and_money"] = push_yb_and_money;
        // With -1 the key is left out, so a push_user_id already stored in the section stays as it
        // was.
        if (push_user_id != -1)
            intInfo["push_user_id"] = push_user_id;
    }
}
