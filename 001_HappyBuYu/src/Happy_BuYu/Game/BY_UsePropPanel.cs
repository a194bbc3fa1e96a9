/*
 * Runs the in-game bar of four prop buttons, each reachable by click or by the Q, W, E and R keys.
 * OnClick checks per-button conditions and either shows a tip or moves on to HandleOperation (use)
 * or HandleBuyProp (buy). The buy path ends in a confirm dialog whose callback sends the purchase.
 * Use and buy requests are gated by flags on the local player node, which these methods set. While
 * the panel is visible, UpdatePropStatus runs every 0.2 s: it counts down the cooldowns started in
 * HandleUseProp, draws the cooldown masks and toggles the effect on button three.
 */
using PokerCommon.Model;
using PokerCommon.Model.Msg;
using PokerCommon.Util;
using Common.Panel;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;
using PokerBase.UI;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.Game
{
	public class BY_UsePropPanel : BasePanel
	{
		/// <summary>
		/// Static, so any code can reach the prop atlas once Start has copied it from the first
		/// button's sprite.
		/// </summary>
		public static UIAtlas m_atlasProp;

		public UIButton prop_1_btn;

		public UILabel prop_1_num_lab;

		public UISprite prop_1_prop;

		public UILabel prop_1_goumai_lab;

		public UISprite prop_1_goumai1_spr;

		public UISprite prop_1_goumai2_spr;

		public UISprite prop_mask1_spr;

		public UILabel card1_lab;

		public UIButton prop_2_btn;

		public UILabel prop_2_num_lab;

		public UIButton prop_3_btn;

		public UILabel prop_3_num_lab;

		/// <summary>
		/// Looked up by name under the third button in Start, not assigned in the inspector like
		/// the fields around it.
		/// </summary>
		private GameObject prop_3_effect;

		public UISprite prop_mask3_spr;

		public UILabel card3_lab;

		public UIButton prop_4_btn;

		public UILabel prop_4_num_lab;

		public UILabel change_gun_skin_tips_lab;

		public UISprite prop_mask4_spr;

		public UILabel card4_lab;

		/// <summary>
		/// Cooldowns keyed by prop ID, counted in 0.2 s ticks of UpdatePropStatus. A missing key or
		/// a value of 0 both mean the prop is ready.
		/// </summary>
		private Dictionary<int, int> m_dicUsePropRemainFrame = new Dictionary<int, int>();

		/// <summary>
		/// Finds the effect child, hides all three cooldown masks and the tips label, and starts
		/// the panel hidden. Init or ShowPropInfo must make it visible.
		/// </summary>
		public override void Start()
		{
			base.Start();
			this.prop_3_effect = this.prop_3_btn.transform.FindChild("eff_jineng").gameObject;
			this.prop_3_effect.SetActive(false);
			this.prop_mask1_spr.gameObject.SetActive(false);
			this.prop_mask3_spr.gameObject.SetActive(false);
			this.prop_mask4_spr.gameObject.SetActive(false);
			BY_UsePropPanel.m_atlasProp = this.prop_1_prop.atlas;
			this.change_gun_skin_tips_lab.gameObject.SetActive(false);
			this.SetVisible(false);
		}

		private void Update()
		{
			// The else-if chain handles at most one key per frame, with Q taking precedence. Each
			// key behaves exactly like clicking its button.
			if (Input.GetKeyDown(KeyCode.Q) && this.bUseProp)
			{
				this.OnClick(this.prop_1_btn.gameObject);
			}
			else if (Input.GetKeyDown(KeyCode.W) && this.bUseProp)
			{
				this.OnClick(this.prop_2_btn.gameObject);
			}
			else if (Input.GetKeyDown(KeyCode.E) && this.bUseProp)
			{
				this.OnClick(this.prop_3_btn.gameObject);
			}
			else if (Input.GetKeyDown(KeyCode.R) && this.bUseProp)
			{
				this.OnClick(this.prop_4_btn.gameObject);
			}
		}

		/// <summary>
		/// False while the chat panel has input focus or either message box is open, so typing or
		/// answering a dialog does not fire props. It is also false while the player is dead or
		/// m_bSupport is set.
		/// </summary>
		private bool bUseProp
		{
			get
			{
				bool bInput = BY_UIMediator.Instance.m_expressPanel.IsInput;
				bool result;
				if (bInput)
				{
					result = false;
				}
				else
				{
					bool bBoxActive = BY_MessageBoxPanel.Instance.gameObject.activeSelf;
					if (bBoxActive)
					{
						result = false;
					}
					else
					{
						bool bBoxSActive = BY_MessageBoxPanel_S.Instance.gameObject.activeSelf;
						if (bBoxSActive)
						{
							result = false;
						}
						else
						{
							BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
							bool bCannotAct = playerNode.m_bPlayerDead || playerNode.m_bSupport;
							if (bCannotAct)
							{
								result = false;
							}
							else
							{
								result = true;
							}
						}
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Compares the clicked object with each button in turn. Every branch plays the click sound
		/// before its checks, so a refused click still makes a sound.
		/// </summary>
		protected override void OnClick(GameObject go)
		{
			BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
			BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
			bool bProp1 = go == this.prop_1_btn.gameObject;
			if (bProp1)
			{
				this.OnClickMusic();
				// A screen status of 2 blocks this prop, and so does the 3D view. Both get a tip
				// instead of a request.
				bool bInDup = tableItem.m_screenStatus == 2;
				if (bInDup)
				{
					InsideMsgUtil.SendInsideMsg("tipsShow", "副本中无法使用神灯", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				}
				else
				{
					bool b3DView = BY_RoomContain.Instance().b3DView;
					if (b3DView)
					{
						InsideMsgUtil.SendInsideMsg("tipsShow", "特殊场景无法使用神灯", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
					}
					else
					{
						// The local cooldown is checked before asking the player node, so a prop
						// on cooldown never reaches HandleOperation.
						bool bCooling = this.m_dicUsePropRemainFrame.ContainsKey(364) && this.m_dicUsePropRemainFrame[364] > 0;
						if (bCooling)
						{
							InsideMsgUtil.SendInsideMsg("tipsShow", "此道具正在冷却中", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
						}
						else
						{
							this.HandleOperation(364);
						}
					}
				}
			}
			else
			{
				bool bProp2 = go == this.prop_2_btn.gameObject;
				if (bProp2)
				{
					this.OnClickMusic();
					// The second button never goes through HandleOperation. It only offers a
					// purchase, and only when the platform allows that currency.
					bool bCanUseJalberoMoney = GamePlatform.Instance().m_bCanUseJalberoMoney;
					if (bCanUseJalberoMoney)
					{
						this.HandleBuyProp(323);
					}
					else
					{
						InsideMsgUtil.SendInsideMsg("tipsShow", "请前往大厅商店购买技能石", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
					}
				}
				else
				{
					bool bProp3 = go == this.prop_3_btn.gameObject;
					if (bProp3)
					{
						this.OnClickMusic();
						// Relies on the count label written by UpdatePropNum, not on the player's
						// inventory, so the label must be kept current.
						bool bNoProp = this.prop_3_num_lab.text == "0";
						if (bNoProp)
						{
							InsideMsgUtil.SendInsideMsg("tipsShow", "道具数量不足", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
						}
						else
						{
							bool bFullBlood = playerNode.m_iBlood >= playerNode.m_iMaxBlood;
							if (bFullBlood)
							{
								InsideMsgUtil.SendInsideMsg("tipsShow", "血量已满，无需恢复", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
							}
							else
							{
								// Status key 12 on the player node marks a recovery already
								// running. UpdatePropStatus reads the same key to draw mask three.
								bool bRecovering = playerNode.m_dicLogicGunStatus.ContainsKey(12);
								if (bRecovering)
								{
									InsideMsgUtil.SendInsideMsg("tipsShow", "正在恢复中", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
								}
								else
								{
									this.HandleOperation(362);
								}
							}
						}
					}
					else
					{
						bool bProp4 = go == this.prop_4_btn.gameObject;
						if (bProp4)
						{
							this.OnClickMusic();
							// Room types below 8 refuse this prop before any duplicate-screen,
							// 3D-view or cooldown check.
							bool bLowRoom = (int)(GDUtil.globalParams as BY_GameGlobalParam).m_iRoomType < 8;
							if (bLowRoom)
							{
								InsideMsgUtil.SendInsideMsg("tipsShow", "请在万王之王房间使用", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
							}
							else
							{
								bool bInDup2 = tableItem.m_screenStatus == 2;
								if (bInDup2)
								{
									InsideMsgUtil.SendInsideMsg("tipsShow", "副本中无法使用冰冻卡", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
								}
								else
								{
									bool b3DView2 = BY_RoomContain.Instance().b3DView;
									if (b3DView2)
									{
										InsideMsgUtil.SendInsideMsg("tipsShow", "特殊场景无法使用冰冻卡", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
									}
									else
									{
										bool bCooling2 = this.m_dicUsePropRemainFrame.ContainsKey(222) && this.m_dicUsePropRemainFrame[222] > 0;
										if (bCooling2)
										{
											InsideMsgUtil.SendInsideMsg("tipsShow", "此道具正在冷却中", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
										}
										else
										{
											this.HandleOperation(222);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Does nothing while a previous use request is still flagged. Otherwise JudgeUseProp sorts
		/// the case. A result of 0 sends the request; 1 falls through to buying if the platform
		/// currency is allowed, else shows its text; 2 shows its text. Any other result is ignored.
		/// </summary>
		public void HandleOperation(int iPropId)
		{
			BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
			bool bAlreadyReq = playerNode.m_bAlreadyUsePropReq;
			if (!bAlreadyReq)
			{
				string text = string.Empty;
				int iResult = playerNode.JudgeUseProp(iPropId, ref text);
				switch (iResult)
				{
				case 0:
					this.HandleUseProp(iPropId);
					break;
				case 1:
				{
					bool bCanUseJalberoMoney = GamePlatform.Instance().m_bCanUseJalberoMoney;
					if (bCanUseJalberoMoney)
					{
						this.HandleBuyProp(iPropId);
					}
					else
					{
						InsideMsgUtil.SendInsideMsg("tipsShow", text, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
					}
					break;
				}
				case 2:
					InsideMsgUtil.SendInsideMsg("tipsShow", text, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
					break;
				}
			}
		}

		/// <summary>
		/// Prop 364 is sent as a RealseFishReq with message 99 and the player node records the use.
		/// Every other ID goes out as a UsePropReq with message 24.
		/// </summary>
		private void HandleUseProp(int iPropId)
		{
			BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
			if (iPropId != 364)
			{
				UsePropReq usePropReq = new UsePropReq();
				usePropReq.iPropID = (ushort)iPropId;
				// The seat number is shifted into the high four bits of the byte, so seat 3 gives
				// 0x30, which is 48. The low nibble stays 0.
				usePropReq.cPosResult = (byte)(GDUtil.myPlay.m_iTableNumExtra << 4);
				DispatcherUtil.SendMsg(24, usePropReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
			else
			{
				RealseFishReq realseFishReq = new RealseFishReq();
				realseFishReq.cPos = (byte)GDUtil.myPlay.m_iTableNumExtra;
				realseFishReq.cUseType = 0;
				realseFishReq.usUseID = (ushort)iPropId;
				DispatcherUtil.SendMsg(99, realseFishReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				playerNode.AlreadyUseGourd();
			}
			// The cooldown starts when the request is sent, not when the server answers. Only
			// props 222 and 364 have a client-side cooldown.
			if (iPropId == 222 || iPropId == 364)
			{
				this.AddUsePropRemainFrame(iPropId);
			}
			// Set after sending, this blocks every later HandleOperation until something clears
			// the flag on the player node.
			playerNode.m_bAlreadyUsePropReq = true;
		}

		/// <summary>
		/// Ignored while a buy request is flagged. The request object built here only supplies the
		/// pack size shown in the dialog. Nothing is sent until the dialog is confirmed.
		/// </summary>
		private void HandleBuyProp(int iPropID)
		{
			BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
			BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
			bool bAlreadyReq = playerNode.m_bAlreadyBuyPropReq;
			if (!bAlreadyReq)
			{
				BuyPropReq buyPropReq = new BuyPropReq();
				buyPropReq.usBuyPropID = (ushort)iPropID;
				// The pack size comes from shop table 1 for this prop ID. ConfirmBuyProp looks it
				// up again rather than reusing this value.
				buyPropReq.usBuyPropNum = (ushort)BY_ShopProfiles.GetSysSellAttri(1, (int)buyPropReq.usBuyPropID).m_iSellGroupNum;
				string text = string.Empty;
				int iResult = playerNode.JudgeBuyProp((int)buyPropReq.usBuyPropID, ref text);
				switch (iResult)
				{
				// Result 1 shows the judge's text. Result 3 opens a top-up prompt, with a callback
				// only when the lobby allows it. Result 4 does nothing. Any other result goes to
				// the confirm dialog.
				case 1:
					InsideMsgUtil.SendInsideMsg("tipsShow", text, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
					break;
				case 3:
				{
					bool bJalberoLobbyInfull = GamePlatform.Instance().m_bJalberoLobbyInfull;
					if (bJalberoLobbyInfull)
					{
						BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(0), new MessageCallBack(GamePlatform.Instance().Infull), -1);
					}
					else
					{
						BY_MessageBoxPanel.Instance.NormalBox(GamePlatform.Instance().GetInfullTips(0), -1);
					}
					break;
				}
				case 4:
					break;
				default:
					// A confirm dialog exists only for 364 and 323. For any other ID this default
					// branch shows nothing, so the purchase cannot be completed from here.
					if (iPropID == 364)
					{
						int price = tableItem.GetPrice(iPropID);
						BY_MessageBoxPanel.Instance.NormalBox(string.Concat(new object[]
						{
							"使用",
							price,
							"星贝币购买神灯大礼包？\n(含",
							buyPropReq.usBuyPropNum,
							"个神灯)"
						}), new MessageCallBack(this.ConfirmBuyLamp), -1);
					}
					else if (iPropID == 323)
					{
						int price2 = tableItem.GetPrice(iPropID);
						BY_MessageBoxPanel.Instance.NormalBox(string.Concat(new object[]
						{
							"使用",
							price2,
							"星贝币购买",
							buyPropReq.usBuyPropNum,
							"技能石？"
						}), new MessageCallBack(this.ConfirmBuyLamp2), -1);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Converts the configured cooldown from milliseconds to 0.2 s ticks. Integer division
		/// drops the fraction first: 3000 ms gives 3 * 5 = 15 ticks, and 2500 ms gives only 2 * 5 =
		/// 10. A later use overwrites any remaining count.
		/// </summary>
		private void AddUsePropRemainFrame(int iPropId)
		{
			bool bMissing = !this.m_dicUsePropRemainFrame.ContainsKey(iPropId);
			if (bMissing)
			{
				this.m_dicUsePropRemainFrame.Add(iPropId, 0);
			}
			this.m_dicUsePropRemainFrame[iPropId] = BY_PropManage.GetPropUseCDTime(iPropId) / 1000 * 5;
		}

		/// <summary>
		/// Two parameterless wrappers exist because MessageCallBack takes no arguments, so the prop
		/// ID is fixed per callback.
		/// </summary>
		private void ConfirmBuyLamp()
		{
			this.ConfirmBuyProp(364);
		}

		private void ConfirmBuyLamp2()
		{
			this.ConfirmBuyProp(323);
		}

		/// <summary>
		/// Sets the buy flag before sending, so a second dialog cannot send a duplicate request.
		/// The error type is sent as 0.
		/// </summary>
		private void ConfirmBuyProp(int iPropID)
		{
			BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
			playerNode.m_bAlreadyBuyPropReq = true;
			BuyPropReq buyPropReq = new BuyPropReq();
			buyPropReq.usBuyPropID = (ushort)iPropID;
			buyPropReq.usBuyPropNum = (ushort)BY_ShopProfiles.GetSysSellAttri(1, iPropID).m_iSellGroupNum;
			buyPropReq.cErrorType = 0;
			DispatcherUtil.SendMsg(100, buyPropReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
		}

		/// <summary>
		/// CancelInvoke before InvokeRepeating keeps repeated calls from stacking several 0.2 s
		/// timers. Hiding the panel does not cancel the timer here.
		/// </summary>
		public void SetVisible(bool bVisible)
		{
			base.gameObject.SetActive(bVisible);
			if (bVisible)
			{
				base.CancelInvoke("UpdatePropStatus");
				base.InvokeRepeating("UpdatePropStatus", 0.2f, 0.2f);
			}
		}

		/// <summary>
		/// Reads status 12 once up front, then handles buttons one and four by counting down their
		/// cooldowns and button three from the player's recovery status.
		/// </summary>
		private void UpdatePropStatus()
		{
			BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
			LogicGunStatus logicGunStatus = null;
			playerNode.m_dicLogicGunStatus.TryGetValue(12, out logicGunStatus);
			bool bLampCooling = this.m_dicUsePropRemainFrame.ContainsKey(364) && this.m_dicUsePropRemainFrame[364] > 0;
			if (bLampCooling)
			{
				// Decrements before drawing, and the label shows remaining / 5 + 1. Of 15 ticks,
				// the first pass leaves 14 and shows 3; 5 shows 2; 4 through 1 show 1. At 0 the
				// next pass hides the mask.
				this.m_dicUsePropRemainFrame[364] = this.m_dicUsePropRemainFrame[364] - 1;
				bool bMask1Hidden = !this.prop_mask1_spr.gameObject.activeSelf;
				if (bMask1Hidden)
				{
					this.prop_mask1_spr.gameObject.SetActive(true);
				}
				this.card1_lab.text = (this.m_dicUsePropRemainFrame[364] / 5 + 1).ToString();
			}
			else
			{
				this.prop_mask1_spr.gameObject.SetActive(false);
			}
			bool bIceCooling = this.m_dicUsePropRemainFrame.ContainsKey(222) && this.m_dicUsePropRemainFrame[222] > 0;
			if (bIceCooling)
			{
				this.m_dicUsePropRemainFrame[222] = this.m_dicUsePropRemainFrame[222] - 1;
				bool bMask4Hidden = !this.prop_mask4_spr.gameObject.activeSelf;
				if (bMask4Hidden)
				{
					this.prop_mask4_spr.gameObject.SetActive(true);
				}
				this.card4_lab.text = (this.m_dicUsePropRemainFrame[222] / 5 + 1).ToString();
			}
			else
			{
				this.prop_mask4_spr.gameObject.SetActive(false);
			}
			bool bRecovering = logicGunStatus != null;
			if (bRecovering)
			{
				bool bMask3Hidden = !this.prop_mask3_spr.gameObject.activeSelf;
				if (bMask3Hidden)
				{
					this.prop_mask3_spr.gameObject.SetActive(true);
				}
				bool activeSelf = this.prop_3_effect.activeSelf;
				if (activeSelf)
				{
					this.prop_3_effect.SetActive(false);
				}
				// The recovery countdown is measured in the status's own frames, 20 to a displayed
				// unit. 45 remaining frames shows 45 / 20 + 1 = 3.
				this.card3_lab.text = (logicGunStatus.iCurRemainFrame / 20 + 1).ToString();
			}
			else
			{
				bool bMask3Shown = this.prop_mask3_spr.gameObject.activeSelf;
				if (bMask3Shown)
				{
					this.prop_mask3_spr.gameObject.SetActive(false);
				}
				bool bNoProp = this.prop_3_num_lab.text == "0";
				if (bNoProp)
				{
					bool activeSelf2 = this.prop_3_effect.activeSelf;
					if (activeSelf2)
					{
						this.prop_3_effect.SetActive(false);
					}
				}
				else
				{
					// With props left, the effect shows below 40 blood and hides at 40 or above.
					// Checking activeSelf first avoids toggling it again on every tick.
					bool bShowEffect = playerNode.m_iBlood < 40 && !this.prop_3_effect.activeSelf;
					if (bShowEffect)
					{
						this.prop_3_effect.SetActive(true);
					}
					else
					{
						bool bHideEffect = playerNode.m_iBlood >= 40 && this.prop_3_effect.activeSelf;
						if (bHideEffect)
						{
							this.prop_3_effect.SetActive(false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Shows the panel only when the room has the panel enabled and the duplicate type is not
		/// 2. Otherwise it leaves the current visibility alone.
		/// </summary>
		public void Init()
		{
			bool bClosed = !BY_RoomContain.Instance().bOpenUsePropPanel;
			if (!bClosed)
			{
				BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
				bool bDup = tableItem.m_iDupType == 2;
				if (!bDup)
				{
					this.ShowPropInfo();
				}
			}
		}

		public void Reset()
		{
			this.HidePropInfo();
		}

		public void ShowPropInfo()
		{
			this.SetVisible(true);
			this.UpdatePropNum();
		}

		public void HidePropInfo()
		{
			this.SetVisible(false);
		}

		/// <summary>
		/// Shows the panel again outside duplicate type 2 without refreshing counts. It also does
		/// not check the room's open flag, unlike Init.
		/// </summary>
		public void EndUseIceGunSkin()
		{
			BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
			bool bDup = tableItem.m_iDupType == 2;
			if (!bDup)
			{
				this.SetVisible(true);
			}
		}

		/// <summary>
		/// Refreshes all four count labels from the player's inventory. A null entry and a zero
		/// count are treated alike. Nothing changes when the room has the panel disabled.
		/// </summary>
		public void UpdatePropNum()
		{
			bool bClosed = !BY_RoomContain.Instance().bOpenUsePropPanel;
			if (!bClosed)
			{
				BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
				BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
				PropInfoDef propIDInfo = playerNode.GetPropIDInfo(364);
				bool bNoLamp = propIDInfo == null || propIDInfo.iPropNum == 0;
				// With no lamps and the platform currency allowed, the count label is swapped for
				// the price and buy sprites. Otherwise "0" is shown.
				if (bNoLamp)
				{
					bool bCanUseJalberoMoney = GamePlatform.Instance().m_bCanUseJalberoMoney;
					if (bCanUseJalberoMoney)
					{
						this.prop_1_goumai_lab.gameObject.SetActive(true);
						this.prop_1_goumai_lab.text = tableItem.GetPrice(364).ToString();
						this.prop_1_goumai1_spr.gameObject.SetActive(true);
						this.prop_1_goumai2_spr.gameObject.SetActive(true);
						this.prop_1_num_lab.gameObject.SetActive(false);
					}
					else
					{
						this.prop_1_goumai_lab.gameObject.SetActive(false);
						this.prop_1_goumai1_spr.gameObject.SetActive(false);
						this.prop_1_goumai2_spr.gameObject.SetActive(false);
						this.prop_1_num_lab.gameObject.SetActive(true);
						this.prop_1_num_lab.text = "0";
					}
				}
				else
				{
					this.prop_1_goumai_lab.gameObject.SetActive(false);
					this.prop_1_goumai1_spr.gameObject.SetActive(false);
					this.prop_1_goumai2_spr.gameObject.SetActive(false);
					this.prop_1_num_lab.gameObject.SetActive(true);
					this.prop_1_num_lab.text = propIDInfo.iPropNum.ToString();
				}
				PropInfoDef propIDInfo2 = playerNode.GetPropIDInfo(323);
				bool bNoStone = propIDInfo2 == null || propIDInfo2.iPropNum == 0;
				if (bNoStone)
				{
					this.prop_2_num_lab.text = "0";
				}
				else
				{
					this.prop_2_num_lab.text = propIDInfo2.iPropNum.ToString();
				}
				PropInfoDef propIDInfo3 = playerNode.GetPropIDInfo(362);
				bool bNoRecover = propIDInfo3 == null || propIDInfo3.iPropNum == 0;
				if (bNoRecover)
				{
					this.prop_3_num_lab.text = "0";
					this.prop_3_effect.SetActive(false);
				}
				else
				{
					this.prop_3_num_lab.text = propIDInfo3.iPropNum.ToString();
					// Only hides the effect here. Turning it on below 40 blood is left to
					// UpdatePropStatus.
					bool bHighBlood = playerNode.m_iBlood > 40;
					if (bHighBlood)
					{
						this.prop_3_effect.SetActive(false);
					}
				}
				PropInfoDef propIDInfo4 = playerNode.GetPropIDInfo(222);
				bool bNoIce = propIDInfo4 == null || propIDInfo4.iPropNum == 0;
				if (bNoIce)
				{
					this.prop_4_num_lab.text = "0";
				}
				else
				{
					this.prop_4_num_lab.text = propIDInfo4.iPropNum.ToString();
				}
			}
		}
	}
}
