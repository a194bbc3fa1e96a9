/*
 * Runs a timed mini-game panel. Init shows the panel and resets it from the player's total time.
 * Before the round it either plays a ready effect and a countdown, or first opens a rules web
 * page, which is shown once per user as tracked in PlayerPrefs. After the countdown, repeating
 * timers spawn fish every 0.5 seconds from the player's fish queue and tick the clock every
 * second. The round ends when the clock reaches zero or the queue empties. Score changes, hit or
 * miss marks and combos are pushed in from outside.
 */
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using PokerBase.UI;
using PokerCommon.Music;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Game
{
	public class BY_SmallGamePanel : BasePanel, IWebViewClose
	{
		public UIObject mark_lab;

		public UIObject miss_spr;

		public UISprite mask_spr;

		public UILabel mask_lab;

		public UISprite time_spr;

		public UILabel time_lab;

		public UILabel score_lab;

		public UITexture time_glow_tex;

		public UIObject eff_ready;

		public UISprite ready_spr;

		private TweenAlpha ready_alpha;

		public UIObject combo;

		public UILabel combo_num_lab;

		private int m_iSmallGameScore;

		private TweenScale score_scale;

		public UISprite cd_num1_spr;

		public UISprite cd_num2_spr;

		public UISprite cd_num3_spr;

		public UISprite cd_go_spr;

		/// <summary>
		/// Filled in Start in display order 3, 2, 1, go; m_iSmallGameCountdownNum indexes the next
		/// one to show.
		/// </summary>
		private List<UISprite> m_lisSmallGameCountdown = new List<UISprite>();

		private int m_iSmallGameCountdownNum;

		public const string SMALL_GAME_RULE = "SmallGameRule";

		public const string SMALL_GAME_MOUSE_DOWN = "SmallGameMouseDown";

		public const string SMALL_GAME_FINISH = "SmallGameFinish";

		/// <summary>
		/// Main IDs currently held by spawned fish. CreateLittleGameFish moves an ID here from
		/// m_lisWSYMainID, and AddMainID moves it back.
		/// </summary>
		private List<int> m_lisYSYMainID;

		private List<int> m_lisWSYMainID;

		private int m_iMainID;

		/// <summary>
		/// Incremented once per spawned fish and cleared only by Reset, not by Init.
		/// </summary>
		private int m_iSubID;

		private int m_iSmallGameTime;

		private int m_iSmallGameTotalTime;

		private bool m_bSmallGameEnd;

		/// <summary>
		/// True when the rules page was opened before the round starts. It picks the mask text and
		/// decides whether closing the page starts the countdown.
		/// </summary>
		private bool m_bSmallGamePause;

		private BY_WebView m_webView;

		public BY_SmallGamePanel()
		{
			m_lisYSYMainID = new List<int>();
			m_lisWSYMainID = new List<int>();
		}

		public override void Start()
		{
			base.Start();
			score_scale = score_lab.gameObject.GetComponent<TweenScale>();
			ready_alpha = ready_spr.gameObject.GetComponent<TweenAlpha>();
			// Added in reverse so index 0 shows "3" first and the last index is the go sprite,
			// which gets its own sound.
			m_lisSmallGameCountdown.Add(cd_num3_spr);
			m_lisSmallGameCountdown.Add(cd_num2_spr);
			m_lisSmallGameCountdown.Add(cd_num1_spr);
			m_lisSmallGameCountdown.Add(cd_go_spr);
			mark_lab.gameObject.SetActive(false);
			miss_spr.gameObject.SetActive(false);
			mask_spr.gameObject.SetActive(false);
			mask_lab.gameObject.SetActive(false);
			eff_ready.gameObject.SetActive(false);
			combo.gameObject.SetActive(false);
			SetVisible(false);
		}

		public void SetVisible(bool bVisible)
		{
			base.gameObject.SetActive(bVisible);
		}

		public void Init()
		{
			SetVisible(true);
			for (int i = 0; i < m_lisSmallGameCountdown.Count; i++)
			{
				m_lisSmallGameCountdown[i].gameObject.SetActive(false);
			}
			m_lisYSYMainID.Clear();
			m_lisWSYMainID.Clear();
			// Seven free IDs, so at most seven fish from this panel are alive at once.
			m_lisWSYMainID.AddRange(new int[7] { 0, 1, 2, 3, 4, 5, 6 });
			m_iSmallGameScore = 0;
			m_bSmallGameEnd = false;
			m_iSmallGameCountdownNum = 0;
			BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
			m_iSmallGameTime = myPlay.m_iLittleGameTotalTime;
			m_iSmallGameTotalTime = myPlay.m_iLittleGameTotalTime;
			time_spr.fillAmount = 1f * (float)m_iSmallGameTime / (float)m_iSmallGameTotalTime;
			// Seconds are formatted as mm:ss; 90 seconds gives "01:30".
			time_lab.text = (m_iSmallGameTime / 60).ToString("d2") + ":" + (m_iSmallGameTime % 60).ToString("d2");
			// The glow tracks the end of the bar: x is -184 when the bar is empty and 250 when it
			// is full.
			time_glow_tex.transform.SetLocalPositionX(-184f + 434f * time_spr.fillAmount);
			score_lab.text = m_iSmallGameScore.ToString();
			// The key is per user ID. The first time, the rules page opens with pause on and the
			// key is written, so later rounds go straight to the countdown.
			if (PlayerPrefs.HasKey("SmallGameRule" + BY_GlobalData.g_iUserID))
			{
				eff_ready.gameObject.SetActive(true);
				ready_alpha.ResetToBeginning();
				ready_alpha.PlayForward();
				CancelInvoke("SmallGameCountdown");
				// A zero delay runs the countdown on a later frame. CancelInvoke first drops any
				// pending call so two chains never run together.
				Invoke("SmallGameCountdown", 0f);
			}
			else
			{
				OpenSmallGameRuleWebView(true);
				PlayerPrefs.SetInt("SmallGameRule" + BY_GlobalData.g_iUserID, 1);
				PlayerPrefs.Save();
			}
		}

		public void OpenSmallGameRuleWebView(bool bPause)
		{
			m_bSmallGamePause = bPause;
			string smallGameRuleURL = BY_CenterServerManage.GetSmallGameRuleURL();
			// A new BY_WebView component is added on each open; HandleWebClose destroys it.
			m_webView = base.gameObject.AddComponent<BY_WebView>();
			m_webView.OpenWeb(smallGameRuleURL, 864, 550, this);
		}

		public void HandleWebStart()
		{
			if (m_bSmallGamePause)
			{
				mask_lab.text = "关闭规则页面后开始游戏";
			}
			else
			{
				mask_lab.text = "关闭规则页面后继续游戏";
			}
			mask_spr.gameObject.SetActive(true);
			mask_lab.gameObject.SetActive(true);
		}

		/// <summary>
		/// Only a page opened with pause on restarts the countdown. A page opened mid-round just
		/// clears the mask and the component.
		/// </summary>
		public void HandleWebClose(string content)
		{
			if (m_bSmallGamePause)
			{
				eff_ready.gameObject.SetActive(true);
				ready_alpha.ResetToBeginning();
				ready_alpha.PlayForward();
				CancelInvoke("SmallGameCountdown");
				Invoke("SmallGameCountdown", 0f);
			}
			mask_spr.gameObject.SetActive(false);
			mask_lab.gameObject.SetActive(false);
			Object.Destroy(m_webView);
			m_webView = null;
		}

		/// <summary>
		/// Repeats the countdown restart of HandleWebClose but leaves the mask and the web view
		/// component in place.
		/// </summary>
		public void OnWebViewClose(string result)
		{
			if (m_bSmallGamePause)
			{
				eff_ready.gameObject.SetActive(true);
				ready_alpha.ResetToBeginning();
				ready_alpha.PlayForward();
				CancelInvoke("SmallGameCountdown");
				Invoke("SmallGameCountdown", 0f);
			}
		}

		/// <summary>
		/// Stops click forwarding and miss marks at once, and delays the finish message by 4
		/// seconds. Another call restarts that delay.
		/// </summary>
		public void GameFinish()
		{
			m_bSmallGameEnd = true;
			CancelInvoke("SmallGameFinish");
			Invoke("SmallGameFinish", 4f);
		}

		private void SmallGameFinish()
		{
			InsideMsgUtil.SendInsideMsg("SmallGameFinish", null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
		}

		/// <summary>
		/// Leaves the score and the ID lists alone; Init resets those.
		/// </summary>
		public void Reset()
		{
			m_iMainID = 0;
			m_iSubID = 0;
			m_iSmallGameTime = 0;
			m_iSmallGameTotalTime = 0;
			m_bSmallGamePause = false;
			mask_spr.gameObject.SetActive(false);
			mask_lab.gameObject.SetActive(false);
			SetVisible(false);
		}

		public void UpdateSmallGameScore(int iScore)
		{
			// Increments may be negative, but the total is clamped at 0: 5 plus -8 gives 0.
			m_iSmallGameScore += iScore;
			if (m_iSmallGameScore < 0)
			{
				m_iSmallGameScore = 0;
			}
			score_lab.text = m_iSmallGameScore.ToString();
			score_scale.ResetToBeginning();
			score_scale.PlayForward();
		}

		public void Drop(int iExtraMoney, Vector3 position)
		{
			// Zero means a miss, shown only while the round runs. Gain and loss marks are still
			// shown after the end.
			if (iExtraMoney == 0)
			{
				if (!m_bSmallGameEnd)
				{
					GameObject gameObject = Object.Instantiate(miss_spr.gameObject) as GameObject;
					gameObject.transform.parent = base.gameObject.transform;
					gameObject.transform.localPosition = position;
					gameObject.transform.localScale = Vector3.one;
					gameObject.SetActive(true);
					TweenRotation tweenRotation = gameObject.AddComponent<TweenRotation>();
					tweenRotation.eventReceiver = base.gameObject;
					tweenRotation.callWhenFinished = "DropFinal";
					tweenRotation.ResetToBeginning();
					tweenRotation.enabled = true;
				}
			}
			else
			{
				GameObject gameObject2 = Object.Instantiate(mark_lab.gameObject) as GameObject;
				gameObject2.transform.parent = base.gameObject.transform;
				gameObject2.transform.localPosition = position;
				gameObject2.transform.localScale = Vector3.one;
				gameObject2.SetActive(true);
				if (iExtraMoney > 0)
				{
					// A gain shows "+12" in add_lab. A loss uses ToString, which already carries
					// the sign, such as "-5".
					gameObject2.transform.Find("add_lab").GetComponent<UILabel>().text = "+" + iExtraMoney;
					gameObject2.transform.Find("reduction_lab").gameObject.SetActive(false);
				}
				else
				{
					gameObject2.transform.Find("add_lab").gameObject.SetActive(false);
					gameObject2.transform.Find("reduction_lab").GetComponent<UILabel>().text = iExtraMoney.ToString();
				}
				TweenRotation tweenRotation2 = gameObject2.AddComponent<TweenRotation>();
				tweenRotation2.eventReceiver = base.gameObject;
				tweenRotation2.callWhenFinished = "DropFinal";
				tweenRotation2.ResetToBeginning();
				tweenRotation2.enabled = true;
			}
		}

		/// <summary>
		/// Called by the clone's tween when it finishes; the clone is detached and then destroyed.
		/// </summary>
		private void DropFinal(UITweener tweener)
		{
			tweener.gameObject.transform.parent = null;
			Object.DestroyObject(tweener.gameObject);
		}

		/// <summary>
		/// Remove does nothing for an ID not in the list, and Add does not check for duplicates.
		/// </summary>
		public void AddMainID(int iMainID)
		{
			m_lisWSYMainID.Add(iMainID);
			m_lisYSYMainID.Remove(iMainID);
		}

		public void ShowCombo(int iComboNum)
		{
			// A combo of 1 is not shown. Turning the object off and on again re-activates it, and
			// each new combo pushes the 1-second hide further out.
			if (iComboNum > 1)
			{
				combo_num_lab.text = iComboNum.ToString();
				combo.gameObject.SetActive(false);
				combo.gameObject.SetActive(true);
				CancelInvoke("CloseCombo");
				Invoke("CloseCombo", 1f);
			}
		}

		private void CloseCombo()
		{
			combo.gameObject.SetActive(false);
		}

		private void Update()
		{
			// Each left click during the round is forwarded as an inside message under the fish
			// child key.
			if (!m_bSmallGameEnd && Input.GetMouseButtonDown(0))
			{
				InsideMsgUtil.SendInsideMsg("SmallGameMouseDown", null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
		}

		private void UpdateLittleGameTotalTime()
		{
			// Runs once a second. With a total of 60, after 30 ticks the fill is 0.5, the label
			// reads "00:30" and the glow sits at 33.
			m_iSmallGameTime--;
			time_spr.fillAmount = 1f * (float)m_iSmallGameTime / (float)m_iSmallGameTotalTime;
			time_lab.text = (m_iSmallGameTime / 60).ToString("d2") + ":" + (m_iSmallGameTime % 60).ToString("d2");
			time_glow_tex.transform.SetLocalPositionX(-184f + 434f * time_spr.fillAmount);
			// Matches exactly zero; SmallGameEnd cancels this repeat, so ticking stops here.
			if (m_iSmallGameTime == 0)
			{
				SmallGameEnd();
			}
		}

		private void SmallGameCountdown()
		{
			// Each call shows the next sprite and schedules itself 1 second later. The fifth call,
			// about 4 seconds in, starts spawning and ticking, each first firing 0.1 seconds
			// later.
			if (m_iSmallGameCountdownNum < m_lisSmallGameCountdown.Count)
			{
				m_lisSmallGameCountdown[m_iSmallGameCountdownNum].gameObject.SetActive(true);
				if (m_iSmallGameCountdownNum == m_lisSmallGameCountdown.Count - 1)
				{
					MusicManage.Play2DEffMusic("dup/dup_readygo");
				}
				else
				{
					MusicManage.Play2DEffMusic("dup/dup_countdown");
				}
				m_iSmallGameCountdownNum++;
				CancelInvoke("SmallGameCountdown");
				Invoke("SmallGameCountdown", 1f);
			}
			else
			{
				eff_ready.gameObject.SetActive(false);
				CancelInvoke("CreateLittleGameFish");
				InvokeRepeating("CreateLittleGameFish", 0.1f, 0.5f);
				CancelInvoke("UpdateLittleGameTotalTime");
				InvokeRepeating("UpdateLittleGameTotalTime", 0.1f, 1f);
			}
		}

		private void CreateLittleGameFish()
		{
			BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
			// The queue is used from the front. An empty queue ends the round even when time is
			// left.
			if (myPlay.m_littleGameFishs.Count <= 0)
			{
				SmallGameEnd();
				return;
			}
			// Nothing spawns in the last 3 seconds or while all IDs are taken. The repeating call
			// tries again 0.5 seconds later.
			if (m_lisWSYMainID.Count > 0 && m_iSmallGameTime > 3)
			{
				m_iMainID = m_lisWSYMainID[Random.Range(0, m_lisWSYMainID.Count)];
				m_iSubID++;
				m_lisWSYMainID.Remove(m_iMainID);
				m_lisYSYMainID.Add(m_iMainID);
				FishGeneralInfo idleFishGeneral = BY_GameContain.Instance().GetIdleFishGeneral();
				idleFishGeneral.iFishType = myPlay.m_littleGameFishs[0].iFishType;
				idleFishGeneral.bBigFish = false;
				idleFishGeneral.iMainID = m_iMainID;
				idleFishGeneral.iSubID = m_iSubID;
				idleFishGeneral.iTrackID = 0;
				idleFishGeneral.iXMov = 0f;
				idleFishGeneral.iYMov = 0f;
				idleFishGeneral.iNowFrameIndex = 0;
				idleFishGeneral.bCycle = false;
				BY_GameContain.Instance().AddFishGeneral(idleFishGeneral, BY_FishTollGate.generalType.RANDSWITCH);
				myPlay.m_littleGameFishs.RemoveAt(0);
			}
		}

		private void SmallGameEnd()
		{
			CancelInvoke("CreateLittleGameFish");
			CancelInvoke("UpdateLittleGameTotalTime");
			m_bSmallGameEnd = true;
			// Stops both repeats and broadcasts message 66. The panel stays visible until Reset.
			DispatcherUtil.SendMsg(66, new LittleGameEndMsgDef());
		}
	}
}
