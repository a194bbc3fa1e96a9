/*
 * Drives the sign-in panel: its menu buttons, its own widgets, one cell per sign-in day and the
 * month card prompt. MenuButton and SignView bind their UI-typed fields by reflection from
 * same-named child components, then set initial text and visibility. SignPropInfo wraps a single
 * day cell: InitProp resets it, and Signed, SetWaitSign, Show and Hide change its look afterwards.
 * OpenMonthCardPanel reads gift bag and server times from BY_LbData and BY_GlobalData, and keeps a
 * per-user day code in PlayerPrefs so that it opens something at most once per UTC day.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Lobby
{
    public class MenuButton
    {
        public UISprite menu_bg_spr;
        public UISprite line_spr;
        public UISprite point_spr;
        public UILabel menu_lab;

        public GameObject gameObject;

        public MenuButton()
        { }

        public void Init(GameObject go, string btn_name)
        {
           
            /*初始化当前对象*/
            /*获取当前对象组件数组*/
            Component[] tmp_comps = go.gameObject.GetComponentsInChildren<Component>(true);

            /*获取当前对象类型*/
            Type tmp_type = this.GetType();

            /*获取当前对象的字段引用*/
            FieldInfo[] tmp_fields = tmp_type.GetFields();
            
            /*遍历当前对象的字段引用并初始化*/
            for (int i = 0; i < tmp_fields.Length; ++i)
            {
                // Only fields whose type name begins with "UI" are bound; gameObject is assigned
                // directly further down.
                if (tmp_fields[i].FieldType.Name.Substring(0, 2) != "UI")
                    continue;

                for (int j = 0; j < tmp_comps.Length; ++j)
                {
                    // Name and exact runtime type must both match, and inactive children count
                    // too; the first match in hierarchy order wins.
                    if (tmp_fields[i].Name == tmp_comps[j].name && tmp_fields[i].FieldType == tmp_comps[j].GetType())
                    {
                        tmp_fields[i].SetValue(this, tmp_comps[j]);
                        break;
                    }
                }
            }

            /*初始化数据*/
            this.gameObject = go;
            // Needs children named menu_lab, menu_bg_spr and point_spr of matching types, or these
            // fields stay null and these lines throw.
            menu_lab.text = btn_name;
            menu_bg_spr.gameObject.SetActive(false);
            point_spr.gameObject.SetActive(false);

        }
    }

    public class SignView
    {
        public UIButton confirm_btn;
        public UILabel confirm_lab1;

        public GameObject goInformationGroup;
        public UILabel Info01_lab;
        public UILabel Info02_lab;
        public UILabel yellow_lab;
        public UILabel sign_month_lab;
        public UILabel Green_lab;

        /*月签到环*/
        public UITable SignPropTable;   /*道具位置*/
        public List<SignPropInfo> m_lisSignProp = new List<SignPropInfo>();
        public GameObject m_goSignGoold;     /*月签到环 */
        public bool bInit;
        public bool bWaitForDisplay;

        public GameObject gameObject;

        public SignView()
        {
        }

        public void Init(GameObject go)
        {

            /*初始化当前对象*/
            /*获取当前对象组件数组*/
            Component[] tmp_comps = go.gameObject.GetComponentsInChildren<Component>(true);

            /*获取当前对象类型*/
            Type tmp_type = this.GetType();

            /*获取当前对象的字段引用*/
            FieldInfo[] tmp_fields = tmp_type.GetFields();

            /*遍历当前对象的字段引用并初始化*/
            for (int i = 0; i < tmp_fields.Length; ++i)
            {
                if (tmp_fields[i].FieldType.Name.Substring(0, 2) != "UI")
                    continue;

                for (int j = 0; j < tmp_comps.Length; ++j)
                {
                    if (tmp_fields[i].Name == tmp_comps[j].name && tmp_fields[i].FieldType == tmp_comps[j].GetType())
                    {
                        tmp_fields[i].SetValue(this, tmp_comps[j]);
                        break;
                    }
                }
            }

            /*初始化数据*/
            this.gameObject = go;
            goInformationGroup = PokerUtil.TransforUtil.GetBone("Information", go.transform).gameObject;
            goInformationGroup.SetActive(false);


            // The objects returned for Information and select_spr both start hidden.
            m_goSignGoold = PokerUtil.TransforUtil.GetBone("select_spr", go.transform).gameObject;
            m_goSignGoold.SetActive(false);
        }


        /// <summary>
        /// Returns true only when the gift bag has expired and this user has not been handled yet
        /// today, after either asking about a paid renewal or opening the month card panel.
        /// Otherwise it returns false and shows nothing. m_iGiftID is set to 2 on every call,
        /// whether or not anything opens.
        /// </summary>
        public bool OpenMonthCardPanel()
        {
            //打开月卡面板
            BY_LbData.m_iGiftID = 2;
            if (BY_LbData.m_iGiftBagEndTime <= BY_GlobalData.g_iServerTime)
            {
                int iMonthCardDelay = PlayerPrefs.GetInt("SignMonthCard" + BY_GlobalData.g_iUserID, 0);
                // Encodes today as year * 1000 + day of year, so day 45 of year Y becomes Y*1000 +
                // 45 and the values stay distinct across days and years. Comparing this with the
                // stored value limits the prompt to one per UTC day.
                int iDay = DateTime.UtcNow.Year * 1000 + DateTime.UtcNow.DayOfYear;
                if (iMonthCardDelay == 0 || iMonthCardDelay != iDay)
                {
                    // Whole days between the gift bag end and server time. Because the bag has
                    // already expired, this is 0 for an expiry under a day ago (5 hours back gives
                    // 0) and negative after that (30 hours back gives -1).
                    int iDiff = (BY_GlobalMethod.GetTimeByTimestamp(BY_LbData.m_iGiftBagEndTime) - BY_GlobalMethod.GetTimeByTimestamp(BY_GlobalData.g_iServerTime)).Days;
                    // The paid prompt is offered only on the day of expiry, when the platform flag
                    // allows it and the player's m_iPokerMoney covers m_iGiftBagPrice. confirmBuy
                    // and DisMonthCardPanel are passed as the two answer callbacks.
                    if (iDiff == 0 && Common.GamePlatform.Instance().m_bCanUseJalberoMoney && BY_LbData.GetLbPlayerNode().m_iPokerMoney >= BY_LbData.m_iGiftBagPrice)
                    {
                        global::Common.Panel.BY_MessageBoxPanel.Instance.AskBox("礼包已过期，是否花费"
                                            + BY_LbData.m_iGiftBagPrice
                                            + "金贝币继续领取月卡奖励？",
                                            BY_LbMainMediator.Instance.GetLbPanelManager().m_lbMonthCardPanel.confirmBuy,
                                            this.DisMonthCardPanel);

                    }
                    else
                    {
                        
                        DisMonthCardPanel();
                    }
                    //保存的是当前天数
                    PlayerPrefs.SetInt("SignMonthCard" + BY_GlobalData.g_iUserID, iDay);
                    // The day code is saved before the player answers the prompt, so another call
                    // on the same day returns false.
                    PlayerPrefs.Save();
                    return true;
                }
            }

            return false;
        }

        void DisMonthCardPanel()
        {
            BY_LbMainMediator.Instance.GetLbPanelManager().m_lbMonthCardPanel.SetVisible(true);
        }
    }

    public class SignPropInfo
    {

        /*道具id*/
        public int iPropID;

        public UISprite signed_spr;
        public UISprite signed_mask_spr;

        public UISprite sign_prop_spr;      /*道具图片*/
        public UILabel sign_num_lab;        /*道具数量*/
        public UISprite light_spr;
        public UISprite twentyOne_spr;      /*vip图标*/
        public UISprite unselect_spr;       /*框图片*/
        public UISprite today_spr;

        public int iIndex;
        public GameObject goSignProp;

        /// <summary>
        /// obj must have children mark_spr, mask_spr, tool_spr, number_lab, 21bg_spr, 21_spr,
        /// Unselect_spr and today_spr; several field names differ from the child names they hold.
        /// </summary>
        public SignPropInfo(int index, GameObject obj)
        {
            iIndex = index;
            goSignProp = obj;

            signed_spr = goSignProp.transform.Find("mark_spr").GetComponent<UISprite>();
            signed_mask_spr = goSignProp.transform.Find("mask_spr").GetComponent<UISprite>();

            sign_prop_spr = goSignProp.transform.Find("tool_spr").GetComponent<UISprite>();
            sign_num_lab = goSignProp.transform.Find("number_lab").GetComponent<UILabel>();
            light_spr = goSignProp.transform.Find("21bg_spr").GetComponent<UISprite>();
            twentyOne_spr = goSignProp.transform.Find("21_spr").GetComponent<UISprite>();
            unselect_spr = goSignProp.transform.Find("Unselect_spr").GetComponent<UISprite>();
            today_spr = goSignProp.transform.Find("today_spr").GetComponent<UISprite>();
        }
        /// <summary>
        /// Makes the cell visible and resets it to the unsigned, not-today look, so Signed or
        /// SetWaitSign must be called after it to show any other state.
        /// </summary>
        public void InitProp(int iPropID, int iPropNum, int iDayID)
        {
            this.iPropID = iPropID;
            goSignProp.SetActive(true);

            if (this.iPropID == -1)//如果道具为未知道具，将谜底置亮
            {
                light_spr.gameObject.SetActive(true);
                sign_prop_spr.spriteName = "lih";
            }
            else
            {
                light_spr.gameObject.SetActive(false);
                sign_prop_spr.spriteName = "prop_" + iPropID;
            }
            sign_num_lab.text = iPropNum.ToString();    /*设置道具数量*/

            // Only day index 20 shows the badge; every other index hides it.
            if (iDayID != 20)
            {
                twentyOne_spr.gameObject.SetActive(false);//如果不是21号，将vip标志设为消失
            }
            else
            {
                twentyOne_spr.gameObject.SetActive(true);
            }

            signed_spr.gameObject.SetActive(false); //已签到标志消失
            signed_mask_spr.gameObject.SetActive(false);//已签到标志
            unselect_spr.spriteName = "hl_qd_djk1";  //选择框正常
            today_spr.gameObject.SetActive(false); //当天框消失
        }

        /*签到*/
        public void Signed()
        {
            // Shows both signed markers and clears any today highlight that SetWaitSign turned on.
            signed_spr.gameObject.SetActive(true);
            signed_mask_spr.gameObject.SetActive(true);
            unselect_spr.spriteName = "hl_qd_djk1";  //选择框正常
            today_spr.gameObject.SetActive(false); //当天框消失
        }
        /*等待补领*/
        public void SetWaitSign()
        {
            unselect_spr.spriteName = "hl_qd_djk2";  //将游戏中心当天日期选择框设置为高亮
            today_spr.gameObject.SetActive(true); //显示游戏中心当天图片
        }
        /*显示*/
        public void Show()
        {
            goSignProp.SetActive(true);
        }
        /*隐藏*/
        public void Hide()
        {
            goSignProp.SetActive(false);
        }
    }
}
