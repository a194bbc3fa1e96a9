/*
 * Runs the lobby synthesis screen. Three slots each show a reward, up to five required items with
 * owned/needed counts, and a button whose state comes from those counts and a received flag. Data
 * sits in BY_LbData.m_listResearchInfo and comes from a server request or from a PlayerPrefs cache
 * that NeedDownloadResearchInfo decodes. InitResearchInfo binds it to the slots, and
 * InitResearchProcess recomputes the counts and button states. Asking to show the panel before
 * data exists sends a request and sets m_bWaitForShow, so the next InitResearchInfo reopens it. A
 * per-second countdown asks for fresh data when the timer runs out, and a successful synthesis
 * locks the buttons for 3.3 s before refreshing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PokerBase.UI;
using PokerCommon.Music;
using PokerCommon.Util;
using PokerUtil;
using Happy_BuYu.GlobalVO;
using Common.Panel;

namespace Happy_BuYu.Lobby
{
	//场面武器合成界面
	public class BY_LbResearchPanel : BasePanel 
	{
		public UIButton close_btn;						//关闭按钮
		public UILabel green_lab;						//绿色倒计时
		/// <summary>
		/// One entry per slot in ChooseA, ChooseB, ChooseC order; attribute i of
		/// BY_LbData.m_listResearchInfo is bound to entry i.
		/// </summary>
		private List<ResearchViewInfo> m_lisResearchInfo = new List<ResearchViewInfo>();
		/// <summary>
		/// Shared description popup; OnClick moves it to whichever sprite was clicked.
		/// </summary>
		public GameObject m_goPropDes;
		public UILabel prop_des_name;
		public UILabel prop_des1;
		public UILabel prop_des2;
		
		private bool m_bInit;							//是否带获取到数据
		private bool m_bWaitForShow;					//获取到数据后需要显示
		/// <summary>
		/// Set when the countdown expires; the next InitResearchInfo clears it and reruns
		/// InitResearchProcess.
		/// </summary>
		private bool m_bTimeRefresh;					//重新刷新
		/// <summary>
		/// Task ID of the last exchange request sent from OnClick; ResearchSuccess and
		/// DelayUpdateStatus use it to pick the slot for the effect and the reward panel.
		/// </summary>
		private int m_iRequstResearchID;				//正在请求的合成ID
		
		public override void Start() 
		{
			base.Start();

			GameObject goA = base.gameObject.transform.Find("ChooseA").gameObject;
			ResearchViewInfo viewA = new ResearchViewInfo(goA,this);
			m_lisResearchInfo.Add(viewA);

			GameObject goB = base.gameObject.transform.Find("ChooseB").gameObject;
			ResearchViewInfo viewB = new ResearchViewInfo(goB,this);
			m_lisResearchInfo.Add(viewB);
			
			GameObject goC = base.gameObject.transform.Find("ChooseC").gameObject;
			ResearchViewInfo viewC = new ResearchViewInfo(goC,this);
			m_lisResearchInfo.Add(viewC);

			m_goPropDes = base.gameObject.transform.Find("PropDes").gameObject;
			prop_des_name = m_goPropDes.transform.Find("yellow_lab").GetComponent<UILabel>();
			prop_des1 = m_goPropDes.transform.Find("Info01_lab").GetComponent<UILabel>();
			prop_des2 = m_goPropDes.transform.Find("Info02_lab").GetComponent<UILabel>();
			m_goPropDes.SetActive(false);
			
			m_bInit = false;
			m_bWaitForShow = false;
			m_bTimeRefresh = false;
			// The panel starts hidden until SetVisible(true) shows it.
			base.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Uses the same 0.55 s duration as the alpha tween below.
		/// </summary>
		protected override bool SetScaleTween (ref float scaleX, ref float scaleY, ref float duration, ref UITweener.Method method)
		{
			scaleX = 0.01f;
			scaleY = 0.01f;
			duration = 0.55f;
			method = UITweener.Method.Linear;;

			return true;						
		}			

		protected override bool SetAlphaTween (ref float startAlpha, ref float endAlpha, ref float duration, ref UITweener.Method method)
		{
			startAlpha = 0.0f;
			endAlpha = 1.0f;

			duration = 0.55f;
			method = UITweener.Method.EaseInOut;

			return true;
		}	

		public void SetVisible(bool bVisible)
		{
			if(bVisible == true)
			{
				// With data already bound, the panel shows at once and starts the one-second
				// countdown; CancelInvoke first keeps repeated calls from stacking two timers.
				if(m_bInit == true)
				{
					EnterScene();
			
					CancelInvoke("ResearchCountDown");
					InvokeRepeating("ResearchCountDown",0.0f,1.0f);
					InitResearchProcess();
				}
				else
				{
					//发送数据请求
					BY_LbHttpMsgReq.SendGetMunitionInfoReq();
					// InitResearchInfo checks this flag and calls SetVisible(true) again once data
					// is present.
					m_bWaitForShow = true;
				}
			}
			else
			{
				CancelInvoke("ResearchCountDown");
			
				// Turns off every slot's button hint effect before leaving.
				SetEffectActive(false);
				LeaveScene();
			}
		}
		
		private void SetEffectActive(bool bActive)
		{
			foreach(ResearchViewInfo info in m_lisResearchInfo)
			{
				info.but_eff.SetActive(false);
			}
		}

		public void InitResearchInfo()
		{
			// With no data, m_bInit stays false, so SetVisible keeps requesting instead of
			// showing.
			if(BY_LbData.m_listResearchInfo.Count == 0) return;
			m_bInit = true;
			foreach(ResearchViewInfo info in m_lisResearchInfo)
			{
				// Hides every slot first so slots beyond the data count stay hidden; for example,
				// two attributes leave ChooseC hidden.
				info.Hide();
			}
			int iCount = 0;
			foreach(MunitionAttribute att in BY_LbData.m_listResearchInfo)
			{
				m_lisResearchInfo[iCount].Show();
				m_lisResearchInfo[iCount].InitReward(att.m_iTaskID,att.m_iRewardType,att.m_iPropID,att.m_iRewardValue);
				for(int i=0;i<m_lisResearchInfo[iCount].lisResearchProp.Count;++i)
				{
					// Positions past this attribute's material count are hidden and marked -1, so
					// OnClick shows no description for them.
					if(i >= att.m_listPropID.Count)
					{
						m_lisResearchInfo[iCount].lisResearchProp[i].gameObject.SetActive(false);
						m_lisResearchInfo[iCount].lisResearchEquip[i].gameObject.SetActive(false);
						m_lisResearchInfo[iCount].lisResearchNum[i].gameObject.SetActive(false);
						m_lisResearchInfo[iCount].lisResearchID[i] = -1;
					}
					else
					{
						m_lisResearchInfo[iCount].lisResearchNum[i].gameObject.SetActive(true);
						m_lisResearchInfo[iCount].lisResearchID[i] = att.m_listPropID[i];
						// IDs of 1000 and above are equipment and lower ones are props; this split
						// picks the sprite set here and the inventory lookup in
						// InitResearchProcess.
						if(att.m_listPropID[i] >= 1000)
						{
							m_lisResearchInfo[iCount].lisResearchEquip[i].gameObject.SetActive(true);
							m_lisResearchInfo[iCount].lisResearchProp[i].gameObject.SetActive(false);
							m_lisResearchInfo[iCount].lisResearchEquip[i].spriteName = "equipment_"+att.m_listPropID[i];
						}
						else
						{
							m_lisResearchInfo[iCount].lisResearchEquip[i].gameObject.SetActive(false);
							m_lisResearchInfo[iCount].lisResearchProp[i].gameObject.SetActive(true);
							m_lisResearchInfo[iCount].lisResearchProp[i].spriteName = "prop_"+att.m_listPropID[i];
						}
					}
				}
				iCount++;
				// At most three attributes are shown; any further ones are ignored.
				if(iCount >= m_lisResearchInfo.Count) break;
			}
			if(m_bWaitForShow == true)
			{
				m_bWaitForShow = false;
				SetVisible(true);
			}
			if(m_bTimeRefresh == true)
			{
				m_bTimeRefresh = false;
				InitResearchProcess();
			}
			// Refreshes the counts when the panel is already open, so new data updates it in
			// place.
			if(base.gameObject.activeSelf == true)
			{
				InitResearchProcess();
			}
		}
		
		/// <summary>
		/// Recomputes owned/needed counts for each bound slot and sets the button state; a slot can
		/// research only if every listed material is met.
		/// </summary>
		private void InitResearchProcess()
		{
			int iCount = 0;
			foreach(MunitionAttribute att in BY_LbData.m_listResearchInfo)
			{
				bool bCanResearch = true;
				for(int i=0;i<m_lisResearchInfo[iCount].lisResearchProp.Count;++i)
				{
					if(i >= att.m_listPropID.Count) break;
					int iNum = 0;
					if(att.m_listPropID[i] >= 1000)
					{
						iNum = BY_LbData.m_pLbPlayerNode.GetEquipmentNum(att.m_listPropID[i]);
					}
					else
					{
						iNum = BY_LbData.m_pLbPlayerNode.GetPropNum(att.m_listPropID[i]);
					}
					// For example, owning 3 of a needed 5 shows 3/5 in red and blocks the slot.
					m_lisResearchInfo[iCount].lisResearchNum[i].text = iNum+"/"+att.m_listPropNum[i];
					if(iNum >= att.m_listPropNum[i])
					{
						m_lisResearchInfo[iCount].lisResearchNum[i].color = new Color(35.0f/255.0f,255.0f/255.0f,0);
					}
					else
					{
						m_lisResearchInfo[iCount].lisResearchNum[i].color = new Color(1.0f,60.0f/255.0f,60.0f/255.0f);
						bCanResearch = false;
					}
				}
				// An already-received task shows the done label whatever the counts are.
				if(att.m_iIfReceived == 1)
				{
					m_lisResearchInfo[iCount].ButtonAlready();
				}
				else if(bCanResearch == true)
				{
					m_lisResearchInfo[iCount].ButtonCan();
				}
				else
				{
					m_lisResearchInfo[iCount].ButtonCannot();
				}
				iCount++;
				if(iCount >= m_lisResearchInfo.Count) break;
			}
		}
		
		private void HidePropDes()
		{
			m_goPropDes.SetActive(false);
		}
		
		private void ResearchCountDown()
		{
			// Remaining time is the saved left time minus seconds since it was saved; for example,
			// 600 left saved at 1000 with server time 1300 gives 300.
			int iLeftTime = BY_LbData.m_iResearLeftTime - (BY_GlobalData.g_iServerTime - BY_LbData.m_iLastResearTime);
			if(iLeftTime <= 0)
			{
				iLeftTime = 0;
				//请求数据后重新刷新界面
				BY_LbHttpMsgReq.SendGetMunitionInfoReq();
				// The label isn't updated on this tick; the flag makes the next InitResearchInfo
				// refresh the counts.
				m_bTimeRefresh = true;
				return;
			}
			green_lab.text = BY_LbCommMethod.ConvertSecondToTime(iLeftTime);
		}
		
		//判断是否需要重新下载数据
		public bool NeedDownloadResearchInfo()
		{
			//获取上次保存的合成数据
			int iLeftTime = PlayerPrefs.GetInt("ReLeftTime"+BY_GlobalData.g_iUserID,-1);
			//第一次进入游戏
			if(iLeftTime == -1)
			{
				return true;
			}
			//错误剩余时间
			if(iLeftTime < 0 || iLeftTime > 86400) return true;
			//获取上次结算时间
			int iLastTime = PlayerPrefs.GetInt("ReLastTime"+BY_GlobalData.g_iUserID,-1);
			//现在时间
			int iNowTime = BY_GlobalData.g_iServerTime;
			// The cache is used only if the elapsed time is within the saved left time: 3600 left
			// saved at 1000 is used at time 2000 (span 1000) but not at 5000 (span 4000).
			int iSpanTime = iNowTime - iLastTime;
			if(iSpanTime < 0 || iSpanTime > iLeftTime) 
			{
				return true;
			}
			// Seeds the countdown values from the cache before decoding, so ResearchCountDown uses
			// them.
			BY_LbData.m_iResearLeftTime = iLeftTime;
			BY_LbData.m_iLastResearTime = iLastTime;
			try
			{
				string szInfo = PlayerPrefs.GetString("ResearchInfo"+BY_GlobalData.g_iUserID);
				byte[] receiveArray = Convert.FromBase64String(szInfo);
				GetMunitionInfoResDef res = XConvert.ToObject<GetMunitionInfoResDef>(receiveArray);
				int iDefSize = XConvert.GetObjectSize<GetMunitionInfoResDef>();
				int iMunitionSize = XConvert.GetObjectSize<MunitionInfoDef>();
				// Records follow the header back to back: iDefPos tracks the next record start and
				// iDefSize is copied from it as the read offset, so with an 8-byte header and
				// 100-byte records they are read at 8, 108, 208.
				int iDefPos = iDefSize;
				//清空
				BY_LbData.m_listResearchInfo.Clear();
				for(int i=0;i<res.iCollectGroupNum;++i)
				{
					iDefSize = iDefPos;
					iDefPos += iMunitionSize;
					MunitionInfoDef def = XConvert.ToObject<MunitionInfoDef>(receiveArray,ref iDefSize);
					MunitionAttribute att = new MunitionAttribute();
					att.m_iTaskID = def.iTaskID;
					// Each record holds five material positions; IDs of 0 or less are skipped, so
					// the ID and count lists hold only real materials and stay index-aligned.
					for(int j=0;j<5;++j)
					{
						if(def.iMunitionPropID[j] > 0)
						{
							att.m_listPropID.Add(def.iMunitionPropID[j]);
							att.m_listPropNum.Add(def.iMunitionPropNum[j]);
						}
					}
					att.m_iRewardType = def.iRewardType;
					att.m_iPropID = def.iPropID;
					att.m_iRewardValue = def.iRewardNum;
					att.m_iIfReceived = def.iIfReceived;
					BY_LbData.m_listResearchInfo.Add(att);
					// The list is re-sorted with BY_CollectProfiles.CompareMunition after each
					// add, so slot order follows that comparer and not cache order.
					BY_LbData.m_listResearchInfo.Sort(BY_CollectProfiles.CompareMunition);
				}
				//初始化数据
				InitResearchInfo();
				return false;
			}
			catch(Exception exc)
			{
				Debug.LogError("ResearchPanel exc:"+exc.Message);
				// Any decode failure falls back to downloading.
				return true;
			}
		}
		
		public void ResearchSuccess()
		{
			// Close and every research button stop taking clicks during the 3.3 s effect;
			// DelayUpdateStatus re-enables close, and ButtonCan/ButtonCannot re-enable the
			// research buttons.
			close_btn.gameObject.collider.enabled = false;
			Invoke("DelayUpdateStatus",3.3f);
			foreach(ResearchViewInfo info in m_lisResearchInfo)
			{
				info.research_but.gameObject.collider.enabled = false;
				if(info.iTaskID == m_iRequstResearchID)
				{
					info.goResearchEff.SetActive(true);
				}
			}
		}
		
		private void DelayUpdateStatus()
		{
			close_btn.gameObject.collider.enabled = true;
			//请求数据后重新刷新界面
			BY_LbHttpMsgReq.SendGetMunitionInfoReq();
			foreach(ResearchViewInfo info in m_lisResearchInfo)
			{
				info.goResearchEff.SetActive(false);
				if(info.iTaskID == m_iRequstResearchID)
				{
					//显示领取界面
					object rewardParam = new object[]{info.iRewardID,info.iRewardNum};
					// Reward ID and count are passed as an object array with the ShowGainPanel
					// message.
					InsideMsgUtil.SendInsideMsg("ShowGainPanel", rewardParam);
				}
			}
			// Redraws with current local counts while the new request is pending; this also
			// re-enables research buttons on slots not marked received.
			InitResearchProcess();
		}
		
		protected override void OnClick (GameObject go)
		{
			if(go == close_btn.gameObject)
			{
				SetVisible(false);
				OnClickMusic();
			}
			// Each slot is checked against the clicked object: its research button, its reward
			// sprite, or one of its material sprites.
			for(int i=0;i<m_lisResearchInfo.Count;++i)
			{
				if(go == m_lisResearchInfo[i].research_but.gameObject)
				{
					if(m_lisResearchInfo[i].bCanResearch == false)
					{
						OnClickMusic();
						BY_TipsPanel.Instance.DisplayMainTips("合成所需材料数量不足，请前往游戏中收集");
						return;
					}
					//是否已经满级
					if(m_lisResearchInfo[i].iRewardType == 1)
					{
						int iRewardID = m_lisResearchInfo[i].iRewardID;
						int iMaxNum = BY_PropManage.GetPropMaxNum(iRewardID);
						int iNowNum = BY_LbData.m_pLbPlayerNode.GetPropNum(iRewardID);
						if(iMaxNum < (iNowNum+m_lisResearchInfo[i].iRewardNum))
						{
							OnClickMusic();
							BY_TipsPanel.Instance.DisplayMainTips(BY_PropManage.GetPropDes(iRewardID).GetPropName()+"数量已到上限，无法再合成");
							return;
						}
					}
					else if(m_lisResearchInfo[i].iRewardType == 2)
					{
						int iRewardID = m_lisResearchInfo[i].iRewardID;
						//只能合成一件
						if(BY_LbData.m_pLbPlayerNode.CheckEquipmentResearch(iRewardID) == false) 
						{
							OnClickMusic();
							BY_TipsPanel.Instance.DisplayMainTips("您已经拥有更高级的此类勋章，无需合成");
							return;
						}
						//已拥有
						if(BY_LbData.m_pLbPlayerNode.GetEquipmentNum(iRewardID) > 0)
						{
							OnClickMusic();
							BY_TipsPanel.Instance.DisplayMainTips("您已经拥有此勋章，无需合成");
							return;
						}
					}
					MusicManage.Play2DEffMusic("btn/by_research");
					BY_LbHttpMsgReq.SendMunitionExchangeReq(m_lisResearchInfo[i].iTaskID);
					// Remembered so ResearchSuccess can find the slot whose effect it plays.
					m_iRequstResearchID = m_lisResearchInfo[i].iTaskID;
					break;
				}

				// Stays -1 when the click hit nothing in this slot; materials marked -1 by
				// InitResearchInfo also show nothing.
				int iID = -1;
				Vector3 pos = new Vector3();
				if(go == m_lisResearchInfo[i].research_equip_spr.gameObject || go == m_lisResearchInfo[i].research_prop_spr.gameObject)
				{
					OnClickMusic();
					iID = m_lisResearchInfo[i].iRewardID;
					// The reward popup is placed at the prop sprite for both reward kinds.
					pos = m_lisResearchInfo[i].research_prop_spr.gameObject.transform.position;
				}
				else
				{
					for(int j=0;j<m_lisResearchInfo[i].lisResearchProp.Count;++j)
					{
						if(go == m_lisResearchInfo[i].lisResearchProp[j].gameObject)
						{
							OnClickMusic();
							pos = m_lisResearchInfo[i].lisResearchProp[j].gameObject.transform.position;
							iID = m_lisResearchInfo[i].lisResearchID[j];
							break;
						}
						else if(go == m_lisResearchInfo[i].lisResearchEquip[j].gameObject)
						{
							OnClickMusic();
							pos = m_lisResearchInfo[i].lisResearchEquip[j].gameObject.transform.position;
							iID = m_lisResearchInfo[i].lisResearchID[j];
							break;
						}
					}
				}
				if(iID != -1)
				{
					// Offsets the popup right and down from the clicked sprite, then hides it
					// after 2 s; cancelling first restarts that timer on a new click.
					pos += new Vector3(0.25f,-0.15f,0f);
					if(iID < 1000)
					{
						PropDescription des = BY_PropManage.GetPropDes(iID);
						if(des != null)
						{
							prop_des_name.text = des.GetPropName();
							// The two detail lines come from description entries 1 and 2.
							prop_des1.text = des.strPropDepict[1];
							prop_des2.text = des.strPropDepict[2];
							m_goPropDes.SetActive(true);
							m_goPropDes.transform.position = pos;
							CancelInvoke("HidePropDes");
							Invoke("HidePropDes",2.0f);
						}
					}
					else
					{
						BaseAtt att = BY_EquipmentProfiles.GetEquipmentBaseAtt(iID);
						if(att!=null)
						{
							prop_des_name.text = att.m_szName;
							prop_des1.text = att.m_szSkillName;
							prop_des2.text = att.m_szExplain;
							m_goPropDes.SetActive(true);
							m_goPropDes.transform.position = pos;
							CancelInvoke("HidePropDes");
							Invoke("HidePropDes",2.0f);
						}
					}
					// Stops after the first slot that handled the click.
					break;
				}
			}
		}
	}
	
	
	//合成数据
	public class ResearchViewInfo
	{
		/// <summary>
		/// Reward data copied in by InitReward; OnClick reads it for its checks, and
		/// ResearchSuccess matches on iTaskID.
		/// </summary>
		public int iTaskID;
		public int iRewardType;
		public int iRewardID;
		public int iRewardNum;
		/// <summary>
		/// Set only by ButtonCan and ButtonCannot; OnClick blocks research while it is false.
		/// </summary>
		public bool bCanResearch;
		public GameObject m_goResearch;
		public UILabel research_lab;					//合成描述
		public UILabel research_detail_lab;				//合成详细描述
		public UILabel yihecheng_lab;					//已合成
		public UIButton research_but;					//合成按钮
		public UISprite but_spr;						//按钮精灵
		public UILabel but_lab;							//按钮描述
		public GameObject but_eff;						//提示特效
		public UISprite research_prop_spr;				//合成的道具
		public UISprite research_equip_spr;				//合成的装备
		public GameObject goResearchEff;				//合成特效
		/// <summary>
		/// Five entries each, index-aligned with lisResearchEquip, lisResearchNum and
		/// lisResearchID, one per material position (top, center left and right, bottom left and
		/// right).
		/// </summary>
		public List<UISprite> lisResearchProp = new List<UISprite>();	//需要的道具
		public List<UISprite> lisResearchEquip = new List<UISprite>();	//需要的装备
		public List<UILabel> lisResearchNum = new List<UILabel>();		//需要的数量
		public List<int> lisResearchID = new List<int>();				//需要的ID
		
		/// <summary>
		/// Looks up child widgets by name and registers each clickable one with the panel so that
		/// OnClick receives its clicks.
		/// </summary>
		public ResearchViewInfo(GameObject go,BY_LbResearchPanel panel)
		{
			m_goResearch = go;
			research_lab = go.transform.Find("white_lab").GetComponent<UILabel>();
			research_detail_lab = go.transform.Find("blue_lab").GetComponent<UILabel>();
			yihecheng_lab = go.transform.Find("yihecheng").GetComponent<UILabel>();
			yihecheng_lab.gameObject.SetActive(false);
			
			research_but = go.transform.Find("confirm_btn").GetComponent<UIButton>();
			but_spr = research_but.transform.Find("background").GetComponent<UISprite>();
			but_lab = research_but.transform.Find("Label").GetComponent<UILabel>();
			but_eff = research_but.transform.Find("eff_confirm_SG").gameObject;
			panel.AddClick(research_but.gameObject);
			
			//初始化提示
			Transform goTools = go.transform.Find("Tools");
			research_prop_spr = goTools.Find("Center_spr").GetComponent<UISprite>();
			research_equip_spr = goTools.Find("Center_spr1").GetComponent<UISprite>();
			panel.AddClick(research_prop_spr.gameObject);
			panel.AddClick(research_equip_spr.gameObject);
			UISprite spr = null;
			spr = goTools.Find("Top_spr").GetComponent<UISprite>();
			lisResearchProp.Add(spr);
			panel.AddClick(spr.gameObject);
			spr = goTools.Find("CenterLeft_spr").GetComponent<UISprite>();
			lisResearchProp.Add(spr);
			panel.AddClick(spr.gameObject);
			spr = goTools.Find("CenterRight_spr").GetComponent<UISprite>();
			lisResearchProp.Add(spr);
			panel.AddClick(spr.gameObject);
			spr = goTools.Find("BottomLeft_spr").GetComponent<UISprite>();
			lisResearchProp.Add(spr);
			panel.AddClick(spr.gameObject);
			spr = goTools.Find("BottomRight_spr").GetComponent<UISprite>();
			lisResearchProp.Add(spr);
			panel.AddClick(spr.gameObject);
			
			spr = goTools.Find("Top_spr1").GetComponent<UISprite>();
			lisResearchEquip.Add(spr);
			panel.AddClick(spr.gameObject);
			spr = goTools.Find("CenterLeft_spr1").GetComponent<UISprite>();
			lisResearchEquip.Add(spr);
			panel.AddClick(spr.gameObject);
			spr = goTools.Find("CenterRight_spr1").GetComponent<UISprite>();
			lisResearchEquip.Add(spr);
			panel.AddClick(spr.gameObject);
			spr = goTools.Find("BottomLeft_spr1").GetComponent<UISprite>();
			lisResearchEquip.Add(spr);
			panel.AddClick(spr.gameObject);
			spr = goTools.Find("BottomRight_spr1").GetComponent<UISprite>();
			lisResearchEquip.Add(spr);
			panel.AddClick(spr.gameObject);
			
			//初始化数量
			Transform goNum = go.transform.Find("number");
			UILabel lab = null;
			lab = goNum.Find("top_lab").GetComponent<UILabel>();
			lisResearchNum.Add(lab);
			lab = goNum.Find("CenterLeft_lab").GetComponent<UILabel>();
			lisResearchNum.Add(lab);
			lab = goNum.Find("CenterRight_lab").GetComponent<UILabel>();
			lisResearchNum.Add(lab);
			lab = goNum.Find("BottomLeft_lab").GetComponent<UILabel>();
			lisResearchNum.Add(lab);
			lab = goNum.Find("BottomRight_lab").GetComponent<UILabel>();
			lisResearchNum.Add(lab);
			// Adds one -1 ID per number label, giving five.
			foreach(UILabel i in lisResearchNum)
			{
				lisResearchID.Add(-1);
			}
			
			goResearchEff = go.transform.Find("eff_hecheng").gameObject;
			goResearchEff.SetActive(false);
		}
		
		public void Show()
		{
			m_goResearch.SetActive(true);
		}
		
		public void Hide()
		{
			m_goResearch.SetActive(false);
		}
		
		//初始化奖励内容
		public void InitReward(int iTaskID,int iType,int iRewardID,int iNum)
		{
			//4金币转成1金币
			if(iType == 4)
			{
				// Later code then treats the reward as prop 1, so OnClick applies the prop cap
				// check to it.
				iType = 1;
				iRewardID = 1;
			}
			this.iTaskID = iTaskID;
			this.iRewardType = iType;
			this.iRewardID = iRewardID;
			this.iRewardNum = iNum;
			// Text is cleared first, so an unknown ID leaves blank labels while the sprite is
			// still set.
			research_lab.text = string.Empty;
			research_detail_lab.text = string.Empty;
			if(iRewardID < 1000)
			{
				PropDescription prop = BY_PropManage.GetPropDes(iRewardID);
				if(prop!=null)
				{
					research_lab.text = prop.GetPropName()+"X"+iNum;
					research_detail_lab.text = ExtensionUtil.RemoveEmoji(prop.strPropDepict[1]);
				}
				research_prop_spr.gameObject.SetActive(true);
				research_equip_spr.gameObject.SetActive(false);
				research_prop_spr.spriteName = "prop_"+iRewardID;
			}
			else
			{
				BaseAtt att = BY_EquipmentProfiles.GetEquipmentBaseAtt(iRewardID);
				if(att!=null)
				{
					research_lab.text = att.m_szName;
					research_detail_lab.text = ExtensionUtil.RemoveEmoji(att.m_szExplain);
				}
				research_prop_spr.gameObject.SetActive(false);
				research_equip_spr.gameObject.SetActive(true);
				research_equip_spr.spriteName = "equipment_"+iRewardID;
			}
		}
		
		public void ButtonCan()
		{
			bCanResearch = true;
			research_but.gameObject.SetActive(true);
			yihecheng_lab.gameObject.SetActive(false);
			research_but.gameObject.collider.enabled = true;
			but_lab.text = "合成";
			but_eff.SetActive(true);
		}
		
		public void ButtonCannot()
		{
			bCanResearch = false;
			research_but.gameObject.SetActive(true);
			yihecheng_lab.gameObject.SetActive(false);
			research_but.gameObject.collider.enabled = true;
			but_lab.text = "合成";
			but_eff.SetActive(false);
		}
		
		public void ButtonAlready()
		{
			// Hides the button entirely and leaves bCanResearch as it was.
			research_but.gameObject.SetActive(false);
			yihecheng_lab.gameObject.SetActive(true);
		}
	}
}
