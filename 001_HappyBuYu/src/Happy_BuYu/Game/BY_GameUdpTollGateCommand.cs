/*
 * Handles the fishing table's UDP side: it sends the delayed login, decodes binary server notices
 * into the shared table, player and global state, and reacts to socket and in-game events.
 * HandleInsideMsg receives local events; a link success there arms a countdown that UpdateFiftyMs
 * runs down before it sends the login request. HandleNetMsg dispatches on the message type and
 * unpacks packed bit fields from each XConvert-read struct. It writes the results into
 * GDUtil.tableItem, GDUtil.myPlay and a few static fields for other game code to read. All three
 * entry points cast the GDUtil globals to their BY_ types without null checks, so those globals
 * must be set before any message arrives.
 */
using System;
using System.Collections.Generic;
using Common.Panel;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Net.Interface;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;

namespace Happy_BuYu.Game
{
	
	public class BY_GameUdpTollGateCommand : IGameLogicCommand
	{
		
		public const string ERROR_MSG = "errorMsg";
		public const string DELAY_PASS_TOLL_GATE = "delayPassTollGate";
		public const int DELAY = 80;
		public const int DELAY_SEND_LOGIN_REQ = 20;
		/// <summary>
		/// Countdown of UpdateFiftyMs calls left before the UDP login request goes out; it starts
		/// at 20, is reset to 20 by LittleGameStart, and stays at 0 after the request is sent so it
		/// is sent only once per link.
		/// </summary>
		private int m_iCurDelaySendLoginReq = 20;
		/// <summary>
		/// Set by the socketLinkSuccess event; the countdown in UpdateFiftyMs runs only while this
		/// is true.
		/// </summary>
		private bool m_bLinkSuccess = false;
		
		public BY_GameUdpTollGateCommand()
		{
		}
		
		/// <summary>
		/// Reacts to local events by their string type; msgContent is cast to a different type for
		/// each case, and unknown types are ignored.
		/// </summary>
		public void HandleInsideMsg(string strMsgType, object msgContent)
		{
			BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;
			BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
			switch (strMsgType)
			{
			// Only marks the link as up; the login request itself is sent by UpdateFiftyMs once
			// its countdown reaches zero.
			case "socketLinkSuccess":
				Debug.Log("udpLoginReq");
				this.m_bLinkSuccess = true;
				break;
			case "socketNotLink":
				Debug.Log("无法连接子端口 ip: " + globalParam.m_strFishChildKey);
				Debug.Log((msgContent as SocketDetailInfo).errorContent);
				// When every game is already being quit, no exit box is shown, so the lobby exit
				// is not started twice.
				if (BY_GameMain.m_bQuitAllGame)
				{
					return;
				}
				BY_MessageBoxPanel.Instance.ExitBox("无法连接服务器，请稍后再试", new MessageCallBack(GamePlatform.Instance().LeaveGameToLobby));
				break;
			case "socketError":
				BY_MessageBoxPanel.Instance.ExitBox("无法连接服务器，请稍后再试", new MessageCallBack(GamePlatform.Instance().LeaveGameToLobby));
				Debug.Log((msgContent as SocketDetailInfo).errorContent);
				break;
			case "fishOutBoard":
			{
				// The payload is an int array whose first two entries are passed straight to the
				// status removal call.
				int[] array = (int[])msgContent;
				tableItem.m_fishSpeStatusData.RemoveFishAllSpeStatus(array[0], array[1]);
				break;
			}
			case "LittleGameStart":
			{
				BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
				// The reset applies only when the player's little-game status is 0; any other
				// status leaves the link state and table untouched.
				if (myPlay.m_iLittleGameStatus == 0)
				{
					// Clearing the flag and restoring the counter to 20 means the next
					// socketLinkSuccess starts a fresh 20-call delay and another login request.
					this.m_bLinkSuccess = false;
					this.m_iCurDelaySendLoginReq = 20;
					tableItem.m_iTollGateId = 100;
					// A content of 0 selects screen status 1; any other value selects status 0.
					if ((int)msgContent == 0)
					{
						tableItem.m_screenStatus = 1;
					}
					else
					{
						tableItem.m_screenStatus = 0;
					}
				}
				break;
			}
			default:
				return;
			}
		}
		
		/// <summary>
		/// Decodes one server message by type into table and player state; many fields pack several
		/// values into bit ranges that are split with shifts and masks.
		/// </summary>
		public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
		{
			BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
			BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;
			BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
			switch (iMsgType)
			{
			case 2:
			{
				int iOffset = 0;
				// The ref overload advances iOffset past the login header, so the fish records
				// that follow are read from there.
				UdpLoginResDef udpLoginResDef = XConvert.ToObject<UdpLoginResDef>(pMsg, ref iOffset);
				// The low 2 bits hold the result and the bits above hold the toll gate id, e.g. 13
				// (binary 1101) gives result 1 and gate 3; a result of 0 ends the session with an
				// exit box.
				int iResult = (int)(udpLoginResDef.cResutAndTGID & 3);
				if (iResult == 0)
				{
					Debug.Log("cResult:" + iResult);
					BY_MessageBoxPanel.Instance.ExitBox("登陆失败，请重新登入", new MessageCallBack(GamePlatform.Instance().LeaveGameToLobby));
					return;
				}
				myPlay.m_bUdpLoginSuccess = true;
				myPlay.m_iLotteryLeijiMoney = udpLoginResDef.iLotteryLeijiMoney;
				myPlay.m_iTodayLotteryLeftCnt = (int)udpLoginResDef.cTodayLotteryLeftCnt;
				myPlay.m_iFreeEquipID = (int)udpLoginResDef.usFreeEquipID;
				myPlay.m_iFreeEquipLeftTime = (int)udpLoginResDef.usFreeEquipLeftTime;
				myPlay.m_iFreeEquipGetTime = (int)udpLoginResDef.usFreeEquipTotalTime;
				tableItem.m_iTollGateId = (int)(udpLoginResDef.cResutAndTGID >> 2);
				// Low 8 bits are the swatch id and the higher bits the lineup id, e.g. 0x0305
				// gives swatch 5 and lineup 3.
				tableItem.m_iRandSwatchId = (int)(udpLoginResDef.cTGSwatchAndLineup & 255);
				tableItem.m_iLineupId = (int)(udpLoginResDef.cTGSwatchAndLineup >> 8);
				tableItem.m_iServerFrameIndex = (int)udpLoginResDef.iTGNowFrameIndex;
				Debug.Log(string.Concat(new object[]
				{
					"m_iRandSwatchId:",
					tableItem.m_iRandSwatchId,
					" m_iLineupId:",
					tableItem.m_iLineupId,
					" m_iTollGateId:",
					tableItem.m_iTollGateId
				}));
				// Low 6 bits give the fish count (0 to 63) and bits 6 to 15 the expected message
				// length (0 to 1023); e.g. 12805 = 200 << 6 | 5 means 5 fish in a 200-byte
				// message.
				int iFishNum = (int)(udpLoginResDef.cFishNumDataLen & 63);
				int iMsgLen = (int)(udpLoginResDef.cFishNumDataLen >> 6 & 1023);
				// A declared length that differs from the received length is treated as a failed
				// login, and no fish are read.
				if (iMsgLen != iLen)
				{
					BY_MessageBoxPanel.Instance.ExitBox("登陆失败，请重新登入", new MessageCallBack(GamePlatform.Instance().LeaveGameToLobby));
					return;
				}
				// A positive remaining duplicate time means the player joins a running duplicate
				// mode; the whole swatch/lineup field equal to exactly 1 selects type 2 with the
				// world boss, and any other value selects type 1.
				if (udpLoginResDef.cDupLeftTime > 0)
				{
					if (udpLoginResDef.cTGSwatchAndLineup == 1)
					{
						tableItem.m_iDupType = 2;
						tableItem.m_iWorldBoss = 1;
					}
					else
					{
						tableItem.m_iDupType = 1;
						tableItem.m_iWorldBoss = 0;
					}
					tableItem.m_iDupLeftTime = (int)udpLoginResDef.cDupLeftTime;
					tableItem.m_screenStatus = 2;
				}
				int objectSize = XConvert.GetObjectSize<UdpFishInTollGateDef>();
				int iFishOffset = 0;
				// The entry lists are cleared before refilling, so fish from an earlier login
				// never mix with this one.
				tableItem.m_iEnterMainIDs.Clear();
				tableItem.m_iEnterSubIDs.Clear();
				tableItem.m_lisEnterFishCreateInfo.Clear();
				for (int i = 0; i < iFishNum; i++)
				{
					// Each fish record starts at a fixed stride after the header; iOffset is the
					// header size returned by the first read, so records are read at iOffset,
					// iOffset + size, iOffset + 2*size and so on.
					iFishOffset = iOffset + i * objectSize;
					// A record that would run past the end of the buffer ends the loop early, so
					// fewer fish than the header count may be stored.
					if (iFishOffset + objectSize > pMsg.Length)
					{
						break;
					}
					UdpFishInTollGateDef udpFishInTollGateDef = XConvert.ToObject<UdpFishInTollGateDef>(pMsg, ref iFishOffset);
					LogicSpeFishCreateInfo logicSpeFishCreateInfo = new LogicSpeFishCreateInfo();
					// The main id is the bits from 12 up and the fish type the low 11 bits; bit 11
					// marks a scripted group, and then the type is forced to 100.
					logicSpeFishCreateInfo.iFishMainID = (int)(udpFishInTollGateDef.iMainIDAndFishType >> 12);
					logicSpeFishCreateInfo.iFishType = (int)(udpFishInTollGateDef.iMainIDAndFishType & 2047u);
					logicSpeFishCreateInfo.iMultiFlag = udpFishInTollGateDef.iMultiFishFlag;
					// Bit 31 is the cycle flag and the low 15 bits the creation frame (0 to
					// 32767); bits 15 to 30 are the track id unless the fish is a scripted group.
					logicSpeFishCreateInfo.bCycle = Convert.ToBoolean(udpFishInTollGateDef.iTrackAndExtra >> 31 & 1u);
					logicSpeFishCreateInfo.iCreateFrame = (int)(udpFishInTollGateDef.iTrackAndExtra & 32767u);
					if (Convert.ToBoolean(udpFishInTollGateDef.iMainIDAndFishType >> 11 & 1u))
					{
						logicSpeFishCreateInfo.iFishType = 100;
						// For a scripted group the script id comes from the high 16 bits of the
						// script field instead of the track bits.
						logicSpeFishCreateInfo.iTrackOrScript = (int)(udpFishInTollGateDef.iScriptAndExtra >> 16);
					}
					else
					{
						logicSpeFishCreateInfo.iTrackOrScript = (int)(udpFishInTollGateDef.iTrackAndExtra >> 15 & 65535u);
					}
					// The entry track id is always the low 16 bits of the script field, whichever
					// branch ran above.
					logicSpeFishCreateInfo.iEnterTrackID = (int)(udpFishInTollGateDef.iScriptAndExtra & 65535u);
					logicSpeFishCreateInfo.iCarrySkill = udpFishInTollGateDef.cCarrySkill;
					tableItem.m_lisEnterFishCreateInfo.Add(logicSpeFishCreateInfo);
				}
				// DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds; stepping
				// back 50 ms per server frame puts the start time at frame 0, e.g. frame 200 moves
				// it 10000 ms earlier.
				tableItem.m_iTollGateStartTime = DateTime.UtcNow.Ticks / 10000L;
				tableItem.m_iTollGateStartTime -= (long)((int)udpLoginResDef.iTGNowFrameIndex * 50);
				BY_GlobalData.g_bLoginSuccess = true;
				break;
			}
			case 3:
			{
				// Each heartbeat updates the server frame and answers with a message of type 42,
				// the same type that case 42 decodes as a CurrentPlayerLevel.
				UdpHeartBeatNoticeDef udpHeartBeatNoticeDef = XConvert.ToObject<UdpHeartBeatNoticeDef>(pMsg);
				tableItem.m_iServerFrameIndex = (int)udpHeartBeatNoticeDef.iFrameInServer;
				CurrentPlayerLevel currentPlayerLevel = new CurrentPlayerLevel();
				currentPlayerLevel.cMsgType = 42;
				DispatcherUtil.SendMsg(42, currentPlayerLevel, globalParam.m_strFishChildKey);
				break;
			}
			case 8:
			{
				UdpTollGateNoticeDef udpTollGateNoticeDef = XConvert.ToObject<UdpTollGateNoticeDef>(pMsg);
				// Low 2 bits are the show-effect code and the bits above the new toll gate id;
				// effect 0 only sets screen status 1, and any other value also restarts the gate
				// clock at now with frame 0.
				byte b = (byte)(udpTollGateNoticeDef.cShowEffect & 3);
				if (b == 0)
				{
					tableItem.m_screenStatus = 1;
				}
				else
				{
					tableItem.m_screenStatus = 0;
					tableItem.m_iTollGateStartTime = DateTime.UtcNow.Ticks / 10000L;
					tableItem.m_iServerFrameIndex = 0;
				}
				tableItem.m_iTollGateId = (int)(udpTollGateNoticeDef.cShowEffect >> 2);
				Debug.Log(string.Concat(new object[]
				{
					"UDP_TOLL_GATE_NOTICE_MSG cEffect:",
					b,
					"  TollGateID:",
					tableItem.m_iTollGateId,
					" time:",
					DateTime.UtcNow.Ticks / 10000L / 1000L
				}));
				tableItem.m_iRandSwatchId = (int)(udpTollGateNoticeDef.cTGSwatchAndLineup & 255);
				tableItem.m_iLineupId = (int)(udpTollGateNoticeDef.cTGSwatchAndLineup >> 8);
				tableItem.m_iEnterMainIDs.Clear();
				tableItem.m_iEnterSubIDs.Clear();
				// A pending influence delay is dropped at a gate change and the queued coefficient
				// becomes the current one.
				if (tableItem.m_iDelayInfluenceTime > 0)
				{
					tableItem.m_iDelayInfluenceTime = 0;
					tableItem.m_iCurInfluenceCoefficient = tableItem.m_iNextInfluenceCoefficient;
				}
				break;
			}
			case 21:
			{
				// Only the fields of the last created special fish are overwritten, so whatever
				// reads m_lastSpeFishCreate sees just the newest notice.
				SpeFishCreateNoticeDef speFishCreateNoticeDef = XConvert.ToObject<SpeFishCreateNoticeDef>(pMsg);
				tableItem.m_lastSpeFishCreate.iCreateFrame = speFishCreateNoticeDef.iCreateFrame;
				tableItem.m_lastSpeFishCreate.iTrackOrScript = (int)speFishCreateNoticeDef.iTrackOrScript;
				tableItem.m_lastSpeFishCreate.iFishType = (int)speFishCreateNoticeDef.sFishType;
				tableItem.m_lastSpeFishCreate.iFishMainID = (int)speFishCreateNoticeDef.iMainID;
				tableItem.m_lastSpeFishCreate.iMultiFlag = speFishCreateNoticeDef.iMultiFishFlag;
				tableItem.m_lastSpeFishCreate.iCarrySkill = speFishCreateNoticeDef.cCarrySkill;
				// For a group fish the script id is the high 16 bits and the type is forced to
				// 100; otherwise the low 16 bits are the track and the high 16 bits the entry
				// track.
				if (speFishCreateNoticeDef.cIfGroupFish == 1)
				{
					tableItem.m_lastSpeFishCreate.iTrackOrScript = (int)(speFishCreateNoticeDef.iTrackOrScript >> 16 & 65535u);
					tableItem.m_lastSpeFishCreate.iFishType = 100;
				}
				else
				{
					tableItem.m_lastSpeFishCreate.iTrackOrScript = (int)(speFishCreateNoticeDef.iTrackOrScript & 65535u);
					tableItem.m_lastSpeFishCreate.iEnterTrackID = (int)(speFishCreateNoticeDef.iTrackOrScript >> 16);
				}
				int iLifeTime = 0;
				// Bit 7 of the life byte says the fish has a limited life; the low 7 bits count
				// units of 20, e.g. 0x85 gives 5 * 20 = 100, stored by main id and replacing any
				// earlier entry for that fish.
				if ((speFishCreateNoticeDef.cFishLifeTime >> 7 & 1) == 1)
				{
					LogicSpeLifeInfo logicSpeLifeInfo = new LogicSpeLifeInfo();
					logicSpeLifeInfo.iMainID = speFishCreateNoticeDef.iMainID;
					logicSpeLifeInfo.iFishLeftTime = (int)(speFishCreateNoticeDef.cFishLifeTime & 127) * 20;
					tableItem.m_dicLogicSpeLife[logicSpeLifeInfo.iMainID] = logicSpeLifeInfo;
					iLifeTime = logicSpeLifeInfo.iFishLeftTime;
				}
				Debug.Log(string.Concat(new object[]
				{
					"Create spe fish iFishType:",
					tableItem.m_lastSpeFishCreate.iFishType,
					" script:",
					tableItem.m_lastSpeFishCreate.iTrackOrScript,
					" mainID:",
					tableItem.m_lastSpeFishCreate.iFishMainID,
					" life:",
					iLifeTime
				}));
				if (speFishCreateNoticeDef.cCycle == 0)
				{
					tableItem.m_lastSpeFishCreate.bCycle = false;
					break;
				}
				tableItem.m_lastSpeFishCreate.bCycle = true;
				break;
			}
			case 24:
			{
				UsePropReq usePropReq = XConvert.ToObject<UsePropReq>(pMsg);
				// The high 4 bits of cPosResult are the seat and the low 4 bits the result; only
				// replies for the local player's seat are handled, and only result 0 uses one
				// prop.
				if ((int)(usePropReq.cPosResult >> 4) == myPlay.m_iTableNumExtra)
				{
					myPlay.m_activeTime = DateTime.UtcNow.Ticks / 10000L;
					myPlay.m_bAlreadyUsePropReq = false;
					if ((usePropReq.cPosResult & 15) == 0)
					{
						myPlay.UseProp((int)usePropReq.iPropID, 1);
						// After a successful use, a newPlayerTask event (6, prop id, 1) is raised
						// and the prop's cooldown is set from BY_PropManage.
						InsideMsgUtil.SendInsideMsg("newPlayerTask", new object[]
						{
							6,
							(int)usePropReq.iPropID,
							1
						}, globalParam.m_strFishChildKey);
						myPlay.m_dicPropCDTime[(int)usePropReq.iPropID] = BY_PropManage.GetPropUseCDTime((int)usePropReq.iPropID);
					}
				}
				break;
			}
			case 25:
				// Message type 25 is accepted and ignored.
				break;
			case 31:
			{
				FishAttackNoticeDef fishAttackNoticeDef = XConvert.ToObject<FishAttackNoticeDef>(pMsg);
				// Low 4 bits of cAttackPos are the seat and bit 4 is the track-attack flag.
				tableItem.m_lastFishShotInfo.cAttackPos = (byte)(fishAttackNoticeDef.cAttackPos & 15);
				tableItem.m_lastFishShotInfo.cShotID = fishAttackNoticeDef.cShotID;
				tableItem.m_lastFishShotInfo.cShotType = fishAttackNoticeDef.cShotType;
				// iFishInfo packs the main id in the bits from 13 up, the fish type in bits 6 to
				// 12 (0 to 127) and the sub id in the low 6 bits (0 to 63).
				tableItem.m_lastFishShotInfo.iMainID = (int)(fishAttackNoticeDef.iFishInfo >> 13);
				tableItem.m_lastFishShotInfo.iFishType = (int)(fishAttackNoticeDef.iFishInfo >> 6 & 127u);
				tableItem.m_lastFishShotInfo.iSubID = (int)(fishAttackNoticeDef.iFishInfo & 63u);
				if ((fishAttackNoticeDef.cAttackPos & 16) > 0)
				{
					tableItem.m_lastFishShotInfo.bTrackAttack = true;
				}
				else
				{
					tableItem.m_lastFishShotInfo.bTrackAttack = false;
				}
				Debug.Log(string.Concat(new object[]
				{
					tableItem.m_lastFishShotInfo.iMainID,
					" UDP_FISH_ATTACK_NOTICE fishType:",
					tableItem.m_lastFishShotInfo.iFishType,
					" attackPos:",
					tableItem.m_lastFishShotInfo.cAttackPos,
					" shotID:",
					fishAttackNoticeDef.cShotID,
					" track:",
					tableItem.m_lastFishShotInfo.bTrackAttack,
					" shotType:",
					tableItem.m_lastFishShotInfo.cShotType
				}));
				break;
			}
			case 36:
			{
				Debug.Log("UDP_MELEE_ATTACK_NOTICE");
				UdpMeleeAttackDef udpMeleeAttackDef = XConvert.ToObject<UdpMeleeAttackDef>(pMsg);
				LogicMeleeFishAttack logicMeleeFishAttack = new LogicMeleeFishAttack();
				logicMeleeFishAttack.sMainID = udpMeleeAttackDef.sMainID;
				logicMeleeFishAttack.cIntervalTime = udpMeleeAttackDef.cIntervalTime;
				logicMeleeFishAttack.cFishType = udpMeleeAttackDef.usFishType;
				logicMeleeFishAttack.cFishNum = udpMeleeAttackDef.cFishNum;
				logicMeleeFishAttack.cChangeNum = udpMeleeAttackDef.cChangeNum;
				// The seat index from the packet is range-checked before the attack is queued on
				// that player.
				if (BY_GameUdpTollGateCommand.IsValidPlayerPos(tableItem, (int)udpMeleeAttackDef.cPos))
				{
					(tableItem.m_ArrSPlayers[(int)udpMeleeAttackDef.cPos] as BY_GamePlayerNode).m_lisMeleeAttack.Add(logicMeleeFishAttack);
				}
				break;
			}
			case 41:
			{
				Debug.Log("UDP_BOSS_APPEAR_NOTICE" + DateTime.UtcNow.Ticks / 10000L / 1000L);
				int iOffset = 0;
				// The header is read with a ref offset, so each BossDetail is read in turn from
				// where the previous one ended.
				BossAppearNotice bossAppearNotice = XConvert.ToObject<BossAppearNotice>(pMsg, ref iOffset);
				tableItem.m_lastBossCreateInfo.cStoryId = bossAppearNotice.cStoryId;
				tableItem.m_lastBossCreateInfo.creates.Clear();
				Debug.Log("boss num:" + bossAppearNotice.cNum);
				Debug.Log("pMsgLen:" + pMsg.Length);
				int bossDetailSize = XConvert.GetObjectSize<BossDetail>();
				for (int j = 0; j < (int)bossAppearNotice.cNum; j++)
				{
					// Stops before a detail that would overrun the buffer, so at most the count in
					// the header and never more than the bytes allow are stored.
					if (iOffset + bossDetailSize > pMsg.Length)
					{
						break;
					}
					BossDetail bossDetail = XConvert.ToObject<BossDetail>(pMsg, ref iOffset);
					LogicSpeFishCreateInfo logicSpeFishCreateInfo2 = new LogicSpeFishCreateInfo();
					// Boss entries are always cyclic, start at frame 0 and carry no multi-fish
					// flag.
					logicSpeFishCreateInfo2.bCycle = true;
					logicSpeFishCreateInfo2.iCreateFrame = 0;
					logicSpeFishCreateInfo2.iFishMainID = (int)bossDetail.iMainID;
					logicSpeFishCreateInfo2.iFishType = (int)bossDetail.iFishType;
					logicSpeFishCreateInfo2.iMultiFlag = 0u;
					logicSpeFishCreateInfo2.iTrackOrScript = (int)bossDetail.iTrackID;
					tableItem.m_lastBossCreateInfo.creates.Add(logicSpeFishCreateInfo2);
					Debug.Log(logicSpeFishCreateInfo2.iFishType);
					Debug.Log(logicSpeFishCreateInfo2.iTrackOrScript);
				}
				// Screen status 2 is also what the duplicate-mode start and the duplicate branch
				// of the login set.
				tableItem.m_screenStatus = 2;
				break;
			}
			case 42:
			{
				CurrentPlayerLevel playerLevelNotice = XConvert.ToObject<CurrentPlayerLevel>(pMsg);
				// For the local seat the old level is kept so that level-ups can be detected;
				// other seats only get their level and experience copied.
				if (playerLevelNotice.cPlayerPos == myPlay.m_iTableNumExtra)
				{
					int oldExpLevel = myPlay.m_iCurExpLevel;
					int newExpLevel = playerLevelNotice.iPlayerLevel;
					myPlay.m_iCurExpLevel = newExpLevel;
					myPlay.m_iCurExpValue = playerLevelNotice.iPlayerExp;
					// The gift tip shows only when the level rises to a multiple of 5 and the
					// profile flag is 1, e.g. 9 to 10 shows it, while a notice repeating level 10
					// does not.
					if (newExpLevel > oldExpLevel && newExpLevel % 5 == 0 && BY_VersionProfiles.m_iShowLevelGift == 1)
					{
						InsideMsgUtil.SendInsideMsg("subTipsShow", new object[]
						{
							"经验等级达" + newExpLevel + "级，可领超值等级礼包",
							Vector3.zero
						}, globalParam.m_strFishChildKey);
					}
					// Reaching level 17 in a room with bet value 2 or less shows a main tip
					// instead.
					if (newExpLevel == 17 && tableItem.m_iBetValue <= 2)
					{
						BY_TipsPanel.Instance.DisplayMainTips("无法在此房间获得经验,请前往高级房间");
					}
				}
				else if (BY_GameUdpTollGateCommand.IsValidPlayerPos(tableItem, (int)playerLevelNotice.cPlayerPos) && tableItem.m_ArrSPlayers[(int)playerLevelNotice.cPlayerPos] != null)
				{
					(tableItem.m_ArrSPlayers[(int)playerLevelNotice.cPlayerPos] as BY_GamePlayerNode).m_iCurExpLevel = playerLevelNotice.iPlayerLevel;
					(tableItem.m_ArrSPlayers[(int)playerLevelNotice.cPlayerPos] as BY_GamePlayerNode).m_iCurExpValue = playerLevelNotice.iPlayerExp;
				}
				break;
			}
			case 44:
			{
				ElectricFishNotice electricFishNotice = XConvert.ToObject<ElectricFishNotice>(pMsg);
				Debug.Log("BY_GameUdpMsgType.UDP_ElECTRIC_FISH_NOTI pos:" + (int)electricFishNotice.cPos);
				// The bomb fish type is set on any valid, occupied seat, the local one included.
				if (BY_GameUdpTollGateCommand.IsValidPlayerPos(tableItem, (int)electricFishNotice.cPos) && tableItem.m_ArrSPlayers[(int)electricFishNotice.cPos] != null)
				{
					(tableItem.m_ArrSPlayers[(int)electricFishNotice.cPos] as BY_GamePlayerNode).m_iBombFishType = 85;
				}
				// The chain effect is built only for other players' shots; iFish holds the main id
				// in its high 24 bits and the sub id in its low 8 bits.
				if (electricFishNotice.cPos != myPlay.m_iTableNumExtra)
				{
					uint iMainID = electricFishNotice.iFish >> 8 & 16777215u;
					uint iSubID = electricFishNotice.iFish & 255u;
					Debug.Log(string.Concat(new object[]
					{
						"mainID:",
						iMainID,
						" subID:",
						iSubID,
						" he:",
						electricFishNotice.iFish
					}));
					List<BY_FishShotBase> fishShots = BY_GameContain.Instance().GetFishShots();
					foreach (BY_FishShotBase fishShot in fishShots)
					{
						// Only the first electric shot whose main and sub ids both match is
						// initialised, then the search stops.
						if (fishShot.m_iMainID == (long)((ulong)iMainID) && fishShot.m_iSubID == (long)((ulong)iSubID) && fishShot.GetFishShotType() == BY_GameGlobalParam.FishShotType.FS_ELECTRIC_SHOT)
						{
							BY_ElectricEelShot eelShot = (BY_ElectricEelShot)fishShot;
							eelShot.InitEleFishes(electricFishNotice.iAttackedFish);
							break;
						}
					}
				}
				break;
			}
			case 48:
			{
				DupModelStartDef dupModelStartDef = XConvert.ToObject<DupModelStartDef>(pMsg);
				Debug.Log("UDP_DUP_MODEL_START time:" + dupModelStartDef.iDupLastTime);
				tableItem.m_iDupType = (int)dupModelStartDef.cDupType;
				tableItem.m_screenStatus = 2;
				tableItem.m_iDupLeftTime = (int)dupModelStartDef.iDupLastTime;
				// Duplicate type 2 starts a world boss round, which resets the rank and bomb money
				// totals and sets toll gate 1; other types clear the boss frame and flag.
				if (tableItem.m_iDupType == 2)
				{
					tableItem.m_iTollGateId = 1;
					tableItem.m_iMyWorldBossRankNum = 0;
					tableItem.m_iMyWorldBossBombMoney = 0;
					tableItem.m_iTotalWorldBossBombMoney = 0;
					tableItem.m_lisWorldBossRankInfo.Clear();
					tableItem.m_iDupBossFrame = (int)dupModelStartDef.iWorldBossFrame;
					tableItem.m_iWorldBoss = 1;
				}
				else
				{
					tableItem.m_iDupBossFrame = 0;
					tableItem.m_iWorldBoss = 0;
				}
				// Shooting stays off until a round notice (type 50) or the mode end (type 49)
				// turns it back on.
				myPlay.m_bPlayerCanShot = false;
				break;
			}
			case 49:
				Debug.Log("UDP_DUP_MODEL_END");
				myPlay.m_bPlayerCanShot = true;
				tableItem.m_iDupLeftTime = 0;
				tableItem.m_iDupBossFrame = 0;
				tableItem.m_iDupType = 0;
				// Ending the mode clears the duplicate state and returns to screen status 1.
				tableItem.m_screenStatus = 1;
				break;
			case 50:
			{
				DupFishRoundNotiDef dupFishRoundNotiDef = XConvert.ToObject<DupFishRoundNotiDef>(pMsg);
				Debug.Log(string.Concat(new object[]
				{
					"UDP_DUP_FISH_ROUND_NOTICE round:",
					(int)dupFishRoundNotiDef.cCurRound,
					" clear:",
					(int)dupFishRoundNotiDef.cClearFish,
					" iLastTime:",
					dupFishRoundNotiDef.iLastTime
				}));
				// Each round notice only re-enables shooting; its round and time fields are just
				// logged.
				myPlay.m_bPlayerCanShot = true;
				break;
			}
			case 54:
			{
				FishStatusDisappearNoticeDef fishStatusDisappearNoticeDef = XConvert.ToObject<FishStatusDisappearNoticeDef>(pMsg);
				tableItem.m_fishSpeStatusData.RemoveFishSpeStatus(fishStatusDisappearNoticeDef);
				break;
			}
			case 55:
			{
				FishStatusAppearNoticeDef fishStatusAppearNoticeDef = XConvert.ToObject<FishStatusAppearNoticeDef>(pMsg);
				tableItem.m_fishSpeStatusData.AddFishSpeStatus(fishStatusAppearNoticeDef);
				break;
			}
			case 102:
			{
				// The forbidden list is rebuilt from each notice, and entries of 0 are skipped as
				// empty slots.
				tableItem.m_lisForbidRandSwitchFishType.Clear();
				ForbidRandSwatchCreateFish forbidRandSwatchCreateFish = XConvert.ToObject<ForbidRandSwatchCreateFish>(pMsg);
				for (int l = 0; l < forbidRandSwatchCreateFish.usFishType.Length; l++)
				{
					int iFishType = forbidRandSwatchCreateFish.usFishType[l];
					if (iFishType > 0)
					{
						tableItem.m_lisForbidRandSwitchFishType.Add(iFishType);
					}
				}
				break;
			}
			case 103:
				Debug.Log("UDP_CLEAR_FORBID_RANDSWATCH_CREATE_FISH_NOTICE");
				tableItem.m_lisForbidRandSwitchFishType.Clear();
				break;
			case 104:
			{
				int iOffset = 0;
				// The list is cleared and refilled from a header-declared count, and the loop
				// stops early if the buffer can't hold another record.
				tableItem.m_lisGlobalPlayerNumFishType.Clear();
				PlayerNumInfluenceFishType playerNumInfluenceFishType = XConvert.ToObject<PlayerNumInfluenceFishType>(pMsg, ref iOffset);
				int influenceInfoSize = XConvert.GetObjectSize<InfulenceFishDataInfo>();
				for (int k = 0; k < (int)playerNumInfluenceFishType.usFishTypeNum; k++)
				{
					if (iOffset + influenceInfoSize > pMsg.Length)
					{
						break;
					}
					InfulenceFishDataInfo infulenceFishDataInfo = XConvert.ToObject<InfulenceFishDataInfo>(pMsg, ref iOffset);
					tableItem.m_lisGlobalPlayerNumFishType.Add((int)infulenceFishDataInfo.cFishType);
				}
				break;
			}
			case 112:
			{
				BetValueInfoNotice betValueInfoNotice = XConvert.ToObject<BetValueInfoNotice>(pMsg);
				tableItem.m_iBetValue = (int)betValueInfoNotice.cBetValue;
				tableItem.m_iMinGunLev = (int)betValueInfoNotice.cMinGunLev;
				tableItem.m_iMaxGunLev = (int)betValueInfoNotice.cMaxGunLev;
				tableItem.m_iLotteryLevel = (int)betValueInfoNotice.cLotteryLev;
				tableItem.m_bShowLottery = (betValueInfoNotice.cShowLottery > 0);
				// The server time is stored together with the local millisecond clock at receipt,
				// so later code can work out the current server time from the elapsed local time.
				BY_GlobalData.g_iServerTime = (int)betValueInfoNotice.iServerTime;
				BY_GlobalData.g_iLastSynServerTime = DateTime.UtcNow.Ticks / 10000L;
				Debug.Log(string.Concat(new object[]
				{
					"Room Gun Level Limit min:",
					tableItem.m_iMinGunLev,
					" max:",
					tableItem.m_iMaxGunLev,
					" betValue:",
					tableItem.m_iBetValue,
					" serverTime:",
					BY_GlobalData.g_iServerTime
				}));
				// Prices and skill-stone counts are stored under fixed item and skill ids,
				// overwriting any previous values.
				tableItem.m_dicPriceMap[364] = (int)betValueInfoNotice.cShendengPrice;
				tableItem.m_dicPriceMap[369] = (int)betValueInfoNotice.c99GunPrice;
				tableItem.m_dicPriceMap[323] = (int)betValueInfoNotice.cSkillStonePrice;
				tableItem.m_dicSkillStoneMap[102] = (int)betValueInfoNotice.cSpeedSkillStone;
				tableItem.m_dicSkillStoneMap[101] = (int)betValueInfoNotice.cViolentSkillStone;
				tableItem.m_dicSkillStoneMap[106] = (int)betValueInfoNotice.cBloodSkillSkillStone;
				tableItem.m_dicSkillStoneMap[107] = (int)betValueInfoNotice.cLockSkillStone;
				tableItem.m_dicSkillStoneMap[103] = (int)betValueInfoNotice.cIceSkillStone;
				BY_GamePlayerNode.m_iBloodLowerLimit = (int)betValueInfoNotice.cMiniHPValue;
				// The lottery is marked open only if at least one entry maps to a known room, and
				// the room map is rebuilt from scratch.
				tableItem.m_bLotteryOpen = false;
				tableItem.m_dicRoomLotteryMap.Clear();
				for (int m = 0; m < betValueInfoNotice.iLotteryRoomMoney.Length; m++)
				{
					// Each entry holds the bet value in its high 8 bits and the required amount in
					// its low 24 bits, e.g. 0x05000064 gives bet 5 and amount 100.
					uint id = betValueInfoNotice.iLotteryRoomMoney[m] >> 24;
					RoomAttribute roomConfByBet = BY_RoomProfiles.GetRoomConfByBet((int)id);
					if (roomConfByBet != null)
					{
						tableItem.m_bLotteryOpen = true;
						uint iNeedLeijiMoney = betValueInfoNotice.iLotteryRoomMoney[m] & 16777215u;
						tableItem.m_dicRoomLotteryMap[roomConfByBet.m_iRoomID] = new RoomLotteryInfo();
						tableItem.m_dicRoomLotteryMap[roomConfByBet.m_iRoomID].iNeedLeijiMoney = (int)iNeedLeijiMoney;
						// Only the room that matches the current room type sets the static lottery
						// maximum.
						if (roomConfByBet.m_iRoomID == (int)globalParam.m_iRoomType)
						{
							BY_GamePlayerNode.m_iLotteryLeijiMoneyMax = iNeedLeijiMoney;
						}
						// Six prize entries per room come from the array picked by the entry
						// index: 0 to 3 use arrays 1 to 4 and any later index uses array 5; each
						// holds the prop id in its high 12 bits and the count in its low 20 bits.
						for (int n = 0; n < 6; n++)
						{
							uint item = 0u;
							uint item2 = 0u;
							if (m == 0)
							{
								item = betValueInfoNotice.iLotteryPropIDNum1[n] >> 20;
								item2 = (betValueInfoNotice.iLotteryPropIDNum1[n] & 1048575u);
							}
							else if (m == 1)
							{
								item = betValueInfoNotice.iLotteryPropIDNum2[n] >> 20;
								item2 = (betValueInfoNotice.iLotteryPropIDNum2[n] & 1048575u);
							}
							else if (m == 2)
							{
								item = betValueInfoNotice.iLotteryPropIDNum3[n] >> 20;
								item2 = (betValueInfoNotice.iLotteryPropIDNum3[n] & 1048575u);
							}
							else if (m == 3)
							{
								item = betValueInfoNotice.iLotteryPropIDNum4[n] >> 20;
								item2 = (betValueInfoNotice.iLotteryPropIDNum4[n] & 1048575u);
							}
							else
							{
								item = betValueInfoNotice.iLotteryPropIDNum5[n] >> 20;
								item2 = (betValueInfoNotice.iLotteryPropIDNum5[n] & 1048575u);
							}
							tableItem.m_dicRoomLotteryMap[roomConfByBet.m_iRoomID].lisPropID.Add(item);
							tableItem.m_dicRoomLotteryMap[roomConfByBet.m_iRoomID].lisPropNum.Add(item2);
						}
					}
					else
					{
						Debug.Log("UDP_BET_VALUE_INFO_NOTICE roomInfo = null iBetValue=" + id);
					}
				}
				break;
			}
			}
		}
		
		/// <summary>
		/// True when iPos indexes m_ArrSPlayers; negative or too-large seats from a packet are
		/// rejected before they are used as an index.
		/// </summary>
		private static bool IsValidPlayerPos(BY_GameTableItem tableItem, int iPos)
		{
			return iPos >= 0 && iPos < tableItem.m_ArrSPlayers.Length;
		}
		
		/// <summary>
		/// Each call advances the special-status timers and runs the login countdown; the 20-call
		/// delay is counted in calls to this method.
		/// </summary>
		public void UpdateFiftyMs()
		{
			BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
			BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
			BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;
			tableItem.m_fishSpeStatusData.Update();
			// The countdown runs only after a link success and stops at 0, so the login request is
			// sent on exactly the call that brings it from 1 to 0.
			if (this.m_bLinkSuccess && this.m_iCurDelaySendLoginReq > 0)
			{
				this.m_iCurDelaySendLoginReq--;
				if (this.m_iCurDelaySendLoginReq == 0)
				{
					UdpLoginReqDef udpLoginReqDef = new UdpLoginReqDef();
					udpLoginReqDef.iUserID = myPlay.m_iUserID;
					// The table number is sent minus one, so a table number of 1 is sent as 0.
					udpLoginReqDef.iTableID = (uint)(myPlay.m_iTableNum - 1);
					udpLoginReqDef.szUserToken = globalParam.m_strUserToken;
					DispatcherUtil.SendMsg(1, udpLoginReqDef, globalParam.m_strFishChildKey);
					Debug.Log("send udp login req");
					return;
				}
			}
		}
	}
}
