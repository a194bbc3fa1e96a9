/*
 * Drives the activity panel: a ranking view with seven reward rows and the player's own rank, a
 * room-selection view with two rooms, share buttons, and web pages for the ranking and the rules.
 * The first SetVisible(true) only sends the activity rank request and sets m_bGetShareInfo; a
 * later call runs Init and activates the panel. Init's one-time part pads
 * BY_LbData.m_lisActivityRankInfo to seven entries from the local arrays and clones one row per
 * entry through ActivityRankInfo. Clicks are routed by comparing the clicked object with each
 * widget field, and share results return through OnGameShareHandler.
 */
namespace Happy_BuYu.Lobby
{
    using global::Common.Panel;
    using Happy_BuYu.GlobalVO;
    using PokerBase.UI;
    using PokerCommon.Util;
    using System;
    using UnityEngine;
    using Utilities;

    public class BY_LbActivityRoomPanel : BasePanel, IWebViewClose
    {
        private bool m_bInit;
        private bool m_bGetShareInfo;
        private long m_shareActiveTime;
        /// <summary>
        /// The five arrays are parallel, one entry per reward row: index i gives that row's rank
        /// limit, award ID, award count, m_arrRedBag text and placeholder name. InitRankInfo loops
        /// over m_arrRankNum.Length and indexes the others with the same i, so all five must keep
        /// the same length.
        /// </summary>
        private int[] m_arrRankNum = new int[] { 1, 2, 3, 10, 50, 200, 500 };
        /// <summary>
        /// Award ID 222 on the first three rows makes ActivityRankInfo show gun_tex instead of
        /// award_spr.
        /// </summary>
        private int[] m_arrAwardID = new int[] { 222, 222, 222, 1, 1, 1, 1 };
        private int[] m_arrAwardNum = new int[] { 10, 5, 2, 1000, 500, 100, 50 };
        private string[] m_arrRedBag = new string[] { "1000", "500", "200", "1-5", "1-5", "1-5", "1-5" };
        private string[] m_arrNickName = new string[] { "第一名需", "第二名需", "第三名需", "进入前10名需", "进入前50名需", "进入前200名需", "进入前500名需" };
        private BY_WebView m_webView;
        [HideInInspector]
        public UIButton close_btn;
        [HideInInspector]
        public UIButton rank_btn;
        [HideInInspector]
        public UIButton rule_btn;
        [HideInInspector]
        public UIButton room_a_btn;
        [HideInInspector]
        public UIButton room_b_btn;
        [HideInInspector]
        public UIButton share_btn;
        [HideInInspector]
        public UIButton match_btn;
        [HideInInspector]
        public UILabel level_a_lab;
        [HideInInspector]
        public UILabel level_b_lab;
        [HideInInspector]
        public UIObject ActivityRankView;
        [HideInInspector]
        public UIPanel ActivityRankList;
        [HideInInspector]
        public UIGrid ActivityRankGrid;
        [HideInInspector]
        public UIObject ActivityRank;
        [HideInInspector]
        public UIObject SelectRoomView;
        [HideInInspector]
        public UIObject eff_room_a_light;
        [HideInInspector]
        public UIObject eff_room_b_light;
        [HideInInspector]
        public TweenAlpha eff_a_light;
        [HideInInspector]
        public TweenAlpha eff_b_light;
        [HideInInspector]
        public UISprite wordBG_spr;
        [HideInInspector]
        public UILabel word_lab;
        [HideInInspector]
        public UIPanel share_PC;
        [HideInInspector]
        public UIPanel share_Mobile;
        [HideInInspector]
        public UISprite share_mask_spr;
        [HideInInspector]
        public UISprite share_tips_spr;
        [HideInInspector]
        public UIButton download_btn;
        [HideInInspector]
        public UIButton close_share_btn;
        [HideInInspector]
        public UIButton share0_btn;
        [HideInInspector]
        public UIButton share1_btn;
        [HideInInspector]
        public UISprite my_player_spr;
        [HideInInspector]
        public UILabel my_score_lab;
        [HideInInspector]
        public UILabel my_rank_lab;

        public override void Start()
        {
            base.Start();
            this.eff_room_a_light.gameObject.SetActive(false);
            this.eff_room_b_light.gameObject.SetActive(false);
            // Each room effect needs a child named light carrying a TweenAlpha, or this lookup
            // fails.
            this.eff_a_light = this.eff_room_a_light.transform.FindChild("light").GetComponent<TweenAlpha>();
            this.eff_b_light = this.eff_room_b_light.transform.FindChild("light").GetComponent<TweenAlpha>();
            // The tweens start disabled and rewound so OnHover can play them from the beginning.
            this.eff_a_light.enabled = false;
            this.eff_b_light.enabled = false;
            this.eff_a_light.ResetToBeginning();
            this.eff_b_light.ResetToBeginning();
            this.wordBG_spr.gameObject.SetActive(false);
            this.share_PC.gameObject.SetActive(false);
            this.share_Mobile.gameObject.SetActive(false);
            // ActivityRank is the template row that CreateRankObjInfo clones; it stays hidden and
            // each clone is activated on its own.
            this.ActivityRank.gameObject.SetActive(false);
            // share_mask_spr is registered here so OnClick receives its clicks and can close
            // share_PC.
            AddClick(this.share_mask_spr.gameObject);
            // The panel hides itself once set up; SetVisible(true) activates it again after the
            // rank request has been sent.
            base.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides all three share widgets. Init calls it when BY_LbData.m_iShareNum is above zero,
        /// so a positive share count keeps the share button hidden.
        /// </summary>
        public void ShareSuccess()
        {
            this.share_btn.gameObject.SetActive(false);
            this.share_tips_spr.gameObject.SetActive(false);
            this.share_Mobile.gameObject.SetActive(false);
        }

        protected override void OnClick(GameObject go)
        {
            if (go == this.close_btn.gameObject)
            {
                this.SetVisible(false);
                this.OnClickMusic();
            }
            else if (go == this.match_btn.gameObject)
            {
                this.OnClickMusic();
                // The room selection opens only inside the inclusive window from
                // m_iActivityRoomOpenTime to m_iActivityRoomCloseTime; a server time equal to
                // either bound counts as open.
                if (BY_GlobalData.g_iServerTime < BY_ActivityProfiles.m_iActivityRoomOpenTime)
                {
                    BY_TipsPanel.Instance.DisplayMainTips("活动未开始，敬请关注官方活动公告！");
                }
                else if (BY_GlobalData.g_iServerTime > BY_ActivityProfiles.m_iActivityRoomCloseTime)
                {
                    BY_TipsPanel.Instance.DisplayMainTips("活动已结束，敬请关注官方活动公告！");
                }
                else
                {
                    this.ActivityRankView.gameObject.SetActive(false);
                    this.SelectRoomView.gameObject.SetActive(true);
                }
            }
            else if (go == this.room_a_btn.gameObject)
            {
                this.OnClickMusic();
                // Each room button sends SpeEnterGame with its own room type; the panel stays as
                // it is.
                InsideMsgUtil.SendInsideMsg("SpeEnterGame", BY_GlobalData.SERVER_ROOM_TYPE.ROOM_RAINBOW_ISLAND);
            }
            else if (go == this.room_b_btn.gameObject)
            {
                this.OnClickMusic();
                InsideMsgUtil.SendInsideMsg("SpeEnterGame", BY_GlobalData.SERVER_ROOM_TYPE.ROOM_RAINBOW_ISLAND1);
            }
            else if (go == this.rank_btn.gameObject)
            {
                this.OnClickMusic();
                this.OpenRankWebView();
            }
            else if (go == this.rule_btn.gameObject)
            {
                this.OnClickMusic();
                this.OpenRuleWebView();
            }
            else if (go == this.share_btn.gameObject)
            {
                this.share_PC.gameObject.SetActive(true);
            }
            else if (go == this.share_mask_spr.gameObject)
            {
                this.share_PC.gameObject.SetActive(false);
            }
            else if (go == this.download_btn.gameObject)
            {
                PlatformAPI.OpenWebView("http://mm.game-portal.example", string.Empty, false);
            }
            else if (go == this.close_share_btn.gameObject)
            {
                this.share_Mobile.gameObject.SetActive(false);
            }
            else if (go == this.share0_btn.gameObject)
            {
                // Milliseconds on DateTime's scale, kept so OnGameShareHandler can measure how
                // long passed before the share result arrived.
                this.m_shareActiveTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
                // The platform layer gets this GameObject's name and the method name, so the
                // result comes back as a string in OnGameShareHandler. Only the first GameShare
                // argument differs between the two share buttons.
                PlatformAPI.SetCallBack(base.gameObject.name, "OnGameShareHandler");
                PlatformAPI.GameShare("2", "wx_share_1", "活动红包派送中，快来捕鱼一起抢", "周末捕鱼赢千元现金红包，快来一起玩吧", "http://www.game-portal.example/activity/weekend.html", "YOUR_SHARE_APP_ID", "YOUR_SHARE_APP_SECRET", "http://www.game-portal.example", "0");
            }
            else if (go == this.share1_btn.gameObject)
            {
                this.m_shareActiveTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
                PlatformAPI.SetCallBack(base.gameObject.name, "OnGameShareHandler");
                PlatformAPI.GameShare("4", "wx_share_1", "活动红包派送中，快来捕鱼一起抢", "周末捕鱼赢千元现金红包，快来一起玩吧", "http://www.game-portal.example/activity/weekend.html", "YOUR_SHARE_APP_ID", "YOUR_SHARE_APP_SECRET", "http://www.game-portal.example", "0");
            }
        }

        public void OnGameShareHandler(string strResult)
        {
            // strResult is split on |, and its second field must exist and parse as an integer, or
            // the index or int.Parse throws.
            string[] strArray = strResult.Split(new char[] { '|' });
            // A result of 1 sends the share request at once.
            if (int.Parse(strArray[1]) == 1)
            {
                BY_LbHttpMsgReq.SendActivityShareReq(BY_ActivityProfiles.m_iActivityId, BY_ActivityProfiles.m_iActivityPeriod);
            }
            else
            {
                long lNow = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
                // Any other result still counts when at least five whole seconds have passed since
                // the click. Started at 10000 ms and answered at 16500 ms gives 6500 ms, 6 s, and
                // sends; answered at 14999 ms gives 4 s and sends nothing.
                int iGap = (int) (lNow - this.m_shareActiveTime);
                int iGapSecond = iGap / 1000;
                if (iGapSecond >= 5)
                {
                    BY_LbHttpMsgReq.SendActivityShareReq(BY_ActivityProfiles.m_iActivityId, BY_ActivityProfiles.m_iActivityPeriod);
                }
            }
        }

        /// <summary>
        /// Hovering a room button shows its glow and plays the alpha tween forward. Leaving hides
        /// it and rewinds the tween, so the next hover replays from the start.
        /// </summary>
        protected override void OnHover(GameObject go, bool bState)
        {
            if (go == this.room_a_btn.gameObject)
            {
                this.eff_room_a_light.gameObject.SetActive(bState);
                this.eff_a_light.enabled = bState;
                if (bState)
                {
                    this.eff_a_light.PlayForward();
                }
                else
                {
                    this.eff_a_light.ResetToBeginning();
                }
            }
            else if (go == this.room_b_btn.gameObject)
            {
                this.eff_room_b_light.gameObject.SetActive(bState);
                this.eff_b_light.enabled = bState;
                if (bState)
                {
                    this.eff_b_light.PlayForward();
                }
                else
                {
                    this.eff_b_light.ResetToBeginning();
                }
            }
        }

        public void HandleWebStart()
        {
            // The web view state lives in the shared BY_LbData fields, with web type 3 for this
            // panel.
            BY_LbData.m_bWebViewStart = true;
            BY_LbData.m_iWebType = 3;
        }

        public void HandleWebClose(string content)
        {
            BY_LbData.m_bWebViewStart = false;
            // Removes the BY_WebView component added by OpenRankWebView or OpenRuleWebView and
            // drops the reference to it.
            UnityEngine.Object.Destroy(this.m_webView);
            this.m_webView = null;
        }

        public void OnWebViewClose(string result)
        {
        }

        public void OpenRankWebView()
        {
            string activityRankURL = BY_CenterServerManage.GetActivityRankURL();
            // The rank page gets the user ID and the token, after StringUtils.EraseZeroTail, as
            // query parameters; the rule page gets no user parameters.
            activityRankURL = activityRankURL + "?userId=" + BY_GlobalData.g_iUserID;
            activityRankURL = activityRankURL + "&userToken=" + StringUtils.EraseZeroTail(BY_GlobalData.g_szUserToken);
            BY_LbData.m_szWebContent = "关闭排行榜页面后继续游戏";
            // Each open adds a new BY_WebView to this GameObject and hands it this panel; 0x2d4
            // and 0x1d2 are passed through as given.
            this.m_webView = base.gameObject.AddComponent<BY_WebView>();
            this.m_webView.OpenWeb(activityRankURL, 0x2d4, 0x1d2, this);
        }

        private void OpenRuleWebView()
        {
            string activityRuleURL = BY_CenterServerManage.GetActivityRuleURL();
            BY_LbData.m_szWebContent = "关闭规则页面后继续游戏";
            this.m_webView = base.gameObject.AddComponent<BY_WebView>();
            this.m_webView.OpenWeb(activityRuleURL, 0x2d4, 0x1d2, this);
        }

        /// <summary>
        /// Hiding just deactivates. Showing depends on m_bGetShareInfo: while it is false the call
        /// only sends the rank request and leaves the panel hidden; once it is true each call runs
        /// Init and activates the panel.
        /// </summary>
        public void SetVisible(bool bVisible)
        {
            if (bVisible)
            {
                if (this.m_bGetShareInfo)
                {
                    this.Init();
                    base.gameObject.SetActive(true);
                }
                else
                {
                    this.SendGetShareInfo();
                }
            }
            else
            {
                base.gameObject.SetActive(false);
            }
        }

        private void SendGetShareInfo()
        {
            // The flag is set before the request goes out, so the next SetVisible(true) shows the
            // panel whether or not a response has been handled.
            this.m_bGetShareInfo = true;
            BY_LbHttpMsgReq.SendActivityRankReq(BY_ActivityProfiles.m_iActivityId, BY_ActivityProfiles.m_iActivityPeriod);
        }

        private void Init()
        {
            // m_bInit limits labels, share state, rank rows and the military notice to the first
            // Init; running that part again would clone a second set of rows.
            if (!this.m_bInit)
            {
                this.m_bInit = true;
                // Room attributes 3 and 4 supply the minimum gun levels shown on level_a_lab and
                // level_b_lab.
                this.level_a_lab.text = "炮台等级：" + BY_RoomProfiles.GetRoomAttri(3).m_iMinGunLev.ToString() + "级";
                this.level_b_lab.text = "炮台等级：" + BY_RoomProfiles.GetRoomAttri(4).m_iMinGunLev.ToString() + "级";
                if (BY_LbData.m_iShareNum > 0)
                {
                    this.ShareSuccess();
                }
                this.InitRankInfo();
                this.InitMyRankInfo();
                this.UpdateMilitaryRank();
            }
            // Every show returns to the ranking view, even if room selection was open when the
            // panel was hidden.
            this.ActivityRankView.gameObject.SetActive(true);
            this.SelectRoomView.gameObject.SetActive(false);
        }

        public void InitRankInfo()
        {
            for (int i = 0; i < this.m_arrRankNum.Length; i++)
            {
                // Entries missing from the list are appended from the local arrays. With 2 entries
                // already present, indices 2 to 6 get defaults, index 2 being rank 3 with 2
                // awards. A list longer than seven is shown only up to index 6.
                if ((i + 1) > BY_LbData.m_lisActivityRankInfo.Count)
                {
                    ActivityRankInfoDef item = new ActivityRankInfoDef {
                        iRankNum = this.m_arrRankNum[i],
                        iAwardNum = this.m_arrAwardNum[i],
                        szNickName = this.m_arrNickName[i]
                    };
                    BY_LbData.m_lisActivityRankInfo.Add(item);
                }
                // Each row reads BY_LbData.m_lisActivityRankInfo[i], so the padding above must
                // come before the row is created.
                this.CreateRankObjInfo(i);
            }
            // This only flags the grid; NGUI lays out the new children on the grid's next update.
            this.ActivityRankGrid.repositionNow = true;
        }

        public void InitMyRankInfo()
        {
            // A custom icon is used only while g_iIconInvalidTime is ahead of server time and the
            // index is positive, e.g. index 5 gives hl_touxiang5. Otherwise gender 0 gives
            // hl_touxiang2 and any other gender hl_touxiang1.
            if ((BY_GlobalData.g_iIconInvalidTime > BY_GlobalData.g_iServerTime) && (BY_GlobalData.g_iIconIndex > 0))
            {
                this.my_player_spr.spriteName = "hl_touxiang" + BY_GlobalData.g_iIconIndex;
            }
            else if (BY_GlobalData.g_iGender == 0)
            {
                this.my_player_spr.spriteName = "hl_touxiang2";
            }
            else
            {
                this.my_player_spr.spriteName = "hl_touxiang1";
            }
            this.my_rank_lab.text = BY_LbData.m_iMyRank.ToString();
            this.my_score_lab.text = BY_LbData.m_iMyScore.ToString();
        }

        private void CreateRankObjInfo(int iIndex)
        {
            ActivityRankInfo info = new ActivityRankInfo();
            // The clone comes from the hidden template, so it is activated before its widgets are
            // filled.
            GameObject go = (GameObject) UnityEngine.Object.Instantiate(this.ActivityRank.gameObject);
            go.SetActive(true);
            info.Init(go, iIndex, this.m_arrAwardID[iIndex], this.m_arrRedBag[iIndex]);
            // The row is placed under the template's parent. Setting transform.parent keeps the
            // world scale, so local scale is reset to one afterwards.
            go.transform.parent = this.ActivityRank.gameObject.transform.parent;
            go.transform.localScale = Vector3.one;
        }

        public void UpdateMilitaryRank()
        {
            RoomAttribute attri = BY_RoomProfiles.GetRoomAttri(4);
            // Only room attribute 4 is checked. When its minimum military rank level exceeds the
            // level derived from the player's rank value, the notice shows that rank's name with
            // the fixed suffix.
            if (attri.m_iMinMRLev > BY_MilitaryRankProfiles.GetMilitaryRankLevel(BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal))
            {
                this.wordBG_spr.gameObject.SetActive(true);
                this.word_lab.text = BY_MilitaryRankProfiles.GetMilitaryRankName(attri.m_iMinMRLev) + "军衔开启";
            }
            else
            {
                this.wordBG_spr.gameObject.SetActive(false);
            }
        }
    }
}
