/*
 * Two shot kinds that change the base flight. The caribou shot never moves. Its explosion object
 * is shown and aimed at the end point during setup, the shot waits a fixed number of Update calls,
 * then it explodes and reports a hit. The corsair-brand shot flies a curved path to a slightly
 * shortened distance, always explodes on arrival, places its effect at a per-seat attack point,
 * reports a hit for any of up to three gun seats tied to its target, and broadcasts an in-game
 * explosion message. Both end with the base explosion countdown and Destroy.
 */
using UnityEngine;
using PokerCommon.Util;
namespace Happy_BuYu.Game
{
    public class BY_CaribouShot : BY_FishShotBase
    {
        protected int m_iAttackTime;
        /// <summary>
        /// Number of Update calls the shot waits in NORMAL before exploding.
        /// </summary>
        protected int m_iExplosionTime = 8;

        public BY_CaribouShot() : base()
        {

        }
        public override void SetShotInfo(FishShotGeneralInfo fishShotGeneral, GameObject parent)
        {
            base.SetShotInfo(fishShotGeneral, parent);
            // The explosion object is visible from setup on, not only from Explosion.
            m_explosionBody.SetActive(true);
            m_explosionBody.transform.position = m_lisEndPos;
            //方向为目的地到源点方向
            m_explosionBody.transform.LookAt(m_lisStartPos);
            //转180度
            m_explosionBody.transform.eulerAngles += new Vector3(0, 180, 0);
            m_iAttackTime = 0;
        }
        public override void Update()
        {
            // Unlike the base class, the body is never translated, so the distance check plays no
            // part.
            if (m_status == FishShotStatus.NORMAL)
            {
                m_iAttackTime++;
                if (m_iAttackTime >= m_iExplosionTime)
                {
                    Explosion();
                    return;
                }
            }
            else if (this.m_status == FishShotStatus.EXPLOSION)
            {
                m_iCurExplosionFrame++;
                if (m_iCurExplosionFrame >= m_iExplosionFrame)
                {
                    Destroy();
                    return;
                }
            }
        }
        public override void Explosion()
        {
            // The explosion object is not moved here because SetShotInfo already placed it at the
            // end point.
            m_body.SetActive(false);
            this.m_status = FishShotStatus.EXPLOSION;

            int iSelfPos = (GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos;
            if (this.m_iTarget == iSelfPos)
            {
                //伤害鱼
                FishShotHitGunDef sMsg = new FishShotHitGunDef();
                sMsg.cMsgType = 32;
                sMsg.cShotID = (byte)m_iShotId;
                sMsg.cIndex = 0;
                DispatcherUtil.SendMsg(32, sMsg, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
        }
    }

    public class BY_CorsairBrandShot : BY_FishShotBase
    {
        /// <summary>
        /// Gun seats hit by this shot for its target, with -1 meaning no seat; for example, target
        /// 4 hits seats 1, 2 and 3. Targets outside 0 to 6 leave all three at -1, so no hit is
        /// reported.
        /// </summary>
        private int m_bAttackGun1 = -1;
        private int m_bAttackGun2 = -1;
        private int m_bAttackGun3 = -1;
        public BY_CorsairBrandShot() : base()
        {

        }

        public override void SetShotInfo(FishShotGeneralInfo fishShotGeneral, GameObject parent)
        {
            base.SetShotInfo(fishShotGeneral, parent);
            m_bAttackGun1 = -1;
            m_bAttackGun2 = -1;
            m_bAttackGun3 = -1;
            switch (m_iTarget)
            {
                case 0:
                    m_bAttackGun1 = 0;
                    m_bAttackGun2 = 1;
                    break;
                case 1:
                    m_bAttackGun1 = 0;
                    m_bAttackGun2 = 1;
                    break;
                case 2:
                    m_bAttackGun1 = 0;
                    m_bAttackGun2 = 1;
                    m_bAttackGun3 = 2;
                    break;
                case 3:
                    m_bAttackGun1 = 1;
                    m_bAttackGun2 = 2;
                    break;
                case 4:
                    m_bAttackGun1 = 1;
                    m_bAttackGun2 = 2;
                    m_bAttackGun3 = 3;
                    break;
                case 5:
                    m_bAttackGun1 = 2;
                    m_bAttackGun2 = 3;
                    break;
                case 6:
                    m_bAttackGun1 = 2;
                    m_bAttackGun2 = 3;
                    break;
            }

            // Arrival is declared 0.4 units short of the shifted end point.
            m_fDistance -= 0.4f;

            // A fixed speed replaces any speed set by the base method from the message.
            m_fSpeed = 0.6f;

            // The shot explodes on arrival whatever the target seat's occupancy.
            m_bSelfExplosion = true;

            // Set after the base call, so finished instances are pooled under OCT_ICE, matching
            // the type AddShot uses to build them for fish 103.
            m_type = BY_GameGlobalParam.FishShotType.FS_OCT_ICE_SHOT;
        }
        public override void Update()
        {
            if (m_status == FishShotStatus.NORMAL)
            {
                float dis = Vector3.Distance(m_body.transform.localPosition, m_lisStartPos);
                if (dis >= m_fDistance)
                {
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
                //调整朝向
                m_body.transform.LookAt(m_lisEndPos);

                //炮弹的弯度
                float fCurAngle = Mathf.Min(1, Vector3.Distance(m_body.transform.position, m_lisEndPos) / Vector3.Distance(m_lisStartPos, m_lisEndPos)) * 90;
                //调整轨迹
                m_body.transform.rotation *= Quaternion.Euler(Mathf.Clamp(-fCurAngle,-42,42), 0, 0);
                // Because the heading is re-aimed at the end point before tilting, the curve
                // flattens as the shot nears the target.
                this.m_body.transform.Translate(Vector3.forward * this.m_fSpeed);
            }
            else if (this.m_status == FishShotStatus.EXPLOSION)
            {
                m_iCurExplosionFrame++;
                if (m_iCurExplosionFrame >= m_iExplosionFrame)
                {
                    Destroy();
                    return;
                }
            }
        }
        public override void Explosion()
        {
            m_body.SetActive(false);

            m_explosionBody.SetActive(true);
            // The effect appears at the attack point stored for the target index, not at the
            // shot's end point.
            m_explosionBody.transform.position = BY_CorsairBrand.m_vecAttackTarget[m_iTarget];

            this.m_status = FishShotStatus.EXPLOSION;

            int iSelfPos = (GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos;
            // The hit is reported when the local display position is any of the attack seats, so
            // several clients can report the same shot.
            if (this.m_bAttackGun1 == iSelfPos || this.m_bAttackGun2 == iSelfPos || this.m_bAttackGun3 == iSelfPos)
            {
                //伤害鱼
                FishShotHitGunDef sMsg = new FishShotHitGunDef();
                sMsg.cMsgType = 32;
                sMsg.cShotID = (byte)m_iShotId;
                sMsg.cIndex = 0;
                DispatcherUtil.SendMsg(32, sMsg, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }

            //海盗旗爆炸
            InsideMsgUtil.SendInsideMsg(FISH_SHOT_EXPLOR, m_iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }
    }
}
