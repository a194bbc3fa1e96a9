/*
 * Drives a hermit crab calf that stays hidden until ejected, flies out for six updates, walks to a
 * slot beside a player's gun and then attacks it in a loop until its lifetime runs out.
 * HandleEjection starts the run. HandleAttack can pick or change the target gun at any stage.
 * AttackUpdate moves through the HIDEN, EJECTION, ATTACK_MOVE and CONS_ATTACK phases once per
 * update. All calves share static per-gun counters that spread them over three offset slots; a
 * calf changes these counters when it starts, leaves or switches an approach, and
 * InitFishStaticData resets them.
 */
using System;
using System.Collections.Generic;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_HermitCrabCalf : BY_FishBase
    {
        public const string HERMIT_CRAB_CALF_ATTACK = "HermitCrabCalfAttack";

        /// <summary>
        /// Movement phase of the calf, kept apart from m_fishStatus: HIDEN until ejected, EJECTION
        /// while flying out, ATTACK_MOVE while walking to the gun, CONS_ATTACK while attacking it
        /// in a loop.
        /// </summary>
        public enum ActionStatus
        {
            HIDEN,
            EJECTION,
            ATTACK_MOVE,
            CONS_ATTACK,
        }

        /// <summary>
        /// Update in each attack cycle on which the hit effect shows and FISH_ATTACK is sent.
        /// </summary>
        private const int m_iAttackEffTime = 7;
        /// <summary>
        /// Number of updates the ejection phase lasts before the calf starts walking.
        /// </summary>
        private const int m_iEjectionMaxTime = 6;

        /// <summary>
        /// Number of calves heading for or attacking each of the four guns, indexed by display
        /// position and shared by all calves. It picks the offset slot, and it is lowered (never
        /// below zero) when a calf retargets or is destroyed.
        /// </summary>
        private static int[] m_ArrGunCalfNum = new int[4];

        /// <summary>
        /// Attack clip length in updates, computed by the first calf set up after
        /// InitFishStaticData; -1 means not computed yet.
        /// </summary>
        private static int m_iAttackMaxTime = -1;

        public int m_iShotID = -1;
        public int m_iAttackTarget = -1;

        /// <summary>
        /// Display position the calf was ejected toward; it becomes the target when no HandleAttack
        /// has chosen one first.
        /// </summary>
        public int m_iEjectDirectionPos;

        private int m_iEjectionTime = -1;

        public BY_HermitCrabCalf.ActionStatus m_eNowStatus;

        /// <summary>
        /// Start point, destination and gun-facing point of the current approach; ATTACK_MOVE ends
        /// when the distance walked from m_vecAttackStart reaches m_fTargetDis.
        /// </summary>
        private Vector3 m_vecAttackStart = new Vector3();
        private Vector3 m_vecAttackEnd = new Vector3();
        private Vector3 m_vecAttackLookEnd = new Vector3();

        private int m_iAttackCount;
        private float m_fTargetDis;

        /// <summary>
        /// Three slots around a gun, filled by the first SetFishInfo only. A gun's calf count
        /// modulo 3 picks one, so calves on the same gun stand apart.
        /// </summary>
        public static List<Vector3> m_lisDestinationOffset = new List<Vector3>();

        /// <summary>
        /// Gun positions by display position 0 to 3; only x and z are used, and y comes from the
        /// calf's own height.
        /// </summary>
        private readonly Vector3[] m_AttackGunPos = new Vector3[]
        {
            new Vector3(-5f, -98, -2.7f),
            new Vector3(-1.65f, -98, -2.7f),
            new Vector3(1.65f, -98, -2.7f),
            new Vector3(5f, -98, -2.7f),
        };

        private const string m_attackEffKey = "Game/fishShotNet/prefab/fsn_common";
        private GameObject m_AttackEffect;

        /// <summary>
        /// Resets the calf to hidden, with no target and in attack status, so AttackUpdate runs
        /// from the start; the body stays inactive until HandleEjection shows it.
        /// </summary>
        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            base.SetFishInfo(fishGeneralInfo);

            var tableItem = GDUtil.tableItem as BY_GameTableItem;

            m_eNowStatus = ActionStatus.HIDEN;
            m_iShotID = -1;
            m_iAttackTarget = -1;

            //初始化消滅條件
            m_fishStatus = FishStatus.ATTACK_FISH_STATUS;

            if (m_lisDestinationOffset.Count == 0)
            {
                m_lisDestinationOffset.Add(new Vector3(-1, 0, 1.3f));
                m_lisDestinationOffset.Add(new Vector3(0, 0, 1.7f));
                m_lisDestinationOffset.Add(new Vector3(1f, 0, 1.3f));
            }

            // The effect is created once per calf object and reused when the object is set up
            // again; it hangs off the body so it moves with it.
            if (m_AttackEffect == null)
            {
                m_AttackEffect =
                    UnityEngine.Object.Instantiate(AssetUtil.GetAsset((int)EAssetType.EAT_Particle, m_attackEffKey)) as GameObject;
                m_AttackEffect.transform.parent = m_pFishBodyInfo.transform;
                m_AttackEffect.transform.localPosition = new Vector3(0, 0.55f, 1.46f);
                m_AttackEffect.SetActive(false);
            }

            m_pFishBodyInfo.SetActive(false);

            // Lifetime in updates from the table's per-main-ID data; AttackUpdate and HitUpdate
            // send the calf out of board once the update count passes it.
            m_iExistFrames = tableItem.m_dicLogicSpeLife[(uint)m_iMainID].iFishLeftTime;

            // Clip length times 20, rounded: a 1.2 s clip gives (int)(24 + 0.5) = 24 updates.
            // CONS_ATTACK switches to standby once its counter reaches this value.
            if (m_iAttackMaxTime == -1)
            {
                m_iAttackMaxTime = (int)(m_pAnimation.GetClip("attack0").length * 20 + 0.5f);
            }

            m_bDeadShrink = false;

            return true;
        }

        /// <summary>
        /// Left empty so freezing has no effect on the calf.
        /// </summary>
        protected override void HandleAddIceStatus()
        {
            //do nothing
        }

        /// <summary>
        /// Places and shows the body at the given point and angles and starts the six-update
        /// ejection; iTarget is a display position.
        /// </summary>
        public void HandleEjection(int iTarget, Vector3 startPos, Vector3 startAngles)
        {

            Debug.Log("HandleEjection target:" + iTarget + " startPos:" + startPos  + " startAngle:" + startAngles);
            m_eNowStatus = ActionStatus.EJECTION;
            m_iEjectionTime = 0;
            m_pFishBodyInfo.transform.position = startPos;
            m_pFishBodyInfo.transform.eulerAngles = startAngles;

            m_pFishBodyInfo.SetActive(true);

            m_iEjectDirectionPos = iTarget;

            m_fishStatus = FishStatus.ATTACK_FISH_STATUS;
        }

        /// <summary>
        /// Once the calf is dead, destroyed or out of board, no change is accepted. Otherwise only
        /// those three and the attack status are accepted, so the calf never takes any other status
        /// here, such as normal swimming.
        /// </summary>
        protected override bool ChangeFishStatus(FishStatus changeStatus)
        {
            if (m_fishStatus == FishStatus.DEAD_FISH_STATUS
                || m_fishStatus == FishStatus.FISH_DESTROY_STATUS
                || m_fishStatus == FishStatus.FISH_OUT_BOARD_STATUS)
            {
                return false;
            }
            else if (changeStatus == FishStatus.ATTACK_FISH_STATUS
                || changeStatus == FishStatus.DEAD_FISH_STATUS
                || changeStatus == FishStatus.FISH_DESTROY_STATUS
                || changeStatus == FishStatus.FISH_OUT_BOARD_STATUS)
            {
                m_fishStatus = changeStatus;
                return true;
            }

            return false;
        }

        protected override void AttackUpdate()
        {
            var tableItem = GDUtil.tableItem as BY_GameTableItem;
            // Status 1 marks a screen capture in progress, and the calf leaves the board at once.
            if (tableItem.m_screenStatus == 1)
            {
                //1:截图中
                m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                return;
            }

            ++m_iUpdateCountNum;

            // A count below zero or one past the lifetime sends the calf out of board.
            if (m_iUpdateCountNum < 0 || m_iUpdateCountNum > m_iExistFrames)
            {
                HandleOutBoard();
                return;
            }
			
			if(m_eNowStatus == ActionStatus.EJECTION)
			{
				m_iEjectionTime++;
				if(m_iEjectionTime >= m_iEjectionMaxTime)
				{
				    m_eNowStatus = ActionStatus.ATTACK_MOVE;

				    // A target set by HandleAttack during HIDEN or EJECTION takes priority over
				    // the ejection direction.
				    if (m_iAttackTarget == -1)
				    {
				        m_iAttackTarget = m_iEjectDirectionPos;
				    }

				    // An empty seat (-1) is logged and not counted on that gun, but the calf still
				    // walks to it.
				    if (tableItem.m_arrPlayerSIndex[m_iAttackTarget] == -1)
				    {

				        Debug.Log("AttackUpdate m_arrPlayerSIndex[m_iAttackTarget] == -1 ::" + m_iAttackTarget);
				    }
				    else
				    {
				        m_ArrGunCalfNum[m_iAttackTarget]++;
				    }

				    m_vecAttackLookEnd.x = m_AttackGunPos[m_iAttackTarget].x;
				    m_vecAttackLookEnd.y = m_pFishBodyInfo.transform.position.y;
				    m_vecAttackLookEnd.z = m_AttackGunPos[m_iAttackTarget].z;

				    // When the count was just raised, the first calf on a gun gets offset 1
				    // (0,0,1.7), the second offset 2 (1,0,1.3), the third offset 0 (-1,0,1.3), and
				    // the fourth offset 1 again.
				    m_vecAttackEnd = m_vecAttackLookEnd + m_lisDestinationOffset[m_ArrGunCalfNum[m_iAttackTarget] % 3];

                    m_vecAttackStart = m_pFishBodyInfo.transform.position;

				    m_fTargetDis = Vector3.Distance(m_vecAttackStart, m_vecAttackEnd);

                    // Facing the destination lets ATTACK_MOVE walk straight along the local
                    // forward axis.
                    m_pFishBodyInfo.transform.LookAt(m_vecAttackEnd);
				    
                    PlayAnimation("swim0");

                    Debug.Log("m_fTargetDis:" + m_fTargetDis + " m_vecAttackStart:" + m_vecAttackStart);
				}
			}
			else if(m_eNowStatus == ActionStatus.ATTACK_MOVE)
			{
			    // Progress is the straight distance from the start, not the distance left, so the
			    // step that passes the destination ends the walk.
			    float disTravelled = Vector3.Distance(m_pFishBodyInfo.transform.position, m_vecAttackStart);

                if (disTravelled >= m_fTargetDis)
				{
				    m_eNowStatus = ActionStatus.CONS_ATTACK;

				    PlayAnimation("attack0");
                    m_iAttackCount = 0;
                    // Snaps to the exact destination, removing any overshoot of up to one 0.15
                    // step, then turns to face the gun itself.
                    m_pFishBodyInfo.transform.position = m_vecAttackEnd;
                    m_pFishBodyInfo.transform.LookAt(m_vecAttackLookEnd);

                    var myPlayer = GDUtil.myPlay as BY_GamePlayerNode;

				    // Only the client whose own gun is the target reports the melee hit, with its
				    // seat, the fish type and the main ID.
				    if (m_iAttackTarget == myPlayer.m_iDisplayPos)
				    {
				        UdpMeleeAttackDef msgAttack = new UdpMeleeAttackDef();
				        msgAttack.cPos = (byte)myPlayer.m_iTableNumExtra;
				        msgAttack.usFishType = (ushort)m_iFishType;
				        msgAttack.sMainID = (uint)m_iMainID;
				        msgAttack.cMsgType = (byte)CSMsgType.CS_MESSAGE_GAME;
				        DispatcherUtil.SendMsg((int)GameMsgType.GM_FISH_CHILD_MELEE_ATTACK, msgAttack, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				    }
				}
				else
				{
					// Moves 0.15 units per update along the facing set when the approach began;
					// for example, a 3-unit path takes 20 updates.
					m_pFishBodyInfo.transform.Translate(Vector3.forward*0.15f);
				}
			}
			else if(m_eNowStatus == ActionStatus.CONS_ATTACK)
			{
				m_iAttackCount++;

                // Each cycle shows the hit effect and sends FISH_ATTACK on its 7th update.
                if (m_iAttackCount == m_iAttackEffTime)
				{
                    m_AttackEffect.SetActive(true);
                    //發送通知
                    InsideMsgUtil.SendInsideMsg(FISH_ATTACK, m_iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				}

				// From the clip's length onward, standby is requested on every update until the
				// cycle restarts.
				if(m_iAttackCount >= m_iAttackMaxTime)
				{
					PlayAnimation("standby0");
				}

				// The attack cycle repeats every 35 updates: the counter resets, the attack clip
				// restarts and the effect is hidden so it can show again at update 7.
				if (m_iAttackCount >= 35)
				{
				    PlayAnimation("attack0");
				    m_iAttackCount = 0;
					m_AttackEffect.SetActive(false);
				}
			}
        }

        /// <summary>
        /// iTarget is a seat index, turned here into a display position. While hidden or ejecting,
        /// only the target is stored, for AttackUpdate to use when ejection ends; otherwise the old
        /// gun's count is released and a new approach starts.
        /// </summary>
        protected override void HandleAttack(int iTarget, int iShotId, int iShotType)
        {
            Debug.Log("mainID:" + m_iMainID + "HermitCrabCalf iTarget:" + iTarget + " iShotId:" + iShotId + " nowStatus:" + m_eNowStatus);

            var oldAttackTarget = m_iAttackTarget;

            m_iAttackTarget = (GDUtil.tableItem.m_ArrSPlayers[iTarget] as BY_GamePlayerNode).m_iDisplayPos;

            if (m_eNowStatus == ActionStatus.HIDEN || m_eNowStatus == ActionStatus.EJECTION)
            {
                return;
            }
            else if (m_eNowStatus == ActionStatus.CONS_ATTACK || m_eNowStatus == ActionStatus.ATTACK_MOVE)
            {
                m_ArrGunCalfNum[oldAttackTarget]--;
                if (m_ArrGunCalfNum[oldAttackTarget] < 0)
                {
                    m_ArrGunCalfNum[oldAttackTarget] = 0;
                }
            }

            m_vecAttackLookEnd.x = m_AttackGunPos[m_iAttackTarget].x;
            m_vecAttackLookEnd.y = m_pFishBodyInfo.transform.position.y;
            m_vecAttackLookEnd.z = m_AttackGunPos[m_iAttackTarget].z;


            // Unlike the ejection path, the offset uses the count before this calf is added, so
            // the first calf retargeted onto an empty gun takes offset 0 (-1,0,1.3).
            m_vecAttackEnd = m_vecAttackLookEnd + m_lisDestinationOffset[m_ArrGunCalfNum[m_iAttackTarget] % 3];

            m_vecAttackStart = m_pFishBodyInfo.transform.position;

            m_fTargetDis = Vector3.Distance(m_vecAttackStart, m_vecAttackEnd);

            m_pFishBodyInfo.transform.LookAt(m_vecAttackEnd);

            PlayAnimation("swim0");

            m_eNowStatus = ActionStatus.ATTACK_MOVE;

            m_ArrGunCalfNum[m_iAttackTarget]++;

            Debug.Log("m_fTargetDis:" + m_fTargetDis + " m_vecAttackStart:" + m_vecAttackStart);
        }

        /// <summary>
        /// Runs while the calf is hit. It applies the same capture and lifetime checks as
        /// AttackUpdate; after the fish type's hit duration it returns to attack status and
        /// restarts the animation for the current phase.
        /// </summary>
        protected override void HitUpdate()
        {
            var tableItem = GDUtil.tableItem as BY_GameTableItem;
            if (tableItem.m_screenStatus == 1)
            {
                //1:截图中
                m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                return;
            }

            ++m_iUpdateCountNum;

            if (m_iUpdateCountNum < 0 || m_iUpdateCountNum > m_iExistFrames)
            {
                HandleOutBoard();
                return;
            }
            ++m_iCurHitTime;

            if (m_iCurHitTime >= m_iTotalHitTimes[m_iFishType])
            {
                // ChangeFishStatus refuses this if the calf has meanwhile become dead, destroyed
                // or out of board.
                ChangeFishStatus(FishStatus.ATTACK_FISH_STATUS);

                if (m_eNowStatus == ActionStatus.ATTACK_MOVE)
                {
                    PlayAnimation("swim0");
                }
                else if (m_eNowStatus == ActionStatus.CONS_ATTACK)
                {
                    // The attack cycle restarts from zero, so the effect and FISH_ATTACK come
                    // again 7 updates later.
                    PlayAnimation("attack0");
                    m_iAttackCount = 0;
                }

                return;
            }
        }

        /// <summary>
        /// Releases this calf's place in its gun's count before the base teardown, so the count
        /// covers only calves still heading for or attacking that gun.
        /// </summary>
        protected override void Destory()
        {
            Debug.Log("Urchins Destory ");
            if (m_eNowStatus == ActionStatus.CONS_ATTACK
                || m_eNowStatus == ActionStatus.ATTACK_MOVE)
            {
                m_ArrGunCalfNum[m_iAttackTarget]--;
                if (m_ArrGunCalfNum[m_iAttackTarget] < 0)
                {
                    m_ArrGunCalfNum[m_iAttackTarget] = 0;
                }
            }
            base.Destory();
        }

        /// <summary>
        /// Clears the shared per-gun counts and the cached clip length; both are static and would
        /// otherwise carry over to later calves.
        /// </summary>
        public static void InitFishStaticData()
        {
            for (int i = 0; i < 4; ++i)
            {
                m_ArrGunCalfNum[i] = 0;
            }
            m_iAttackMaxTime = -1;
        }
    }
}
