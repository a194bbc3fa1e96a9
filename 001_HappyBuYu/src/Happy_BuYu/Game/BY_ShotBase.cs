/*
 * Models one bullet from spawn to pool return. SetShotInfo must run first: it copies the spawn
 * data, takes the prefab from the BY_GameContain pool under a key from GetAssetKey, orients it and
 * gathers its collision child transforms. FastUpdateShot moves a NORMAL shot, while UpdateShot
 * refreshes its screen-space collision points, counts a SOON_DESTROY shot down to Destroy and
 * ticks a timeout. CollisionObject, called with the current fish, may reflect the shot at screen
 * edges and, for the local player's seat, turns a hit or an off-screen position into a net via
 * Explosion, which starts SOON_DESTROY. Destroy returns the object to the pool and marks DESTROY.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PokerCommon.Util;
using PokerCommon.Music;
using PokerUtil;
using Happy_BuYu.Common;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 子弹处理基类
    /// </summary>
    public class BY_ShotBase : BY_IBump, BY_IBumped
    {

        #region 中间状态
        /// <summary>
        /// 子弹的状态
        /// </summary>
        public enum ShotStatus { NORMAL, SOON_DESTROY, DESTROY };
        #endregion

        #region 成员定义

        // 子弹外飞的保险时间
        public const int INSURANCE_TIME = 200;

        /// <summary>
        /// 子弹加速度
        /// </summary>
        public const float m_shotAddSpeed = 0.1f;

        /// <summary>
        /// 子弹最大速度
        /// </summary>
        public const float m_shotMaxSpeed = 0.9f;

        /// <summary>
        /// 该子弹当前速度
        /// </summary>
        protected float m_fCurSpeed;

        /// <summary>
        /// 子弹的自身角度
        /// </summary>
        protected float m_fSelfAngle;

        /// <summary>
        /// 子弹的唯一编号
        /// </summary>
        protected int m_iShotID;

        /// <summary>
        /// 是否是自身发的子弹
        /// </summary>
        protected bool m_bSelf;

        /// <summary>
        /// 对应的炮位置索引
        /// </summary>
        protected int m_iPos;

        /// <summary>
        /// 发射者的炮等级
        /// </summary>
        protected int m_iShotLevel;

        /// <summary>
        /// 对应播放时用的玩家ID
        /// </summary>
        protected int m_iPlaneID;

        /// <summary>
        /// 消耗的兑换分
        /// </summary>
        protected int m_iBetValue;

        /// <summary>
        /// 是否是暴走状态
        /// </summary>
        protected bool m_bViolent;

        /// <summary>
        /// 锁定的鱼的主ID
        /// </summary>
        protected uint m_iAimFishMainID;
        /// <summary>
        /// 锁定的鱼的子ID
        /// </summary>
        protected uint m_iAimFishSubID;

        /// <summary>
        /// 初始化位置
        /// </summary>
        protected Vector3 m_initPosition;

        /// <summary>
        /// 子弹在3D场景中的gameObject
        /// </summary>
        protected GameObject m_shotObj;

        /// <summary>
        /// 子弹的普通模型
        /// </summary>
        protected GameObject m_normal;
        /// <summary>
        /// 子弹的狂暴模型
        /// </summary>
        protected GameObject m_kuangBao;

        /// <summary>
        /// 子弹的状态
        /// </summary>
        protected ShotStatus m_iShotStatus;

        /// <summary>
        /// 子弹的类型
        /// </summary>
        protected BY_GameGlobalParam.ShotClassType m_iShotType;

        /// <summary>
        /// 即将销毁的时间
        /// </summary>
        protected int m_destroyTime = 1;

        /// <summary>
        /// 当前销毁的时间
        /// </summary>
        protected int m_curDestroyTime;

        /// <summary>
        /// 加载器的索引
        /// </summary>
        protected string m_key = string.Empty;

        /// <summary>
        /// 屏幕碰撞点3D的点
        /// </summary>
        protected List<Transform> m_lisCollsion3dPoint = new List<Transform>();

        /// <summary>
        /// 屏幕碰撞点
        /// </summary>
        protected List<CollisionPoint> m_lisCollisionPoint = new List<CollisionPoint>();

        /// <summary>
        /// 子弹外飞的保险时间
        /// </summary>
        protected int m_insuranceTime;

        /// <summary>
        /// 左右方向
        /// </summary>
        private bool m_bIsLeftDir;
        /// <summary>
        /// true是上,false是下
        /// </summary>
        private bool m_bIsUpDir;
        #endregion

        #region 设置子弹的基本信息
        /// <summary>
        /// 设置子弹的基本信息
        /// </summary>
        /// <param name="shotGeneral">子弹的基本信息</param>
        /// <param name="parentObj">父亲节点</param>
        public virtual void SetShotInfo(ShotGeneralInfo shotGeneral, GameObject parentObj)
        {
            this.m_iShotID = shotGeneral.iShotID;
            this.m_fSelfAngle = shotGeneral.fAngle;
            this.m_initPosition = shotGeneral.position;
            this.m_iPos = shotGeneral.iPos;
            this.m_iShotLevel = shotGeneral.iShotLevel;
            this.m_iPlaneID = 1;
            // A shot belongs to the local player when its seat equals the local table number; only
            // such shots test fish hits and make nets.
            this.m_bSelf = (shotGeneral.iPos == GDUtil.myPlay.m_iTableNumExtra);
            this.m_iShotStatus = ShotStatus.NORMAL;
            this.m_iShotType = shotGeneral.shotType;
            // Speed comes from the gun profile by shot level and is multiplied by Time.deltaTime
            // in Move and Explosion, so it is a rate per second.
            this.m_fCurSpeed = GlobalVO.BY_GunProfiles.m_gunAttri.GetShotFlySpeed(m_iShotLevel);
            this.m_iBetValue = shotGeneral.iBetValue;
            this.m_bViolent = shotGeneral.bViolent;
            this.m_iAimFishMainID = shotGeneral.uiAimFishMainID;
            this.m_iAimFishSubID = shotGeneral.uiAimFishSubID;

            // Both lists are emptied so ComputeCollisionPoint rebuilds the screen points from this
            // prefab's children on its first run.
            this.m_lisCollisionPoint.Clear();
            this.m_lisCollsion3dPoint.Clear();

            // Stored so Destroy returns the object to the same pool it came from.
            this.m_key = GetAssetKey();

            this.m_shotObj = BY_GameContain.Instance().GetGameObject(m_key);
            // The parent is set before the local position, rotation and scale, so those apply
            // relative to parentObj; rotating only about Y makes the angle a heading in the XZ
            // plane.
            this.m_shotObj.transform.parent = parentObj.transform;
            this.m_shotObj.transform.localPosition = m_initPosition;
            this.m_shotObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, m_fSelfAngle, 0f));
            this.m_shotObj.transform.localScale = new Vector3(1f, 1f, 1f);
            this.m_shotObj.SetActive(true);


            // The prefab must have children named "shot" and "shot_KB"; FindChild returns null for
            // a missing name and reading gameObject from it would fail.
            this.m_normal = this.m_shotObj.transform.FindChild("shot").gameObject;
            this.m_kuangBao = this.m_shotObj.transform.FindChild("shot_KB").gameObject;
            // The pooled object may still have this model enabled from Destroy, so it is hidden
            // first and shown again only if SetShotKuangBao finds a matching gun status.
            this.m_kuangBao.SetActive(false);
            SetShotKuangBao();


            // Move uses sin for x and cos for z, so angles from 180 up move toward negative x
            // (left flag set) and angles between 90 and 270 move toward negative z (up flag
            // clear); for example 200 gives left and not up.
            if (this.m_fSelfAngle < 180)
            {
                this.m_bIsLeftDir = false;
            }
            else
            {
                this.m_bIsLeftDir = true;
            }
            if (this.m_fSelfAngle > 90 && this.m_fSelfAngle < 270)
            {
                this.m_bIsUpDir = false;
            }
            else
            {
                this.m_bIsUpDir = true;
            }

            Transform tempTrans = null;

            // Collects children named Collsion0, Collsion1 and so on, at most ten, stopping at the
            // first missing name; a prefab with none leaves the lists empty and CollisionObject
            // then never reports a hit or out-of-bounds.
            for (int i = 0; i < 10; i++)
            {
                tempTrans = this.m_shotObj.transform.FindChild("Collsion" + i);
                if (tempTrans == null)
                    break;

                this.m_lisCollsion3dPoint.Add(tempTrans);
            }
            // 子弹外飞保险时间
            m_insuranceTime = INSURANCE_TIME;
        }
        #endregion


        /// <summary>
        /// 设置子弹的狂暴模型
        /// </summary>
        protected virtual void SetShotKuangBao()
        {
            // 该炮位有玩家
            if (GDUtil.tableItem.m_ArrSPlayers[m_iPos] != null)
            {
                // Runs only when a player sits at m_iPos; the extra model is shown when either of
                // the two gun status keys is in that player's dictionary.
                BY_GamePlayerNode player = GDUtil.tableItem.m_ArrSPlayers[m_iPos] as BY_GamePlayerNode;
                if (player.m_dicLogicGunStatus.ContainsKey((int)BY_GameGlobalParam.LogicGunStatus.GUN_TYPE_ZIDONG) ||
                    player.m_dicLogicGunStatus.ContainsKey((int)BY_GameGlobalParam.LogicGunStatus.GUN_TYPE_AUTO))
                {
                    // 子弹狂暴模型
                    this.m_kuangBao.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 获取预设的加载key
        /// </summary>
        /// <returns></returns>
        protected virtual string GetAssetKey()
        {
            // Example: room color 2 and index 3 give "Game/shot/prefab/shot_2_3", while level 99
            // ignores the color and gives "Game/shot/prefab/shot_99_3".
            BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;
            int colorIndex = GlobalVO.BY_RoomProfiles.GetRoomShotColor((int)globalParam.m_iRoomType);
            int shotIndex = GlobalVO.BY_RoomProfiles.GetRoomShotIndex((int)globalParam.m_iRoomType, m_iShotLevel);

            if (m_iShotLevel == 99)
            {
                return "Game/shot/prefab/shot_99_" + shotIndex;
            }
            else
            {
                return "Game/shot/prefab/shot_" + colorIndex + "_" + shotIndex;
            }
        }


        #region 销毁子弹
        /// <summary>
        /// 销毁子弹
        /// </summary>
        public virtual void Destroy()
        {
            // The extra model is left enabled when the object goes back to the pool; SetShotInfo
            // hides it again on reuse.
            this.m_kuangBao.SetActive(true);

            BY_GameContain.Instance().ReturnGameObject(m_key, m_shotObj);

            // From here on m_shotObj is null, so GetCurPosition and Explosion must not be called
            // on this shot.
            this.m_shotObj = null;
            this.m_iShotStatus = ShotStatus.DESTROY;
        }
        #endregion

        #region 即将销毁子弹
        /// <summary>
        /// 即将销毁子弹
        /// </summary>
        public virtual void SoonDestroy()
        {
            // Emptying the screen points stops further collision and bounds tests, and
            // ComputeCollisionPoint will not refill them because the status is no longer NORMAL.
            m_lisCollisionPoint.Clear();
            m_lisCollsion3dPoint.Clear();

            this.m_iShotStatus = ShotStatus.SOON_DESTROY;
            // UpdateShot decrements this on each call and calls Destroy at zero; with the default
            // 1 that is the next UpdateShot, with 40 the fortieth.
            this.m_curDestroyTime = m_destroyTime;

            // Checked for null because subclasses such as BY_FreezeShot never assign this model.
            if (m_kuangBao != null)
                this.m_kuangBao.SetActive(false);
        }
        #endregion

        #region 产生网
        /// <summary>
        /// 产生网
        /// </summary>
        public virtual void Explosion(int iFishType = 0)
        {
            // Takes an idle net record, fills it with this shot's ID as net ID, seat, type, level
            // and bet, places it just ahead of the bullet, queues it, and then starts the destroy
            // countdown.
            NetGeneralInfo netGeneral = BY_GameContain.Instance().GetIdleNetGeneral();

            netGeneral.iNetID = m_iShotID;
            netGeneral.iPos = m_iPos;
            netGeneral.netType = (BY_GameGlobalParam.NetClassType)m_iShotType;

            // 网往前飞
            float temp_x = (float)(m_fCurSpeed * Time.deltaTime * Math.Sin(m_fSelfAngle / 180 * System.Math.PI));
            float temp_z = (float)(m_fCurSpeed * Time.deltaTime * Math.Cos(m_fSelfAngle / 180 * System.Math.PI));
            // The offset is one frame of movement, halved when IfloseToGunFish is true for the hit
            // fish's type and doubled otherwise; for example speed 10, deltaTime 0.02 and angle 90
            // give an x step of 0.2, placed at 0.1 or 0.4. A miss passes type 0.
            if ((GDUtil.globalParams as BY_GameGlobalParam).IfloseToGunFish(iFishType))
            {
                temp_x = temp_x / 2;
                temp_z = temp_z / 2;
            }
            else
            {
                temp_x = temp_x * 2;
                temp_z = temp_z * 2;
            }
            // The net keeps the bullet's height and is offset only in x and z.
            netGeneral.position = new Vector3(this.m_shotObj.transform.position.x + temp_x, this.m_shotObj.transform.position.y,
                                                this.m_shotObj.transform.transform.position.z + temp_z);
            netGeneral.iNetLevel = m_iShotLevel;
            netGeneral.iBetValue = m_iBetValue;

            // 生成网
            BY_GameContain.Instance().AddNetGeneral(netGeneral);

            // 清除子弹
            SoonDestroy();
        }
        #endregion

        #region 更新子弹状态
        /// <summary>
        /// 更新子弹状态
        /// </summary>
        public virtual void UpdateShot()
        {
            // Screen points are refreshed only while NORMAL; DESTROY has no case, so a destroyed
            // shot only reaches the timeout tick below.
            switch (m_iShotStatus)
            {
                case ShotStatus.NORMAL:
                    ComputeCollisionPoint();
                    break;

                case ShotStatus.SOON_DESTROY:
                    this.m_curDestroyTime--;
                    if (m_curDestroyTime <= 0)
                    {
                        Destroy();
                    }
                    break;
            }

            // Runs for every status but acts only on a shot that is still NORMAL.
            HandleInsurance();

        }

        /// <summary>
        /// Moves only a NORMAL shot; UpdateShot itself never moves the bullet.
        /// </summary>
        public void FastUpdateShot()
        {
            switch (m_iShotStatus)
            {
                case ShotStatus.NORMAL:
                    Move();
                    break;
            }
        }

        /// <summary>
        /// 处理子弹外飞的保险时间
        /// </summary>
        private void HandleInsurance()
        {
            // Starting from 200, the counter goes negative on the 201st UpdateShot; a shot still
            // NORMAL then becomes a net for the local seat, or for other seats is destroyed at
            // once with no net and no SOON_DESTROY delay.
            m_insuranceTime--;
            if (m_insuranceTime < 0 && this.m_iShotStatus == ShotStatus.NORMAL)
            {
                if (m_bSelf)
                {
                    Explosion();
                }
                else
                {
                    Destroy();
                }
            }
        }
        #endregion

        #region 子弹移动
        /// <summary>
        /// 子弹移动
        /// </summary>
        protected virtual void Move()
        {

            // One step along the heading: x by sin and z by cos of the angle in degrees, scaled by
            // speed and frame time, with y unchanged; angle 0 moves only along z.
            float temp_x = (float)(m_fCurSpeed * Time.deltaTime * Math.Sin(m_fSelfAngle / 180 * System.Math.PI));
            float temp_z = (float)(m_fCurSpeed * Time.deltaTime * Math.Cos(m_fSelfAngle / 180 * System.Math.PI));

            this.m_shotObj.transform.localPosition = new Vector3(this.m_shotObj.transform.position.x + temp_x, this.m_shotObj.transform.position.y,
                                                      this.m_shotObj.transform.transform.position.z + temp_z);
        }
        #endregion

        #region 计算子弹碰撞位置
        /// <summary>
        /// 计算子弹碰撞位置
        /// </summary>
        protected virtual void ComputeCollisionPoint()
        {
            // Converts each collision child to gun-camera screen pixels, truncated to int.
            if (m_iShotStatus != ShotStatus.NORMAL)
            {
                return;
            }

            // An empty list means the first run after SetShotInfo: points are created once and
            // then updated in place by index, which needs the number of collision children to stay
            // the same; in-place edits through the list indexer compile only because
            // CollisionPoint is a class.
            bool isInit = m_lisCollisionPoint.Count == 0 ? true : false;

            for (int i = 0; i < m_lisCollsion3dPoint.Count; i++)
            {
                Vector3 pos3d = BY_GameContain.Instance().m_gunCamera.WorldToScreenPoint(m_lisCollsion3dPoint[i].position);
                if (isInit)
                {
                    m_lisCollisionPoint.Add(new CollisionPoint((int)pos3d.x, (int)pos3d.y));
                }
                else
                {
                    m_lisCollisionPoint[i].x = (int)pos3d.x;
                    m_lisCollisionPoint[i].y = (int)pos3d.y;
                }
            }
        }
        #endregion

        #region 判断子弹是否与鱼NEW碰撞
        /// <summary>
        /// 判断子弹是否与鱼NEW碰撞
        /// </summary>
        /// <param name="bumpedObjs"></param>
        /// <returns></returns>
        public virtual bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            // The edge reflection runs for every NORMAL shot, other seats' shots included, before
            // the local-seat checks below.
            if (this.m_iShotStatus == ShotStatus.NORMAL)
            {
                Antimissile();
            }

            if (!this.m_bSelf)
            {
                return false;
            }

            if (this.m_iShotStatus != ShotStatus.NORMAL)
            {
                return false;
            }

            // Empty until the first ComputeCollisionPoint run, so nothing is tested before the
            // screen points exist.
            if (m_lisCollisionPoint.Count <= 0)
            {
                return false;
            }

            // Fish are tested in list order and the first accepted hit returns, so at most one
            // fish is hit per call.
            for (int i = 0; i < bumpedObjs.Count; i++)
            {
                if (BY_FishCollision.OccurCollision(bumpedObjs[i].GetCollision(), m_lisCollisionPoint))
                {
                    // With a locked target and lock mode on for the local player, a hit on any
                    // other fish is ignored and the bullet flies on; a zero main ID means no lock,
                    // and Antimissile clears both IDs after a reflection.
                    BY_FishBase fish = bumpedObjs[i] as BY_FishBase;
                    // 如果有锁定的鱼，则只发生与锁定鱼碰撞
                    if (m_iAimFishMainID > 0 && (m_iAimFishMainID != fish.m_iMainID || m_iAimFishSubID != fish.m_iSubID)
                        && (GDUtil.myPlay as BY_GamePlayerNode).m_bLockFishOn)
                    {
                        continue;
                    }

                    // The fish is told it was hit and the net is placed by its type; returning
                    // true tells the caller this shot is spent.
                    fish.Hit();
                    Explosion(fish.m_iFishType);
                    return true;
                }
            }

            // Tried only when no fish was hit; an out-of-bounds shot still makes a net, at the
            // default type 0.
            if (JudgeOutBounds(m_lisCollisionPoint))
            {
                Explosion();
                return true;
            }

            return false;
        }
        #endregion

        #region 开启子弹的防弹模式
        /// <summary>
        /// 开启子弹的防弹模式
        /// </summary>
        protected virtual void Antimissile()
        {
            // 如果没有开启防弹模式
            if (!BY_RoomContain.Instance().bAntimissile)
                return;

            // 如果没有激活导弹则不开启防弹模式
            if (!(GDUtil.tableItem.m_ArrSPlayers[m_iPos] is BY_GamePlayerNode) || (GDUtil.tableItem.m_ArrSPlayers[m_iPos] as BY_GamePlayerNode).m_iFashGunBaseSkinLastTime == 0)
                return;


            // Reached only when the room flag is on and the seat's player node has a nonzero
            // m_iFashGunBaseSkinLastTime; every edge test uses just the first collision point.
            if (m_lisCollisionPoint == null || m_lisCollisionPoint.Count <= 0)
            {
                return;
            }

            // A side edge counts only while the shot is still heading out through it, except that
            // more than 100 pixels outside counts either way; the side test wins over the top and
            // bottom test, so at most one reflection happens per call. 360 minus the angle flips
            // the x motion, for example 60 becomes 300.
            if (m_lisCollisionPoint[0].x < 0 && m_bIsLeftDir || m_lisCollisionPoint[0].x > Screen.width && !m_bIsLeftDir || m_lisCollisionPoint[0].x < -100 || m_lisCollisionPoint[0].x > Screen.width + 100)
            {
                m_fSelfAngle = 360 - m_fSelfAngle;
                // The lock is dropped so the reflected shot can hit any fish.
                m_iAimFishMainID = 0;
                m_iAimFishSubID = 0;

                m_shotObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, m_fSelfAngle, 0f));
                m_bIsLeftDir = !m_bIsLeftDir;
                // Far outside, the flag is set from the side the point is on instead of only
                // toggled: beyond -100 gives not-left, beyond width plus 100 gives left.
                if (m_lisCollisionPoint[0].x < -100)
                {
                    m_bIsLeftDir = false;
                }
                else if (m_lisCollisionPoint[0].x > Screen.width + 100)
                {
                    m_bIsLeftDir = true;
                }
            }
            else if (m_lisCollisionPoint[0].y < 0 && !m_bIsUpDir ||
                m_lisCollisionPoint[0].y > Screen.height && m_bIsUpDir ||
                m_lisCollisionPoint[0].y < -100 || m_lisCollisionPoint[0].y > Screen.height + 100)
            {
                // 180 minus the angle below 180 and 540 minus it above flip the z motion and keep
                // the result within 0 to 360; for example 30 becomes 150 and 300 becomes 240,
                // while exactly 180 is left unchanged.
                if (m_fSelfAngle < 180)
                {
                    m_fSelfAngle = 180 - m_fSelfAngle;
                }
                else if (m_fSelfAngle > 180)
                {
                    m_fSelfAngle = 540 - m_fSelfAngle;
                }

                m_iAimFishMainID = 0;
                m_iAimFishSubID = 0;

                m_shotObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, m_fSelfAngle, 0f));
                m_bIsUpDir = !m_bIsUpDir;
                if (m_lisCollisionPoint[0].y < -100)
                {
                    m_bIsUpDir = true;
                }
                else if (m_lisCollisionPoint[0].y > Screen.height + 100)
                {
                    m_bIsUpDir = false;
                }
            }
        }
        #endregion

        #region 判断子弹是否有碰撞出边界，如果出了边界，直接销毁子弹
        /// <summary>
        /// 判断子弹是否有碰撞出边界，如果出了边界，直接销毁子弹
        /// </summary>
        /// <param Name="m_lisCollisionPoint"></param>
        /// <returns>true: 需要做销毁处理</returns>
        protected virtual bool JudgeOutBounds(List<CollisionPoint> m_lisCollisionPoint)
        {
            // Checks the list passed in, not the field of the same name; only the first point
            // counts, and the shot is out when it lies more than 200 pixels past any screen edge,
            // for example x above 1480 on a 1280-wide screen.
            if (m_lisCollisionPoint.Count <= 0)
            {
                return false;
            }

            if ((m_lisCollisionPoint[0].x < -200 ||
                m_lisCollisionPoint[0].x > Screen.width + INSURANCE_TIME ||
                m_lisCollisionPoint[0].y < -200 ||
                m_lisCollisionPoint[0].y > Screen.height + INSURANCE_TIME))
            {
                //销毁子弹
                return true;
            }
            return false;
        }
        #endregion

        #region 相关GetSet
        /// <summary>
        /// 获取碰撞信息
        /// </summary>
        /// <returns></returns>
        public virtual List<CollisionPoint> GetCollision()
        {
            // Returns the live list, so callers see later in-place updates and the clearing done
            // by SoonDestroy.
            return m_lisCollisionPoint;
        }

        /// <summary>
        /// 获取子弹的状态
        /// </summary>
        /// <returns></returns>
        public ShotStatus GetShotStatus()
        {
            return m_iShotStatus;
        }

        /// <summary>
        /// 获取子弹的类型
        /// </summary>
        /// <returns></returns>
        public BY_GameGlobalParam.ShotClassType GetShotClassType()
        {
            return m_iShotType;
        }

        /// <summary>
        /// 返回子弹唯一ID
        /// </summary>
        /// <returns></returns>
        public int GetShotID()
        {
            return this.m_iShotID;
        }

        /// <summary>
        /// 获取子弹当前位置
        /// </summary>
        /// <returns></returns>
        public Vector3 GetCurPosition()
        {
            // Valid only before Destroy, which sets m_shotObj to null.
            return this.m_shotObj.transform.position;
        }

        /// <summary>
        /// 获取子弹对应的炮位
        /// </summary>
        /// <returns></returns>
        public int GetPlayPos()
        {
            return this.m_iPos;
        }
        #endregion
    }
}
