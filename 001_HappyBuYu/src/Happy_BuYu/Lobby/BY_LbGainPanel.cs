/*
 * Drives a pop-up that shows rewards the player is about to receive or has just received, and acts
 * on its confirm button. Each show method hides or places up to six reward slots (the tool1 to
 * tool6 children found in Start). It fills their icons, counts and names from shared BY_LbData
 * lists, records a GainType in m_iGainType and opens the panel. OnClick reads that GainType to
 * pick the follow-up: just closing, sending a claim request with the player's current counts, or
 * opening a message box. Start must run before any show method, because the slot references are
 * set only there.
 */
using PokerBase.UI;
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;
using Common.Panel;

namespace Happy_BuYu.Lobby
{
	public class BY_LbGainPanel : BasePanel
	{
        public const string SHOW_GAIN_PANEL = "ShowGainPanel";

        /// <summary>
        /// 确定领取按钮
        /// </summary>
        public UIButton confirm2_btn;
        /// <summary>
        /// Title sprite; each show method sets its spriteName to match the kind of reward being
        /// shown.
        /// </summary>
        public UISprite gain_spr;
        /// <summary>
        /// Hidden in most views; the month-card view uses it for a remaining-days count and the
        /// military-rank view uses it as a fixed subtitle.
        /// </summary>
        public UILabel day_lab;

        /// <summary>
        /// Slot 1 root. In the gift-list views it holds the currency entry (prop ID 0). tool_1_spr
        /// carries prop_ icons and tool_1_spr1 carries equipment_ icons, and the code keeps only
        /// one of the two active.
        /// </summary>
        private GameObject go_prop1;
        public UISprite tool_1_spr;
        public UISprite tool_1_spr1;
        public UILabel gain_num_1_lab;
        public UILabel gain_name_1_lab;

        private GameObject go_prop2;
        public UISprite tool_2_spr;
        public UISprite tool_2_spr1;
        public UILabel gain_num_2_lab;
        public UILabel gain_name_2_lab;

        private GameObject go_prop3;
        public UISprite tool_3_spr;
        public UISprite tool_3_spr1;
        public UILabel gain_num_3_lab;
        public UILabel gain_name_3_lab;

        private GameObject go_prop4;
        public UISprite tool_4_spr;
        public UISprite tool_4_spr1;
        public UILabel gain_num_4_lab;
        public UILabel gain_name_4_lab;

        /// <summary>
        /// Slot 6 has a third sprite, tool_6_spr2, which ReceiveLevelGiftBag switches off; slot 6
        /// is filled only by that method.
        /// </summary>
        private GameObject go_prop6;
        public UISprite tool_6_spr;
        public UISprite tool_6_spr1;
        public UISprite tool_6_spr2;
        public UILabel gain_num_6_lab;
        public UILabel gain_name_6_lab;

        /// <summary>
        /// Slot 5 shows a texture rather than a sprite, and only BuyMonthCardReceive fills it, for
        /// prop 313.
        /// </summary>
        private GameObject go_prop5;
        public UITexture gunbase_tex;
        public UILabel gain_num_5_lab;
        public UILabel gain_name_5_lab;

        /// <summary>
        /// Written by every show method and read by OnClick to choose what confirming does; reset
        /// to NONE in Start.
        /// </summary>
        private GainType m_iGainType;
        /// <summary>
        /// OnClick handles SIGN, NOBEL, MONTHCARD, RECEIVEMR and LEVELGIFT explicitly; every other
        /// value, BUYMONTHCARD included, falls to the default branch, which only hides the panel.
        /// </summary>
        public enum GainType
        {
            NONE = 0,
            SIGN,//签到
            RESEARCH,//抽奖
            NOBEL,//贵族
            MONTHCARD,//月卡
            BUYMONTHCARD,//购买月卡
            PROVISIONS,//自动补给
            LEVELGIFT,//等级礼包
            RECEIVEMR,//领取军衔奖励
        }

        /// <summary>
        /// Transform.Find returns null for a missing child, so the .gameObject access throws if any
        /// of tool1 to tool6 is absent under the panel.
        /// </summary>
        public override void Start()
        {
            base.Start();

            go_prop1 = base.gameObject.transform.Find("tool1").gameObject;
            go_prop2 = base.gameObject.transform.Find("tool2").gameObject;
            go_prop3 = base.gameObject.transform.Find("tool3").gameObject;
            go_prop4 = base.gameObject.transform.Find("tool4").gameObject;
            go_prop5 = base.gameObject.transform.Find("tool5").gameObject;
            go_prop6 = base.gameObject.transform.Find("tool6").gameObject;

            // The panel starts hidden and appears only through SetVisible(true) in the show
            // methods.
            gameObject.SetActive(false);

            m_iGainType = GainType.NONE;
        }

        /// <summary>
        /// Fills the ref parameters for the scale tween: start at 0.01 on both axes, run 0.55 s,
        /// linear; returns true.
        /// </summary>
        protected override bool SetScaleTween(ref float scaleX, ref float scaleY, ref float duration, ref UITweener.Method method)
        {
            scaleX = 0.01f;
            scaleY = 0.01f;
            duration = 0.55f;
            method = UITweener.Method.Linear;
            return true;
        }

        /// <summary>
        /// Fills the ref parameters for the alpha tween: fade 0 to 1 over 0.55 s with ease-in-out,
        /// matching the scale tween's duration; returns true.
        /// </summary>
        protected override bool SetAlphaTween(ref float startAlpha, ref float endAlpha, ref float duration, ref UITweener.Method method)
        {
            startAlpha = 0.0f;
            endAlpha = 1.0f;
            duration = 0.55f;
            method = UITweener.Method.EaseInOut;
            return true;
        }

        /// <summary>
        /// Shows a single reward centred in slot 1. It rejects a negative ID or a count of zero or
        /// less with an error log and does not open. IDs of 1000 and up are treated as equipment:
        /// ID 1005 gives sprite "equipment_1005" with its name from BY_EquipmentProfiles. Lower IDs
        /// are props: ID 12 gives "prop_12" with its name from BY_PropManage. The caller passes the
        /// GainType, so this is the only path shown that can set SIGN.
        /// </summary>
        public void ShowGainPropInfo(int iPropID, int iPropNum, GainType iGainType)
        {
            if (iPropID < 0 || iPropNum <= 0)
            {
                Debug.LogError("ShowGainPropInfo ID:" + iPropID + " Num:" + iPropNum);
                return;
            }
            m_iGainType = iGainType;
            // Only slot 1 is used here, so the other five are hidden in case an earlier multi-slot
            // view left them on.
            go_prop1.SetActive(true);
            go_prop2.SetActive(false);
            go_prop3.SetActive(false);
            go_prop4.SetActive(false);
            go_prop5.SetActive(false);
            go_prop6.SetActive(false);

            go_prop1.transform.localPosition = new Vector3(0, 33, 0);
            if (iPropID >= 1000)
            {
                tool_1_spr.gameObject.SetActive(false);
                tool_1_spr1.gameObject.SetActive(true);
                tool_1_spr1.spriteName = "equipment_" + iPropID;

                string name = BY_EquipmentProfiles.GetEquipmentName(iPropID);
                // A missing name returns after the icon is already switched but before SetVisible
                // and the sound, so the panel stays closed.
                if (name == null)
                {
                    Debug.LogError("ShowGainPropInfo ID:" + iPropID + " Num:" + iPropNum);
                    return;
                }
                gain_name_1_lab.text = name;
            }
            else
            {
                tool_1_spr.gameObject.SetActive(true);
                tool_1_spr1.gameObject.SetActive(false);
                tool_1_spr.spriteName = "prop_" + iPropID;

                PropDescription des = BY_PropManage.GetPropDes(iPropID);
                if (des == null)
                {
                    Debug.LogError("ShowGainPropInfo ID:" + iPropID + " Num:" + iPropNum);
                    return;
                }
                gain_name_1_lab.text = des.GetPropName();
            }
            gain_num_1_lab.text = iPropNum.ToString();
            gain_spr.spriteName = "hl_qd_hd";
            day_lab.gameObject.SetActive(false);

            // Opens the panel first and then plays the success sound, so the sound runs only when
            // every lookup above succeeded.
            this.SetVisible(true);

            MusicManage.Play2DEffMusic("popup/chenggong");
        }

        /// <summary>
        /// 设置显示或隐藏
        /// </summary>
        public void SetVisible(bool bVisible)
        {
            // Showing goes through EnterScene and hiding through LeaveScene. BY_LbGuiZudengluPanel
            // below toggles its GameObject directly instead.
            if (bVisible)
            {
                EnterScene();
            }
            else
            {
                LeaveScene();
            }
        }

        /// <summary>
        /// 显示贵族道具信息
        /// </summary>
        public bool WhetherNobelReceive()
        {
            // Set before the time check, so the gift ID becomes 1 even when this returns false.
            BY_LbData.m_iGiftID = 1;
            if (BY_GlobalData.g_iServerTime < BY_LbData.m_iGiftBagEndTime && !BY_LbData.m_bTodayGetBagProp)
            {
                go_prop3.SetActive(false);
                go_prop4.SetActive(false);
                go_prop5.SetActive(false);
                go_prop6.SetActive(false);
                gain_spr.spriteName = "hl_qd_gzjl";
                day_lab.gameObject.SetActive(false);

                this.SetVisible(true);
                m_iGainType = GainType.NOBEL;

                for(int i=0;i<BY_LbData.m_lisGiftBagReProp.Count;i++)
                {
                    if (BY_LbData.m_lisGiftBagReProp[i].iPropID == 0)
                    {
                        go_prop1.SetActive(true);
                        go_prop1.transform.localPosition = new Vector3(-60, 33, 0);
                        tool_1_spr.gameObject.SetActive(true);
                        tool_1_spr1.gameObject.SetActive(false);
                        tool_1_spr.spriteName = "prop_" + BY_LbData.m_lisGiftBagReProp[i].iPropID;
                        gain_num_1_lab.text = BY_LbData.m_lisGiftBagReProp[i].iReceiveNum.ToString();
                        gain_name_1_lab.text = "金贝点";
                    }
                    else
                    {
                        //创建道具
                        go_prop2.SetActive(true);
                        go_prop2.transform.localPosition = new Vector3(60, 33, 0);
                        tool_2_spr.gameObject.SetActive(true);
                        tool_2_spr1.gameObject.SetActive(false);
                        tool_2_spr.spriteName = "prop_" + BY_LbData.m_lisGiftBagReProp[i].iPropID;
                        gain_num_2_lab.text = BY_LbData.m_lisGiftBagReProp[i].iReceiveNum.ToString();
                        // Non-currency names come from BY_PropManage.GetPropDes; the currency
                        // entry instead gets a fixed label.
                        gain_name_2_lab.text = BY_PropManage.GetPropDes(BY_LbData.m_lisGiftBagReProp[i].iPropID).GetPropName();
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// 显示月卡道具信息
        /// </summary>
        public bool WhetherMonthCardReceive()
        {
            BY_LbData.m_iGiftID = 2;
            if (BY_GlobalData.g_iServerTime < BY_LbData.m_iGiftBagEndTime && !BY_LbData.m_bTodayGetBagProp)
            {
                go_prop4.SetActive(false);
                go_prop5.SetActive(false);
                go_prop6.SetActive(false);
                gain_spr.spriteName = "hl_qd_ykjl";

                // Whole days between the gift end time and the current server time. .Days drops
                // the fraction, so 2.5 days left gives 2, while 3.2 days gives 3.
                int day = (BY_GlobalMethod.GetTimeByTimestamp(BY_LbData.m_iGiftBagEndTime) - BY_GlobalMethod.GetTimeByTimestamp(BY_GlobalData.g_iServerTime)).Days;
                // Above 2 the countdown is hidden. From 2 down it shows day + 1, so 2.5 days left
                // reads as 3 and under one day left reads as 1.
                if (day > 2)
                {
                    day_lab.gameObject.SetActive(false);
                }
                else
                {
                    day_lab.text = "仅剩 " + (day + 1) + " 天";
                    day_lab.gameObject.SetActive(true);
                }

                this.SetVisible(true);
                m_iGainType = GainType.MONTHCARD;
                
                for (int i = 0; i < BY_LbData.m_lisGiftBagReProp.Count; i++)
                {
                    if (BY_LbData.m_lisGiftBagReProp[i].iPropID == 0)
                    {
                        go_prop1.SetActive(true);
                        go_prop1.transform.localPosition = new Vector3(-120, 33, 0);
                        tool_1_spr.gameObject.SetActive(true);
                        tool_1_spr1.gameObject.SetActive(false);
                        tool_1_spr.spriteName = "prop_" + BY_LbData.m_lisGiftBagReProp[i].iPropID;
                        gain_num_1_lab.text = BY_LbData.m_lisGiftBagReProp[i].iReceiveNum.ToString();
                        gain_name_1_lab.text = "金贝点";
                    }
                    else if(BY_LbData.m_lisGiftBagReProp[i].iPropID == 364)
                    {
                        go_prop2.SetActive(true);
                        go_prop2.transform.localPosition = new Vector3(0, 33, 0);
                        tool_2_spr.gameObject.SetActive(true);
                        tool_2_spr1.gameObject.SetActive(false);
                        tool_2_spr.spriteName = "prop_" + BY_LbData.m_lisGiftBagReProp[i].iPropID;
                        gain_num_2_lab.text = BY_LbData.m_lisGiftBagReProp[i].iReceiveNum.ToString();
                        gain_name_2_lab.text = BY_PropManage.GetPropDes(BY_LbData.m_lisGiftBagReProp[i].iPropID).GetPropName();
                    }
                    else
                    {
                        //创建道具
                        go_prop3.SetActive(true);
                        go_prop3.transform.localPosition = new Vector3(120, 33, 0);
                        tool_3_spr.gameObject.SetActive(true);
                        tool_3_spr1.gameObject.SetActive(false);
                        tool_3_spr.spriteName = "prop_" + BY_LbData.m_lisGiftBagReProp[i].iPropID;
                        gain_num_3_lab.text = BY_LbData.m_lisGiftBagReProp[i].iReceiveNum.ToString();
                        gain_name_3_lab.text = BY_PropManage.GetPropDes(BY_LbData.m_lisGiftBagReProp[i].iPropID).GetPropName();
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 显示军衔奖励信息
        /// </summary>
        public bool WhetherMRAwardReceive()
        {
            BY_LbData.m_iGiftID = 7;
            if (BY_MilitaryRankProfiles.GetMilitaryRankLevel(BY_LbData.GetLbPlayerNode().m_iMilitaryRankVal) >= 7 && BY_LbData.GetLbPlayerNode().m_iReceiveMRAward == 0)
            {
                // All six slots are cleared first because the loop below picks slots by their
                // activeSelf state.
                go_prop1.SetActive(false);
                go_prop2.SetActive(false);
                go_prop3.SetActive(false);
                go_prop4.SetActive(false);
                go_prop5.SetActive(false);
                go_prop6.SetActive(false);
                gain_spr.spriteName = "hl_qd_hd";
                day_lab.text = "中将军衔奖励";
                day_lab.gameObject.SetActive(true);

                this.SetVisible(true);
                m_iGainType = GainType.RECEIVEMR;

                for (int i = 0; i < BY_LbData.m_lisGiftBagReProp.Count; i++)
                {
                    // Takes the first slot still inactive, so list order decides the left-to-right
                    // order on screen.
                    if(!go_prop1.activeSelf)
                    {
                        go_prop1.SetActive(true);
                        go_prop1.transform.localPosition = new Vector3(-120, 33, 0);
                        tool_1_spr.gameObject.SetActive(true);
                        tool_1_spr1.gameObject.SetActive(false);
                        tool_1_spr.spriteName = "prop_" + BY_LbData.m_lisGiftBagReProp[i].iPropID;
                        gain_num_1_lab.text = BY_LbData.m_lisGiftBagReProp[i].iReceiveNum.ToString();
                        gain_name_1_lab.text = BY_PropManage.GetPropDes(BY_LbData.m_lisGiftBagReProp[i].iPropID).GetPropName();
                    }
                    else if (!go_prop2.activeSelf)
                    {
                        go_prop2.SetActive(true);
                        go_prop2.transform.localPosition = new Vector3(0, 33, 0);
                        tool_2_spr.gameObject.SetActive(true);
                        tool_2_spr1.gameObject.SetActive(false);
                        tool_2_spr.spriteName = "prop_" + BY_LbData.m_lisGiftBagReProp[i].iPropID;
                        gain_num_2_lab.text = BY_LbData.m_lisGiftBagReProp[i].iReceiveNum.ToString();
                        gain_name_2_lab.text = BY_PropManage.GetPropDes(BY_LbData.m_lisGiftBagReProp[i].iPropID).GetPropName();
                    }
                    else if(!go_prop3.activeSelf)
                    {
                        go_prop3.SetActive(true);
                        go_prop3.transform.localPosition = new Vector3(120, 33, 0);
                        tool_3_spr.gameObject.SetActive(true);
                        tool_3_spr1.gameObject.SetActive(false);
                        tool_3_spr.spriteName = "prop_" + BY_LbData.m_lisGiftBagReProp[i].iPropID;
                        gain_num_3_lab.text = BY_LbData.m_lisGiftBagReProp[i].iReceiveNum.ToString();
                        gain_name_3_lab.text = BY_PropManage.GetPropDes(BY_LbData.m_lisGiftBagReProp[i].iPropID).GetPropName();
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 购买月卡成功提示奖励领取
        /// </summary>
        public void BuyMonthCardReceive()
        {
            BY_LbData.m_iGiftID = 2;
            gain_spr.spriteName = "hl_qd_ykjl";
            day_lab.gameObject.SetActive(false);

            // The panel is opened before its slots are filled; all of it runs in one call.
            this.SetVisible(true);
            m_iGainType = GainType.BUYMONTHCARD;

            go_prop6.SetActive(false);
            for (int i = 0; i < BY_LbData.m_lisGiftBagReProp.Count; i++)
            {
                if (BY_LbData.m_lisGiftBagReProp[i].iPropID == 0)
                {
                    go_prop1.SetActive(true);
                    go_prop1.transform.localPosition = new Vector3(-240, 33, 0);
                    tool_1_spr.gameObject.SetActive(true);
                    tool_1_spr1.gameObject.SetActive(false);
                    tool_1_spr.spriteName = "prop_" + BY_LbData.m_lisGiftBagReProp[i].iPropID;
                    gain_num_1_lab.text = BY_LbData.m_lisGiftBagReProp[i].iReceiveNum.ToString();
                    gain_name_1_lab.text = "金贝点";
                }
                else if (BY_LbData.m_lisGiftBagReProp[i].iPropID == 364)
                {
                    go_prop2.SetActive(true);
                    go_prop2.transform.localPosition = new Vector3(-120, 33, 0);
                    tool_2_spr.gameObject.SetActive(true);
                    tool_2_spr1.gameObject.SetActive(false);
                    tool_2_spr.spriteName = "prop_" + BY_LbData.m_lisGiftBagReProp[i].iPropID;
                    gain_num_2_lab.text = BY_LbData.m_lisGiftBagReProp[i].iReceiveNum.ToString();
                    gain_name_2_lab.text = BY_PropManage.GetPropDes(BY_LbData.m_lisGiftBagReProp[i].iPropID).GetPropName();
                }
                else
                {
                    //创建道具
                    go_prop3.SetActive(true);
                    go_prop3.transform.localPosition = new Vector3(0, 33, 0);
                    tool_3_spr.gameObject.SetActive(true);
                    tool_3_spr1.gameObject.SetActive(false);
                    tool_3_spr.spriteName = "prop_" + BY_LbData.m_lisGiftBagReProp[i].iPropID;
                    gain_num_3_lab.text = BY_LbData.m_lisGiftBagReProp[i].iReceiveNum.ToString();
                    gain_name_3_lab.text = BY_PropManage.GetPropDes(BY_LbData.m_lisGiftBagReProp[i].iPropID).GetPropName();
                }
            }

            for(int i=0;i<BY_LbData.m_lisGiftBagProp.Count;i++)
            {
                if (BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID == 313)
                {
                    go_prop5.SetActive(true);
                    go_prop5.transform.localPosition = new Vector3(240, 33, 0);
                    // The texture is fetched by asset path through AssetUtil. The `as` cast gives
                    // null if the asset is not a Texture, which leaves the slot without an image.
                    gunbase_tex.mainTexture = AssetUtil.GetAsset(AssetCacheUtil.AssetType.ASSET_UI_TEXTURE, "Common/gun/Texture/hlby_tk_pao_dz_3") as Texture;
                    gain_num_5_lab.text = BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iGetNum.ToString();
                    gain_name_5_lab.text = BY_PropManage.GetPropDes(BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID).GetPropName();
                }
                else
                {
                    go_prop4.SetActive(true);
                    go_prop4.transform.localPosition = new Vector3(120, 33, 0);
                    tool_4_spr.gameObject.SetActive(true);
                    tool_4_spr1.gameObject.SetActive(false);
                    tool_4_spr.spriteName = "prop_" + BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID;
                    gain_num_4_lab.text = BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iGetNum.ToString();
                    gain_name_4_lab.text = BY_PropManage.GetPropDes(BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID).GetPropName();
                }
            }
        }

        /// <summary>
        /// 领取等级礼包
        /// </summary>
        public void ReceiveLevelGiftBag()
        {
            gain_spr.spriteName = "hl_qd_hd";
            day_lab.gameObject.SetActive(false);

            this.SetVisible(true);
            m_iGainType = GainType.LEVELGIFT;

            // Slots 3 to 6 are cleared so the activeSelf tests below start from empty. Slots 1 and
            // 2 are not cleared and are turned on only by award types 0 and 1.
            go_prop3.SetActive(false);
            go_prop4.SetActive(false);
            go_prop5.SetActive(false);
            go_prop6.SetActive(false);
            
            for (int i = 0; i < BY_LbData.m_lisLevelGiftBagInfo.Count; i++)
            {
                // Every level entry matching m_iReceiveLevel is processed, so duplicate levels
                // feed awards into the same slots.
                if (BY_LbData.m_lisLevelGiftBagInfo[i].iLevel == BY_LbData.m_iReceiveLevel)
                {
                    for (int j = 0; j < BY_LbData.m_lisLevelGiftBagAwardInfo[i].Count; j++)
                    {
                        if (BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardType == 0)
                        {
                            go_prop1.SetActive(true);
                            go_prop1.transform.localPosition = new Vector3(-240, 33, 0);
                            tool_1_spr.gameObject.SetActive(true);
                            tool_1_spr1.gameObject.SetActive(false);
                            tool_1_spr.spriteName = "prop_" + 0;
                            gain_num_1_lab.text = BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardNum.ToString();
                            gain_name_1_lab.text = "金贝点";
                        }
                        else if (BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardType == 1)
                        {
                            go_prop2.SetActive(true);
                            go_prop2.transform.localPosition = new Vector3(-120, 33, 0);
                            tool_2_spr.gameObject.SetActive(true);
                            tool_2_spr1.gameObject.SetActive(false);
                            tool_2_spr.spriteName = "prop_" + 1;
                            gain_num_2_lab.text = BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardNum.ToString();
                            gain_name_2_lab.text = BY_PropManage.GetPropDes(1).GetPropName();
                        }
                        else
                        {
                            if(!go_prop3.activeSelf)
                            {
                                //创建道具
                                go_prop3.SetActive(true);
                                go_prop3.transform.localPosition = new Vector3(0, 33, 0);
                                tool_3_spr.gameObject.SetActive(true);
                                tool_3_spr1.gameObject.SetActive(false);
                                tool_3_spr.spriteName = "prop_" + BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardId;
                                gain_num_3_lab.text = BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardNum.ToString();
                                gain_name_3_lab.text = BY_PropManage.GetPropDes(BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardId).GetPropName();
                            }
                            else if (!go_prop4.activeSelf)
                            {
                                go_prop4.SetActive(true);
                                go_prop4.transform.localPosition = new Vector3(120, 33, 0);
                                tool_4_spr.gameObject.SetActive(true);
                                tool_4_spr1.gameObject.SetActive(false);
                                tool_4_spr.spriteName = "prop_" + BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardId;
                                gain_num_4_lab.text = BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardNum.ToString();
                                gain_name_4_lab.text = BY_PropManage.GetPropDes(BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardId).GetPropName();
                            }
                            else if (!go_prop6.activeSelf)
                            {
                                go_prop6.SetActive(true);
                                go_prop6.transform.localPosition = new Vector3(240, 33, 0);
                                tool_6_spr.gameObject.SetActive(true);
                                tool_6_spr1.gameObject.SetActive(false);
                                tool_6_spr2.gameObject.SetActive(false);
                                tool_6_spr.spriteName = "prop_" + BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardId;
                                gain_num_6_lab.text = BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardNum.ToString();
                                gain_name_6_lab.text = BY_PropManage.GetPropDes(BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardId).GetPropName();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the confirm button is handled; clicks on anything else do nothing here.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            if (go == confirm2_btn.gameObject)
            {
                OnClickMusic();
                // The branch depends on which show method ran last, because each one overwrites
                // m_iGainType.
                switch (m_iGainType)
                {
                    case GainType.SIGN:
                        {
                            SetVisible(false);
                            //签到成功
                            if (BY_GlobalData.g_iNewPlayer == 1)
                            {
                                this.HandlerEnterGame();
                            }
                            else
                            {
                                BY_LbMainMediator.Instance.GetLbPanelManager().m_lbWelfarePanel.CloseSign();
                            }
                            break;
                        }
                    case GainType.NOBEL:
                        {
                            SetVisible(false);
                            //领取贵族奖励
                            BY_LbPlayerNode node = BY_LbData.GetLbPlayerNode();
                            // Builds the player's current holdings for each gift entry, in list
                            // order and each followed by '|': Money for ID 0, GetPropNum
                            // otherwise. For entries [0, 364] with Money 5000 and three of prop
                            // 364, it sends "5000|3|".
                            string str_prop = string.Empty;
                            BY_LbData.m_iGiftID = 1;
                            //检测道具，防止外挂
                            for (int i = 0; i < BY_LbData.m_lisGiftBagReProp.Count; i++)
                            {
                                if (BY_LbData.m_lisGiftBagReProp[i].iPropID == 0)
                                {
                                    str_prop = str_prop + node.Money + "|";
                                }
                                else
                                {
                                    str_prop = str_prop + node.GetPropNum(BY_LbData.m_lisGiftBagReProp[i].iPropID) + "|";
                                }
                            }
                            // The claimed-today flag is set locally as the request goes out, so
                            // the time-and-flag checks in WhetherNobelReceive,
                            // WhetherMonthCardReceive and BY_LbGuiZudengluPanel.Init fail from now
                            // on.
                            BY_LbData.m_bTodayGetBagProp = true;
                            BY_LbHttpMsgReq.SendGetGiftBagReq(BY_LbData.m_iGiftID, str_prop);
                            break;
                        }
                    case GainType.MONTHCARD:
                        {
                            //领取月卡奖励
                            FleetingLeaveScene();
                            BY_LbPlayerNode node = BY_LbData.GetLbPlayerNode();
                            string str_prop = string.Empty;
                            BY_LbData.m_iGiftID = 2;
                            //检测道具，防止外挂
                            for (int i = 0; i < BY_LbData.m_lisGiftBagReProp.Count; i++)
                            {
                                if (BY_LbData.m_lisGiftBagReProp[i].iPropID == 0)
                                {
                                    str_prop = str_prop + node.Money + "|";
                                }
                                else
                                {
                                    str_prop = str_prop + node.GetPropNum(BY_LbData.m_lisGiftBagReProp[i].iPropID) + "|";
                                }
                            }
                            BY_LbData.m_bTodayGetBagProp = true;
                            BY_LbHttpMsgReq.SendGetGiftBagReq(BY_LbData.m_iGiftID, str_prop);
                            break;
                        }
                    case GainType.RECEIVEMR:
                        {
                            //若要用于领取其它什么军衔奖励，需在此给ID赋值
                            SetVisible(false);
                            string str_prop = string.Empty;
                            // Stored for the shared state only; the request below does not take a
                            // gift ID.
                            BY_LbData.m_iGiftID = 7;

                            // Unlike NOBEL and MONTHCARD, there is no currency branch here: every
                            // entry, ID 0 included, is counted through GetPropNum.
                            for (int i = 0; i < BY_LbData.m_lisGiftBagReProp.Count; i++)
                            {
                                str_prop = str_prop + BY_LbData.GetLbPlayerNode().GetPropNum(BY_LbData.m_lisGiftBagReProp[i].iPropID) + "|";
                            }
                            BY_LbHttpMsgReq.SendReceiveMRAwardReq(str_prop);
                            break;
                        }
                    case GainType.LEVELGIFT:
                        {
                            // The first award in the matching level with ID 606, or with ID 309,
                            // 310 or 311, decides the outcome. The panel leaves through
                            // FleetingLeaveScene, a message box opens with a follow-up callback,
                            // and return skips the final SetVisible(false). With neither kind
                            // present the panel simply hides.
                            for (int i = 0; i < BY_LbData.m_lisLevelGiftBagInfo.Count; i++)
                            {
                                if (BY_LbData.m_lisLevelGiftBagInfo[i].iLevel == BY_LbData.m_iReceiveLevel)
                                {
                                    //是擂台开启道具
                                    for (int j = 0; j < BY_LbData.m_lisLevelGiftBagAwardInfo[i].Count; j++)
                                    {
                                        if (BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardId == 606)
                                        {
                                            FleetingLeaveScene();
                                            // Confirming this box runs HandlerOpenIntegralBox.
                                            BY_MessageBoxPanel.Instance.NormalBox("开启[fffa00]" + BY_PropManage.GetPropDes(BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardId).GetPropName() + "[-]可获得大量元宝，\n\n是否立即使用1金贝币开启？", HandlerOpenIntegralBox);
                                            return;
                                        }
                                        //判断是武器券
                                        else if (BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardId == 309 || BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardId == 310 || BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardId == 311)
                                        {
                                            FleetingLeaveScene();
                                            // Confirming this box runs HandlerEnterGame, the same
                                            // path the SIGN branch uses for new players.
                                            BY_MessageBoxPanel.Instance.NormalBox("恭喜获得[fffa00]" + BY_PropManage.GetPropDes(BY_LbData.m_lisLevelGiftBagAwardInfo[i][j].iAwardId).GetPropName() + "[-]\n\n有效时间:[fffa00]60分钟[-],立即前往体验!", HandlerEnterGame);
                                            return;
                                        }
                                    }
                                }
                            }
                            SetVisible(false);
                            break;
                        }
                    default:
                        {
                            SetVisible(false);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Passes straight to the knapsack panel's OpenIntegralBox through the lobby panel manager.
        /// </summary>
        private void HandlerOpenIntegralBox()
        {
            //打开擂台宝箱
            BY_LbMainMediator.Instance.GetLbPanelManager().m_lbKnapsackPanel.OpenIntegralBox();
        }

        /// <summary>
        /// 立即前往游戏
        /// </summary>
        private void HandlerEnterGame()
        {
            BY_LbMainMediator.Instance.GetLbPanelManager().m_lbWelfarePanel.ClosePanel();
            InsideMsgUtil.SendInsideMsg("ClickEnterGame", null);
        }
	}
}
