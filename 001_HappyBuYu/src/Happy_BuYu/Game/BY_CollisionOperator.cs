/*
 * Runs one collision pass over the fish that are currently live. UpdateCollisionOperate copies
 * every fish from the fish container into a fresh list. It then hands that same list to each
 * active shot, then each net, then each support object, and each of these tests itself against it.
 * The containers are held by reference from the constructor, so every pass sees their current
 * contents.
 */
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Model;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{    
    /// <summary>
    /// 碰撞判断运算
    /// </summary>
    public class BY_CollisionOperator
    {
        private BY_ShotContain m_shotContains;
        private BY_FishContain m_fishContains;
        private BY_NetContain m_netContains;
        private BY_SupportContain m_supportContains;

        public BY_CollisionOperator(BY_ShotContain shotContain, BY_FishContain fishContain, BY_NetContain netContain, 
            BY_FishShotContain fishShotContain, BY_SupportContain supportContain)
        {
            m_shotContains = shotContain;
            m_fishContains = fishContain;
            m_netContains = netContain;
            m_supportContains = supportContain;
        }

        // 更新运算
        public void UpdateCollisionOperate()
        {
            int i = 0;
            // The list is rebuilt on each call, so it holds only this moment's fish. The explicit
            // cast throws for any fish that is not a BY_IBumped.
            List<BY_IBumped> lisBumped = new List<BY_IBumped>();

            for (i = 0; i < m_fishContains.m_lisFishs.Count; i++)
            {
                lisBumped.Add((BY_IBumped)m_fishContains.m_lisFishs[i]);
            }

            for (i = 0; i < m_shotContains.m_lisShots.Count; i++)
            {
                m_shotContains.m_lisShots[i].CollisionObject(lisBumped);
            }

            for (i = 0; i < m_netContains.m_lisNets.Count; i++)
            {
                m_netContains.m_lisNets[i].CollisionObject(lisBumped);
            }

            for (i = 0; i < m_supportContains.m_lisSupports.Count; i++)
            {
                m_supportContains.m_lisSupports[i].CollisionObject(lisBumped);
            }
        }
    }
}
