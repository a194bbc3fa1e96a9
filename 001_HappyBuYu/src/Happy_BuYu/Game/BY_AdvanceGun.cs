/*
 * Turns the gun body toward a clicked point a step at a time and sends a shot request only when
 * the barrel reaches the aim. FireSendMsg raycasts the cursor, stores the target yaw, picks the
 * turn direction and clears m_bMoveStop. Each later UpdateGun call rotates by m_moveSpeed until
 * the barrel is within MOVE_SPEED of the target. It then snaps to the target and, if the player
 * node's request flags and shot time gap allow, sends the request once and sets m_bMoveStop again.
 * MOVE_SPEED follows the gun level and is reloaded in Init and ChangeGun.
 */
using System;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using PokerUtil;

namespace Happy_BuYu.Game
{
    public class BY_AdvanceGun : BY_GunBase
    {
        public BY_AdvanceGun()
        {
        }

        public override void Init(int iGunLevel, bool bSelf, int iPos, int iDisplayPos, GameObject parentObj)
        {
            base.Init(iGunLevel, bSelf, iPos, iDisplayPos, parentObj);
            MOVE_SPEED = BY_GunProfiles.m_gunAttri.GetGunChangeAngleSpeed(iGunLevel);
        }

        public override void ChangeGun(int iGunLevel)
        {
            base.ChangeGun(iGunLevel);
            MOVE_SPEED = BY_GunProfiles.m_gunAttri.GetGunChangeAngleSpeed(iGunLevel);
        }

        protected override void FireSendMsg(Vector3 cursorScreenPosition)
        {
            if (!CanShot())
            {
                return;
            }

            BY_GameGlobalParam param = GDUtil.globalParams as BY_GameGlobalParam;
            RaycastHit hitInfo;
            Ray ray = BY_GameContain.Instance().m_gunCamera.ScreenPointToRay(cursorScreenPosition);
            bool bJudge = Physics.Raycast(ray, out hitInfo);
            if (!bJudge)
            {
                return;
            }

            float deltaX = hitInfo.point.x - m_gunPos.x;
            float deltaY = hitInfo.point.z - m_gunPos.z;
            // Atan2(x, z) measures yaw clockwise from +z, and multiplying by 180/π gives degrees,
            // e.g. dx=-1, dz=1 gives -45.
            double tan = Math.Atan2(deltaX, (double)deltaY);
            double angleValue = tan * 57.29577951308238;
            Quaternion newQuaternion = Quaternion.Euler(new Vector3(0.0f, (float)angleValue, 0.0f));
            // Going through Quaternion.Euler maps the angle into 0..360, so -45 is stored as 315
            // and can be compared with the body's own euler yaw.
            m_aimAngleValue = newQuaternion.eulerAngles.y;
            double curAngle = m_gunBody.transform.localRotation.eulerAngles.y;
            int speed = MOVE_SPEED;
            // When m_dicStatus holds key 10, the turn step comes from the GUNBASE_FRONST_STATUS
            // speed instead of the level speed.
            if (m_dicStatus.ContainsKey(10))
            {
                speed = param.GetGunStatusTurnSpeed(BY_GameGlobalParam.GunStatus.GUNBASE_FRONST_STATUS);
            }

            // The plain comparison turns toward the larger angle. The half check below reverses it
            // when aim and current yaw lie on opposite sides of 180: with current 10 and aim 315
            // the speed is first +speed, then flips to -speed, so the barrel passes through 0.
            if (m_aimAngleValue > curAngle)
            {
                m_moveSpeed = speed;
            }
            else
            {
                m_moveSpeed = 0 - speed;
            }

            //反向时调头方向修正
            bool q1 = (m_aimAngleValue >= 180 && m_aimAngleValue <= 360);
            bool q2 = (curAngle >= 180 && curAngle <= 360);
            //在第四象限 且 在第一象限
            if (q1 != q2)
            {
                m_moveSpeed = 0 - m_moveSpeed;
            }
            m_bMoveStop = false;
            // Kept for UpdateGun, which records it per shot ID for guns of level 99 and above.
            m_distance = Vector3.Distance(hitInfo.point, m_gunPos);
        }

        public override void UpdateGun()
        {
            base.UpdateGun();
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            if (m_bMoveStop)
            {
                return;
            }
            // Limits the aim to 0..80 or 280..360, e.g. 120 becomes 80 and 200 becomes 280;
            // exactly 180 is left as is.
            if (m_aimAngleValue > 80 && m_aimAngleValue < 180)
            {
                m_aimAngleValue = 80;
            }
            else if (m_aimAngleValue > 180 && m_aimAngleValue < 280)
            {
                m_aimAngleValue = 280;
            }
            //如果角度差大于炮台一次转移的角度差的话
            if (Math.Abs(m_gunBody.transform.localRotation.eulerAngles.y - m_aimAngleValue) >= MOVE_SPEED)
            {
                Vector3 newVector = m_gunBody.transform.localRotation.eulerAngles;
                newVector = newVector + new Vector3(0, m_moveSpeed, 0);
                m_gunBody.transform.localRotation = Quaternion.Euler(newVector);
            }
            else
            {
                //发送射击协议
                m_bMoveStop = true;
                m_gunBody.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, (float)m_aimAngleValue, 0.0f));

                if (myPlayer.GetAlreadyShotReq()) return;
                if (myPlayer.m_bAlreadyChangeBetReq) return;
                // Ticks / 10000 gives milliseconds. The required gap is (level shot gap + fire
                // frequency change) * 50 ms, e.g. (4 + 0) * 50 = 200 ms since the last request.
                long curTick = DateTime.UtcNow.Ticks / 10000;

                if (curTick - myPlayer.GetShotReqTime() < (BY_GunProfiles.m_gunAttri.GetShotTimeGap(myPlayer.m_iCurGunLevel) + myPlayer.iChangeFireFreq()) * 50)
                {
                    return;
                }

                UdpShotReqDef req = new UdpShotReqDef();
                // The request carries the yaw truncated to whole degrees, e.g. 315.7 is sent as
                // 315, while m_dicShotAngle keeps the exact float under the same shot ID.
                int angleValue = (int)m_gunBody.transform.localRotation.eulerAngles.y;
                req.cPos = (byte)m_iPos;
                req.sAngleValue = (short)angleValue;
                req.usShotLevel = (ushort)m_iGunLevel;

                req.cShotID = (byte)myPlayer.GetShotMainID();

                m_dicShotAngle[req.cShotID] = m_gunBody.transform.localRotation.eulerAngles.y;

                DispatcherUtil.SendMsg(5, req, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);

                // Once set, the GetAlreadyShotReq check above makes later snaps return before
                // building another request.
                myPlayer.SetAlreadyShotReq(true);

                // Both fish IDs stay 0 when no fish is aimed at.
                uint targetFishMainID = 0;
                uint targetFishSubID = 0;
                if (m_aimFishBase != null)
                {
                    targetFishMainID = (uint)m_aimFishBase.m_iMainID;
                    targetFishSubID = (uint)m_aimFishBase.m_iSubID;
                }
                InsideMsgUtil.SendInsideMsg("advanceMyselfShot", new object[] { req, targetFishMainID, targetFishSubID }, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);

                if (m_iGunLevel >= 99 && m_bSelf)
                {
                    myPlayer.m_dicSuperGunPos[req.cShotID] = m_distance;
                }

            }
        }

        private double m_aimAngleValue;
        private int m_moveSpeed;
        /// <summary>
        /// Starts true so UpdateGun does nothing until the first FireSendMsg.
        /// </summary>
        private bool m_bMoveStop = true;

        private int MOVE_SPEED = 1;
    }
}
