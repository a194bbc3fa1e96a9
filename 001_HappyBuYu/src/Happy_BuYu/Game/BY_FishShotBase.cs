/*
 * Drives one fish-fired projectile through three states. SetShotInfo takes a body and an explosion
 * object from the BY_GameContain pool and aims the body from the start point at the end point.
 * Update moves the body forward on each call until it has covered the start-to-end distance.
 * Explosion then swaps the body for the explosion effect and, when the shot targets the local
 * player's seat, sends a hit message. After a fixed number of further Update calls, Destroy
 * returns both objects to the pool. The owner learns that a shot is finished only by reading its
 * status, and SetShotInfo must run before Update or Explosion because both use the objects it
 * fetches.
 */
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Util;
namespace Happy_BuYu.Game
{
    public class BY_FishShotBase
    {
        public const string FISH_SHOT_EXPLOR = "FishShotExplor";
        /// <summary>
        /// 鱼弹头状态
        /// </summary>
        public enum FishShotStatus
        {
            //正常
            NORMAL,
            //播放爆炸
            EXPLOSION,
            //销毁
            DESTROY
        }
        /// <summary>
        /// 系统
        /// </summary>
        public int m_iMainID;
        /// <summary>
        /// 子系统
        /// </summary>
        public int m_iSubID;

        protected GameObject m_parent;

        protected GameObject m_body;

        protected GameObject m_explosionBody;

        /// <summary>
        /// Pool keys the two objects were fetched with; Destroy must return each object under the
        /// same key it came from.
        /// </summary>
        protected string m_shotKey = string.Empty;
        protected string m_netKey = string.Empty;

        protected int m_iShotId;

        protected int m_iFishType;

        /// <summary>
        /// 自己的弹头
        /// </summary>
        protected bool m_bSelf;


        /// <summary>
        /// 起点
        /// </summary>
        protected Vector3 m_lisStartPos = Vector3.zero;

        /// <summary>
        /// 终点
        /// </summary>
        protected Vector3 m_lisEndPos = Vector3.zero;

        /// <summary>
        /// 距离
        /// </summary>
        protected float m_fDistance;

        /// <summary>
        /// 速度
        /// </summary>
        protected float m_fSpeed = 0.6f;

        /// <summary>
        /// Number of Update calls the explosion stays visible before Destroy runs; at one call per
        /// frame this is 60 frames.
        /// </summary>
        protected int m_iExplosionFrame = 60;

        protected int m_iCurExplosionFrame;

        /// <summary>
        /// 攻击的目标
        /// </summary>
        protected int m_iTarget;

        protected bool bViolent = false;

        /// <summary>
        /// Particle systems under the body; they loop while the shot flies and have looping
        /// switched off on Destroy.
        /// </summary>
        protected List<ParticleSystem> m_lisParticles = new List<ParticleSystem>();

        protected BY_GameGlobalParam.FishShotType m_type;

        protected FishShotStatus m_status;

        /// <summary>
        /// 通过距离算计算爆炸
        /// </summary>
        protected bool m_bSelfExplosion = false;

        /// <summary>
        /// 构造
        /// </summary>
        public BY_FishShotBase()
        {

        }
        /// <summary>
        /// 设置弹头信息
        /// </summary>
        /// <param name="fishShotGeneral"></param>
        /// <param name="parent"></param>
        public virtual void SetShotInfo(FishShotGeneralInfo fishShotGeneral, GameObject parent)
        {
            // Every field is reset here, so a pooled instance can be reused for a new shot without
            // carrying old state.
            m_parent = parent;

            // Subclasses that pool under another type key overwrite this after calling the base
            // method.
            m_type = BY_GameGlobalParam.FishShotType.FS_NORMAL_SHOT;

            m_status = FishShotStatus.NORMAL;

            m_iFishType = fishShotGeneral.iFishType;

            m_iShotId = fishShotGeneral.iShotID;

            m_lisStartPos = fishShotGeneral.position;
            // The end point is pushed 0.5 along z, and the travel distance below is measured to
            // this shifted point.
            m_lisEndPos = fishShotGeneral.targetPosition + new Vector3(0,0,0.5f);
            m_iMainID = fishShotGeneral.iMainID;
            m_iSubID = fishShotGeneral.iSubID;
            m_iTarget = fishShotGeneral.iTarget;

            // True when the target index equals the local player's extra table number.
            m_bSelf = (GDUtil.myPlay.m_iTableNumExtra == fishShotGeneral.iTarget);
            // Travel budget for Update; for example, a distance of 6 at speed 0.6 explodes after
            // about 10 moves.
            m_fDistance = Vector3.Distance(m_lisStartPos, m_lisEndPos);
            m_iCurExplosionFrame = 0;
            // After Destroy both references are null, so these branches only run when a live shot
            // is set up again without being destroyed first.
            if (this.m_body != null)
            {
                UnityEngine.Object.Destroy(this.m_body);
            }
            if (this.m_explosionBody != null)
            {
                UnityEngine.Object.Destroy(this.m_explosionBody);
            }

            // The prefab key depends on the fish type and shot type; see
            // BY_FishShotContain.GetFishShotKey.
            m_shotKey = BY_FishShotContain.GetFishShotKey(m_iFishType, (int)fishShotGeneral.iShotType);
            m_body = BY_GameContain.Instance().GetGameObject(m_shotKey);
            m_body.transform.parent = parent.transform;
            m_body.transform.position = m_lisStartPos;
            m_body.transform.LookAt(m_lisEndPos);
            m_body.SetActive(true);

            m_netKey = BY_FishShotContain.GetFishShotNetKey(this.m_iFishType, (int)fishShotGeneral.iShotType);
            m_explosionBody = BY_GameContain.Instance().GetGameObject(m_netKey);
            // The explosion object is parented now but stays hidden until Explosion activates and
            // places it.
            m_explosionBody.transform.parent = parent.transform;

            m_bSelfExplosion = false;
            m_lisParticles.Clear();
            // Looping is switched on so the trail keeps playing for the whole flight.
            ParticleSystem[] shotParticles = m_body.gameObject.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < shotParticles.Length; i++)
            {
                m_lisParticles.Add(shotParticles[i]);
                shotParticles[i].loop = true;
            }

            // A speed of zero or less from the message falls back to the default of 0.6 units per
            // Update.
            if (fishShotGeneral.fSpeed > 0)
            {
                m_fSpeed = fishShotGeneral.fSpeed;
            }
            else
            {
                m_fSpeed = 0.6f;
            }
        }

        /// <summary>
        /// Returns both objects to the pool under their keys and marks the shot DESTROY, which the
        /// container uses to move it to the idle list.
        /// </summary>
        public virtual void Destroy()
        {
            if (m_body != null)
            {
                BY_GameContain.Instance().ReturnGameObject(m_shotKey, m_body);
                m_body = null;
            }
            if (m_explosionBody != null)
            {
                BY_GameContain.Instance().ReturnGameObject(m_netKey, m_explosionBody);
                m_explosionBody = null;
            }
            // The list still holds the body's particle systems after the body has been returned to
            // the pool; they are only cleared on the next SetShotInfo.
            foreach (ParticleSystem particle in m_lisParticles)
            {
                particle.loop = false;
            }
            this.m_status = FishShotStatus.DESTROY;
        }
        /// <summary>
        /// 更新
        /// </summary>
        public virtual void Update()
        {
            // A shot in the DESTROY state does nothing here.
            if (m_status == FishShotStatus.NORMAL)
            {
                // Progress is the distance from the start point, so overshooting by up to one step
                // still triggers the explosion.
                float dis = Vector3.Distance(m_body.transform.localPosition, m_lisStartPos);
                if (dis >= m_fDistance)
                {
                    // Without self-explosion, a shot whose target seat index is -1 keeps flying
                    // past its end point instead of exploding.
                    if (m_bSelfExplosion == false)
                    {
                        //不发协议炸
                        if ((GDUtil.tableItem as BY_GameTableItem).m_arrPlayerSIndex[m_iTarget] != -1)
                        {
                            Explosion();
                            return;
                        }
                    }
                    else
                    {
                        this.Explosion();
                        return;
                    }
                }
                // Moves along the body's own forward axis, which LookAt pointed at the end point
                // during setup.
                this.m_body.transform.Translate(Vector3.forward * this.m_fSpeed);
            }
            else if (this.m_status == FishShotStatus.EXPLOSION)
            {
                // Counts the frames of the explosion; the 60th call destroys the shot.
                m_iCurExplosionFrame++;
                if (m_iCurExplosionFrame >= m_iExplosionFrame)
                {
                    Destroy();
                    return;
                }
            }
        }

        public virtual void Explosion()
        {
            // The explosion effect is placed at the shifted end point, not at the body's current
            // position.
            m_body.SetActive(false);
            m_explosionBody.SetActive(true);
            m_explosionBody.transform.position = m_lisEndPos;
            this.m_status = FishShotStatus.EXPLOSION;
            // Only the client whose display position matches the target sends message 32, so each
            // hit is reported by one seat.
            int iSelfPos = (GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos;
            if (this.m_iTarget == iSelfPos)
            {
                //伤害鱼
                FishShotHitGunDef sMsg = new FishShotHitGunDef();
                sMsg.cMsgType = 32;
                // The cast to byte keeps only the low eight bits of the shot id.
                sMsg.cShotID = (byte)m_iShotId;
                sMsg.cIndex = 0;
                DispatcherUtil.SendMsg(32, sMsg, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
        }
        /// <summary>
        /// 获取当前弹头状态
        /// </summary>
        /// <returns></returns>
        public FishShotStatus GetStatus()
        {
            return m_status;
        }
        /// <summary>
        /// 返回鱼类型
        /// </summary>
        /// <returns></returns>
        public int GetFishType()
        {
            return m_iFishType;
        }
        /// <summary>
        /// 返回鱼弹头类型
        /// </summary>
        /// <returns></returns>
        public BY_GameGlobalParam.FishShotType GetFishShotType()
        {
            return m_type;
        }

    }
}
