/*
 * Routes game events to the fishing game's UI panels. The private constructor builds two lookup
 * tables: one maps inside-message string keys to private HandleIn… methods, and the other maps
 * network message IDs to private HandleNet… methods. HandleInsideMsg and HandleNetMsg look up the
 * incoming key and call the matching handler, and they ignore keys that are not registered. The
 * handlers read shared state from GDUtil.tableItem and GDUtil.myPlay, compare seat indexes with
 * the local player's m_iTableNumExtra, and call methods on the public panel fields. Some handlers
 * send further inside messages or network requests, so one event can trigger another handler in
 * this class.
 */
using System;
using System.Collections.Generic;
using Common.Panel;
using PokerUtil;
using UnityEngine;
using Object = System.Object;
using Happy_BuYu.GlobalVO;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Model.Msg;
using PokerCommon.Util;
using Happy_BuYu.Common;
using PokerCommon.BaseBusiness;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// Implements IGameLogicMediator. Its callers use only HandleInsideMsg and HandleNetMsg; every
    /// handler behind them is private.
    /// </summary>
    public class BY_UIMediator : IGameLogicMediator {
        /// <summary>
        /// Public message-key constants. TIPS_SHOW, PROP_NUM_CHANGE, SUB_TIPS_SHOW, PLAYER_DEAD,
        /// INFULL_ADD_INFO and SHOW_WARING are registered in the constructor. SCREEN_BOMB,
        /// GUN_STATUS_TIPS_SHOW and NOT_ENERGY are not, so HandleInsideMsg ignores messages sent to
        /// this mediator under those keys.
        /// </summary>
        public const string SCREEN_BOMB = "screenBomb";
        public const string TIPS_SHOW = "tipsShow";
        public const string PROP_NUM_CHANGE = "propNumChange";
        public const string SUB_TIPS_SHOW = "subTipsShow";
        public const string GUN_STATUS_TIPS_SHOW = "gunStatusTipsShow";
        public const string NOT_ENERGY = "notEnergy";
        public const string PLAYER_DEAD = "playerDead";
        public const string INFULL_ADD_INFO = "InfullAddInfo";
        public const string SHOW_WARING = "ShowWaring";
        
        
		/// <summary>
		/// Panel references the handlers call into. Nothing in this class assigns them, and
		/// handlers dereference them without null checks, so each panel a handler touches must be
		/// assigned before that handler's message arrives.
		/// </summary>
		public BY_ActivityPanel m_activityPanel;
        public BY_OperationPanel m_operationPanel;
        public BY_UsePropPanel m_usePropPanel;
        public BY_PlaneInfoPanel m_planeInfoPanel;
        public BY_PlayMainPanel m_playMainPanel;
        public BY_DropPanel m_dropPanel;
        public BY_SelectPanel m_selectPanel;
        public BY_MaskPanel m_maskPanel;
        public BY_BullPanel m_bullPanel;
        public BY_CookTaskPanel m_cookTaskPanel;
        public BY_NewPropPanel m_newPropPanel;
        public BY_CentTipsPanel m_centTipsPanel;
        public BY_PlayEffectPanel m_playEffectPanel;
        public BY_GunTipsPanel m_gunTipsPanel;
        public BY_LotteryInfoPanel m_lotteryInfoPanel;
        public BY_ChooseLotteryPanel m_chooseLotteryPanel;
        public BY_EquipmentPanel m_equipmentPanel;
        public BY_ExpressPanel m_expressPanel;
        public BY_SettingPanel m_settingPanel;
        public BY_DupRewardPanel m_dupRewardPanel;
        public BY_ActivityExchangePanel m_activityExchangePanel;
        public BY_ActivityRewardPanel m_activityRewardPanel;
        public BY_ActivityScorePanel m_activityScorePanel;
        public BY_ActivityRulePanel m_activityRulePanel;
        public BY_ActivityResultPanel m_activityResultPanel;
        public BY_DupInfoPanel m_dupInfoPanel;
        public BY_SmallGamePanel m_smallGamePanel;
        
		/// <summary>
		/// Keyed by exact string. Dictionary uses its default ordinal comparer, so "changeBlood"
		/// and "ChangeBlood" are different keys.
		/// </summary>
		private Dictionary<String, GlobalVO.InsideDelegate> m_dicInsideMsgFunction = new Dictionary<String, GlobalVO.InsideDelegate>();
		/// <summary>
		/// Keyed by network message ID. IDs 6 and 39 both map to HandleNetShotNetReqMsg.
		/// </summary>
		private Dictionary<int, GlobalVO.NetDelegate> m_dicNetMsgFunction = new Dictionary<int, GlobalVO.NetDelegate>();
		/// <summary>
		/// For each shot id of the local player, holds how many killed fish still have gold on its
		/// way. HandleNetShotNetReqMsg sets the starting count and HandleInGoldReachTarget
		/// decrements it once per arriving coin.
		/// </summary>
		private Dictionary<int, int> m_dicMyKillFishNumMap = new Dictionary<int, int>();
        /// <summary>
        /// Gold collected so far for each local shot id. It is set to 0 together with the count
        /// entry above, so a key present in one map is present in the other.
        /// </summary>
        private Dictionary<int, int> m_dicMyKillFishGoldNumMap = new Dictionary<int, int>();
        /// <summary>
        /// Private, so the only way to get an instance is CreateInstance. Dictionary.Add throws
        /// ArgumentException on a duplicate key, so every key registered below must be unique or
        /// construction fails.
        /// </summary>
        private BY_UIMediator()
		{
			// Every inside handler takes a plain Object and casts it to its own expected shape. A
			// sender that passes another shape gets an InvalidCastException or
			// NullReferenceException inside the handler.
			m_dicInsideMsgFunction.Add("addAircraft", new GlobalVO.InsideDelegate(HandleInAddAircraft));
			m_dicInsideMsgFunction.Add("removeAircraft", new GlobalVO.InsideDelegate(HandleInRemoveAircraft));
			m_dicInsideMsgFunction.Add("goldNumAppear", new GlobalVO.InsideDelegate(HandleInGoldReadyAppear));
			m_dicInsideMsgFunction.Add("goldReachTarget", new GlobalVO.InsideDelegate(HandleInGoldReachTarget));
			m_dicInsideMsgFunction.Add("missReadyAppear", new GlobalVO.InsideDelegate(HandleInMissReadyAppear));
			m_dicInsideMsgFunction.Add(TIPS_SHOW, new GlobalVO.InsideDelegate(HandleInTipsShow));
			m_dicInsideMsgFunction.Add(SUB_TIPS_SHOW, new GlobalVO.InsideDelegate(HandleInSubTipsShow));
			m_dicInsideMsgFunction.Add(PROP_NUM_CHANGE, new GlobalVO.InsideDelegate(HandleInPropNumChange));
			m_dicInsideMsgFunction.Add("appearGunStatus", new GlobalVO.InsideDelegate(HandleInAppearGunStatus));
			m_dicInsideMsgFunction.Add("removeGunStatus", new GlobalVO.InsideDelegate(HandleInRemoveGunStatus));
			m_dicInsideMsgFunction.Add("enterFinaly", new GlobalVO.InsideDelegate(HandleInEnterFinaly));
			m_dicInsideMsgFunction.Add("bullMessage", new GlobalVO.InsideDelegate(HandleInBullMessage));
			m_dicInsideMsgFunction.Add("myselfItemAppear", new GlobalVO.InsideDelegate(HandleInItemAppear));
			m_dicInsideMsgFunction.Add("mySelfItemClick", new GlobalVO.InsideDelegate(HandleInMyselfItemClick));
			m_dicInsideMsgFunction.Add("myselfItemDisappear", new GlobalVO.InsideDelegate(HandleInMyselfItemDisappear));
			m_dicInsideMsgFunction.Add("myselfItemDestory", new GlobalVO.InsideDelegate(HandleInMyselfItemDestory));
			m_dicInsideMsgFunction.Add("itemReachTarget", new GlobalVO.InsideDelegate(HandleInMyselfReachTarget));
			m_dicInsideMsgFunction.Add("changeSeat", new GlobalVO.InsideDelegate(HandleInMyselfChageSeat));
			m_dicInsideMsgFunction.Add("removeGunDisplayPos", new GlobalVO.InsideDelegate(HandleInRemoveGunDisplayPos));
			m_dicInsideMsgFunction.Add("taskChange", new GlobalVO.InsideDelegate(HandleInTaskChange));
			m_dicInsideMsgFunction.Add("newPlayerTask", new GlobalVO.InsideDelegate(HandleInNewPlayerTask));
			m_dicInsideMsgFunction.Add("newPlayerTaskChange", new GlobalVO.InsideDelegate(HandleInNewPlayerTaskChange));
			m_dicInsideMsgFunction.Add("getBombProp", new GlobalVO.InsideDelegate(HandleInGetBombProp));
			m_dicInsideMsgFunction.Add("HappyPointExchangeSuccess", new GlobalVO.InsideDelegate(HandleInHappyPointExchange));
			m_dicInsideMsgFunction.Add("equipmentMedal", new GlobalVO.InsideDelegate(HandleInEquipmentMedal));
			m_dicInsideMsgFunction.Add("openNewGiftSuccess", new GlobalVO.InsideDelegate(HandleInOpenNewGift));
			m_dicInsideMsgFunction.Add("fishSpeak", new GlobalVO.InsideDelegate(HandleInFishSpeak));
			m_dicInsideMsgFunction.Add("fishPositionChange", new GlobalVO.InsideDelegate(HandleInFishPositionChange));
			m_dicInsideMsgFunction.Add("fishSpeakFinal", new GlobalVO.InsideDelegate(HandleInFishSpeakFinal));
			m_dicInsideMsgFunction.Add("advanceMyselfShot", new GlobalVO.InsideDelegate(HandleInAdvanceMyselfShot));
			m_dicInsideMsgFunction.Add("NoFireNum", new GlobalVO.InsideDelegate(HandleInNofireNum));
			m_dicInsideMsgFunction.Add("missionRealyStart", new GlobalVO.InsideDelegate(HandleInMissionRealyStart));
			m_dicInsideMsgFunction.Add("selectBombBegin", new GlobalVO.InsideDelegate(HandleInSelectBombBegin));
			m_dicInsideMsgFunction.Add("selectBombEnd", new GlobalVO.InsideDelegate(HandleInSelectBombEnd));
			m_dicInsideMsgFunction.Add(PLAYER_DEAD, new GlobalVO.InsideDelegate(HandleInPlayerDead));
			m_dicInsideMsgFunction.Add("changeBlood", new GlobalVO.InsideDelegate(HandleInChangeBlood));
			m_dicInsideMsgFunction.Add("changeEnergy", new GlobalVO.InsideDelegate(HandleInChangeEnergy));
			m_dicInsideMsgFunction.Add("BombGold", new GlobalVO.InsideDelegate(HandleInBombGold));
			m_dicInsideMsgFunction.Add("ScreenIceShotEnd", new GlobalVO.InsideDelegate(HandleInScreenIceShot));
			m_dicInsideMsgFunction.Add("LotteryPropReach", new GlobalVO.InsideDelegate(HandleInLotteryPropReachGun));
			m_dicInsideMsgFunction.Add("DupBossKilled", new GlobalVO.InsideDelegate(HandleInDupBossKilled));
			m_dicInsideMsgFunction.Add("EnteredDup", new GlobalVO.InsideDelegate(HandleInEnteredDup));
			m_dicInsideMsgFunction.Add("EndEnteredDup", new GlobalVO.InsideDelegate(HandleInEndEnteredDup));
			m_dicInsideMsgFunction.Add("figureAppear", new GlobalVO.InsideDelegate(HandleInFigureAppear));
			m_dicInsideMsgFunction.Add(INFULL_ADD_INFO, new GlobalVO.InsideDelegate(HandleInInfullAddInfo));
			m_dicInsideMsgFunction.Add("ActivityContinue", new GlobalVO.InsideDelegate(HandleInActivityContinue));
			m_dicInsideMsgFunction.Add(SHOW_WARING, new GlobalVO.InsideDelegate(HandleInShowWaring));
			m_dicInsideMsgFunction.Add("ShowTaskAward", new GlobalVO.InsideDelegate(HandleInShowTaskAward));
			m_dicInsideMsgFunction.Add("DupWorldBossEnd", new GlobalVO.InsideDelegate(HandleInDupWorldBossEnd));
			m_dicInsideMsgFunction.Add("LittleGameStart", new GlobalVO.InsideDelegate(HandleInLittleGameStart));
			m_dicInsideMsgFunction.Add("LittleGameHitFish", new GlobalVO.InsideDelegate(HandleInLittleGameHitFish));
			m_dicInsideMsgFunction.Add("LittleGameEnd", new GlobalVO.InsideDelegate(HandleInLittleGameFinish));
			m_dicInsideMsgFunction.Add("SmallGameRule", new GlobalVO.InsideDelegate(HandleInSmallGameRule));
			m_dicInsideMsgFunction.Add("SmallGameFinish", new GlobalVO.InsideDelegate(HandleInSmallGameEnd));
			m_dicInsideMsgFunction.Add("smallGameFishDrop", new GlobalVO.InsideDelegate(HandleInSmallGameFishDrop));
			m_dicInsideMsgFunction.Add("smallGameFishDestory", new GlobalVO.InsideDelegate(HandleInSmallGameFishDestory));
			m_dicInsideMsgFunction.Add("GunStatusAppear", new GlobalVO.InsideDelegate(HandleInGunStatusAppear));
			
			
			// Network handlers receive the raw bytes, their length and the socket dispatcher key.
			// Several of them read GDUtil.tableItem fields such as m_lastBuyShot or m_iLastPos
			// instead of decoding pMsg, so they depend on those fields already describing the same
			// message.
			m_dicNetMsgFunction.Add(2, new GlobalVO.NetDelegate(HandleNetLoginResMsg));
			m_dicNetMsgFunction.Add(16, new GlobalVO.NetDelegate(HandleBuyNetShotReq));
			m_dicNetMsgFunction.Add(5, new GlobalVO.NetDelegate(HandleNetShotReqMsg));
			m_dicNetMsgFunction.Add(6, new GlobalVO.NetDelegate(HandleNetShotNetReqMsg));
			// Second ID routed to the same shot-result handler as ID 6.
			m_dicNetMsgFunction.Add(39, new GlobalVO.NetDelegate(HandleNetShotNetReqMsg));
			m_dicNetMsgFunction.Add(9, new GlobalVO.NetDelegate(HandleNetChangeGunReqMsg));
			m_dicNetMsgFunction.Add(24, new GlobalVO.NetDelegate(HandleNetUsePropReq));
			m_dicNetMsgFunction.Add(100, new GlobalVO.NetDelegate(HandleNetBuyPropReq));
			m_dicNetMsgFunction.Add(99, new GlobalVO.NetDelegate(HandleNetRealseFishReq));
			m_dicNetMsgFunction.Add(66, new GlobalVO.NetDelegate(HandleNetMissionStartNotice));
			m_dicNetMsgFunction.Add(68, new GlobalVO.NetDelegate(HandleNetNewPlayerTaskStartNotice));
			m_dicNetMsgFunction.Add(67, new GlobalVO.NetDelegate(HandleNetMissionFinishNotice));
			m_dicNetMsgFunction.Add(69, new GlobalVO.NetDelegate(HandleNetNewPlayerTaskFinishNotice));
			m_dicNetMsgFunction.Add(8, new GlobalVO.NetDelegate(HandleNetTollGateNotice));
			m_dicNetMsgFunction.Add(97, new GlobalVO.NetDelegate(HandleNetUseEquipmentReq));
			m_dicNetMsgFunction.Add(4, new GlobalVO.NetDelegate(HandleNetShotFailNotice));
			m_dicNetMsgFunction.Add(38, new GlobalVO.NetDelegate(HandleNetUseSkillNotice));
			m_dicNetMsgFunction.Add(34, new GlobalVO.NetDelegate(HandleNetGunStatusAppear));
			m_dicNetMsgFunction.Add(113, new GlobalVO.NetDelegate(HandleNetInfullMoneyReq));
			m_dicNetMsgFunction.Add(30, new GlobalVO.NetDelegate(HandleNetPlayerExpressionReq));
			m_dicNetMsgFunction.Add(29, new GlobalVO.NetDelegate(HandleNetPlayerTalkReq));
			m_dicNetMsgFunction.Add(121, new GlobalVO.NetDelegate(HandleNetPassiveSkillExecuteMsg));
			m_dicNetMsgFunction.Add(112, new GlobalVO.NetDelegate(HandleNetBetValueInfoNotice));
			m_dicNetMsgFunction.Add(117, new GlobalVO.NetDelegate(HandleNetLeijiLotteryMsg));
			m_dicNetMsgFunction.Add(50, new GlobalVO.NetDelegate(HandleNetFishRoundNotice));
			m_dicNetMsgFunction.Add(48, new GlobalVO.NetDelegate(HandleNetModelStart));
			m_dicNetMsgFunction.Add(49, new GlobalVO.NetDelegate(HandleNetModelEnd));
			m_dicNetMsgFunction.Add(122, new GlobalVO.NetDelegate(HandleNetChangeGunSkinMsg));
			m_dicNetMsgFunction.Add(124, new GlobalVO.NetDelegate(HandleNetGetFreeEquipMsg));
			m_dicNetMsgFunction.Add(123, new GlobalVO.NetDelegate(HandleNetPlayerInfoUpdateMsg));
			m_dicNetMsgFunction.Add(127, new GlobalVO.NetDelegate(HandleNetActivityOpenBoxMsg));
			m_dicNetMsgFunction.Add(125, new GlobalVO.NetDelegate(HandleNetActivityScoreMsg));
			m_dicNetMsgFunction.Add(128, new GlobalVO.NetDelegate(HandleNetGameBullNotice));
			m_dicNetMsgFunction.Add(129, new GlobalVO.NetDelegate(HandleNetWorldBossRankNotice));
			m_dicNetMsgFunction.Add(130, new GlobalVO.NetDelegate(HandleNetWorldBossKilledNotice));
			m_dicNetMsgFunction.Add(131, new GlobalVO.NetDelegate(HandleNetLittleGameReadyNotice));
		}

        #region BY_UIMediator单例
        /// <summary>
        /// Singleton backing field. It stays null until CreateInstance and becomes null again after
        /// ReleaseInstance.
        /// </summary>
        private static BY_UIMediator g_sUIMediator = null;
        /// <summary>
        /// Returns the current instance without creating one, so it yields null before
        /// CreateInstance or after ReleaseInstance.
        /// </summary>
        public static BY_UIMediator Instance
        {
            get
            {
                return g_sUIMediator;
            }
        }
        
        /// <summary>
        /// Creates the mediator on the first call. Later calls return the same object with its
        /// tables and panel fields unchanged.
        /// </summary>
        public static BY_UIMediator CreateInstance()
        {
            if (g_sUIMediator == null)
            {
                g_sUIMediator = new BY_UIMediator();
            }

            return g_sUIMediator;
        }

        /// <summary>
        /// Drops only the static reference. The next CreateInstance builds a new object with empty
        /// panel fields, which then have to be assigned again.
        /// </summary>
        public static void ReleaseInstance()
        {
            if (g_sUIMediator != null)
            {
                g_sUIMediator = null;
            }
        }
        #endregion

		public void UpdateFiftyMs() {
		
		}
		
		/// <summary>
		/// A type with no registered handler is ignored without error. A null strMsgType makes
		/// TryGetValue throw ArgumentNullException.
		/// </summary>
		public void HandleInsideMsg(String strMsgType, Object msgContent) {
			GlobalVO.InsideDelegate func = null;
			if (m_dicInsideMsgFunction.TryGetValue(strMsgType, out func)) {
				func(msgContent);
			}
		}

		/// <summary>
		/// msgContent is the seat index of the player who joined, as a boxed int; an unbox from any
		/// other numeric type throws. The new player node is read from m_ArrSPlayers at that seat.
		/// </summary>
		private void HandleInAddAircraft(Object msgContent) {
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			int tableNumExtra = (int)msgContent;
			BY_GamePlayerNode newPlayerNode =  gameTableItem.m_ArrSPlayers[tableNumExtra] as BY_GamePlayerNode;
			// Only when the joining seat is the local player's own: the main panel is initialised
			// and then credited with the player's current gold.
			if(myPlayerNode.m_iTableNumExtra == tableNumExtra) {
			    m_playMainPanel.Init();
			    Debug.Log("BY_GameUdpGunCommand.ADD_AIRCRAFT AddMoney ");
				m_playMainPanel.AddMoney(myPlayerNode.m_iCurGlodNum);
			}	
			// Branches on whether the local player has already sat down, not on the joining
			// player. Seated players get the arrows cleared and the mask removed; otherwise an
			// arrow is shown at the newcomer's display position.
			if(myPlayerNode.m_bAlreadySitedown) {
			    m_planeInfoPanel.HideAllArrow();
			    m_expressPanel.SetVisible(true);
				m_maskPanel.DisplayMask(false);
			} else {
			    m_planeInfoPanel.DisplayArrow(newPlayerNode.m_iDisplayPos, false);
			}
			m_planeInfoPanel.DisplayGunPos((int)newPlayerNode.m_iDisplayPos, false);
            m_activityScorePanel.DisplayInfoPos(newPlayerNode.m_iDisplayPos, newPlayerNode, true);
		}
		
		/// <summary>
		/// msgContent is a seat index as a boxed int.
		/// </summary>
		private void HandleInRemoveAircraft(Object msgContent) {
			int tableNumExtra = (int)msgContent;
			m_planeInfoPanel.RemovePlayer(tableNumExtra);
		}
		
		/// <summary>
		/// Expects Object[4] holding int, int, Vector3 and bool, passed by position to AddGoldNum.
		/// </summary>
		private void HandleInGoldReadyAppear(Object msgContent) {
			Object[] msgParam = msgContent as Object[];
			m_dropPanel.AddGoldNum((int)msgParam[0], (int)msgParam[1], (Vector3)msgParam[2], (bool)msgParam[3]);
		}
		
		/// <summary>
		/// Layout: [0] gold per coin, [1] receiving seat, [2] key into the per-shot maps, [3]
		/// multiplier. Example: [0]=20 and [3]=5 credit the local player with 100.
		/// </summary>
		private void HandleInGoldReachTarget(Object msgContent) {
			Object[] msgParam = msgContent as Object[];
			
			int killerID = (int)msgParam[2];
			if((int)msgParam[1] == GDUtil.myPlay.m_iTableNumExtra) {
				m_playMainPanel.AddMoney((int)msgParam[0]*(int)msgParam[3]);
                
                // Book-keeping runs only while the stored count for this shot is above zero. Coins
                // beyond the recorded count, or for a shot id never recorded, still add money but
                // leave both maps unchanged. Continuing the example, a count of 3 drops to 2 and
                // the gold entry grows by 100.
                if(m_dicMyKillFishNumMap.ContainsKey(killerID) && m_dicMyKillFishNumMap[killerID] > 0) {
                    m_dicMyKillFishNumMap[killerID]--;
                    m_dicMyKillFishGoldNumMap[killerID] += (int)msgParam[0] * (int)msgParam[3];
                }

            }
		}

		/// <summary>
		/// Expects [0] Vector3 position and [1] bool flag.
		/// </summary>
		private void HandleInMissReadyAppear(Object msgContent) {
			Object[] msgParam = msgContent as Object[];
			m_dropPanel.AddMiss((Vector3)msgParam[0], (bool)msgParam[1]);
		}
		
		/// <summary>
		/// Any object is accepted and shown through ToString; null content throws.
		/// </summary>
		private void HandleInTipsShow(Object msgContent) {
			BY_TipsPanel.Instance.DisplayMainTips(msgContent.ToString());
		}
		
		/// <summary>
		/// Expects [0] text (via ToString) and [1] Vector3 screen position.
		/// </summary>
		private void HandleInSubTipsShow(Object msgContent) {
			Object[] msgParam = msgContent as Object[];
			BY_TipsPanel.Instance.DisplaySubTips(msgParam[0].ToString(), (Vector3)msgParam[1]);
		}
		
		/// <summary>
		/// Content is ignored; only the card count on the operation panel is refreshed.
		/// </summary>
		private void HandleInPropNumChange(Object msgContent) {
			m_operationPanel.UpdateCardNum();
		}

        /// <summary>
        /// Expects an int[] of {seat, id, value}. With `as`, any other type becomes null and the
        /// indexing throws. Entries for other seats are dropped.
        /// </summary>
        private void HandleInAppearGunStatus(Object msgContent)
        {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			int[] param = msgContent as int[];
			if(param[0] != myPlayerNode.m_iTableNumExtra) {
				return;
			}
			m_operationPanel.AddBuff(param[1], param[2]);
        }
		
		/// <summary>
		/// Same int[] layout as the appear handler. Only param[1] is used to remove the buff.
		/// </summary>
		private void HandleInRemoveGunStatus(Object msgContent) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			int[] param = msgContent as int[];
			if(param[0] != myPlayerNode.m_iTableNumExtra) {
				return;
			}
			m_operationPanel.RemoveBuff(param[1]);
		}
		
		/// <summary>
		/// The seat is parsed from ToString, so both a boxed int and a numeric string work;
		/// anything else throws FormatException. Every seat is added to the plane panel, but only
		/// the local seat initialises the personal panels.
		/// </summary>
		private void HandleInEnterFinaly(Object msgContent) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			int tableNumExtra = int.Parse(msgContent.ToString());
			m_planeInfoPanel.AddPlayer(tableNumExtra);
			if(myPlayerNode.m_iTableNumExtra == tableNumExtra) {
				m_activityPanel.Init();
				m_operationPanel.Init();
				m_usePropPanel.Init();
				m_dupInfoPanel.Init();
				m_activityScorePanel.Init();
				// Holding a positive count of prop 370 makes the client request prop 369 through
				// message 24 right away.
				PropInfoDef cardInfo = myPlayerNode.GetPropIDInfo(370);
				//初始进入，如果带有倍炮卡，立即租用
				if(cardInfo != null && cardInfo.iPropNum > 0) {
					UsePropReq useProp = new UsePropReq();
					useProp.iPropID = 369;
					// Packs the seat into the high four bits and leaves the low four bits as zero;
					// HandleNetUsePropReq unpacks it the same way. Example: seat 2 gives 0x20.
					// Only seats 0–15 fit in the byte.
					useProp.cPosResult = (byte)(GDUtil.myPlay.m_iTableNumExtra << 4);
					DispatcherUtil.SendMsg(24, useProp, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
					// Set right after the request is sent, before any reply arrives.
					myPlayerNode.m_bAlreadyUsePropReq = true;
				}
			}
		}
		
		/// <summary>
		/// Direct cast, so content must be a BullNotice or the handler throws.
		/// </summary>
		private void HandleInBullMessage(Object msgContent) {
			BullNotice notice = (BullNotice)msgContent;
			m_bullPanel.Display(notice.cVipType, notice.szBullContent, notice.cRoomType);
		}
		
		/// <summary>
		/// Expects [0] prop id and [1] Vector3 position. The pick-up hand appears only for props
		/// that need picking. A prompt appears whenever GetPropPromptContent returns text, placed
		/// 30 units above the drop.
		/// </summary>
		private void HandleInItemAppear(Object msgContent) {
			Object[] msgParam = msgContent as Object[];
			if(!BY_PropManage.NoNeedPickProp((int)msgParam[0])) {
				m_dropPanel.AddNewPropHand((Vector3)msgParam[1]);
			}
			string propPromptContent = BY_PropManage.GetPropPromptContent((int)msgParam[0]);
			if(propPromptContent != string.Empty) {
				m_dropPanel.AddPropPromptInfo((int)msgParam[0], propPromptContent, (Vector3)msgParam[1] + new Vector3(0f, 30f, 0f));
			}
		}
		
		/// <summary>
		/// Click and disappear both stop the hand; click passes true and disappear passes false.
		/// </summary>
		private void HandleInMyselfItemClick(Object msgContent) {
            m_dropPanel.stopNewPropHand(true);
		}
		
		private void HandleInMyselfItemDisappear(Object msgContent) {
			m_dropPanel.stopNewPropHand(false);
		}
		
		/// <summary>
		/// Content is the prop id as a boxed int. It identifies which prompt to remove.
		/// </summary>
		private void HandleInMyselfItemDestory(Object msgContent) {
			m_dropPanel.RemovePropPromptInfo((int)msgContent);
		}
        /// <summary>
        /// Expects [0] prop id and [1] amount. Counts are refreshed before the id-specific switch
        /// runs.
        /// </summary>
        private void HandleInMyselfReachTarget(Object msgContent)
        {
			m_operationPanel.UpdateCardNum();
			m_usePropPanel.UpdatePropNum();
			Object[] msgParam = msgContent as Object[];
			int propID = (int)msgParam[0];
			// Id 222 opens the new-prop panel, and ids 620, 621, 5 and 323 refresh the activity
			// panel. Any other id only gets the generic refresh above.
			switch(propID) {
			case 222:
				m_newPropPanel.Display(propID);
				break;
			case 620:
			case 621:
			case 5:
			case 323:
				m_activityPanel.UpdatePropNum();
				break;
			}
			// Sends under the "newPlayerTask" key with the {task type, target id, amount} layout
			// that HandleInNewPlayerTask reads. Task type 5 is fixed here, and this happens for
			// every prop id.
			InsideMsgUtil.SendInsideMsg("newPlayerTask", new object[] { 5, propID, (int)msgParam[1] }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
		}
        /// <summary>
        /// Expects [0] the new seat index and [1] the display position being vacated. The old
        /// position has its expression, gun position and activity info cleared, and the new
        /// player's display position gets them.
        /// </summary>
        private void HandleInMyselfChageSeat(Object msgContent)
        {
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			Object[] msgParam = msgContent as Object[]; 
			BY_GamePlayerNode newPlayerNode =  gameTableItem.m_ArrSPlayers[(int)msgParam[0]] as BY_GamePlayerNode;
			// Arrows are only moved while the local player has not yet sat down.
			if(!myPlayerNode.m_bAlreadySitedown) {
				m_planeInfoPanel.DisplayArrow((int)msgParam[1], true);
				m_planeInfoPanel.DisplayArrow(newPlayerNode.m_iDisplayPos, false);
			}
			m_planeInfoPanel.HideExpression((int)msgParam[1]);
			m_planeInfoPanel.DisplayGunPos((int)msgParam[1], true);
			m_planeInfoPanel.DisplayGunPos(newPlayerNode.m_iDisplayPos, false);
            m_activityScorePanel.DisplayInfoPos((int)msgParam[1], null, false);
            m_activityScorePanel.DisplayInfoPos(newPlayerNode.m_iDisplayPos, newPlayerNode, true);
            // Collider check runs on the seat index, not the display position.
            m_planeInfoPanel.JudgeCollider((int)msgParam[0], true);
        }
        /// <summary>
        /// Content is a display position as a boxed int. This undoes what seat-change does for the
        /// vacated position.
        /// </summary>
        private void HandleInRemoveGunDisplayPos(Object msgContent)
        {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			if(!myPlayerNode.m_bAlreadySitedown) {
				m_planeInfoPanel.DisplayArrow((int)msgContent, true);
			}
			m_planeInfoPanel.HideExpression((int)msgContent);
			m_planeInfoPanel.DisplayGunPos((int)msgContent, true);
            m_activityScorePanel.DisplayInfoPos((int)msgContent, null, false);
        }
        /// <summary>
        /// Expects two ints, passed by position to ChangeFishNum.
        /// </summary>
        private void HandleInTaskChange(Object msgContent)
        {
			Object[] msgParam = msgContent as Object[];
			m_cookTaskPanel.ChangeFishNum((int)msgParam[0], (int)msgParam[1]);
        }
        /// <summary>
        /// Expects [0] task type, [1] target id and [2] amount. Progress counts only while a
        /// new-player task exists, has not finished (m_newPlayerTaskFinaly is null) and has the
        /// same type.
        /// </summary>
        private void HandleInNewPlayerTask(Object msgContent)
        {
			Object[] msgParam = msgContent as Object[];
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			if(myPlayerNode.m_newPlayerTask != null && myPlayerNode.m_newPlayerTaskFinaly == null && myPlayerNode.m_newPlayerTask.cTaskType == (int)msgParam[0]) {
				// A usTargetID of 0 accepts any target; otherwise the ids must match. A type match
				// with a different id adds nothing but still sends the change message below.
				if(myPlayerNode.m_newPlayerTask.usTargetID == 0) {
					myPlayerNode.m_curNewPlayerTaskJD += (int)msgParam[2];
				} else if(myPlayerNode.m_newPlayerTask.usTargetID == (int)msgParam[1]) {
					myPlayerNode.m_curNewPlayerTaskJD += (int)msgParam[2];
				}
				// Caps progress at usTargetNum. Example: target 10, progress 8, amount 5 gives 13,
				// which is stored as 10.
				if(myPlayerNode.m_curNewPlayerTaskJD > myPlayerNode.m_newPlayerTask.usTargetNum) {
					myPlayerNode.m_curNewPlayerTaskJD = myPlayerNode.m_newPlayerTask.usTargetNum;
				}
				InsideMsgUtil.SendInsideMsg("newPlayerTaskChange", new Object[] { myPlayerNode.m_curNewPlayerTaskJD, (int)myPlayerNode.m_newPlayerTask.usTargetNum }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
		}
		
		/// <summary>
		/// Expects [0] current progress and [1] target count, as sent by HandleInNewPlayerTask.
		/// </summary>
		private void HandleInNewPlayerTaskChange(Object msgContent) {
			Object[] msgParam = msgContent as Object[];
			m_cookTaskPanel.UpdateNewPlayerTask((int)msgParam[0], (int)msgParam[1]);
		}
		
		/// <summary>
		/// Expects [0] prop id and [1] a value for the select panel. Only ids 365 and 368 open it;
		/// other ids are ignored.
		/// </summary>
		private void HandleInGetBombProp(Object msgContent) {
			Object[] msgParam = msgContent as Object[];
			if((int)msgParam[0] == 365 || (int)msgParam[0] == 368) {
				m_selectPanel.Display((int)msgParam[0], (int)msgParam[1]);
            }
		}
		
		/// <summary>
		/// Content is the gold amount as a boxed int.
		/// </summary>
		private void HandleInHappyPointExchange(Object msgContent) {
			Debug.Log("HAPPY POINT EXCHANGE SUCCESS");
			m_playMainPanel.AddMoney((int)msgContent);
		}
		
		/// <summary>
		/// Content is the new medal id as a boxed int.
		/// </summary>
		private void HandleInEquipmentMedal(Object msgContent) {
			int changeMedalID = (int)msgContent;
			m_operationPanel.JudgeIcon(false);
			m_planeInfoPanel.JudgeGunMax(changeMedalID);
		}
		
		/// <summary>
		/// Content is the gold amount as a boxed int.
		/// </summary>
		private void HandleInOpenNewGift(Object msgContent) {
			m_playMainPanel.AddMoney((int)msgContent);
		}
		
		/// <summary>
		/// Expects int, int, string, Vector3. Update and Remove receive the same two leading ints,
		/// so senders must use matching values across the three speech messages.
		/// </summary>
		private void HandleInFishSpeak(Object msgContent) {
			object[] paramArray = (object[])msgContent;
			m_dropPanel.AddFishSpeakInfo((int)paramArray[0], (int)paramArray[1], (string)paramArray[2], (Vector3)paramArray[3]);
		}
		
		private void HandleInFishPositionChange(Object msgContent) {
			object[] paramArray = (object[])msgContent;
			m_dropPanel.UpdateFishSpeakInfo((int)paramArray[0], (int)paramArray[1], (Vector3)paramArray[2]);
		}
		
		/// <summary>
		/// Unlike the other two speech messages, content here is an int[].
		/// </summary>
		private void HandleInFishSpeakFinal(Object msgContent) {
			int[] paramArray = (int[])msgContent;
			m_dropPanel.RemoveFishSpeakInfo(paramArray[0], paramArray[1]);
		}
		
		/// <summary>
		/// Deducts the shot cost locally. The cost is the per-level price for the last base shot's
		/// iShotLevel times iGunLevelMuch, truncated by the int cast. Example: 1.5 × 10 = 15 gold.
		/// </summary>
		private void HandleInAdvanceMyselfShot(Object msgContent) {
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			float consume = BY_GunProfiles.m_gunAttri.GetShotCostMoney(gameTableItem.m_lastBaseShot.iShotLevel) * myPlayerNode.iGunLevelMuch();
			m_playMainPanel.ReductionMoney((int)consume);
			m_activityScorePanel.ReductionSnowBall();
			// Tracking fires only when iTotalShotNum equals exactly 1 or exactly 1500.
			if (myPlayerNode.iTotalShotNum == 1) {
				BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD4, 12);
			} else if (myPlayerNode.iTotalShotNum == 1500) {
				BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD4, 14);
			}
		}
		/// <summary>
		/// Content is ignored. The medal count is the sum of props 620 and 621. It is compared with
		/// the prop 5 count against the first entry of m_arrActivityBuyPrice.
		/// </summary>
		private void HandleInNofireNum(Object msgContent) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			int medalnum = myPlayerNode.GetPropNum(620);
			medalnum += myPlayerNode.GetPropNum(621);
			// Enough of prop 5 always opens the exchange panel, and medals also add ShowAward as
			// its confirm callback, set before Init. Without enough prop 5, medals show the reward
			// directly; otherwise the exchange panel opens.
			if(myPlayerNode.GetPropNum(5) >= gameTableItem.m_arrActivityBuyPrice[0]) {
				if(medalnum > 0) {
					m_activityExchangePanel.SetConfirmFun(m_activityRewardPanel.ShowAward);
				}
				m_activityExchangePanel.Init();
			} else {
				if(medalnum > 0) {
					m_activityRewardPanel.ShowAward();
				} else {
					m_activityExchangePanel.Init();
				}
			}
		}

		/// <summary>
		/// A regular mission (m_task) takes priority over a new-player task; with neither, nothing
		/// is shown.
		/// </summary>
		private void HandleInMissionRealyStart(Object msgContent) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			if(myPlayerNode.m_task != null) {
				MissionStartNotice missionNotice = myPlayerNode.m_task;
				// Takes 3 off iTimeLimit before the task panel reads it.
				missionNotice.iTimeLimit -= 3;
				m_cookTaskPanel.Mission();
				m_playMainPanel.CookTaskAppear();
			} else if(myPlayerNode.m_newPlayerTask != null) {
				m_cookTaskPanel.NewPlayerTask();
				m_playMainPanel.CookTaskAppear();
			}
		}
		
		/// <summary>
		/// Begin and End must come in pairs; without the End message m_bLockOperation stays true.
		/// </summary>
		private void HandleInSelectBombBegin(Object msgContent) {
			m_planeInfoPanel.CloseDetailSprite();
			m_planeInfoPanel.CloseChangeGunLevel();
			m_planeInfoPanel.m_bLockOperation = true;
		}
		
		private void HandleInSelectBombEnd(Object msgContent) {
			m_planeInfoPanel.m_bLockOperation = false;
		}
		
		/// <summary>
		/// Sends the leave record (reason 3) first, then shows the exit box whose confirm returns
		/// to the lobby.
		/// </summary>
		private void HandleInPlayerDead(Object msgContent) {
			RecordLeaveReasonDef leaveReason = new RecordLeaveReasonDef ();
			leaveReason.cReason = 3;
			DispatcherUtil.SendMsg(118, leaveReason, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			BY_MessageBoxPanel.Instance.ExitBox("血量不足，请回捕鱼大厅恢复", GamePlatform.Instance().LeaveGameToLobby);
		}
		
		

		/// <summary>
		/// param[0] must be a boxed float; a boxed double or int throws on unboxing.
		/// </summary>
		private void HandleInShowWaring(Object msgContent) {
			Object[] param = (Object[])msgContent;
			m_maskPanel.DisplayWaring((float)param[0]);
		}
		
		/// <summary>
		/// Does nothing if the reward list is empty. Passes type 2, while the boss-kill path passes
		/// 1.
		/// </summary>
		private void HandleInShowTaskAward(Object msgContent) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			if(myPlayerNode.m_lisTaskReward.Count == 0) {
				return;
			}
			m_dupRewardPanel.ShowAward(GDUtil.myPlay.m_iTableNumExtra, myPlayerNode.m_lisTaskReward, 2);
		}
		
		/// <summary>
		/// The boss banner is hidden only when m_iWorldBoss is 1.
		/// </summary>
		private void HandleInDupWorldBossEnd(Object msgContent) {
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			if(gameTableItem.m_iWorldBoss == 1) {
				m_centTipsPanel.DupBossAppear(false);
			}
		}
		
		/// <summary>
		/// Expects [0] seat and [1] change amount. The bar reads m_iBlood and m_iMaxBlood from the
		/// player node, so the node must already be updated. Negative values would wrap in the uint
		/// cast.
		/// </summary>
		private void HandleInChangeBlood(Object msgContent) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			Object[] param = (Object[])msgContent;
			if(myPlayerNode.m_iTableNumExtra == (int)param[0]) {
				m_playMainPanel.SetBloodProgressBar((uint)myPlayerNode.m_iBlood, (uint)myPlayerNode.m_iMaxBlood);
				m_maskPanel.DisplayPlayerAttacked((int)param[1]);
                m_planeInfoPanel.AddBloodChangeTips((int)param[1]);
			}
		}

		/// <summary>
		/// Content is the seat index. The energy value comes from the player node, not the message.
		/// </summary>
		private void HandleInChangeEnergy(Object msgContent) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			if(myPlayerNode.m_iTableNumExtra == (int)msgContent) {
				m_operationPanel.SetEnergyProgressBar((uint)myPlayerNode.GetEnergy());
			}
		}
		
        /// <summary>
        /// Expects [0] amount, [1] seat and [3] type code. Only seats 0–3 that are occupied are
        /// handled.
        /// </summary>
        private void HandleInBombGold(Object msgContent)
        {
            BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
            Object[] msgParam = (Object[])msgContent;

            int tableIndextmp = (int)msgParam[1];
            
            if(tableIndextmp >= 0 && tableIndextmp <= 3 && gameTableItem.m_ArrSPlayers[tableIndextmp] != null) {
                BY_GamePlayerNode mySelfplayer_tmp = (BY_GamePlayerNode)gameTableItem.m_ArrSPlayers[tableIndextmp];
                // For the local seat, type codes 85 and 86 show the ShowBaoFu effect and return
                // early. Every other case shows the wheel at the seat's display position.
                if(tableIndextmp == GDUtil.myPlay.m_iTableNumExtra) {
                    if( (int)msgParam[3] == 85 ||  (int)msgParam[3] == 86) {
                        m_dropPanel.ShowBaoFu((int)msgParam[0] , true);
                        return;
                    }
                }

                m_dropPanel.ShowZhuanPan(mySelfplayer_tmp.m_iDisplayPos, (int)msgParam[0]  ,(int)msgParam[3]); 
            }

        }

        /// <summary>
        /// Content is ignored. The operation panel is shown again and the ice gun skin effect is
        /// ended.
        /// </summary>
        private void HandleInScreenIceShot(Object msgContent)
        {
            m_operationPanel.SetVisible(true);
            m_usePropPanel.EndUseIceGunSkin();
        }

        /// <summary>
        /// Expects [0] reach type and [1] gold. Only type 0 credits money; other types are ignored
        /// here.
        /// </summary>
        private void HandleInLotteryPropReachGun(Object msgContent) {
        	Object[] param = (Object[])msgContent;
        	int reachType = (int)param[0];
        	int goldNum = (int)param[1];
        	if(reachType == 0) {
        		m_playMainPanel.AddMoney(goldNum);
        	}
        }
        
        /// <summary>
        /// Expects [0] killer seat and [1] List&lt;DropPropInfo&gt;. The award panel is shown for
        /// any killer, but props are credited only when the killer is the local seat.
        /// </summary>
        private void HandleInDupBossKilled(Object msgContent) {
        	BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
        	Debug.Log("BY_RedDragen.DUP_BOSS_KILLED");
        	Object[] param = msgContent as Object[];
        	List<DropPropInfo> lis = (List<DropPropInfo>)param[1];
        	int killerID = (int)param[0];
			
			m_dupRewardPanel.ShowAward(killerID, lis, 1);
        	if(killerID == myPlayerNode.m_iTableNumExtra) {
        		foreach(DropPropInfo info in lis) {
        			// The two checks are independent. An entry with iClickID -1 is not added to
        			// the player's props. An entry with prop id 0 also credits the money display,
        			// so id 0 with a click id other than -1 is both added as a prop and shown as
        			// money.
        			if(info.iClickID != -1) {
        				myPlayerNode.TotalAddProp(info.iPropID, info.iPropNum);
        			}
        			if(info.iPropID == 0) {
        				m_playMainPanel.AddMoney(info.iPropNum);
        			}
        		}
        		m_usePropPanel.UpdatePropNum();
        	}
        }
        /// <summary>
        /// Content is ignored.
        /// </summary>
        private void HandleInEnteredDup(Object msgContent) {
        	m_bullPanel.ShowDupLeftTime();
        }
        /// <summary>
        /// Dup type 2 with m_iDupBossFrame 0 shows the boss appearance and leaves m_bPlayerCanShot
        /// unchanged. Every other case turns shooting back on.
        /// </summary>
        private void HandleInEndEnteredDup(Object msgContent) {
        	m_maskPanel.TollGate(false);
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;

			if(gameTableItem.m_iDupType == 2 && gameTableItem.m_iDupBossFrame == 0) {
					m_centTipsPanel.DupBossAppear(true);
			} else {
				(GDUtil.myPlay as BY_GamePlayerNode).m_bPlayerCanShot = true;
			}
        }

		/// <summary>
		/// Content is the figure index. It is shown only once the local player is seated.
		/// </summary>
		private void HandleInFigureAppear(Object msgContent) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			if(myPlayerNode.m_bAlreadySitedown) {
				int figureIndex = (int)msgContent;
				m_centTipsPanel.FigureAppear(figureIndex);
			}
		}
		
        /// <summary>
        /// Expects [0] added gold and [1] added military points, as sent by
        /// HandleNetInfullMoneyReq.
        /// </summary>
        private void HandleInInfullAddInfo(Object msgContent) {
        	BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
        	Object[] info = msgContent as Object[];
        	int addMoney = (int)info[0];
        	int addMi = (int)info[1];
        	Debug.Log("HandleInInfullAddInfo AddMoney:" + addMoney + " AddMi:" + addMi);
			if(addMoney > 0) {
				m_playMainPanel.AddMoney(addMoney);
			}
			if(addMi > 0) {
				m_equipmentPanel.MilitaryRankUp(myPlayerNode.m_iMilitaryRankVal);
				// m_iMilitaryRankVal already includes the addition, so the old value is current
				// minus addMi. Example: current 1200 with addMi 300 compares 1200 against 900.
				int uplevel = BY_MilitaryRankProfiles.GetMilitaryRankUpLevel(myPlayerNode.m_iMilitaryRankVal, myPlayerNode.m_iMilitaryRankVal - addMi);
				// The confirm callback is chosen for level results 7 and 6 before the rank-up
				// panel opens. Other results leave the previous callback in place.
				if(uplevel == 7) {
					BY_MilitaryRankUpPanel.Instance.SetConfirmFun(myPlayerNode.SendReceiveMRAwardReq);
				} else if(uplevel == 6) {
					BY_MilitaryRankUpPanel.Instance.SetConfirmFun(myPlayerNode.SendGetMaxGunLevelReq);
				}
				if(uplevel > 0) {
					BY_MilitaryRankUpPanel.Instance.MilitaryRankUp(addMi, myPlayerNode.m_iMilitaryRankVal);
					// Any rank-up raises a zero lottery count to 1. A count that is already
					// positive is left as it is.
					if(myPlayerNode.m_iTodayLotteryLeftCnt == 0) {
						myPlayerNode.m_iTodayLotteryLeftCnt = 1;
					}
				}
			}
        }

        /// <summary>
        /// Content is ignored. The local player's score is redrawn at their display position.
        /// </summary>
        private void HandleInActivityContinue(Object msgContent) {
        	BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
        	m_activityScorePanel.SetActivityScore(myPlayerNode.m_iDisplayPos, myPlayerNode.m_iActivityScore.ToString());
        }
        
        /// <summary>
        /// Branches on m_iLittleGameStatus. Status 0 reads the dup type from content; status 1 only
        /// updates the operation panel; any other status shows a failure box with the status code.
        /// </summary>
        private void HandleInLittleGameStart(Object msgContent) {
        	BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			if(myPlayerNode.m_iLittleGameStatus == 0) {
				int dupType = (int)msgContent;
				// Dup type 0 closes the task UI and shows the toll-gate mask. Any other value
				// switches to the small game.
				if(dupType == 0) {
					m_centTipsPanel.TaskFinal();
					m_cookTaskPanel.Close();
					m_maskPanel.TollGate(true);
				} else {
					// Reset clears the click handlers. Within this class only the login handler
					// calls Init to register them again.
					Reset();
					m_smallGamePanel.Init();
					m_expressPanel.SmallGameStart();
					m_maskPanel.TollGate(false);
				}
			} else if(myPlayerNode.m_iLittleGameStatus == 1) {
				m_operationPanel.SmallGame(false);
			} else {
				BY_MessageBoxPanel.Instance.NormalBox("进入小游戏失败[" + myPlayerNode.m_iLittleGameStatus + "]", -1);				
			}
        }
        
        /// <summary>
        /// Direct cast to LittleGameHitFishDef. The shown score is base plus combo score.
        /// </summary>
        private void HandleInLittleGameHitFish(Object msgContent) {
        	LittleGameHitFishDef hitInfo = (LittleGameHitFishDef)msgContent;
        	m_smallGamePanel.UpdateSmallGameScore(hitInfo.iScore + hitInfo.iComboScore);
        	m_smallGamePanel.ShowCombo(hitInfo.iComboTime);
        }
        
        /// <summary>
        /// The bonus effect plays only for a total score above zero.
        /// </summary>
        private void HandleInLittleGameFinish(Object msgContent) {
        	LittleGameEndMsgDef msg = (LittleGameEndMsgDef)msgContent;
        	m_smallGamePanel.GameFinish();
        	if(msg.iTotalScore > 0) {
        		m_dropPanel.ShowBaoFu(msg.iTotalScore, false);
        	}
        }
        private void HandleInSmallGameRule(Object msgContent) {
        	m_smallGamePanel.OpenSmallGameRuleWebView(false);
        }
        /// <summary>
        /// The sit-down request uses globalParams.m_strKey, not the m_strFishChildKey used for the
        /// other sends here.
        /// </summary>
        private void HandleInSmallGameEnd(Object msgContent) {
			m_smallGamePanel.Reset();
			m_expressPanel.SmallGameFinish();
			BaseSendMsg.SendSitDownReq(PokerCommon.Util.GDUtil.globalParams.m_strKey);
        }
        /// <summary>
        /// Expects [0] int and [1] Vector3 drop position.
        /// </summary>
        private void HandleInSmallGameFishDrop(Object msgContent) {
        	Object[] param = msgContent as Object[];
        	m_smallGamePanel.Drop((int)param[0], (Vector3)param[1]);
        }
        /// <summary>
        /// Content is an int id.
        /// </summary>
        private void HandleInSmallGameFishDestory(Object msgContent) {
        	m_smallGamePanel.AddMainID((int)msgContent);
        }
        
        /// <summary>
        /// Always shows the tip at the local player's seat; the status is cast to the GunStatus
        /// enum.
        /// </summary>
        private void HandleInGunStatusAppear(Object msgContent) {
        	LogicGunStatus logicGunStatus = (LogicGunStatus)msgContent;
        	m_gunTipsPanel.ShowGunTips((BY_GameGlobalParam.GunStatus)logicGunStatus.iGunStatus, GDUtil.myPlay.m_iTableNumExtra);
        }

		/// <summary>
		/// Unregistered message IDs are ignored. The buffer, length and key are forwarded
		/// unchanged.
		/// </summary>
		public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey) {
			GlobalVO.NetDelegate func = null;
			if (m_dicNetMsgFunction.TryGetValue(iMsgType, out func)) {
				func(pMsg, iLen, strSocketDispatcherKey);
			}
		}
		
		/// <summary>
		/// Login response: Init registers the clicks and turns the mask on, then the bull panel is
		/// enabled. The dup time shows only when time is left.
		/// </summary>
		private void HandleNetLoginResMsg(Byte[] pMsg, int iLen, string strKey) {
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			Init();
			m_bullPanel.SetDisplayBull(true);
			if(gameTableItem.m_iDupLeftTime > 0) {
				m_bullPanel.ShowDupLeftTime();
			}
			BY_GlobalData.GameSubEventTrack(Utilities.LOBBY_RECORD_STATE.STATE_FIELD4, 10);
		}
		
		/// <summary>
		/// The data comes from m_lastBuyShot on the table, not from pMsg, and nothing happens while
		/// it is null. Only the local seat's gold display is reset and refilled.
		/// </summary>
		private void HandleBuyNetShotReq(Byte[] pMsg, int iLen, string strKey) {
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			if(gameTableItem.m_lastBuyShot == null) {
				return;
			}
			Debug.Log("cPos:" + gameTableItem.m_lastBuyShot.cPos);
			if(gameTableItem.m_lastBuyShot.cPos == myPlayerNode.m_iTableNumExtra) {
				m_playMainPanel.Init();
				m_playMainPanel.AddMoney(gameTableItem.m_lastBuyShot.iGoldNum);
			}
		}
        
		private void HandleNetShotReqMsg(Byte[] pMsg, int iLen, string strKey) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			UdpShotReqDef udShotReq = XConvert.ToObject<UdpShotReqDef>(pMsg);
			if(udShotReq.cPos == myPlayerNode.m_iTableNumExtra) {
				return;
			}
		}
		/// <summary>
		/// Handles both shot-result IDs using the last-shot fields on the table. The activity score
		/// is redrawn for whichever seat fired.
		/// </summary>
		private void HandleNetShotNetReqMsg(Byte[] pMsg, int iLen, string strKey) {
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			if(gameTableItem.m_iLastPos == GDUtil.myPlay.m_iTableNumExtra) {
				// Overwrites any earlier entry for this shot id, so a reused id starts fresh. The
				// count is the number of dead fish; HandleInGoldReachTarget counts it down.
				m_dicMyKillFishNumMap[gameTableItem.m_iLastShotId] = gameTableItem.m_lisLastDeadFishInfo.Count;
				m_dicMyKillFishGoldNumMap[gameTableItem.m_iLastShotId] = 0;
				m_operationPanel.UpdateLotteryPersent();
                if (gameTableItem.m_lisLastDeadFishInfo.Count > 0)
                {    
                    m_playMainPanel.DisplayCombo();   
                }
			}
			// m_iLastPos must name an occupied seat; an empty slot gives null through `as`, and
			// the next line throws.
			BY_GamePlayerNode playerNode =   gameTableItem.m_ArrSPlayers[(int)gameTableItem.m_iLastPos] as BY_GamePlayerNode;
            m_activityScorePanel.SetActivityScore(playerNode.m_iDisplayPos, playerNode.m_iActivityScore.ToString());
		}
		
		/// <summary>
		/// Only the local player's gun change clears the arrows and tips and refreshes the
		/// equipment panel.
		/// </summary>
		private void HandleNetChangeGunReqMsg(Byte[] pMsg, int iLen, string strKey) {
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			if(gameTableItem.m_lastChangeGunPos == myPlayerNode.m_iTableNumExtra) {
    			m_planeInfoPanel.HideAllArrow();
    			m_planeInfoPanel.change_tips.gameObject.SetActive(false);
    			m_equipmentPanel.UpdateGun(myPlayerNode.m_iGunSkin, myPlayerNode.m_iCurGunLevel);
			}
		}

		private void HandleNetUsePropReq(Byte[] pMsg, int iLen, string strKey) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			UsePropReq udpUseProp = XConvert.ToObject<UsePropReq>(pMsg);
			// Unpacks the byte packed in HandleInEnterFinaly: low nibble is the result and high
			// nibble is the seat. Example: 0x20 gives result 0 at seat 2.
			int result = udpUseProp.cPosResult & 0x0f;
			if(result == 0 && (udpUseProp.cPosResult >> 4) == myPlayerNode.m_iTableNumExtra) {
				m_operationPanel.UpdateCardNum();
				m_usePropPanel.UpdatePropNum();
				// Ids 365 and 368 need nothing beyond the count refresh. Id 222 starts the match
				// tip and hides both prop panels.
				switch(udpUseProp.iPropID) {
				case 365:
				case 368:
					break;
				case 222:
					m_centTipsPanel.MatchStart();
					m_operationPanel.SetVisible(false);
					m_usePropPanel.SetVisible(false);
					break;
				default:
					break;
				}
			}
		}

		/// <summary>
		/// Ignored unless cErrorType is 0. Money is deducted only when cCostType is 0, so other
		/// cost types refresh counts without touching gold.
		/// </summary>
		private void HandleNetBuyPropReq(Byte[] pMsg, int iLen, string strKey) {
			BuyPropReq udpBuyProp = XConvert.ToObject<BuyPropReq>(pMsg);
			if(udpBuyProp.cErrorType == 0) {
				if(udpBuyProp.cCostType == 0) {
					m_playMainPanel.ReductionMoney((int)udpBuyProp.uiCostMoney);
				}
				m_operationPanel.UpdateCardNum();
				m_usePropPanel.UpdatePropNum();
				// Prop 363 goes to the violent handler. Props 622 and 323 update the activity
				// panels and show a tip with the amount and prop name.
				if(udpBuyProp.usBuyPropID == 363) {
					m_operationPanel.HandleBuyViolent();
				} else if(udpBuyProp.usBuyPropID == 622 || udpBuyProp.usBuyPropID == 323) {
					m_activityPanel.HandleBuyProp();
					m_activityScorePanel.HandleBuyProp();
					BY_TipsPanel.Instance.DisplayMainTips("获得" + udpBuyProp.usBuyPropNum + BY_PropManage.GetPropDes(udpBuyProp.usBuyPropID).GetPropName());
				}

			}
		}

		/// <summary>
		/// Counts refresh only for cUseType 0 at the local seat.
		/// </summary>
		private void HandleNetRealseFishReq(Byte[] pMsg, int iLen, string strKey) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			RealseFishReq udpRealseFish = XConvert.ToObject<RealseFishReq>(pMsg);
			if(udpRealseFish.cUseType == 0 && udpRealseFish.cPos == myPlayerNode.m_iTableNumExtra) {
				m_operationPanel.UpdateCardNum();
				m_usePropPanel.UpdatePropNum();
			}
		}

		/// <summary>
		/// Closes the current task panel before the new task tip appears.
		/// </summary>
		private void HandleNetMissionStartNotice(Byte[] pMsg, int iLen, string strKey) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			MissionStartNotice missionStart = XConvert.ToObject<MissionStartNotice>(pMsg);
			if(missionStart.cPos == myPlayerNode.m_iTableNumExtra) {
		        m_cookTaskPanel.Close();
				m_centTipsPanel.TaskAppear();
			}
		}
		
		private void HandleNetNewPlayerTaskStartNotice(Byte[] pMsg, int iLen, string strKey) {
			UdpNewPlayerTaskMsg missionStart = XConvert.ToObject<UdpNewPlayerTaskMsg>(pMsg);
			if(missionStart.cPos == GDUtil.myPlay.m_iTableNumExtra) {
				m_cookTaskPanel.Close();
				m_centTipsPanel.TaskAppear();
			}
		}

		/// <summary>
		/// When the activity panel is open, the score is redrawn for any seat. Only the local seat
		/// finishes its task with the server's cResultFlag.
		/// </summary>
		private void HandleNetMissionFinishNotice(Byte[] pMsg, int iLen, string strKey) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			MissionFinishNotice missionFinish = XConvert.ToObject<MissionFinishNotice>(pMsg);
			if(BY_RoomContain.Instance().bOpenActivityPanel) {
				BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
				BY_GamePlayerNode playerNode =   gameTableItem.m_ArrSPlayers[(int)missionFinish.cPos] as BY_GamePlayerNode;
				m_activityScorePanel.SetActivityScore(playerNode.m_iDisplayPos, playerNode.m_iActivityScore.ToString());
			}
			if(missionFinish.cPos == myPlayerNode.m_iTableNumExtra) {
				m_operationPanel.UpdateCardNum();
				m_usePropPanel.UpdatePropNum();
				m_centTipsPanel.TaskFinal();
				m_cookTaskPanel.Final((byte)missionFinish.cResultFlag);
			}
		}

		/// <summary>
		/// Same flow as the mission finish, but the result flag is always 1.
		/// </summary>
		private void HandleNetNewPlayerTaskFinishNotice(Byte[] pMsg, int iLen, string strKey) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			UdpNewPlayerTaskMsg missionFinish = XConvert.ToObject<UdpNewPlayerTaskMsg>(pMsg);
			if(missionFinish.cPos == myPlayerNode.m_iTableNumExtra) {
				m_operationPanel.UpdateCardNum();
				m_usePropPanel.UpdatePropNum();
				m_centTipsPanel.TaskFinal();
				m_cookTaskPanel.Final((byte)1);
			}
		}

		private void HandleNetTollGateNotice(Byte[] pMsg, int iLen, string strKey) {
        	UdpTollGateNoticeDef tollGate = XConvert.ToObject<UdpTollGateNoticeDef>(pMsg);
        	// Only the two low bits matter: 0 turns the toll-gate mask on, and 1–3 turn it off.
        	// Example: 0x05 & 3 = 1, so the mask is hidden.
        	byte cShowEffect = (byte)(tollGate.cShowEffect & 3);

        	if(cShowEffect == 0) {
        		m_maskPanel.TollGate(true);
        	} else {
        		m_maskPanel.TollGate(false);
        	}
		}

		/// <summary>
		/// Acts only at the local seat when cErrorType is 0. The medal id is looked up twice from
		/// iWillUseEquipUWID, once for the display and once for FreeEquipYD.
		/// </summary>
		private void HandleNetUseEquipmentReq(Byte[] pMsg, int iLen, string strKey) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			Debug.Log("UDP_USE_EQUIPMENT_REQ");
			UseEquipmentReq equipmentReq =  XConvert.ToObject<UseEquipmentReq>(pMsg);
		    Debug.Log("equipmentReq.cErrorType" + (int)equipmentReq.cErrorType);
        	Debug.Log("equipmentReq.cPos" + (int)equipmentReq.cPos);
        	Debug.Log("playerNode.m_iTableNumExtra" + myPlayerNode.m_iTableNumExtra);
			if(equipmentReq.cPos == myPlayerNode.m_iTableNumExtra && equipmentReq.cErrorType == 0) {
				Debug.Log("UDP_USE_EQUIPMENT_REQ2");
				m_newPropPanel.Display(myPlayerNode.SearchMedalID(equipmentReq.iWillUseEquipUWID));
				m_operationPanel.JudgeIcon(false);
			   	m_operationPanel.FreeEquipYD((int)myPlayerNode.SearchMedalID(equipmentReq.iWillUseEquipUWID));
			}
		}
        
		private void HandleNetShotFailNotice(Byte[] pMsg, int iLen, string strKey) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			UdpShotFailNoticeDef shotFail = XConvert.ToObject<UdpShotFailNoticeDef>(pMsg);
			if(shotFail.cPos == myPlayerNode.m_iTableNumExtra) {
				m_activityScorePanel.AddSnowBall();
				// Refunds the gold recorded for cShotID. The dictionary indexer throws
				// KeyNotFoundException if that shot was never recorded; the level history for the
				// shot is then set to 0.
				m_playMainPanel.AddMoney(myPlayerNode.m_dicShotMoneyHistroy[(int)shotFail.cShotID]);
				myPlayerNode.m_dicShotLevelHistroy[(int)shotFail.cShotID] = 0;
			}
		}

		private void HandleNetUseSkillNotice(Byte[] pMsg, int iLen, string strKey) {
			UseSkillNoticeDef useSkill = XConvert.ToObject<UseSkillNoticeDef>(pMsg);
			// The message type sits in the high nibble of cMsgInfo. Only type 1 at the local seat
			// refreshes prop counts.
			int msgType = useSkill.cMsgInfo >> 4;
			if(msgType == 1 && useSkill.cPos == GDUtil.myPlay.m_iTableNumExtra) {
				m_usePropPanel.UpdatePropNum();
				m_activityPanel.UpdatePropNum();
			}
		}
		private void HandleNetGunStatusAppear(Byte[] pMsg, int iLen, string strKey) {
			GunStatusAppearNoticeDef gunStatus = XConvert.ToObject<GunStatusAppearNoticeDef>(pMsg);
			// Bits 23–29 of iExtraData hold the status and the bits from 30 up hold the seat.
			// Example: (2 << 30) | (5 << 23) gives status 5 and seat 2; the & 127 removes the seat
			// bits from the status. Tips show for any seat.
			BY_GameGlobalParam.GunStatus iStatus = (BY_GameGlobalParam.GunStatus)(int)(gunStatus.iExtraData >> 23 & 127u);
			int posg = (int)(gunStatus.iExtraData >> 30);
			m_gunTipsPanel.ShowGunTips(iStatus, posg);
		}
		
		private void HandleNetInfullMoneyReq(Byte[] pMsg, int iLen, string strKey) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			InfullMoneyReq infullMoney = XConvert.ToObject<InfullMoneyReq>(pMsg);
			// A zero iPokerMoney skips everything, including the follow-up message.
			if(infullMoney.iPokerMoney != 0) {
				for(int i = 0; i < BY_BuyProfiles.m_listBuyAttri.Count; i++) {
					// The first buy entry with a matching iPokerMoney sets the icon, which expires
					// 2592000 after g_iServerTime. With no match, the icon is unchanged.
					if(infullMoney.iPokerMoney == BY_BuyProfiles.m_listBuyAttri[i].iPokerMoney) {
						BY_GlobalData.g_iIconIndex = BY_BuyProfiles.m_listBuyAttri[i].iIconID;
						BY_GlobalData.g_iIconInvalidTime = BY_GlobalData.g_iServerTime + 2592000;
						break;
					}
				} 
				// The box text includes the activity-coin amount only when iPreActIcon is
				// positive, and only then is the activity score panel refreshed.
				if(infullMoney.iPreActIcon > 0) {
					BY_MessageBoxPanel.Instance.NormalBox("获得" + infullMoney.iMoney + "波克点，" + infullMoney.iAddMility + "军功，" + infullMoney.iPreActIcon + "活动币", -1);
					m_activityScorePanel.UpdatePropNum();
				} else {
					BY_MessageBoxPanel.Instance.NormalBox("获得" + infullMoney.iMoney + "波克点，" + infullMoney.iAddMility + "军功", -1);
				}
				// Sends the money and military amounts under INFULL_ADD_INFO, the layout
				// HandleInInfullAddInfo reads.
				InsideMsgUtil.SendInsideMsg(INFULL_ADD_INFO, new Object[]{(int)infullMoney.iMoney, (int)infullMoney.iAddMility}, (PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
		}

		private void HandleNetPlayerExpressionReq(Byte[] pMsg, int iLen, string strKey) {
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			Debug.Log("UDP_PLAYER_EXPRESSION_REQ");
			PlayerExpressionReqDef playerExpression = XConvert.ToObject<PlayerExpressionReqDef>(pMsg);
			// Maps the seat to its display position; the seat must be occupied.
			BY_GamePlayerNode playerNode =   gameTableItem.m_ArrSPlayers[(int)playerExpression.cPos] as BY_GamePlayerNode;
			m_planeInfoPanel.DisplayExpression(playerNode.m_iDisplayPos, playerExpression.cExpressionIndex, null);
		}

		private void HandleNetPlayerTalkReq(Byte[] pMsg, int iLen, string strKey) {
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			PlayerTalkInfoReqDef playerExpression = XConvert.ToObject<PlayerTalkInfoReqDef>(pMsg);
			BY_GamePlayerNode playerNode =   gameTableItem.m_ArrSPlayers[(int)playerExpression.cPos] as BY_GamePlayerNode;
			// Chat uses expression index 1 together with the text.
			m_planeInfoPanel.DisplayExpression(playerNode.m_iDisplayPos, 1, playerExpression.szTalkInfo);
		}

		private void HandleNetPassiveSkillExecuteMsg(Byte[] pMsg, int iLen, string strKey) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			PassiveSkillExecuteMsg passiveSKillExecute = XConvert.ToObject<PassiveSkillExecuteMsg>(pMsg);
			Debug.Log("UdpPassiveSkillExecuteNotiMsg pos:" + (int)passiveSKillExecute.cPos + " myPos:" + myPlayerNode.m_iTableNumExtra + " extroInfo:" + (int)passiveSKillExecute.cExtraInfo);
			// Only the local seat with cExtraInfo 0 gets the same UI as using prop 222.
			if(passiveSKillExecute.cPos == myPlayerNode.m_iTableNumExtra && passiveSKillExecute.cExtraInfo == 0) {
				m_centTipsPanel.MatchStart();
				m_operationPanel.SetVisible(false);
				m_usePropPanel.SetVisible(false);
			}
		}
		
		/// <summary>
		/// The payload is not decoded; both panels reload from their own data.
		/// </summary>
		private void HandleNetBetValueInfoNotice(Byte[] pMsg, int iLen, string strKey) {
			m_chooseLotteryPanel.InitRoomsLotteryInfo();
			m_operationPanel.InitSkillPrice();
		}
		private void HandleNetLeijiLotteryMsg(Byte[] pMsg, int iLen, string strKey) {
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			LeijiLotteryMsg leijiLottery = XConvert.ToObject<LeijiLotteryMsg>(pMsg);
			// Indexes above 6 are logged as errors and close the panel; 0–6 index the room's prize
			// lists.
			if(leijiLottery.cLotteryIndex > 6) {
				Debug.LogError("UDP_LEIJI_LOTTERY_MSG index:" + leijiLottery.cLotteryIndex);
				m_chooseLotteryPanel.SetVisible(false);
				return;
			}
			// A cRes of 10 or more means success, with today's remaining count encoded as cRes −
			// 10. Example: 12 leaves 2 draws.
			if(leijiLottery.cRes >= 10) {
				myPlayerNode.m_iLotteryLeijiMoney = leijiLottery.iLeijiMoney;
				myPlayerNode.m_iTodayLotteryLeftCnt = leijiLottery.cRes - 10;
				m_chooseLotteryPanel.UpdateLotteryPrecent();
				m_operationPanel.UpdateLotteryPersent();
				m_chooseLotteryPanel.LotteryResult(leijiLottery.cLotteryIndex);
				RoomAttribute roomInfo = BY_RoomProfiles.GetRoomConfByBet(leijiLottery.cBetVlaue);
				// GetRoomConfByBet must find a room for cBetVlaue, and m_dicRoomLotteryMap must
				// hold that room id, or this line throws.
				int propID = (int)gameTableItem.m_dicRoomLotteryMap[roomInfo.m_iRoomID].lisPropID[leijiLottery.cLotteryIndex];
				int propNum = (int)gameTableItem.m_dicRoomLotteryMap[roomInfo.m_iRoomID].lisPropNum[leijiLottery.cLotteryIndex];
				Debug.Log("UDP_LEIJI_LOTTERY_MSG resindex:" + leijiLottery.cLotteryIndex + " propid:" + propID + " propNum:" + propNum);
				myPlayerNode.TotalAddProp(propID, propNum);
				m_usePropPanel.UpdatePropNum();
			} else if(leijiLottery.cRes == 1) {
				BY_MessageBoxPanel.Instance.NormalBox("累积未满，不可抽奖", -1);
				m_chooseLotteryPanel.SetVisible(false);
			} else if(leijiLottery.cRes == 2) {
				BY_MessageBoxPanel.Instance.NormalBox("抽奖失败，请稍后重试", -1);
				m_chooseLotteryPanel.SetVisible(false);
			} else if(leijiLottery.cRes == 3) {
				myPlayerNode.m_iTodayLotteryLeftCnt = 0;
				BY_MessageBoxPanel.Instance.NormalBox("今日抽奖次数已达上限\n请明天再来", -1);
				m_chooseLotteryPanel.SetVisible(false);
			} else if(leijiLottery.cRes == 4) {
				Debug.Log("UDP_LEIJI_LOTTERY_MSG add money:" + myPlayerNode.m_iLotteryLeijiMoney);
				// Pays the previously stored amount first, then replaces it with the server's new
				// iLeijiMoney. Reversing that order would pay the new amount instead.
				myPlayerNode.TotalAddProp(0, (int)myPlayerNode.m_iLotteryLeijiMoney);
				m_playMainPanel.AddMoney((int)myPlayerNode.m_iLotteryLeijiMoney);
				if (gameTableItem.m_bLotteryOpen) {
					BY_MessageBoxPanel.Instance.NormalBox("恭喜获得" + myPlayerNode.m_iLotteryLeijiMoney + "波克点", -1);
				} else {
					BY_MessageBoxPanel.Instance.NormalBox("恭喜获得" + myPlayerNode.m_iLotteryLeijiMoney + "波克点，抽奖功能暂时关闭", -1);
				}
				myPlayerNode.m_iLotteryLeijiMoney = leijiLottery.iLeijiMoney;
				m_chooseLotteryPanel.UpdateLotteryPrecent();
				m_operationPanel.UpdateLotteryPersent();
			}
		}
		
		/// <summary>
		/// Content is ignored; the toll-gate mask is turned off.
		/// </summary>
		private void HandleNetFishRoundNotice(Byte[] pMsg, int iLen, string strKey) {
			m_maskPanel.TollGate(false);
		}
		
		private void HandleNetModelStart(Byte[] pMsg, int iLen, string strKey) {
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			// Dup type 2 sends "DelayEnterDup" and shows dup info instead of the dragon tip. That
			// key has no entry in this mediator's table. The steps after the branch run for both
			// types.
			if(gameTableItem.m_iDupType != 2) {
				m_centTipsPanel.DupDragonAppear();
			} else {
				InsideMsgUtil.SendInsideMsg("DelayEnterDup", null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				m_dupInfoPanel.ShowDupInfo();
				m_usePropPanel.HidePropInfo();
			}
			m_operationPanel.HideZXJL();
			m_centTipsPanel.TaskFinal();
			m_cookTaskPanel.Close();
		}
		/// <summary>
		/// Reverses the UI changes made at model start.
		/// </summary>
		private void HandleNetModelEnd(Byte[] pMsg, int iLen, string strKey) {
			m_bullPanel.HideDupLeftTime();
			m_operationPanel.ShowZXJL();
			m_dupInfoPanel.HideDupInfo();
			m_usePropPanel.ShowPropInfo();
		}
		private void HandleNetChangeGunSkinMsg(Byte[] pMsg, int iLen, string strKey) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			ChangeGunSkinMsg msg = XConvert.ToObject<ChangeGunSkinMsg>(pMsg);
			if(msg.cPos == myPlayerNode.m_iTableNumExtra) {
				m_equipmentPanel.UpdateGunSkinState(myPlayerNode.m_iGunSkin);
			}
		}
		private void HandleNetGetFreeEquipMsg(Byte[] pMsg, int iLen, string strKey) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			GetFreeEquipMsg msg = XConvert.ToObject<GetFreeEquipMsg>(pMsg);
			// Messages for other seats are dropped. cRes 0 refreshes free-equip info, 1 and 2 show
			// boxes, and other codes do nothing.
			if(msg.cPos != myPlayerNode.m_iTableNumExtra) {
				return;
			}
			if(msg.cRes == 0) {
				m_operationPanel.InitFreeEquipInfo();
			} else if(msg.cRes == 1) {
				BY_MessageBoxPanel.Instance.NormalBox("时间未到,不能领取", -1);
			} else if(msg.cRes == 2) {
				BY_MessageBoxPanel.Instance.NormalBox("没有可以领取的勋章", -1);
			}
		}
		private void HandleNetPlayerInfoUpdateMsg(Byte[] pMsg, int iLen, string strKey) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			PlayerInfoUpdateMsg msg = XConvert.ToObject<PlayerInfoUpdateMsg>(pMsg);
		}
		
		private void HandleNetActivityOpenBoxMsg(Byte[] pMsg, int iLen, string strKey) {
			BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
			int offset = 0;
			// Variable-length message. The header is read first, advancing offset, and then
			// cOpenBoxNum + cOpenSocksNum item records are read from where it stopped. Example: 2
			// boxes and 1 sock give three records.
			ActivityOpenBoxMsg msg = XConvert.ToObject<ActivityOpenBoxMsg>(pMsg, ref offset);
            // Messages for other seats return before any item record is read.
            if(msg.cPos != myPlayerNode.m_iTableNumExtra) {
			    return;
            }
            if(msg.cRes == 0)
            {
                List<DropPropInfo> lis = new List<DropPropInfo>();
                for(int i = 0; i < msg.cOpenBoxNum + msg.cOpenSocksNum; i++)
                {
                    ActivityPropInfo info = XConvert.ToObject<ActivityPropInfo>(pMsg, ref offset);
				    DropPropInfo dropPropInfo = new DropPropInfo();
				    dropPropInfo.iPropID = info.usPropID;
				    dropPropInfo.iPropNum = info.usPropNum;
					lis.Add (dropPropInfo);
				}
				m_activityRewardPanel.Reward(lis);
            	m_activityPanel.UpdatePropNum();
            }
            else
            {
                BY_MessageBoxPanel.Instance.NormalBox("开奖失败,错误编码[" + msg.cRes +  "]", -1);
            }
		}
        
		/// <summary>
		/// Redraws the score for any seat. Only the local seat with cMatchStatus 2 finishes the
		/// task and opens the result panel.
		/// </summary>
		private void HandleNetActivityScoreMsg(Byte[] pMsg, int iLen, string strKey) {
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			ActivityScoreMsg msg = XConvert.ToObject<ActivityScoreMsg>(pMsg);
			BY_GamePlayerNode playerNode =   gameTableItem.m_ArrSPlayers[(int)msg.cPos] as BY_GamePlayerNode;
            m_activityScorePanel.SetActivityScore(playerNode.m_iDisplayPos, playerNode.m_iActivityScore.ToString());
		    if(msg.cMatchStatus == 2 && msg.cPos == GDUtil.myPlay.m_iTableNumExtra) {
					m_centTipsPanel.TaskFinal();
					m_cookTaskPanel.Final(1);
		        m_activityResultPanel.Init((int)msg.uiActivityScore, (int)msg.uiActivityFinalScore, (int)msg.uiActivityTodayMaxScore);
            }
		}
		
        /// <summary>
        /// The notice is shown after a 2-second delay.
        /// </summary>
        private void HandleNetGameBullNotice(Byte[] pMsg, int iLen, string strKey)
        {
            GameBullNotice notice = XConvert.ToObject<GameBullNotice>(pMsg);
            m_bullPanel.DelayDesplay(notice.cMilitaryLev, notice.szBullContent, notice.cRoomType, 2.0f);
        }
        
        private void HandleNetWorldBossRankNotice(Byte[] pMsg, int iLen, string strKey) {
        	m_dupInfoPanel.UpdateRankInfo();
        }
        private void HandleNetWorldBossKilledNotice(Byte[] pMsg, int iLen, string strKey) {
        	UdpWorldBossKilledNotice notice = XConvert.ToObject<UdpWorldBossKilledNotice>(pMsg);
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
        	// Strips every space and NUL from the name, including spaces inside it.
        	char[] tempCharArray = notice.szKillerName.ToCharArray();
        	List<char> tempCharLis = new List<char>();
		    for(int i = 0; i < tempCharArray.Length; i++) {
				if(tempCharArray[i] == ' ' || tempCharArray[i] == '\0') {
					continue;
				}
				tempCharLis.Add(tempCharArray[i]);
			}
        	// Gold shown is iGold times the table's m_iBetValue.
        	string tips = "\"" + new string(tempCharLis.ToArray()) + "\"" + "在波克捕鱼击杀海盗船获得" + notice.iGold * gameTableItem.m_iBetValue + "波克点";
        	// sDropProp and sDropPropNum are paired by index, so the count array must be at least
        	// as long. Only props that IsWorthy accepts are appended.
        	for(int i = 0; i < notice.sDropProp.Length; i++) {
				if(BY_PropManage.IsWorthy(notice.sDropProp[i])) {
					tips += ("," + BY_PropManage.GetPropDes(notice.sDropProp[i]).GetPropName() + "X" + notice.sDropPropNum[i]);
				}
			}
			m_bullPanel.DelayDesplay(notice.cMilitaryLev, tips, (int)BY_GlobalData.m_serverRoomType, 2.0f);
        }
        
        private void HandleNetLittleGameReadyNotice(Byte[] pMsg, int iLen, string strKey) {
        	UdpLittleGameReadyMsg readyMsg = XConvert.ToObject<UdpLittleGameReadyMsg>(pMsg);
        	// Only the local seat gets the small-game entry shown.
        	if(readyMsg.cPos == GDUtil.myPlay.m_iTableNumExtra) {
        		m_operationPanel.SmallGame(true);
        	}
        }
        
		/// <summary>
		/// Called from the login handler. It registers UIMediatorClick on four panels, initialises
		/// the select and plane panels and turns the mask on.
		/// </summary>
		private void Init() {
			m_operationPanel.registerMouseClick(UIMediatorClick);
			m_planeInfoPanel.registerMouseClick(UIMediatorClick);
			m_playMainPanel.registerMouseClick(UIMediatorClick);
			m_selectPanel.registerMouseClick(UIMediatorClick);

			m_selectPanel.Init();
			m_planeInfoPanel.Init();
			m_maskPanel.DisplayMask(true);
			
			BY_MilitaryRankPanel.Instance.SetConfirmFun(BY_GlobalData.LeaveByMilitaryRank);
		}
		/// <summary>
		/// Undoes Init's click registration by passing null and resets four panels. It does not
		/// register the handlers again.
		/// </summary>
		private void Reset() {
			m_operationPanel.registerMouseClick(null);
			m_planeInfoPanel.registerMouseClick(null);
			m_playMainPanel.registerMouseClick(null);
			m_selectPanel.registerMouseClick(null);
			m_playMainPanel.Reset();
			m_operationPanel.Reset();
			m_usePropPanel.Reset();
			m_planeInfoPanel.Reset();
		}
		
		private void UIMediatorClick(GameObject go) {

		}
	
    }
}
