/*
 * Builds and runs the lobby welfare panel, a side menu of up to five pages (daily sign-in, level
 * gifts, a discounted gift bag, a comment reward and a link to another game), each drawn by its
 * own view object. Start clones the menu template into five buttons and binds the views.
 * SetVisible builds the menu on the first show. The Display methods switch pages, but a view whose
 * bInit is false is filled first, either from cached data or by a server request, and its Init
 * method calls Display again when done. OnClick routes every button, prop cell and claim, and its
 * replies return through InitSignInfo, InitLevelGiftBagInfo and ReceiveLevelGiftBagSuccess.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using PokerBase.UI;
using PokerCommon.Util;
using PokerUtil;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Lobby
{  
	/// <summary>
	/// Panel subclass whose menu buttons, page views and prop cells all register through AddClick,
	/// so every tap arrives in the single OnClick override and is matched there by GameObject
	/// identity.
	/// </summary>
	public class BY_LbWelfarePanel : BasePanel
	{
		//Menu
        public UIButton close_btn;
        /// <summary>
        /// Template for the side menu: Start clones it once per entry and then hides it, so its
        /// local position is the anchor for the top entry.
        /// </summary>
        public UIButton menu_btn;
        private MenuButton sign_btn;
        private MenuButton leve_gift_btn;
        private MenuButton privilege_btn;
        private MenuButton comment_btn;
        private MenuButton more_game_btn;
        /// <summary>
        /// Entry whose highlight sprite is currently on; SetSelectedMenuState turns it off before
        /// moving the highlight to another entry.
        /// </summary>
        private MenuButton selected_btn;
        /// <summary>
        /// Local position of the template, copied in Start; RefreshMenu stacks the entries downward
        /// from it.
        /// </summary>
        private Vector3 m_vcMenu = Vector3.zero;
        /// <summary>
        /// Captions matched by index to the five buttons in the order Start adds them to
        /// m_listMenu: sign, level gift, privilege, comment, more games.
        /// </summary>
        private string[] m_lisMenuName = { "每日签到", "等级礼包", "特惠礼包", "好评送礼", "更多游戏" };
        /// <summary>
        /// Visible menu entries in display order. InitWelfare removes entries that do not apply and
        /// re-adds them at the end, so an entry that returns moves below the others; RefreshMenu
        /// repositions from this order.
        /// </summary>
        private List<MenuButton> m_listMenu = new List<MenuButton>();

        //Sign View
        private SignView signView;
        private LevelGiftView levelGiftView;
        private PrivilegeView privilegeView;
        private CommentView commentView;
        private MoreGameView moreGameView;

        /// <summary>
        /// Set on the first SetVisible(true) so InitWelfare runs only once from there; later
        /// refreshes go through RefreshComment or InitWelfareInfo.
        /// </summary>
        private bool m_Init;
        /// <summary>
        /// Set through the two-argument Display; when it is set, closing the panel opens the shop
        /// instead of just hiding the panel.
        /// </summary>
        private bool m_CloseToShop;
        /// <summary>
        /// Set by CloseSign; on the next close it makes OnClick try the month-card panel first and
        /// is cleared there.
        /// </summary>
        private bool m_CloseToMonthCard;


        /// <summary>
        /// Creates the five menu buttons, binds the five page views to children found by name under
        /// this panel, then hides the template and the whole panel so nothing shows until
        /// SetVisible(true).
        /// </summary>
        public override void Start()
        {

			// The base Start runs first, before the clones are registered through AddClick.
			base.Start();

            sign_btn = new MenuButton();
            leve_gift_btn = new MenuButton();
            privilege_btn = new MenuButton();
            comment_btn = new MenuButton();
            more_game_btn = new MenuButton();

            m_listMenu.Add(sign_btn);  
            m_listMenu.Add(leve_gift_btn);  
            m_listMenu.Add(privilege_btn);  
            m_listMenu.Add(comment_btn);  
            m_listMenu.Add(more_game_btn);
            m_vcMenu = menu_btn.gameObject.transform.localPosition;
            for (int i = 0; i < m_listMenu.Count; i++)
            {
                // Each button gets its own clone of the template and the caption with the same
                // index, so m_lisMenuName and this list must keep the same order.
                m_listMenu[i].Init(Instantiate(menu_btn.gameObject) as GameObject, m_lisMenuName[i]);
                m_listMenu[i].gameObject.transform.parent = menu_btn.gameObject.transform.parent;
                // Entries are spaced 60 units apart downward, for example i = 0 at the anchor and
                // i = 3 at 180 below it; the two-argument Vector3 leaves z at 0.
                m_listMenu[i].gameObject.transform.localPosition = m_vcMenu - new Vector3(0, i * 60);
                // The scale is reset after re-parenting so the clone matches its siblings
                // regardless of how parenting changed it.
                m_listMenu[i].gameObject.transform.localScale = Vector3.one;
                // Registers the clone so that its taps reach OnClick, where it is matched against
                // the five button fields.
                AddClick(m_listMenu[i].gameObject);
            }

            signView = new SignView();
            signView.Init(TransforUtil.GetBone("SignView", gameObject.transform).gameObject);

            levelGiftView = new LevelGiftView();
            levelGiftView.Init(TransforUtil.GetBone("LevelGiftView", gameObject.transform).gameObject);

            privilegeView = new PrivilegeView();
            privilegeView.Init(TransforUtil.GetBone("PrivilegeView", gameObject.transform).gameObject);

            commentView = new CommentView();
            commentView.Init(TransforUtil.GetBone("CommentView", gameObject.transform).gameObject);

            moreGameView = new MoreGameView();
            moreGameView.Init(TransforUtil.GetBone("MoreGameView", gameObject.transform).gameObject);

            // The template is only a source for clones, so it is hidden once they exist.
            menu_btn.gameObject.SetActive(false);
            gameObject.SetActive(false);

        }

        /// <summary>
        /// Fills the scale tween parameters through the ref arguments: 0.01 on both axes over 0.55
        /// s, linear, and returns true.
        /// </summary>
        protected override bool SetScaleTween(ref float scaleX, ref float scaleY, ref float duration,
                                          ref UITweener.Method method)
        {
            scaleX = 0.01f;
            scaleY = 0.01f;
            duration = 0.55f;
            method = UITweener.Method.Linear;
            return true;
        }


        /// <summary>
        /// Fills the alpha tween parameters: a fade from 0 to 1 over 0.55 s with ease-in-out, the
        /// same length as the scale tween, and returns true.
        /// </summary>
        protected override bool SetAlphaTween(ref float startAlpha, ref float endAlpha, ref float duration,
                                            ref UITweener.Method method)
        {
            startAlpha = 0.0f;
            endAlpha = 1.0f;
            duration = 0.55f;
            method = UITweener.Method.EaseInOut;
            return true;
        }

        /// <summary>
        /// Single show and hide switch used by every Display page method; the first show also
        /// builds the menu through InitWelfare.
        /// </summary>
        public void SetVisible(bool bVisible)
        {
            if (bVisible && !m_Init)
            {
                m_Init = true;
                InitWelfare();
            }


            if (bVisible)
            {
                // Showing goes through EnterScene and hiding through LeaveScene, inherited from
                // the panel base.
                EnterScene();
            }
            else
            {
                LeaveScene();
            }
        }

        /// <summary>
        /// Decides which menu entries are listed and which show a red dot. Each optional entry is
        /// removed and hidden when it does not apply, or re-added and shown when it applies but is
        /// missing, and RefreshMenu repacks the list after each change so it has no gaps.
        /// </summary>
        public void InitWelfare()
        {
            // The privilege gift is offered only when the platform flag is on, the player has no
            // purple star medal and no equipment 1015, and gift 3 is still available; any single
            // failing test hides the entry.
            if (!GamePlatform.Instance().m_bTeHuiLiBao || BY_LbData.GetLbPlayerNode().m_iPurpleStarMedal > 0 || BY_LbData.GetLbPlayerNode().GetEquipmentNum(1015) > 0 ||  ! BY_LbData.IsHaveGift(3))
            {
                m_listMenu.Remove(privilege_btn);
                privilege_btn.gameObject.SetActive(false);
                RefreshMenu();
            }
            else
            {
                if (!m_listMenu.Contains(privilege_btn))
                {
                    m_listMenu.Add(privilege_btn);
                    privilege_btn.gameObject.SetActive(true);
                    RefreshMenu();
                }
            }
            // A zero in the version profile turns the level gift page off completely.
            if(BY_VersionProfiles.m_iShowLevelGift==0)
            {
                m_listMenu.Remove(leve_gift_btn);
                leve_gift_btn.gameObject.SetActive(false);
                RefreshMenu();
            }
            else
            {
                if (!m_listMenu.Contains(leve_gift_btn))
                {
                    m_listMenu.Add(leve_gift_btn);
                    leve_gift_btn.gameObject.SetActive(true);
                    RefreshMenu();
                }
            }
            // Both dots are cleared first so each one ends up on only if a check below finds a
            // reason.
            sign_btn.point_spr.gameObject.SetActive(false);
            leve_gift_btn.point_spr.gameObject.SetActive(false);

            //红点
            if (BY_LbData.CanSign())
            {
                sign_btn.point_spr.gameObject.SetActive(true);
            }
            // Without server gift data the dot falls back on the static gift levels and the local
            // claim marks. For example, with gift levels {10, 20}, player level 15 and no key
            // "LevelGift_<userId>_10", the dot turns on.
            if (BY_LbData.m_lisLevelGiftBagInfo.Count == 0)
            {
                for (int i = 0; i < BY_GlobalData.g_arrLevelGifts.Length; i++)
                {
                    if (BY_LbData.m_pLbPlayerNode.m_iBuYuLevel >= BY_GlobalData.g_arrLevelGifts[i] && ! PlayerPrefs.HasKey("LevelGift_" + BY_GlobalData.g_iUserID + "_" + BY_GlobalData.g_arrLevelGifts[i]))
                    {
                        leve_gift_btn.point_spr.gameObject.SetActive(true);
                        break;
                    }
                }
            }
            else
            {
                // With server data, the dot shows when any gift is within the player's level and
                // still has iReceiveFlag 0, meaning unclaimed.
                for (int i = 0; i < BY_LbData.m_lisLevelGiftBagInfo.Count; i++)
                {
                    if (BY_LbData.m_pLbPlayerNode.m_iBuYuLevel >= BY_LbData.m_lisLevelGiftBagInfo[i].iLevel && BY_LbData.m_lisLevelGiftBagInfo[i].iReceiveFlag == 0)
                    {
                        leve_gift_btn.point_spr.gameObject.SetActive(true);
                        break;
                    }
                }
            }
           
            // The privilege dot simply follows whether its button is shown, so a listed privilege
            // entry always carries a dot; the comment and more-game entries below work the same
            // way.
            privilege_btn.point_spr.gameObject.SetActive(privilege_btn.gameObject.activeSelf);

            // The comment entry is listed only while the player node allows a comment.
            if(!BY_LbData.m_pLbPlayerNode.m_bCanComment)
            {
                m_listMenu.Remove(comment_btn);
                comment_btn.gameObject.SetActive(false);
                RefreshMenu();
            }
            else
            {
                if (!m_listMenu.Contains(comment_btn))
                {
                    m_listMenu.Add(comment_btn);
                    comment_btn.gameObject.SetActive(true);
                    RefreshMenu();
                }
            }
            comment_btn.point_spr.gameObject.SetActive(comment_btn.gameObject.activeSelf);

            // The more-game entry depends on the version profile; when it is off, the entry is
            // removed like the others.
            if (BY_VersionProfiles.MoreGameValid == false)
            {
                m_listMenu.Remove(more_game_btn);
                more_game_btn.gameObject.SetActive(false);
                RefreshMenu();
            }
            else
            {
                if (!m_listMenu.Contains(more_game_btn))
                {
                    m_listMenu.Add(more_game_btn);
                    more_game_btn.gameObject.SetActive(true);
                    RefreshMenu();
                }
            }
            more_game_btn.point_spr.gameObject.SetActive(more_game_btn.gameObject.activeSelf);
        }

        /// <summary>
        /// Packs the entries in m_listMenu at 60-unit steps below the anchor. Removed entries are
        /// hidden, so only the listed ones take up slots.
        /// </summary>
        private void RefreshMenu()
        {
            for (int i = 0; i < m_listMenu.Count;i++ )
            {
                m_listMenu[i].gameObject.transform.localPosition = m_vcMenu - new Vector3(0, i * 60);
            }
        }

        /// <summary>
        /// Re-runs the menu checks, which can drop the comment entry once m_bCanComment turns
        /// false, and then falls back to the sign page.
        /// </summary>
        public void RefreshComment()
        {
            InitWelfare();
            Display(WelfareType.Sign);
        }

        /// <summary>
        /// Moves the highlight background; the previous entry is checked for null, and for a null
        /// GameObject, before its highlight is turned off.
        /// </summary>
        private void SetSelectedMenuState(MenuButton menu_btn)
        {
            if (selected_btn != null && selected_btn.gameObject != null)
            {
                selected_btn.menu_bg_spr.gameObject.SetActive(false);
            }
            selected_btn = menu_btn;
            selected_btn.menu_bg_spr.gameObject.SetActive(true);
        }

        /// <summary>
        /// Records whether closing should lead to the shop, then shows the page; the flag stays set
        /// until a close uses it.
        /// </summary>
        public void Display(WelfareType welfareType,bool closeToShop)
        {
            m_CloseToShop = closeToShop;
            Display(welfareType);
        }

        /// <summary>
        /// Dispatches to the page method. Each page method either shows its view at once or starts
        /// filling it, and the fill path calls back here.
        /// </summary>
        public void Display(WelfareType welfareType)
        {
           switch (welfareType)
           {
                case WelfareType.Sign:
                    DisplaySign();
                    break;
                case WelfareType.LeveGift:
                   DisplayLeveGift();
                    break;
                case WelfareType.Privilege:
                    DisplayPrivilege();
                    break;
                case WelfareType.Comment:
                    DisplayComment();
                    break;
                case WelfareType.MoreGame:
                    DisplayMoreGame();
                    break;
            }
        }


        /// <summary>
        /// Shows the sign page when its data is current; otherwise it asks the server and marks the
        /// view as waiting so that InitSignInfo shows it when the data arrives.
        /// </summary>
        private void DisplaySign()
        {
            // The wait flag is cleared on every call, so a later InitSignInfo without a pending
            // request does not pop the page open.
            signView.bWaitForDisplay = false;
            // Sign data goes stale when the time since login exceeds the time that was left in the
            // sign month. For example, server time 5000 with login time 1000 gives 4000; if 3600
            // was left, the view is refilled.
            if(BY_GlobalData.g_iServerTime - BY_GlobalData.g_iLoginTime > BY_LbData.m_iSignMonthLastTime)
            {
                Debug.LogError("Sign ServerTime:" + BY_GlobalData.g_iServerTime + " loginTime:" + BY_GlobalData.g_iLoginTime + " monthLeft:" + BY_LbData.m_iSignMonthLastTime);
                signView.bInit = false;
            }
            if (signView.bInit)
            {
                // SetVisible comes first so the first show can build the menu before this page's
                // view is activated.
                SetVisible(true);
                signView.gameObject.SetActive(true);
                // Any prop description popup left from earlier is closed when the page opens.
                signView.goInformationGroup.SetActive(false);
                levelGiftView.gameObject.SetActive(false);
                privilegeView.gameObject.SetActive(false);
                commentView.gameObject.SetActive(false);
                moreGameView.gameObject.SetActive(false);
                SetSelectedMenuState(sign_btn);
                // Re-applies the signed and waiting states to the cells and the confirm button
                // every time the page is shown.
                SetSignState();
            }
            else
            {
                // The reply is expected to refill m_listDailySignInfo and reach InitSignInfo,
                // which then displays the page because of the flag set next.
                BY_LbHttpMsgReq.SendGetDailySignInfoReq();
                signView.bWaitForDisplay = true;
            }
        }

        /// <summary>
        /// Shows the level gift page, or builds it from the cached gift list, or requests the list
        /// when no list has been loaded yet.
        /// </summary>
        public void DisplayLeveGift()
        {
            if (levelGiftView.bInit)
            {
                SetVisible(true);
                signView.gameObject.SetActive(false);
                levelGiftView.gameObject.SetActive(true);
                levelGiftView.goInformationGroup.SetActive(false);
                privilegeView.gameObject.SetActive(false);
                commentView.gameObject.SetActive(false);
                moreGameView.gameObject.SetActive(false);
                SetSelectedMenuState(leve_gift_btn);
            }
            else
            {
                // The flag is set before InitLevelGiftBagInfo runs, so that method can call
                // Display again in the same call when the data is already cached.
                levelGiftView.bWaitForDisplay = true;
                if (BY_LbData.m_lisLevelGiftBagInfo.Count > 0)
                {
                    InitLevelGiftBagInfo();
                }
                else
                {
                    BY_LbHttpMsgReq.SendLevelGiftBagInfoReq();
                }
            }
        }

        /// <summary>
        /// The privilege, comment and more-game pages need no server data: their Init methods fill
        /// the view, set bInit and call Display again, so a second tap shows the page directly.
        /// </summary>
        private void DisplayPrivilege()
        {
            if (privilegeView.bInit)
            {
                SetVisible(true);
                signView.gameObject.SetActive(false);
                levelGiftView.gameObject.SetActive(false);
                privilegeView.gameObject.SetActive(true);
                commentView.gameObject.SetActive(false);
                moreGameView.gameObject.SetActive(false);
                SetSelectedMenuState(privilege_btn);
            }
            else
            {
                InitPrivilegeInfo();
            }
        }

        private void DisplayComment()
        {
            if (commentView.bInit)
            {
                SetVisible(true);
                signView.gameObject.SetActive(false);
                levelGiftView.gameObject.SetActive(false);
                privilegeView.gameObject.SetActive(false);
                commentView.gameObject.SetActive(true);
                moreGameView.gameObject.SetActive(false);
                SetSelectedMenuState(comment_btn);
            }
            else
            {
                InitCommentInfo();
            }
        }

        private void DisplayMoreGame()
        {
            if (moreGameView.bInit)
            {
                SetVisible(true);
                signView.gameObject.SetActive(false);
                levelGiftView.gameObject.SetActive(false);
                privilegeView.gameObject.SetActive(false);
                commentView.gameObject.SetActive(false);
                moreGameView.gameObject.SetActive(true);
                SetSelectedMenuState(more_game_btn);
            }
            else
            {
                InitMoreGameInfo();
            }
        }

        /// <summary>
        /// Full refresh: rebuilds the menu, refills the sign cells and the privilege view, and
        /// clears levelGiftView.bInit so the next level gift display re-applies the claim states to
        /// the existing cells.
        /// </summary>
        public void InitWelfareInfo()
        {
            InitWelfare();
            InitSignInfo();
            levelGiftView.bInit = false;
            SetPrivilegeInfo();
        }

        /// <summary>
        /// Fits the sign cell pool to m_listDailySignInfo: it grows the pool by cloning the
        /// template, fills one cell per day and hides the surplus, because cells are never
        /// destroyed.
        /// </summary>
        public void InitSignInfo()
        {
          
            // For example, with 28 cells and a 31-day list, 3 clones are added; with 31 cells and
            // a 30-day list, none are added and the last cell is hidden below.
            if(signView.m_lisSignProp.Count < BY_LbData.m_listDailySignInfo.Count)
            {
                int num = BY_LbData.m_listDailySignInfo.Count - signView.m_lisSignProp.Count;
                for (int i = 0; i < num; i++)
                {
                    GameObject temp = Instantiate(signView.m_goSignGoold) as GameObject;
                    temp.transform.parent = signView.m_goSignGoold.transform.parent;
                    temp.transform.localScale = Vector3.one * 0.8f;
                    // The first constructor argument is the next 1-based cell number, computed
                    // before the Add so it equals the new list count.
                    SignPropInfo propInfo = new SignPropInfo(signView.m_lisSignProp.Count + 1, temp);
                    signView.m_lisSignProp.Add(propInfo);
                    AddClick(temp);                
                }
            }
            int j = 0;
            for (; j < BY_LbData.m_listDailySignInfo.Count; j++)
            {
                // j counts days; after this loop it points at the first surplus cell, so the next
                // loop hides only cells beyond the list.
                signView.m_lisSignProp[j].InitProp(BY_LbData.m_listDailySignInfo[j].iPropID, BY_LbData.m_listDailySignInfo[j].iPropNum, j);
            }
            for (; j < signView.m_lisSignProp.Count; j++)
            {
                signView.m_lisSignProp[j].Hide();
            }
            signView.bInit = true;
            // Completes the request made by DisplaySign: once the cells are ready, the waiting
            // page is shown.
            if (signView.bWaitForDisplay)
            {
                Display(WelfareType.Sign);
            }
            
            AddClick(signView.confirm_btn.gameObject);
            // The month number comes from the device clock, not from the server's sign month.
            signView.sign_month_lab.text = DateTime.Now.Month + "月签到奖励";

            // Asks the table to lay out the cells again, since clones may have been added or
            // hidden.
            signView.SignPropTable.repositionNow = true;
        }

        /// <summary>
        /// Creates one gift cell per server entry the first time only, then syncs the claim state
        /// and red dot of every entry. Cells are matched to entries by index, so the gift info and
        /// award info lists must stay parallel and keep their order.
        /// </summary>
        public void InitLevelGiftBagInfo()
        {
            leve_gift_btn.point_spr.gameObject.SetActive(false);
            // Cells are created only when none exist, so a later, longer gift list does not add
            // cells.
            if (levelGiftView.m_lisLeveProp.Count == 0)
            {
                for (int i = 0; i < BY_LbData.m_lisLevelGiftBagInfo.Count; i++)
                {
                    GameObject temp = Instantiate(levelGiftView.m_goLeveGoold) as GameObject;
                    temp.transform.parent = levelGiftView.m_goLeveGoold.transform.parent;
                    temp.transform.localScale = Vector3.one;
                    temp.SetActive(true);
                    LevelInfo levelInfo = new LevelInfo(temp);
                    levelInfo.InitLevelInfo(BY_LbData.m_lisLevelGiftBagInfo[i], BY_LbData.m_lisLevelGiftBagAwardInfo[i]);
                    levelGiftView.m_lisLeveProp.Add(levelInfo);
                    // Both the claim button and each award icon are registered, because OnClick
                    // searches all of them to show claims and descriptions.
                    AddClick(levelInfo.confirm_btn.gameObject);
                    for (int j = 0; j < levelInfo.lisLevelAwardInfo.Count;j++ )
                    {
                        AddClick(levelInfo.lisLevelAwardInfo[j].gameObject);
                    }
                }
            }

            for (int i = 0; i < BY_LbData.m_lisLevelGiftBagInfo.Count; i++)
            {
                // Stores a local mark for every gift the server reports as claimed, under keys
                // like "LevelGift_123_10" for user 123 and level 10; InitWelfare reads these marks
                // when the server list is empty.
                if (BY_LbData.m_lisLevelGiftBagInfo[i].iReceiveFlag == 1 && !PlayerPrefs.HasKey("LevelGift_" + BY_GlobalData.g_iUserID + "_" + BY_LbData.m_lisLevelGiftBagInfo[i].iLevel))
                {
                    PlayerPrefs.SetInt("LevelGift_" + BY_GlobalData.g_iUserID + "_" + BY_LbData.m_lisLevelGiftBagInfo[i].iLevel, 1);
                    PlayerPrefs.Save();
                }

                // The dot is turned on for any gift within the player's level that is unclaimed;
                // it was turned off at the top of the method.
                if (BY_LbData.m_pLbPlayerNode.m_iBuYuLevel >= BY_LbData.m_lisLevelGiftBagInfo[i].iLevel && BY_LbData.m_lisLevelGiftBagInfo[i].iReceiveFlag == 0)
                {
                    leve_gift_btn.point_spr.gameObject.SetActive(true);
                }
                levelGiftView.m_lisLeveProp[i].SetStatus(BY_LbData.m_lisLevelGiftBagInfo[i].iReceiveFlag);            
            }
            levelGiftView.bInit = true;
            // Completes a DisplayLeveGift that was waiting for this data, possibly within the same
            // call stack.
            if (levelGiftView.bWaitForDisplay)
            {
                Display(WelfareType.LeveGift);
            }
            levelGiftView.LevelInfoTable.repositionNow = true;
        }

        /// <summary>
        /// The confirm button is registered here, so it only reacts after the page has been opened
        /// once.
        /// </summary>
        public void InitPrivilegeInfo()
        {
            SetPrivilegeInfo();
            AddClick(privilegeView.confirm_btn.gameObject);
            privilegeView.bInit = true;
            Display(WelfareType.Privilege);
        }

        public void InitCommentInfo()
        {
            AddClick(commentView.confirm_btn.gameObject);
            commentView.bInit = true;
            Display(WelfareType.Comment);
        }

        public void InitMoreGameInfo()
        {
            // The more-game text and button caption come from the version profile.
            moreGameView.InitInfo(BY_VersionProfiles.m_strMoreGameContent, BY_VersionProfiles.m_strMoreGameButton);
            AddClick(moreGameView.confirm_btn.gameObject);
            moreGameView.bInit = true;
            Display(WelfareType.MoreGame);
        }

        /// <summary>
        /// Shows what 100 more rank points would bring. When the rank level at the current value
        /// plus 100 is higher than the current level, it shows that rank's gun texture; otherwise
        /// it shows a fixed text label.
        /// </summary>
        private void SetPrivilegeInfo()
        {
            // For example, if the next rank starts within the next 100 points, the plus-100 value
            // falls into it and the gun path is taken.
            int rankLevel = BY_MilitaryRankProfiles.GetMilitaryRankLevel(BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal + 100);
            if (rankLevel > BY_MilitaryRankProfiles.GetMilitaryRankLevel(BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal))
            {
                privilegeView.gun_tex.gameObject.SetActive(true);
                // The texture is loaded through a path built from the next rank's equipment id.
                privilegeView.gun_tex.mainTexture = AssetUtil.GetAsset(0, "Common/gun/Texture/guntex_" + BY_MilitaryRankProfiles.GetMilitaryRank(rankLevel).iEquipmentId) as Texture;
                privilegeView.mr_val_lab.gameObject.SetActive(false);
            }
            else
            {
                privilegeView.gun_tex.gameObject.SetActive(false);
                privilegeView.mr_val_lab.gameObject.SetActive(true);
                privilegeView.mr_val_lab.text = "100军功";
            }
        }

        /// <summary>
        /// Handles a successful level gift claim for BY_LbData.m_iReceiveLevel. It updates that
        /// cell from the stored iReceiveFlag, writes the local claim mark, and recomputes the red
        /// dot across all gifts.
        /// </summary>
        public void ReceiveLevelGiftBagSuccess()
        {

            // The dot is cleared and then turned on again only if an unclaimed gift within the
            // player's level remains.
            leve_gift_btn.point_spr.gameObject.SetActive(false);
            for (int i = 0; i < BY_LbData.m_lisLevelGiftBagInfo.Count; i++)
            {

                if (BY_LbData.m_lisLevelGiftBagInfo[i].iLevel == BY_LbData.m_iReceiveLevel)
                {
                    levelGiftView.m_lisLeveProp[i].SetStatus(BY_LbData.m_lisLevelGiftBagInfo[i].iReceiveFlag);
                    PlayerPrefs.SetInt("LevelGift_" + BY_GlobalData.g_iUserID + "_" + BY_LbData.m_iReceiveLevel, 1);
                    PlayerPrefs.Save();
                }
                if (BY_LbData.m_pLbPlayerNode.m_iBuYuLevel >= BY_LbData.m_lisLevelGiftBagInfo[i].iLevel && BY_LbData.m_lisLevelGiftBagInfo[i].iReceiveFlag == 0)
                {
                    leve_gift_btn.point_spr.gameObject.SetActive(true);
                }
            }
        }

        protected override void OnClick(GameObject go)
        {
            // Closing has three outcomes in priority order: a pending month-card redirect, then a
            // pending shop redirect, then a plain hide.
            if (go == close_btn.gameObject)
            {
                OnClickMusic();
                if (m_CloseToMonthCard)
                {
                    m_CloseToMonthCard = false;
                    // When the month-card panel opens, this panel leaves through
                    // FleetingLeaveScene and a tracking event records the redirect; otherwise the
                    // panel simply hides.
                    if (signView.OpenMonthCardPanel())
                    {
                        // The event field and value depend on whether the player is new.
                        if (BY_GlobalData.g_iNewPlayer == 1)
                        {
                            BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD2, 24);
                        }
                        else
                        {
                            BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD3, 4);
                        }
                        FleetingLeaveScene();
                    }
                    else
                    {
                        SetVisible(false);
                    }
                }
                else if(m_CloseToShop)
                {
                    // The shop flag is cleared before the shop opens, so the next close hides the
                    // panel normally.
                    FleetingLeaveScene();
                    m_CloseToShop = false;
                    BY_LbMainMediator.Instance.GetLbPanelManager().HandleClickPanel(BY_LbPanelManager.LBPressType.CLICK_SHOP);
                }
                else
                {
                    SetVisible(false);
                }
            }
            else if (go == sign_btn.gameObject)
            {
                OnClickMusic();
                Display(WelfareType.Sign);
            }
            else if (go == leve_gift_btn.gameObject)
            {
                OnClickMusic();
                Display(WelfareType.LeveGift);
            }
            else if(go == privilege_btn.gameObject)
            {
                OnClickMusic();
                Display(WelfareType.Privilege);
            }
            else if (go == comment_btn.gameObject)
            {
                OnClickMusic();
                Display(WelfareType.Comment);
            }
            else if (go == more_game_btn.gameObject)
            {
                OnClickMusic();
                Display(WelfareType.MoreGame);
            }
            else if (go == signView.confirm_btn.gameObject)
            {
                OnClickMusic();
                BY_LbPlayerNode lbPlayer = BY_LbData.GetLbPlayerNode();
                // The claim is sent for the stored sign month; the reply is expected to update the
                // sign state through other handlers.
                BY_LbHttpMsgReq.SendReceiveDailySignAwardReq(BY_LbData.m_strSignMonth);
            }
            else if(go == privilegeView.confirm_btn.gameObject)
            {
                // Eligibility is checked again at purchase time because it may have changed since
                // the menu was built; if the player no longer qualifies, the entry is removed and
                // nothing is bought.
                if (!GamePlatform.Instance().m_bTeHuiLiBao || BY_LbData.GetLbPlayerNode().m_iPurpleStarMedal > 0 || BY_LbData.GetLbPlayerNode().GetEquipmentNum(1015) > 0 || !BY_LbData.IsHaveGift(3))
                {
                    m_listMenu.Remove(privilege_btn);
                    privilege_btn.gameObject.SetActive(false);
                    RefreshMenu();
                    return;
                }
                // Gift id 3 is stored for ConfirmBuy and for the reply handling to read.
                BY_LbData.m_iGiftID = 3;
                // Without a real-money top-up path, the price is paid in in-game money when the
                // balance covers it, confirmed through a box that calls ConfirmBuy. Otherwise a
                // top-up prompt appears, and it starts Infull only when the lobby top-up flag is
                // set.
                if (!GamePlatform.Instance().m_bRMBInfull)
                {
                    if(BY_LbData.m_pLbPlayerNode.m_iPokerMoney >= BY_LbData.m_iGiftBagPrice)
                    {
                        string content = "确定花费" + BY_LbData.m_iGiftBagPrice + "星贝币\n购买特惠礼包？";
                        global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox(content, ConfirmBuy,-1);
                    }
                    else if (GamePlatform.Instance().m_bJalberoLobbyInfull)
                    {
                        global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(0), GamePlatform.Instance().Infull,-1);
                    }
                    else
                    {
                        global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(0), -1);
                    }
                }
                else
                {
                    // The real-money path fills the top-up parameters for one fixed goods id,
                    // taking its price and top-up id from the platform, and starts the payment at
                    // once.
                    InfullParameter param = new InfullParameter();
                    param.iGoodID = 24716;
                    param.strGoodName = "特惠礼包";
                    param.iRMB = GamePlatform.Instance().GetPrice(24716);
                    param.iInfullID = GamePlatform.Instance().GetInfullId(24716);
                    GamePlatform.Instance().SetInfullParam(param);
                    GamePlatform.Instance().Infull();
                }
                // Every path that gets past the eligibility check plays the click sound and leaves
                // the panel, whether a box was shown or the payment started.
                OnClickMusic();
                FleetingLeaveScene();
            }
            else if(go == commentView.confirm_btn.gameObject)
            {
                OnClickMusic();
                OnComment();
            }
            else if (go == moreGameView.confirm_btn.gameObject)
            {
                OnClickMusic();
                OnMoreGame();
            }
            else
            {
                
                // Any other object is searched among the sign cells first and then among the level
                // gift buttons and award icons; each match returns early.
                for (int i = 0; i < signView.m_lisSignProp.Count; i++)
                {
                    if (go == signView.m_lisSignProp[i].goSignProp)
                    {
                        OnClickMusic();
                        PropDescription propdes = BY_PropManage.GetPropDes(signView.m_lisSignProp[i].iPropID);
                        if (propdes != null)
                        {
                            signView.goInformationGroup.SetActive(true);
                            // The description popup sits 0.25 to the right and 0.16 below the
                            // tapped cell in world units.
                            signView.goInformationGroup.transform.position = new Vector3(signView.m_lisSignProp[i].goSignProp.transform.position.x + 0.25f, signView.m_lisSignProp[i].goSignProp.transform.position.y - 0.16f, 0);
                            // Cancelling before Invoke restarts the 2 s auto-hide, so tapping
                            // another prop does not hide the new popup early.
                            CancelInvoke("HidePropDes");
                            Invoke("HidePropDes", 2.0f);
                            // Entries 1 and 2 of the prop description fill the two info lines.
                            signView.Info01_lab.text = propdes.strPropDepict[1];
                            signView.Info02_lab.text = propdes.strPropDepict[2];
                            signView.yellow_lab.text = propdes.GetPropName();
                        }
                        else if (signView.m_lisSignProp[i].iPropID == -1)
                        {
                            signView.goInformationGroup.SetActive(true);
                            signView.goInformationGroup.transform.position = new Vector3(signView.m_lisSignProp[i].goSignProp.transform.position.x + 0.25f, signView.m_lisSignProp[i].goSignProp.transform.position.y - 0.16f, 0);
                            CancelInvoke("HidePropDes");
                            Invoke("HidePropDes", 2.0f);
                            signView.yellow_lab.text = "神秘大礼盒";
                            signView.Info01_lab.text = string.Empty;
                            signView.Info02_lab.text = string.Empty;
                        }
                        else
                        {
                            // A cell whose prop has no description and is not the mystery box just
                            // closes the popup.
                            signView.goInformationGroup.SetActive(false);
                        }
                        return;
                    }
                }

                foreach(LevelInfo levelinfo in levelGiftView.m_lisLeveProp)
                {
                    if(go == levelinfo.confirm_btn.gameObject)
                    {
                        OnClickMusic();
                        // A level below the gift's level gets a message and no request.
                        if (BY_LbData.m_pLbPlayerNode.m_iBuYuLevel < levelinfo.iLevel)
                        {
                            global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox("未达到领取等级，先去游戏中提升等级吧", -1);
                            return ;
                        }
                        for (int j = 0; j < BY_LbData.m_lisLevelGiftBagInfo.Count; j++)
                        {
                            // The claim is sent only when the matching entry is still unclaimed,
                            // so tapping an already claimed gift sends nothing.
                            if (BY_LbData.m_lisLevelGiftBagInfo[j].iLevel == levelinfo.iLevel && BY_LbData.m_lisLevelGiftBagInfo[j].iReceiveFlag == 0)
                            {
                                BY_LbHttpMsgReq.SendReceiveLevelGiftBagReq(levelinfo.iLevel);
                                break;
                            }
                        }                       
                    }
                    else
                    {
                        foreach(LevelAwardInfo levelaward in levelinfo.lisLevelAwardInfo)
                        {
                            if (go == levelaward.gameObject)
                            {
                                OnClickMusic();
                                PropDescription propdes = BY_PropManage.GetPropDes(levelaward.iPropID);
                                if (propdes != null)
                                {
                                    levelGiftView.goInformationGroup.SetActive(true);
                                    levelGiftView.goInformationGroup.transform.position = new Vector3(levelaward.gameObject.transform.position.x + 0.25f, levelaward.gameObject.transform.position.y - 0.16f, 0);
                                    CancelInvoke("HidePropDes");
                                    Invoke("HidePropDes", 2.0f);
                                    // For prop 606 the first description entry holds both info
                                    // lines separated by a comma.
                                    if(levelaward.iPropID == 606)
                                    {
                                        string[] descParts = propdes.strPropDepict[1].Split(',');
                                        levelGiftView.Info01_lab.text = descParts[0];
                                        levelGiftView.Info02_lab.text = descParts[1];
                                    }
                                    else
                                    {
                                        levelGiftView.Info01_lab.text = propdes.strPropDepict[1];
                                        levelGiftView.Info02_lab.text = propdes.strPropDepict[2];
                                    }
                                    levelGiftView.yellow_lab.text = propdes.GetPropName();
                                }
                                else if (levelaward.iPropID == 0)
                                {
                                    levelGiftView.goInformationGroup.SetActive(true);
                                    levelGiftView.goInformationGroup.transform.position = new Vector3(levelaward.gameObject.transform.position.x + 0.25f, levelaward.gameObject.transform.position.y - 0.16f, 0);
                                    CancelInvoke("HidePropDes");
                                    Invoke("HidePropDes", 2.0f);
                                    levelGiftView.yellow_lab.text = levelaward.number_lab.text + "星贝点";
                                    levelGiftView.Info01_lab.text = "星贝平台的虚拟道具";
                                    levelGiftView.Info02_lab.text = "可在部分游戏中使用";
                                }
                                else
                                {
                                    levelGiftView.goInformationGroup.SetActive(false);
                                }
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Switches to the comment page, marks a comment trip as pending with a start time, and
        /// opens the external page; OnApplicationPause finishes the trip when the app resumes.
        /// </summary>
        public void OnComment()
        {
            Display(WelfareType.Comment);                                                                                                                                                                                       
            commentView.m_bComment = true;
            // Ticks count 100 ns units, so dividing by 10000 gives milliseconds.
            commentView.m_commentBeginTime = System.DateTime.UtcNow.Ticks / 10000;
            PlatformAPI.OpenApp("https://itunes.apple.com/cn/app/id1018142183");
        }

        // The app comes back from the comment page that OnComment opened: the comment award is asked for.
        void OnApplicationPause(bool bPause)
        {
            // Unity also calls this when the app pauses; only a resume with a pending comment trip
            // is handled.
            if (bPause || !commentView.m_bComment)
            {
                return;
            }
            commentView.m_commentEndTime = System.DateTime.UtcNow.Ticks / 10000;
            // Clearing the flag first means each comment trip triggers only one award request.
            commentView.m_bComment = false;
            // szCurrentNums as the gift bag claims send it: the user's count of each item the award
            // pays (gift 8's contents, the list the answer's handler pays from), money for prop 0.
            BY_LbData.m_iGiftID = 8;
            BY_LbPlayerNode node = BY_LbData.GetLbPlayerNode();
            string strProp = string.Empty;
            for (int i = 0; i < BY_LbData.m_lisGiftBagProp.Count; i++)
            {
                int iPropID = BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID;
                strProp = strProp + (iPropID == 0 ? node.Money : node.GetPropNum(iPropID)) + "|";
            }
            BY_LbHttpMsgReq.SendReceiveCommentAwardReq(BY_CenterServerManage.GetSubVersion(), strProp);
        }

        /// <summary>
        /// Opens the other game through its URL scheme when the device can handle that scheme, and
        /// otherwise falls back to the configured URL.
        /// </summary>
        public void OnMoreGame()
        {
            
            if (PlatformAPI.CanOpenApp(BY_VersionProfiles.m_strMoreGameScheme))
            {
                PlatformAPI.OpenApp(BY_VersionProfiles.m_strMoreGameScheme + "://" + BY_GlobalData.g_szUserName + ":" + BY_GlobalData.g_szPassword);
            }
            else
            {
                PlatformAPI.OpenApp(BY_VersionProfiles.m_strMoreGameUrl);
            }
        }

        /// <summary>
        /// Any press on a registered object closes both description popups, before OnClick shows a
        /// new one if the tap lands on a prop.
        /// </summary>
        protected override void OnPress(GameObject go, bool state)
        {
            signView.goInformationGroup.SetActive(false);
            levelGiftView.goInformationGroup.SetActive(false);
        }

        /// <summary>
        /// Builds the item counts for a bought gift bag, with a leading "0|" and then one count per
        /// gift item (money for prop 0). For example, items 0 and 5 with money 1000 and 3 of prop 5
        /// give "0|1000|3|".
        /// </summary>
        private void ConfirmBuy()
        {
            BY_LbPlayerNode lbPlayer = BY_LbData.GetLbPlayerNode();
            string strProp = "0|";
            for (int i = 0; i < BY_LbData.m_lisGiftBagProp.Count; i++)
            {
                if (BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID == 0)
                {
                    strProp = strProp + lbPlayer.Money + "|";
                }
                else
                {
                    strProp = strProp + lbPlayer.GetPropNum(BY_LbData.m_lisGiftBagProp[i].m_GiftBag.iPropID) + "|";
                }
            }
            // Sends the gift id and price stored by the privilege click, the current in-game
            // balance, the gift end time and the counts.
            BY_LbHttpMsgReq.BuyGiftBagReq(BY_LbData.m_iGiftID, BY_LbData.m_iGiftBagPrice, lbPlayer.m_iPokerMoney, BY_LbData.m_iGiftBagEndTime, strProp);
        }

        /// <summary>
        /// Opens the sign page automatically only when a sign-in is possible and g_bLoginSuccess is
        /// false, and records a tracking event whose field depends on whether the player is new.
        /// </summary>
        public void WhetherGuidance()
        {
            if (BY_LbData.CanSign() && !BY_GlobalData.g_bLoginSuccess)
            {
                Display(WelfareType.Sign);
                if (BY_GlobalData.g_iNewPlayer == 1)
                {
                    BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD2, 23);
                } 
                else
                {
                    BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD3, 3);
                }
            }
        }

        /// <summary>
        /// Marks the cells before m_iSignDay as signed. If signing is possible now, the cell at
        /// m_iSignDay waits for the sign-in, and the loop stops at the first cell in neither state.
        /// For example, m_iSignDay 3 with CanSign true gives cells 0 to 2 signed and cell 3
        /// waiting.
        /// </summary>
        public void SetSignState()
        {
            signView.Green_lab.text = BY_LbData.m_iSignDay.ToString();
            for (int i = 0; i < signView.m_lisSignProp.Count; i++)
            {
                if (i < BY_LbData.m_iSignDay)
                {
                    signView.m_lisSignProp[i].Signed();
                }
                else if (i == BY_LbData.m_iSignDay && BY_LbData.CanSign())
                {
                    signView.m_lisSignProp[i].SetWaitSign();
                }
                else
                {
                    break;
                }
            }
            // When signing is possible, the menu dot and the confirm button show; otherwise the
            // confirm button is swapped for a label.
            if (BY_LbData.CanSign())
            {
                sign_btn.point_spr.gameObject.SetActive(true);
                signView.confirm_btn.gameObject.SetActive(true);
                signView.confirm_lab1.gameObject.SetActive(false);
            }
            else
            {
                sign_btn.point_spr.gameObject.SetActive(false);
                signView.confirm_btn.gameObject.SetActive(false);
                signView.confirm_lab1.gameObject.SetActive(true);
            }
        }


        /// <summary>
        /// Only sets the flag; the month-card redirect happens at the next close in OnClick.
        /// </summary>
        public void CloseSign()
        {
            m_CloseToMonthCard = true;
        }

        public void ClosePanel()
        {
            SetVisible(false);
        }

        /// <summary>
        /// Called by name through Invoke, so renaming it breaks the 2 s auto-hide.
        /// </summary>
        private void HidePropDes()
        {
            signView.goInformationGroup.SetActive(false);
            levelGiftView.goInformationGroup.SetActive(false);
        }

        private void SignEnterGame()
        {
            InsideMsgUtil.SendInsideMsg("SpeEnterGame", BY_GlobalData.SERVER_ROOM_TYPE.ROOM_RAINBOW_ISLAND2);
        }

        /// <summary>
        /// Returns false when the cached sign data for the current sign month was loaded into the
        /// cells, and true when the server must be asked. Missing keys give empty strings from
        /// PlayerPrefs, which fail the length test.
        /// </summary>
        public bool CheckNeedDownLoadInfo()
        {
            string szSignMonth = PlayerPrefs.GetString("SignMonthNew" + BY_GlobalData.g_iUserID);
            if (szSignMonth == null || szSignMonth.Length < 7 || BY_LbData.m_strSignMonth.Length < 7)
            {
                return true;
            }
            // Only the first seven characters of both month strings are compared.
            if (BY_LbData.m_strSignMonth.Substring(0, 7) == szSignMonth.Substring(0, 7))
            {
                try
                {
                    // The cache holds a Base64 blob: one response header followed by iTotalDays
                    // fixed-size day records.
                    byte[] arrDailySignData = Convert.FromBase64String(PlayerPrefs.GetString("SignInfoNew" + BY_GlobalData.g_iUserID));
                    GetDailySignInfoResDef res = XConvert.ToObject<GetDailySignInfoResDef>(arrDailySignData);
                    int resSize = XConvert.GetObjectSize<GetDailySignInfoResDef>();
                    int UnitSize = XConvert.GetObjectSize<DailySignInfo>();
                    int offset = resSize;
                    int tempOffset = offset;
                    BY_LbData.m_listDailySignInfo.Clear();
                    // Records start right after the header and are UnitSize apart. For example, a
                    // 16-byte header and 12-byte records give offsets 16, 28 and 40.
                    for (int i = 0; i < res.iTotalDays; i++)
                    {
                        // A copy of the offset is passed by ref, so how far ToObject moves it
                        // cannot change the record stride.
                        tempOffset = offset;
                        DailySignInfo info = XConvert.ToObject<DailySignInfo>(arrDailySignData,ref tempOffset);
                        BY_LbData.m_listDailySignInfo.Add(info);
                        offset += UnitSize;
                    }
                    // The list was cleared and refilled above, so the cells are refitted to the
                    // cached days.
                    InitSignInfo();
                }
                catch(Exception e)
                {
                    // Any decode failure, such as bad Base64 or a short blob, makes the method
                    // report that a download is needed.
                    Debug.LogError("SignPanel Exc:" + e.Message);
                    return true;
                }
                return false;
            }
            return true;
        }

        private void OpenMilitaryRank()
        {
            global::Common.Panel.BY_MilitaryRankPanel.Instance.Display(BY_LbData.m_pLbPlayerNode.m_iMilitaryRankVal);
        }

        // 福利界面类型
        public enum WelfareType
        {
            /// <summary>
            /// Each value maps to one page method in Display's switch; values outside these five
            /// make Display do nothing.
            /// </summary>
            Sign,
            LeveGift,
            Privilege,
            Comment,
            MoreGame
        }
	}
}
