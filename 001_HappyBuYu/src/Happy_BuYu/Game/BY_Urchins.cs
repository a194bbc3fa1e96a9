/*
 * Drives a projectile fish that stays hidden after setup. Once HandleEjection is called, it flies
 * an 18-frame arc out of a spawn point from BY_JellyMother.m_v3AppearPosition, turns toward one of
 * four gun positions and explodes there. AttackUpdate runs a three-state machine, EJECTION to
 * ATTACK_MOVE to EXPLOR. Each frame it ends with NormalUpdate, which counts down the lifetime set
 * in SetFishInfo and can end any state early. HandleAttack and HanleTrackTarget may change the
 * target at any time, but during the arc they only store it for the turn. The explosion effect is
 * taken from the BY_GameContain pool and given back in Destory.
 */
using UnityEngine;
using PokerUtil;
using PokerCommon.Util;
using PokerCommon.Music;

namespace Happy_BuYu.Game
{
    public class BY_Urchins : BY_FishBase
    {
        private const int m_iEjectionMaxTime = 17;

        public enum UrchinsStatus
        {
            EJECTION, //喷出
            ATTACK_MOVE, //攻击移动
            EXPLOR, //爆炸
        }

        public const string URCHINS_EXPLOR = "UrchinsExplor";

        public int m_iEjectDirection; //喷出方向 0左 1右 2前
        public int m_iEjectDirectionPos; //自己的位置

        public const string m_strExplorKey = "Game/fishShotNet/prefab/fsn_common";

        GameObject m_oExplorEffect;

        UrchinsStatus m_eNowStatus;

        /// <summary>
        /// Heights for the first four ejection frames, added to the spawn point as absolute
        /// offsets.
        /// </summary>
        readonly float[] m_fMoveCurveParamter1 = new float[4] { 2.15899f, 2.56937f, 3.01544f, 3.4972f };
        /// <summary>
        /// Drops for ejection frames 5 to 18, subtracted from the current height each frame, so the
        /// arc rises and then falls.
        /// </summary>
        readonly float[] m_fMoveCurveParamter2 = new float[14] { 0.0178429f, 0.0535286f, 0.0892143f, 0.1249f, 0.160586f, 0.196271f, 0.231957f, 0.267643f, 0.303329f, 0.339014f, 0.3747f, 0.410386f, 0.446072f, 0.481757f };

        /// <summary>
        /// Gun position for each seat index 0 to 3. Target seats must stay in this range.
        /// </summary>
        readonly Vector3[] m_AttackGunPos = new Vector3[4] { new Vector3(-4.25f, -98f, -4.85f), new Vector3(-1.41f, -98f, -4.85f), new Vector3(1.41f, -98f, -4.85f), new Vector3(4.25f, -98f, -4.85f), };

        public int m_iShotID = -1; //选中的鱼的ID
        public int m_uEjectionFrom = -1; //喷出的那个座位

        public int m_iAttackTarget = -1; //准备攻击的座位 转向那个座位
        float m_fTargetDis;

        int m_iExplorTime = -1;
        /// <summary>
        /// Number of frames the explosion effect stays before the fish leaves the board.
        /// </summary>
        int m_iExplorMaxTime = 25;

        int m_iEjectionTime = -1;
        Vector3 m_vecAttackStart = new Vector3();

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            base.SetFishInfo(fishGeneralInfo);
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;

            BY_FishContain.m_animManage.ChangeSpeed(this, 1f);
            m_iExplorTime = -1;
            m_oExplorEffect = BY_GameContain.Instance().GetGameObject(m_strExplorKey);
            m_oExplorEffect.transform.parent = m_pFishBodyInfo.transform.parent;
            m_oExplorEffect.transform.rotation = Quaternion.Euler(Vector3.zero);
            m_oExplorEffect.SetActive(false);
            // The body stays hidden until HandleEjection places it.
            m_pFishBodyInfo.SetActive(false);

            // Lifetime in frames comes from the table entry for this main ID; otherwise it is 20 *
            // 30 = 600 frames.
            if (tableItem.m_dicLogicSpeLife.ContainsKey((uint)m_iMainID))
            {
                m_iExistFrames = tableItem.m_dicLogicSpeLife[(uint)m_iMainID].iFishLeftTime;
            }
            else
            {
                m_iExistFrames = (int)20 * 30;
            }

            m_eNowStatus = UrchinsStatus.EJECTION;

            m_iShotID = -1;
            m_iAttackTarget = -1;

            return true;
        }

        public void HandleEjection(int iShotID, int iTarget, int iEjectPos, int iDrection)
        {
            m_fishStatus = FishStatus.ATTACK_FISH_STATUS;
            m_eNowStatus = UrchinsStatus.EJECTION;
            m_iEjectionTime = 0;
            m_iShotID = iShotID;
            m_iAttackTarget = iTarget;

            // Start point is 1.8 above the spawn. The first AttackUpdate frame replaces it with
            // the first curve height.
            m_pFishBodyInfo.transform.localPosition = BY_JellyMother.m_v3AppearPosition[iEjectPos] + new Vector3(0f, 1.8f, 0f);
            m_pFishBodyInfo.SetActive(true);

            m_iEjectDirection = iDrection;
            m_iEjectDirectionPos = iEjectPos;
        }

        public void HanleTrackTarget(int iTarget)
        {
            HandleAttack(iTarget, m_iShotID, 0);
        }

        protected override void HandleAttack(int iTarget, int iShotId, int iShotType)
        {
            m_iAttackTarget = iTarget;
            m_iShotID = iShotId;

            // Only an urchin already in flight turns at once. During EJECTION the stored target is
            // used when the arc ends.
            if (m_eNowStatus == UrchinsStatus.ATTACK_MOVE)
            {
                m_vecAttackStart = m_pFishBodyInfo.transform.position;
                Vector3 vec = m_AttackGunPos[m_iAttackTarget];
                // The target is given the urchin's own height, so LookAt and the distance stay
                // horizontal.
                vec.y = m_vecAttackStart.y;
                m_fTargetDis = Vector3.Distance(m_vecAttackStart, vec);

                m_pFishBodyInfo.transform.LookAt(vec);
            }
        }
        protected override void AttackUpdate()
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;

            if (m_eNowStatus == UrchinsStatus.EXPLOR)
            {
                m_iExplorTime++;

                if (m_iExplorTime >= m_iExplorMaxTime)
                {
                    m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                }
            }
            else if (m_eNowStatus == UrchinsStatus.EJECTION)
            {
                m_iEjectionTime++;
                // Sideways step per frame is +0.06 for direction 0 and -0.06 otherwise. Direction
                // 2 applies it along z instead of x.
                float parameter = -0.06f;
                if (m_iEjectDirection == 0)
                    parameter = 0.06f;
                // Frames 1 to 4 set the position outright. For example, frame 2 in direction 0
                // gives spawn + (0.12, 2.56937, 0).
                if (m_iEjectionTime <= m_fMoveCurveParamter1.Length)
                {
                    if (m_iEjectDirection == 0 || m_iEjectDirection == 1)
                        m_pFishBodyInfo.transform.localPosition = BY_JellyMother.m_v3AppearPosition[m_iEjectDirectionPos] + new Vector3(parameter * m_iEjectionTime, m_fMoveCurveParamter1[m_iEjectionTime - 1], 0f);
                    else
                        m_pFishBodyInfo.transform.localPosition = BY_JellyMother.m_v3AppearPosition[m_iEjectDirectionPos] + new Vector3(0f, m_fMoveCurveParamter1[m_iEjectionTime - 1], parameter * m_iEjectionTime);
                }
                else if (m_iEjectionTime <= m_fMoveCurveParamter1.Length + m_fMoveCurveParamter2.Length)
                {
                    // Frames 5 to 18 move relative to the last position, one curve drop per frame,
                    // with the curve index starting at 0 on frame 5.
                    if (m_iEjectDirection == 0 || m_iEjectDirection == 1)
                        m_pFishBodyInfo.transform.localPosition += new Vector3(parameter, -m_fMoveCurveParamter2[m_iEjectionTime - m_fMoveCurveParamter1.Length - 1], 0f);
                    else
                        m_pFishBodyInfo.transform.localPosition += new Vector3(0f, -m_fMoveCurveParamter2[m_iEjectionTime - m_fMoveCurveParamter1.Length - 1], parameter);
                }
                else
                {
                    // Frame 19 ends the arc: the urchin aims at the stored target seat and takes a
                    // first 0.15 step toward it.
                    m_eNowStatus = UrchinsStatus.ATTACK_MOVE;

                    m_vecAttackStart = m_pFishBodyInfo.transform.position;
                    Vector3 vec = m_AttackGunPos[m_iAttackTarget];
                    vec.y = m_vecAttackStart.y;
                    m_fTargetDis = Vector3.Distance(m_vecAttackStart, vec);

                    m_pFishBodyInfo.transform.LookAt(vec);

                    m_pFishBodyInfo.transform.Translate(Vector3.forward * 0.15f);
                }
            }
            else if (m_eNowStatus == UrchinsStatus.ATTACK_MOVE)
            {
                float fDis = Vector3.Distance(m_pFishBodyInfo.transform.position, m_vecAttackStart);
                // Speed grows with progress: 0.17 plus a third of the fraction covered. For
                // example, halfway gives 0.17 + 0.5 / 3 ≈ 0.337 per frame.
                float fAwayDis = fDis / m_fTargetDis;
                fAwayDis = fAwayDis / 3.0f;
                m_pFishBodyInfo.transform.Translate(Vector3.forward * (0.17f + fAwayDis));

                // Within 0.35 of the target distance it explodes, but only if that seat has a
                // player. Otherwise it keeps flying until it leaves the bounds below.
                if (fDis >= m_fTargetDis - 0.35f)
                {
                    if (tableItem.m_arrPlayerSIndex[m_iAttackTarget] != -1)
                    {
                        Explosion(m_iAttackTarget, tableItem.m_arrPlayerSIndex[m_iAttackTarget]);
                        m_eNowStatus = UrchinsStatus.EXPLOR;
                        m_iExplorTime = 0;
                    }
                }

                // Leaving x -10..10 or z -8..8 removes the fish.
                if (m_pFishBodyInfo.transform.position.x < -10f || m_pFishBodyInfo.transform.position.x > 10f
                    || m_pFishBodyInfo.transform.position.z < -8f || m_pFishBodyInfo.transform.position.z > 8f)
                {
                    m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                }
            }
            // Runs in every state, so the lifetime can cut short the arc, the flight or the
            // explosion.
            NormalUpdate();
        }

        private void Explosion(int iExplorPos, int iServerPos)
        {
            Debug.Log("Urchins Explosion pos:" + iExplorPos + " spos:" + iServerPos + " pos:" + m_pFishBodyInfo.transform.position);
            m_oExplorEffect.SetActive(true);
            m_oExplorEffect.transform.localPosition = m_AttackGunPos[iExplorPos];
            m_pFishBodyInfo.SetActive(false);

            // Only the client whose display seat was hit sends the hit request, carrying the
            // stored shot ID. Every client sends the internal explosion message.
            if (iExplorPos == (GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos)
            {
                FishShotHitGunDef shotInfo = new FishShotHitGunDef();
                shotInfo.cMsgType = (byte)Happy_BuYu.GlobalVO.BY_GlobalDefine.SendMsgType.SEND_FSN_REQ_MSG;
                shotInfo.cShotID = (byte)this.m_iShotID;
                shotInfo.cIndex = 0;
                DispatcherUtil.SendMsg((int)Happy_BuYu.GlobalVO.BY_GlobalDefine.SendMsgType.SEND_FSN_REQ_MSG, shotInfo, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }

            InsideMsgUtil.SendInsideMsg(URCHINS_EXPLOR, null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }

        protected override void Destory()
        {
            Debug.Log("Urchins Destory ");
            // Returns the pooled effect taken in SetFishInfo before the base teardown runs.
            BY_GameContain.Instance().ReturnGameObject(m_strExplorKey, m_oExplorEffect);
            base.Destory();
        }

        protected override void NormalUpdate()
        {
            m_iExistFrames--;
            if (m_iExistFrames <= 0)
            {   //待机时间到离场
                m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                return;
            }
        }

        protected override void HandleDead(bool bMan, int iExtraMoney)
        {
            // Plays the explosion where the body is and hides the body, in place of the base death
            // handling.
            m_oExplorEffect.SetActive(true);
            m_oExplorEffect.transform.position = m_pFishBodyInfo.transform.position;
            m_pFishBodyInfo.SetActive(false);

            if (!m_iTotalDeadTimes.ContainsKey(m_iFishType))
            {
                // A death duration of 15 is set once per fish type and kept if one is already
                // present.
                m_iTotalDeadTimes[m_iFishType] = 15;
            }
            m_iCurDeadTime = 0;

            m_lisCollsion3dPoint.Clear();
            m_lisCollisionPoint.Clear();
            // Drops are given only when bMan is true; the collision points are cleared either way.
            if (!bMan)
                return;

            HandleDrop(iExtraMoney);
        }

    }
}
