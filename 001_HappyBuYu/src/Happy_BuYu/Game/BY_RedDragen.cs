/*
 * Drives a boss whose shot type 14 is a timed fire sweep across the player row, while other
 * attacks go to the base. HandleAttack picks a sweep side from the body's yaw and starts attack_1.
 * AttackUpdate starts attack_2 and the fire effect when attack_1 ends, turns the body across 12
 * units of x, sends a hit message to the local player at the tick matching their seat, and returns
 * to swimming at tick 40. On screen status 2, HandleDrop collects gold and props into a list
 * instead of dropping them, and Destory sends that list with the killer's position. The class also
 * sends entry countdown tips and swaps to a death model.
 */
namespace Happy_BuYu.Game
{
	using UnityEngine;
	using Happy_BuYu.GlobalVO;
	using PokerUtil;
	using System.Collections.Generic;
	using PokerCommon;
	using PokerCommon.Util;

	public class BY_RedDragen : BY_DupBoss
	{
		public const string DUP_BOSS_KILLED = "DupBossKilled";
		private GameObject m_goEffAttack;
		private GameObject m_goEffAttackBefore;
		/// <summary>
		/// Total sweep length in attack ticks, counting attack_1.
		/// </summary>
		private const int m_iSweepAttackMaxTime = 40;
		private int m_iAttackTime1MaxTime;
		private Vector3 m_vecAttackArea = new Vector3(-6, -98, -5);
		private float fSwapLen = 12;
		private int m_iBurnDrection = 1;
		private int m_iLastPos;
		private List<DropPropInfo> m_lisDropInfo = new List<DropPropInfo>();
		private GameObject m_goNormalDummy;
		private GameObject m_goDeadDummy;
		private Animation m_DeadAnimation;

		public BY_RedDragen()
		{

		}

		public override bool SetFishInfo (FishGeneralInfo fishGeneralInfo)
		{
			Debug.Log("BY_RedDragen SetFishInfo fish:"+fishGeneralInfo.iFishType+" track:"+fishGeneralInfo.iTrackID);
			base.SetFishInfo (fishGeneralInfo);

			// Effects are looked up once and kept for later calls.
			if (m_goEffAttack == null) {
				m_goEffAttack = m_pFishBodyInfo.transform.Find("effc_atk").gameObject;
			}
			m_goEffAttack.SetActive(false);
			if (m_goEffAttackBefore == null) {
				m_goEffAttackBefore = m_pFishBodyInfo.transform.Find("effc_atk_before").gameObject;
			}
			m_goEffAttackBefore.SetActive(false);

			// attack_1 length at 40 ticks per second, rounded: a 0.5 s clip gives 20, which leaves
			// 40 - 20 = 20 ticks for the sweep itself.
			m_iAttackTime1MaxTime = (int)(m_pAnimation.GetClip("attack_1").length*40+0.5f);

			// Clears collected drops and the killer position from any earlier setup.
			m_lisDropInfo.Clear();
			m_iLastPos = 0;
			m_goNormalDummy = m_pFishBodyInfo.transform.FindChild(m_iFishType+"").FindChild(m_iFishType+"").gameObject;
			m_goNormalDummy.SetActive(true);
			m_goDeadDummy = TransforUtil.GetBone("102_dead", m_pFishBodyInfo.transform).gameObject;
			m_goDeadDummy.SetActive(false);
			m_DeadAnimation = m_goDeadDummy.animation;

			return true;
		}

		protected override void HandleAttack (int iTarget, int iShotId, int iShotType)
		{
			Debug.Log("BY_RedDragen HandleAttack iTarget:"+iTarget+" shotid:"+iShotId+" shotType:"+iShotType);
			if (iShotType == 14) {
				m_iShotID = iShotId;
				m_iShotType = iShotType;
				
				m_iAttackTimes = 0;
				PlayAnimation("attack_1");

				// A yaw above 180 sweeps in direction 1 starting from x -6; otherwise the sweep
				// runs in direction -1 from x +6. Flipping the sign keeps the field's magnitude.
				if(m_pFishBodyInfo.transform.localEulerAngles.y > 180)
				{
					m_iBurnDrection = 1;
					if(m_vecAttackArea.x>0)
					{
						m_vecAttackArea.x = -m_vecAttackArea.x;
					}
				}
				else
				{
					m_iBurnDrection = -1;
					if(m_vecAttackArea.x<0)
					{
						m_vecAttackArea.x = -m_vecAttackArea.x;
					}
				}
				// LookAt takes a world point, so the body turns to face the sweep start.
				m_pFishBodyInfo.transform.LookAt(m_vecAttackArea);

				InsideMsgUtil.SendInsideMsg(FISH_ATTACK, m_iFishType, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
			} else {
				base.HandleAttack(iTarget, iShotId, iShotType);
			}
		}

		protected override void AttackUpdate ()
		{
			// Attacks other than type 14 use the base update entirely.
			if (m_iShotType != 14) {
				base.AttackUpdate();
				return;
			}
			
			m_iAttackTimes++;
			
			if(m_iAttackTimes == m_iAttackTime1MaxTime)
			{
				PlayAnimation("attack_2");
				m_goEffAttack.SetActive(true);
			}
			else if(m_iAttackTimes > m_iAttackTime1MaxTime)
			{
				int iTime = m_iAttackTimes - m_iAttackTime1MaxTime;
				int iTotalTime = m_iSweepAttackMaxTime - m_iAttackTime1MaxTime;
				// Float math: with 20 sweep ticks, tick 10 in direction 1 gives 6, so the body
				// looks at x 0, the middle of the -6 to +6 range.
				float fAngle = m_iBurnDrection*fSwapLen*iTime/iTotalTime;
				m_pFishBodyInfo.transform.LookAt(m_vecAttackArea+new Vector3(fAngle, 0, 0));
				BY_GamePlayerNode player = (BY_GamePlayerNode)GDUtil.myPlay;
				if (player.m_iDisplayPos >= 0 && player.m_iDisplayPos < 4)
                {
                    // Seat p is hit at tick p*(T-1)/3+1 using integer division. For T 20, seats 0
                    // to 3 are hit at ticks 1, 7, 13 and 20; direction -1 reverses the order, so
                    // seat 3 is hit first.
                    if(((m_iBurnDrection == 1 && player.m_iDisplayPos * (iTotalTime - 1) / 3 + 1 == iTime) ||
                     (m_iBurnDrection == -1 && (3 - player.m_iDisplayPos) * (iTotalTime - 1) / 3 + 1 == iTime)))
                    {
                        FishShotHitGunDef fn = new FishShotHitGunDef();
                        fn.cMsgType = (int)MainGameMsgId.INNER_MSG_FISH_SHOT_HIT_PLANE;
                        // The shot ID is sent truncated to a byte.
                        fn.cShotID = (byte)m_iShotID;
                        fn.cIndex = 0;
                        DispatcherUtil.SendMsg((int)MainGameMsgId.INNER_MSG_FISH_SHOT_HIT_PLANE, fn, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
                    }
                }
			}
			
			// The sweep ends at tick 40 regardless of clip lengths.
			if(m_iAttackTimes >= m_iSweepAttackMaxTime)
			{
				m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
				PlayAnimation("swim0");
				m_goEffAttack.SetActive(false);
			}
		}

		protected override void EnterScreenUpdate ()
        {
			base.EnterScreenUpdate ();
            int iTime = m_bossAppearTrack.GetLeftFrame();
            // Every 60 frames while more than 10 remain, a tip shows the frames left divided by 20
            // and truncated: 120 frames shows 6.
            if (iTime > 10 && iTime % (int)(20 * 3.0f) == 0)
            {
                InsideMsgUtil.SendInsideMsg("tipsShow", "战斗即将开始 " + (int)(iTime / 20.0f), ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
            }
            else if (m_fishStatus == FishStatus.NORMAL_FISH_STATUS)
            {
                // Otherwise, once the status is normal, the start tip is sent on each such update.
                InsideMsgUtil.SendInsideMsg("tipsShow", "战斗开始", ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
            }
		}

		protected override void HandleDead (bool bMan, int iExtraMoney)
		{
			// The death span is computed once per fish type: 15 plus the dead0 length divided by
			// animation speed at 20 per second, rounded. A 2 s clip at speed 1 gives 55.
			if (!BY_FishBase.m_iTotalDeadTimes.ContainsKey (m_iFishType) && m_pAnimation != null) {
				BY_FishBase.m_iTotalDeadTimes [m_iFishType] = 15 + (int)(m_pAnimation.GetClip ("dead0").length * (1 / GetAnimationSpeed ()) * 20 + 0.5f);
			}

			base.HandleDead (bMan, iExtraMoney);

			// Swaps the normal model for the death model, which plays its own animation.
			if (m_goNormalDummy != null) {
				m_goNormalDummy.SetActive(false);
			}
			if (m_goDeadDummy != null) {
				m_goDeadDummy.SetActive(true);
				m_DeadAnimation.Play("eff_102_dead");
			}
		}

		protected override void HandleDrop (int iExtraMoney)
		{
			BY_GameTableItem tableItem = (BY_GameTableItem)GDUtil.tableItem;

			if (tableItem.m_screenStatus == 2) {
				BY_SupportContain.DoShake(2);

				// Gold is scaled by the current bet: m_iGold 10 plus extra 5 at bet 2 gives 30.
				int iTotalAddGold = (m_iGold + iExtraMoney) * tableItem.m_iBetValue;

				if (iTotalAddGold > 0) {
					DropPropInfo dropPropInfo = new DropPropInfo ();
					// Gold is stored as prop ID 0.
					dropPropInfo.iPropID = 0;
					dropPropInfo.iPropNum = iTotalAddGold;
					m_lisDropInfo.Add (dropPropInfo);
				}

				// The killer's position is kept for the message sent in Destory.
				m_iLastPos = tableItem.m_iLastPos;

				List<LogicFishDeadInfo> lisInfo = tableItem.m_lisLastDeadFishInfo;
				
				for (int index = 0; index < lisInfo.Count; ++index) {
					if (lisInfo[index].iMainID == m_iMainID && lisInfo[index].iSubID == m_iSubID) {
						// Only props with a positive ID and count from the first matching entry
						// are added.
						foreach (DropPropInfo propInfo in lisInfo[index].lisPropInfo) {
							if (propInfo.iPropID > 0 && propInfo.iPropNum > 0) {
								m_lisDropInfo.Add(propInfo);
							}
						}
						break;
					}
				}

				foreach (DropPropInfo info in m_lisDropInfo) {
					Debug.Log("Dup Drop id:"+info.iPropID+" num:"+info.iPropNum+" cid:"+info.iClickID);
				}
			} else {
				base.HandleDrop(iExtraMoney);
			}
		}

		protected override void Destory ()
		{
			base.Destory();

			// The message follows base cleanup and is skipped when nothing was collected, which is
			// the case whenever HandleDrop took the base path.
			if (m_lisDropInfo.Count > 0) {
				InsideMsgUtil.SendInsideMsg (DUP_BOSS_KILLED, new object[]{m_iLastPos, m_lisDropInfo}, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
			}
		}
	}
}
