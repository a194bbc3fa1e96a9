/*
 * Runs a fish for a tap-to-catch small game. It appears at one of seven fixed points picked by its
 * main ID, swims, then disappears on a fixed frame schedule. A tap whose spread of points overlaps
 * its collision area kills it, and death plays a dead effect and sends a hit message with the sub
 * ID and whether a fish was missed before. When the small-game fish type times out, the player's
 * miss count rises and Drop(0) posts the drop message. Destory returns the pooled effect and
 * announces the main ID.
 */
using UnityEngine;
using PokerUtil;
using PokerCommon.Net;
using PokerCommon.Util;
using System.Collections.Generic;
using PokerCommon.Music;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_SmallGameFish : BY_FishBase
    {
        public const string SMALL_GAME_FISH_DROP = "smallGameFishDrop";   
        public const string SMALL_GAME_FISH_DESTORY = "smallGameFishDestory";
        private GameObject m_deadEffect = null;

        /// <summary>
        /// Indexed by main ID, so main IDs must be 0 to 6.
        /// </summary>
        readonly Vector3[] m_vecAppearPosition = new Vector3[7]
        {
            new Vector3(-2.43f, -98.06f, 1.63f),
            new Vector3(2.31f, -99.42f, 1.68f),
            new Vector3(-3.61f, -97.53f, -1.38f),
            new Vector3(-0.44f, -98.78f, 0.29f),
            new Vector3(-2.46f, -100.24f, -1.62f),
            new Vector3(1.13f, -100.21f, -1.24f),
            new Vector3(4.23f, -99.76f, -1.71f)
        };

        /// <summary>
        /// The tap point itself and four points 20 pixels away diagonally, all tested together for
        /// a hit.
        /// </summary>
        readonly CollisionPoint[] m_vecOffset = new CollisionPoint[5]
        {
            new CollisionPoint(0,0),
            new CollisionPoint(-20,-20),
            new CollisionPoint(20,20),
            new CollisionPoint(-20,20),
            new CollisionPoint(20,-20)
        };

        /// <summary>
        /// Schedule in update counts: swimming starts at 10, the disappear animation at 40 and the
        /// fish leaves at 50.
        /// </summary>
        static int m_iAppearTimeMax = 10;
        static int m_iDisAppearTimeMax = 40;
        static int m_iExistTimeMax = 50;
        int m_iAppearTime = -1;

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            base.SetFishInfo(fishGeneralInfo);

            m_pFishBodyInfo.transform.localPosition = m_vecAppearPosition[m_iMainID];
            m_pFishBodyInfo.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            m_pFishBodyInfo.transform.rotation = Quaternion.Euler(new Vector3(325f, 180f, 0));

            m_iAppearTime = 0;

            return true;
        }

        public override string GetFishAppearAni()
        {
            return "appear0";
        }

        protected override void NormalUpdate()
        {
            // The counter stops at 51, so each milestone fires exactly once.
            if (m_iAppearTime <= m_iExistTimeMax)
            {
                m_iAppearTime++;
            }

            if (m_iAppearTime == m_iAppearTimeMax)
            {
                PlayAnimation("swim0");
            }
            else if (m_iAppearTime == m_iDisAppearTimeMax)
            {
                PlayAnimation("disappear0");
            }
            else if (m_iAppearTime == m_iExistTimeMax)
            {
                // A timeout counts as a miss only for the small-game fish type; Drop(0) then sends
                // the drop message without creating any gold prop.
                m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                // 发自己逃走了的消息
                if (m_iFishType == (int)FishType.SMALL_GAME_FISH_ID)
                {
                    (GDUtil.myPlay as BY_GamePlayerNode).m_iLittleGameMissFishNum++;
                    Drop(0);
                }
            }
        }

        protected override void HandleDead(bool bMan,int iExtraMoney)
        {
            // Cached per type. Clip length is scaled by the inverse of the animation speed, times
            // 20, then rounded, so a 1 s clip at speed 2 gives 10 frames.
            if (!m_iTotalDeadTimes.ContainsKey(m_iFishType))
            {
                if (m_pAnimation != null)
                {
                    m_iTotalDeadTimes[m_iFishType] = (int)(m_pAnimation.GetClip("dead0").length * (1 / GetAnimationSpeed()) * 20 + 0.5f);
                }
                else
                {
                    m_iTotalDeadTimes[m_iFishType] = (int)((BY_FishContain.m_animManage.GetAnimTime(m_iFishType, "dead0") * 2 * 1000) / 50);
                }
            }

            m_deadEffect = BY_GameContain.Instance().GetGameObject("Game/effect/fish/prefab/eff_dead_" + m_iFishType);
            if (m_deadEffect !=null)
            {
                // Parented to the body with an identity local transform, so the effect follows the
                // fish through the dead animation.
                m_deadEffect.transform.parent = m_pFishBodyInfo.transform;
                m_deadEffect.transform.localPosition = Vector3.zero;
                m_deadEffect.transform.localRotation = Quaternion.identity;
                m_deadEffect.transform.localScale = Vector3.one;
                m_deadEffect.SetActive(true);
            }

            m_iCurDeadTime = 0;
            PlayAnimation("dead0");
            m_lisCollsion3dPoint.Clear();
            m_lisCollisionPoint.Clear();

            // The hit is reported whether or not bMan is set.
            HandleDrop(iExtraMoney);
        }

        protected override void HandleDrop(int iExtraMoney)
        {
            LittleGameHitFishDef hitFishDef = new LittleGameHitFishDef();
            hitFishDef.iIndex = m_iSubID;
            // Any timeout since the last hit marks this hit as missed-before and resets the
            // counter, so earlier misses are reported only once.
            if ((GDUtil.myPlay as BY_GamePlayerNode).m_iLittleGameMissFishNum > 0)
            {
                hitFishDef.cIfMissBefore = (byte)MessageDef.STOC_LITTLEGAME.MISS_BEFORE;
                (GDUtil.myPlay as BY_GamePlayerNode).m_iLittleGameMissFishNum = 0;
            }
            DispatcherUtil.SendMsg((int)GameMsgDef.GAME_LITTLEGAME_HITFISH, hitFishDef);
        }

        public override void Drop(int iExtraMoney)
        {
            // Screen y below 10 is raised to 10 before conversion to NGUI space.
            Vector3 vecDrop = GetFishWorldToScreenPoint();
            if (vecDrop.y < 10)
            {
                vecDrop.y = 10;
            }
            BY_GlobalMethod.WorldPosToNGUIPos(ref vecDrop);

            if (iExtraMoney > 0)
            {
                PropGeneralInfo propGeneralInfo = BY_GameContain.Instance().GetIdlePropGeneral();
                propGeneralInfo.iPos = GDUtil.myPlay.m_iTableNumExtra;
                propGeneralInfo.position = vecDrop;
                propGeneralInfo.iPropId = 0;
                propGeneralInfo.iBetValue = (GDUtil.tableItem as BY_GameTableItem).m_iBetValue;
                propGeneralInfo.iShotId = 500;
                propGeneralInfo.m_bFountain = false;
                propGeneralInfo.m_bDisplayGoldNum = false;
                propGeneralInfo.m_iExtraData = -100;
                propGeneralInfo.m_iDropFish = m_iFishType;
                propGeneralInfo.m_iLeijiGold = 0;
                // The extra money is counted in whole bets, for example 500 at a bet of 100 gives
                // 5, and any remainder is dropped by integer division.
                propGeneralInfo.iPropNum =  iExtraMoney / (GDUtil.tableItem as BY_GameTableItem).m_iBetValue;
                BY_GameContain.Instance().AddPropGeneralInfo(propGeneralInfo);
            }
            // Sent even when iExtraMoney is 0, as on a timeout.
            InsideMsgUtil.SendInsideMsg(SMALL_GAME_FISH_DROP, new object[] { iExtraMoney, vecDrop }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }

        protected override void Destory()
        {
            if (m_deadEffect != null)
            {
                BY_GameContain.Instance().ReturnGameObject("Game/effect/fish/prefab/eff_dead_" + m_iFishType, m_deadEffect);
                m_deadEffect = null;
            }

            base.Destory();
            // Sent after the base cleanup, carrying the main ID that chose the appear point.
            InsideMsgUtil.SendInsideMsg(SMALL_GAME_FISH_DESTORY, m_iMainID, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }

        public override void Click()
        {
            // Taps are ignored unless the fish is in normal status.
            if (m_fishStatus == FishStatus.NORMAL_FISH_STATUS)
            {
                ComputeCollisionPoint();
                List<CollisionPoint> vecCollisionPoint = new List<CollisionPoint>();
                for (int i = 0; i < m_vecOffset.Length; i++)
                {
                    CollisionPoint collisionPoint = new CollisionPoint();
                    // The mouse position is truncated to whole pixels before each offset is added.
                    collisionPoint.x = (int)Input.mousePosition.x + m_vecOffset[i].x;
                    collisionPoint.y = (int)Input.mousePosition.y + m_vecOffset[i].y;
                    vecCollisionPoint.Add(collisionPoint);
                }

                if (BY_FishCollision.OccurCollision(GetCollision(), vecCollisionPoint))
                {
                    if (m_iFishType == (int)FishType.SMALL_GAME_FISH_ID)
                    {
                        MusicManage.Play2DEffMusic("btn/by_btn_1");
                    }
                    else
                    {
                        MusicManage.Play2DEffMusic("btn/by_btn_2");
                    }

                    Dead(true, 0);
                }
            }
        }
    }
}
