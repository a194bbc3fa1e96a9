/*
 * Runs the jelly king's nine-way burst. SetShotInfo turns the base bullet into shot 0 and spreads
 * eight pooled copies around it. Update moves each hidden or shown shot forward until it nears an
 * occupied gun or leaves the board. Explosion turns a hit into a net that is hidden after 30
 * frames. Once all nine are finished, Destroy returns every shot and net to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
	/// <summary>
	/// 水母王子弹
	/// </summary>
	public class BY_JellyKingShot : BY_FishShotBase
	{
		//是水母王发射的
		private const float m_iDisToGunExplo = 2.5f;
		
		private float m_fAngleInteral;//子弹间角度
		private int m_iFinishNum;//完成数量
		private bool m_bDefalutNetUsed;
		private int m_iShotCount;
		private List<GameObject> m_allShots = new List<GameObject>();
		private Dictionary<int, GameObject> m_dicAllNets = new Dictionary<int, GameObject>();
		//0未到达 大于0为爆炸中,-1为爆炸结束
		private List<int> m_lisCurExplosionFrame = new List<int>();
		
		/// <summary>
		/// With the 360-degree split below, each shot is 40 degrees from the next.
		/// </summary>
		private int m_iShotsNum = 9;

		public override void SetShotInfo (FishShotGeneralInfo fishShotGeneral ,GameObject parent)
		{
			base.SetShotInfo (fishShotGeneral ,parent);
			//产生若干个子弹 排成圆形 往各个方向飞行
			
			//这个角度为第一个和第二个之间的角度
			m_fAngleInteral = 360/m_iShotsNum;

			// Shot 0 faces the target, and each copy turns a further 40 degrees from it; a heading
			// of 10 gives 10, 50, ..., 330.
			m_allShots.Add(m_body);
			m_body.transform.LookAt(m_lisEndPos);
			float rota = m_body.transform.eulerAngles.y;
			m_body.SetActive(false);
			m_lisCurExplosionFrame.Add(-1);

			for (int i = 1;i < m_iShotsNum;i++)
			{
				GameObject go = BY_GameContain.Instance().GetGameObject(m_shotKey);
				go.SetActive(false);
				go.transform.position = fishShotGeneral.position;
				go.transform.parent = parent.transform;
				go.transform.rotation = Quaternion.Euler(new Vector3(0,rota + m_fAngleInteral * i,0));
				m_allShots.Add(go);
				m_lisCurExplosionFrame.Add(-1);
			}
			m_type = BY_GameGlobalParam.FishShotType.FS_JELLYKING_SHOT;
			m_iFinishNum = 0;
			m_iExplosionFrame = 30;
			m_fSpeed = 0.5f;
			m_bDefalutNetUsed = false;
			m_iShotCount = 0;
			Debug.Log("BY_PufferPosionShot");
		}
		
		public override void Update ()
		{
			BY_GameTableItem gameTable = GDUtil.tableItem as BY_GameTableItem;

			// Each slot's m_lisCurExplosionFrame entry is -1 while flying, 0 to 29 while its net
			// shows, and 30 once finished.
			for (int i = 0; i < m_iShotsNum; i++)
			{
				//未爆炸
				if (m_lisCurExplosionFrame[i] == -1 )
				{
					m_iShotCount++;
					// m_iShotCount rises once per flying shot per frame, so with all nine in
					// flight it reads 9, 18, 27 after three frames and the shots become visible on
					// the third; they already move while hidden.
					if(m_iShotCount >= m_iShotsNum*2 && m_iShotCount < m_iShotsNum * 3)
					{
						m_allShots[i].SetActive(true);
					}
					bool flag = false;
					for (int j = 0; j < 4; j++)
					{
						if (gameTable.m_arrPlayerSIndex[j] != -1)
						{
							// A shot bursts within 2.5 units of an occupied seat's gun point,
							// shifted one unit back in z.
							float dis = Vector3.Distance(m_allShots[i].transform.localPosition,BY_GaintAttackFish.m_AttackGunPos[j] + new Vector3(0,0,-1));
							if (dis < m_iDisToGunExplo)
							{
								Explosion(i,j);
								flag = true;
							}
						}
					}
					//炸弹向前
					if (!flag)
					{
						m_allShots[i].transform.Translate(Vector3.forward * m_fSpeed);
						// Leaving the area x -10 to 10, z -10 to 8 finishes a shot with no net.
						// Setting its counter straight to 30 keeps both branches from touching it
						// again.
						if (m_allShots[i].transform.position.x < -10 || m_allShots[i].transform.position.x > 10 || m_allShots[i].transform.position.z < -10 || m_allShots[i].transform.position.z > 8)
						{
							m_iFinishNum++;
							m_lisCurExplosionFrame[i] = m_iExplosionFrame;
						}
					}
				}
				//等待该网消失
				else if (m_lisCurExplosionFrame[i] < m_iExplosionFrame)
				{
					m_lisCurExplosionFrame[i]++;
					if (m_lisCurExplosionFrame[i] >= m_iExplosionFrame)
					{
						m_dicAllNets[i].SetActive(false);
						m_iFinishNum++;
					}
				}
			}

			if (m_iFinishNum >= m_iShotsNum)
			{
				Destroy();
			}
		}

		/// <summary>
		/// The first burst reuses the base net and later ones take pooled nets. Each net is stored
		/// under its shot index so Update can hide it after 30 frames.
		/// </summary>
		private void Explosion(int index , int target)
		{	
			GameObject go = null;
			if (!m_bDefalutNetUsed)
			{
				m_bDefalutNetUsed = true;
				go = m_explosionBody;
			}
			else
			{
				go = BY_GameContain.Instance().GetGameObject(m_netKey);
			}
			
			go.transform.parent = m_explosionBody.transform.parent;
			
			m_dicAllNets[index] = go;
			
			m_allShots[index].SetActive(false);
			m_lisCurExplosionFrame[index]= 0;
			go.SetActive(true);
			
			go.transform.position = BY_GaintAttackFish.m_AttackGunPos[target];
			
			BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
			if (target == playerNode.m_iDisplayPos)
			{
				FishShotHitGunDef fishShotHitGun = new FishShotHitGunDef();
				fishShotHitGun.cMsgType = 32;
				fishShotHitGun.cShotID = (byte)m_iShotId;
				fishShotHitGun.cIndex = (byte)0;
				DispatcherUtil.SendMsg(32,fishShotHitGun,(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
			//测试爆炸
			InsideMsgUtil.SendInsideMsg(FISH_SHOT_EXPLOR,m_iFishType,(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
		}

		/// <summary>
		/// Returns every shot, including the base bullet, and every stored net to the pool, drops
		/// the base references and marks the shot DESTROY.
		/// </summary>
		public override void Destroy()
		{
			foreach (GameObject go in m_allShots)
			{
				BY_GameContain.Instance().ReturnGameObject(m_shotKey,go);
			}
			m_allShots.Clear();
			m_body = null;
			foreach (KeyValuePair<int,GameObject> kvp in m_dicAllNets)
			{
				BY_GameContain.Instance().ReturnGameObject(m_netKey,kvp.Value);
			}
			m_dicAllNets.Clear();
			m_lisCurExplosionFrame.Clear();
			m_explosionBody = null;
			m_status = FishShotStatus.DESTROY;
		}
	}
}
