/*
 * Fires the electric-eel lightning: on setup it links a pooled bolt from the gun to each chosen
 * fish, holds the links for a fixed number of frames, then reports the fish and tears down. On the
 * seat that fired, SetShotInfo picks targets with GetAttackAimFishes and sends their packed IDs in
 * message 44. Other clients pass those IDs to InitEleFishes to rebuild the same links. Both paths
 * draw each link through AddElectric. Update re-aims the bolts and ends the shot. Destroy returns
 * the pooled pieces.
 */
using UnityEngine;
using PokerCommon.Util;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;

namespace Happy_BuYu.Game
{
	public class BY_ElectricEelShot : BY_FishShotBase
	{
		public const int m_iElectricRadius = 1000;
		public const int m_iElectricMaxNum = 10;
		/// <summary>
		/// Caps how many still-living linked fish are reported when the shot ends; the target pick
		/// in GetAttackAimFishes has its own cap, m_iElectricMaxNum.
		/// </summary>
		public const int m_iActualAttackNum = 10;
	
		public const int m_iElectConTime = 40;	   							   //连电的伸展帧
		public const string m_sEleBeginKey = "Game/fishShot/prefab/fs_flash_tou";  //电鳗子弹连电的头部
		public const string m_sEleBodyKey = "Game/fishShot/prefab/fs_flash";       //中部
		public const string m_sEleEndKey = "Game/fishShot/prefab/fs_flash_wei";    //尾部

		/// <summary>
		/// Fetched from the pool only when null and kept across reuse, since Destroy only hides it.
		/// </summary>
		protected GameObject m_goEleBegin;													//前端的关联特效:枪口
		protected List<GameObject> m_lisEleBody = new List<GameObject>();					//连电特效中部
		protected List<GameObject> m_lisEleEnd = new List<GameObject>();	    			//连电特效尾部
		/// <summary>
		/// Index-aligned with m_lisEleBody and m_lisEleEnd: entry i of each list belongs to the
		/// same link, which Update relies on when it re-aims bolt i at fish i.
		/// </summary>
		protected List<BY_FishBase> m_lisEleFish = new List<BY_FishBase>();				    //存的是所有指定存在的鱼

		/// <summary>
		/// Shot origin in the gun camera's space, found by projecting the world start through the
		/// main camera to the screen and back out through the gun camera; every bolt is measured
		/// from it.
		/// </summary>
		private Vector3 vec3StartPos = new Vector3();
		
		public BY_ElectricEelShot()
		{
		}

		/// <summary>
		/// Does not call the base setup: the shot enters EXPLOSION at once, and its links last
		/// m_iElectConTime frames. Only the seat that fired, whose m_iTableNumExtra equals iTarget,
		/// chooses targets and announces them.
		/// </summary>
		override public void SetShotInfo(FishShotGeneralInfo fishShotGeneral, GameObject parent)
		{
			m_parent = parent;
			m_type = BY_GameGlobalParam.FishShotType.FS_ELECTRIC_SHOT;
			m_status = BY_FishShotBase.FishShotStatus.EXPLOSION;
			
			m_iFishType = fishShotGeneral.iFishType;
			m_iShotId = fishShotGeneral.iShotID;
			m_lisStartPos = fishShotGeneral.position;
			m_lisEndPos = fishShotGeneral.targetPosition + new Vector3(0,0,0.5f);
			m_iMainID = fishShotGeneral.iMainID;
			m_iSubID = fishShotGeneral.iSubID;
			
			m_iTarget = fishShotGeneral.iTarget;
			
			m_bSelf = GDUtil.myPlay.m_iTableNumExtra == fishShotGeneral.iTarget;
			m_fDistance = Vector3.Distance(m_lisStartPos, m_lisEndPos);

			m_iCurExplosionFrame = 0;
			m_bSelfExplosion = false;
			
			m_lisEleBody.Clear();
			m_lisEleEnd.Clear();
			m_lisEleFish.Clear();
			
			// Bullet or net bodies left from an earlier use of this object are destroyed, since
			// this shot draws only lightning effects.
			if (m_body != null)
			{
				GameObject.Destroy(m_body);
				m_body = null;
			}

			if (m_explosionBody != null)
			{
				GameObject.Destroy(m_explosionBody);
				m_explosionBody = null;
			}

			if (m_goEleBegin == null)
			{
				m_goEleBegin = BY_GameContain.Instance().GetGameObject(m_sEleBeginKey);
			}					
			
			m_goEleBegin.SetActive(false);
			m_iCurExplosionFrame = 0 ;
			Debug.Log("BY_ElectricEelShot SetShotInfo");
			vec3StartPos = Camera.main.WorldToScreenPoint(m_lisStartPos);
			vec3StartPos = BY_GameContain.Instance().m_gunCamera.ScreenToWorldPoint(vec3StartPos);

			if (m_bSelf)
			{
				List<BY_FishBase> attackAimFishes = GetAttackAimFishes();
				int ElectricNum = attackAimFishes.Count;
				Debug.Log("iEleNum:"+ElectricNum);
				if (ElectricNum > 0)
				{
					// 第一步 设置电鳗头部 开始关联特效
					m_goEleBegin.transform.parent =m_parent.transform;
					m_goEleBegin.transform.localPosition = vec3StartPos;
					m_goEleBegin.SetActive(true);
					
					MusicManage.Play2DEffMusic("fish/hit_lightning");
					
					for (int i = 0 ; i < ElectricNum; i++)
					{
						GameObject go = BY_GameContain.Instance().GetGameObject(m_sEleBodyKey);
						m_lisEleBody.Add(go);
						GameObject goEnd = BY_GameContain.Instance().GetGameObject(m_sEleEndKey);
						m_lisEleEnd.Add(goEnd);
						
						m_lisEleFish.Add(attackAimFishes[i]);
						// 第二步 产生若干的电网
						AddElectric(attackAimFishes[i].m_pFishBodyInfo.transform.position,go,goEnd);
					}
					
					ElectricFishNotice fsElectricNotice = new ElectricFishNotice();
					
					fsElectricNotice.cMsgType = 44;
					fsElectricNotice.cPos = (byte)GDUtil.myPlay.m_iTableNumExtra;// 枪位置
					// A fish key is its main ID shifted left eight bits, ORed with its sub ID;
					// main 3, sub 5 gives 773. InitEleFishes matches the same key.
					fsElectricNotice.iFish = (uint)(m_iMainID << 8 | m_iSubID);
					for (int i = 0; i < ElectricNum; i++)
					{
						// Keys beyond the length of iAttackedFish are left out of the notice,
						// though their local links were still built above.
						if (i < fsElectricNotice.iAttackedFish.Length)
						{
							fsElectricNotice.iAttackedFish[i] = (uint)(attackAimFishes[i].m_iMainID << 8 | attackAimFishes[i].m_iSubID);
						}
					}
					DispatcherUtil.SendMsg(44,fsElectricNotice,(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				}
				else
				{
					m_goEleBegin.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Needs SetShotInfo to have run first, because it uses the head effect, m_parent and
		/// vec3StartPos. Links are made in the order of the live fish list, not the order of the
		/// array.
		/// </summary>
		public void InitEleFishes(uint[] fishides)
		{
			HashSet<uint> setFishIDs = new HashSet<uint>();
			for (int i = 0; i < fishides.Length;i++)
			{
				// An entry whose part above the low eight bits is 0 is skipped.
				int mainId = (int)(fishides[i] >> 8);
				if (mainId > 0)
				{
					// The whole packed id is kept, so fish of one group sharing a main ID are all
					// found.
					setFishIDs.Add(fishides[i]);
				}
			}
			Debug.Log("DicMainSub Count:"+setFishIDs.Count);
			List<BY_FishBase> fishs = BY_GameContain.Instance().GetFishs();
			foreach (BY_FishBase fish in fishs)
			{
				uint fishKey = (uint)(fish.m_iMainID << 8 | fish.m_iSubID);
				if (setFishIDs.Contains(fishKey))
				{
					Debug.Log("DicMainSub Count:"+fish.m_iMainID+" sub:"+fish.m_iSubID);
					// The head and the sound start on the first match only; with no match nothing
					// is shown.
					if (!m_goEleBegin.activeSelf)
					{
						m_goEleBegin.SetActive(true);
						// 第一步 设置电鳗头部 开始关联特效
						m_goEleBegin.transform.parent = m_parent.transform;
						m_goEleBegin.transform.position = vec3StartPos;
						
						MusicManage.Play2DEffMusic("fish/hit_lightning");
					}
					GameObject go = BY_GameContain.Instance().GetGameObject(m_sEleBodyKey);
					m_lisEleBody.Add(go);
					GameObject goEnd = BY_GameContain.Instance().GetGameObject(m_sEleEndKey);
					m_lisEleEnd.Add(goEnd);
					
					m_lisEleFish.Add(fish);
					// 第二步 产生若干的电网
					AddElectric(fish.m_pFishBodyInfo.transform.position,go,goEnd);
					// Remove the match so the same fish cannot link twice.
					setFishIDs.Remove(fishKey);
				}
			}
		}
		/// <summary>
		/// Aims one pooled bolt from the origin at a fish: the offset, flattened to the XZ plane,
		/// gives the yaw, and its length stretches the bolt.
		/// </summary>
		private void AddElectric(Vector3 vFishPos,GameObject body,GameObject end)
		{
			Vector3 vec3FishPos = Camera.main.WorldToScreenPoint(vFishPos);
			vec3FishPos = BY_GameContain.Instance().m_gunCamera.ScreenToWorldPoint(vec3FishPos);
			
			body.transform.parent = m_parent.transform;
			body.SetActive(true);
			body.transform.localPosition = vec3StartPos;
			
			
			Vector3 vec2StartPos = vec3StartPos;
			Vector3 vec2EndPos   = vec3FishPos - vec2StartPos;
			vec2EndPos.y = 0;
			
			// Vector3.Angle is unsigned (0 to 180), so the side of the origin the fish is on sets
			// the sign: a fish straight right gives 90, straight left gives -90.
			float rotate = Vector3.Angle(vec2EndPos,Vector3.forward);
			if (vec3FishPos.x < vec3StartPos.x)
			{
				rotate = -rotate;
			}
			body.transform.localRotation = Quaternion.Euler(-90,rotate,0);
			
			Vector3 scale = body.transform.localScale;
			float d = Vector3.Distance(Vector3.zero,vec2EndPos);
			// The bolt's Y scale is a fifth of the flattened distance; a fish 10 units away gives
			// a scale of 2.
			scale.y = d * 0.2f;
			body.transform.localScale = scale;
			
			GameObject gobody = body.transform.Find("shandian_scale/shandian").gameObject;
			GameObject goend = body.transform.Find("net_wei_gd").gameObject;
			
			// The tail is parented under the bolt's tip child, so it follows the stretched end.
			end.transform.parent = goend.transform;
			end.SetActive(true);
			end.transform.localPosition = Vector3.zero;
			
			gobody.animation.Play();

		}
		/// <summary>
		/// Counts frames from setup. Every third frame it re-aims the bolts at fish still alive. At
		/// frame 40 the firing seat reports the survivors and the shot is torn down.
		/// </summary>
		override public void Update ()
		{
			if (m_status != BY_FishShotBase.FishShotStatus.EXPLOSION)
				return;
			
			m_iCurExplosionFrame++;
			
			if (m_iCurExplosionFrame >= m_iElectConTime)
			{

				if (m_bSelf)
				{
					List<BY_FishBase> liveFishes = new List<BY_FishBase>();
					int liveCount = 0;
					foreach (BY_FishBase fish in m_lisEleFish)
					{
						if (fish != null && fish.m_pFishBodyInfo != null &&
						    fish.m_fishStatus != BY_FishBase.FishStatus.DEAD_FISH_STATUS &&
						    fish.m_fishStatus != BY_FishBase.FishStatus.FISH_DESTROY_STATUS &&
						    fish.m_fishStatus != BY_FishBase.FishStatus.FISH_OUT_BOARD_STATUS)
						{
							liveFishes.Add(fish);
							liveCount++;
							if (liveCount >= m_iActualAttackNum)
								break;
						}
					}

					UdpSpeShotNetReqDef netMsg  = new UdpSpeShotNetReqDef();
					netMsg.cMsgType = 84;
					if (m_iFishType == 86)
					{
						netMsg.cShotID = 152;
					}
					else
					{
						netMsg.cShotID = 151;
					}
					// C# shifts before it ORs, so the count sits from bit 3 upward: seat 1 with 5
					// fish gives 1 | 4 | 40 = 45.
					netMsg.iPosAndFishNum = (ushort)(GDUtil.myPlay.m_iTableNumExtra | 4 | liveFishes.Count << 3);

					// The request header is the first element, followed by one dead-fish record
					// per surviving linked fish, up to ten.
					List<object> msgs = new List<object>();
					msgs.Add(netMsg);
					for (int i = 0; i < liveFishes.Count; i++)
					{
						BY_FishBase fish = liveFishes[i];
						UdpShotDeadFishInfoDef fishEleDef = new UdpShotDeadFishInfoDef();
						fishEleDef.sFishType = (ushort)fish.m_iFishType;
						fishEleDef.iFishMainID = (uint)fish.m_iMainID;
						fishEleDef.cFishSubID = (byte)fish.m_iSubID;
						fishEleDef.cExtraInfo = 0;
						msgs.Add(fishEleDef);
					}
					
					DispatcherUtil.SendMsg(85,msgs,(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);	
				}
				this.Destroy();
				
				return;
			}
			
			if (m_iCurExplosionFrame % 3 == 0)
			{
				for (int i = 0;i < m_lisEleFish.Count; i++)
				{
					// Dead, removed or off-board fish are skipped, so their bolt stays frozen in
					// its last pose until teardown.
					if (m_lisEleFish[i] == null)
						continue;
					
					if (m_lisEleFish[i].m_pFishBodyInfo == null)
						continue;
					
					if (m_lisEleFish[i].m_fishStatus == BY_FishBase.FishStatus.DEAD_FISH_STATUS ||
					    m_lisEleFish[i].m_fishStatus == BY_FishBase.FishStatus.FISH_DESTROY_STATUS ||
					    m_lisEleFish[i].m_fishStatus == BY_FishBase.FishStatus.FISH_OUT_BOARD_STATUS)
						continue;
					
					Vector3 pos = Camera.main.WorldToScreenPoint(m_lisEleFish[i].m_pFishBodyInfo.transform.position);
					pos = BY_GameContain.Instance().m_gunCamera.ScreenToWorldPoint(pos);
					
					Vector3 newEnd = pos - vec3StartPos;
					newEnd.y = 0;
					
					float rotate = Vector3.Angle(newEnd,Vector3.forward);
					if (pos.x < vec3StartPos.x)
					{
						rotate = -rotate;
					}
					m_lisEleBody[i].transform.localRotation = Quaternion.Euler(-90,rotate,0);
					
					Vector3 scale = m_lisEleBody[i].transform.localScale;
					float d = Vector3.Distance(Vector3.zero, newEnd);
					scale.y = d * 0.2f;
					m_lisEleBody[i].transform.localScale = scale;
				}
			}
		}


		//根据在屏幕内的鱼和电鳗解析获得电鳗攻击的对象
		private List<BY_FishBase> GetAttackAimFishes()
		{
			// Walks the live list in order and keeps the first ten fish that are alive, worth more
			// than 10 gold, not of an excluded type, and inside a 1000 by 600 box around the NGUI
			// origin.
			List<BY_FishBase> fishs = BY_GameContain.Instance().GetFishs();
			List<BY_FishBase> resultFishs = new List<BY_FishBase>();
			Debug.Log("GetAttackAimFishes fishs Count:"+fishs.Count);
			foreach (BY_FishBase fish in fishs)
			{
				if (fish.m_fishStatus == BY_FishBase.FishStatus.DEAD_FISH_STATUS ||
				    fish.m_fishStatus == BY_FishBase.FishStatus.FISH_DESTROY_STATUS ||
				    fish.m_fishStatus == BY_FishBase.FishStatus.FISH_OUT_BOARD_STATUS)
					continue;
				
				if (fish.m_iGold <= 10)
					continue;
				
				if (fish.m_iFishType == 11 || fish.m_iFishType == 85 || fish.m_iFishType == 86 || fish.m_iFishType == 83 ||
				    fish.m_iFishType == 84 || fish.m_iFishType == 1000 || fish.m_iFishType == 1001 || fish.m_iFishType == 1002 ||
				    fish.m_iFishType == 77)
					continue;
				
				// The position goes through the fish camera into NGUI coordinates, where the box
				// test below is made.
				Vector3 pos = BY_BackGroundContain.m_FishMainCamera.WorldToScreenPoint(fish.m_pFishBodyInfo.transform.position);		
				BY_GlobalMethod.WorldPosToNGUIPos(ref pos);
				
				float x = pos.x;
				float y = pos.y;
				
				if (x > -500 && x < 500 && y > -300 && y < 300)
				{
					resultFishs.Add (fish);
					
					if (resultFishs.Count >= m_iElectricMaxNum)
					{
						return resultFishs;
					}
				}
			}
			
			return resultFishs;
		}
		
		/// <summary>
		/// Bolts and tails go back to the pool under their own keys. The head is only hidden, so
		/// the next SetShotInfo reuses it.
		/// </summary>
		override public void Destroy()
		{
			base.Destroy();
			
			if (m_goEleBegin )
			{
				m_goEleBegin.SetActive(false);
			}
			
			foreach (GameObject body_key in m_lisEleBody)
			{
				BY_GameContain.Instance().ReturnGameObject(m_sEleBodyKey,body_key);
			}
			
			m_lisEleBody.Clear();
			
			foreach (GameObject end_key in m_lisEleEnd)
			{
				BY_GameContain.Instance().ReturnGameObject(m_sEleEndKey,end_key);
			}
			
			m_lisEleEnd.Clear();
			
			m_lisEleFish.Clear();
		}

	}
}
