/*
 * Models one landed net. SetNetInfo places a pooled net body, sizes its hit circle and records
 * whether the net belongs to the local player. Each frame the container calls UpdateNet to refresh
 * the circle centre, and the collision pass calls CollisionObject. Only the local player's net
 * tests fish, and only once: it judges which fish can be hit, shows miss prompts and sends the
 * result. After that, any net counts updates and is destroyed once it reaches m_iMaxUpdate, which
 * returns its body to the shared pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PokerCommon.Model;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;

namespace Happy_BuYu.Game
{
    public class BY_NetBase : BY_IBump
    {
        /// <summary>
        /// Number of UpdateNet calls a net lives after entering HAVE_COLLISION before JudgeDestroy
        /// reports it ready to destroy.
        /// </summary>
        private const int m_iMaxUpdate = 60;
        protected int m_iPos;
        protected bool m_bSelf;
        protected int m_iNetID;
        protected int m_iPlaneID;
        protected int m_iNetLevel;
        protected int m_iBetValue;
        protected GameObject m_netBody;
        protected Vector3 m_position;
        protected int m_iCollisionRadius;
        private int m_iCollisionUpdate;
        protected string key = string.Empty;
        protected CollisionPoint m_CollisionPoint = new CollisionPoint();
        /// <summary>
        /// Moves from NORMAL to HAVE_COLLISION on the first collision pass, then to DESTROY after
        /// m_iMaxUpdate updates. The container recycles nets that are in DESTROY.
        /// </summary>
        protected NET_STATUS m_iNetStatus;
        protected BY_GameGlobalParam.NetClassType m_iNetType;

        public enum NET_STATUS
        {
            NORMAL,
            HAVE_COLLISION,
            DESTROY
        }

        public BY_NetBase()
        {

        }

        public virtual void SetNetInfo(NetGeneralInfo netGeneral, GameObject parent)
        {
            // Nets are reused from the idle pool, so the expiry counter and the status must be
            // reset here.
            m_iCollisionUpdate = 0;
            m_iNetID = netGeneral.iNetID;
            m_position = netGeneral.position;
            m_iPos = netGeneral.iPos;
            m_iNetLevel = netGeneral.iNetLevel;
            m_iPlaneID = 1;
            // A net is the local player's when its seat index matches the local player's table
            // number. Only such nets test for hits.
            m_bSelf = netGeneral.iPos == GDUtil.myPlay.m_iTableNumExtra;
            m_iNetStatus = NET_STATUS.NORMAL;
            m_iBetValue = netGeneral.iBetValue;

            // The key is kept so that Destroy returns the body under the same key it was taken
            // with.
            key = GetAssetKey();
            m_netBody = BY_GameContain.Instance().GetGameObject(key);
            m_netBody.transform.parent = parent.transform;
            m_netBody.transform.localPosition = m_position;
            m_netBody.SetActive(true);

            int range = BY_GunProfiles.m_gunAttri.GetShotBombRange(m_iNetLevel);
            if (m_bSelf)
            {
                range += (GDUtil.myPlay as BY_GamePlayerNode).iAddShotExplosionRange();
            }
            // The base range plus the local player's bonus, scaled to the screen width against
            // 1200 pixels in integer math. For example, range 100 on a 1920-wide screen gives
            // 100*1920/1200 = 160. Multiplying first keeps precision before the division
            // truncates.
            m_iCollisionRadius = range * Screen.width / 1200;

            // Sets the circle centre at once, so a collision pass that runs before the next
            // UpdateNet uses this position.
            ComputeCollisionPoint();
        }

        protected virtual string GetAssetKey()
        {
            BY_GameGlobalParam gParam = GDUtil.globalParams as BY_GameGlobalParam;
            int iColor = BY_RoomProfiles.GetRoomNetColor((int)gParam.m_iRoomType);
            int iIndex = BY_RoomProfiles.GetRoomShotIndex((int)gParam.m_iRoomType, m_iNetLevel);

            // Level 99 has its own prefab family indexed by room and level. All other levels take
            // a color from the room type and an index from room and level.
            if (m_iNetLevel == 99)
            {
                return "Game/net/prefab/net_99_" + iIndex;
            }
            else
            {
                return "Game/net/prefab/net_" + iColor + "_" + iIndex;
            }
        }

        public virtual void Destroy()
        {
            BY_GameContain.Instance().ReturnGameObject(key, m_netBody);
            m_netBody = null;
            m_iNetStatus = NET_STATUS.DESTROY;
        }

        public virtual bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            // Another player's net never tests fish. Its first pass only moves it to
            // HAVE_COLLISION, so it starts counting toward destruction.
            if (m_bSelf == false  && m_iNetStatus == NET_STATUS.NORMAL)
            {
                m_iNetStatus = NET_STATUS.HAVE_COLLISION;
                return false;
            }

            // Past this point only the local player's still-NORMAL net continues, so each net
            // tests fish at most once.
            if (m_bSelf == false || m_iNetStatus != NET_STATUS.NORMAL)
            {
                return false;
            }

            BY_GameGlobalParam gParam = GDUtil.globalParams as BY_GameGlobalParam;
            BY_GamePlayerNode play = GDUtil.myPlay as BY_GamePlayerNode;
            List<BY_IBumped> bumpedFishs = new List<BY_IBumped>();

            for (int i = 0; i < bumpedObjs.Count; i++)
            {
                // Tests each fish's collision point against the circle of radius
                // m_iCollisionRadius around the net's screen-space centre.
                if (BY_FishCollision.PtInCircle(bumpedObjs[i].GetCollision(), m_CollisionPoint, m_iCollisionRadius))
                {
                    bumpedFishs.Add(bumpedObjs[i]);
                }
            }

            // Marked before any message is built, so later passes return early.
            m_iNetStatus = NET_STATUS.HAVE_COLLISION;

            int iHitNum = bumpedFishs.Count;

            // Only the first MAXHITNUM fish in list order are judged and reported.
            if (iHitNum > MAXHITNUM)
            {
                iHitNum = MAXHITNUM;
            }

            // Misses are removed in place, with i and iHitNum both decremented, so when the loop
            // ends the first iHitNum entries are exactly the hit fish. Example: 12 fish are found
            // and capped to 10. If entry 3 misses, it is removed, later entries shift down and the
            // loop checks 9 in total. It ends with the hits from the original first 10 minus entry
            // 3.
            for (int i = 0; i < iHitNum; i++)
            {
                BY_FishBase fish = bumpedFishs[i] as BY_FishBase;

                // A result of 1 counts as a hit. Any other value is treated as a miss.
                int iCanHit = play.JudgeCanHitFish(fish, m_iNetLevel);

                if (iCanHit == 1)
                {
                    fish.Hit();
					fish.HandleSpeak (BY_FishBase.FishSpeakType.HIT);
                    continue;
                }
                else
                {
                    // 未命中提示
                    Vector3 screenPoint = BY_BackGroundContain.m_FishMainCamera.WorldToScreenPoint(fish.m_pFishBodyInfo.transform.localPosition);
                    // The fish position goes through the fish camera to screen space and is then
                    // converted to NGUI coordinates for the miss prompt.
                    BY_GlobalMethod.WorldPosToNGUIPos(ref screenPoint);
                    InsideMsgUtil.SendInsideMsg("missReadyAppear", (object)new object[] { screenPoint, true }, gParam.m_strFishChildKey);

                    bumpedFishs.RemoveAt(i);
                    i--;
                    iHitNum--;
                    fish.HandleSpeak(BY_FishBase.FishSpeakType.NOT_HIT);
                }
            }

            UdpShotNetReqDef pInfo = new UdpShotNetReqDef();

            pInfo.cMsgType = (byte)0x06;
            pInfo.cShotID = (byte)m_iNetID;
            // The seat index goes in the top two bits and bit 29 is set. Seat 2 gives 0x80000000 |
            // 0x20000000 = 0xA0000000.
            pInfo.iPosAndGoldNum = (uint)((uint)GDUtil.myPlay.m_iTableNumExtra << 30) | ((uint)1 << 29);
            // The shifted part is zero, so the field carries only the hit count. For example, 3
            // hits gives 3.
            pInfo.sBetAndFishNum = (ushort)((uint)0 << 9 | iHitNum);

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
             
            // If this net ID is listed in m_lisFailShot, the message is not sent and the ID is
            // removed. Each entry therefore suppresses one send only.
            if (!play.m_lisFailShot.Contains(m_iNetID))
            {
                DispatcherUtil.SendMsg((ushort)0x06, pBody, gParam.m_strFishChildKey);
            }
            else
            {
                play.m_lisFailShot.Remove(m_iNetID);
            }
            // Returns true whenever the local net ran its test, even with zero hits. In that case
            // a message with no fish entries is still sent.
            return true;
        }

        const int MAXHITNUM = 10;

        public virtual void UpdateNet()
        {
            if (JudgeDestroy())
            {
                Destroy();
                return;
            }

            ComputeCollisionPoint();
        }

        protected virtual bool JudgeDestroy()
        {
            if (m_iNetStatus == NET_STATUS.HAVE_COLLISION)
            {
                // Only a net that has collided ages; a NORMAL net stays alive however many updates
                // pass.
                m_iCollisionUpdate++;
                if (m_iCollisionUpdate >= m_iMaxUpdate)
                {
                    return true;
                }
            }
            return false;
        }
        protected virtual void ComputeCollisionPoint()
        {
            // The centre freezes once the net has collided, and it is never computed for other
            // players' nets, which do not use it.
            if (m_bSelf == false  || m_iNetStatus != NET_STATUS.NORMAL)
            {
                return;
            }

            // The gun camera turns the net's world position into screen pixels, which are
            // truncated to whole numbers.
            Vector3 vec = BY_GameContain.Instance().m_gunCamera.WorldToScreenPoint(m_netBody.transform.position);
            m_CollisionPoint.x = (int)vec.x;
            m_CollisionPoint.y = (int)vec.y;
        }

        public virtual NET_STATUS GetNetStatus()
        {
            return m_iNetStatus;
        }

        public virtual BY_GameGlobalParam.NetClassType GetNetClassType()
        {
            return m_iNetType;
        }
    }
}
