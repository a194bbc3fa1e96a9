/*
 * Drives one bomb support attack from throw to explosion and hit report. SetSupportInfo spawns the
 * body at the owner's silo, tweens it up and onto m_aimPos, and records the blast centre in screen
 * pixels. Update switches THROW to EXPLOSION once the throw time has elapsed, replacing the body
 * with an effect. DoTweenCallBack can also make that switch. CollisionObject acts only in
 * EXPLOSION. For the local player's bomb it sends message 39 listing fish inside the blast circle.
 * Either way it moves to COLLISIONED, after which Update destroys the effect once the explosion
 * time has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_SupportNuclear : BY_SupportBase, IMyTweenCallBack
    {
        /// <summary>
        /// The base radius is in pixels for a 1200-pixel-wide screen and is scaled to the real
        /// width in SetSupportInfo.
        /// </summary>
        public const int g_iCollisionRadius = 300;
        /// <summary>
        /// Static, so every instance shares it, and each SetSupportInfo overwrites it.
        /// </summary>
        public static int m_iCollisionRadius = 0;


        #region 核弹状态
        enum NuclearStatus
        {
            READY_THROW,
            THROW,
            EXPLOSION,
            COLLISIONED,
        }
        private NuclearStatus mineStatus = NuclearStatus.READY_THROW;
        #endregion
        /// <summary>
        /// Milliseconds. Times here are UtcNow.Ticks / 10000, and ticks are 100 ns each, so that
        /// gives milliseconds.
        /// </summary>
        private int        m_throwLastTime = 2030;   //投弹动作的持续时间
        private long       m_throwTime;              //投弹开始的时刻



        private int        m_explosionLastTime = 2000;   //爆炸持续的时间   
        private long       m_explosionTime;              //爆炸开始的时刻    
        private GameObject m_mineEffect;                 //爆炸效果

        /// <summary>
        /// Blast centre in screen pixels, fixed when the bomb is thrown rather than where the body
        /// lands.
        /// </summary>
        private CollisionPoint m_CollisionPoint = new CollisionPoint();

        /// <summary>
        /// Indexed by GetLevel, which returns 3, so the body always scales to 3.
        /// </summary>
        public static Vector3[] m_scale = { Vector3.zero,
                                            new Vector3(1.9f, 1.9f, 1.9f), 
                                            new Vector3(2.5f, 2.5f, 2.5f),
                                            new Vector3(3f, 3f, 3f),
                                            new Vector3(3f, 3f, 3f)
                                          };
        public BY_SupportNuclear()
        {

        }

        public override void SetSupportInfo(SupportGeneralInfo supportGeneralInfo, GameObject parent)
        {
            mineStatus = NuclearStatus.THROW;
            base.SetSupportInfo(supportGeneralInfo, parent);

            // Multiplying before dividing keeps integer precision: width 1920 gives 300 * 1920 /
            // 1200 = 480.
            m_iCollisionRadius = g_iCollisionRadius * Screen.width / 1200;

            m_CollisionPoint.x = (int)Camera.main.WorldToScreenPoint(supportGeneralInfo.position).x;
            m_CollisionPoint.y = (int)Camera.main.WorldToScreenPoint(supportGeneralInfo.position).y;

            //inital body
            m_body = BY_GameContain.Instance().GetGameObject("Game/zhiyuan/prefab/hedan/prop3D_368");
            m_body.SetActive(true);
            m_body.transform.parent = parent.transform;
            NGUITools.SetLayer(m_body, 18);
            m_body.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            m_body.transform.localEulerAngles = new Vector3(290, 0, 0);

            Transform effecteffect = TransforUtil.GetBone("effect_zhangdouji", m_body.transform);
            effecteffect.gameObject.SetActive(true);

            //计算炮台的位置
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            // m_iPos selects the owning player. The start point is that player's silo display
            // position plus the shared bomb offset.
            BY_GamePlayerNode node = tableItem.m_ArrSPlayers[m_iPos] as BY_GamePlayerNode;
            m_body.transform.localPosition = BY_GunContain.m_arrSiloPos[node.m_iDisplayPos]
                                             + BY_Nuclear.m_nuclearOffset;

            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            Vector3 bombpos = m_body.transform.localPosition;
            // The shift uses the local player's display position, not the owner's. Positions other
            // than 0 and 3 are left unchanged.
            if (myPlay.m_iDisplayPos == 0)//如果在下方，则减x
            {
                bombpos.x -= 0.3f;
            }
            else if (myPlay.m_iDisplayPos == 3)//如果在上方，则加x
            {
                bombpos.x += 0.3f;
            }
            m_body.transform.localPosition = bombpos;

            //calc Move To Pos
            Vector3 midVecPos = m_body.transform.localPosition + new Vector3(0, 22, 8);
 
            //动画
            iTween.MoveTo(m_body, iTween.Hash(  "position", midVecPos,
                                                 "time", 1.2f,
                                                 "orienttopath", true,
                                                 "easeType", iTween.EaseType.easeInExpo));

            // The 1.2 s delay starts this leg when the first ends. The flight totals 2.0 s, just
            // under m_throwLastTime, so the body arrives before Update replaces it.
            iTween.MoveTo(m_body, iTween.Hash(  "position", m_aimPos,
                                                 "time", 0.8f,
                                                 "orienttopath", true,
                                                 "delay", 1.2f,
                                                 "easeType", iTween.EaseType.linear));

            iTween.ScaleTo(m_body, iTween.Hash( "scale", m_scale[GetLevel(m_iPower)],
                                                "time", 1.0f,
                                                 "easeType", iTween.EaseType.easeInExpo));

            // The throw start is stamped here, and Update measures the 2030 ms throw time from it.
            m_throwTime = System.DateTime.UtcNow.Ticks / 10000;

            MusicManage.Play2DEffMusic("support/by_n_bomb_throw");

            // For the local player's bomb, the player's m_bSupport flag is cleared once the throw
            // begins.
            if (m_bSelf)
            {
                (GDUtil.myPlay as BY_GamePlayerNode).m_bSupport = false;
            }
        }
        public override void Update()
        {
            base.Update();

            // The THROW check makes this branch run once. The state becomes EXPLOSION, and the
            // effect path ends in "03" because GetLevel returns 3.
            long curTime = System.DateTime.UtcNow.Ticks / 10000;
            if (curTime - m_throwTime > m_throwLastTime
                && mineStatus == NuclearStatus.THROW)
            {
                // 生成爆炸物
                mineStatus = NuclearStatus.EXPLOSION;
                m_mineEffect = BY_GameContain.Instance().GetGameObject("Game/zhiyuan/prefab/hedan/net_hedan_0" + GetLevel(m_iPower));
                m_mineEffect.SetActive(true);
                m_mineEffect.transform.parent = m_parent.transform;
                // The effect is placed at the body's last position before the body is destroyed.
                m_mineEffect.transform.localPosition = m_body.transform.localPosition;

                GameObject.Destroy(m_body);
                m_body = null;
                m_explosionTime = System.DateTime.UtcNow.Ticks / 10000;


                MusicManage.Play2DEffMusic("support/by_n_bomb_explosion");
                BY_SupportContain.DoShake(1);
            }

            // Cleanup waits for both COLLISIONED and the end of the 2000 ms explosion time.
            if (curTime - m_explosionTime > m_explosionLastTime
                && mineStatus == NuclearStatus.COLLISIONED)
            {
                // 清除爆炸物
                GameObject.Destroy(m_mineEffect);
            }
        }

        public override bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            // Hits are reported only during the EXPLOSION state.
            if (mineStatus != NuclearStatus.EXPLOSION)
            {
                return false;
            }

            // Another player's bomb reports nothing here, but it moves to COLLISIONED so Update
            // can clear its effect.
            if (m_iPos != PokerCommon.Util.GDUtil.myPlay.m_iTableNumExtra)
            {
                mineStatus = NuclearStatus.COLLISIONED;
                return false;
            }

            List<BY_IBumped> BumpedObjs = new List<BY_IBumped>();
            for (int i = 0; i < bumpedObjs.Count; i++)
            {
                if (BY_FishCollision.PtInCircle(bumpedObjs[i].GetCollision(), m_CollisionPoint, m_iCollisionRadius))
                {
                    BumpedObjs.Add(bumpedObjs[i]);
                }
            }
            int iBumpedNum = BumpedObjs.Count;
            // The count shares a byte with the seat number, so it must fit in the low 5 bits and
            // is capped at 30. Fish past the first 30 in list order are left out.
            if (iBumpedNum > 30)
            {
                iBumpedNum = 30;
            }
            BombFishReq bfr = new BombFishReq();
            bfr.cMsgType = 39;
            // The seat goes in the upper bits: seat 2 with 12 fish gives (2 << 5) | 12 = 76.
            bfr.cPosAndcNum = (byte)((PokerCommon.Util.GDUtil.myPlay.m_iTableNumExtra << 5) | iBumpedNum);

            bfr.sPropId = (ushort)m_iPropId;
            bfr.cShotId = (byte)(GDUtil.myPlay as BY_GamePlayerNode).GetShotMainID();
            // The header comes first, followed by one entry per fish, all sent as message 39.
            List<object> listToSnd = new List<object>();
            listToSnd.Add(bfr);
            for (int i = 0; i < iBumpedNum; i++)
            {
                UdpShotDeadFishInfoDef udpShotDeadFishInfo = new UdpShotDeadFishInfoDef();
                BY_FishBase bumpedObj = BumpedObjs[i] as BY_FishBase;
                udpShotDeadFishInfo.sFishType = (ushort)bumpedObj.m_iFishType;
                udpShotDeadFishInfo.iFishMainID = (uint)bumpedObj.m_iMainID;
                udpShotDeadFishInfo.cFishSubID = (byte)bumpedObj.m_iSubID;
                udpShotDeadFishInfo.cExtraInfo = 0;
                listToSnd.Add(udpShotDeadFishInfo);
            }
            (GDUtil.myPlay as BY_GamePlayerNode).m_iCurExistsShot++;
            PokerCommon.Util.DispatcherUtil.SendMsg(39, listToSnd,
                                                    (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);

            // Setting COLLISIONED after the send limits each bomb to one report.
            mineStatus = NuclearStatus.COLLISIONED;

            return true;
        }

        /// <summary>
        /// This alternative route to EXPLOSION uses a different effect prefab. It needs m_body
        /// still set, because it reads the body's position before destroying it.
        /// </summary>
        public void DoTweenCallBack(Hashtable hashParam)
        {
            mineStatus = NuclearStatus.EXPLOSION;

            // 生成爆炸物
            m_mineEffect = BY_GameContain.Instance().GetGameObject("Game/effect/item/prefab/eff_prop_365");
            m_mineEffect.SetActive(true);
            m_mineEffect.transform.parent = m_parent.transform;
            m_mineEffect.transform.localPosition = m_body.transform.localPosition;
            GameObject.Destroy(m_body);
            m_body = null;
            m_explosionTime = System.DateTime.UtcNow.Ticks / 10000;
          }
        private int GetLevel(int iPower)
		{
			return 3;//無論幾級炸彈，威力與範圍都是3級的
		}
    }
}
