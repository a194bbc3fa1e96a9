/*
 * Keeps the client's model of a fish-shooting table in step with the server and with the game's
 * own inside messages. HandleNetMsg decodes each UDP message body with XConvert and updates the
 * player nodes and the table item reached through GDUtil. It reports many of those changes as
 * inside messages on the fish child key. HandleInsideMsg applies local events, above all the
 * player's own shot, which is charged and counted at once and later confirmed, refunded or settled
 * by server messages 5, 4 and 6/10/39. UpdateFiftyMs ages prop cooldowns and gun statuses each
 * tick, applies periodic blood changes and expires statuses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;
using PokerUtil;
using PokerCommon.Util;
using PokerCommon.MsgIntercept;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Model.Msg;
using PokerCommon.Model;

namespace Happy_BuYu.Game
{
	/// <summary>
	/// Implements IGameLogicCommand. Its only state is m_iLastTime; all game state lives on
	/// GDUtil.myPlay, GDUtil.tableItem and GDUtil.globalParams, which every handler casts to their
	/// BY_ types on each call.
	/// </summary>
	public class BY_GameUdpGunCommand : IGameLogicCommand 
	{
		public BY_GameUdpGunCommand()
		{
		}

		/// <summary>
		/// Inside-message names. Later code also sends plain literals such as "changeBlood",
		/// "addAircraft", "changeSeat", "removeGunStatus", "appearGunStatus", "taskChange" and
		/// "newPlayerTaskChange". Those literals equal these values, so changing a value here would
		/// make it differ from them.
		/// </summary>
		public const string APPEAR_GUN_STATUS = "appearGunStatus";
		public const string REMOVE_GUN_STATUS = "removeGunStatus";
		public const string CHANGE_BLOOD = "changeBlood";
		public const string CHANGE_ENERGY = "changeEnergy";
		public const string ADD_AIRCRAFT = "addAircraft";
		public const string REMOVE_AIRCRAFT = "removeAircraft";
		public const string ADVANCE_CHANGE_ENERGY = "advanceChangeEnergy";
		public const string CHANGE_SEAT = "changeSeat";
		public const string TASK_CHANGE = "taskChange";
		public const string NEW_PLAYER_TASK = "newPlayerTask";
		public const string NEW_PLAYER_TASK_CHANGE = "newPlayerTaskChange";
		public const string ADVANCE_MYSELF_SHOT = "advanceMyselfShot";
		public const string ADD_MATCH_VAL = "addMatchVal";
		/// <summary>
		/// The value is "playerGetSkinCards", not the constant's name; case 19 sends that same
		/// literal.
		/// </summary>
		public const string UPDATE_SKIN_CARDS = "playerGetSkinCards";
		public const string STOP_AUTO_SHOT = "StopAutoShot";
		public const string NO_FIRE_NUM = "NoFireNum";
		public const string ACTIVITY_CONTINUE = "ActivityContinue";
		public const string DUP_WORLD_BOSS_END = "DupWorldBossEnd";
		public const string GUN_STATUS_APPEAR = "GunStatusAppear";

		/// <summary>
		/// Millisecond timestamp. UpdateFiftyMs sets it when it is still zero or lies ahead of the
		/// current time, for example after the clock moves back.
		/// </summary>
		private long m_iLastTime = 0;

		/// <summary>
		/// Handles events raised inside the client. strMsgType picks the case, and the runtime type
		/// of msgContent depends on it, so a payload of the wrong type fails at its cast.
		/// </summary>
		public void HandleInsideMsg(string strMsgType, object msgContent)
		{
			// The shared objects are cast with "as", so an object of another type gives null here
			// rather than an exception.
			BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
			BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;
			BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
			switch (strMsgType) 
			{
			// msgContent is passed on unchanged as a REMOVE_AIRCRAFT message to the fish child
			// key.
			case "escapeNoticeMsg":
				Debug.Log ("PLAYER_REMOVE child:" + msgContent);
				InsideMsgUtil.SendInsideMsg (REMOVE_AIRCRAFT, msgContent, globalParam.m_strFishChildKey);
				break;
			case ADVANCE_MYSELF_SHOT:
				{
					// The payload is an object[] holding the shot request followed by the aimed
					// fish's main and sub IDs. Those two are boxed uint, so unboxing them needs
					// exactly uint.
					object[] shotArgs = (object[])msgContent;
					UdpShotReqDef udpShotReqDef = shotArgs [0] as UdpShotReqDef;
					// The own shot becomes the table's last base shot and is charged here at once.
					// When the server echoes it as message 5 for the own seat, that handler only
					// lowers m_iShotReqConfirCount.
					tableItem.m_lastBaseShot.iShotID = udpShotReqDef.cShotID;
					tableItem.m_lastBaseShot.fAngleValue = (float)udpShotReqDef.sAngleValue;
					tableItem.m_lastBaseShot.iShotLevel = (int)udpShotReqDef.usShotLevel;
					tableItem.m_lastBaseShot.iShotType = BY_RoomContain.Instance ().SHOT_TYPE;
					tableItem.m_lastBaseShot.iPos = (int)udpShotReqDef.cPos;
					tableItem.m_lastBaseShot.uiAimFishMainID = (uint)shotArgs [1];
					tableItem.m_lastBaseShot.uiAimFishSubID = (uint)shotArgs [2];
					BY_GamePlayerNode shotPlayer = tableItem.m_ArrSPlayers [tableItem.m_lastBaseShot.iPos] as BY_GamePlayerNode;
					// Cost is the per-level cost from the gun profile times the gun level
					// multiplier, truncated to int. For example, 2.5 × 2 charges 5 gold.
					float shotCost = BY_GunProfiles.m_gunAttri.GetShotCostMoney (tableItem.m_lastBaseShot.iShotLevel) * (float)myPlay.iGunLevelMuch ();
					shotPlayer.m_iCurGlodNum -= (int)shotCost;
					shotPlayer.SetActivityShotNum (1);
					myPlay.SetAlreadyShotReq (false);
					myPlay.m_iCurExistsShot++;
					(tableItem.m_ArrSPlayers [tableItem.m_lastBaseShot.iPos] as BY_GamePlayerNode).m_activeTime = DateTime.UtcNow.Ticks / 10000L;
					// Cost and level are stored by shot ID so that a failure notice (message 4)
					// can refund exactly what was charged. A reused shot ID overwrites the older
					// entry.
					myPlay.m_dicShotMoneyHistroy [(int)tableItem.m_lastBaseShot.iShotID] = (int)shotCost;
					myPlay.m_dicShotLevelHistroy [(int)tableItem.m_lastBaseShot.iShotID] = (int)udpShotReqDef.usShotLevel;
					// A shot ID that failed before and is used again is no longer listed as
					// failed.
					myPlay.m_lisFailShot.Remove ((int)udpShotReqDef.cShotID);
					// Counts own requests not yet confirmed. Message 5 for the own seat and
					// message 4 lower it, and UpdateFiftyMs shows a network tip while it is above
					// 15.
					myPlay.m_iShotReqConfirCount++;
					break;
				}
			case ACTIVITY_CONTINUE:
				{
					// Resets the own player's activity score and activity shot count.
					myPlay.m_iActivityScore = 0;
					myPlay.m_iActivityShotNum = 0;
					break;
				}
			case DUP_WORLD_BOSS_END:
				{
					myPlay.m_bPlayerCanShot = false;
					break;
				}
			case GUN_STATUS_APPEAR:
				{
					// msgContent must be a LogicGunStatus. It is stored, or replaces the one with
					// the same status number, without sending any appear message.
					LogicGunStatus gunStatus = (LogicGunStatus)msgContent;
					myPlay.m_dicLogicGunStatus [gunStatus.iGunStatus] = gunStatus;
					break;
				}
			case "LittleGameStart":
				{
					// A value of 0 clears the table for the little game. Any other value only
					// marks the own player as not seated.
					if ((int)msgContent == 0) {
						// Every current status is reported as removed before the dictionary is
						// cleared. Clearing first would leave nothing to report.
						foreach (int iGunStatus in myPlay.m_dicLogicGunStatus.Keys) {
							InsideMsgUtil.SendInsideMsg (REMOVE_GUN_STATUS, new int[] {
							myPlay.m_iTableNumExtra,
							iGunStatus
						}, globalParam.m_strFishChildKey);
						}
						myPlay.m_dicPropCDTime.Clear ();
						myPlay.m_dicLogicGunStatus.Clear ();
						// Walks the client-order array and sends REMOVE_AIRCRAFT for each occupied
						// slot. Every player other than the own one is removed from both the
						// server-order and the client-order arrays, so only the own player stays.
						int i = 0;
						int count = tableItem.m_ArrCPlayers.Length;
						while (i < count) {
							if (!(tableItem.m_ArrCPlayers [i] == null)) {
								InsideMsgUtil.SendInsideMsg (REMOVE_AIRCRAFT, tableItem.m_ArrCPlayers [i].m_iTableNumExtra, globalParam.m_strFishChildKey);
								if (tableItem.m_ArrCPlayers [i].m_iTableNumExtra != myPlay.m_iTableNumExtra) {
									tableItem.m_ArrSPlayers [tableItem.m_ArrCPlayers [i].m_iTableNumExtra] = null;
									tableItem.m_ArrCPlayers [i] = null;
								}
							}
							i++;
						}
					} else {
						myPlay.m_bAlreadySitedown = false;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Handles server messages by type number. pMsg holds the encoded body; where several
		/// records follow a header, a ref offset walks through them in order. iLen and
		/// strSocketDispatcherKey are not read, and a type with no case does nothing.
		/// </summary>
		public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
		{
			BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
			BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;
			BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
			switch (iMsgType) {
			case 2:
				{
					// Ticks are 100 ns units, so dividing by 10000 gives milliseconds. Every
					// m_activeTime in this file uses this form.
					myPlay.m_activeTime = DateTime.UtcNow.Ticks / 10000L;
					break;
				}
			case 6:
			case 10:
			case 39:
				{
					// Messages 6, 10 and 39 share one decoder for a shot result. The type number
					// only changes how fish type 103 and shot ID 108 are treated, and whether
					// BombGold is raised.
					int pos = 0;
					UdpShotNetReqDef udpShotNetReqDef = XConvert.ToObject<UdpShotNetReqDef> (pMsg, ref pos);
					tableItem.m_iLastShotId = (int)udpShotNetReqDef.cShotID;
					// iPosAndGoldNum packs the seat in the bits from 30 up, a dead-fish flag in
					// bit 29, and a 29-bit score in bits 0–28 (536870911 is 2^29−1).
					// sBetAndFishNum holds the bet above bit 8 and the dead-fish count in its low
					// byte.
					tableItem.m_iLastPos = (int)((byte)(udpShotNetReqDef.iPosAndGoldNum >> 30));
					tableItem.m_iLastBetValue = (int)(udpShotNetReqDef.sBetAndFishNum >> 8);
					bool bMyShot = false;
					// The own seat's in-flight shot count drops on every result, whether or not a
					// fish died.
					if (tableItem.m_iLastPos == myPlay.m_iTableNumExtra) {
						myPlay.m_iCurExistsShot--;
						bMyShot = true;
					}
					bool bHasDeadFish = 0uL != (1uL & (udpShotNetReqDef.iPosAndGoldNum >> 29));
					int deadFishNum = (int)(udpShotNetReqDef.sBetAndFishNum & 255uL);
					// Cleared first, so a result with no dead fish leaves an empty list rather
					// than the previous shot's fish.
					tableItem.m_lisLastDeadFishInfo.Clear ();
					// The double negative means the block runs only when the flag is set and the
					// count is positive.
					if (!(!bHasDeadFish || deadFishNum <= 0)) {
						// These record sizes locate the extra-info records that follow all the
						// dead-fish records.
						int shotNetSize = XConvert.GetObjectSize<UdpShotNetReqDef> ();
						int deadFishInfoSize = XConvert.GetObjectSize<UdpShotDeadFishInfoDef> ();
						int extraInfoSize = XConvert.GetObjectSize<UdpDeadFishExtraInfoDef> ();
						int extraInfoIndex = 0;
						int extraGoldTotal = 0;
						int fishGoldTotal = 0;
						int leijiMoneyTotal = 0;
						for (int i = 0; i < deadFishNum; i++) {
							// pos advances through the dead-fish records, which follow the shot
							// header one after another.
							UdpShotDeadFishInfoDef udpShotDeadFishInfoDef = XConvert.ToObject<UdpShotDeadFishInfoDef> (pMsg, ref pos);
							LogicFishDeadInfo logicFishDeadInfo = new LogicFishDeadInfo ();
							logicFishDeadInfo.iMainID = (int)udpShotDeadFishInfoDef.iFishMainID;
							logicFishDeadInfo.iSubID = (int)udpShotDeadFishInfoDef.cFishSubID;
							logicFishDeadInfo.iFishType = (int)udpShotDeadFishInfoDef.sFishType;
							logicFishDeadInfo.iLeijiMoney = 0;
							int fishGold = BY_FishProfiles.GetFishGoldNum (logicFishDeadInfo.iFishType);
							// Under message type 10, fish type 103 gives no gold.
							if (iMsgType == 10 && logicFishDeadInfo.iFishType == 103) {
								fishGold = 0;
							}
							// Part of a fish's gold goes to the lottery pool only if all of these
							// hold: the lottery is open, the own seat made the kill, the player
							// has reached the lottery level and is below the pool cap, the shot is
							// not ID 108 under message 39, the screen status is not 2, and the
							// fish is worth at least 300.
							if (tableItem.m_bLotteryOpen && myPlay.m_iCurExpLevel >= tableItem.m_iLotteryLevel && tableItem.m_iLastPos == myPlay.m_iTableNumExtra && myPlay.m_iLotteryLeijiMoney < BY_GamePlayerNode.m_iLotteryLeijiMoneyMax && (iMsgType != 39 || tableItem.m_iLastShotId != 108) && tableItem.m_screenStatus != 2 && fishGold >= 300) {
								// The pool takes ten percent, truncated. A 500-gold fish gives 50
								// to the pool and leaves 450 in fishGold. The player's pool
								// counter grows by 50 times m_iBetValue, while the credited gold
								// later uses m_iLastBetValue.
								int leijiMoney = (int)((float)fishGold * 0.1f);
								fishGold -= leijiMoney;
								logicFishDeadInfo.iLeijiMoney = leijiMoney;
								myPlay.m_iLotteryLeijiMoney += (uint)(leijiMoney * tableItem.m_iBetValue);
								leijiMoneyTotal += leijiMoney;
							}
							fishGoldTotal += fishGold;
							// A nonzero cExtraInfo means this fish has one extra-info record.
							int extraInfo = (int)udpShotDeadFishInfoDef.cExtraInfo;
							if (extraInfo != 0) {
								// Extra-info records sit after all dead-fish records, in the order
								// of the fish that have one. With 3 fish where only the 2nd and
								// 3rd have extra info, they read slots 0 and 1. A separate offset
								// is used so that pos keeps walking the dead-fish records.
								int extraOffset = shotNetSize + deadFishNum * deadFishInfoSize + extraInfoIndex * extraInfoSize;
								UdpDeadFishExtraInfoDef udpDeadFishExtraInfoDef = XConvert.ToObject<UdpDeadFishExtraInfoDef> (pMsg, ref extraOffset);
								// Each of the five drop slots packs the prop ID above bit 16, the
								// count in bits 8–15 and a click ID in the low byte. Slots with ID
								// or count 0 add nothing.
								for (int m = 0; m < 5; m++) {
									int propID = (int)(udpDeadFishExtraInfoDef.iDropPropInfo [m] >> 16);
									int propNum = (int)(udpDeadFishExtraInfoDef.iDropPropInfo [m] >> 8 & 255uL);
									int clickID = (int)(udpDeadFishExtraInfoDef.iDropPropInfo [m] & 255uL);
									if (bMyShot) {
										Debug.Log (string.Concat (new object[] {
											"Shot Net propid:",
											propID,
											" propNum:",
											propNum,
											" iClickID:",
											clickID
										}));
									}
									if (propID > 0 && propNum > 0) {
										DropPropInfo dropPropInfo = new DropPropInfo ();
										dropPropInfo.iPropID = propID;
										dropPropInfo.iPropNum = propNum;
										dropPropInfo.iClickID = clickID;
										logicFishDeadInfo.lisPropInfo.Add (dropPropInfo);
									}
								}
								// The reward gold is kept per fish and summed before the bet is
								// applied.
								logicFishDeadInfo.iExtraGoldNum = (int)udpDeadFishExtraInfoDef.iRewardGoldNum;
								extraGoldTotal += logicFishDeadInfo.iExtraGoldNum;
								extraInfoIndex++;
								// Filtering runs only for fish with extra info, since only they
								// carry dropped props.
								this.DropPropFiltration (tableItem.m_iLastPos, ref logicFishDeadInfo);
							}
							tableItem.m_lisLastDeadFishInfo.Add (logicFishDeadInfo);
							// The fish's special statuses are dropped as it dies.
							tableItem.m_fishSpeStatusData.RemoveFishAllSpeStatus (logicFishDeadInfo.iMainID, logicFishDeadInfo.iSubID);
							int j;
							// For every seated player, the first melee-attack entry with this
							// fish's main ID loses one fish and is removed at zero. The break
							// stops after that one entry, so one death counts once per player.
							for (j = 0; j < tableItem.m_ArrSPlayers.Length; j++) {
								if (!(tableItem.m_ArrSPlayers [j] == null)) {
									List<LogicMeleeFishAttack> lisMeleeAttack = (tableItem.m_ArrSPlayers [j] as BY_GamePlayerNode).m_lisMeleeAttack;
									int k;
									for (k = 0; k < lisMeleeAttack.Count; k++) {
										if ((long)((ulong)lisMeleeAttack [k].sMainID) == (long)logicFishDeadInfo.iMainID) {
											lisMeleeAttack [k].cFishNum -= 1;
											if (lisMeleeAttack [k].cFishNum <= 0) {
												lisMeleeAttack.RemoveAt (k);
												k--;
											}
											break;
										}
									}
								}
							}
							// Kill progress counts only the own seat's kills, and only while a
							// task is set and not yet finished.
							if (tableItem.m_iLastPos == myPlay.m_iTableNumExtra && myPlay.m_task != null && myPlay.m_taskFinaly == null) {
								for (j = 0; j < myPlay.m_task.sKillTypeOrCollectPropID.Length; j++) {
									if ((int)myPlay.m_task.sKillTypeOrCollectPropID [j] == logicFishDeadInfo.iFishType) {
										if (!myPlay.m_curTaskFishKillNum.ContainsKey (logicFishDeadInfo.iFishType)) {
											myPlay.m_curTaskFishKillNum [logicFishDeadInfo.iFishType] = 1;
										} else {
											myPlay.m_curTaskFishKillNum [logicFishDeadInfo.iFishType]++;
										}
										// The count is raised, then lowered again if it passes the
										// target, so it stops at the target. With target 5 and
										// count 5 it goes to 6, back to 5, and no TASK_CHANGE is
										// sent.
										if (myPlay.m_curTaskFishKillNum [logicFishDeadInfo.iFishType] > (int)myPlay.m_task.cKillNumOrCollectNum [j]) {
											myPlay.m_curTaskFishKillNum [logicFishDeadInfo.iFishType]--;
										} else {
											InsideMsgUtil.SendInsideMsg (TASK_CHANGE, new object[] {
												logicFishDeadInfo.iFishType,
												myPlay.m_curTaskFishKillNum [logicFishDeadInfo.iFishType]
											}, globalParam.m_strFishChildKey);
										}
									}
								}
							}
							// Every own kill also reports one fish of its type to the new-player
							// task, as {1, fish type, 1}.
							if (tableItem.m_iLastPos == myPlay.m_iTableNumExtra) {
								InsideMsgUtil.SendInsideMsg (NEW_PLAYER_TASK, new object[] {
									1,
									logicFishDeadInfo.iFishType,
									1
								}, globalParam.m_strFishChildKey);
							}
						}
						// The sum before the bet is kept for the BombGold threshold. Fish gold
						// 450, extra 50 and bet 10 give a base of 500 and 5000 credited gold.
						int totalGoldBase = fishGoldTotal + extraGoldTotal;
						fishGoldTotal *= tableItem.m_iLastBetValue;
						extraGoldTotal *= tableItem.m_iLastBetValue;
						leijiMoneyTotal *= tableItem.m_iLastBetValue;
						// The shooter is looked up by the seat decoded from the header, which may
						// be any seat, not only the own one.
						BY_GamePlayerNode shotPlayer = tableItem.m_ArrSPlayers [tableItem.m_iLastPos] as BY_GamePlayerNode;
						shotPlayer.m_iCurGlodNum += fishGoldTotal + extraGoldTotal;
						// The low 29 bits of iPosAndGoldNum are added to the shooter's activity
						// score.
						shotPlayer.m_iActivityScore += (int)(udpShotNetReqDef.iPosAndGoldNum & 536870911uL);
						// BombGold is sent only for message 39 with a base of at least 400. Its
						// amount also includes the lottery share held back above.
						if (iMsgType == 39 && totalGoldBase >= 400) {
							InsideMsgUtil.SendInsideMsg ("BombGold", new object[] {
								fishGoldTotal + extraGoldTotal + leijiMoneyTotal,
								tableItem.m_iLastPos,
								false,
								shotPlayer.m_iBombFishType
							}, globalParam.m_strFishChildKey);
						}
					}
					break;
				}
			case 16:
				{
					// Moves iGoldNum from the seat's money to its current gold. For the own seat
					// it also clears the pending buy flag.
					UdpBuyShotReqDef udpBuyShotReqDef = XConvert.ToObject<UdpBuyShotReqDef> (pMsg);
					(tableItem.m_ArrSPlayers [(int)udpBuyShotReqDef.cPos] as BY_GamePlayerNode).m_iMoney -= udpBuyShotReqDef.iGoldNum;
					(tableItem.m_ArrSPlayers [(int)udpBuyShotReqDef.cPos] as BY_GamePlayerNode).m_iCurGlodNum += udpBuyShotReqDef.iGoldNum;
					Debug.Log ("m_iCurGlodNum:" + (tableItem.m_ArrSPlayers [(int)udpBuyShotReqDef.cPos] as BY_GamePlayerNode).m_iCurGlodNum);
					tableItem.m_lastBuyShot = udpBuyShotReqDef;
					if ((int)udpBuyShotReqDef.cPos == myPlay.m_iTableNumExtra) {
						myPlay.m_bAlreadyBuyReq = false;
					}
					break;
				}
			case 4:
				{
					// For the own seat this undoes the local shot accounting. The in-flight and
					// confirm counts drop, the cost stored under the shot ID by
					// ADVANCE_MYSELF_SHOT is refunded, and the ID is listed as failed.
					UdpShotFailNoticeDef udpShotFailNoticeDef = XConvert.ToObject<UdpShotFailNoticeDef> (pMsg);
					if ((int)udpShotFailNoticeDef.cPos == myPlay.m_iTableNumExtra) {
						myPlay.iTotalErrorNum++;
						myPlay.m_iCurExistsShot--;
						myPlay.m_iShotReqConfirCount--;
						myPlay.m_iCurGlodNum += myPlay.m_dicShotMoneyHistroy [(int)udpShotFailNoticeDef.cShotID];
						myPlay.m_lisFailShot.Add ((int)udpShotFailNoticeDef.cShotID);
					}
					BY_GamePlayerNode failPlayer = tableItem.m_ArrSPlayers [(int)udpShotFailNoticeDef.cPos] as BY_GamePlayerNode;
					// For any seat, the activity shot count is lowered by 1, undoing the +1 made
					// when the shot was recorded.
					failPlayer.SetActivityShotNum (-1);
					break;
				}
			case 5:
				{
					UdpShotReqDef udpShotReqDef = XConvert.ToObject<UdpShotReqDef> (pMsg);
					// The own shot was already applied through ADVANCE_MYSELF_SHOT, so its echo
					// only confirms it and stops here.
					if ((int)udpShotReqDef.cPos == myPlay.m_iTableNumExtra) {
						myPlay.m_iShotReqConfirCount--;
						break;
					}
					// Other seats' shots are recorded as the last base shot and charged here, in
					// the same way as the own shot.
					tableItem.m_lastBaseShot.iShotID = (int)udpShotReqDef.cShotID;
					tableItem.m_lastBaseShot.fAngleValue = (float)udpShotReqDef.sAngleValue;
					tableItem.m_lastBaseShot.iShotLevel = (int)udpShotReqDef.usShotLevel;
					tableItem.m_lastBaseShot.iShotType = BY_RoomContain.Instance ().SHOT_TYPE;
					tableItem.m_lastBaseShot.iPos = (int)udpShotReqDef.cPos;
					BY_GamePlayerNode shotPlayer = tableItem.m_ArrSPlayers [tableItem.m_lastBaseShot.iPos] as BY_GamePlayerNode;
					float shotCost = BY_GunProfiles.m_gunAttri.GetShotCostMoney (tableItem.m_lastBaseShot.iShotLevel) * (float)myPlay.iGunLevelMuch ();
					shotPlayer.m_iCurGlodNum -= (int)shotCost;
					shotPlayer.SetActivityShotNum (1);
					if (shotPlayer.m_iTableNumExtra == GDUtil.myPlay.m_iTableNumExtra) {
						myPlay.SetAlreadyShotReq (false);
						myPlay.m_iCurExistsShot++;
					}
					(tableItem.m_ArrSPlayers [tableItem.m_lastBaseShot.iPos] as BY_GamePlayerNode).m_activeTime = DateTime.UtcNow.Ticks / 10000L;
					break;
				}
			case 9:
				{
					UdpChangeGunReqDef udpChangeGunReqDef = XConvert.ToObject<UdpChangeGunReqDef> (pMsg);
					BY_GamePlayerNode player = tableItem.m_ArrSPlayers [udpChangeGunReqDef.cPos] as BY_GamePlayerNode;
					player.m_iCurGunLevel = (int)udpChangeGunReqDef.cChangGunLevel;
					tableItem.m_lastChangeGunPos = (int)udpChangeGunReqDef.cPos;
					// The new level becomes the level to restore after a multiplier status ends.
					// This does not happen while status 2 is active or when the level is 99.
					if (!player.m_dicLogicGunStatus.ContainsKey (2) && udpChangeGunReqDef.cChangGunLevel != 99) {
						player.m_iBeforeViolentGunLevel = (int)udpChangeGunReqDef.cChangGunLevel;
						Debug.Log ("m_iBeforeViolentGunLevel:" + player.m_iBeforeViolentGunLevel);
					}
					break;
				}
			case 19:
				{
					int offset = 0;
					PlayerExtraInfoNoticeDef playerExtraInfoNoticeDef = XConvert.ToObject<PlayerExtraInfoNoticeDef> (pMsg, ref offset);
					// cPos is read as signed, so a byte above 127 becomes negative and is rejected
					// along with anything above 3.
					int pos = (sbyte)playerExtraInfoNoticeDef.cPos;
					if (pos < 0 || pos > 3) {
						Debug.Log (string.Format ("HandlePlayerExtraInfoServer Error pos cPos = {0}", pos));
						return;
					}
					// An unknown seat gets a new node. It goes into the server-order array at pos
					// and into the client-order array at the index from
					// DealPlayerDataUtil.SChangeC.
					if (tableItem.m_ArrSPlayers [pos] == null) {
						BY_GamePlayerNode newPlayer = new BY_GamePlayerNode ();
						newPlayer.m_iUserID = (int)playerExtraInfoNoticeDef.iUserID;
						newPlayer.m_iTableNumExtra = pos;
						tableItem.m_ArrSPlayers [pos] = newPlayer;
						tableItem.m_ArrCPlayers [DealPlayerDataUtil.SChangeC (pos)] = newPlayer;
					}
					BY_GamePlayerNode player = tableItem.m_ArrSPlayers [pos] as BY_GamePlayerNode;
					bool bFirstInfo = false;
					// A node whose plane ID and blood are both 0 has not had this notice before.
					// Setting the plane ID to 1 below makes every later notice a repeat.
					if (player.m_iPlaneID == 0 && player.m_iBlood == 0) {
						bFirstInfo = true;
					}
					player.m_iPlaneID = 1;
					player.m_iBlood = (int)playerExtraInfoNoticeDef.cBlood;
					player.m_iMaxBlood = (int)playerExtraInfoNoticeDef.sBloodUpperLimit;
					player.m_iCurGunLevel = (int)playerExtraInfoNoticeDef.cCurGunLevel;
					player.m_iMaxGunLevel = (int)playerExtraInfoNoticeDef.cMaxGunLevel;
					// The level to return to after a multiplier status starts as the current
					// level.
					player.m_iBeforeViolentGunLevel = player.m_iCurGunLevel;
					player.m_iCurGlodNum = (int)playerExtraInfoNoticeDef.iGoldNum;
					player.m_iCurExpLevel = (int)playerExtraInfoNoticeDef.cCurExpLevel;
					player.m_iCurExpValue = (int)playerExtraInfoNoticeDef.iCurExpValue;
					player.m_iDisplayPos = (int)playerExtraInfoNoticeDef.cDisplayPos;
					player.m_iEnergy = (int)playerExtraInfoNoticeDef.cEnergyValue;
					player.m_iIceGunSkinLastTime = playerExtraInfoNoticeDef.iIceGunSkinLastTime;
					player.m_iFashGunBaseSkinLastTime = playerExtraInfoNoticeDef.iFashGunBaseSkinLastTime;
					player.m_iMilitaryRankVal = (int)playerExtraInfoNoticeDef.iMilitaryValue;
					player.m_iGunSkin = (int)playerExtraInfoNoticeDef.cGunSkin;
					player.m_iHeadIcon = (int)playerExtraInfoNoticeDef.cHeadIcon;
					// Skins 0 and 100 are resolved here. With ice-skin time left, the skin becomes
					// 100 if it already was 100 or the rank level is 0; otherwise it stays 0. With
					// no ice time, rank level 2 gives rank 2's iEquipmentId, and rank level 0
					// gives the skin for the current gun level.
					if (player.m_iGunSkin == 0 || player.m_iGunSkin == 100) {
						if (player.m_iIceGunSkinLastTime > 0u) {
							if (player.m_iGunSkin == 100 || BY_MilitaryRankProfiles.GetMilitaryRankLevel (player.m_iMilitaryRankVal) == 0) {
								player.m_iGunSkin = 100;
							}
						} else {
							if (BY_MilitaryRankProfiles.GetMilitaryRankLevel (player.m_iMilitaryRankVal) > 0) {
								player.m_iGunSkin = BY_MilitaryRankProfiles.GetMilitaryRank (BY_MilitaryRankProfiles.GetMilitaryRankLevel (player.m_iMilitaryRankVal)).iEquipmentId;
							} else {
								player.m_iGunSkin = BY_GunProfiles.GetGunShotNetLevel (player.m_iCurGunLevel);
							}
						}
					}
					// Only the first notice for another player with display position 5 or less
					// stamps the entry time in seconds and sends addAircraft.
					if (bFirstInfo && player.m_iDisplayPos <= 5 && pos != myPlay.m_iTableNumExtra) {
						player.m_iEnterTime = DateTime.UtcNow.Ticks / 10000L / 1000L;
						InsideMsgUtil.SendInsideMsg ("addAircraft", pos, globalParam.m_strFishChildKey);
					}
					// Every space and NUL is dropped, inner ones too, so "ab c\0\0" becomes "abc".
					char[] nickChars = player.m_strNickName.ToCharArray ();
					List<char> nickList = new List<char> ();
					for (int k = 0; k < nickChars.Length; k++) {
						if (nickChars [k] != ' ' && nickChars [k] != '\0') {
							nickList.Add (nickChars [k]);
						}
					}
					player.m_strNickName = new string (nickList.ToArray ());
					Debug.Log (string.Concat (new object[] {
						"extra1:",
						player.m_iTableNumExtra,
						" extra2:",
						myPlay.m_iTableNumExtra
					}));
					// For the own seat, changeBlood with a change of 0 and playerGetSkinCards are
					// sent.
					if (player.m_iTableNumExtra == myPlay.m_iTableNumExtra) {
						InsideMsgUtil.SendInsideMsg ("changeBlood", new object[] {
							myPlay.m_iTableNumExtra,
							0
						}, globalParam.m_strFishChildKey);
						InsideMsgUtil.SendInsideMsg ("playerGetSkinCards", myPlay.m_iTableNumExtra, globalParam.m_strFishChildKey);
					}
					break;
				}
			case 27:
				{
					LifeBloodNoticeDef lifeBloodNoticeDef = XConvert.ToObject<LifeBloodNoticeDef> (pMsg);
					if (tableItem.m_ArrSPlayers [(int)lifeBloodNoticeDef.cPos] == null) {
						return;
					}
					BY_GamePlayerNode player = tableItem.m_ArrSPlayers [(int)lifeBloodNoticeDef.cPos] as BY_GamePlayerNode;
					if (player.m_bPlayerDead) {
						return;
					}
					// The change is new minus old, so 80 to 50 gives −30. The unsigned new value
					// is widened to long before subtracting.
					int bloodChange = (int)((long)((ulong)lifeBloodNoticeDef.sLifeBloodValue) - (long)player.m_iBlood);
					// Death is set here only for the own seat, when blood falls from a positive
					// value to 0. Other seats only take the new value.
					if (player.m_iBlood > 0 && lifeBloodNoticeDef.sLifeBloodValue == 0 && (int)lifeBloodNoticeDef.cPos == myPlay.m_iTableNumExtra) {
						player.m_bPlayerDead = true;
					}
					player.m_iBlood = (int)lifeBloodNoticeDef.sLifeBloodValue;
					InsideMsgUtil.SendInsideMsg ("changeBlood", new object[] {
						player.m_iTableNumExtra,
						bloodChange
					}, globalParam.m_strFishChildKey);
					if (player.m_bPlayerDead && player.m_iTableNumExtra == GDUtil.myPlay.m_iTableNumExtra) {
						InsideMsgUtil.SendInsideMsg ("playerDead", null, globalParam.m_strFishChildKey);
					}
					break;
				}
			case 28:
				{
					EnergyNoticeDef energyNoticeDef = XConvert.ToObject<EnergyNoticeDef> (pMsg);
					BY_GamePlayerNode player = tableItem.m_ArrSPlayers [(int)energyNoticeDef.cPos] as BY_GamePlayerNode;
					if (player != null) {
						// An empty seat is skipped without any message.
						player.SetEnergy ((int)energyNoticeDef.cEnergyValue);
						InsideMsgUtil.SendInsideMsg ("changeEnergy", (int)energyNoticeDef.cPos, globalParam.m_strFishChildKey);
					}
					break;
				}
			case 33:
				{
					GunStatusDisappearNoticeDef gunStatusDisappearNoticeDef = XConvert.ToObject<GunStatusDisappearNoticeDef> (pMsg);
					BY_GamePlayerNode player = tableItem.m_ArrSPlayers [(int)gunStatusDisappearNoticeDef.cPos] as BY_GamePlayerNode;
					Debug.Log (string.Concat (new object[] {
						"UDP_GUN_STATUS_DISAPPEAR_NOTICE pos",
						gunStatusDisappearNoticeDef.cPos,
						" status:",
						gunStatusDisappearNoticeDef.cRemoveGunStatus
					}));
					// Removal is reported only when the status was present, so a repeated notice
					// sends nothing.
					if (player.m_dicLogicGunStatus.ContainsKey ((int)gunStatusDisappearNoticeDef.cRemoveGunStatus)) {
						player.m_dicLogicGunStatus.Remove ((int)gunStatusDisappearNoticeDef.cRemoveGunStatus);
						InsideMsgUtil.SendInsideMsg ("removeGunStatus", new int[] {
							(int)gunStatusDisappearNoticeDef.cPos,
							(int)gunStatusDisappearNoticeDef.cRemoveGunStatus
						}, globalParam.m_strFishChildKey);
					}
					break;
				}
			case 34:
				{
					GunStatusAppearNoticeDef gunStatusAppearNoticeDef = XConvert.ToObject<GunStatusAppearNoticeDef> (pMsg);
					// iExtraData packs the seat from bit 30, the status in bits 23–29 and the
					// interval frames in bits 17–22. Bit 16 is the blood sign (0 means loss), bits
					// 10–15 the blood amount, and bits 9 down to 6 the skill, card, shot and
					// change-gun flags. Bits 0–5 hold the level multiplier in tenths, so 20 means
					// 2.0.
					int pos = (int)(gunStatusAppearNoticeDef.iExtraData >> 30);
					BY_GamePlayerNode player = tableItem.m_ArrSPlayers [pos] as BY_GamePlayerNode;
					if (player == null) {
						return;
					}
					LogicGunStatus logicGunStatus = new LogicGunStatus ();
					logicGunStatus.iGunStatus = (int)(gunStatusAppearNoticeDef.iExtraData >> 23 & 127uL);
					logicGunStatus.iInteralFrame = (int)(gunStatusAppearNoticeDef.iExtraData >> 17 & 63uL);
					Debug.Log (string.Concat (new object[] {
						"Status Appear gunPos:",
						pos,
						" status:",
						logicGunStatus.iGunStatus,
						"interFrame:",
						logicGunStatus.iInteralFrame
					}));
					if ((gunStatusAppearNoticeDef.iExtraData >> 16 & 1uL) == 0uL) {
						logicGunStatus.iContinueBloodChange = (int)(0 - (int)(gunStatusAppearNoticeDef.iExtraData >> 10 & 63uL));
					} else {
						logicGunStatus.iContinueBloodChange = (int)(gunStatusAppearNoticeDef.iExtraData >> 10 & 63uL);
					}
					logicGunStatus.bAbleSkill = Convert.ToBoolean (gunStatusAppearNoticeDef.iExtraData >> 9 & 1uL);
					logicGunStatus.bAbleCard = Convert.ToBoolean (gunStatusAppearNoticeDef.iExtraData >> 8 & 1uL);
					logicGunStatus.bAbleShot = Convert.ToBoolean (gunStatusAppearNoticeDef.iExtraData >> 7 & 1uL);
					logicGunStatus.bAbleChangeGun = Convert.ToBoolean (gunStatusAppearNoticeDef.iExtraData >> 6 & 1uL);
					logicGunStatus.iGunLevelMuch = (float)(gunStatusAppearNoticeDef.iExtraData & 63uL) / 10f;
					// cExtraDataB is stored negated as the fire-frequency change.
					logicGunStatus.iChangeFireFreq = 0 - (int)gunStatusAppearNoticeDef.cExtraDataB;
					// The top bit of cContinuedTime says the low 7 bits count minutes rather than
					// seconds. The time is then turned into 50 ms frames: top bit set with 5 gives
					// 300 s, or 6000 frames.
					bool bLongTime = Convert.ToBoolean (gunStatusAppearNoticeDef.cContinuedTime >> 7);
					int continuedTime = 0;
					if (bLongTime) {
						continuedTime = (int)(gunStatusAppearNoticeDef.cContinuedTime & 127) * 60;
					} else {
						continuedTime = (int)(gunStatusAppearNoticeDef.cContinuedTime & 127);
					}
					logicGunStatus.iCurRemainFrame = continuedTime * 1000 / 50;
					// The instant blood change is applied only to a living player.
					if (!player.m_bPlayerDead) {
						player.m_iBlood += (int)gunStatusAppearNoticeDef.sInstantBloodChange;
						int bloodChange = (int)gunStatusAppearNoticeDef.sInstantBloodChange;
						// Above the cap, the reported change is cut to what was really gained. Max
						// 100, blood 90 and +30 make 120, so the change becomes 100 + 30 − 120 =
						// 10 and blood is set to 100.
						if (player.m_iBlood > player.m_iMaxBlood) {
							bloodChange = player.m_iMaxBlood + (int)gunStatusAppearNoticeDef.sInstantBloodChange - player.m_iBlood;
							player.m_iBlood = player.m_iMaxBlood;
						}
						// At 0 the player dies, and the handler returns after the blood report, so
						// the status is not stored.
						if (player.m_iBlood <= 0) {
							player.m_iBlood = 0;
							player.m_bPlayerDead = true;
							InsideMsgUtil.SendInsideMsg ("changeBlood", new object[] {
								pos,
								bloodChange
							}, globalParam.m_strFishChildKey);
							if (pos == myPlay.m_iTableNumExtra) {
								InsideMsgUtil.SendInsideMsg ("playerDead", null, globalParam.m_strFishChildKey);
							}
							return;
						}
						InsideMsgUtil.SendInsideMsg ("changeBlood", new object[] {
							pos,
							bloodChange
						}, globalParam.m_strFishChildKey);
					}
					// A new status 3 removes status 8, if present, and reports its removal.
					if (logicGunStatus.iGunStatus == 3 && player.m_dicLogicGunStatus.ContainsKey (8)) {
						LogicGunStatus removedStatus = player.m_dicLogicGunStatus [8];
						player.m_dicLogicGunStatus.Remove (removedStatus.iGunStatus);
						InsideMsgUtil.SendInsideMsg ("removeGunStatus", new int[] {
							pos,
							removedStatus.iGunStatus
						}, globalParam.m_strFishChildKey);
					}
					// A new status is stored, may apply its multiplier and is announced. An
					// existing one is replaced silently, and its multiplier is not applied again.
					if (!player.m_dicLogicGunStatus.ContainsKey (logicGunStatus.iGunStatus)) {
						player.m_dicLogicGunStatus [logicGunStatus.iGunStatus] = logicGunStatus;
						if ((double)logicGunStatus.iGunLevelMuch != 1.0) {
							// Scales from the remembered level, not the current one: remembered 10
							// with 2.0 gives 20. For the own seat the new level is also sent to
							// the server as change-gun request 9.
							player.m_iCurGunLevel = (int)(((float)player.m_iBeforeViolentGunLevel) * logicGunStatus.iGunLevelMuch);
							if (pos == GDUtil.myPlay.m_iTableNumExtra) {
								Debug.Log (string.Concat (new object[] {
									"levMuch:",
									logicGunStatus.iGunLevelMuch,
									" curGun:",
									myPlay.m_iCurGunLevel,
									" before:",
									myPlay.m_iBeforeViolentGunLevel
								}));
								UdpChangeGunReqDef changeGunReq = new UdpChangeGunReqDef ();
								changeGunReq.cPos = (byte)pos;
								changeGunReq.cChangGunLevel = (byte)myPlay.m_iCurGunLevel;
								DispatcherUtil.SendMsg (9, changeGunReq, globalParam.m_strFishChildKey);
							}
						}
						InsideMsgUtil.SendInsideMsg ("appearGunStatus", new int[] {
							pos,
							logicGunStatus.iGunStatus,
							logicGunStatus.iCurRemainFrame
						}, globalParam.m_strFishChildKey);
					} else {
						player.m_dicLogicGunStatus [logicGunStatus.iGunStatus] = logicGunStatus;
					}
					break;
				}
			case 38:
				{
					UseSkillNoticeDef useSkillNoticeDef = XConvert.ToObject<UseSkillNoticeDef> (pMsg);
					// The high nibble of cMsgInfo is checked. A value of 1 makes the own seat pay
					// cCostSkillStone of prop 323 and ends the handler.
					int msgInfo = (int)(useSkillNoticeDef.cMsgInfo >> 4);
					if (msgInfo == 1) {
						if (useSkillNoticeDef.cPos == myPlay.m_iTableNumExtra) {
							myPlay.UseProp (323, (int)useSkillNoticeDef.cCostSkillStone);
						}
						return;
					}
					break;
				}
			case 69:
				{
					UdpNewPlayerTaskMsg udpNewPlayerTaskMsg = XConvert.ToObject<UdpNewPlayerTaskMsg> (pMsg);
					BY_GamePlayerNode player = tableItem.m_ArrSPlayers [(int)udpNewPlayerTaskMsg.cPos] as BY_GamePlayerNode;
					player.m_newPlayerTaskFinaly = udpNewPlayerTaskMsg;
					player.m_lisTaskReward.Clear ();
					DropPropInfo rewardInfo = new DropPropInfo ();
					rewardInfo.iPropID = (int)udpNewPlayerTaskMsg.usRewardID;
					rewardInfo.iPropNum = (int)udpNewPlayerTaskMsg.usRewardNum;
					player.m_lisTaskReward.Add (rewardInfo);
					if ((int)udpNewPlayerTaskMsg.cPos == myPlay.m_iTableNumExtra) {
						// The own seat adds the reward with flag true, sets its progress to the
						// target and sends newPlayerTaskChange, which reads m_newPlayerTask as set
						// by message 68. Other seats add the reward with flag false.
						myPlay.TotalAddProp ((int)udpNewPlayerTaskMsg.usRewardID, (int)udpNewPlayerTaskMsg.usRewardNum, true);
						myPlay.m_curNewPlayerTaskJD = (int)myPlay.m_newPlayerTask.usTargetNum;
						InsideMsgUtil.SendInsideMsg ("newPlayerTaskChange", new object[] {
							myPlay.m_curNewPlayerTaskJD,
							(int)myPlay.m_newPlayerTask.usTargetNum
						}, globalParam.m_strFishChildKey);
					} else {
						player.TotalAddProp ((int)udpNewPlayerTaskMsg.usRewardID, (int)udpNewPlayerTaskMsg.usRewardNum, false);
					}
					break;
				}
			case 84:
				{
					// iAngleValueTypePos packs the angle in the low 7 bits, a sign flag in bit 7,
					// the shot type in bits 8–13 and the seat from bit 14. The shot gets level 0,
					// and no gold is charged.
					UdpSpeShotReqDef udpSpeShotReqDef = XConvert.ToObject<UdpSpeShotReqDef> (pMsg);
					tableItem.m_lastBaseShot.iShotID = (int)udpSpeShotReqDef.cShotID;
					tableItem.m_lastBaseShot.fAngleValue = (float)(udpSpeShotReqDef.iAngleValueTypePos & 127u);
					tableItem.m_lastBaseShot.iSignFlag = (int)(1u & udpSpeShotReqDef.iAngleValueTypePos >> 7);
					tableItem.m_lastBaseShot.iShotLevel = 0;
					tableItem.m_lastBaseShot.iShotType = (BY_GameGlobalParam.ShotClassType)(udpSpeShotReqDef.iAngleValueTypePos >> 8 & 63u);
					tableItem.m_lastBaseShot.iPos = (int)(udpSpeShotReqDef.iAngleValueTypePos >> 14);
					if (tableItem.m_lastBaseShot.iPos == GDUtil.myPlay.m_iTableNumExtra) {
						myPlay.SetAlreadyShotReq (false);
						myPlay.m_iCurExistsShot++;
					}
					(tableItem.m_ArrSPlayers [tableItem.m_lastBaseShot.iPos] as BY_GamePlayerNode).m_activeTime = DateTime.UtcNow.Ticks / 10000L;
					break;
				}
			case 97:
				{
					// The body is decoded, but no state changes.
					XConvert.ToObject<UseEquipmentReq> (pMsg);
					break;
				}
			case 98:
				{
					SelectSeatReq selectSeatReq = XConvert.ToObject<SelectSeatReq> (pMsg);
					BY_GamePlayerNode player = tableItem.m_ArrSPlayers [(int)selectSeatReq.cPos] as BY_GamePlayerNode;
					// cCostMoney of −1 for the own seat means the seat was refused. A tip is shown
					// and nothing else changes.
					if (selectSeatReq.cCostMoney == -1 && player.m_iTableNumExtra == myPlay.m_iTableNumExtra) {
						InsideMsgUtil.SendInsideMsg ("tipsShow", "该位置已有其他玩家", globalParam.m_strFishChildKey);
						return;
					}
					// The old display position is kept for the changeSeat message.
					int displayPos = player.m_iDisplayPos;
					player.m_iDisplayPos = (int)selectSeatReq.cSelectSeat;
					Debug.Log (string.Concat (new object[] {
						"UDP_SELECT_SEAT_REQ user:",
						player.m_iUserID,
						" pos:",
						player.m_iDisplayPos
					}));
					// The first selection seats the player: it stamps the entry time in seconds,
					// sends addAircraft and records a tracking event. Later selections are seat
					// changes that charge cCostMoney and send changeSeat with the old position and
					// the cost.
					if (!player.m_bAlreadySitedown) {
						player.m_bAlreadySitedown = true;
						player.m_iEnterTime = DateTime.UtcNow.Ticks / 10000L / 1000L;
						InsideMsgUtil.SendInsideMsg ("addAircraft", (int)selectSeatReq.cPos, globalParam.m_strFishChildKey);
						BY_GlobalData.GameSubEventTrack (Utilities.LOBBY_RECORD_STATE.STATE_FIELD4, 11);
					} else {
						(tableItem.m_ArrSPlayers [(int)selectSeatReq.cPos] as BY_GamePlayerNode).m_iCurGlodNum -= selectSeatReq.cCostMoney;
						InsideMsgUtil.SendInsideMsg ("changeSeat", new object[] {
							(int)selectSeatReq.cPos,
							displayPos,
							(int)selectSeatReq.cCostMoney
						}, globalParam.m_strFishChildKey);
						(tableItem.m_ArrSPlayers [(int)selectSeatReq.cPos] as BY_GamePlayerNode).m_lastChangeSeatTime = DateTime.UtcNow.Ticks / 10000L / 1000L;
					}
					// m_arrPlayerSIndex maps display position to server seat and is rebuilt from
					// scratch. All slots are set to −1, then each seated player with display
					// position 0–3 fills its slot: seat 2 at display 0 gives [2, −1, −1, −1].
					for (int i = 0; i < 4; i++) {
						tableItem.m_arrPlayerSIndex [i] = -1;
					}
					for (int i = 0; i < 4; i++) {
						if (tableItem.m_ArrSPlayers [i] != null) {
							BY_GamePlayerNode seatPlayer = tableItem.m_ArrSPlayers [i] as BY_GamePlayerNode;
							if (seatPlayer.m_iDisplayPos >= 0 && seatPlayer.m_iDisplayPos <= 3) {
								tableItem.m_arrPlayerSIndex [seatPlayer.m_iDisplayPos] = i;
							}
						}
					}
					break;
				}
			case 100:
				{
					BuyPropReq buyPropReq = XConvert.ToObject<BuyPropReq> (pMsg);
					if (buyPropReq.cErrorType == 0) {
						// Cost type 0 takes gold, 2 takes poker money and 3 takes prop 5. Any
						// other type takes nothing.
						if (buyPropReq.cCostType == 0) {
							myPlay.m_iCurGlodNum -= (int)buyPropReq.uiCostMoney;
						} else {
							if (buyPropReq.cCostType == 2) {
								myPlay.m_iPokerMoney -= buyPropReq.uiCostMoney;
							} else {
								if (buyPropReq.cCostType == 3) {
									myPlay.UseProp (5, (int)buyPropReq.uiCostMoney);
								}
							}
						}
						// Props 305, 306 and 369 are used right after purchase. The use request 24
						// carries the own seat in the high nibble of cPosResult (seat 2 gives
						// 0x20), and the pending-use flag is set.
						switch (buyPropReq.usBuyPropID) {
						case 305:
						case 306:
						case 369:
							{
								UsePropReq usePropReq = new UsePropReq ();
								usePropReq.iPropID = buyPropReq.usBuyPropID;
								usePropReq.cPosResult = (byte)(GDUtil.myPlay.m_iTableNumExtra << 4);
								DispatcherUtil.SendMsg (24, usePropReq, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
								myPlay.m_bAlreadyUsePropReq = true;
								break;
							}
						}
						// The bought amount is still added to the bag, after any use request was
						// sent.
						myPlay.AddProp ((int)buyPropReq.usBuyPropID, (int)buyPropReq.usBuyPropNum, 0, 0);
					}
					// The pending buy flag is cleared even on error, so the next purchase can be
					// requested.
					myPlay.m_bAlreadyBuyPropReq = false;
					break;
				}
			case 99:
				{
					RealseFishReq realseFishReq = XConvert.ToObject<RealseFishReq> (pMsg);
					// Only a successful use of type 0 by the own seat consumes one unit and starts
					// its cooldown. UpdateFiftyMs counts the cooldown down by 50 each tick.
					if (realseFishReq.cErrorType == 0 && realseFishReq.cUseType == 0 && (int)realseFishReq.cPos == myPlay.m_iTableNumExtra) {
						myPlay.m_activeTime = DateTime.UtcNow.Ticks / 10000L;
						myPlay.UseProp ((int)realseFishReq.usUseID, 1);
						myPlay.m_dicPropCDTime [(int)realseFishReq.usUseID] = BY_PropManage.GetPropUseCDTime (realseFishReq.usUseID);
					}
					// The pending-use flag is cleared for the own seat whether or not the use
					// succeeded.
					if ((int)realseFishReq.cPos == myPlay.m_iTableNumExtra) {
						myPlay.m_bAlreadyUsePropReq = false;
					}
					break;
				}
			case 66:
				{
					MissionStartNotice missionStartNotice = XConvert.ToObject<MissionStartNotice> (pMsg);
					// The time limit is stored one lower than received. Starting a task also
					// clears any finish result, any new-player task and the kill counts.
					missionStartNotice.iTimeLimit -= 1;
					(tableItem.m_ArrSPlayers [(int)missionStartNotice.cPos] as BY_GamePlayerNode).m_task = missionStartNotice;
					(tableItem.m_ArrSPlayers [(int)missionStartNotice.cPos] as BY_GamePlayerNode).m_taskFinaly = null;
					(tableItem.m_ArrSPlayers [(int)missionStartNotice.cPos] as BY_GamePlayerNode).m_newPlayerTask = null;
					(tableItem.m_ArrSPlayers [(int)missionStartNotice.cPos] as BY_GamePlayerNode).m_newPlayerTaskFinaly = null;
					(tableItem.m_ArrSPlayers [(int)missionStartNotice.cPos] as BY_GamePlayerNode).m_curTaskFishKillNum.Clear ();
					break;
				}
			case 67:
				{
					MissionFinishNotice missionFinishNotice = XConvert.ToObject<MissionFinishNotice> (pMsg);
					BY_GamePlayerNode player = tableItem.m_ArrSPlayers [(int)missionFinishNotice.cPos] as BY_GamePlayerNode;
					player.m_taskFinaly = missionFinishNotice;
					player.m_lisTaskReward.Clear ();
					// Rewards apply only when cResultFlag is 1. The reward list is cleared either
					// way.
					if (missionFinishNotice.cResultFlag == 1) {
						DropPropInfo rewardInfo = new DropPropInfo ();
						player.m_iCurGlodNum += (int)missionFinishNotice.iRewardGoldNum;
						// With the activity panel open, the first prop count is listed as prop
						// 5999 and added to the activity score instead of the bag.
						if (BY_RoomContain.Instance ().bOpenActivityPanel) {
							rewardInfo.iPropID = 5999;
							rewardInfo.iPropNum = (int)missionFinishNotice.sPropNum [0];
							player.m_lisTaskReward.Add (rewardInfo);
							player.m_iActivityScore += (int)missionFinishNotice.sPropNum [0];
						} else {
							// Prop ID 0 lists the gold reward as the reward entry.
							if (missionFinishNotice.sPropID [0] == 0) {
								rewardInfo.iPropID = (int)missionFinishNotice.sPropID [0];
								rewardInfo.iPropNum = (int)missionFinishNotice.iRewardGoldNum;
								player.m_lisTaskReward.Add (rewardInfo);
							} else {
								if (missionFinishNotice.sPropID [0] > 0) {
									rewardInfo.iPropID = (int)missionFinishNotice.sPropID [0];
									rewardInfo.iPropNum = (int)missionFinishNotice.sPropNum [0];
									player.m_lisTaskReward.Add (rewardInfo);
									int propID = (int)missionFinishNotice.sPropID [0];
									int propMaxNum = BY_PropManage.GetPropMaxNum (propID);
									int curPropNum = 0;
									if (player.GetPropIDInfo (propID) != null) {
										curPropNum = player.GetPropIDInfo (propID).iPropNum;
									}
									int addPropNum = (int)missionFinishNotice.sPropNum [0];
									// Adding stops at the cap: max 10, held 8 and a reward of 5
									// add 2 and show a tip that the cap is reached. Prop 27 goes
									// to tickets and prop 1 to integral instead of the bag.
									if (curPropNum + addPropNum >= propMaxNum) {
										if (curPropNum < propMaxNum) {
											if (propID == 27) {
												player.m_iTickets += propMaxNum - curPropNum;
											} else {
												if (propID == 1) {
													player.m_iIntegral += addPropNum;
												} else {
													player.AddProp (propID, propMaxNum - curPropNum, 0, 0);
												}
											}
										}
										string propName = BY_PropManage.GetPropDes (propID).GetPropName ();
										InsideMsgUtil.SendInsideMsg ("tipsShow", propName + "达到数量上限,无法继续获得", (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
									} else {
										if (propID == 27) {
											player.m_iTickets += addPropNum;
										} else {
											if (propID == 1) {
												player.m_iIntegral += addPropNum;
											} else {
												player.AddProp (propID, addPropNum, 0, 0);
											}
										}
									}
								}
							}
						}
					}
					// On own success, each nonzero task entry's kill count is raised to at least
					// its target and reported.
					if (missionFinishNotice.cResultFlag == 1 && (int)missionFinishNotice.cPos == myPlay.m_iTableNumExtra) {
						int k;
						for (k = 0; k < myPlay.m_task.sKillTypeOrCollectPropID.Length; k++) {
							ushort killType = myPlay.m_task.sKillTypeOrCollectPropID [k];
							ushort killNum = myPlay.m_task.cKillNumOrCollectNum [k];
							if (killType != 0) {
								if (!myPlay.m_curTaskFishKillNum.ContainsKey ((int)killType) || myPlay.m_curTaskFishKillNum [(int)killType] < (int)killNum) {
									myPlay.m_curTaskFishKillNum [(int)killType] = (int)killNum;
								}
								InsideMsgUtil.SendInsideMsg ("taskChange", new object[] {
									(int)killType,
									myPlay.m_curTaskFishKillNum [(int)killType]
								}, globalParam.m_strFishChildKey);
							}
						}
					}
					break;
				}
			case 68:
				{
					// A new-player task replaces any regular task and starts with progress 0.
					UdpNewPlayerTaskMsg udpNewPlayerTaskMsg2 = XConvert.ToObject<UdpNewPlayerTaskMsg> (pMsg);
					(tableItem.m_ArrSPlayers [(int)udpNewPlayerTaskMsg2.cPos] as BY_GamePlayerNode).m_task = null;
					(tableItem.m_ArrSPlayers [(int)udpNewPlayerTaskMsg2.cPos] as BY_GamePlayerNode).m_taskFinaly = null;
					(tableItem.m_ArrSPlayers [(int)udpNewPlayerTaskMsg2.cPos] as BY_GamePlayerNode).m_newPlayerTask = udpNewPlayerTaskMsg2;
					(tableItem.m_ArrSPlayers [(int)udpNewPlayerTaskMsg2.cPos] as BY_GamePlayerNode).m_newPlayerTaskFinaly = null;
					(tableItem.m_ArrSPlayers [(int)udpNewPlayerTaskMsg2.cPos] as BY_GamePlayerNode).m_curNewPlayerTaskJD = 0;
					break;
				}
			case 106:
				{
					Debug.Log ("UDP_USE_EQUIPMENT_NOTICE");
					int offset = 0;
					UseEquipmentNotice useEquipmentNotice = XConvert.ToObject<UseEquipmentNotice> (pMsg, ref offset);
					// A notice about the own seat and own user ID is ignored.
					if ((int)useEquipmentNotice.cPos == myPlay.m_iTableNumExtra && (long)((ulong)useEquipmentNotice.iUserID) == myPlay.m_iUserID) {
						return;
					}
					// usEquipmentNum weapon records follow the header and are appended in order.
					int equipmentNum = (int)useEquipmentNotice.usEquipmentNum;
					BY_GamePlayerNode player = tableItem.m_ArrSPlayers [(int)useEquipmentNotice.cPos] as BY_GamePlayerNode;
					for (int k = 0; k < equipmentNum; k++) {
						UserWeapon userWeapon = XConvert.ToObject<UserWeapon> (pMsg, ref offset);
						player.m_equipmentWeapons.Add (userWeapon);
					}
					// The list is sorted with CompareUserWeapon after every change to it.
					player.m_equipmentWeapons.Sort (new Comparison<UserWeapon> (BY_GamePlayerNode.CompareUserWeapon));
					break;
				}
			case 107:
				{
					EquipmentUpgradeNotice equipmentUpgradeNotice = XConvert.ToObject<EquipmentUpgradeNotice> (pMsg);
					BY_GamePlayerNode player = tableItem.m_ArrSPlayers [(int)equipmentUpgradeNotice.cPos] as BY_GamePlayerNode;
					for (int k = 0; k < player.m_equipmentWeapons.Count; k++) {
						// Only weapons with a matching UWID are updated; no entry is added.
						if (player.m_equipmentWeapons [k].iUWID == equipmentUpgradeNotice.oneWeapon.iUWID) {
							player.m_equipmentWeapons [k].cLevelNum = equipmentUpgradeNotice.oneWeapon.cLevelNum;
							player.m_equipmentWeapons [k].sExperienceNum = equipmentUpgradeNotice.oneWeapon.sExperienceNum;
							player.m_equipmentWeapons [k].sWearNum = equipmentUpgradeNotice.oneWeapon.sWearNum;
						}
					}
					player.m_equipmentWeapons.Sort (new Comparison<UserWeapon> (BY_GamePlayerNode.CompareUserWeapon));
					// Then the server is asked for the own seat's max gun level with a value of 0.
					// The answer arrives as message 110.
					GetMaxGunLevelReq getMaxGunLevelReq = new GetMaxGunLevelReq ();
					getMaxGunLevelReq.cPos = (byte)myPlay.m_iTableNumExtra;
					getMaxGunLevelReq.usMaxGunLevel = 0;
					DispatcherUtil.SendMsg (110, getMaxGunLevelReq, globalParam.m_strFishChildKey);
					break;
				}
			case 109:
				{
					int offset = 0;
					GetEquipmentExpRes getEquipmentExpRes = XConvert.ToObject<GetEquipmentExpRes> (pMsg, ref offset);
					BY_GamePlayerNode player = tableItem.m_ArrSPlayers [(int)getEquipmentExpRes.cPos] as BY_GamePlayerNode;
					// Experience records follow the header. Each one updates the first weapon with
					// the same UWID; records with no matching weapon are skipped.
					for (int k = 0; k < (int)getEquipmentExpRes.usEquipmentNum; k++) {
						EquipmentExpInfo equipmentExpInfo = XConvert.ToObject<EquipmentExpInfo> (pMsg, ref offset);
						for (int l = 0; l < player.m_equipmentWeapons.Count; l++) {
							if (player.m_equipmentWeapons [l].iUWID == equipmentExpInfo.iUWID) {
								player.m_equipmentWeapons [l].sExperienceNum = (short)equipmentExpInfo.iExperienceNum;
								break;
							}
						}
					}
					break;
				}
			case 110:
				{
					GetMaxGunLevelReq getMaxGunLevelReq2 = XConvert.ToObject<GetMaxGunLevelReq> (pMsg);
					BY_GamePlayerNode player = GDUtil.tableItem.m_ArrSPlayers [(int)getMaxGunLevelReq2.cPos] as BY_GamePlayerNode;
					// A max lower than the stored one costs that player one prop 311.
					if ((int)getMaxGunLevelReq2.usMaxGunLevel < player.m_iMaxGunLevel) {
						player.UseProp (311, 1);
					}
					player.m_iMaxGunLevel = (int)getMaxGunLevelReq2.usMaxGunLevel;
					// The level to restore after a multiplier is clamped to the new max.
					if (player.m_iBeforeViolentGunLevel > player.m_iMaxGunLevel) {
						player.m_iBeforeViolentGunLevel = player.m_iMaxGunLevel;
					}
					// When the own player is not at iMaxGunLevel() and below level 99, a switch to
					// that level is requested with message 9.
					if (player.m_iUserID == myPlay.m_iUserID && myPlay.iMaxGunLevel () != myPlay.m_iCurGunLevel && myPlay.m_iCurGunLevel < 99) {
						Debug.Log (string.Concat (new object[] {
							"user_id:",
							myPlay.m_iUserID,
							" max:",
							myPlay.iMaxGunLevel (),
							" curGunLev:",
							myPlay.m_iCurGunLevel
						}));
						UdpChangeGunReqDef changeGunReq = new UdpChangeGunReqDef ();
						changeGunReq.cPos = (byte)myPlay.m_iTableNumExtra;
						changeGunReq.cChangGunLevel = (byte)myPlay.iMaxGunLevel ();
						DispatcherUtil.SendMsg (9, changeGunReq, globalParam.m_strFishChildKey);
					}
					break;
				}
			case 113:
				{
					InfullMoneyReq infullMoneyReq = XConvert.ToObject<InfullMoneyReq> (pMsg);
					// Applied only when poker money was spent. Gold and rank value are then
					// raised, and prop 5 is added when iPreActIcon is positive.
					if (infullMoneyReq.iPokerMoney != 0u) {
						myPlay.m_iPokerMoney -= infullMoneyReq.iPokerMoney;
						myPlay.m_iCurGlodNum += (int)infullMoneyReq.iMoney;
						myPlay.m_iMilitaryRankVal += (int)infullMoneyReq.iAddMility;
						if (infullMoneyReq.iPreActIcon > 0u) {
							myPlay.AddProp (5, (int)infullMoneyReq.iPreActIcon, 0, 0);
							Debug.Log ("Add ActCoin:" + infullMoneyReq.iPreActIcon);
						}
					}
					break;
				}
			case 115:
				{
					BlooUpperLimitdNoticeDef blooUpperLimitdNoticeDef = XConvert.ToObject<BlooUpperLimitdNoticeDef> (pMsg);
					// Only a positive limit is taken. It updates the own player and
					// BY_GlobalData.g_iMaxBlood, then sends changeBlood with 0.
					if (blooUpperLimitdNoticeDef.sBlooUpperLimit > 0) {
						myPlay.m_iMaxBlood = (int)blooUpperLimitdNoticeDef.sBlooUpperLimit;
						BY_GlobalData.g_iMaxBlood = (int)blooUpperLimitdNoticeDef.sBlooUpperLimit;
						InsideMsgUtil.SendInsideMsg ("changeBlood", new object[] {
							myPlay.m_iTableNumExtra,
							0
						}, globalParam.m_strFishChildKey);
					}
					Debug.Log ("UDP_BLOOD_UPPER_LIMIT_NOTICE maxBlood:" + myPlay.m_iMaxBlood);
					break;
				}
			case 122:
				{
					ChangeGunSkinMsg changeGunSkinMsg = XConvert.ToObject<ChangeGunSkinMsg> (pMsg);
					BY_GamePlayerNode player = GDUtil.tableItem.m_ArrSPlayers [(int)changeGunSkinMsg.cPos] as BY_GamePlayerNode;
					// Sets the skin and records the seat in m_lastChangeGunPos, as message 9 does.
					player.m_iGunSkin = (int)changeGunSkinMsg.cGunSkin;
					tableItem.m_lastChangeGunPos = (int)changeGunSkinMsg.cPos;
					break;
				}
			case 123:
				{
					PlayerInfoUpdateMsg playerInfoUpdateMsg = XConvert.ToObject<PlayerInfoUpdateMsg> (pMsg);
					if ((int)playerInfoUpdateMsg.cPos != myPlay.m_iTableNumExtra) {
						BY_GamePlayerNode player = GDUtil.tableItem.m_ArrSPlayers [(int)playerInfoUpdateMsg.cPos] as BY_GamePlayerNode;
						player.m_iCurGlodNum = (int)playerInfoUpdateMsg.iMoney;
						player.m_iMilitaryRankVal = (int)playerInfoUpdateMsg.iMilitaryValue;
					}
					break;
				}
			case 124:
				{
					GetFreeEquipMsg getFreeEquipMsg = XConvert.ToObject<GetFreeEquipMsg> (pMsg);
					// A nonzero cRes ends the handler with no change.
					if (getFreeEquipMsg.cRes != 0) {
						return;
					}
					if ((int)getFreeEquipMsg.cPos == myPlay.m_iTableNumExtra) {
						// The own seat stores only the next equipment ID and the timers. Other
						// seats also get the received equipment appended as a weapon with UWID 1,
						// level 1 and zero wear and experience, then the list is resorted.
						myPlay.m_iFreeEquipID = (int)getFreeEquipMsg.usNextEquipID;
						myPlay.m_iFreeEquipLeftTime = (int)getFreeEquipMsg.usLeftTime;
						myPlay.m_iFreeEquipGetTime = (int)getFreeEquipMsg.usLeftTime;
					} else {
						BY_GamePlayerNode player = GDUtil.tableItem.m_ArrSPlayers [(int)getFreeEquipMsg.cPos] as BY_GamePlayerNode;
						player.m_iFreeEquipID = (int)getFreeEquipMsg.usNextEquipID;
						player.m_iFreeEquipLeftTime = (int)getFreeEquipMsg.usLeftTime;
						player.m_iFreeEquipGetTime = (int)getFreeEquipMsg.usLeftTime;
						UserWeapon freeWeapon = new UserWeapon ();
						freeWeapon.iUWID = 1u;
						freeWeapon.iLastTime = 0;
						freeWeapon.sPropID = (short)getFreeEquipMsg.usGetEquipID;
						freeWeapon.sWearNum = 0;
						freeWeapon.cLevelNum = 1;
						freeWeapon.cPropUsed = 1;
						freeWeapon.sExperienceNum = 0;
						player.m_equipmentWeapons.Add (freeWeapon);
						player.m_equipmentWeapons.Sort (new Comparison<UserWeapon> (BY_GamePlayerNode.CompareUserWeapon));
					}
					break;
				}
			case 125:
				{
					ActivityScoreMsg activityScoreMsg = XConvert.ToObject<ActivityScoreMsg> (pMsg);
					// Match status 2 resets the activity score and shots of other seats. The own
					// seat, and any other status, take the server values.
					if (activityScoreMsg.cMatchStatus == 2 && (int)activityScoreMsg.cPos != myPlay.m_iTableNumExtra) {
						(tableItem.m_ArrSPlayers [(int)activityScoreMsg.cPos] as BY_GamePlayerNode).m_iActivityScore = 0;
						(tableItem.m_ArrSPlayers [(int)activityScoreMsg.cPos] as BY_GamePlayerNode).m_iActivityShotNum = 0;
					} else {
						(tableItem.m_ArrSPlayers [(int)activityScoreMsg.cPos] as BY_GamePlayerNode).m_iActivityScore = (int)activityScoreMsg.uiActivityScore;
						(tableItem.m_ArrSPlayers [(int)activityScoreMsg.cPos] as BY_GamePlayerNode).m_iActivityShotNum = (int)activityScoreMsg.usShotNum;
					}
					break;
				}
			case 126:
				{
					ActivityConfigMsg activityConfigMsg = XConvert.ToObject<ActivityConfigMsg> (pMsg);
					// Copies as many entries as the message holds into the table arrays, then adds
					// the activity prop counts as props 622, 621 and 620.
					for (int i = 0; i < activityConfigMsg.cActivityBuyPrice.Length; i++) {
						tableItem.m_arrActivityBuyPrice [i] = (int)activityConfigMsg.cActivityBuyPrice [i];
					}
					tableItem.m_iActivityBuyNum = (int)activityConfigMsg.cActivityBuyNum;
					tableItem.m_iRoomAddition = activityConfigMsg.cRoomAddition;
					for (int i = 0; i < activityConfigMsg.cMilitaryAddition.Length; i++) {
						tableItem.m_arrMilitaryAddition [i] = (int)activityConfigMsg.cMilitaryAddition [i];
					}
					tableItem.m_iMatchShotNum = (int)activityConfigMsg.usMatchShotNum;
					tableItem.m_iScoreBeginTime = (int)activityConfigMsg.uiScoreBeginTime;
					tableItem.m_iScoreEndTime = (int)activityConfigMsg.uiScoreEndTime;
					myPlay.AddProp (622, activityConfigMsg.iActivityBulletNum, 0, 0);
					myPlay.AddProp (621, activityConfigMsg.iActivityBagNum, 0, 0);
					myPlay.AddProp (620, activityConfigMsg.iActivityBoxNum, 0, 0);
					break;
				}
			case 127:
				{
					int offset = 0;
					ActivityOpenBoxMsg activityOpenBoxMsg = XConvert.ToObject<ActivityOpenBoxMsg> (pMsg, ref offset);
					if (activityOpenBoxMsg.cRes != 0) {
						return;
					}
					BY_GamePlayerNode player = tableItem.m_ArrSPlayers [(int)activityOpenBoxMsg.cPos] as BY_GamePlayerNode;
					// Consumes the opened boxes and socks, then reads cOpenBoxNum + cOpenSocksNum
					// prop records after the header and adds each one.
					player.m_activeTime = DateTime.UtcNow.Ticks / 10000L;
					player.UseProp ((int)activityOpenBoxMsg.usBoxID, (int)activityOpenBoxMsg.cOpenBoxNum);
					player.UseProp ((int)activityOpenBoxMsg.usSocksID, (int)activityOpenBoxMsg.cOpenSocksNum);
					for (int i = 0; i < (int)(activityOpenBoxMsg.cOpenBoxNum + activityOpenBoxMsg.cOpenSocksNum); i++) {
						ActivityPropInfo activityPropInfo = XConvert.ToObject<ActivityPropInfo> (pMsg, ref offset);
						player.TotalAddProp ((int)activityPropInfo.usPropID, (int)activityPropInfo.usPropNum, false);
					}
					break;
				}
			case 129:
				{
					int offset = 0;
					// The rank list is rebuilt from scratch, and each name is stripped of spaces
					// and NULs as in message 19.
					WorldBossRankListNotice worldBossRankListNotice = XConvert.ToObject<WorldBossRankListNotice> (pMsg, ref offset);
					tableItem.m_iMyWorldBossRankNum = (int)worldBossRankListNotice.cMyRank;
					tableItem.m_iMyWorldBossBombMoney = worldBossRankListNotice.iMyBombMoney;
					tableItem.m_iTotalWorldBossBombMoney = worldBossRankListNotice.iTotalBombMoney;
					tableItem.m_lisWorldBossRankInfo.Clear ();
					for (int i = 0; i < (int)worldBossRankListNotice.cRankInfoNum; i++) {
						WorldBossRankInfo worldBossRankInfo = XConvert.ToObject<WorldBossRankInfo> (pMsg, ref offset);
						char[] nickChars = worldBossRankInfo.szNickName.ToCharArray ();
						List<char> nickList = new List<char> ();
						for (int j = 0; j < nickChars.Length; j++) {
							if (nickChars [j] != ' ' && nickChars [j] != '\0') {
								nickList.Add (nickChars [j]);
							}
						}
						worldBossRankInfo.szNickName = new string (nickList.ToArray ());
						tableItem.m_lisWorldBossRankInfo.Add (worldBossRankInfo);
					}
					break;
				}
			case 130:
				{
					// Stops the own player's shooting and sets m_iWorldBoss to 2.
					myPlay.m_bPlayerCanShot = false;
					tableItem.m_iWorldBoss = 2;
					break;
				}
			}
		}

		/// <summary>
		/// Checks in place each prop dropped by one dead fish for seat iDropPos. Hidden props get
		/// ID 0, and props the server auto-picks for the own seat get click ID −1 and go straight
		/// into the bag, capped. Entries are never removed, so the list keeps its length.
		/// </summary>
		private void DropPropFiltration(int iDropPos, ref LogicFishDeadInfo logicFishDead)
		{
			BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
			int i = 0;
			int count = logicFishDead.lisPropInfo.Count;
			while (i < count) {
				int iPropID = logicFishDead.lisPropInfo [i].iPropID;
				int iPropNum = logicFishDead.lisPropInfo [i].iPropNum;
				if (iPropID > 0 && iPropNum > 0) {
					// Prop 5 dropped for another seat is hidden, except from fish type 102.
					if (iDropPos != myPlay.m_iTableNumExtra && iPropID == 5 && logicFishDead.iFishType != 102) {
						logicFishDead.lisPropInfo [i].iPropID = 0;
					} else {
						// A prop found neither in the prop table nor in the equipment table is
						// hidden.
						if (BY_PropManage.GetPropDes (iPropID) == null && BY_EquipmentProfiles.GetEquipmentBaseAtt (iPropID) == null) {
							logicFishDead.lisPropInfo [i].iPropID = 0;
						} else {
							// Only the own seat's auto-picked props are added here; other props
							// keep their click IDs.
							if (iDropPos == myPlay.m_iTableNumExtra && BY_PropManage.ServerAutoPickProp (iPropID)) {
								logicFishDead.lisPropInfo [i].iClickID = -1;
								PropInfoDef propIDInfo = myPlay.GetPropIDInfo (iPropID);
								if (propIDInfo != null) {
									int propMaxNum = BY_PropManage.GetPropMaxNum (iPropID);
									int curPropNum = propIDInfo.iPropNum;
									// With max 99 and 97 held, a drop of 5 adds 2; at 99 held,
									// nothing is added. With no existing entry, the full count is
									// added.
									if (curPropNum + iPropNum >= propMaxNum) {
										if (curPropNum < propMaxNum) {
											myPlay.AddProp (iPropID, propMaxNum - curPropNum, 0, 0);
										}
									} else {
										myPlay.AddProp (iPropID, iPropNum, 0, 0);
									}
								} else {
									myPlay.AddProp (iPropID, iPropNum, 0, 0);
								}
							}
						}
					}
				}
				i++;
			}
		}

		/// <summary>
		/// Per-tick update. The cooldown step of 50 and the 50 ms frames from message 34 match one
		/// call every 50 ms. It walks every seated player with a nonzero user ID, then checks the
		/// own player's confirm count.
		/// </summary>
		public void UpdateFiftyMs()
		{
			long now = DateTime.UtcNow.Ticks / 10000L;
			BY_GameTableItem tableItem = (GDUtil.tableItem) as BY_GameTableItem;
			BY_GameGlobalParam globalParam = (GDUtil.globalParams) as BY_GameGlobalParam;
			if (this.m_iLastTime == 0L || this.m_iLastTime > now) {
				this.m_iLastTime = now;
			}
			int i = 0;
			int count = tableItem.m_ArrSPlayers.Length;
			while (i < count)
			{
				if (!(tableItem.m_ArrSPlayers[i] == null)) 
				{
					if ((int)tableItem.m_ArrSPlayers[i].m_iUserID != 0) 
					{
						List<int> removeList = new List<int>();
						BY_GamePlayerNode player = tableItem.m_ArrSPlayers[i] as BY_GamePlayerNode;
						// m_iTotalFrame counts the ticks this player has been updated.
						player.m_iTotalFrame++;
						// New cooldowns go into a separate dictionary and are written back
						// afterwards, because changing a Dictionary while enumerating it throws
						// InvalidOperationException. Values at or below 0 are left as they are, so
						// 30 becomes −20 and then stays there.
						Dictionary<int, int> cdTimes = new Dictionary<int, int>();
						cdTimes.Clear();
						foreach (KeyValuePair<int, int> cdTime in player.m_dicPropCDTime) 
						{
							if (cdTime.Value > 0) 
							{
								cdTimes[cdTime.Key] = cdTime.Value - 50;
							}
						}
						foreach (KeyValuePair<int, int> newCdTime in cdTimes) 
						{
							player.m_dicPropCDTime[newCdTime.Key] = newCdTime.Value;
						}
						cdTimes.Clear();
						int bloodLoss = 0;
						int bloodGain = 0;
						// Each status loses one frame. Those reaching 0 are collected and removed
						// after the loop, for the same enumeration reason.
						foreach (KeyValuePair<int, LogicGunStatus> gunStatus in player.m_dicLogicGunStatus) 
						{
							gunStatus.Value.iCurRemainFrame--;
							if (gunStatus.Value.iCurRemainFrame <= 0) 
							{
								removeList.Add(gunStatus.Key);
							} 
							else 
							{
								// Periodic blood change fires on frames where the remaining count
								// is a multiple of the interval. An interval of 20 fires every 20
								// ticks, or once a second; an interval of 0 never fires.
								if (gunStatus.Value.iInteralFrame != 0 && gunStatus.Value.iCurRemainFrame % gunStatus.Value.iInteralFrame == 0) 
								{
									if (!player.m_bPlayerDead) 
									{
										player.m_iBlood += gunStatus.Value.iContinueBloodChange;
										if (gunStatus.Value.iContinueBloodChange > 0) 
										{
											bloodGain += gunStatus.Value.iContinueBloodChange;
										} 
										else 
										{
											if (gunStatus.Value.iContinueBloodChange < 0) 
											{
												bloodLoss += gunStatus.Value.iContinueBloodChange;
											}
										}
										// Blood is clamped to the max. At 0 the player dies and
										// the own seat sends playerDead, and later ticks skip
										// blood changes for that player.
										if (player.m_iBlood > player.m_iMaxBlood) 
										{
											player.m_iBlood = player.m_iMaxBlood;
										}
										if (player.m_iBlood <= 0) 
										{
											player.m_iBlood = 0;
											player.m_bPlayerDead = true;
											if ((int)player.m_iTableNumExtra == (int)(GDUtil.myPlay as BY_GamePlayerNode).m_iTableNumExtra) 
											{
												InsideMsgUtil.SendInsideMsg("playerDead", null, globalParam.m_strFishChildKey);
											}
										}
									}
								}
							}
						}
						// Gains and losses are summed per player, so at most one changeBlood of
						// each sign is sent per tick.
						if (bloodGain > 0) 
						{
							InsideMsgUtil.SendInsideMsg("changeBlood", new object[]
							{
								(int)player.m_iTableNumExtra,
								bloodGain
							}, globalParam.m_strFishChildKey);
						}
						if (bloodLoss < 0) 
						{
							InsideMsgUtil.SendInsideMsg("changeBlood", new object[]
							{
								(int)player.m_iTableNumExtra,
								bloodLoss
							}, globalParam.m_strFishChildKey);
						}
						for (int j = 0; j < removeList.Count; j++) 
						{
							// When an expiring status had a multiplier and the current level is
							// above the remembered one, that level is restored, and the own seat
							// sends it as request 9. removeGunStatus is sent for every expired
							// status.
							LogicGunStatus logicGunStatus = player.m_dicLogicGunStatus[removeList[j]];
							player.m_dicLogicGunStatus.Remove(removeList[j]);
							if ((double)logicGunStatus.iGunLevelMuch != 1.0 && player.m_iCurGunLevel > player.m_iBeforeViolentGunLevel) 
							{
								player.m_iCurGunLevel = (int)player.m_iBeforeViolentGunLevel;
								if ((int)player.m_iTableNumExtra == (int)(GDUtil.myPlay as BY_GamePlayerNode).m_iTableNumExtra) 
								{
									Debug.Log(string.Concat (new object[]
									{
										"m_iCurGunLevel:",
										player.m_iCurGunLevel,
										" before:",
										player.m_iBeforeViolentGunLevel
									}));
									UdpChangeGunReqDef udpChangeGunReqDef = new UdpChangeGunReqDef();
									udpChangeGunReqDef.cPos = (byte)player.m_iTableNumExtra;
									udpChangeGunReqDef.cChangGunLevel = (byte)player.m_iCurGunLevel;
									DispatcherUtil.SendMsg(9, udpChangeGunReqDef, globalParam.m_strFishChildKey);
								}
							}
							InsideMsgUtil.SendInsideMsg("removeGunStatus", new int[]
							{
								(int)player.m_iTableNumExtra,
								removeList[j]
							}, globalParam.m_strFishChildKey);
						}
					}
				}
				i++;
			}
			BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
			// Above 15 unconfirmed shot requests, a network tip is sent on every tick until the
			// count drops.
			if (myPlay.m_iShotReqConfirCount > 15) 
			{
				InsideMsgUtil.SendInsideMsg("tipsShow", "您的网络不给力,请稍后再发射子弹", globalParam.m_strFishChildKey);
			}
		}
	}
}
