/*
 * Implements three special fish. BY_CorsairBrand, on an attack request, picks a target point that
 * lies inside a 30-degree wedge ahead of, left of or right of its body. It then plays attack0
 * twice and, at tick 5 of each play, queues a shot through BY_GameContain. After SpeDead it stores
 * the killer and money, lets the base death update run, and pays the stored money when destroyed.
 * BY_CrownPufferKing starts change0 on setup and shows no appear effect. BY_ElectricEel, when a
 * player kills it, jitters and shoots at the killer's seat, then 40 ticks later plays dead0 and
 * pays out the props and gold it recorded at death.
 */
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
	/// <summary>
	/// A tracking fish whose attacks and death payout are driven by the tick counters and flags
	/// below.
	/// </summary>
	public class BY_CorsairBrand : BY_TrackFish
	{
		/// <summary>
		/// Holds seven fixed aim points. Type-3 shots scan all seven by index. Other shots use the
		/// target's display position times 2, so display positions 0 to 3 map to indices 0, 2, 4
		/// and 6.
		/// </summary>
		public static readonly Vector3[] m_vecAttackTarget = new Vector3[] { new Vector3(-0.99f, -98f, -8.36f),
			new Vector3(-0.61f, -98f, -8.36f), new Vector3(-0.30f, -98f, -8.36f), new Vector3(0.04f, -98f, -8.36f),
			new Vector3(0.42f, -98f, -8.36f), new Vector3(0.77f, -98f, -8.36f), new Vector3(1.15f, -98f, -8.36f) };
		
		/// <summary>
		/// Set by FishCanAttack and copied into every shot by ShotBullet.
		/// </summary>
		protected Vector3 m_v3AttackTarget = Vector3.zero;
		
		/// <summary>
		/// Holds the muzzles. Index 0 serves forward type-3 shots, 1 the left side and 2 the right
		/// side.
		/// </summary>
		protected GameObject[] m_arrBulletPos = new GameObject[3];
		
		/// <summary>
		/// Counts ticks within the current volley and is reset to 0 when each volley starts.
		/// </summary>
		protected int m_iAttackTimes;
		
		protected int m_iShotID;
		
		/// <summary>
		/// Holds a table index for type-3 shots or a seat display position otherwise, and is sent
		/// as the shot's iTarget.
		/// </summary>
		protected int m_iAttackTarget;
		
		protected int m_iShotType;
		
		protected int m_iBulletPosIndex;
		
		/// <summary>
		/// The tick within each volley at which the bullet is queued and the gunfire effect is
		/// shown.
		/// </summary>
		protected int m_iBulletAppearTime = 5;
		
		/// <summary>
		/// Marks whether the first or second volley is playing. AttackUpdate restarts attack0 once
		/// after volley 1.
		/// </summary>
		protected int m_iAttackNum;
		
		// 喷火效果.
		protected GameObject eff_103_gunfire_1;
		protected GameObject eff_103_gunfire_2;
		
		// 死亡相关.
		protected int m_iKillerID;
		protected int m_iTotalMoney;
		protected List<DropPropInfo> m_lisDropPropInfo = new List<DropPropInfo>();
		/// <summary>
		/// Only SpeDead sets this. It gates DeadUpdate and the payout in Destory.
		/// </summary>
		protected bool m_bDead;
		
		// 设置鱼的基本信息.
		public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
		{
			// The base result is ignored, so this override always returns true.
			base.SetFishInfo(fishGeneralInfo);
			
			// 改变游动速度.
			m_pAnimation["swim0"].speed = m_pAnimation["swim0"].speed / 10.0f;

			// The bone is looked up by the fish type number. Both gunfire objects must exist under
			// Dummy003/Dummy002, or FindChild yields null and the .gameObject access throws.
			Transform boneBranch = PokerUtil.TransforUtil.GetBone(m_iFishType + string.Empty, m_pFishBodyInfo.transform);
			eff_103_gunfire_1 = boneBranch.FindChild("Dummy003").FindChild("Dummy002").FindChild("eff_103_gunfire_1").gameObject;
			eff_103_gunfire_2 = boneBranch.FindChild("Dummy003").FindChild("Dummy002").FindChild("eff_103_gunfire_2").gameObject;
			// Both effects stay hidden until AttackUpdate shows one at the shot tick.
			eff_103_gunfire_1.gameObject.SetActive(false);
			eff_103_gunfire_2.gameObject.SetActive(false);
				
			// 设置发射子弹口.
			for (int i = 0; i < 3; i++)
			{
				// Looks for muzzle bones named bulletPos0 to bulletPos2 under the body.
				Transform oneGun = PokerUtil.TransforUtil.GetBone("bulletPos" + i, m_pFishBodyInfo.transform);
				if (null == oneGun)
				{
					// A missing muzzle gets an empty object at the body origin, so ShotBullet
					// always has a position to read.
					m_arrBulletPos[i] = new GameObject("bulletPos" + i);
					m_arrBulletPos[i].transform.parent = m_pFishBodyInfo.transform;
					m_arrBulletPos[i].transform.localPosition = Vector3.zero;
				}
				else
				{
					m_arrBulletPos[i] = oneGun.gameObject;
				}
			}
			
			// 计算射击动作时间.
			if (!BY_FishContain.m_iAttackTimeMax.ContainsKey(m_iFishType))
			{
				// Computed once per fish type and shared by every instance. For example, a 1.52 s
				// attack0 clip gives 1.52*20+0.5 = 30.9, which truncates to 30 ticks.
				BY_FishContain.m_iAttackTimeMax[m_iFishType] = (int)(m_pAnimation.GetClip("attack0").length * 20.0f + 0.5f);
			}
			
			// 死亡信息.
			m_iKillerID = 0;
			m_iTotalMoney = 0;
			m_lisDropPropInfo = new List<DropPropInfo>();
			m_bDead = false;

			m_bDeadShrink = false;
			
			return true;
		}
		
		public override bool AttackTargetCheck(int iTarget)
		{
			// Accepts 0 through 6, one value per entry of m_vecAttackTarget.
			if (iTarget < 0 || iTarget > 6)
			{
                return false;
            }
            return true;
        }
        //测量三角形面积
        private float TriangleArea(float v0x, float v0y, float v1x, float v1y, float v2x, float v2y) {
            // Shoelace formula: half the absolute cross-product sum, so the vertex order does not
            // matter.
            return Mathf.Abs((v0x * v1y + v1x * v2y + v2x * v0y - v1x * v0y - v2x * v1y - v0x * v2y) / 2);
        }
        //判定点在不在三角形内，多用于空间精准定位和碰撞检测算法开发中
        private bool IsINTriangle(Vector3 point, Vector3 v0, Vector3 v1, Vector3 v2) {
            // Reads only x and z, so the test runs on the horizontal plane and ignores height.
            float ax = point.x;
            float ay = point.z;
            float v0x = v0.x;
            float v0y = v0.z;
            float v1x = v1.x;
            float v1y = v1.z;
            float v2x = v2.x;
            float v2y = v2.z;
            float res = TriangleArea(v0x, v0y, v1x, v1y, v2x, v2y);
            float sub_res = TriangleArea(v0x, v0y, v1x, v1y, ax, ay) + TriangleArea(v0x, v0y, ax, ay, v2x, v2y) + TriangleArea(ax, ay, v1x, v1y, v2x, v2y);
            // The point is inside when the three sub-areas sum to the whole. With triangle
            // (0,0),(2,0),(0,2) of area 2, point (1,1) gives 1+1+0 = 2 and is inside, while (2,2)
            // gives 2+2+2 = 6 and is outside.
            if (Mathf.Abs(res - sub_res) <= 0.01f) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Chooses a muzzle and aim point and reports whether that point falls inside a wedge 15
        /// degrees either side of the chosen direction, 100 units long.
        /// </summary>
        protected bool FishCanAttack(int iTarget, int iShotId, int iShotType) {
            // Shot type 3 ignores iTarget and takes the first of the seven points that lies ahead
            // of the fish.
            if (3 == iShotType) {
                for (int i = 0; i < m_vecAttackTarget.Length; i++) {
                    Quaternion lrotation = m_pFishBodyInfo.transform.rotation;
                    // Sets the far tip straight ahead. The two rotated tips below form two
                    // triangles with the body position, together covering ±15 degrees of yaw.
                    Vector3 lfishpos = m_pFishBodyInfo.transform.position + lrotation * Vector3.forward * 100.0f;

                    Quaternion lrotation1 = Quaternion.Euler(m_pFishBodyInfo.transform.rotation.eulerAngles.x, m_pFishBodyInfo.transform.rotation.eulerAngles.y - 15.0f, m_pFishBodyInfo.transform.rotation.eulerAngles.z);
                    Quaternion lrotation2 = Quaternion.Euler(m_pFishBodyInfo.transform.rotation.eulerAngles.x, m_pFishBodyInfo.transform.rotation.eulerAngles.y + 15.0f, m_pFishBodyInfo.transform.rotation.eulerAngles.z);

                    Vector3 lfishpos1 = m_pFishBodyInfo.transform.position + lrotation1 * Vector3.forward * 100.0f;
                    Vector3 lfishpos2 = m_pFishBodyInfo.transform.position + lrotation2 * Vector3.forward * 100.0f;

                    // These fields stay set even when the method returns false. After a failed
                    // scan they hold entry 6.
                    m_iBulletPosIndex = 0;
                    m_iAttackTarget = i;
                    m_v3AttackTarget = m_vecAttackTarget[m_iAttackTarget];
                    if (IsINTriangle(m_v3AttackTarget, m_pFishBodyInfo.transform.position, lfishpos1, lfishpos) || IsINTriangle(m_v3AttackTarget, m_pFishBodyInfo.transform.position, lfishpos2, lfishpos)) {
                        return true;
                    }
                }
                return false;
            } else {
                // Calls the base class's check, not the 0–6 override above.
                if (!base.AttackTargetCheck(iTarget)) {
                    return false;
                }

                // A local yaw above 180 degrees aims out of the left side with muzzle 1. Otherwise
                // the right branch uses muzzle 2.
                if (m_pFishBodyInfo.transform.localEulerAngles.y > 180.0f) { // Left.
                    Quaternion lrotation = m_pFishBodyInfo.transform.rotation;
                    Vector3 lfishpos = m_pFishBodyInfo.transform.position + lrotation * Vector3.left * 100.0f;

                    Quaternion lrotation1 = Quaternion.Euler(m_pFishBodyInfo.transform.rotation.eulerAngles.x, m_pFishBodyInfo.transform.rotation.eulerAngles.y - 15.0f, m_pFishBodyInfo.transform.rotation.eulerAngles.z);
                    Quaternion lrotation2 = Quaternion.Euler(m_pFishBodyInfo.transform.rotation.eulerAngles.x, m_pFishBodyInfo.transform.rotation.eulerAngles.y + 15.0f, m_pFishBodyInfo.transform.rotation.eulerAngles.z);

                    Vector3 lfishpos1 = m_pFishBodyInfo.transform.position + lrotation1 * Vector3.left * 100.0f;
                    Vector3 lfishpos2 = m_pFishBodyInfo.transform.position + lrotation2 * Vector3.left * 100.0f;

                    m_iBulletPosIndex = 1;
                    // The target seat must be occupied by a BY_GamePlayerNode, or reading
                    // m_iDisplayPos throws.
                    BY_GamePlayerNode targetPlayer = PokerCommon.Util.GDUtil.tableItem.m_ArrSPlayers[iTarget] as BY_GamePlayerNode;
                    m_iAttackTarget = targetPlayer.m_iDisplayPos; 
                    // For example, display position 2 aims at entry 4.
                    m_v3AttackTarget = m_vecAttackTarget[m_iAttackTarget * 2];
                    if (IsINTriangle(m_v3AttackTarget, m_pFishBodyInfo.transform.position, lfishpos1, lfishpos) || IsINTriangle(m_v3AttackTarget, m_pFishBodyInfo.transform.position, lfishpos2, lfishpos)) {
                        return true;
                    }
                    return false;
                } else { // right.
                    // Mirrors the left branch along the body's right axis.
                    Quaternion lrotation = m_pFishBodyInfo.transform.rotation;
                    Vector3 lfishpos = m_pFishBodyInfo.transform.position + lrotation * Vector3.right * 100.0f;

                    Quaternion lrotation1 = Quaternion.Euler(m_pFishBodyInfo.transform.rotation.eulerAngles.x, m_pFishBodyInfo.transform.rotation.eulerAngles.y - 15.0f, m_pFishBodyInfo.transform.rotation.eulerAngles.z);
                    Quaternion lrotation2 = Quaternion.Euler(m_pFishBodyInfo.transform.rotation.eulerAngles.x, m_pFishBodyInfo.transform.rotation.eulerAngles.y + 15.0f, m_pFishBodyInfo.transform.rotation.eulerAngles.z);

                    Vector3 lfishpos1 = m_pFishBodyInfo.transform.position + lrotation1 * Vector3.right * 100.0f;
                    Vector3 lfishpos2 = m_pFishBodyInfo.transform.position + lrotation2 * Vector3.right * 100.0f;

                    m_iBulletPosIndex = 2;
                    BY_GamePlayerNode targetPlayer = PokerCommon.Util.GDUtil.tableItem.m_ArrSPlayers[iTarget] as BY_GamePlayerNode;
                    m_iAttackTarget = targetPlayer.m_iDisplayPos; 
                    m_v3AttackTarget = m_vecAttackTarget[m_iAttackTarget * 2];
                    if (IsINTriangle(m_v3AttackTarget, m_pFishBodyInfo.transform.position, lfishpos1, lfishpos) || IsINTriangle(m_v3AttackTarget, m_pFishBodyInfo.transform.position, lfishpos2, lfishpos)) {
                        return true;
                    }
                    return false;
                }
            }
        }
		
		// 处理鱼攻击.
		protected override void HandleAttack(int iTarget, int iShotId, int iShotType)
		{
			// When no aim point is in range, the fish drops out of attack status and swims on.
			if (!FishCanAttack(iTarget, iShotId, iShotType))
			{
				m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
				PlayAnimation("swim0");
				return;
			}
			
			// Stored for ShotBullet, which runs later from AttackUpdate.
			m_iShotID = iShotId;
			m_iShotType = iShotType;
			PlayAnimation("attack0");
			m_iAttackTimes = 0;
			// Starts volley 1 of 2, so one accepted attack fires two bullets at the same aim
			// point.
			m_iAttackNum = 1;
		}
		
		// 攻击更新.
		protected override void AttackUpdate()
		{
			// Runs the normal movement update as well, so the fish keeps moving while it attacks.
			base.NormalUpdate();
			
			m_iAttackTimes++;
			// Fires exactly once per volley. If the stored clip length were under 5 ticks, the
			// counter would reset before this tick and no bullet would fire.
			if (m_iAttackTimes == m_iBulletAppearTime)
			{
				ShotBullet();
				
				// 发射特效.
				if (m_iBulletPosIndex == 0)
				{
					// Type-3 forward shots from muzzle 0 show gunfire_2. Side shots show
					// gunfire_1.
					eff_103_gunfire_2.gameObject.SetActive(true);
				}
				else
				{
					eff_103_gunfire_1.gameObject.SetActive(true);
				}
			}
			// Closes a volley after the cached clip length. With 30 ticks, the bullets go out at
			// ticks 5 and 35, and the fish swims again at tick 60.
			if (m_iAttackTimes >= BY_FishContain.m_iAttackTimeMax[m_iFishType])
			{
				if (m_iAttackNum == 1)
				{
					// Starts volley 2 by replaying attack0 with the tick counter reset.
					PlayAnimation("swim0");
    				PlayAnimation("attack0");
    				m_iAttackTimes = 0;
    				m_iAttackNum = 2;
				}
				else
				{
					// After volley 2, the fish returns to normal status.
					m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
					PlayAnimation("swim0");
				}

				// 发射特效.
				if (m_iBulletPosIndex == 0)
				{
					// Hides the same effect that was shown at the shot tick.
					eff_103_gunfire_2.gameObject.SetActive(false);
				}
				else
				{
					eff_103_gunfire_1.gameObject.SetActive(false);
				}
			}
		}
		
		// 发射子弹.
		protected void ShotBullet()
		{
			// Takes a shot record from the shared pool, fills it, and hands it back to the shot
			// queue.
			FishShotGeneralInfo fishShotGeneralInfo = BY_GameContain.Instance().GetIdleFishShotGeneral();
			fishShotGeneralInfo.targetPosition = m_v3AttackTarget;
			fishShotGeneralInfo.iShotID = m_iShotID;
			// Maps the fish type and requested shot type to the shot type actually spawned.
			fishShotGeneralInfo.iShotType = BY_FishShotContain.GetFishRealShotType(m_iFishType, this.m_iShotType);
			// Starts from whichever muzzle FishCanAttack selected.
			fishShotGeneralInfo.position = m_arrBulletPos[m_iBulletPosIndex].transform.position;
			fishShotGeneralInfo.iFishType = m_iFishType;
			fishShotGeneralInfo.iMainID = this.m_iMainID;
			fishShotGeneralInfo.iSubID = this.m_iSubID;
			fishShotGeneralInfo.iTarget = m_iAttackTarget;
			
			BY_GameContain.Instance().AddFishShotGeneralInfo(fishShotGeneralInfo);
			
			Debug.Log("ShotBullet shotID:" + m_iShotID + " shotType:" + m_iShotType + " fishType:" + m_iFishType);
			
			// Notifies the fish's child module that an attack happened.
			PokerCommon.Util.InsideMsgUtil.SendInsideMsg(FISH_ATTACK, 11, (PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
		}
		
		/// <summary>
		/// Spawns the props recorded for this fish in the table's last death list, plus iExtraMoney
		/// as a gold drop, at the fish's clamped screen position.
		/// </summary>
		public override void Drop(int iExtraMoney)
		{
            BY_GameTableItem tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode myPlayer = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
			
			// 自己是否是杀死者.
			bool bTempMan = false;
			// The local player counts as the killer when the table's last shooting seat is their
			// seat.
			if (tableItem.m_iLastPos == myPlayer.m_iTableNumExtra)
			{
				bTempMan = true;
			}
			
			// 计算出奖励发射的世界坐标.
			Vector3 targetPos = GetFishWorldToScreenPoint();
			// Keeps drops at least 10 units above the bottom of the screen before converting to
			// NGUI coordinates.
			if (targetPos.y < 10.0f)
			{
				targetPos.y = 10.0f;
			}
			
			BY_GlobalMethod.WorldPosToNGUIPos(ref targetPos);
			
			// 计算奖励.
			List<LogicFishDeadInfo> tempLastDeadInfoLst = tableItem.m_lisLastDeadFishInfo;	
			// Pays only the first entry matching both IDs, then breaks.
			for (int i = 0; i < tempLastDeadInfoLst.Count; i++)
			{
				if (tempLastDeadInfoLst[i].iMainID == m_iMainID && tempLastDeadInfoLst[i].iSubID == m_iSubID)
				{
					for (int j = 0; j < tempLastDeadInfoLst[i].lisPropInfo.Count; j++)
					{
						int iTempPropID = tempLastDeadInfoLst[i].lisPropInfo[j].iPropID;
						int iTempPropNum = tempLastDeadInfoLst[i].lisPropInfo[j].iPropNum;
						int iTempClickID = tempLastDeadInfoLst[i].lisPropInfo[j].iClickID;
						// Entries with a non-positive ID or count are skipped.
						if (iTempPropID <= 0 || iTempPropNum <= 0)
						{
							continue;
						}
						
						List<PropGeneralInfo> tempLisPropInfo = AddDropProp(bTempMan, iTempPropID, iTempPropNum, iTempClickID);
						foreach (PropGeneralInfo oneInfo in tempLisPropInfo)
						{
							oneInfo.iPos = tableItem.m_iLastPos;
							// The integer Random.Range excludes its max, so each offset lies
							// between -50 and 149.
							oneInfo.position = targetPos + new Vector3(Random.Range(0, 200) - 50, Random.Range(0, 200) - 50, 0.0f);
							if (oneInfo.iPropId == 1)
							{
								// Prop 1 gets a further offset of -30 to 29 on each axis.
								oneInfo.position += new Vector3(Random.Range(0, 60) - 30, Random.Range(0, 60) - 30, 0.0f);
							}
                        	oneInfo.iShotId = tableItem.m_iLastShotId;
                    		oneInfo.m_iDropFish = m_iFishType;
							Debug.Log("AddPropGeneralInfo prop:" + oneInfo.iPropId + " num:" + oneInfo.iPropNum + " cid:" + oneInfo.iClickId);
							BY_GameContain.Instance().AddPropGeneralInfo(oneInfo);
						}
					}
					break;
				}
			}
			
			// 再加上经验值.
			if (iExtraMoney > 0)
			{
			    // Prop ID 0 is the gold drop. Its amount is the extra money.
			    PropGeneralInfo propInfo = BY_GameContain.Instance().GetIdlePropGeneral();
			    propInfo.iPos = tableItem.m_iLastPos;
			    propInfo.position = targetPos;
			    propInfo.iPropId = 0;
			    propInfo.iBetValue = tableItem.m_iLastBetValue;
			    propInfo.iShotId = tableItem.m_iLastShotId;
			    propInfo.m_bFountain = m_bGoldFountain;
			    propInfo.m_bDisplayGoldNum = true;
			    propInfo.m_iExtraData = 0;
			    propInfo.m_iDropFish = m_iFishType;
			    propInfo.m_iLeijiGold = 0;
			    propInfo.iPropNum = iExtraMoney;
			    BY_GameContain.Instance().AddPropGeneralInfo(propInfo);
			}
		}
		
		// 处理掉落.
		protected override void HandleDrop(int iExtraMoney)
		{
			// Pays m_iTotalMoney from SpeDead to the seat of the killer found by user ID.
			bool bIsMy = false;
			bool bIsOther = false;
			int iGetIndex = 0;
			
			// 看杀死者是不是我自己.
			BY_GamePlayerNode myPlayer = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameTableItem tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;

			// Checks the local player first, then scans the seats.
			if (myPlayer.m_iUserID == m_iKillerID)
			{
				bIsMy = true;
				iGetIndex = myPlayer.m_iTableNumExtra;
			}
			else
			{
				// 判断是不是其他人杀死的.
				for (int i = 0; i < tableItem.m_ArrSPlayers.Length; i++)
				{
					// Empty seats are skipped.
					if (null == tableItem.m_ArrSPlayers[i])
					{
						continue;
					}
					if (tableItem.m_ArrSPlayers[i].m_iUserID == m_iKillerID)
					{
						bIsOther = true;
						iGetIndex = tableItem.m_ArrSPlayers[i].m_iTableNumExtra;
						break;
					}
				}
			}
			
			// If the killer is not at the table, nothing is paid.
			if (!bIsMy && !bIsOther)
			{
				return;
			}
			
			// 处理累计金额.
			if (m_iTotalMoney > 0)
			{
                // Gold appears at the origin with a fixed shot ID of 500 and the table's current
                // bet value.
                PropGeneralInfo propInfo = BY_GameContain.Instance().GetIdlePropGeneral();
                propInfo.iPos = iGetIndex;
                propInfo.position = Vector3.zero;
                propInfo.iPropId = 0;
                propInfo.iBetValue = tableItem.m_iBetValue;
                propInfo.iShotId = 500;
                propInfo.m_bFountain = m_bGoldFountain;
                propInfo.m_bDisplayGoldNum = true;
                propInfo.m_iExtraData = 0;
                propInfo.m_iDropFish = m_iFishType;
                propInfo.m_iLeijiGold = 0;
                propInfo.iPropNum = m_iTotalMoney;
                BY_GameContain.Instance().AddPropGeneralInfo(propInfo);
			}
		}
		
		// 死亡更新.
		protected override void DeadUpdate()
		{
			// Stays idle until SpeDead sets m_bDead, so the base death update runs only after a
			// special death.
			if (m_bDead)
			{
				base.DeadUpdate();
			}
		}
		
		// 处理死亡.
		protected override void HandleDead(bool bMan, int iExtraMoney)
		{
			// Spawns the props recorded for this fish. It does not play dead0 or set m_bDead.
			BY_GameTableItem tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode myPlayer = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
			
			// 自己是否是杀死者.
			bool bTempMan = false;
			if (tableItem.m_iLastPos == myPlayer.m_iTableNumExtra)
			{
				bTempMan = true;
			}
			
			// 计算出奖励发射的世界坐标.
			Vector3 targetPos = GetFishWorldToScreenPoint();
			if (targetPos.y < 10.0f)
			{
				targetPos.y = 10.0f;
			}
			BY_GlobalMethod.WorldPosToNGUIPos(ref targetPos);
			
			// 计算奖励.
			List<LogicFishDeadInfo> tempLastDeadInfoLst = tableItem.m_lisLastDeadFishInfo;
			// Uses the same first-match, skip-empty and offset rules as Drop, without the extra
			// gold.
			for (int i = 0; i < tempLastDeadInfoLst.Count; i++)
			{
				if (tempLastDeadInfoLst[i].iMainID == m_iMainID && tempLastDeadInfoLst[i].iSubID == m_iSubID)
				{
					for (int j = 0; j < tempLastDeadInfoLst[i].lisPropInfo.Count; j++)
					{
						int iTempPropID = tempLastDeadInfoLst[i].lisPropInfo[j].iPropID;
						int iTempPropNum = tempLastDeadInfoLst[i].lisPropInfo[j].iPropNum;
						int iTempClickID = tempLastDeadInfoLst[i].lisPropInfo[j].iClickID;
						if (iTempPropID <= 0 || iTempPropNum <= 0)
						{
							continue;
						}
						
						List<PropGeneralInfo> tempLisPropInfo = AddDropProp(bTempMan, iTempPropID, iTempPropNum, iTempClickID);
						foreach (PropGeneralInfo oneInfo in tempLisPropInfo)
						{
							oneInfo.iPos = tableItem.m_iLastPos;
							oneInfo.position = targetPos + new Vector3(Random.Range(0, 200) - 50, Random.Range(0, 200) - 50, 0.0f);
							if (oneInfo.iPropId == 1)
							{
								oneInfo.position += new Vector3(Random.Range(0, 60) - 30, Random.Range(0, 60) - 30, 0.0f);
							}
                        	oneInfo.iShotId = tableItem.m_iLastShotId;
                    		oneInfo.m_iDropFish = m_iFishType;
							Debug.Log("AddPropGeneralInfo prop:" + oneInfo.iPropId + " num:" + oneInfo.iPropNum + " cid:" + oneInfo.iClickId);
							BY_GameContain.Instance().AddPropGeneralInfo(oneInfo);
						}
					}
					break;
				}
			}
		}
		
		// 销毁.
		protected override void Destory()
		{
			// Only a fish that died through SpeDead pays its stored money, and it does so before
			// base teardown.
			if (m_bDead)
			{
				HandleDrop(0);
			}
			
			base.Destory();
		}
		
		// 特殊状态死亡.
		public override void SpeDead(int iKillerID, string szKillerName, int iTotalMoney, List<DropPropInfo> lisDropPropInfo)
		{
			// Runs the base special death first, then overrides the animation and state below.
			base.SpeDead(iKillerID, szKillerName, iTotalMoney, lisDropPropInfo);
			
			// 说话处理.
			HandleSpeak(FishSpeakType.DEAD);
			// If the death line did not take over, clears the speech and tells the child module
			// that speaking is finished.
			if (m_curSpeakType != FishSpeakType.DEAD && m_curSpeakType != FishSpeakType.MORE_TIME)
			{
				m_curSpeakType = FishSpeakType.NONE;
				m_iSpeakTime = 0;
				PokerCommon.Util.InsideMsgUtil.SendInsideMsg(FISH_SPEAK_FINALY, new int[] { m_iMainID, m_iSubID }, (PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
			
			// 统计死亡时间.
			if (!m_iTotalDeadTimes.ContainsKey(m_iFishType))
			{
				if (null != m_pAnimation)
				{
					// Caches ticks per fish type once, scaled by animation speed. A 2 s clip at
					// speed 0.5 gives 2*2*20+0.5 = 80.5, which truncates to 80.
					m_iTotalDeadTimes[m_iFishType] = (int)(m_pAnimation.GetClip("dead0").length * (1.0f / GetAnimationSpeed()) * 20.0f + 0.5f);
				}
				else
				{
					// Without an Animation component, uses the manager's clip time. For example,
					// 1.5 gives 1.5*2*1000/50 = 60.
					m_iTotalDeadTimes[m_iFishType] = (int)((BY_FishContain.m_animManage.GetAnimTime(m_iFishType, "dead0") * 2) * 1000.0f / 50.0f);
				}
			}
			
			// 播放死亡动作.
			m_iCurDeadTime = 0;
			// Restarts the death tick count that the base DeadUpdate advances.
			PlayAnimation("dead0");
			
			// 清空碰撞信息.
			m_lisCollsion3dPoint.Clear();
			// Emptying the collision points stops the dying fish from being hit.
			m_lisCollisionPoint.Clear();
			
			if (null != m_goIce)
			{
				m_goIce.SetActive(false);
			}
			
			// 死亡信息.
			m_iKillerID = iKillerID;
			// m_bDead is set last, after the data HandleDrop reads has been stored.
			m_iTotalMoney = iTotalMoney;
			m_lisDropPropInfo = lisDropPropInfo;
			m_bDead = true;
		}
		
		protected override void HandleHit()
		{
			// Does not call the base handler. A hit only sets the status back to normal.
			ChangeFishStatus(FishStatus.NORMAL_FISH_STATUS);
		}
	}
	
	// -----------------------------------------------------------------
	
	public class BY_CrownPufferKing : BY_FishBase
	{
		/// <summary>
		/// A failed base setup is passed on. Otherwise the change0 clip starts through the shared
		/// animation manager.
		/// </summary>
		public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
		{
			if (!base.SetFishInfo(fishGeneralInfo))
			{
				return false;
			}
			
			BY_FishContain.m_animManage.Play(this, "change0");
			
			return true;
		}
		
		/// <summary>
		/// Left empty, so this fish shows no appear effect.
		/// </summary>
		protected override void DisplayAppearEffect()
		{
		}
	}
	
	/// <summary>
	/// Delays its death payout by m_iElectricAniTime ticks, during which it jitters and fires one
	/// shot.
	/// </summary>
	public class BY_ElectricEel : BY_FishBase
	{
		public const string ELECTRIC_FISH = "ElectricFish";
		/// <summary>
		/// Gives a 40-tick delay between the jitter start and dead0.
		/// </summary>
		public const int m_iElectricAniTime = (int)(2.0f * 20.0f);
		
		/// <summary>
		/// Stored by HandleDead and paid by DeadUpdate at the end of the delay.
		/// </summary>
		protected int m_iExtraMoney;
		
        private int m_iDeadCount;
		private int m_iKilledPos;
		private int m_iKillShotid;
		/// <summary>
		/// Holds the table's death record captured at death time. It stays null if no record
		/// matched.
		/// </summary>
		private LogicFishDeadInfo m_deadInfo;
		public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
		{
			base.SetFishInfo(fishGeneralInfo);
			
    		// Sets all five clips to half speed, but only when an Animation component exists.
    		if (null != m_pAnimation)
    		{
    		    m_pAnimation["swim0"].speed = 0.5f;
    		    m_pAnimation["attack0"].speed = 0.5f;
                m_pAnimation["dead0"].speed = 0.5f;
                m_pAnimation["Beaten0"].speed = 0.5f;
                m_pAnimation["jitter"].speed = 0.5f;
    		}
            // Clears the state captured by HandleDead.
            m_iDeadCount = 0;
			m_iKilledPos = 0;
			m_deadInfo = null;
			m_iKillShotid = 0;
			return true;
		}
		
		protected override void DeadUpdate()
		{
            // Counts ticks during death. Before tick 40 it only counts, at tick 40 it plays dead0
            // and pays out, and afterwards it runs the base update.
            m_iDeadCount += 1;
            if (m_iDeadCount == m_iElectricAniTime)
			{
                PlayAnimation("dead0");
			    HandleDrop(m_iExtraMoney);
			}
			else if (m_iDeadCount > m_iElectricAniTime)
			{
                base.DeadUpdate();
			}
		}
		
		/// <summary>
		/// Plays dead0 and stops being hittable. Only a player kill (bMan) goes on to jitter, shoot
		/// and capture the payout data.
		/// </summary>
		protected override void HandleDead(bool bMan, int iExtraMoney)
		{
			// 说话处理.
			HandleSpeak(FishSpeakType.DEAD);
			if (m_curSpeakType != FishSpeakType.DEAD && m_curSpeakType != FishSpeakType.MORE_TIME)
			{
				m_curSpeakType = FishSpeakType.NONE;
				m_iSpeakTime = 0;
				PokerCommon.Util.InsideMsgUtil.SendInsideMsg(FISH_SPEAK_FINALY, new int[] { m_iMainID, m_iSubID }, (PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
			
			// 统计死亡时间.
			if (!m_iTotalDeadTimes.ContainsKey(m_iFishType))
			{
				// Cached once per fish type without a speed factor. This assumes m_pAnimation is
				// present.
				m_iTotalDeadTimes[m_iFishType] = (int)(m_pAnimation.GetClip("dead0").length * 20.0f + 0.5f);
			}
			
			// 播放死亡动作.
			m_iCurDeadTime = 0;
			PlayAnimation("dead0");
			
			// 清空碰撞信息.
			m_lisCollsion3dPoint.Clear();
			m_lisCollisionPoint.Clear();
			
			if (null != m_goIce)
			{
				m_goIce.SetActive(false);
			}
			
			// 一炮打死后，下面的处理不再用.
			if (!bMan)
			{
				// When bMan is false, m_deadInfo and the captured seat and shot ID keep their
				// earlier values.
				return;
			}
			
			// Kept for HandleDrop, which DeadUpdate calls 40 ticks later.
			m_iExtraMoney = iExtraMoney;
			
			if (m_bDeadShrink)
			{
				// When m_bDeadShrink is set, nudges the body 0.7 along local z.
				m_pFishBodyInfo.transform.localPosition += new Vector3(0.0f, 0.0f, 0.7f);
			}
			
            // jitter replaces the dead0 just started. DeadUpdate plays dead0 again at tick 40.
            PlayAnimation("jitter");
            Debug.Log("HandleDead bMan:" + bMan + " ExMoney:" + iExtraMoney);
            // 可以发射子弹时间.
            m_iDeadCount = 0;
            // Fires immediately, aimed at the killer's seat.
            ShotBullet();
			
			BY_GameTableItem tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
			List<LogicFishDeadInfo> tempLastDeadInfoLst = tableItem.m_lisLastDeadFishInfo;
			for (int i = 0; i < tempLastDeadInfoLst.Count; i++)
			{
				if (tempLastDeadInfoLst[i].iMainID == m_iMainID && tempLastDeadInfoLst[i].iSubID == m_iSubID)
				{
					// Keeps the first record matching both IDs.
					m_deadInfo = tempLastDeadInfoLst[i];
					break;
				}
			}
			
			// Captured now, so the delayed drop uses this kill's seat and shot ID rather than
			// whatever the table holds later.
			m_iKilledPos = tableItem.m_iLastPos;
			m_iKillShotid = tableItem.m_iLastShotId;
		}
		
		protected override void HandleDrop(int iExtraMoney)
		{
			// 自己是否是杀死者.
			BY_GamePlayerNode myPlayer = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
			bool bTempMan = false;
			// Decides the local player is the killer from the seat captured at death.
			if (m_iKilledPos == myPlayer.m_iTableNumExtra)
			{
				bTempMan = true;
			}
			
			PropGeneralInfo propInfo = null;
			
			// 计算出奖励发射的世界坐标.
			Vector3 targetPos = GetFishWorldToScreenPoint();
			if (targetPos.y < 10.0f)
			{
				targetPos.y = 10.0f;
			}
			
			BY_GlobalMethod.WorldPosToNGUIPos(ref targetPos);
			
			// 计算奖励.
			int iLeijiMoney = 0;
			// With no captured record, no props drop and the gold carries no accumulated amount.
			if (m_deadInfo != null)
			{
				iLeijiMoney = m_deadInfo.iLeijiMoney;

				for (int j = 0; j < m_deadInfo.lisPropInfo.Count; j++)
				{
					int iTempPropID = m_deadInfo.lisPropInfo[j].iPropID;
					int iTempPropNum = m_deadInfo.lisPropInfo[j].iPropNum;
					int iTempClickID = m_deadInfo.lisPropInfo[j].iClickID;
					if (iTempPropID <= 0 || iTempPropNum <= 0)
					{
						continue;
					}
					
					List<PropGeneralInfo> tempLisPropInfo = AddDropProp(bTempMan, iTempPropID, iTempPropNum, iTempClickID);
					foreach (PropGeneralInfo oneInfo in tempLisPropInfo)
					{
						oneInfo.iPos = m_iKilledPos;
						oneInfo.position = targetPos + new Vector3(Random.Range(0, 200) - 50, Random.Range(0, 200) - 50, 0.0f);
						oneInfo.iShotId = m_iKillShotid;
						oneInfo.m_iDropFish = m_iFishType;
						BY_GameContain.Instance().AddPropGeneralInfo(oneInfo);
					}
				}
			}
			
			// 增加得到金币信息.
		    BY_GameTableItem tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
			// Pays the fish's own gold plus the extra money, for example 100 + 50 = 150, and only
			// when the sum is positive.
			if (m_iGold + iExtraMoney > 0)
			{
                propInfo = BY_GameContain.Instance().GetIdlePropGeneral();
				propInfo.iPos = m_iKilledPos;
				propInfo.position = targetPos;
				propInfo.iPropId = 0;
				propInfo.iBetValue = tableItem.m_iBetValue;
				propInfo.iShotId = m_iKillShotid;
				propInfo.m_bFountain = m_bGoldFountain;
				propInfo.m_bDisplayGoldNum = true;
				propInfo.m_iExtraData = 0;
                propInfo.m_iDropFish = m_iFishType;
                propInfo.m_iLeijiGold = iLeijiMoney;
				propInfo.iPropNum = m_iGold + iExtraMoney;
				BY_GameContain.Instance().AddPropGeneralInfo(propInfo);
			}
		}
		
		/// <summary>
		/// Queues one shot from the body's position, with shot ID 0 and the real type mapped from
		/// type 0.
		/// </summary>
		protected void ShotBullet()
		{
		    BY_GameTableItem tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
			FishShotGeneralInfo fishShotGeneralInfo = BY_GameContain.Instance().GetIdleFishShotGeneral();
			fishShotGeneralInfo.iShotID = 0;
			fishShotGeneralInfo.iShotType = BY_FishShotContain.GetFishRealShotType(m_iFishType, 0);
			fishShotGeneralInfo.position = m_pFishBodyInfo.transform.position;
			fishShotGeneralInfo.iFishType = m_iFishType;
			fishShotGeneralInfo.iMainID = m_iMainID;
			fishShotGeneralInfo.iSubID = m_iSubID;
			// Targets the table's last shooting seat, which HandleDead also stores as the killer's
			// seat.
			fishShotGeneralInfo.iTarget = tableItem.m_iLastPos;
			BY_GameContain.Instance().AddFishShotGeneralInfo(fishShotGeneralInfo);
            BY_GamePlayerNode myPlayer = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
            Debug.Log("m_iLastPos:" + tableItem.m_iLastPos + " myPos:" + myPlayer.m_iTableNumExtra);
		}
	}
}
