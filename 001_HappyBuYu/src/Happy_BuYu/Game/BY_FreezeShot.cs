/*
 * Plays a staged freeze effect instead of a flying bullet. SetShotInfo reads up to sixteen 4-bit
 * slot numbers from the two aim IDs, places one pooled marker per nonzero slot under the parent,
 * and keeps the slot list. Move, driven by FastUpdateShot while the status is NORMAL, reveals the
 * markers one by one at a fixed interval and then calls SoonDestroy. Once more than half are
 * shown, CollisionObject runs one screen-space test of every slot against the fish and sends a
 * single special-shot message listing the fish found. No bullet prefab is loaded here, so
 * m_shotObj stays unset and Destroy only returns the markers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_FreezeShot : BY_ShotBase
    {

        #region 成员
        /// <summary>
        /// Pool key for the marker prefab; SetShotInfo takes markers from the pool with it and
        /// Destroy hands them back under the same key.
        /// </summary>
        public const string m_assetPath = "Game/shot/prefab/shot_dingping";

        /// <summary>
        /// 间隔爆炸时间
        /// </summary>
        public const int m_iInteralExplosionTime = 100;

        /// <summary>
        /// Shared by every instance and filled once, on the first SetShotInfo; slot number n from
        /// the aim IDs selects entry n-1, so only slots 1 through 12 have a position.
        /// </summary>
        public static Vector3[] m_explosioinPos = null;

        /// <summary>
        /// 当前累计时间
        /// </summary>
        private int m_iCurTime;

        /// <summary>
        /// 当前爆炸索引
        /// </summary>
        private int m_iExplosionIndex;

        /// <summary>
        /// 是否已经碰撞
        /// </summary>
        private bool m_bCollision = false;

        /// <summary>
        /// 鱼已经爆炸的位置
        /// </summary>
        private List<int> m_explosionPos = new List<int>();

        /// <summary>
        /// 冲击爆炸的标志物
        /// </summary>
        private List<GameObject> m_explosion = new List<GameObject>();
        #endregion

        #region 设置子弹的基本信息
        /// <summary>
        /// 设置子弹基本属性
        /// </summary>
        public override void SetShotInfo(ShotGeneralInfo shotGeneral, GameObject parentObj)
        {
            if (m_explosioinPos == null)
            {
                m_explosioinPos = new Vector3[12] 
                {new Vector3(-7.5f, -97.5f, 2.2f),
                new Vector3(3.2f, -97.5f, -2.1f),
                new Vector3(7.4f, -97.5f, -3.7f),
                new Vector3(0, -97.5f, 1.5f),
                new Vector3(-6.7f, -97.5f, -1),
                new Vector3(-3.5f, -97.5f, 2.5f),

                new Vector3(7.4f, -97.5f, -3.7f),
                new Vector3(4, -97.5f, 2.2f),
                new Vector3(-5, -97.5f, -3.6f),
                new Vector3(-0.8f, -97.5f, -3.7f),
                new Vector3(2.6f, -97.5f, -0.6f),
                new Vector3(6, -97.5f, -0.3f)
                
                };
            }

            m_explosion.Clear();

            // 设置炮台基本信息
            this.m_iShotID = shotGeneral.iShotID;
            this.m_iPos = shotGeneral.iPos;
            // Only a shot from the local player's seat later runs the fish test and sends the
            // message; other seats only see the markers.
            this.m_bSelf = (shotGeneral.iPos == GDUtil.myPlay.m_iTableNumExtra);
            this.m_iShotStatus = ShotStatus.NORMAL;
            this.m_iShotType = shotGeneral.shotType;
            
            // 炮填存活
            m_destroyTime = 40;
            // Cleared on each setup so the fish test can run once for this shot.
            m_bCollision = false;
            m_iExplosionIndex = 0;
            // Destroy follows the fortieth UpdateShot after SoonDestroy; the 200 lets
            // HandleInsurance act on the 201st UpdateShot, calling the empty Explosion for the
            // local seat or Destroy for other seats.
            m_insuranceTime = 200;

            List<int> tempTrans = new List<int>();
            uint tempPos;

            // Each 32-bit aim ID is read as eight 4-bit slots, lowest first, and zero slots are
            // skipped; for example a main ID of 0x31 yields slots 1 and 3, with main and sub slots
            // interleaved in that order.
            for (int i = 0; i < 8; i++)
            {
                tempPos = ((shotGeneral.uiAimFishMainID >> (i * 4)) & 0x0f);
                if (tempPos != 0)
                {
                    tempTrans.Add((int)tempPos);
                }

                tempPos = ((shotGeneral.uiAimFishSubID >> (i * 4)) & 0x0f);
                if (tempPos != 0)
                {
                    tempTrans.Add((int)tempPos);
                }
            }


            // One marker per slot, in slot order, so m_explosion and tempTrans share indexes and
            // Move reveals them in this order.
            for (int i = 0; i < tempTrans.Count; i++)
            {
                GameObject obj = BY_GameContain.Instance().GetGameObject(m_assetPath);
                obj.transform.localPosition = m_explosioinPos[tempTrans[i] - 1];
                obj.transform.parent = parentObj.transform;
                m_explosion.Add(obj);
            }

            // Kept so DetectCollision tests the same slots whose markers were placed.
            m_explosionPos = tempTrans;
        }
        #endregion

        #region 移动子弹
        /// <summary>
        /// 移动子弹
        /// </summary>
        protected override void Move()
        {
            // Once every marker has been shown the shot enters SOON_DESTROY; with no slots at all
            // this happens on the first call.
            if (m_iExplosionIndex > m_explosion.Count - 1)
            {
                SoonDestroy();
                return;
            }

            // 等间隔爆炸每个鱼缸
            if (m_iCurTime % m_iInteralExplosionTime == 0)
            {
                // m_iCurTime grows by 25 per call, so from a fresh instance, where it starts at 0,
                // a marker is revealed on every fourth call, beginning with the first.
                GameObject obj = m_explosion[m_iExplosionIndex];
                obj.SetActive(true);

                ++m_iExplosionIndex;

                // The index is already increased, so the sound plays after the first, third, fifth
                // marker and so on.
                if (m_iExplosionIndex % 2 > 0)
                {
                    PokerCommon.Music.MusicManage.Play2DEffMusic("fishAttack/by_attacked_16");
                }
            }

            m_iCurTime += 25;
        }
        #endregion

        #region 处理碰撞
        /// <summary>
        /// 处理碰撞
        /// </summary>
        /// <param name="bumpedObjs"></param>
        /// <returns></returns>
        public override bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            // Returns false in every case, so the caller never treats this shot as spent; its
            // effect is the message sent from DetectCollision.
            if (!m_bSelf)
            {
                return false;
            }

            if (m_bCollision)
            {
                return false;
            }

            // The test runs once, after more than half the markers are shown; with 6 markers Count
            // / 2 is 3, so it runs when the fourth has appeared.
            if (m_iExplosionIndex > m_explosion.Count / 2)
            {
                DetectCollision(bumpedObjs);
                m_bCollision = true;
            }

            return false;
        }

        private void DetectCollision(List<BY_IBumped> bumpedObjs)
        {
            List<BY_FishBase> fish = new List<BY_FishBase>();

            // Integer math gives one tenth of the screen width, rounded down; for example 192
            // pixels at a width of 1920.
            int bubbleDiameter = 120 * Screen.width / 1200;

            for (int i = 0; i < m_explosionPos.Count; i++)
            {
                // Each slot's fixed position is projected through the gun camera into screen
                // pixels and truncated to int before the circle test.
                Vector3 point = m_explosioinPos[m_explosionPos[i] - 1] ;

                // 转换成屏幕坐标
                Vector3 pointScreen = BY_GameContain.Instance().m_gunCamera.WorldToScreenPoint(point);

                CollisionPoint collisionPoint = new CollisionPoint();
                collisionPoint.x = (int)pointScreen.x;
                collisionPoint.y = (int)pointScreen.y;

                for (int j = 0; j < bumpedObjs.Count; j++)
                {
                    BY_FishBase tempFish = bumpedObjs[j] as BY_FishBase;
                    if (tempFish == null)
                        continue;

                    if (tempFish.m_iFishType == 6 || tempFish.m_iFishType == 11 || tempFish.m_iFishType == 13)
                        continue;

                    if (BY_FishCollision.PtInCircle(tempFish.GetCollision(), collisionPoint, bubbleDiameter))
                    {
                        // A fish inside several circles is listed once; identity is the pair of
                        // main and sub ID.
                        bool isContain = false;
                        for (int k = 0; k < fish.Count; k++)
                        {
                            if (fish[k].m_iMainID == tempFish.m_iMainID && fish[k].m_iSubID == tempFish.m_iSubID)
                            {
                                isContain = true;
                                break;
                            }
                        }

                        if (!isContain)
                        {
                            fish.Add(tempFish);
                        }
                    }
                }
            }

            // 发送冲击鱼缸的协议
            UdpSpeShotNetReqDef def = new UdpSpeShotNetReqDef();
            def.cMsgType = (byte)MsgType.SPECIAL_SHOT_CLASS;
            def.cShotID = (byte)ShotNetType.FORZEN_WATER_TYPE;
            // ORs the local table number, the constant 4, and the fish count shifted left by 3;
            // for example table 0 with two fish gives 4 | 16 = 20.
            def.iPosAndFishNum = (ushort)((GDUtil.myPlay.m_iTableNumExtra) | (4 << 0) | (fish.Count << 3));

            // The message is the header followed by one record per fish in the order found; it is
            // sent even when no fish matched, with a count of zero.
            List<System.Object> msgList = new List<object>();
            msgList.Add(def);

            for (int i = 0; i < fish.Count; i++)
            {
                BY_FishBase tempFish = fish[i];
                UdpShotDeadFishInfoDef deadFishInfo = new UdpShotDeadFishInfoDef();
                deadFishInfo.sFishType = (ushort)tempFish.m_iFishType;
                deadFishInfo.iFishMainID = (uint)tempFish.m_iMainID;
                deadFishInfo.cFishSubID = (byte)tempFish.m_iSubID;
                deadFishInfo.cExtraInfo = 0;
                msgList.Add(deadFishInfo);
            }

            DispatcherUtil.SendMsg((int)EventInfo.SEND_SHOT_SPECIAL_EXPLOSION, msgList, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }
        #endregion

        #region 销毁
        /// <summary>
        /// 销毁
        /// </summary>
        public override void Destroy()
        {
            // Every marker goes back to the pool and the list is emptied, so a second call returns
            // nothing twice.
            for (int i = 0; i < m_explosion.Count; i++)
            {
                BY_GameContain.Instance().ReturnGameObject(m_assetPath, m_explosion[i]);
            }
            m_explosion.Clear();

            this.m_shotObj = null;
            // UpdateShot and FastUpdateShot have no case for DESTROY, so this shot does nothing
            // more there apart from the timeout tick.
            this.m_iShotStatus = ShotStatus.DESTROY;
        }
        #endregion

        #region 计算碰撞区域
        /// <summary>
        /// 计算碰撞区域
        /// </summary>
        protected override void ComputeCollisionPoint()
        {

        }
        #endregion

        #region 产生网
        /// <summary>
        /// 产生网
        /// </summary>
        public override void Explosion(int iFishType = 0)
        {

        }
        #endregion
    }
}
