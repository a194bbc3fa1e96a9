/*
 * Base for the support units held by the support container. SetSupportInfo resets a unit so it can
 * be reused, Update counts frames, and Destroy marks the unit DESTROY and removes its body. The
 * container polls GetStatus and GetClassType to move finished units into a pool by type.
 * Subclasses such as the bomber set m_type and m_body and override collision.
 */
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_SupportBase : BY_IBump
    {
        public enum SUPPORT_STATUS
        {
            NORMAL,
            DESTROY
        }

        protected int m_iPos;
        protected bool m_bSelf;
        protected int m_iCurFrame;
        protected int m_iPropId;
        protected int m_iPower;

        protected GameObject m_body;
        protected GameObject m_parent;

        protected Vector3 m_aimPos;

        protected BY_GameGlobalParam.SupportClassType m_type;

        protected SUPPORT_STATUS m_status;

        public virtual void SetSupportInfo(SupportGeneralInfo supportGeneralInfo, GameObject parent)
        {
            m_parent = parent;

            m_iPos = supportGeneralInfo.iPos;

            // True only when the unit was called by this client's seat.
            m_bSelf = m_iPos == GDUtil.myPlay.m_iTableNumExtra;
            m_status = SUPPORT_STATUS.NORMAL;
            m_aimPos = supportGeneralInfo.position;
            m_iCurFrame = 0;

            m_iPropId = supportGeneralInfo.iPropId;
            m_iPower = supportGeneralInfo.iPower;
        }

        //碰撞（攻击）传入被碰撞（攻击）对象的参数，并反回是否打中
        public virtual bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            return false;
        }


        public virtual void Update()
        {
            // SetSupportInfo resets the counter to 0, so the first Update after setup yields frame
            // 1.
            ++m_iCurFrame;
        }

        protected virtual void Destroy()
        {
            m_status = SUPPORT_STATUS.DESTROY;
            // The null check covers a body already removed elsewhere, such as the bomber's plane
            // after its tween callback.
            if (m_body != null)
            {
                Object.Destroy(m_body);
            }
        }

        public virtual SUPPORT_STATUS GetStatus()
        {
            return m_status;
        }

        public virtual BY_GameGlobalParam.SupportClassType GetClassType()
        {
            return m_type;
        }
    }
}
