/*
 * Owns the active nets and the idle nets, which are pooled by net class type. Update first
 * advances every active net and moves destroyed ones into the idle pool for their type. It then
 * drains every pending net description from BY_GameContain, turns each into an active net through
 * AddNet and hands the description back. AddNet reuses the oldest idle net of the requested type,
 * or builds one, choosing BY_NetBase or BY_FishAttckNet by type.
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
    /// <summary>
    /// 渔网容器
    /// </summary>
    public class BY_NetContain
    {

        public List<BY_NetBase> m_lisNets = new List<BY_NetBase>();         //使用中的
        public Dictionary<BY_GameGlobalParam.NetClassType, List<BY_NetBase>> m_dicIdleNets = new Dictionary<BY_GameGlobalParam.NetClassType, List<BY_NetBase>>();
        /// <summary>
        /// Parent object for all net bodies. SetNetInfo attaches each body under it.
        /// </summary>
        private GameObject m_netContain = new GameObject("netContain");
        public BY_NetContain()
        {
        }

        public void Init()
        {
            m_dicIdleNets[BY_GameGlobalParam.NetClassType.NET_NORMAL] = new List<BY_NetBase>();
            // Preloads 20 plain nets for NET_NORMAL. Other types start with no pool, and one is
            // created the first time such a net is recycled.
            for (int i = 0; i < 20; i++)
            {
                m_dicIdleNets[BY_GameGlobalParam.NetClassType.NET_NORMAL].Add(new BY_NetBase());
            }
        }

        public void Update()
        {
            for (int i = 0; i < m_lisNets.Count; i++)
            {
                m_lisNets[i].UpdateNet();
                if (m_lisNets[i].GetNetStatus() == BY_NetBase.NET_STATUS.DESTROY)
                {
                    if (!m_dicIdleNets.ContainsKey(m_lisNets[i].GetNetClassType()))
                    {
                        m_dicIdleNets[m_lisNets[i].GetNetClassType()] = new List<BY_NetBase>();
                    }

                    m_dicIdleNets[m_lisNets[i].GetNetClassType()].Add(m_lisNets[i]);
                    // The RemoveAt together with i-- keeps the loop on the element that shifted
                    // into this slot.
                    m_lisNets.RemoveAt(i);
                    i--;
                }
            }

            // Runs until GetNetGeneral returns null. Nets added here are first updated on the next
            // call, because the update loop has already run.
            while (true)
            {
                NetGeneralInfo net = BY_GameContain.Instance().GetNetGeneral();

                if (net == null)
                {
                    break;
                }

                AddNet(net);
                // Handed back only after AddNet, since SetNetInfo has already copied the fields it
                // needs.
                BY_GameContain.Instance().ReturnNetGeneral(net);
            }

        }

        public void AddNet(NetGeneralInfo netGeneral)
        {
            BY_NetBase net = null;
            if (!m_dicIdleNets.ContainsKey(netGeneral.netType) || m_dicIdleNets[netGeneral.netType].Count <= 0)
            {
                switch (netGeneral.netType)
                {
                    case BY_GameGlobalParam.NetClassType.NET_NORMAL:
                    case BY_GameGlobalParam.NetClassType.NET_SUPER:
                    case BY_GameGlobalParam.NetClassType.NET_SNOWBALL:
                        net = new BY_NetBase();
                        break;
                    case BY_GameGlobalParam.NetClassType.NET_ICE:
                    case BY_GameGlobalParam.NetClassType.NET_POISON:
                    case BY_GameGlobalParam.NetClassType.NET_DIZZY:
                        net = new BY_FishAttckNet();
                        break;
                }
            }
            else
            {
                // Takes the first idle entry, which is the earliest one returned.
                net = m_dicIdleNets[netGeneral.netType][0];
                m_dicIdleNets[netGeneral.netType].RemoveAt(0);
            }

            net.SetNetInfo(netGeneral, m_netContain);
            m_lisNets.Add(net);

        }
    }
}
