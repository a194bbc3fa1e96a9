/*
 * Keeps the live shots and pools finished ones by shot type. Update advances every live shot,
 * moves any whose status is DESTROY into the idle pool, then drains shot records from
 * BY_GameContain and builds a shot for each. Explosion either bursts the matching live shot or,
 * when none exists yet, records its id and seat. That record makes the next matching record
 * discarded instead of spawned. RemoveShot destroys a seat's shots, and Update pools them once
 * they report DESTROY.
 */
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Happy_BuYu.Game {
    public class BY_ShotContain
    {
        /// <summary>
        /// Live shots, updated in order each frame.
        /// </summary>
        public List<BY_ShotBase> m_lisShots = new List<BY_ShotBase>();
		// 闲置炮弹
		public Dictionary<BY_GameGlobalParam.ShotClassType ,List<BY_ShotBase>>		m_dicIdleShots							=	new Dictionary<BY_GameGlobalParam.ShotClassType, List<BY_ShotBase>>();
		// 炮弹容器
		private GameObject		m_shotContain							=	new GameObject("shotContain");
		// 没有对应炮弹的爆炸信息
		private Dictionary<string ,bool>			m_dicShoutNotGeneralShot				=	new Dictionary<string, bool>();
		
		// 初始化
		public void Init(){
			// Preloads 20 normal shots, so the first normal shots reuse pooled objects instead of
			// allocating.
			m_dicIdleShots[BY_GameGlobalParam.ShotClassType.SHOT_NORMAL]		=	new List<BY_ShotBase>();
			for(int i=0;i<20;i++){
				m_dicIdleShots[BY_GameGlobalParam.ShotClassType.SHOT_NORMAL].Add(new BY_ShotBase());
			}
		}
		// 快速更新
		public void FastUpdate(){
			// 更新炮弹
			for(int i=0;i<m_lisShots.Count;i++){
				m_lisShots[i].FastUpdateShot();
			}
		}
		// 更新
        public void Update()
        {
            // 更新炮弹
            for (int i = 0; i < m_lisShots.Count; i++)
            {
                // When a shot is removed, i is stepped back so the shot that moves into slot i is
                // not skipped.
                m_lisShots[i].UpdateShot();
                // 判断删除
                if (m_lisShots[i].GetShotStatus() == BY_ShotBase.ShotStatus.DESTROY)
                {
                    // 加入闲置炮弹
                    if (!m_dicIdleShots.ContainsKey(m_lisShots[i].GetShotClassType()))
                    {
                        m_dicIdleShots[m_lisShots[i].GetShotClassType()] = new List<BY_ShotBase>();
                    }
                    m_dicIdleShots[m_lisShots[i].GetShotClassType()].Add(m_lisShots[i]);
                    m_lisShots.RemoveAt(i);
                    i--;
                }
            }
            // add shot
			while(	true	){
				// The loop ends only when BY_GameContain has no more records. Every record taken
				// out is handed back with ReturnShotGeneral.
				ShotGeneralInfo			shotGeneral		=	BY_GameContain.Instance().GetShotGeneral();
				if(shotGeneral	==	null){
					break;
				}
                // 判断是否有对应的炮弹爆炸
                if (	m_dicShoutNotGeneralShot.ContainsKey(shotGeneral.iShotID + "_" + shotGeneral.iPos)	&&	m_dicShoutNotGeneralShot[shotGeneral.iShotID + "_" + shotGeneral.iPos]	){
					// 设置为没有对应的炮弹爆炸
					m_dicShoutNotGeneralShot[shotGeneral.iShotID + "_" + shotGeneral.iPos]		=	false;
					// 删除
					BY_GameContain.Instance().ReturnShotGeneral(shotGeneral);
					// 继续循环
					continue;
				}
				AddShot(shotGeneral);
				BY_GameContain.Instance().ReturnShotGeneral(shotGeneral);
			}
		}
		
		// 炮弹爆炸
		public void Explosion(int iShotID,int iPos){
			// 判断是否有对应的炮弹
			bool			bHave		=	false;
			for(int i=0,j=m_lisShots.Count;i<j;i++){
				// Only the first shot matching both id and seat explodes.
				if(m_lisShots[i].GetShotID()	==	iShotID	&&	m_lisShots[i].GetPlayPos()	==	iPos){
					bHave				=	true;
					m_lisShots[i].Explosion(0);
					break;
				}
			}
			// 判断是否标记
			if(!bHave){
				// Marks an explosion that came in before its shot was added, so Update can drop
				// that shot when its record arrives.
				m_dicShoutNotGeneralShot[iShotID	+	"_"	+	iPos]		=	true;
			}
		}
        
		// 添加炮弹
        private void AddShot(ShotGeneralInfo shotGeneral)
        {
            BY_ShotBase shot = null;
            // 判断是否是其他的类型
            if (!m_dicIdleShots.ContainsKey(shotGeneral.shotType) || m_dicIdleShots[shotGeneral.shotType].Count <= 0)
            {
                switch (shotGeneral.shotType)
                {
                    case BY_GameGlobalParam.ShotClassType.SHOT_NORMAL:
                        shot = new BY_ShotBase();
                        break;
                    case BY_GameGlobalParam.ShotClassType.SHOT_SUPER:
                        shot = new BY_SuperShotBase();
                        break;
                    case BY_GameGlobalParam.ShotClassType.SHOT_ELECTRIC:
                    case BY_GameGlobalParam.ShotClassType.SHOT_VAMPIRE:
                        shot = new BY_SpeShotBase();
                        break;
                    case BY_GameGlobalParam.ShotClassType.SHOT_ICE:
                        shot = new BY_FreezeShot();
                        break;
                    case BY_GameGlobalParam.ShotClassType.SHOT_SNOWBALL:
                        shot = new BY_SnowBallShot();
                        break;
                    case BY_GameGlobalParam.ShotClassType.PASSIVE_SKILL_SHOT_ICE:
                        shot = new BY_PassiveFreezeShot();
                        break;

                }
            }
            else
            {
                shot = m_dicIdleShots[shotGeneral.shotType][0];
                m_dicIdleShots[shotGeneral.shotType].RemoveAt(0);
            }
            // Shots, new or reused, are set up from the record and parented under m_shotContain
            // before they go live.
            shot.SetShotInfo(shotGeneral, m_shotContain);
            m_lisShots.Add(shot);
        }
        // 删除炮弹
        public void RemoveShot(int iPos)
        {
            for (int i = 0; i < m_lisShots.Count; i++)
            {
                if (m_lisShots[i].GetPlayPos() != iPos)
                {
                    continue;
                }
                // Shots already in DESTROY are skipped. The rest are destroyed and stay in the
                // list until Update pools them.
                if (m_lisShots[i].GetShotStatus() != BY_ShotBase.ShotStatus.DESTROY)
                {
                    m_lisShots[i].Destroy();
                }
            }
        }
    }
}
