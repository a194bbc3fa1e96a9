/*
 * A net variant with its prefab keyed by plane ID and net level. Its hit test reports every fish
 * inside the circle, up to ten, with no per-fish hit judgement and no miss prompts, and sends them
 * as message 0x54. Other players' nets and repeated passes are gated the same way as in
 * BY_NetBase.
 */
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Model;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;

namespace Happy_BuYu.Game
{
    public class BY_NetSpeBase : BY_NetBase
    {
        public BY_NetSpeBase()
            : base()
        {
        }

        protected override string GetAssetKey()
        {
            return "Game/net/prefab/net_" + m_iPlaneID + "_" + m_iNetLevel;
        }

        public override bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            // Another player's net only starts its expiry here, and after this point only the
            // local player's NORMAL net tests fish.
            if (m_bSelf == false && m_iNetStatus == NET_STATUS.NORMAL)
            {
                m_iNetStatus = NET_STATUS.HAVE_COLLISION;
                return false;
            }

            if (m_bSelf == false || m_iNetStatus != NET_STATUS.NORMAL)
            {
                return false;
            }

            List<BY_IBumped> bumpedFishs = new List<BY_IBumped>();
            
            for (int i = 0; i < bumpedObjs.Count; i++)
            {
                if (BY_FishCollision.PtInCircle(bumpedObjs[i].GetCollision(), 
                    m_CollisionPoint, m_iCollisionRadius))
                {
                    bumpedFishs.Add(bumpedObjs[i]);
                }
            }

            m_iNetStatus = NET_STATUS.HAVE_COLLISION;

            int iHitNum = bumpedFishs.Count;

            // The ten-fish cap keeps the first ten found in list order.
            if (iHitNum > 10)
            {
                iHitNum = 10;
            }

            UdpSpeShotNetReqDef pInfo = new UdpSpeShotNetReqDef();

            pInfo.cMsgType = (byte)0x54;
            pInfo.cShotID = (byte)m_iNetID;
            // Packs the seat into the low bits, sets bit 2 and puts the count from bit 3 up. Seat
            // 1 with 5 fish gives 1 | 4 | 40 = 45, stored as a ushort.
            pInfo.iPosAndFishNum = (ushort)((uint)GDUtil.myPlay.m_iTableNumExtra | 0x04 | ((uint)iHitNum << 3));

            List<object> pBody = new List<object>();
            pBody.Add(pInfo);

            for (int i = 0; i < iHitNum; i++)
            {
                UdpShotDeadFishInfoDef newFInfo = new UdpShotDeadFishInfoDef();
                BY_FishBase deadFish = bumpedFishs[i] as BY_FishBase;

                newFInfo.sFishType = (ushort)deadFish.m_iFishType;
                newFInfo.iFishMainID = (uint)deadFish.m_iMainID;
                newFInfo.cFishSubID = (byte)deadFish.m_iSubID;
                newFInfo.cExtraInfo = (byte)0x00;
                pBody.Add(newFInfo);
            }

            BY_GameGlobalParam gParam = GDUtil.globalParams as BY_GameGlobalParam;

            // Unlike BY_NetBase, this sends in every case, with no m_lisFailShot check.
            DispatcherUtil.SendMsg((ushort)0x54, pBody, gParam.m_strFishChildKey);

            return true;
        }
    }
}
