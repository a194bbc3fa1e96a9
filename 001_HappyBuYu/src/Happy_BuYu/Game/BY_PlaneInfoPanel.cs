/*
 * Runs the in-game overlay for seats and player info at the fishing table. It shows seat markers
 * and arrows for picking a seat, and a card with another player's name, rank, blood, money and up
 * to eight equipment icons. It also holds the gun-level buttons for the player's own seat, an
 * emote bubble for each seat, and floating labels for blood changes. Start gathers the inspector
 * sprites into lists indexed by seat, and every other method relies on those lists, so Start must
 * run before Init. Every click comes through OnClick, which routes it to seat selection, player
 * inspection or a gun-level change, and those send requests on the dispatcher keyed by the fish
 * child key.
 */
using System;
using System.Collections.Generic;
using PokerBase.UI;
using PokerCommon.BaseBusiness;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Game
{
	public class BY_PlaneInfoPanel : BasePanel
	{
		public const string DISPLAY_DETAIL_EQUIPMENT = "displayDetailEquipment"; //显示装备详情
		public const string CLOSE_DETAIL_EQUIPMENT = "closeDetailEquipment"; //关闭装备详情  
		public const string CLICK_PROP = "ClickProp";

		public static BY_PlaneInfoPanel instance;
		public UISprite weizhi1_spr;
		public UISprite weizhi2_spr;
		public UISprite weizhi3_spr;
		public UISprite weizhi4_spr;

		public UISprite arrow1_spr;
		public UISprite arrow2_spr;
		public UISprite arrow3_spr;
		public UISprite arrow4_spr;

		public UISprite playInfo_detail_mask;

		public UILabel change_tips;
		public UILabel zuowei_lab;
		public UILabel blood_change_lab;

		public UISprite playerInfo_spr;
		public UISprite player_spr;
		public UISprite mr_spr;
		public UISprite blood_spr;
		public UILabel blood_lab;
		public UILabel money_lab;
		public UILabel username_lab;
		public UITexture medal1_tex;

		public UISprite medal1_spr;
		public UISprite medal2_spr;
		public UISprite medal3_spr;
		public UISprite medal4_spr;
		public UISprite medal5_spr;
		public UISprite medal6_spr;
		public UISprite medal7_spr;
		public UISprite medal8_spr;

		public List<UISprite> m_listMedalSpr = new List<UISprite> ();
		public List<int> m_listMedalPropID = new List<int> ();
		public UITable	medal_table;

		public UISprite prop_des_spr;
		public UILabel	prop_des_lab;
		/// <summary>
		/// X offsets for the equipment description popup, indexed by the clicked icon's column
		/// (0–3). The X1 array is used when the inspected player's display position is 1 or 2, X2
		/// when it is 0, and X3 when it is 3.
		/// </summary>
		private int[] m_arrPropDesPosX1 = new int[]{-140,-71,-20,5};
		private int[] m_arrPropDesPosX2 = new int[]{-140,-71,-20,5};
		private int[] m_arrPropDesPosX3 = new int[]{-140,-71,-20,5};
		private UISprite upgradBg;
		private UISprite equipmentIcon;
		private UILabel equipmentInfo;
		private UISprite xinxin0;
		private UISprite xinxin1;
		private UISprite xinxin2;
		private UnityEngine.GameObject upgradeEff;
		private UITweener[] xinxin1Tween;
		private UITweener[] xinxin2Tween;
		private TweenAlpha upgradeTween;
		private TweenAlpha equipmentTween;

		public UISprite show_expression1_spr;
		public UISprite show_expression2_spr;
		public UISprite show_expression3_spr;
		public UISprite show_expression4_spr;
		private List<UISprite> m_lisShowExpressionSpr = new List<UISprite>();
		private List<UISprite> m_lisShowExpressBG = new List<UISprite>();
		private List<UILabel> m_lisTalkInfoLab = new List<UILabel>();
		/// <summary>
		/// Maps an incoming expression number 1–4 to the face sprite index: 1→4, 2→7, 3→5, 4→2.
		/// </summary>
		private int[] m_arrExpressionIndex = new int[]{4,7,5,2};
		/// <summary>
		/// Seconds left in the auto-seat countdown. TimeTips shows this value and then decrements
		/// it once per tick.
		/// </summary>
		private int m_iCurTime = 5;

		/// <summary>
		/// Sprite name that marks a seat as free. DisplayGunPos restores this name to show a seat
		/// and clears it to hide one, and OnClick uses that difference to choose between taking a
		/// seat and inspecting a player.
		/// </summary>
		private string m_orginWeiName = string.Empty;
		
		//按钮 ==================================
		public UIButton changegun_btn; //换炮列表
		public UIObject changelevel;   //换炮等级及加减速按钮
		public UIButton add_gunlevel_btn;
		public UIButton minus_gunlevel_btn;
		public UISprite add_gunlevel_gray_spr;
		public UISprite minus_gunlevel_gray_spr;			
		//按钮 ==================================

		public bool m_bLockOperation = false;
		/// <summary>
		/// Seat markers in seat order (index 0–3). They share their index with m_arrow,
		/// m_arrGunUIPosX and the emote lists.
		/// </summary>
		public List<UISprite> m_weizhi = new List<UISprite>();
		private List<UISprite> m_arrow = new List<UISprite>();
		/// <summary>
		/// Local X of the change-gun button and level bar for each of the four display positions.
		/// </summary>
		private float[] m_arrGunUIPosX = new float[]{-374.5f,-117.5f,119f,375.5f};

		/// <summary>
		/// Maps a table position to that player's display position. It is filled by AddPlayer.
		/// </summary>
		private Dictionary<int,int> m_dicMapDisplayPos = new Dictionary<int, int>();
		/// <summary>
		/// Table position (m_iTableNumExtra) of the player whose info card is open. It stays -1
		/// until a card has been shown, and OnClick uses it to index m_ArrSPlayers.
		/// </summary>
		private int m_iCurSelectPos = -1;
		/// <summary>
		/// Anchor X for each seat's emotes and blood tips. Init overwrites these defaults with
		/// positions projected from the gun camera.
		/// </summary>
		public static Vector3[] m_gPropListStartPos = new Vector3[]{new Vector3(-374f,-294f,0),new Vector3(-116f,-294f,0),new Vector3(120f,-294f,0),new Vector3(377f,-294f,0)};
		public static Vector3[] m_gPropListMovePos = new Vector3[]{new Vector3(-55f,95.26f,0),new Vector3(55f,95.26f,0),new Vector3(-110f,0,0),new Vector3(110f,0,0)};
		/// <summary>
		/// Filled in Start with the local positions of the four seat markers.
		/// </summary>
		public static Vector3 [] m_arrChangeGunPos = new Vector3[4];
		public static float m_fExpressionTime = 5;
		/// <summary>
		/// Time.time until which a second Escape press leaves the game. A value of 0 means no first
		/// press is pending.
		/// </summary>
		private float	m_fQuitClickTime	=	0;
		/// <summary>
		/// Last countdown value shown in the seat-change cooldown tip. It keeps repeated clicks
		/// within the same second from sending the same tip again.
		/// </summary>
		private int m_iLastTipsTime = 0;
		/// <summary>
		/// Cloned blood-change labels in creation order. BloodTipsFinal destroys them from the
		/// front.
		/// </summary>
		private Queue<GameObject> m_queSubTips = new Queue<GameObject>();

		/// <summary>
		/// Hides the panel and its sub-widgets, then builds the index-by-seat lists. The list order
		/// is what ties each sprite to its seat or slot number.
		/// </summary>
		public override void Start ()
		{
			base.Start ();

			changegun_btn.gameObject.SetActive (false);
			changelevel.gameObject.SetActive (false);
			change_tips.gameObject.SetActive (false);
			this.gameObject.SetActive (false);
			
			m_weizhi.Add(weizhi1_spr);
			m_weizhi.Add(weizhi2_spr);
			m_weizhi.Add(weizhi3_spr);
			m_weizhi.Add(weizhi4_spr);
			
			m_arrow.Add(arrow1_spr);
			m_arrow.Add(arrow2_spr);
			m_arrow.Add(arrow3_spr);
			m_arrow.Add(arrow4_spr);

			m_orginWeiName = weizhi1_spr.spriteName;

			playInfo_detail_mask.gameObject.SetActive(false);
			for(int i = 0;i < m_weizhi.Count;i++)
			{
				// Only the first four slots are written, one per seat marker.
				m_arrChangeGunPos[i] = m_weizhi[i].transform.localPosition;
			}

			m_listMedalSpr.Add (medal1_spr);
			m_listMedalSpr.Add (medal2_spr);
			m_listMedalSpr.Add (medal3_spr);
			m_listMedalSpr.Add (medal4_spr);
			m_listMedalSpr.Add (medal5_spr);
			m_listMedalSpr.Add(medal6_spr);
			m_listMedalSpr.Add(medal7_spr);
			m_listMedalSpr.Add(medal8_spr);
			// The table layout is turned off so that the manual grid below sets the icon
			// positions. The grid has 4 columns and 65 units between cells: slot 5 sits at
			// (33+1*65, -35-1*65) = (98, -100).
			medal_table.enabled = false;
			for(int i = 0; i < 8; i++)
			{
				m_listMedalSpr[i].gameObject.transform.localPosition = new Vector3(33+i%4*65,-35-i /4*65);
				this.AddClick(m_listMedalSpr[i].gameObject);
			}
			playerInfo_spr.gameObject.SetActive (false);
			prop_des_spr.gameObject.SetActive(false);

			m_lisShowExpressionSpr.Clear ();
			m_lisTalkInfoLab.Clear();
			m_lisShowExpressBG.Clear();

			m_lisShowExpressionSpr.Add (show_expression1_spr);
			m_lisShowExpressionSpr.Add (show_expression2_spr);
			m_lisShowExpressionSpr.Add (show_expression3_spr);
			m_lisShowExpressionSpr.Add (show_expression4_spr);
			for(int i = 0; i < 4; i++)
			{
				// Each emote sprite must have children named "talk_lab" and "expression_bg". Find
				// would return null otherwise, and GetComponent would then throw.
				UILabel talkLab=m_lisShowExpressionSpr[i].transform.Find("talk_lab").GetComponent<UILabel>();
				m_lisTalkInfoLab.Add(talkLab);
				m_lisShowExpressBG.Add(m_lisShowExpressionSpr[i].transform.Find("expression_bg").GetComponent<UISprite>());
				m_lisShowExpressionSpr[i].gameObject.SetActive(false);
			}
			blood_change_lab.gameObject.SetActive(false);
			// Slot 0 also carries a UITexture, so it can show the fashion gun texture instead of a
			// sprite.
			medal1_tex = medal1_spr.gameObject.GetComponent<UITexture>();

			add_gunlevel_gray_spr.gameObject.SetActive (false);
			minus_gunlevel_gray_spr.gameObject.SetActive (false);
		}

		/// <summary>
		/// Gives the base panel's fade for this panel: from alpha 0.1 to 1 over 0.5 seconds with
		/// ease-out.
		/// </summary>
		protected override bool SetAlphaTween (ref float startAlpha, ref float endAlpha, ref float duration, ref UITweener.Method method)
		{
			startAlpha = 0.1f;
			endAlpha = 1.0f;
			duration = 0.5f;
			method = UITweener.Method.EaseOut;
			return true;
		}

		/// <summary>
		/// Converts each gun's world position into UI coordinates that are centred on the screen
		/// and scaled to a 720-high layout. Example: on a screen 1080 pixels high, a gun at screen
		/// y=900 gives (900-540)/(1080/720) = 240.
		/// </summary>
		public void Init()
		{
			EnterScene();
			//设置位置
			for(int i = 0; i < 4; i++)
			{
				Vector3 obj1ScreenPos = BY_GameContain.Instance().m_gunCamera.GetComponent<Camera>().WorldToScreenPoint(BY_GunContain.m_arrGunPos[i]);
				float width = obj1ScreenPos.x - Screen.width/2;
				float height  = obj1ScreenPos.y - Screen.height/2;

				float distance = (float)Screen.height/720;
				m_gPropListStartPos[i] = new Vector3(width/distance, height/distance,0);
			}

			// All emote bubbles keep the first bubble's Y and take their seat's projected X.
			float tmp = (float)m_lisShowExpressionSpr [0].transform.localPosition.y;
			for(int i = 0; i < 4; i++)                                  
			{ 
				m_lisShowExpressionSpr[i].transform.localPosition = new Vector3(m_gPropListStartPos[i].x,tmp,0);
			}
			// The auto-seat countdown starts after 10 seconds and then ticks once per second.
			// HideAllArrow cancels it.
			InvokeRepeating("TimeTips",10,1);
		}
		
		/// <summary>
		/// Returns the seat picker to its initial look: every arrow is shown, every marker is at
		/// full alpha, and the "choose a seat" prompt is visible.
		/// </summary>
		public void Reset()
		{
			for(int i = 0; i < m_arrow.Count; i++)
			{
				DisplayArrow(i,true);
				m_weizhi[i].alpha = 1.0f;
			}
			zuowei_lab.text = "请选择座位";
			zuowei_lab.gameObject.SetActive(true);
			FleetingLeaveScene();
		}
		
		/// <summary>
		/// Records where a newly added table position is drawn. It reads the node from
		/// m_ArrSPlayers, so that slot must already hold a BY_GamePlayerNode.
		/// </summary>
		public void AddPlayer(int iPos)
		{
			JudgeCollider (iPos, true);
			m_dicMapDisplayPos[iPos] = (GDUtil.tableItem.m_ArrSPlayers[iPos] as BY_GamePlayerNode).m_iDisplayPos;
		}
		
		/// <summary>
		/// Closes the info card only when the player leaving is the one on display. iPos is
		/// compared with the stored table position.
		/// </summary>
		public void RemovePlayer(int iPos)
		{
			if(iPos == m_iCurSelectPos)
			{
				playerInfo_spr.gameObject.SetActive(false);
				playInfo_detail_mask.gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// Runs once seat picking is over: it hides the arrows, dims the markers to 0.37 alpha,
		/// hides the prompt and stops the auto-seat countdown.
		/// </summary>
		public void HideAllArrow()
		{
			for(int i = 0;i < m_arrow.Count;i++)
			{
				DisplayArrow(i,false);
				m_weizhi[i].alpha = 0.37f;
			}
			zuowei_lab.gameObject.SetActive(false);
			CancelInvoke("TimeTips");
		}

		/// <summary>
		/// When the player's current gun level is below 99, sends request 110 on the child
		/// dispatcher to ask for the maximum gun level at the player's table position.
		/// </summary>
		public void JudgeGunMax(int iTempMedalId)
		{
			BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
			BY_GameGlobalParam globalPara = GDUtil.globalParams as BY_GameGlobalParam;
			if(player.m_iCurGunLevel >= 99)
			{
				return;
			}
			GetMaxGunLevelReq req = new GetMaxGunLevelReq();
			req.cPos = (byte)player.m_iTableNumExtra;
			req.usMaxGunLevel = 0;
			DispatcherUtil.SendMsg(110, req, globalPara.m_strFishChildKey);

		}
		
		/// <summary>
		/// 显示入座
		/// </summary>
		/// <param name="iDisplayPos">显示位置及实际位置</param>
		public void DisplayGunPos(int iDisplayPos,bool bDisplay)
		{
			if(bDisplay)
			{
				m_weizhi[iDisplayPos].spriteName = m_orginWeiName;
			}
			else
			{
				m_weizhi[iDisplayPos].spriteName = string.Empty;
			}
		}
		
		/// <summary>
		/// 显示箭头
		/// </summary>
		/// <param name="iDisplayPos">显示位置</param>
		public void DisplayArrow(int iDisplayPos,bool bDisplay)
		{
			m_arrow[iDisplayPos].gameObject.SetActive(bDisplay);
		}

		/// <summary>
		/// Shows an animated face over a seat for 5 seconds. Expression numbers outside 1–4 are
		/// ignored, and a call with talkInfo returns before anything is shown. Example: expression
		/// 2 maps to face 7, so the sprite is "hlbu_dt_face7_1" and the animation prefix is
		/// "hlbu_dt_face7_".
		/// </summary>
		public void DisplayExpression(int iDisplayPos,int iExpressionIndex,string talkInfo = null)
		{
			Debug.Log ("DisPos:" + iDisplayPos + " expressIndex:" + iExpressionIndex + " talkInfo:" + talkInfo);
			if (iExpressionIndex < 1 || iExpressionIndex > 4)
				return;
			
			iExpressionIndex = m_arrExpressionIndex [iExpressionIndex - 1];
			
			//如果是文字
			if(talkInfo != null)
			{
				return;
			}
			//如果是表情
			else
			{
				m_lisTalkInfoLab[iDisplayPos].gameObject.SetActive(false);
				m_lisShowExpressionSpr[iDisplayPos].spriteName = "hlbu_dt_face" + iExpressionIndex + "_" + 1;
				UISpriteAnimation animation = m_lisShowExpressionSpr[iDisplayPos].GetComponent<UISpriteAnimation>();
				animation.enabled = true;
				animation.namePrefix = "hlbu_dt_face" + iExpressionIndex + "_";
				m_lisShowExpressionSpr[iDisplayPos].gameObject.SetActive(true);
				m_lisShowExpressBG[iDisplayPos].gameObject.SetActive(false);
			}
			
			// Invoke can only call a method by name with no arguments, so each seat has its own
			// hide method. Cancelling first restarts the 5-second timer when a new emote arrives
			// before the old one has hidden.
			if(iDisplayPos == 0)
			{
				CancelInvoke("HideExpression1");
				Invoke("HideExpression1",5);
			}
			else if(iDisplayPos == 1)
			{
				CancelInvoke("HideExpression2");
				Invoke("HideExpression2",5);
			}
			else if(iDisplayPos == 2)
			{
				CancelInvoke("HideExpression3");
				Invoke("HideExpression3",5);
			}
			else if(iDisplayPos == 3)
			{
				CancelInvoke("HideExpression4");
				Invoke("HideExpression4",5);
			}
		}

		/// <summary>
		/// Hides a seat's emote at once and cancels that seat's pending timed hide, so it cannot
		/// fire on a later emote.
		/// </summary>
		public void HideExpression(int iDisplayPos)
		{
			if(iDisplayPos == 0)
			{
				CancelInvoke("HideExpression1");
				HideExpression1();
			}
			else if(iDisplayPos == 1)
			{
				CancelInvoke("HideExpression2");
				HideExpression2();
			}
			else if(iDisplayPos == 2)
			{
				CancelInvoke("HideExpression3");
				HideExpression3();
			}
			else if(iDisplayPos == 3)
			{
				CancelInvoke("HideExpression4");
				HideExpression4();
			}
		}
		
		private void HideExpression1()
		{
			m_lisShowExpressionSpr[0].gameObject.SetActive(false);
		}
		
		private void HideExpression2()
		{
			m_lisShowExpressionSpr[1].gameObject.SetActive(false);
		}
		
		private void HideExpression3()
		{
			m_lisShowExpressionSpr[2].gameObject.SetActive(false);
		}
		
		private void HideExpression4()
		{
			m_lisShowExpressionSpr[3].gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Checks the click target in order: the mask, the level buttons, the change-gun button,
		/// then the equipment icons. Seat arrows and markers are checked only while
		/// m_bLockOperation is false.
		/// </summary>
		protected override void OnClick (GameObject go)
		{
			if(go == playInfo_detail_mask.gameObject)
			{
				OnClickMusic();
				// Clicking the dim mask outside the popups closes both the info card and the
				// gun-level controls.
				CloseDetailSprite();
				CloseChangeGunLevel();
				return;
			}
			if(go == add_gunlevel_btn.gameObject)
			{
				OnClickMusic();
				ChangeGunLevel(true);
				return;
			}
			if(go == minus_gunlevel_btn.gameObject)
			{
				OnClickMusic();
				ChangeGunLevel(false);
				return;
			}
			if(go == changegun_btn.gameObject)
			{
				OnClickMusic();
				CloseChangeGunLevel();
				BY_UIMediator.Instance.m_equipmentPanel.SetVisible(true);
				return;
			}
			for(int i = 0; i < 8; i++)
			{
				if(go == m_listMedalSpr[i].gameObject)
				{
					OnClickMusic();
					if (!prop_des_spr.gameObject.activeSelf)
					{
						prop_des_spr.gameObject.SetActive(true);
					}
					// Icons are laid out 4 per row, so i % 4 is the icon's column. It picks the
					// popup X, and the popup Y is set 150 below the icon.
					int iPos = i % 4;
					BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
					BY_GamePlayerNode ohterPlayerNode = gameTableItem.m_ArrSPlayers[m_iCurSelectPos] as BY_GamePlayerNode;
					// Prop 313 is the entry HandleSelectPlayer inserts for a fashion gun, so it
					// gets fixed text instead of a lookup in the equipment profiles.
					if(m_listMedalPropID[i] == 313)
					{
						prop_des_lab.text ="月卡礼包专属[fffa00]时装炮座";
					}
					else
					{
						prop_des_lab.text = GlobalVO.BY_EquipmentProfiles.GetEquipmentBaseAtt(m_listMedalPropID[i]).m_szExplain;
					}
					
					int iPosX = 0;
					if(ohterPlayerNode.m_iDisplayPos == 0)
					{
						iPosX = m_arrPropDesPosX2[iPos];
					}
					else if(ohterPlayerNode.m_iDisplayPos == 3)
					{
						iPosX = m_arrPropDesPosX3[iPos];
					}
					else
					{
						iPosX = m_arrPropDesPosX1[iPos];
					}
					
					prop_des_spr.transform.localPosition = new Vector3(iPosX,go.transform.localPosition.y-150,0);
					int width = prop_des_lab.width;
					// The popup background is sized to the label's width plus 30, and the label is
					// placed 15 in from the background's origin.
					prop_des_spr.width = width + 30;
					Debug.Log ("ohterPlayerNode.m_iDisplayPos" + ohterPlayerNode.m_iDisplayPos);
					prop_des_lab.transform.localPosition = new Vector3(15,0,0);
					break;
				}
				
			}

			if(m_bLockOperation)
				return;

			for(int i = 0; i < m_arrow.Count; i++)
			{
				if((GameObject)m_arrow[i].gameObject == go)
				{
					OnClickMusic();
					HandleSelectSeat(i);
					return;
				}
			}
			
			for(int i = 0; i < m_weizhi.Count; i++)
			{
				if((GameObject)m_weizhi[i].gameObject == go)
				{
					// A marker with a sprite name is a free seat, so clicking it requests that
					// seat. A marker with a cleared name belongs to a seated player, so clicking
					// it opens that player's info.
					if(m_weizhi[i].spriteName != string.Empty)
					{
						OnClickMusic();
						HandleSelectSeat(i);
						return;
					}
					else
					{
						OnClickMusic();
						HandleSelectPlayer(i);
						return;
					}
				}
			}
		}
		
		
		
		public void CloseDetailSprite()
		{
			if(playerInfo_spr.gameObject.activeSelf)
			{
				playerInfo_spr.gameObject.SetActive(false);
				playInfo_detail_mask.gameObject.SetActive(false);
			}
		}
		
		public void CloseChangeGunLevel()
		{
			if(changegun_btn.gameObject.activeSelf)
			{
				changegun_btn.gameObject.SetActive(false);
				changelevel.gameObject.SetActive(false);
				playInfo_detail_mask.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Sends purchase request 100 for one unit of prop 612 on the child dispatcher. It is
		/// static and touches no panel state.
		/// </summary>
		public static void ConfirmBuyAutoPick()
		{
			BuyPropReq req = new BuyPropReq();
			req.usBuyPropID = 612;
			req.usBuyPropNum = 1;
			DispatcherUtil.SendMsg (100, req, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
		}

		void Update()
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				HandleLeaveGame();
			}else if(Input.GetKeyDown(KeyCode.F10))
			{
				// The file name joins month, day, hour, minute and second with no separators, and
				// the file is saved on the desktop.
				string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop) + "\\" + System.DateTime.Now.Month + System.DateTime.Now.Day + System.DateTime.Now.Hour + System.DateTime.Now.Minute + System.DateTime.Now.Second + ".JPG";
				Application.CaptureScreenshot(path);
			}
		}
		
		/// <summary>
		/// Leaving needs two Escape presses within 2 seconds. The first press only shows a tip and
		/// sets the deadline. The second press sends the escape request, calls LockMsg on both
		/// dispatchers, sets the quit flag and returns to the lobby after 1 second.
		/// </summary>
		private void HandleLeaveGame()
		{
			if(m_fQuitClickTime > 0 && Time.time < m_fQuitClickTime)
			{
				BaseSendMsg.SendEscapeReq(0, GDUtil.globalParams.m_strKey);
				DispatcherUtil.GetDispatcher(GDUtil.globalParams.m_strKey).LockMsg();
				DispatcherUtil.GetDispatcher((GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey).LockMsg();
				
				BY_GameMain.m_bQuitAllGame = true;
				Invoke("DelayReturnLobby", 1);
			}
			else
			{
				m_fQuitClickTime = Time.time + 2;
				InsideMsgUtil.SendInsideMsg("tipsShow", "再次按下返回键退出", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
		}
		
		private void DelayReturnLobby()
		{
			Happy_BuYu.Common.GamePlatform.Instance().LeaveGameToLobby();
		}
		
		public void JudgeCollider(int iPos,bool bDisplay)
		{
		}
		
		/// <summary>
		/// 处理选择座位情况
		/// </summary>
		/// <param name="iDisplayPos">I display position.</param>
		private void HandleSelectSeat(int iDisplayPos)
		{
			CloseDetailSprite ();
			CloseChangeGunLevel ();
			BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
			BY_GameGlobalParam globalPara = GDUtil.globalParams as BY_GameGlobalParam;

			long nowTime = DateTime.UtcNow.Ticks / 10000 / 1000;
			long needTime = 5 - (nowTime - player.m_lastChangeSeatTime);
			
			if(needTime>0)
			{
				if(m_iLastTipsTime != needTime)
				{
					m_iLastTipsTime = (int)needTime;
					InsideMsgUtil.SendInsideMsg("tipsShow", "还需"+needTime+"秒才可换座", globalPara.m_strFishChildKey);
				}
				return;
			}
			
			SelectSeatReq req = new SelectSeatReq ();
			// The display index is sent as the seat number, with no extra cost.
			req.cSelectSeat = (sbyte)iDisplayPos;
			req.cCostMoney = 0; //耗费
			req.cPos = (byte)player.m_iTableNumExtra;			
			DispatcherUtil.SendMsg (98, req, globalPara.m_strFishChildKey);
		}

		/// <summary>
		/// 处理玩家选择
		/// </summary>
		/// <param name="iDisplayPos"></param>
		private void HandleSelectPlayer(int iDisplayPos)
		{
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
			if(!player.m_bAlreadySitedown)
			{
				return;
			}
			if(player.m_iDisplayPos < 0)
			{
				return;
			}
			if(player.m_iDisplayPos == iDisplayPos)
			{
				ExtensionUtil.SetLocalPositionX(changegun_btn.gameObject.transform,m_arrGunUIPosX[iDisplayPos]);
				ExtensionUtil.SetLocalPositionX(changelevel.gameObject.transform,m_arrGunUIPosX[iDisplayPos]);
				changegun_btn.gameObject.SetActive(!changegun_btn.gameObject.activeSelf);
				changelevel.gameObject.SetActive(!changelevel.gameObject.activeSelf);
				playInfo_detail_mask.gameObject.SetActive(changelevel.gameObject.activeSelf);
				return;
			}
			
			
			for(int i = 0; i < gameTableItem.m_ArrSPlayers.Length; i++)
			{
				if(gameTableItem.m_ArrSPlayers[i] == null)
				{
					continue;
				}
				if(gameTableItem.m_ArrSPlayers[i].m_iUserID == 0)
					continue;
				
				BY_GamePlayerNode ohterPlayerNode = gameTableItem.m_ArrSPlayers[i] as BY_GamePlayerNode;

				if(ohterPlayerNode.m_iDisplayPos != iDisplayPos)
				{
					continue;
				}
				
				// A positive max blood is also what keeps the blood fill division below from
				// dividing by zero.
				if(ohterPlayerNode.m_iMaxBlood <= 0)
				{
					continue;
				}

				//显示UI
				playerInfo_spr.gameObject.SetActive(false);
				prop_des_spr.gameObject.SetActive(false);


				playerInfo_spr.gameObject.SetActive(true);
				//昵称信息
				string strNickName = string.Empty;
				
				if(ohterPlayerNode.m_strNickName2.Length > 0)
				{
					strNickName = ohterPlayerNode.m_strNickName2;
				}
				else
				{
					if(player.m_iDisplayPos == iDisplayPos)
					{
						strNickName = ohterPlayerNode.m_strNickName;
					}
					else
					//只在其他人名显示
					{
						// Masks another player's name: spaces and nul characters are removed, and
						// the result is written back to the node. Then the first two and last two
						// characters are kept. Example: "ab cdef" becomes "abcdef", which is shown
						// as "ab**ef". A name of one character is shown unchanged.
						char[] nicnArr = ohterPlayerNode.m_strNickName.ToCharArray();
						List<char> listNickName = new List<char>();
						//转换字符
						for(int k = 0; k < nicnArr.Length; k++)
						{
							if(nicnArr[k] == ' ' || nicnArr[k] == '\0')
							{
								continue;
							}
							
							listNickName.Add(nicnArr[k]);
						}
						ohterPlayerNode.m_strNickName = new string(listNickName.ToArray());
						int length = ohterPlayerNode.m_strNickName.Length;
						strNickName = length < 2 ? ohterPlayerNode.m_strNickName : ohterPlayerNode.m_strNickName.Substring(0,2) + "**" + ohterPlayerNode.m_strNickName.Substring(length-2,2);
					}
				}
				
				username_lab.text = strNickName;
				
				//头像信息
				if(ohterPlayerNode.m_iHeadIcon > 0)
				{
					player_spr.spriteName = "hl_touxiang" + ohterPlayerNode.m_iHeadIcon;
				}
				else
				{
					player_spr.spriteName = "hl_touxiang1";
				}

				//军衔信息
				int miliaryRankLevel = GlobalVO.BY_MilitaryRankProfiles.GetMilitaryRankLevel(ohterPlayerNode.m_iMilitaryRankVal);
				
				if(miliaryRankLevel == 0)
				{
					mr_spr.gameObject.SetActive(false);
					// With no rank badge, the name moves left to -100 so it takes the badge's
					// place. With a badge it sits at -65.
					username_lab.gameObject.transform.localPosition = new Vector3(-100,20,0);
				}
				else
				{
					mr_spr.gameObject.SetActive(true);
					mr_spr.spriteName = "hl_tools_0" + miliaryRankLevel;
					username_lab.gameObject.transform.localPosition = new Vector3(-65,20,0);
				}

				//鱼血信息
				blood_spr.fillAmount = (float)ohterPlayerNode.m_iBlood/(float)ohterPlayerNode.m_iMaxBlood;
				blood_lab.text = ohterPlayerNode.m_iBlood.ToString() + "/" + ohterPlayerNode.m_iMaxBlood.ToString();
				
				money_lab.text = Math.Abs(ohterPlayerNode.m_iCurGlodNum).ToString();
				
				// The card is tracked by table position, not display position, because OnClick
				// indexes m_ArrSPlayers with this value.
				m_iCurSelectPos = ohterPlayerNode.m_iTableNumExtra;
				
				// Keeps one item per equipment type: the one with the highest prop id. Items with
				// no profile or with type NONE are skipped.
				Dictionary<GlobalVO.BY_EquipmentProfiles.EQUIPMENT_TYPE,UserWeapon> mapEquipment = new Dictionary<GlobalVO.BY_EquipmentProfiles.EQUIPMENT_TYPE,UserWeapon>();
				foreach(UserWeapon itemWeapon in ohterPlayerNode.m_equipmentWeapons)
				{
					if(GlobalVO.BY_EquipmentProfiles.GetEquipmentBaseAtt(itemWeapon.sPropID) == null)
						continue;
					GlobalVO.BY_EquipmentProfiles.EQUIPMENT_TYPE type = GlobalVO.BY_EquipmentProfiles.GetEquipmentType(itemWeapon.sPropID);
					if(type == GlobalVO.BY_EquipmentProfiles.EQUIPMENT_TYPE.NONE)
						continue;
					if(mapEquipment.ContainsKey(type))
					{
						if(itemWeapon.sPropID > mapEquipment[type].sPropID)
						{
							mapEquipment[type] = itemWeapon;
						}
					}
					else
					{
						mapEquipment[type] = itemWeapon;
					}
				}

				List<UserWeapon> listEquipment = new List<UserWeapon>();
				// A positive fashion-skin time adds a prop-313 entry at the front, so it always
				// lands in slot 0, the slot that has a texture.
				if(ohterPlayerNode.m_iFashGunBaseSkinLastTime > 0)		//有时装月卡装备 特殊
				{
					UserWeapon	userWeapond = new UserWeapon();
					userWeapond.sPropID = 313;
					listEquipment.Add(userWeapond);
				}

				foreach(KeyValuePair<GlobalVO.BY_EquipmentProfiles.EQUIPMENT_TYPE, UserWeapon> kv in mapEquipment)
				{
					listEquipment.Add(kv.Value);
				}

				// Only the eight icon slots exist, so any further items are not shown.
				int iCount = listEquipment.Count;

				if(iCount > 8)
				{
					iCount = 8;
				}
				
				//大炮定位
				float moveY = 380;
				playerInfo_spr.transform.localPosition = new Vector3(m_arrow[iDisplayPos].transform.localPosition.x,moveY,0);
				// Prop ids are stored in slot order so that an icon click can look up its
				// description by slot index.
				m_listMedalPropID.Clear();
				//换装备
				for(int i2 = 0;i2 < iCount; i2++)
				{
					if(i2 == 0)
					{
						if(listEquipment[i2].sPropID == 313)		//时装
						{
							// Slot 0 switches between the fashion texture and a sprite. Each
							// branch clears the other, so stale art from an earlier card does not
							// show through.
							m_listMedalSpr[i2].spriteName = null;
							medal1_tex.mainTexture = AssetUtil.GetAsset(0, "Common/gun/Texture/hlby_tk_pao_dz_3") as Texture;
						}
						else
						{
							medal1_tex.mainTexture = null;
							m_listMedalSpr[i2].spriteName = "equipment_" + listEquipment[i2].sPropID;
						}
					}
					else
					{
						m_listMedalSpr[i2].spriteName = "equipment_" + listEquipment[i2].sPropID;
					}
					m_listMedalSpr[i2].gameObject.SetActive(true);
					m_listMedalPropID.Add(listEquipment[i2].sPropID);
				}
				
				//隐藏大炮
				for(int i2 = iCount; i2 < 8; i2++)
				{
					m_listMedalSpr[i2].gameObject.SetActive(false);
				}
				
				playInfo_detail_mask.gameObject.SetActive(true);
				break;
			}
		}
		
		/// <summary>
		/// 改变炮的等级
		/// </summary>
		private void ChangeGunLevel(bool bIsAddBet)
		{
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
			
			if(player.m_dicLogicGunStatus.ContainsKey((int)BY_GunBase.GunStatus.DIE))
			{
				return;
			}
			
			if(BY_GameContain.Instance().GetGun(player.m_iTableNumExtra).GetGunStatus() != BY_GunBase.GunStatus.NORMAL)
			{
				return;
			}
			
			long now = DateTime.UtcNow.Ticks / 10000;
			if(now - player.m_lastChangeBetTime < 1000)
			{
				return;
			}
			player.m_lastChangeBetTime = now;
			
			int curLevel = player.m_iCurGunLevel;
			
			if(bIsAddBet)
			{
				// Examples with max 22: level 12 becomes 17, rounded to 15. Level 20 gives 25,
				// which exceeds 22 with 20 % 5 = 0 and 22 % 5 = 2, so the result is 22. Level 22
				// gives 25, which exceeds 22 with 22 % 5 = 2, so it wraps to the table minimum.
				curLevel = player.m_iCurGunLevel + 5;
				curLevel = curLevel / 5 * 5;
				if(curLevel <= 5) //小于5从5开始算
				{
					curLevel = 5;
				}
				
				if(curLevel > player.m_iMaxGunLevel)
				{
					if((player.m_iCurGunLevel % 5) > 0)
					{
						curLevel = gameTableItem.m_iMinGunLev;
					}
					else if((player.m_iMaxGunLevel % 5) == 0)
					{
						curLevel = gameTableItem.m_iMinGunLev;
					}
					else
					{
						curLevel = player.m_iMaxGunLevel;
					}
				}
			}
			else
			{
				// Example: 12 drops to 10 and 10 drops to 5. A result below the table minimum
				// wraps to the maximum.
				if((player.m_iCurGunLevel % 5) > 0)
				{
					curLevel = player.m_iCurGunLevel - player.m_iCurGunLevel % 5;
				}
				else
				{
					curLevel = player.m_iCurGunLevel - 5;
				}
				if(curLevel < gameTableItem.m_iMinGunLev)
				{
					curLevel = player.m_iMaxGunLevel;
				}
			}

			Debug.Log ("change gun:" + curLevel +" cur:"+player.m_iCurGunLevel+ " max:"+player.m_iMaxGunLevel);
			UdpChangeGunReqDef req = new UdpChangeGunReqDef ();
			req.cPos = (byte)player.m_iTableNumExtra;
			// The level is sent as a byte, so values above 255 would not survive the cast.
			req.cChangGunLevel = (byte)curLevel;
			DispatcherUtil.SendMsg(9, req, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			
			DisabledButton();
		}
		
		//按钮冷却效果
		private void DisabledButton()
		{
			add_gunlevel_btn.collider.enabled = false;
			minus_gunlevel_btn.collider.enabled = false;
			
			add_gunlevel_gray_spr.gameObject.SetActive(true);
			minus_gunlevel_gray_spr.gameObject.SetActive(true);
			
			CancelInvoke("EnabledButton");
			Invoke("EnabledButton",1);
		}
		
		/// <summary>
		/// 启动加减速按钮
		/// </summary>
		private void EnabledButton()
		{
			add_gunlevel_btn.collider.enabled = true;
			minus_gunlevel_btn.collider.enabled = true;
			
			add_gunlevel_gray_spr.gameObject.SetActive(false);
			minus_gunlevel_gray_spr.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// 倒计时自动入座
		/// </summary>
		private void TimeTips()
		{
			if(m_iCurTime <= 0)
			{
				for(int i = 0; i < m_weizhi.Count; i++)
				{
					if(m_weizhi[i].spriteName == string.Empty)
					{
						continue;
					}
					OnClick(m_weizhi[i].gameObject);
					break;
				}
				CancelInvoke("TimeTips");
			}
			
			zuowei_lab.text = "将在" + m_iCurTime + "秒后自动入座";
			m_iCurTime--;
		}
		
		/// <summary>
		/// Adds a coloured label for a change in the local player's blood, green with a "+" sign
		/// for gains and red for losses. The label starts at Y 150 above the seat anchor and drifts
		/// up 100 while fading out. A zero change, or a display position outside 0–3, shows
		/// nothing.
		/// </summary>
		public void AddBloodChangeTips(int iValue)
		{
			if(iValue == 0)
			{
				return;
			}
			
			BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
			if(player.m_iDisplayPos < 0 || player.m_iDisplayPos > 3)
			{
				return;
			}
			
			GameObject blood_change_tmp = Instantiate(blood_change_lab.gameObject) as GameObject;
			blood_change_tmp.SetActive(true);
			blood_change_tmp.transform.parent = blood_change_lab.gameObject.transform.parent;
			
			Vector3 StartPos = new Vector3(m_gPropListStartPos[player.m_iDisplayPos].x,150,0);
			blood_change_tmp.transform.localPosition = StartPos;
			
			blood_change_tmp.transform.localScale = blood_change_lab.transform.localScale;
			UILabel blood_lab_tmp = blood_change_tmp.GetComponent<UILabel>();
			if(iValue > 0)
			{
				blood_lab_tmp.color = new Color(0,255,0);
				blood_lab_tmp.text = "+" + iValue;
			}
			else
			{
				blood_lab_tmp.color = new Color(255,0,0);
				blood_lab_tmp.text = iValue.ToString();
			}

			TweenAlpha ta = blood_change_tmp.AddComponent<TweenAlpha>();
			ta.from = 1;
			ta.to = 0;
			// When the fade finishes, it calls BloodTipsFinal on this panel by name. That method
			// destroys the oldest queued label, which is the finishing one when labels finish in
			// the order they were made.
			ta.eventReceiver = this.gameObject;
			ta.callWhenFinished = "BloodTipsFinal";
			
			TweenPosition tp = blood_change_tmp.AddComponent<TweenPosition>();
			tp.from = StartPos;
			tp.to = StartPos + new Vector3(0,100,0);
			
			m_queSubTips.Enqueue(blood_change_tmp);
		}
		
		public void BloodTipsFinal()
		{
			if(m_queSubTips.Count > 0)
			{
				GameObject tmpBlood = m_queSubTips.Dequeue();
				GameObject.Destroy(tmpBlood);
			}
		}

		/// <summary>
		/// Sends StopAutoShot and stops the local gun. If the gun exists and its logic status
		/// includes FROZEN, the return to the lobby waits 1 second; otherwise it happens at once.
		/// </summary>
		private void StopShot()
		{
			InsideMsgUtil.SendInsideMsg ("StopAutoShot", null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			BY_GamePlayerNode gamePlayerNode = gameTableItem.m_ArrSPlayers[GDUtil.myPlay.m_iTableNumExtra] as BY_GamePlayerNode;
			BY_GunBase gun = BY_GameContain.Instance().GetGun(GDUtil.myPlay.m_iTableNumExtra);
			if(gun != null)
			{
				gun.StopShot();
			}
			if(gun != null && gamePlayerNode.m_dicLogicGunStatus.ContainsKey((int)BY_GunBase.GunStatus.FROZEN))
			{
				Invoke("DelayReturnLobby",1);
			}
			else
			{
				DelayReturnLobby();
			}
		}
	}

}
