/*
 * Drives a frost bomb shot. SetShotInfo places the shot body and a pool of five frost effects
 * under a parent, and CollisionObject detonates the shot once it has flown past the seat's
 * recorded gun range or left the board. Explosion then puts the first effect just ahead of the
 * shot, hides the shot and starts a frame counter. UpdateShot advances that counter and shows the
 * other effects one by one, and on the owning client it sends the hittable on-screen fish to the
 * server in one message. Destroy hides everything and posts the bomb-end inside message.
 */
using System.Collections.Generic;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;

using UnityEngine;


namespace Happy_BuYu.Game
{
	public class BY_PassiveFreezeShot : BY_ShotBase
	{
		/// <summary>
		/// Name of the inside message that Destroy posts, carrying the seat index and the fish
		/// child key.
		/// </summary>
		public const string PASSIVE_FREEZE_SHOT_BOMB_END = "PassiveFreezeShotBombEnd"; 
		public const int iFrostFlowersNum = 5;
		public const int iBulletFlyMaxTime = 50;//子弹飞行时间50 * 40
		public const int iBombLastMaxTime = 30;//开始爆炸到实际爆炸30 * 40
		public const int iJuQiMaxTime = 15;//气

		/// <summary>
		/// Frames since the explosion began: 0 means idle, Explosion sets it to 1, and UpdateShot
		/// raises it by one per call. SetShotInfo and Destroy reset it to 0.
		/// </summary>
		private int m_iExplorCount;//会去被动的炸弹
		/// <summary>
		/// Five frost effects per shot instance, created on the first SetShotInfo and reused
		/// afterwards. Index 0 is placed by Explosion, and indices 1 to 4 are shown in turn by
		/// UpdateShot.
		/// </summary>
		List< GameObject > m_explosion = new List< GameObject >();

		//炸弹位置列表
		public static Vector3[] m_explosioinPos = null;

        public override void SetShotInfo(ShotGeneralInfo shotGeneral, GameObject parentObj)
        {
			// The position table is static, so it is filled once and shared by every instance. Its
			// five entries are the local offsets of the pooled effects.
			if( m_explosioinPos == null )
			{
				m_explosioinPos = new Vector3[5];
				m_explosioinPos[0] = new Vector3(-7.5f, -97.5f, 2.5f);
				m_explosioinPos[1] = new Vector3(5.0f, -97.5f, -2.5f);
				m_explosioinPos[2] = new Vector3(-5.0f, -97.5f, -2.5f);
				m_explosioinPos[3] = new Vector3(5.0f, -97.5f, 2.5f);
				m_explosioinPos[4] = new Vector3(-5.0f, -97.5f, 2.5f);
			}

			// Effects are built only when the list is empty, so a reused shot keeps its old
			// objects. Every call then hides them all, so none shows before the next explosion.
			if( m_explosion.Count == 0 )
			{
				for( int i = 0; i < 5; i++ )
				{
					GameObject iFrostExp = BY_GameContain.Instance().GetGameObject("Game/net/prefab/net_skill_150");
					iFrostExp.transform.localPosition = m_explosioinPos[i];
					iFrostExp.transform.parent = parentObj.transform;

					m_explosion.Add(iFrostExp);
				}
			}
			foreach( GameObject itr in m_explosion )
			{
				itr.SetActive(false);
			}

			
            m_iShotID = shotGeneral.iShotID;
            m_fSelfAngle = shotGeneral.fAngle;
            m_initPosition = shotGeneral.position;
            m_iPos = shotGeneral.iPos;
            // True only when the shot belongs to this client's seat; UpdateShot uses it so that
            // only the owner reports kills.
            m_bSelf = shotGeneral.iPos == GDUtil.myPlay.m_iTableNumExtra;
            m_iShotLevel = shotGeneral.iShotLevel;
            m_iShotStatus = ShotStatus.NORMAL;
            m_iShotType = shotGeneral.shotType;
            m_fCurSpeed = 7.0f;
            // The shot body is instantiated once; later calls only reposition it, rotate it around
            // Y by the shot angle and show it again.
            if (m_shotObj == null)
            {
                m_shotObj = Object.Instantiate(AssetUtil.GetAsset(0, "Game/shot/prefab/shot_skill_150")) as GameObject;

                m_shotObj.transform.parent = parentObj.transform;
            }
            m_shotObj.transform.localPosition = m_initPosition;
            m_shotObj.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, m_fSelfAngle, 0.0f));
            m_shotObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            m_shotObj.SetActive(true);

            m_destroyTime = 40;
            m_insuranceTime = 200;

			m_iExplorCount = 0;
        }

       

        /// <summary>
        /// Posts the bomb-end message first, then hides the shot and every effect, marks the shot
        /// destroyed and clears the counter so a reused instance starts idle.
        /// </summary>
        public override void Destroy()
        {
			//发送怒气技能冰弹爆炸炸弹
			InsideMsgUtil.SendInsideMsg(PASSIVE_FREEZE_SHOT_BOMB_END, m_iPos, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);


            m_shotObj.SetActive(false);
			foreach( GameObject itr in m_explosion )
			{
				itr.SetActive(false);
			}
            
            
			
            m_iShotStatus = ShotStatus.DESTROY;

			m_iExplorCount = 0;
        }

        public override void UpdateShot()
        {
            base.UpdateShot();

			//有爆炸
			if( m_iExplorCount > 0 )
			{
				m_iExplorCount += 1;

				// Effects are three frames apart: counter 3 gives index 1, 6 gives 2, 9 gives 3
				// and 12 gives 4. From 15 on, the index reaches the table length and nothing more
				// happens. The activeSelf check turns each effect on only once.
				int iEffectCount = (int)m_iExplorCount / 3;
				//发送打死鱼的消息到服务器


				if( iEffectCount > 0 && iEffectCount < m_explosioinPos.Length 
				    && m_explosion[ iEffectCount ].activeSelf == false )
				{
					// At index 3 (table length minus 2), and only for the owner, the kill report
					// is built; other clients just show the effects.
					m_explosion[ iEffectCount ].SetActive(true);


					//得到最后一个炸弹时，
					if( iEffectCount == m_explosioinPos.Length - 2
					    && m_bSelf == true )
					{
						BY_GamePlayerNode mBasePlayer = GDUtil.myPlay as BY_GamePlayerNode;
						List< BY_FishBase > fishes = BY_GameContain.Instance().GetFishs();

						List< BY_FishBase > deadFishes = new List< BY_FishBase >();
						// A fish qualifies when it is not dead, destroyed or out of the board,
						// JudgeCanHitFish returns 1 for this shot level, and its NGUI-mapped
						// screen point lies inside the 1200 by 720 box centred on zero.
						foreach ( BY_FishBase fish in fishes )
						{
							if ( fish.m_fishStatus != BY_FishBase.FishStatus.DEAD_FISH_STATUS 
							    && fish.m_fishStatus != BY_FishBase.FishStatus.FISH_DESTROY_STATUS
							    && fish.m_fishStatus != BY_FishBase.FishStatus.FISH_OUT_BOARD_STATUS 
							    && mBasePlayer.JudgeCanHitFish(fish, m_iShotLevel) == 1)
							{
								Vector3 curPos = BY_BackGroundContain.m_FishMainCamera.WorldToScreenPoint(fish.m_pFishBodyInfo.transform.position);
								BY_GlobalMethod.WorldPosToNGUIPos(ref curPos);
								float curX = curPos.x;
								float curY = curPos.y;
								
								if( curX > -600f && curX < 600f 
								   && curY > -360f && curY < 360f )
								{
									deadFishes.Add( fish );
								}
							}
						}

						// With no qualifying fish, the message is skipped entirely.
						if ( deadFishes.Count == 0 )
						{
							return;
						}

						UdpSpeShotNetReqDef speShotNetReq = new UdpSpeShotNetReqDef( );
						speShotNetReq.cMsgType = 84;
						speShotNetReq.cShotID = (byte)this.m_iShotID;
						// Packs the seat into the low bits, sets bit 2 and puts the fish count
						// from bit 3 up: seat 2 with 5 fish gives 2 | 4 | 40 = 46.
						speShotNetReq.iPosAndFishNum = (ushort)(GDUtil.myPlay.m_iTableNumExtra | (1 << 2) | ((int)deadFishes.Count << 3));
						
						// The message list holds the header followed by one dead-fish record per
						// fish, in the order the fish were found.
						List<object> obj = new List<object>();
						obj.Add(speShotNetReq);
						
						for (int i = 0; i < deadFishes.Count; i++)
						{
							BY_FishBase fish = deadFishes[i];
							UdpShotDeadFishInfoDef shotDeadInfo = new UdpShotDeadFishInfoDef();
							shotDeadInfo.sFishType = ( ushort )fish.m_iFishType;
							shotDeadInfo.iFishMainID = ( uint )fish.m_iMainID;
							shotDeadInfo.cFishSubID = ( byte )fish.m_iSubID;
							shotDeadInfo.cExtraInfo = 0;
							obj.Add(shotDeadInfo);
						}
						
						DispatcherUtil.SendMsg(85, obj, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
					}
				}
			}
        }

        //碰撞（攻击）传入被碰撞（攻击）对象的参数，并反回是否打中
        public override bool CollisionObject(List< BY_IBumped > bumpedObjs )
        {
            if( m_iShotStatus != ShotStatus.NORMAL )
            {
                return false;
            }

            //计算子弹到道具的距离
            float distance = Vector3.Distance( m_initPosition, m_shotObj.transform.position );

            BY_GamePlayerNode mPlayer = GDUtil.myPlay as BY_GamePlayerNode;

            // The shot detonates once its distance from the start point exceeds the gun position
            // value stored for this shot ID, minus 2.3. The shot ID must be a key in that
            // dictionary, or the lookup throws.
            if (distance > mPlayer.m_dicSuperGunPos[ m_iShotID ] - 2.3f )
            {
                Explosion();

                return true;
            }
            // Leaving the board, as judged by the base bounds test on the collision points, also
            // detonates the shot.
            if( JudgeOutBounds( m_lisCollisionPoint ))
            {
                Explosion();
                return true;
            }

            return false;
        }

        //爆炸（参数自己这边的是回发服务器的炸死鱼类信息，其余的为碰撞对象的鱼种类）
        public override void Explosion( int iFishType = 0 )
        {
			//计算坐标
            float deltaX = (float)(m_fCurSpeed * Time.deltaTime * System.Math.Sin(m_fSelfAngle / 180.0f * System.Math.PI));
            // The first effect lands one frame of travel ahead of the shot: the sine of the angle
            // moves X and the cosine moves Z. At speed 7, a 0.02 s frame and angle 0, the offset
            // is 0 on X and 0.14 on Z. It is halved to 0.07 when IfloseToGunFish accepts the fish
            // type, and doubled to 0.28 otherwise.
            float deltaY = (float)(m_fCurSpeed * Time.deltaTime * System.Math.Cos(m_fSelfAngle / 180.0f * System.Math.PI));
			
			//靠近炮的靠近炮的靠近炮的炸不出来没有呲出来
			if ( (GDUtil.globalParams as BY_GameGlobalParam).IfloseToGunFish( iFishType ))
			{
				deltaX /= 2.0f;
				deltaY /= 2.0f;
			} else {
				deltaX *= 2.0f;
				deltaY *= 2.0f;
			}

			m_explosion[0].transform.position = new Vector3( m_shotObj.transform.position.x + deltaX
			                                                , m_shotObj.transform.position.y
			                                                , m_shotObj.transform.position.z + deltaY );
			m_explosion[0].SetActive(true);

            
			// Setting the counter to 1 hands control to UpdateShot, which shows the remaining
			// effects.
			m_iExplorCount = 1;

			MusicManage.Play2DEffMusic( "fishAttack/by_attacked_16" );
            
            
            m_shotObj.SetActive(false);

            // The shot body is hidden before SoonDestroy, so only the effects stay visible.
            SoonDestroy();
        }
    }	

}
