/*
 * Runs the fishing game's lottery panel: it shows how much lottery energy each room has built up,
 * lets the player pick a room and start a draw, spins a six-sector dial to the result the server
 * sends, then shows the prize. Start looks up child objects by path and caches them; SetVisible
 * and CallScaleTween refresh the view through UpdateLotteryCards, which also sets m_CurStatus to
 * WAIT_LEIJI or WAIT_BEGAN depending on whether the energy bar is full. A bottle click passes
 * level, energy and daily-count checks, then StartLotteryCard sends message 117 and waits for the
 * server. LotteryResult starts a repeating UpdateInner timer that moves the dial through its
 * speed-up, constant-speed and slow-down phases. When the dial stops, PopupAwardToPlayer and
 * DelayVisAward show the prize, notify other code, reset the state and hide the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Music;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
	/// <summary>
	/// 捕鱼界面，抽奖界面
	/// </summary>
	public class BY_ChooseLotteryPanel : PokerBase.UI.BasePanel 
	{
		/// <summary>
		/// Name of the inside message sent with the won prop ID and count once the dial stops.
		/// </summary>
		public const string LOTTERY_PROP_REACH_GUN = "LotteryPropReach";

		/// <summary>
		/// Phases of the dial timer. UpdateInner moves through them in declared order; DAIL_STOP
		/// makes each tick do nothing.
		/// </summary>
		public enum LUCKY_DAIL_STATUS
		{
			DAIL_STOP = 0,
			DIAL_SPEED_UP = 1, //转盘加速转到原先速度 匀加速
			DIAL_KEEP_MAX = 2, //转盘保持速度旋转三圈 匀速转三圈  
			DIAL_SPEED_OUT = 3, //转盘从原速匀减速到结束位置
			DIAL_RT_ANI = 4, //抽奖结束分配奖励动画
			DIAL_END = 5, // 奖励结束 开启所有东西
		};

		/// <summary>
		/// OnClick compares these with &lt;=, so declaration order matters: only WAIT_LEIJI and
		/// WAIT_BEGAN accept close, info, bottle and room clicks.
		/// </summary>
		private enum LotteryStatus
		{
			WAIT_LEIJI = 0,			//等待累积完
			WAIT_BEGAN = 1,			//等待开始
			WAIT_SERVER_WARD = 2,	//等待服务器返回抽奖结果
			WAIT_ROTATE_START = 3,	//服务器返回结果开始进行转奖
			OVER = 4,				//转奖结束
		};
		
		public UIPanel award_panel;
		public UIButton confirm_btn;
		public UIButton share_btn;
		public UITexture qr_code_tex;
		//领取的道具
		UISprite jl_prop_spr;
		UISprite qq_spr;
		UISprite wx_spr;

		private GameObject bottle_obj;
		//抽奖瓶子
		public UISprite angry_spr;
		//瓶子光效
		private GameObject eff_bottle_cj;
		//抽奖按钮
		public UIButton check_btn;
		public UIButton close_btn;
		//转盘开始动画 置顶
		private GameObject eff_lottery_end;
		private GameObject awardItem;
		//奖励转盘
		public UITexture zhuanpan;
		//转盘常亮效果
		private GameObject eff_zhuanpan_cj;
		//转盘常暗效果
		private GameObject eff_zhuanpan_ct;
		//累积遮罩效果 底层
		public UISprite mask_spr;

		//获奖 手选效果 左转去对应的奖励点  打开的时候防止上次抽奖的转奖前的瞬间
		public UISprite select_spr;

		
		/// <summary>
		/// Three award slots JL_1..JL_3, stored at indices 0..2 and index-aligned with
		/// m_listAwardPropNumLab. PopupAwardToPlayer uses slot 0 for general props, 1 for prop ID 1
		/// and 2 for prop ID 0.
		/// </summary>
		private List<GameObject> m_lisAwardObj = new List<GameObject>();
		private List<UILabel> m_listAwardPropNumLab = new List<UILabel>();
		/// <summary>
		/// Five room slots Room01..Room05. m_lisRoomSel and m_lisRoomUnSel hold each slot's
		/// [background, room] sprite pair at the same index.
		/// </summary>
		private List<GameObject> m_lisRoomObj = new List<GameObject>();
		private List<List<UISprite>> m_lisRoomSel = new List<List<UISprite>>();
		private List<List<UISprite>> m_lisRoomUnSel = new List<List<UISprite>>();
		
		//抽奖面板 按钮放大缩小
		TweenScale cjWordTweenScale;

		//转盘滚动状态
		LUCKY_DAIL_STATUS m_iDialStatus;

		//转盘当前的角度
		float m_fDialNowAngle;
		//转盘的角速度
		float m_fDialAngleSpeed;
		//当前的加速度
		float m_fDialRotAcc;
		//当前转过角度
		float m_fAllTurnAngle;
		//匀速转的圈数
		float m_fNeedTurnAngle;
		//服务器返回结果 表示转盘的标准位置
		int m_iTurnEndIndex;
		//转盘的从变速开始帧数
		int m_iFrameTm;

		/// <summary>
		/// One sprite and one label per dial sector. The index matches the server's result index
		/// and the first six entries of the room's lisPropID/lisPropNum.
		/// </summary>
		UISprite[] m_awardSprs = new UISprite[6];
		UILabel[] m_awardNum = new UILabel[6];

		/// <summary>
		/// Room type shown in each room slot, in ascending order, index-aligned with m_lisRoomObj.
		/// </summary>
		List<int> m_lisRoomType = new List<int>();
		/// <summary>
		/// Holds a room type, not a slot index. It is -1 until set from the global room type.
		/// </summary>
		int m_iSelectRoom = -1;

		LotteryStatus m_CurStatus;

		/// <summary>
		/// A field initializer, so this is read once when the panel is built. The bottle click
		/// handler reads GDUtil.tableItem again instead.
		/// </summary>
		BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
		
		/// <summary>
		/// Caches children by fixed hierarchy names, so a renamed child makes Find return null and
		/// the chained call throw. The panel starts hidden, with all award and share widgets off.
		/// </summary>
		public override void Start()
		{  
			base.Start();
			gameObject.SetActive(false);
			
			this.m_lisRoomObj.Clear();
			this.m_lisRoomSel.Clear();
			this.m_lisRoomUnSel.Clear();
			
			this.m_lisAwardObj.Clear();
			this.m_listAwardPropNumLab.Clear();

			qq_spr = share_btn.gameObject.transform.Find("qq_spr").GetComponent<UISprite>();
			wx_spr = share_btn.gameObject.transform.Find("wx_spr").GetComponent<UISprite>();

			// Indices 1..3 map to JL_1..JL_3; the prop sprite used for general props is taken from
			// the first slot.
			for(int i = 1; i < 4; i++)
			{
				GameObject temp_m_lisAwardObj = award_panel.gameObject.transform.Find("jiangli").Find("jiangli").Find("JL_" + i.ToString()).gameObject;
				UILabel temp_m_listAwardPropNumLab = temp_m_lisAwardObj.transform.Find("number").Find("jl_prop_lab").GetComponent<UILabel>();
				
				this.m_lisAwardObj.Add(temp_m_lisAwardObj);
				this.m_listAwardPropNumLab.Add(temp_m_listAwardPropNumLab);
				
				temp_m_lisAwardObj.gameObject.SetActive(false);
			}
			jl_prop_spr = this.m_lisAwardObj[0].transform.Find("jl_prop01_spr").GetComponent<UISprite>();

			qr_code_tex.gameObject.SetActive(false);
			confirm_btn.gameObject.SetActive(false);
			share_btn.gameObject.SetActive(false);
			award_panel.gameObject.SetActive(false);
			qq_spr.gameObject.SetActive(true);
			wx_spr.gameObject.SetActive(false);

			bottle_obj = this.transform.Find("bottle_obj").gameObject;

			eff_bottle_cj = bottle_obj.transform.Find("eff_CJ").gameObject;
			cjWordTweenScale = bottle_obj.transform.Find("word_spr").GetComponent<TweenScale>();
			cjWordTweenScale.enabled = false;

			// Builds the five room slots and their selected/unselected sprite pairs, in the same
			// order as m_lisRoomObj.
			for(int i = 1; i < 6; i++)
			{
				GameObject curGameObject = this.transform.Find("chooseRoom").Find("Room0" + i.ToString()).gameObject;
				UISprite tempSelectBGSpr = curGameObject.transform.Find("bgSelect_spr").GetComponent<UISprite>();
				UISprite tempSelectRoomSpr = curGameObject.transform.Find("roomSelect_spr").GetComponent<UISprite>();
				
				List<UISprite> lisSelect = new List<UISprite>();
				lisSelect.Add(tempSelectBGSpr);
				lisSelect.Add(tempSelectRoomSpr);
				
				UISprite temp_unSelectBGSpr = curGameObject.transform.Find("bgUnselect_spr").GetComponent<UISprite>();
				UISprite temp_unSelectRoomSpr = curGameObject.transform.Find("roomUnselect_spr").GetComponent<UISprite>();
				
				List<UISprite> lisUnSelect = new List<UISprite>();
				lisUnSelect.Add(temp_unSelectBGSpr);
				lisUnSelect.Add(temp_unSelectRoomSpr);
				
				this.m_lisRoomSel.Add(lisSelect);
				this.m_lisRoomUnSel.Add(lisUnSelect);
				this.m_lisRoomObj.Add(curGameObject);
			}

			eff_lottery_end = this.transform.Find("eff_kuang_xuanzhong").gameObject;

			awardItem = this.transform.Find("item").gameObject;

			// The six dial items item01..item06 fill m_awardSprs/m_awardNum at indices 0..5.
			for(int i = 0; i < 6; i++)
			{
				m_awardSprs[i] = awardItem.transform.Find("item0" + (i + 1).ToString()).Find("item01_spr").GetComponent<UISprite>();
				m_awardNum[i] = awardItem.transform.Find("item0" + (i + 1).ToString()).Find("num_lab").GetComponent<UILabel>();
			}

			//转盘相关
			eff_zhuanpan_cj = this.zhuanpan.gameObject.transform.Find("eff_CJ").gameObject;
			eff_zhuanpan_ct = this.zhuanpan.gameObject.transform.Find("eff_CT").gameObject;

			foreach(GameObject item in this.m_lisRoomObj)
			{
				AddClick(item);
			}
			
			AddClick(confirm_btn.gameObject);
			AddClick(share_btn.gameObject);
			AddClick(bottle_obj);
		}

		/// <summary>
		/// 设置tween范围
		/// </summary>
		protected override bool SetScaleTween(ref float scaleX, ref float scaleY, ref float duration, ref UITweener.Method method)
		{
			// Entrance tween values: scale 0.01 and a 0.55 s linear curve. SetAlphaTween uses the
			// same duration, so the fade from 0 to 1 ends together with the scale.
			scaleX = 0.01f;
			scaleY = 0.01f;
			duration = 0.55f;
			method = UITweener.Method.Linear;

			return true;
		}

		protected override bool SetAlphaTween(ref float startAlpha, ref float endAlpha, ref float duration, ref UITweener.Method method)
		{
			startAlpha = 0.0f;
			endAlpha = 1.0f;
			duration = 0.55f;
			method = UITweener.Method.EaseInOut;

			return true;
		}

		/// <summary>
		/// 通过缩放方式入场后的逻辑
		/// </summary>
		protected override void CallScaleTween(TweenScale tweenScale)
		{
			// Refreshes after the scale-in entrance. This brings back the effects that SetVisible
			// switched off while the panel was entering.
			base.CallScaleTween(tweenScale);
			UpdateLotteryCards();
		}

		/// <summary>
		/// Fills m_lisRoomType with the room types 1..19 that have lottery config, up to the five
		/// slots. For example, with keys 1, 3 and 4 it becomes [1,3,4] and slots 0..2 are used.
		/// Then it selects the current global room.
		/// </summary>
		public void InitRoomsLotteryInfo()
		{
			foreach(GameObject vRoomItem in this.m_lisRoomObj)
				vRoomItem.gameObject.SetActive(false);

			m_lisRoomType.Clear();
			int iRoomCnt = 0;
			for(int i = 1; i < 20; i++)
			{
				if(tableItem.m_dicRoomLotteryMap.ContainsKey(i))
				{
					SetRoomChoose(iRoomCnt, false);

					m_lisRoomType.Add(i);
					iRoomCnt++;

					if(iRoomCnt >= m_lisRoomObj.Count)
						break;
				}
			}

			m_iSelectRoom = (int)(GDUtil.globalParams as BY_GameGlobalParam).m_iRoomType;

			UpdateLotteryCards();
		}

		/// <summary>
		/// Sets the bottle fill to accumulated money divided by the selected room's requirement,
		/// clamped to 0..1. For example, 1500/3000 gives 0.5. Casting to float keeps the fraction.
		/// A fill of 1 is what allows a draw.
		/// </summary>
		public void UpdateLotteryPrecent()
		{
			if(!tableItem.m_dicRoomLotteryMap.ContainsKey(m_iSelectRoom))
			{ 
				return;
			}

			BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
			
			float fPrecent = (float)myPlay.m_iLotteryLeijiMoney/tableItem.m_dicRoomLotteryMap[m_iSelectRoom].iNeedLeijiMoney;
			if(fPrecent > 1.0f)
				fPrecent = 1.0f;
			else if(fPrecent < 0.0f)
				fPrecent = 0.0f;

			angry_spr.fillAmount = fPrecent;
		}

		/// <summary>
		/// Showing only acts when the panel is hidden. It refreshes, then turns all effects off
		/// until CallScaleTween refreshes again, and lowers background music to 0.1 if it is
		/// louder. Hiding restores the stored volume.
		/// </summary>
		public void SetVisible(bool bVisible)
		{
			if(bVisible)
			{
				if(!this.gameObject.activeSelf)
				{
					EnterScene();
					m_iSelectRoom = (int)(GDUtil.globalParams as BY_GameGlobalParam).m_iRoomType;
					UpdateLotteryCards();
					SetEffectActive(false);

					if(GlobalVO.BY_GlobalData.g_fGameMusicBgVolume > 0.1f)
						MusicManage.ChangeBgMusicVolum(0.1f);
				}
			}
			else
			{
				SetEffectActive(false);
				LeaveScene();

				MusicManage.ChangeBgMusicVolum(GlobalVO.BY_GlobalData.g_fGameMusicBgVolume);
			}
		}

		private void SetEffectActive(bool bActive)
		{
			eff_bottle_cj.SetActive(bActive);
			eff_zhuanpan_cj.SetActive(bActive);
			eff_zhuanpan_ct.SetActive(bActive);
		}
		
		//发信息开抽奖 服务器返回表示允许开始
		public void LotteryResult(int iResultIndex)
		{
			if(this.m_CurStatus == LotteryStatus.WAIT_SERVER_WARD)
			{
				this.m_CurStatus = LotteryStatus.WAIT_ROTATE_START;
				this.m_iTurnEndIndex = iResultIndex;
				OnBtnStartDial();
			}
		}

		//开始转盘
		private void OnBtnStartDial()
		{ 
			eff_bottle_cj.gameObject.SetActive(false);
			cjWordTweenScale.enabled = false;

			MusicManage.Play2DEffMusic("lottery/rotary_speed_up");
			m_iDialStatus = LUCKY_DAIL_STATUS.DIAL_SPEED_UP;
			
			m_iFrameTm = 0;
			m_fDialNowAngle = 0;
			m_fAllTurnAngle = 0;
			m_fDialAngleSpeed = 20.0f;
			// Speed-up covers resultIndex*60 + 540 degrees, with acceleration v²/(2·angle), so the
			// speed reaches 20 degrees per tick exactly at the end. For index 2 that is 660
			// degrees over 2·660/20 = 66 ticks. Together with 1080 degrees at constant speed and
			// 540 degrees of slow-down, the dial turns 2160 + 60·index degrees, leaving it at
			// sector index.
			m_fNeedTurnAngle = m_iTurnEndIndex*60 + 540.0f;
			m_fDialRotAcc = m_fDialAngleSpeed*m_fDialAngleSpeed/2/m_fNeedTurnAngle;
			
			// Each tick is about 21 ms; all frame counts in UpdateInner are counted in these
			// ticks.
			InvokeRepeating("UpdateInner", 0.021f, 0.021f);
		}
		private void UpdateInner()
		{
			if(m_iDialStatus == LUCKY_DAIL_STATUS.DAIL_STOP)
				return;
			
			if(m_iDialStatus == LUCKY_DAIL_STATUS.DIAL_SPEED_UP)
			{
				m_iFrameTm++;
				
				if(m_fAllTurnAngle < m_fNeedTurnAngle)
				{
					// Angle follows s = a·n²/2 from rest and is clamped to the target, so the last
					// step lands exactly on it.
					m_fAllTurnAngle = m_fDialRotAcc*m_iFrameTm*m_iFrameTm*0.5f;
					
					if(Mathf.Abs(m_fAllTurnAngle - m_fNeedTurnAngle) < 0.1f)
					{
						//速度加完了
						m_fAllTurnAngle = m_fNeedTurnAngle;
					}
					else if(m_fAllTurnAngle > m_fNeedTurnAngle)
					{
						m_fAllTurnAngle = m_fNeedTurnAngle;
					}
					
					SetLuckyDialLocalRotation(-m_fAllTurnAngle);
				}
				else
				{
					// The tick after the target is reached switches to constant speed: 1080
					// degrees, three turns at 20 degrees per tick, which is 54 ticks.
					MusicManage.Play2DEffMusicLoop("lottery/rotary_runing");
					m_iDialStatus = LUCKY_DAIL_STATUS.DIAL_KEEP_MAX;
					
					m_fDialNowAngle += m_fNeedTurnAngle;
					m_iFrameTm = 0;
					m_fAllTurnAngle = 0;
					m_fNeedTurnAngle = 360*3.0f;
					
					//不能被整除就有问题
					if((m_fNeedTurnAngle%m_fDialAngleSpeed) != 0)
					{
						Debug.Log("ERROR.ERROR.ERROR.ERROR m_fNeedTurnAngle%m_fDialAngleSpeed != 0");
					}
				}
			}
			//保持最大速度
			else if(m_iDialStatus == LUCKY_DAIL_STATUS.DIAL_KEEP_MAX)
			{
				if(m_fAllTurnAngle < m_fNeedTurnAngle)
				{
					m_fAllTurnAngle += m_fDialAngleSpeed;
					
					SetLuckyDialLocalRotation(-(m_fDialNowAngle + m_fAllTurnAngle));
				}
				else
				{
					m_iDialStatus = LUCKY_DAIL_STATUS.DIAL_SPEED_OUT;
					m_fAllTurnAngle = 0;
					m_iFrameTm = 0;
					m_fDialNowAngle += m_fNeedTurnAngle;
					m_fNeedTurnAngle = 540;
					m_fDialAngleSpeed = 20.0f;
					// A negative acceleration of -v²/(2·540) makes s = v·n + a·n²/2 reach 540
					// degrees exactly when the speed hits zero, after 54 ticks.
					m_fDialRotAcc = - m_fDialAngleSpeed*m_fDialAngleSpeed/2/m_fNeedTurnAngle;
				}
			}
			else if(m_iDialStatus == LUCKY_DAIL_STATUS.DIAL_SPEED_OUT)
			{
				m_iFrameTm++;
				if(m_fAllTurnAngle < m_fNeedTurnAngle)
				{
					m_fAllTurnAngle = (float)(m_fDialAngleSpeed*m_iFrameTm + m_fDialRotAcc*m_iFrameTm*m_iFrameTm*0.5f);
					
					if(Mathf.Abs(m_fAllTurnAngle - m_fNeedTurnAngle) < 0.1f)
					{
						//速度加完了
						m_fAllTurnAngle = m_fNeedTurnAngle;
					}
					else if(m_fAllTurnAngle > m_fNeedTurnAngle)
					{
						m_fAllTurnAngle = m_fNeedTurnAngle;
					}
					
					SetLuckyDialLocalRotation((float)(-(m_fDialNowAngle + m_fAllTurnAngle)));
				}
				else
				{
					MusicManage.Stop2DEffMusicLoop();

					m_fDialNowAngle += m_fNeedTurnAngle;
					
					m_iDialStatus = LUCKY_DAIL_STATUS.DIAL_RT_ANI;
					m_iFrameTm = 0;
				}
			}
			else if(m_iDialStatus == LUCKY_DAIL_STATUS.DIAL_RT_ANI)
			{
				// After the dial stops: at tick 15 the result sound plays and the highlight frame
				// appears, and from tick 110 (about 2.3 s) the sequence ends.
				m_iFrameTm++;
				if(m_iFrameTm == 15)
				{
					MusicManage.Play2DEffMusic("lottery/one_card");
					MusicManage.OtherResumeMusic("eff2dMusic", "lottery/one_card");
					eff_lottery_end.gameObject.SetActive(true);
				}
				
				if(m_iFrameTm >= 110)
				{
					m_iDialStatus = LUCKY_DAIL_STATUS.DIAL_END;
				}
			}
			else if(m_iDialStatus == LUCKY_DAIL_STATUS.DIAL_END)
			{
				// Marks the draw over and stops the repeating timer before the prize pops up.
				this.m_CurStatus = LotteryStatus.OVER;
				m_iDialStatus = LUCKY_DAIL_STATUS.DAIL_STOP;
				
				eff_lottery_end.gameObject.SetActive(false);
				
				CancelInvoke("UpdateInner");
				
				PopupAwardToPlayer();
			}
		}
		
		/// <summary>
		/// 弹出奖品给玩家
		/// </summary>
		private void PopupAwardToPlayer()
		 {
			BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
			//弹出奖励道具 
			if(m_iTurnEndIndex <= tableItem.m_dicRoomLotteryMap[m_iSelectRoom].lisPropID.Count)
			{
				int iPropID = (int)tableItem.m_dicRoomLotteryMap[m_iSelectRoom].lisPropID[m_iTurnEndIndex];
				int iPropNum = (int)tableItem.m_dicRoomLotteryMap[m_iSelectRoom].lisPropNum[m_iTurnEndIndex];
				
				int iIndex;
				
				string strAwardNum;
				if(iPropID == 0)
				{
					strAwardNum = iPropNum.ToString() + "波克点";
					iIndex = 2;
				}
				else if(iPropID == 1)
				{
					strAwardNum = iPropNum.ToString() + GlobalVO.BY_PropManage.GetPropDes(iPropID).GetPropName();
					iIndex = 1;
				}
				else 
				{
					strAwardNum = GlobalVO.BY_PropManage.GetPropDes(iPropID).GetPropName() + "X" + iPropNum.ToString();
					iIndex = 0;
				}

				if(iIndex == 0)
				{
					 
					jl_prop_spr.spriteName = "prop_" + iPropID ;
				} 

				
				MusicManage.Play2DEffMusic("lottery/one_card_1");

				m_listAwardPropNumLab[iIndex].text = strAwardNum;
				m_lisAwardObj[iIndex].gameObject.SetActive(true);


				award_panel.gameObject.SetActive(true);	

				// Tells other code in the fish child context which prop and count were won, then
				// shows the closing step after 1 s.
				InsideMsgUtil.SendInsideMsg(LOTTERY_PROP_REACH_GUN, 
				                            new object[]{iPropID, iPropNum}, 
				                            (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey); 
				this.Invoke("DelayVisAward", 1);
			}
		}
		
		/// <summary>
		/// 抽奖结束
		/// </summary>
		private void DelayVisAward()
		{  
			// Called twice for big prizes (prop 0 with at least 20000, prop 1, or prop 222; &&
			// binds before ||). The first call shows the confirm and share buttons and schedules
			// itself again in 8 s. The second call, with the buttons active, falls through to
			// cleanup.
			int iPropID = (int)tableItem.m_dicRoomLotteryMap[m_iSelectRoom].lisPropID[m_iTurnEndIndex];
			int iPropNum = (int)tableItem.m_dicRoomLotteryMap[m_iSelectRoom].lisPropNum[m_iTurnEndIndex];
			if(iPropID == 0 && iPropNum >= 20000 || iPropID == 1 || iPropID == 222)
			{
				if(!this.confirm_btn.gameObject.activeSelf)
				{
					this.confirm_btn.gameObject.SetActive(true);
					this.share_btn.gameObject.SetActive(true);
					
					//8秒后自动关闭
					this.Invoke("DelayVisAward", 8);
					
					return;
				}
			}
			
			this.confirm_btn.gameObject.SetActive(false);
			this.share_btn.gameObject.SetActive(false);

			foreach(GameObject item in this.m_lisAwardObj)
			{   
				if(item.gameObject.activeSelf)
				{
					item.gameObject.SetActive(false); 
				}
			}  
			// Cleanup resets the status, puts the dial back to 0 degrees and hides the panel.
			this.m_CurStatus = LotteryStatus.WAIT_LEIJI;
			 
			//还原初始转角度
			SetLuckyDialLocalRotation(0);
			award_panel.gameObject.SetActive(false);
			SetVisible(false);
		}
		
		private void DelayGameShare()
		{
			// Registers OnGameShareHandler on this object's name as the platform callback before
			// starting the share.
			PlatformAPI.SetCallBack(this.gameObject.name, "OnGameShareHandler");
			
			PlatformAPI.GameShare("4", "wx_share_1", 
			                      "“手气最佳”都弱爆了，看我如何人品大爆发！", "“手气最佳”都弱爆了，看我如何人品大爆发！", 
			                      "http://www.fishgame.example/ks/share.html?t=3", "YOUR_WX_APP_ID", 
			                      "YOUR_WX_APP_SECRET", "http://www.fishgame.example", "0");
		} 
		
		protected override void OnClick(GameObject go)
		{
			// Confirm and share both cancel the pending timed close and run it at once. The
			// buttons are active then, so it goes straight to cleanup.
			if(go == this.confirm_btn.gameObject)
			{
				this.CancelInvoke("DelayVisAward");
				DelayVisAward();
			}
			else if(go == this.share_btn.gameObject)
			{
				this.CancelInvoke("DelayVisAward");
				DelayVisAward();

				// Share also opens the address returned by GetQzoneURL(3).
				Application.OpenURL(GlobalVO.BY_CenterServerManage.GetQzoneURL(3));
			}
			else if(go == close_btn.gameObject) //关闭
			{
				if(m_CurStatus <= LotteryStatus.WAIT_BEGAN)
				{
					SetVisible(false);
					OnClickMusic();
				}
			}
			else if(go == check_btn.gameObject) //查看可能奖励
			{
				if(m_CurStatus <= LotteryStatus.WAIT_BEGAN)
				{
					OnClickMusic();
					
					//提示界面
					BY_UIMediator.Instance.m_lotteryInfoPanel.SetVisible(true);
				}
			}
			else if(go == bottle_obj.gameObject)
			{
				if(m_CurStatus <= LotteryStatus.WAIT_BEGAN)
				{
					OnClickMusic();

					BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
					BY_GameTableItem curTableItem = GDUtil.tableItem as BY_GameTableItem;
					// Checks run in order: experience level, full energy, then draws left today.
					// Each failing check shows a message and stops. Below the lottery level, any
					// accumulated money is still sent as a request for the current global room
					// type.
					if(myPlay.m_iCurExpLevel < curTableItem.m_iLotteryLevel)
					{ 
						//还没有达到可抽奖的级别
						if(myPlay.m_iLotteryLeijiMoney > 0)
						{
							this.SendLeijiLotteryMsg((int)(GDUtil.globalParams as BY_GameGlobalParam).m_iRoomType);
						}
						else
						{
							global::Common.Panel.BY_TipsPanel.Instance.DisplaySubTips("经验等级达到" + curTableItem.m_iLotteryLevel + "级，开启免费抽元宝");
						}
						
						return;
					}
					else if(angry_spr.fillAmount < 1.0f)
					{
						//能量没有满
						global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox("能量未满，去打鱼增加能量吧", 
						                                                   new GlobalVO.MessageCallBack(OnGoFish), -1);
						
						return;
					} 
					else if(myPlay.m_iTodayLotteryLeftCnt <= 0)
					{
						//提示
						int iMilitaryRank = GlobalVO.BY_MilitaryRankProfiles.GetMilitaryRankLevel(myPlay.m_iMilitaryRankVal);
						if(iMilitaryRank < 4)
						{
							global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox("今日抽奖次数已达上限\n升级少校军衔可提升每日抽奖次数",
							                                                   -1);
						}
						else
						{
							global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox("今日抽奖次数已达上限\n请明日再来",
							                                                   -1);
						}
						
						return;
					}

					int curMaxRoomType = -1;
					int curMaxPrecent = 0;
					
					
					int curOtherMaxRoomType = -1;
					int curOtherMaxPrecent = 0;
					
					bool bIsFindCurRoom = false;
					
					// Looks only at rooms listed after the selected one. A full room overwrites
					// curMaxRoomType, so the last full one wins; the first partly filled room is
					// kept. For example, with types [1,2,3], room 1 selected, money 2000, and
					// needs 1000 and 4000, room 2 is reported at 100%.
					for(int i = 0; i < m_lisRoomType.Count; i++)
					{
						if(m_lisRoomType[i] == m_iSelectRoom)
						{
							bIsFindCurRoom = true;
						}
						else if(bIsFindCurRoom)
						{ 
							float precent = (float)myPlay.m_iLotteryLeijiMoney/curTableItem.m_dicRoomLotteryMap[m_lisRoomType[i]].iNeedLeijiMoney;
							
							if(precent >= 1.0f)
							{
								curMaxRoomType = m_lisRoomType[i];
								curMaxPrecent = 100;
							}
							
							if(precent > 0 && precent < 1.0f && curOtherMaxRoomType == -1)
							{
								curOtherMaxRoomType = m_lisRoomType[i];
								curOtherMaxPrecent = (int)(precent*100);
							}
						}
					}
					
					
					// If another room has energy, the player confirms before StartLotteryCard
					// runs; otherwise the draw starts at once.
					if(curMaxRoomType > 0)
					{
						global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox("您在[fffa00]" + GlobalVO.BY_RoomProfiles.GetRoomName(curMaxRoomType) 
						                                                   + "[-]抽奖已累积" + curMaxPrecent + "%\n确定要继续抽奖吗?",  
						                                                   new GlobalVO.MessageCallBack(StartLotteryCard), -1);
					}
					else if(curOtherMaxRoomType > 0)
					{
						global::Common.Panel.BY_MessageBoxPanel.Instance.NormalBox("您在[fffa00]" + GlobalVO.BY_RoomProfiles.GetRoomName(curOtherMaxRoomType) 
						                                                   + "[-]抽奖已累积" + curOtherMaxPrecent + "%\n确定要继续抽奖吗?", 
						                                                   new GlobalVO.MessageCallBack(StartLotteryCard), -1);
					}
					else
					{
						StartLotteryCard();
					}
				}
			}
			else
			{
				if(m_CurStatus <= LotteryStatus.WAIT_BEGAN)
				{
					for(int i = 0; i < this.m_lisRoomObj.Count; i++)
					{
						if(go == this.m_lisRoomObj[i].gameObject)
						{ 
							//选取的卡号是不一样的 这里可以赋值不用重新请求
							if(m_iSelectRoom != m_lisRoomType[i])
							{
								OnClickMusic();
								
								m_iSelectRoom = m_lisRoomType[i];
								UpdateLotteryCards();
							}
							
							break;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Reuses the close-button path, so it only closes while the status allows closing.
		/// </summary>
		void OnGoFish()
		{
			OnClick(close_btn.gameObject);
		}
		
		private void StartLotteryCard()
		{
			// The guard matters because StartLotteryCard can run later from a message box
			// callback. WAIT_SERVER_WARD then blocks clicks and is the only state in which
			// LotteryResult acts.
			if(this.m_CurStatus == LotteryStatus.WAIT_BEGAN)
			{
				//开始抽卡片 请求累积
				SendLeijiLotteryMsg(m_iSelectRoom);
				
				//此时等待不可点击
				this.m_CurStatus = LotteryStatus.WAIT_SERVER_WARD;
			}
		}
		
		public void SendLeijiLotteryMsg(int iRoomType)
		{ 
			// Message 117 carries the room's bet as a byte; an unchecked byte cast keeps only the
			// low 8 bits of the bet.
			LeijiLotteryMsg protobuf = new LeijiLotteryMsg();
			protobuf.cMsgType = 117;
			int iRedio = GlobalVO.BY_RoomProfiles.GetRoomBet(iRoomType); 

			protobuf.cBetVlaue = (byte)iRedio;

			DispatcherUtil.SendMsg(117, protobuf,
				(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
		}
		
		
		
		private void UpdateLotteryCards()
		{ 
			
			// Does nothing if the selected room has no lottery config.
			if(!tableItem.m_dicRoomLotteryMap.ContainsKey(m_iSelectRoom))
			{ 
				return;
			}
			
			UpdateLotteryPrecent();
			
			for(int i = 0; i < this.m_lisRoomObj.Count && i < m_lisRoomType.Count; i++)
				this.m_lisRoomObj[i].gameObject.SetActive(true);
			
			for(int i = 0; i < m_lisRoomType.Count; i++)
			{
				if(m_iSelectRoom == m_lisRoomType[i])
				{
					SetRoomChoose(i, true);
					break;
				}
			}
			
			// Reads the first six prop entries of the room's config, so each list needs at least
			// six.
			for(int i = 0; i < 6; i++)
			{
				int iPropID = (int)tableItem.m_dicRoomLotteryMap[m_iSelectRoom].lisPropID[i];
				int iPropNum = (int)tableItem.m_dicRoomLotteryMap[m_iSelectRoom].lisPropNum[i];
				
				m_awardNum[i].text = iPropNum.ToString();

				m_awardSprs[i].spriteName = "prop_" + iPropID ;
			}
			
			// Status follows the energy bar: full enables the bottle effects and WAIT_BEGAN,
			// otherwise the dim dial effect is shown and the status is WAIT_LEIJI.
			this.m_CurStatus = LotteryStatus.WAIT_LEIJI;
			if(angry_spr.fillAmount >= 1.0f)
			{
				this.m_CurStatus = LotteryStatus.WAIT_BEGAN;

				eff_bottle_cj.gameObject.SetActive(true);
				cjWordTweenScale.enabled = true;

				eff_zhuanpan_cj.gameObject.SetActive(true);
				eff_zhuanpan_ct.gameObject.SetActive(false);
			}
			else
			{
				if(eff_bottle_cj.gameObject.activeSelf)
					eff_bottle_cj.gameObject.SetActive(false);

				if(cjWordTweenScale.enabled)
					cjWordTweenScale.enabled = false;

				if(eff_zhuanpan_cj.gameObject.activeSelf)
					eff_zhuanpan_cj.gameObject.SetActive(false);

				if(!eff_zhuanpan_ct.gameObject.activeSelf)
					eff_zhuanpan_ct.gameObject.SetActive(true);

			}
			
			if(eff_lottery_end.gameObject.activeSelf)
			{
				eff_lottery_end.gameObject.SetActive(false); 
			}
		}

		private void DealyPlayDownMusic()
		{
			MusicManage.Play2DEffMusic("lottery/rotary_speed_down");
		}

		/// <summary>
		/// Skips indices past the known room types and destroyed objects (Unity's bool check on a
		/// destroyed object is false).
		/// </summary>
		private void SetRoomChoose(int iRoomIndex, bool bChoose)
		{
			if(iRoomIndex >= m_lisRoomType.Count)
				return;
			
			if(!m_lisRoomObj[iRoomIndex])
				return;

			if(bChoose)
			{
				// Choosing a slot first turns every other highlighted slot back to unselected, so
				// at most one slot shows as selected.
				for(int i = 0; i < m_lisRoomSel.Count; i++)
				{
					if(i == iRoomIndex)
						continue;
					
					if(m_lisRoomSel[i][0].gameObject.activeSelf)
					{   
						m_lisRoomSel[i][0].gameObject.SetActive(false);
						m_lisRoomSel[i][1].gameObject.SetActive(false);
						
						m_lisRoomUnSel[i][0].gameObject.SetActive(true);
						m_lisRoomUnSel[i][1].gameObject.SetActive(true);
					}
				}
			}
			
			m_lisRoomSel[iRoomIndex][0].gameObject.SetActive(bChoose);
			m_lisRoomSel[iRoomIndex][1].gameObject.SetActive(bChoose);
			
			m_lisRoomUnSel[iRoomIndex][0].gameObject.SetActive(!bChoose);
			m_lisRoomUnSel[iRoomIndex][1].gameObject.SetActive(!bChoose);
		}
		
		private void SetLuckyDialLocalRotation(float fAllTurnAngle)
		{
			// Rotating the item ring and the dial by the same z angle keeps each prize icon on its
			// sector.
			awardItem.transform.localRotation = Quaternion.Euler(0, 0, fAllTurnAngle);
			zhuanpan.transform.localRotation = Quaternion.Euler(0, 0, fAllTurnAngle);
		} 

		


		/// <summary>
		/// Target of the platform share callback registered in DelayGameShare. The result string is
		/// not used here.
		/// </summary>
		public void OnGameShareHandler(string strResult)
		{
		}

	}
}
