/*
 * Plays a nine-projectile shot of type FS_SEAHORSE_SHOT, aimed at the cannon of seat m_iTarget.
 * SetShotInfo builds the bullets, alternating +0.3 and -0.3 on x. It reuses the base m_body as the
 * first bullet and takes the others, and their nets, from the BY_GameContain pool. Update then
 * releases one hidden bullet every third frame, moves each live bullet and counts down each net
 * for m_iExplosionFrame frames. A bullet ends once, by exploding or by leaving the play area, and
 * when all nine have ended Destroy hands every object back to the pool.
 */
using Happy_BuYu.Game;
using PokerCommon;
using PokerCommon.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.Game
{
	public class BY_SeahorseConShot : BY_FishShotBase
	{       
        private int m_iCurTime;
        private int m_iFinishNum;
        private int m_iCurBulletIndex;
        private bool m_bExplored;
        static private Vector3[] v3BulletOffset = new Vector3[]{new Vector3(0.3f, 0, 0), new Vector3(-0.3f, 0, 0)};
        private List<GameObject> m_allShots = new List<GameObject>();
        private List<GameObject> m_allNets = new List<GameObject>();
        /// <summary>
        /// Per bullet: -1 while flying, 0 up to m_iExplosionFrame-1 while its net shows, and
        /// m_iExplosionFrame once finished.
        /// </summary>
        private List<int> m_lisCurExplosionFrame = new List<int>();
        /// <summary>
        /// Whether each bullet has been released yet; unreleased ones are skipped in Update.
        /// </summary>
        private List<bool> m_lisCurShowBullet = new List<bool>();
        private int m_iBulletInteral = 3;
        private int m_iBulletNum = 9;
        /// <summary>
        /// A bullet explodes once it is closer than this to its target point.
        /// </summary>
        private float m_iDisToGunExplo = 2.1f;

        public List<Vector3> lisFireFromPos = new List<Vector3>();
        public List<Vector3> lisFireToPos = new List<Vector3>();

        public override void SetShotInfo(FishShotGeneralInfo fishShotGeneral, GameObject parent)
		{
			base.SetShotInfo(fishShotGeneral, parent);
            
            lisFireFromPos.Clear();
            lisFireToPos.Clear();
            for (int i = 0; i < 9; i++)
            {
                // Even indices shift by +0.3 and odd by -0.3 on x, so the volley forms two
                // parallel lines.
                lisFireFromPos.Add(fishShotGeneral.position + v3BulletOffset[i % 2]);
                lisFireToPos.Add(fishShotGeneral.targetPosition + v3BulletOffset[i % 2]);
            }
            m_iBulletNum = lisFireFromPos.Count;

            // Index i in all four lists refers to the same bullet; entry 0 is the base class's own
            // body and net, and it starts released.
            m_allShots.Add(m_body);
            m_body.transform.position = lisFireFromPos[0];
            m_allNets.Add(m_explosionBody);
            m_lisCurExplosionFrame.Add(-1);
            m_lisCurShowBullet.Add(true);
            for (int i = 1; i < m_iBulletNum; i++)
            {
                GameObject bodyTemp = BY_GameContain.Instance().GetGameObject(m_shotKey);
                bodyTemp.transform.position = lisFireFromPos[i];
                bodyTemp.transform.parent = parent.transform;
                bodyTemp.transform.LookAt(lisFireToPos[i]);
                m_allShots.Add(bodyTemp);
                m_lisCurExplosionFrame.Add(-1);
                // Pooled bullets start unreleased; Update activates them one at a time.
                m_lisCurShowBullet.Add(false);

                GameObject netTemp = BY_GameContain.Instance().GetGameObject(m_netKey);
                netTemp.transform.parent = parent.transform;
                m_allNets.Add(netTemp);
            }

			m_type = BY_GameGlobalParam.FishShotType.FS_SEAHORSE_SHOT;
            m_iFinishNum = 0;
            // Starting at interval-1 makes the first Update reach 3, so bullet 1 is released at
            // once. Later bullets follow every 3 frames, and bullet 8 comes out on the 22nd
            // update.
            m_iCurTime = m_iBulletInteral - 1;
            m_iCurBulletIndex = 1;
            m_fSpeed = 0.5f;
            m_bExplored = false;
		}

		public override void Update()
		{
            m_iCurTime++;
            if (m_iCurBulletIndex < m_iBulletNum && m_iCurTime % m_iBulletInteral == 0)
            {
                m_allShots[m_iCurBulletIndex].SetActive(true);
                m_lisCurShowBullet[m_iCurBulletIndex] = true;
                m_iCurBulletIndex++;
            }
            
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            for (int i = 0; i < m_iBulletNum; i++)
            {
                if (!m_lisCurShowBullet[i])
                {
                    continue;
                }

                if (m_lisCurExplosionFrame[i] == -1)
                {
                    bool isExplosion = false;
                    // bullet run
                    if (tableItem.m_arrPlayerSIndex[m_iTarget] != -1)
                    {
                        float dist = Vector3.Distance(m_allShots[i].transform.position, lisFireToPos[i]);
                        if (dist < m_iDisToGunExplo)
                        {
                            Explosion(i, m_iTarget);
                            isExplosion = true;
                        }
                    }
                    if(!isExplosion)
                    {
                        // Moves 0.5 units per frame along the bullet's facing.
                        m_allShots[i].transform.Translate(Vector3.forward * m_fSpeed);
                        if (m_allShots[i].transform.position.x < -10
                            || m_allShots[i].transform.position.x > 10
                            || m_allShots[i].transform.position.z < -10
                            || m_allShots[i].transform.position.z > 8)
                        {
                            m_iFinishNum++;
                            // Setting the counter straight to m_iExplosionFrame ends the bullet
                            // without a net, because neither branch below acts on that value
                            // again.
                            m_lisCurExplosionFrame[i] = m_iExplosionFrame;
                        }
                    }
                }
                else if (m_lisCurExplosionFrame[i] < m_iExplosionFrame)
                {
                    // Counts net frames; when the count reaches m_iExplosionFrame the net is
                    // hidden and the bullet is counted as finished.
                    m_lisCurExplosionFrame[i]++;
                    if (m_lisCurExplosionFrame[i] >= m_iExplosionFrame)
                    {
                        m_allNets[i].SetActive(false);
                        m_iFinishNum++;
                    }
                }
            }
            
            // All nine bullets finish exactly once, by going out of bounds or by a completed net,
            // so the count reaches m_iBulletNum.
            if (m_iFinishNum >= m_iBulletNum)
            {
                Destroy();
            }
		}

		private void Explosion(int index, int target)
        {
            m_allShots[index].SetActive(false);
            m_lisCurExplosionFrame[index] = 0;
            m_allNets[index].SetActive(true);
            m_allNets[index].transform.position = BY_GaintAttackFish.m_AttackGunPos[target];
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            // Only even indices report a hit for the local player's seat, so at most five of the
            // nine bullets (0, 2, 4, 6, 8) send message 32.
            if (target == myPlayer.m_iDisplayPos && index%2 == 0)
            {
                FishShotHitGunDef sHitInfo = new FishShotHitGunDef();
                sHitInfo.cMsgType = 32;
                sHitInfo.cShotID = (byte)m_iShotId;
                sHitInfo.cIndex = (byte)index;
                DispatcherUtil.SendMsg(32, sHitInfo, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
            // The explosion notice is sent only for the first bullet to explode in the volley.
            if (!m_bExplored)
            {
                m_bExplored = true;
                InsideMsgUtil.SendInsideMsg(FISH_SHOT_EXPLOR, m_iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
        }

        public override void Destroy()
        {
            for (int i = 0; i < m_allShots.Count; ++i)
            {
                BY_GameContain.Instance().ReturnGameObject(m_shotKey, m_allShots[i]);
            }
            m_allShots.Clear();
            // The base body and net were entry 0 of these lists and are already back in the pool,
            // so the base references are cleared as well.
            m_body = null;
            for (int i = 0; i < m_allNets.Count; ++i)
            {
                BY_GameContain.Instance().ReturnGameObject(m_netKey, m_allNets[i]);
            }
            m_allNets.Clear();
            m_lisCurExplosionFrame.Clear();
            m_lisCurShowBullet.Clear();
            m_explosionBody = null;
            m_status = FishShotStatus.DESTROY;
        }
	}
}
