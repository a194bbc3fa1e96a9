/*
 * Base record for one dropped object. SetDropPropInfo copies the seat, shot, click and prop IDs,
 * the count, the dropping fish and the appear and target positions from a description. It also
 * marks local ownership, sets PROP_NORMAL and clears the body reference. Update, PickUp,
 * MoveTarget and AddWaitClickTime do nothing here. Destroy returns the body to the pool under
 * m_key and marks the record DESTROY, which the container uses to recycle it by m_propFlayType.
 */
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 掉落记录结构
    /// </summary>
    public class BY_PropBase
    {
        protected int m_iPos;
        protected int m_iShotId;
        protected bool m_bSelf;
        protected int m_iClickId;
        protected int m_iPropId;
        protected int m_iPropNum;
        protected GameObject m_parent;
        protected GameObject m_dropPropObj;
        /// <summary>
        /// Public because the container reads it every frame. DESTROY tells the container to
        /// recycle the record.
        /// </summary>
        public PROP_STATUS m_iDropPropStatus;
        /// <summary>
        /// Used as the idle-pool key when the record is recycled. It is not set in this class.
        /// </summary>
        public BY_GameGlobalParam.PropFlayClassType m_propFlayType;
        protected int m_iDropFish = 0;      // 掉落的鱼
        /// <summary>
        /// Must match the key the body was taken under, so that Destroy returns it to the right
        /// pool.
        /// </summary>
        protected string m_key = string.Empty;
        protected Vector3 m_vAimPos = new Vector3(0, 0, 0);
        protected Vector3 m_vAppearPos = new Vector3(0, 0, 0);
        public enum PROP_STATUS
        {

            PROP_NORMAL,            //正常状态，飞行
            PROP_WAIT_CLICK,        //等待玩家自己点击
            PROP_MOVE_TARGET,       //移动到目标
            DESTROY,
            /// <summary>
            /// 延迟时间
            /// </summary>
            DELAY_ADD,
            /// <summary>
            /// 除本机外，其他机器等待（无声音）
            /// </summary>
            PROP_OTHER_WAIT
        }

        public BY_PropBase()
        {
        }

        /// <summary>
        /// 设置道具的信息
        /// </summary>
        /// <param name="generalInfo"></param>
        /// <param name="vAimPos"></param>
        /// <param name="parent"></param>
        public virtual void SetDropPropInfo(PropGeneralInfo generalInfo, Vector3 vAimPos, GameObject parent)
        {
            // Records are reused, so any body from a previous use is dropped before the fields are
            // refilled.
            m_dropPropObj = null;

            m_iPos = generalInfo.iPos;
            m_vAimPos = vAimPos;
            m_vAppearPos = generalInfo.position;

            m_bSelf = generalInfo.iPos == GDUtil.myPlay.m_iTableNumExtra ? true : false;
            m_parent = parent;
            m_iDropPropStatus = PROP_STATUS.PROP_NORMAL;
            m_iShotId = generalInfo.iShotId;
            m_iClickId = generalInfo.iClickId;
            m_iPropId = generalInfo.iPropId;
            m_iPropNum = generalInfo.iPropNum;
			m_iDropFish = generalInfo.m_iDropFish;
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public virtual void Destroy()
        {
            // The body is returned only when one exists. A record with no body is still marked
            // DESTROY.
            if (m_dropPropObj != null)
            {      
                BY_GameContain.Instance().ReturnGameObject(m_key, m_dropPropObj);
            }
            m_dropPropObj = null;
            // Clears ownership so a recycled record does not keep its previous owner.
            m_bSelf = false;
            m_iDropPropStatus = PROP_STATUS.DESTROY;
        }

        /// <summary>
        /// 更新
        /// </summary>
        public virtual void Update()
        {
        }

        /// <summary>
        /// 点击
        /// </summary>
        public virtual void PickUp(GameObject go)
        {
        }

        /// <summary>
        ///  修改目标位置
        /// </summary>
        /// <param name="fAddDelay"></param>
        public virtual void MoveTarget(float fAddDelay)
        {
        }

        /// <summary>
        /// 返回掉落物本体
        /// </summary>
        /// <returns></returns>
        public GameObject GetBody()
        {
            return m_dropPropObj;
        }

        /// <summary>
        /// 延长等待点击时间
        /// </summary>
        /// <param name="delay"></param>
        public virtual void AddWaitClickTime(int delay)
        {
        }
    }
}
