/*
 * Handles the super shot, which never hits fish. After the base setup it sets its type to
 * SHOT_SUPER and a 40-update destroy delay, and collects particle systems and extra effect objects
 * under the prefab's "eff" child. CollisionObject only explodes the local seat's shot once it
 * passes its range or leaves the screen. SoonDestroy stops particle looping and hides the model
 * and extras for the delay, and Destroy shows them again after pooling so a reused object starts
 * visible.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PokerCommon.Util;
using PokerCommon.Music;

namespace Happy_BuYu.Game
{
    public class BY_SuperShotBase : BY_ShotBase
    {
        /// <summary>
        /// 粒子特效
        /// </summary>
        protected List<ParticleSystem> m_lisParticles = new List<ParticleSystem>();

        /// <summary>
        /// 额外的特效
        /// </summary>
        protected List<GameObject> m_lisParticlesExtra = new List<GameObject>();

        /// <summary>
        /// 子弹实体模型
        /// </summary>
        protected GameObject m_entity;

        #region 设置子弹基本属性
        /// <summary>
        /// 设置子弹基本属性
        /// </summary>
        /// <param name="shotGeneral"></param>
        /// <param name="parentObj"></param>
        public override void SetShotInfo(ShotGeneralInfo shotGeneral, GameObject parentObj)
        {
            // 设置炮台基本信息
            base.SetShotInfo(shotGeneral, parentObj);

            this.m_iShotType = BY_GameGlobalParam.ShotClassType.SHOT_SUPER;

            // 炮填存活
            m_destroyTime = 40;

            #region 处理特效
            m_lisParticles.Clear();
            Transform tempTrans = m_shotObj.transform.FindChild("eff");
            if (tempTrans != null)
            {
                // 加载关联的粒子特效
                ParticleSystem[] particleTemp = tempTrans.gameObject.GetComponentsInChildren<ParticleSystem>();
                for (int i = 0; i < particleTemp.Length; i++)
                {
                    this.m_lisParticles.Add(particleTemp[i]);
                    // Clear drops particles left over from an earlier use of the pooled object,
                    // and looping keeps them emitting until SoonDestroy turns it off.
                    particleTemp[i].Clear();
                    particleTemp[i].loop = true;
                }

                m_lisParticlesExtra.Clear();
                // Keeps whichever of banqiu_wdtm1 to banqiu_wdtm4 exist; missing ones are skipped.
                for (int i = 1; i < 5; i++)
                {
                    if (tempTrans.FindChild("banqiu_wdtm" + i) != null)
                    {
                        m_lisParticlesExtra.Add(tempTrans.FindChild("banqiu_wdtm" + i).gameObject);
                    }
                }
            }
            #endregion

            // The same child the base stores as m_normal; SoonDestroy hides it and Destroy shows
            // it again.
            m_entity = this.m_shotObj.transform.FindChild("shot").gameObject;



        }

        #endregion

        #region 计算碰撞
        /// <summary>
        /// 计算碰撞
        /// </summary>
        /// <param name="bumpedObjs"></param>
        /// <returns></returns>
        public override bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {

            if (!this.m_bSelf)
            {
                return false;
            }

            if (this.m_iShotStatus != ShotStatus.NORMAL)
            {
                return false;
            }

            if (m_lisCollisionPoint.Count <= 0)
            {
                return false;
            }


            // Unlike the base, no fish is tested and Antimissile is not run; the range comes from
            // the local player's m_dicSuperGunPos entry for this shot ID, which must exist, as a
            // missing key makes the dictionary indexer throw.
            BY_GamePlayerNode playNode = (GDUtil.myPlay as BY_GamePlayerNode);
            // 超出炮的射程，需要销毁超极炮
            float distance = Vector3.Distance(m_initPosition, m_shotObj.transform.position);
            // The range is reduced by 2.5: with a stored 30 the shot explodes once its distance
            // from the start exceeds 27.5.
            if (distance > playNode.m_dicSuperGunPos[this.m_iShotID] - 2.5f)
            {
                Explosion();
                return true;
            }


            if (JudgeOutBounds(m_lisCollisionPoint))
            {
                this.Explosion();
                return true;
            }

            return false;
        }
        #endregion

        #region 相关状态处理
        /// <summary>
        /// 销毁
        /// </summary>
        public override void Destroy()
        {
            // The base returns the object to the pool first; m_entity and the extras are still
            // referenced, so they can be re-enabled afterwards.
            base.Destroy();
            // 超极子弹的实体模型被隐藏掉了
            m_entity.SetActive(true);
            foreach (GameObject t in m_lisParticlesExtra)
            {
                t.SetActive(true);
            }
        }

        /// <summary>
        /// 即将销毁
        /// </summary>
        public override void SoonDestroy()
        {
            base.SoonDestroy();
            // With looping off, particles already emitted can finish during the destroy delay
            // instead of repeating.
            for (int i = 0; i < m_lisParticles.Count; i++)
            {
                m_lisParticles[i].loop = false;
            }
            m_entity.SetActive(false);
            foreach (GameObject t in m_lisParticlesExtra)
            {
                t.SetActive(false);
            }

        }
        #endregion
    }
}
