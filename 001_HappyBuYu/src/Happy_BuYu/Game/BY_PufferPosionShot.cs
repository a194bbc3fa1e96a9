/*
 * Runs the puffer's nine-way poison burst. It turns the base bullet and eight pooled copies into a
 * ring with a random starting angle. Each shot flies until it comes near an occupied gun or leaves
 * the board. A hit becomes a net that is hidden after 30 frames. When all nine are finished, every
 * shot and net goes back to the pool.
 */
using System;
using UnityEngine;
using PokerCommon.Util;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
	public class BY_PufferPosionShot:BY_FishShotBase
	{
		

		/// <summary>
		/// Burst radius around a gun point, wider than the jelly king's 2.5.
		/// </summary>
		private const float m_iDisToGunExplo = 4.65f;
		
		
		private float m_fAngleInteral;//子弹间角度
		private int m_iFinishNum;//完成数量
		private bool m_bDefalutNetUsed;
		private int m_iShotCount;
		private List<GameObject> m_allShots = new List<GameObject>();
		private Dictionary<int, GameObject> m_dicAllNets = new Dictionary<int, GameObject>();
		//0未到达 大于0为爆炸中,-1为爆炸结束
		private List<int> m_lisCurExplosionFrame = new List<int>();
		
		private int m_iShotsNum = 9;
		public BY_PufferPosionShot ()
		{
		}


		override public void SetShotInfo (FishShotGeneralInfo fishShotGeneral ,GameObject parent)
		{
			base.SetShotInfo (fishShotGeneral ,parent);

			//产生若干个子弹 排成圆形 往各个方向飞行
			
			//这个角度为第一个和第二个之间的角度
			m_fAngleInteral = 360/m_iShotsNum;
			
			//随着随机一下角度 发射出来的子弹都不在枪口方向上 
			int rand = UnityEngine.Random.Range(0 , (int)m_fAngleInteral);
			
			
			m_allShots.Add(m_body);
			// Unlike the jelly king, shot 0 takes the random heading rather than facing the
			// target.
			m_allShots[0].transform.rotation = Quaternion.Euler(new Vector3(0,rand,0));
			m_body.SetActive(false);
			m_lisCurExplosionFrame.Add(-1);
			for (int i = 1;i < m_iShotsNum;i++)
			{
				GameObject go = BY_GameContain.Instance().GetGameObject(m_shotKey);
				go.SetActive(false);
				go.transform.position = fishShotGeneral.position;
				go.transform.parent = parent.transform;
				go.transform.rotation = Quaternion.Euler(new Vector3(0,rand + m_fAngleInteral * i,0));
				m_allShots.Add(go);
				m_lisCurExplosionFrame.Add(-1);
			}
			m_type = BY_GameGlobalParam.FishShotType.FS_PUFFER_POSION_SHOT;
			m_iFinishNum = 0;
			
			m_iExplosionFrame = 30;
			m_fSpeed = 0.55f;
			m_bDefalutNetUsed = false;
			m_iShotCount = 0;
			Debug.Log("BY_PufferPosionShot");
		}
		
		public override void Update ()
		{
			BY_GameTableItem gameTable = GDUtil.tableItem as BY_GameTableItem;
			// A slot is flying at -1, shows its net from 0 to 29, and is finished at 30.
			for (int i = 0; i < m_iShotsNum; i++)
			{
				//未爆炸
				if (m_lisCurExplosionFrame[i] == -1 )
				{
					m_iShotCount++;
					// The shared counter rises once per flying shot per frame: with nine in flight
					// it reads 9, 18, 27, so the shots are shown on the third frame after moving
					// hidden for two.
					if(m_iShotCount >= m_iShotsNum * 2 && m_iShotCount < m_iShotsNum * 3)
					{
						m_allShots[i].SetActive(true);
					}
					bool flag = false;
					for (int j = 0; j < 4; j++)
					{
						if (gameTable.m_arrPlayerSIndex[j] != -1)
						{
							// The gun point is shifted one unit back in z before the distance
							// test, and only seats whose m_arrPlayerSIndex entry is not -1 are
							// checked.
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
						// A shot that leaves the area x -10 to 10, z -10 to 8 counts as finished
						// with no net, and its counter jumps to 30 so neither branch runs for it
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
					if ( m_lisCurExplosionFrame[i] >= m_iExplosionFrame)
					{
						m_dicAllNets[i].SetActive(false);
						m_iFinishNum++;
					}
				}
			}
			// The shot ends only when all nine slots, netted or lost, have added to m_iFinishNum.
			if (m_iFinishNum >= m_iShotsNum)
			{
				this.Destroy();
			}
			
			
		}
		
		
		/// <summary>
		/// The first burst reuses the base net and later bursts take pooled ones, stored under the
		/// shot index so Update can hide the right net. Only the client whose display seat was hit
		/// sends message 32.
		/// </summary>
		private void Explosion(int index , int target)
		{	
			GameObject go = null;
			if (! m_bDefalutNetUsed)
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
		/// Every shot, including the base bullet, and every stored net go back to the pool under
		/// their keys. The base references are dropped and the status becomes DESTROY.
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
