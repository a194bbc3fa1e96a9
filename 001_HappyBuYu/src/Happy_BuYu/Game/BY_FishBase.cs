/*
 * Drives one fish in the game from spawn to removal. SetFishInfo resets the fish from a
 * FishGeneralInfo, takes a pooled body by key, finds its ice, aim and collision children and
 * places it on its track. Update runs every frame: it reads shared pause and speed data and calls
 * HandleUpdate zero, one or several times. HandleUpdate dispatches on m_fishStatus, refreshes
 * screen collision points and ticks any speech bubble. Outside events (Dead, Attack, Call, Hit,
 * special statuses) must pass ChangeFishStatus before their virtual Handle hooks run, and Destory
 * hands the body back to the pool.
 */
using System.Collections.Generic;

using UnityEngine;

using Happy_BuYu.GlobalVO;
using PokerUtil;
using Happy_BuYu.Common;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
	/// <summary>
	/// Base for fish kinds; subclasses override the protected virtual hooks. Animation runs through
	/// the body's Animation component when the body has one, or else through
	/// BY_FishContain.m_animManage.
	/// </summary>
	public class BY_FishBase : BY_IBumped 
	{
		/// <summary>
		/// Message names for InsideMsgUtil.SendInsideMsg, always sent with the global fish child
		/// key. Out-board and speak-final carry int[]{main id, sub id}; speak and position-change
		/// carry object arrays that end with an NGUI position.
		/// </summary>
		public const string FISH_OUT_BOARD = "fishOutBoard";
		public const string FISH_SPEAK = "fishSpeak";
        public const string FISH_POSITION_CHANGE = "fishPositionChange";
        public const string FISH_SPEAK_FINALY = "fishSpeakFinal";
		public const string FISH_ATTACK = "FishAttack";
		public const string HIT_FISH = "HitFish";
		
		/// <summary>
		/// HandleUpdate picks its per-frame routine from this value, and ChangeFishStatus decides
		/// which moves into it are allowed.
		/// </summary>
		public enum FishStatus
		{
			NORMAL_FISH_STATUS,				//鱼出生之后一直处于normal状态，表示处于正常的游动状态
			ATTACK_FISH_STATUS,				//鱼处于子弹攻击状态
			DEAD_FISH_STATUS,				//鱼处于死亡状态
			FISH_OUT_BOARD_STATUS,			//鱼处于边缘溜出状态
			FISH_DESTROY_STATUS,			//鱼处于销毁状态
			ENTER_SCREEN_STATUS,			//鱼处于进入到屏幕中状态，没有什么别的反应，保持游动状态即可
			CALL_FISH_STATUS,				//鱼处于被召唤状态，按照召唤的规则向指定方向游去，这时候的鱼也是不可以被子弹攻击的
			PROTECTION_FISH_STATUS,			//鱼处于被保护状态
			HIT_FISH_STATUS,				//鱼处于被击中状态，摇摆或肥大
			VIOLENT_FISH_STATUS,			//鱼处于狂暴状态
			ICE_STATUS,						//鱼处于冰冻状态，无法进行击打
		}

		/// <summary>
		/// HandleSpeak acts on NOT_HIT, HIT, DEAD and NORMAL; any other value falls to its default
		/// branch and does nothing.
		/// </summary>
		public enum FishSpeakType
		{
			NONE = 0,
			NOT_HIT,
			HIT,
			NORMAL,
			DEAD,
			MORE_TIME,
		}

		/// <summary>
		/// Turns a clip length into a count of updates, e.g. a 1.5 clip at animation speed 1 gives
		/// (int)(1.5*20+0.5) = 30 updates.
		/// </summary>
		public const int m_iAppearTimes		= 	20;
		public const int m_iHitTime			=	6;

		public int  	m_iTrackID;	//播放轨迹id
		/// <summary>
		/// Stays -1 until SetFishInfo runs. It is the key for the gold map, the prefab path, the
		/// body's child names and the static animation-length caches.
		/// </summary>
		public int  	m_iFishType 	= 	-1;		//鱼的种类（60，100，210，312）
		public int  	m_iMainID; 					//主id，鱼的种类
		public int  	m_iSubID; 					//子id
		public float  	m_iXMov;  					//X移动量
		public float  	m_iYMov;   					//Y移动量
		public float  	m_iX;   					//X
		public float  	m_iY;  						//Y
		public float	m_fFishDepth = -98f;		//鱼的深度，用于确定伸缩效果
		public int		m_iLastX;					//上一次X坐标
		public int		m_iLastY;					//上一次Y坐标
		/// <summary>
		/// Number of points on the current track; NormalUpdate treats a counter past this value as
		/// the end of the path.
		/// </summary>
		public int  	m_iExistFrames;				//存在帧数
		/// <summary>
		/// Frame counter along the track, advanced once per NormalUpdate.
		/// </summary>
		public int  	m_iUpdateCountNum;			//已运行帧数
		public int      m_iLifeGoldValueConf; 		//鱼的价值
		/// <summary>
		/// -1 means no killer is recorded; SetFishInfo resets it.
		/// </summary>
		public int		m_iDeadPos = -1;			//谁杀死了鱼
		public uint		m_iDeadWithProInfo = 0;		//相关的Prop的ID号
		public uint		m_iDeadWithProWeapon = 0;	//相关的子弹ID号
		public double	m_dDeadReviseGapX = 0;		//X修正量
		public double	m_dDeadReviseGapY = 0;		//Y修正量
		public float	m_dAngleValue;				//鱼转动度数
		public int 		m_iGold = 0;				//鱼的价值
		public bool		m_bGoldFountain;			//掉的钱用金宝
		public bool 	m_bGaintFish;				//获取巨人鱼
		public FishStatus m_fishStatus;				//鱼的状态
		public BY_FishTrack 	m_trackFish = new BY_FishTrack();			//鱼的轨迹
		
		public Queue<FishShotGeneralInfo> m_queFishShotGenerals = new Queue<FishShotGeneralInfo>();
		
		/// <summary>
		/// Effect objects created for special statuses. RemoveSpeStatus destroys the entry and
		/// removes it before it calls the remove hook.
		/// </summary>
		private Dictionary<BY_GameGlobalParam.FishSpeStatus, GameObject> m_dicSpeStatus = new Dictionary<BY_GameGlobalParam.FishSpeStatus, GameObject>();

		public GameObject	m_pFishBodyInfo;			//存储鱼的信息
		public GameObject	m_pAutoFirePos;				//碰撞点
		public BY_FishAnimInfo	m_pAnimationInfo;			//动画信息
		public Animation	m_pAnimation;				//动画管理

		/// <summary>
		/// Pool key from GetKey; the same key must be used to take the body and to return it in
		/// Destory.
		/// </summary>
		protected string m_key = string.Empty;
		protected bool m_bGlobalStop;					//暂停标记
		/// <summary>
		/// Counts the frames skipped while speed is below 1; reset after each slowed update and by
		/// ChangeSpeed.
		/// </summary>
		private int m_iCurGloalUpdateCount;			//当前更新计数
		/// <summary>
		/// Compared with m_iTotalDeadTimes for this fish type in DeadUpdate.
		/// </summary>
		protected int m_iCurDeadTime;					//当前处于死亡动画中的次数
		/// <summary>
		/// Compared with m_iTotalHitTimes for this fish type in HitUpdate.
		/// </summary>
		protected int m_iCurHitTime;					//当前处于被打动画中的次数
		
		public bool m_bCycle; 				//重复播放轨迹
		
		/// <summary>
		/// Shared by every fish instance and keyed by fish type. An entry is computed only when the
		/// type has none yet, so the first fish of a type to die sets the length used by all later
		/// fish of that type.
		/// </summary>
		public static Dictionary<int, int > m_iTotalDeadTimes = new Dictionary<int, int>();		//总共更新的次数
		public static Dictionary<int, int> m_iTotalHitTimes = new Dictionary<int, int>();	//总共的更新次数
		
		public MeshFilter m_mesh;

		protected Renderer	 m_fishRender;					//渲染颜色

		public static Dictionary<int, Material> m_dicColorMaterial = new Dictionary<int, Material>();
		
		protected Material  m_orginMaterial;					//材质颜色

		/// <summary>
		/// Screen-space points, kept index-aligned with m_lisCollsion3dPoint by
		/// ComputeCollisionPoint; clearing both lists takes the fish out of bullet tests.
		/// </summary>
		protected List<CollisionPoint> m_lisCollisionPoint = new List<CollisionPoint>();		//碰撞点，二维点，用于进行子弹碰撞检测
		/// <summary>
		/// Child transforms named Collsion0 to Collsion9, filled by SetFishInfo.
		/// </summary>
		protected List<Transform> m_lisCollsion3dPoint = new List<Transform>();		//碰撞点，用于直接死亡检测

		protected int m_iChangeHitTime;					//变化时间

		/// <summary>
		/// Updates left for the current speech bubble; SpeakUpdate counts it down.
		/// </summary>
		protected int m_iSpeakTime = 60;				//说话时间

		protected FishSpeakType m_curSpeakType = FishSpeakType.NONE;	//当前说话类型

		protected bool m_bShotLocked;	//该鱼被发射了锁定的子弹

		/// <summary>
		/// Minimum gap, in milliseconds, between two accepted Hit calls.
		/// </summary>
		protected int m_iHitInterval = 1000;						//击打时间间距，毫秒

		protected GameObject m_goIce;									//冰冻状态图片

		protected bool m_bDeadShrink = true;					//死亡以后是否会发生缩小，默认会

		/// <summary>
		/// Time of the last accepted hit in milliseconds (UTC ticks divided by 10000).
		/// </summary>
		private long m_tLastHitTime;
		
		/// <summary>
		/// Returns false when the global params say this fish type needs no animation manager,
		/// after removing the fish from that manager; otherwise returns true. The gold map must
		/// hold m_iFishType, because a Dictionary indexer throws on a missing key.
		/// </summary>
		public virtual bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
		{
			// InitAnim looks the Animation up only while this is null, so clearing it makes the
			// lookup run again on the newly pooled body.
			m_pAnimation 		= 	null;
			m_iX =0;
			m_iY=0;
			m_iLastX=0;
			m_iLastY = 0;
			m_dAngleValue=0;
			m_iDeadPos = -1;
			m_iDeadWithProInfo  = 	0;
			m_iDeadWithProWeapon	= 	0;
			m_dDeadReviseGapX		= 	0;
			m_dDeadReviseGapY		=	0;

			m_fishStatus		=	FishStatus.NORMAL_FISH_STATUS;			//初始化鱼的状态
			
			m_iMainID = fishGeneralInfo.iMainID;
			m_iSubID = fishGeneralInfo.iSubID;
			m_iFishType = fishGeneralInfo.iFishType;
			m_iUpdateCountNum = fishGeneralInfo.iNowFrameIndex;
			m_iTrackID = fishGeneralInfo.iTrackID;
			m_bCycle = fishGeneralInfo.bCycle;
			BY_GameGlobalParam globalInfo = GDUtil.globalParams as BY_GameGlobalParam;
			
			m_iGold	=	globalInfo.m_dicFishGlodMap[m_iFishType];
			
			m_iCurDeadTime = 0;
			m_iCurHitTime  = 0;
			
			m_bGlobalStop = false;
			m_bGoldFountain = false;
			m_iHitInterval = 1000;
			m_bShotLocked = false;
			m_curSpeakType = FishSpeakType.NONE;
			m_iSpeakTime = 60;
			
			m_iXMov	=	fishGeneralInfo.iXMov;
			m_iYMov	=	fishGeneralInfo.iYMov;
			
			// GetFishDepth reads m_iTrackID, so the track id must be set first.
			m_fFishDepth = GetFishDepth();

			// GetFishBody uses m_key, so the key must be computed before the body is fetched.
			m_key = GetKey();
			m_pFishBodyInfo = GetFishBody();
			// Pooled bodies can come back shrunk by DeadUpdate and turned, so scale, position and
			// rotation are reset here.
			m_pFishBodyInfo.transform.localScale = new Vector3(1f, 1f, 1f);
			m_pFishBodyInfo.SetActive(true);
			m_pFishBodyInfo.transform.localPosition = Vector3.zero;
			m_pFishBodyInfo.transform.rotation = Quaternion.Euler(Vector3.zero);

			// The ice child is looked up only while no ice object is cached; after that it is just
			// hidden.
			if (m_goIce == null)
			{
				Transform ice = m_pFishBodyInfo.transform.Find("eff_fish_bingdong");
				if (ice != null)
				{
					m_goIce = ice.gameObject;
					m_goIce.SetActive(false);
				}
			}
			if (m_goIce != null)
			{
				m_goIce.SetActive(false);
			}
			// Aim point for auto lock. When the body has no autofire bone, a child is made at the
			// type's aim offset.
			Transform trans = TransforUtil.GetBone("autofire", m_pFishBodyInfo.transform);//鱼身上的进入自动锁定的点
			if (null == trans)
			{
				m_pAutoFirePos = new GameObject("autofire");
				m_pAutoFirePos.transform.parent = m_pFishBodyInfo.transform;
				m_pAutoFirePos.transform.localPosition = BY_GameGlobalParam.GetFishAimOffset(m_iFishType);
			} 
			else 
			{
				m_pAutoFirePos = trans.gameObject;
			}

			m_bGaintFish = BY_GameGlobalParam.IsGaintFish(m_iFishType);

			// The collision children are read in order and reading stops at the first gap, e.g.
			// Collsion0, Collsion1 and Collsion3 give two points.
			m_lisCollisionPoint.Clear();
			m_lisCollsion3dPoint.Clear();
			Transform collsion = null;
			for (int i = 0; i < 10; ++i)
			{
				collsion = m_pFishBodyInfo.transform.FindChild("Collsion" + i);
				if (collsion == null)
				{
					break;
				}
				m_lisCollsion3dPoint.Add(collsion);
			}

			// These hooks need the body, so they run only after the body is fetched and reset.
			DisplayAppearEffect();//显示鱼的出生效果
			
			InitShader();//初始化着色器
			
			InitAnim();//初始化动画
			
			
			
			// A looping track joined mid-way is reset once to learn its length, and the start
			// index is then wrapped, e.g. length 300 and index 750 gives 150. Fish type 103 skips
			// the wrap.
			if(m_bCycle && fishGeneralInfo.iNowFrameIndex != 0 && m_iFishType != 103)
			{
				m_trackFish.Reset(m_iTrackID, fishGeneralInfo.bBigFish, 0);
				m_iExistFrames = m_trackFish.GetTrackPointSize();
				fishGeneralInfo.iNowFrameIndex %= m_iExistFrames;
			}
			m_trackFish.Reset(m_iTrackID, fishGeneralInfo.bBigFish, fishGeneralInfo.iNowFrameIndex);
			m_iExistFrames = m_trackFish.GetTrackPointSize();

			if (globalInfo.NoNeedAniManageFish(m_iFishType))
			{
				BY_FishContain.m_animManage.Clear(this);
				return false;
			}
			else
			{
				return true;
			}
		}
		
		/// <summary>
		/// With speed 2.5 the loop runs HandleUpdate three times (i = 0, 1, 2). With speed 0.5 it
		/// runs on every second frame; with 0.3 it runs on every fourth, since the count must reach
		/// 1/0.3 ≈ 3.33. A speed of 0 gives an infinite bound, so the fish never updates.
		/// </summary>
		public void Update()
		{
			BY_GameFishData fishStatus = (GDUtil.tableItem as BY_GameTableItem).m_fishSpeStatusData;
			bool isPause = fishStatus.GetPause(m_iMainID, m_iSubID);//判断该鱼是否处于全局暂停状态
			if (isPause == true)//如果有暂停
			{
				HandlePauseUpdate();
				return;
			}

			float speed = fishStatus.GetSpeed(m_iMainID, m_iSubID);
			if (speed >= 1)
			{
				for (int i = 0; i < speed; ++i)
				{
					HandleUpdate();
				}
			}
			else
			{
				m_iCurGloalUpdateCount++;
				
				if(m_iCurGloalUpdateCount < 1.0f / speed)
				{
					return;
				}
				HandleUpdate();
				
				m_iCurGloalUpdateCount = 0;//一定是整数,一旦执行过一次，光速到此为止
			}
			
		}

		public virtual void Click()
		{}

		public virtual void Drop(int iExtraMoney)
		{
			
		}

		/// <summary>
		/// The base version only moves the fish to the dead state; the killer, money and drop
		/// arguments are for overrides.
		/// </summary>
		public virtual void SpeDead(int iKillerID, string szKillerName, int iTotalMoney, List<DropPropInfo> lisDropPropInfo)
		{
			ChangeFishStatus(FishStatus.DEAD_FISH_STATUS);
		}

		/// <summary>
		/// HandleDead runs only if the move to the dead state is accepted, so a second call on a
		/// dead or destroyed fish does nothing.
		/// </summary>
		public void Dead(bool bMan, int iExtraMoney)
		{
			if(!ChangeFishStatus(FishStatus.DEAD_FISH_STATUS))
			{
				return;//处于死亡状态就可以返回
			}
			HandleDead(bMan, iExtraMoney);
		}

		public void Attack(int iTarget, int iShotId, int iShotType)
		{
			Debug.Log("Fish Base Attack,target:" + iTarget + " shotid:" + iShotId + " type:" + iShotType);

			if (!AttackTargetCheck(iTarget))
			{
				return;
			}

			if(!ChangeFishStatus(FishStatus.ATTACK_FISH_STATUS))
			{
				return;
			}
			HandleAttack(iTarget, iShotId, iShotType); 
		}
		
		/// <summary>
		/// Accepts only seats 0 to 3 that hold a player whose display position is also 0 to 3;
		/// m_ArrSPlayers must have at least four slots.
		/// </summary>
		public virtual bool AttackTargetCheck(int iTarget)
		{
			BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;

			if (iTarget < 0 || iTarget > 3 || tableItem.m_ArrSPlayers[iTarget] == null)
			{
				return false;
			}

			if ((tableItem.m_ArrSPlayers[iTarget] as BY_GamePlayerNode).m_iDisplayPos > 3 || (tableItem.m_ArrSPlayers[iTarget] as BY_GamePlayerNode).m_iDisplayPos < 0)
			{
				return false;
			}

			return true;
		}
	
		/// <summary>
		/// Succeeds only from NORMAL_FISH_STATUS; the state falls back to normal on the next
		/// CallFishUpdate.
		/// </summary>
		public void Call()
		{
			if(!ChangeFishStatus(FishStatus.CALL_FISH_STATUS))
			{
				return;
			}
			HandleCall();
		}
		
		/// <summary>
		/// Calls that come within m_iHitInterval ms of the last accepted hit are dropped. The
		/// timestamp is updated only when the state change succeeds, so refused calls do not
		/// restart the interval.
		/// </summary>
		public virtual void Hit()
		{
			long now = System.DateTime.UtcNow.Ticks / 10000;
			if (now - m_tLastHitTime < m_iHitInterval)
			{
				return;
			}

			if(!ChangeFishStatus(FishStatus.HIT_FISH_STATUS))
			{
				return;
			}
			m_tLastHitTime = now;
			HandleHit();
		}

		public virtual void AddSpeStatus(BY_GameGlobalParam.FishSpeStatus speStatus)
		{
			switch (speStatus)
			{
				case BY_GameGlobalParam.FishSpeStatus.ICE_FISH_STATUS:
					HandleAddIceStatus();
					break;
				case BY_GameGlobalParam.FishSpeStatus.ELECTRIC_FISH_STATUS:
					HandleAddElectricStatus();
					break;
				case BY_GameGlobalParam.FishSpeStatus.DEFENSE_FISH_STATUS:
					HandleAddDefenseStatus();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// The stored effect object is destroyed before the type hook runs, and a status with no
		/// stored object still reaches its hook.
		/// </summary>
		public void RemoveSpeStatus(BY_GameGlobalParam.FishSpeStatus speStatus)
		{
			if (m_dicSpeStatus.ContainsKey(speStatus))
			{
				GameObject.Destroy(m_dicSpeStatus[speStatus]);
				m_dicSpeStatus.Remove(speStatus);
			}
			switch (speStatus)
			{
				case BY_GameGlobalParam.FishSpeStatus.ICE_FISH_STATUS:
					HandleRemoveIceStatus();
					break;
				case BY_GameGlobalParam.FishSpeStatus.ELECTRIC_FISH_STATUS:
					HandleRemoveElectricStatus();
					break;
				case BY_GameGlobalParam.FishSpeStatus.DEFENSE_FISH_STATUS:
					HandleRemoveDefenseStatus();
					break;
				default:
					break;
			}
		}

		public virtual Vector3 GetFishWorldToScreenPoint()
		{
			return BY_BackGroundContain.m_FishMainCamera.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
		}

		public virtual Vector3 GetCollsionWorldToScreenPoint(Vector3 position)
		{
			return BY_BackGroundContain.m_FishMainCamera.WorldToScreenPoint(position);
		}

		/// <summary>
		/// A request of the same type as the current speech is ignored. The random value is 1 to 99
		/// (the int Range excludes the upper bound). Each info list must be at least as long as its
		/// rate list, since the chosen index reads both lists.
		/// </summary>
		public virtual void HandleSpeak(FishSpeakType fishSpeakType)
		{
			if (fishSpeakType == m_curSpeakType)
			{
				return;
			}
			FishAttribute fishAttul = BY_FishProfiles.GetFishAttri(m_iFishType);
			if (fishAttul == null)
			{
				return;
			}
			int random = Random.Range(1, 100);
			Vector3 pos = GetFishWorldToScreenPoint();
			BY_GlobalMethod.WorldPosToNGUIPos(ref pos);
			int index = -1;
			switch (fishSpeakType)
			{
				case FishSpeakType.NOT_HIT:
					if (fishAttul.m_NotHitSpeakInfo.Count > 0 && fishAttul.m_rateNoHitSpeak.Count > 0)
					{
						index = SearchSpeakIndex(fishAttul.m_rateNoHitSpeak, random);
						if (index >= 0)
						{
							m_curSpeakType = FishSpeakType.NOT_HIT;
							m_iSpeakTime = 60;
							InsideMsgUtil.SendInsideMsg(FISH_SPEAK, new object[]{m_iMainID, m_iSubID, fishAttul.m_NotHitSpeakInfo[index], pos}, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
						}		
					}
					break;
				case FishSpeakType.HIT:
					if (fishAttul.m_hitSpeakInfo.Count > 0 && fishAttul.m_rateHitSpeak.Count > 0)
					{
						index = SearchSpeakIndex(fishAttul.m_rateHitSpeak, random);
						if (index >= 0)
						{
							m_curSpeakType = FishSpeakType.HIT;
							m_iSpeakTime = 60;
							InsideMsgUtil.SendInsideMsg(FISH_SPEAK, new object[]{m_iMainID, m_iSubID, fishAttul.m_hitSpeakInfo[index], pos}, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
						}		
					}

					break;
				case FishSpeakType.DEAD:
					if (fishAttul.m_deadSpeakInfo.Count > 0 && fishAttul.m_rateDeadSpeak.Count > 0)
					{
						index = SearchSpeakIndex(fishAttul.m_rateDeadSpeak, random);
						if (index >= 0)
						{
							m_curSpeakType = FishSpeakType.DEAD;
							m_iSpeakTime = 60;
							InsideMsgUtil.SendInsideMsg(FISH_SPEAK, new object[]{m_iMainID, m_iSubID, fishAttul.m_deadSpeakInfo[index], pos}, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
						}		
					}
					break;
				case FishSpeakType.NORMAL:
					if (fishAttul.m_normalSpeakInfo.Count > 0 && fishAttul.m_rateNormalSpeak.Count > 0)
					{
						index = SearchSpeakIndex(fishAttul.m_rateNormalSpeak, random);
						if (index >= 0)
						{
							m_curSpeakType = FishSpeakType.NORMAL;
							m_iSpeakTime = 80;
							InsideMsgUtil.SendInsideMsg(FISH_SPEAK, new object[]{m_iMainID, m_iSubID, fishAttul.m_normalSpeakInfo[index], pos}, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
						}		
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Ignored for dead, destroyed or already-out fish. Clearing the point lists removes the
		/// fish from hit tests; the out-board message and the pool return happen on the next
		/// HandleUpdate through FishOutBoardUpdate.
		/// </summary>
		public virtual void HandleOutBoard()
		{
			if( m_fishStatus == BY_FishBase.FishStatus.DEAD_FISH_STATUS || 
				m_fishStatus == BY_FishBase.FishStatus.FISH_DESTROY_STATUS ||
			    m_fishStatus == BY_FishBase.FishStatus.FISH_OUT_BOARD_STATUS)
			{
				return;
			}
			m_fishStatus = BY_FishBase.FishStatus.FISH_OUT_BOARD_STATUS;
			m_lisCollsion3dPoint.Clear();
			m_lisCollisionPoint.Clear();
			if (m_goIce != null)
			{
				m_goIce.SetActive(false);
			}
		}
		
		/// <summary>
		/// If the dead line was not picked and an earlier bubble is still showing, that bubble is
		/// closed. With bMan false the fish plays its death without drops or the depth push.
		/// </summary>
		protected virtual void HandleDead(bool bMan, int iExtraMoney)
		{	
			HandleSpeak(FishSpeakType.DEAD);
			if (m_curSpeakType != FishSpeakType.DEAD && m_curSpeakType != FishSpeakType.NONE)//被杀死之前有本来有说话的行为
			{
				m_curSpeakType = FishSpeakType.NONE;
				m_iSpeakTime = 0;
				InsideMsgUtil.SendInsideMsg(FISH_SPEAK_FINALY, new int[]{m_iMainID, m_iSubID}, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}

			if (!m_iTotalDeadTimes.ContainsKey(m_iFishType))
			{
				if (m_pAnimation != null)
				{
					// e.g. a dead0 clip of 2 at animation speed 1 gives (int)(2*20+0.5) = 40
					// updates.
					m_iTotalDeadTimes[m_iFishType] = (int)(m_pAnimation.GetClip("dead0").length * (1.0f/GetAnimationSpeed()) * m_iAppearTimes + 0.5f);
				}
				else
				{
					// Fallback when the body has no Animation: the manager's length times 40, e.g.
					// 1.5 gives 60.
					m_iTotalDeadTimes[m_iFishType] = (int)(BY_FishContain.m_animManage.GetAnimTime(m_iFishType, "dead0") * 2 * 1000 / 50);
				}

			}
			m_iCurDeadTime = 0;
			
			PlayAnimation("dead0");
			
			m_lisCollsion3dPoint.Clear();
			m_lisCollisionPoint.Clear();
            if (m_goIce != null)
            {
                m_goIce.SetActive(false);
            }
			if (!bMan)
			{
				return;
			}
			
			HandleDrop(iExtraMoney);	//处理掉落处理
			
			if (m_bDeadShrink)
			{
				// Pushes the dying body 0.7 along local z; SetFishInfo zeroes it again on reuse.
				m_pFishBodyInfo.transform.localPosition += new Vector3(0, 0, 0.7f);
			}
		}
		
		/// <summary>
		/// The drop counts as self when the seat of the last hit equals this player's seat. The
		/// first dead record that matches both ids supplies the accumulated money and the props,
		/// and if no record matches, the money passed on stays 0.
		/// </summary>
		protected virtual void HandleDrop(int iExtraMoney)
		{
			BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
			BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;

			bool bself = false;
			if (tableItem.m_iLastPos == myPlayer.m_iTableNumExtra)
			{
				bself = true; 
			}

			Vector3 posworld = GetFishWorldToScreenPoint();
			// Screen y is raised to at least 10 before the NGUI conversion.
			if (posworld.y < 10)
			{
				posworld.y = 10;
			}
			BY_GlobalMethod.WorldPosToNGUIPos(ref posworld);

			List<LogicFishDeadInfo> listDeadInfo = tableItem.m_lisLastDeadFishInfo;
			int iTotalMoney = 0;
			for (int i = 0; i < listDeadInfo.Count; ++ i)
			{
				if(listDeadInfo[i].iMainID != m_iMainID || listDeadInfo[i].iSubID != m_iSubID)
				{
					continue;
				}

				iTotalMoney	=	listDeadInfo[i].iLeijiMoney;
				
				for ( int j = 0; j < listDeadInfo[i].lisPropInfo.Count; ++ j )
				{
					int iPropId = listDeadInfo[i].lisPropInfo[j].iPropID;
					int iPropNum = listDeadInfo[i].lisPropInfo[j].iPropNum;
					int iClickId = listDeadInfo[i].lisPropInfo[j].iClickID;

					if (iPropId <= 0 || iPropNum <= 0)
					{
						continue;
					}

					List<PropGeneralInfo> drops = AddDropProp(bself, iPropId, iPropNum, iClickId);

					foreach (var item in drops)
					{
						item.iPos = tableItem.m_iLastPos; 
						// Scatter is Random.Range(0,200)-50, giving -50 to 149 on each axis; prop
						// 1 gets a further -30 to 29.
						item.position	=   posworld
							+ new Vector3(Random.Range(0, 200) - 50, 
							              Random.Range(0, 200) - 50, 0);

						if (item.iPropId == 1)
						{
							item.position += new Vector3(Random.Range(0, 60) - 30, 
							                             Random.Range(0, 60) - 30, 0);
						}

						item.iShotId = tableItem.m_iLastShotId; 
						item.m_iDropFish = m_iFishType;
						Debug.Log("AddPropGeneralInfo prop:" + item.iPropId +" num:"+item.iPropNum+" cid:"+item.iClickId);
						BY_GameContain.Instance().AddPropGeneralInfo(item);
					}

				}
				
				break;
			}

			// One coin prop (id 0) carries the fish gold plus the extra money, e.g. 40 + 10 gives
			// 50. No coin prop is made when that sum is 0 or less.
			if(m_iGold + iExtraMoney > 0)//掉金币
			{
				PropGeneralInfo tmpPropGeneral = BY_GameContain.Instance().GetIdlePropGeneral();
				
				tmpPropGeneral.iPos		= tableItem.m_iLastPos; 
				tmpPropGeneral.position	= posworld;
				tmpPropGeneral.iPropId 	= 0;
				tmpPropGeneral.iBetValue	=	tableItem.m_iLastBetValue;
				tmpPropGeneral.iShotId = tableItem.m_iLastShotId; 
				tmpPropGeneral.m_bFountain = m_bGoldFountain;
				tmpPropGeneral.m_bDisplayGoldNum = true;
				tmpPropGeneral.m_iExtraData = 0;
				tmpPropGeneral.m_iDropFish = m_iFishType;
				tmpPropGeneral.m_iLeijiGold = iTotalMoney;
				tmpPropGeneral.iPropNum = m_iGold + iExtraMoney;

				BY_GameContain.Instance().AddPropGeneralInfo(tmpPropGeneral);
			}
		}
		
		/// <summary>
		/// Prop 1 is split into piles of 5, e.g. 12 gives 5, 5 and 2. Only the first pile keeps the
		/// click id and the rest get -1, and each pile stores the full 12 in m_iExtraData. Props
		/// 620 and 621 give one item per unit. Any other nonzero prop gives a single item only for
		/// self or when it needs no pick-up; prop 0 gives an empty list.
		/// </summary>
		protected List<PropGeneralInfo> AddDropProp(bool bself, int propid, int propnum, int clickid)
		{
			List<PropGeneralInfo> list = new List<PropGeneralInfo>();
			int fangshu = 5;

			if (propid == 1)
			{
				bool first = false;
				int temp = propnum;
				while (temp > 0)
				{
					PropGeneralInfo item = BY_GameContain.Instance().GetIdlePropGeneral();
					item.iPropId = propid;

					if (temp >= fangshu)
					{
						item.iPropNum = fangshu;
						temp -= fangshu;
					}
					else
					{
						item.iPropNum = temp;
						temp = 0;
					}

					if (!first)
					{
						item.iClickId = clickid;
					}
					else
					{
						item.iClickId = -1;
					}
					
					item.m_bDisplayGoldNum = false;
					item.m_iExtraData = propnum;
					item.m_iDropFish = m_iFishType;
					list.Add(item);
					first = true;
				}
			}
			else if(propid == 620 || propid == 621)
			{
				int temp = propnum;
				while (temp > 0)
				{
					PropGeneralInfo item = BY_GameContain.Instance().GetIdlePropGeneral();
					item.iPropId = propid;

					item.iPropNum = 1;
					--temp;
					
					item.iClickId = clickid;
					
					item.m_bDisplayGoldNum = false;
					item.m_iExtraData = propnum;
					item.m_iDropFish = m_iFishType;
					list.Add(item);
				}
			}
			else if (propid != 0)
			{
				if(bself || BY_PropManage.NoNeedPickProp(propid))
				{
					PropGeneralInfo item = BY_GameContain.Instance().GetIdlePropGeneral();
					item.iPropId = propid;
					item.iPropNum = propnum;
					item.m_bDisplayGoldNum = false;
					item.m_iExtraData = 0;
					item.iClickId = clickid;
					item.m_iDropFish = m_iFishType;
					list.Add(item);
				}
			}

			return list;
		}

		protected virtual void HandleHit()
		{
			if (!m_iTotalHitTimes.ContainsKey(m_iFishType))
			{
				if (m_pAnimation != null)
				{
					// The count is the clip length times 20 over the speed, minus 2 when above 4,
					// e.g. 0.5 gives 10, then 8.
					m_iTotalHitTimes[m_iFishType] = (int)(m_pAnimation.GetClip("Beaten0").length * m_iAppearTimes * (1.0f/GetAnimationSpeed()) + 0.5f);
				}
				else
				{
					m_iTotalHitTimes[m_iFishType] = (int)(BY_FishContain.m_animManage.GetAnimTime(m_iFishType, "Beaten0") * 1000 / 50 * 2);
				}
				if (m_iTotalHitTimes[m_iFishType] > 4)
				{
					m_iTotalHitTimes[m_iFishType] -= 2;
				}
			}
			// A zero count would end at once, so the fish goes straight back to normal with no
			// beaten animation.
			if (m_iTotalHitTimes[m_iFishType] == 0)
			{
				ChangeFishStatus(FishStatus.NORMAL_FISH_STATUS);
				return;
			}
			m_iCurHitTime	 =	0 ;
			PlayAnimation("Beaten0");
		}

		protected virtual void HandleAttack(int iTarget, int iShotId, int iShotType)
		{
			Debug.Log("HandleAttack Target:" + iTarget + " ShotID:" + iShotId + " iShotType:" + iShotType);
		}
		
		protected virtual void HandleCall()
		{
		}

		/// <summary>
		/// Needs the ice child from the body. An empty animation name stops the animation, and
		/// because IceUpdate does not call NormalUpdate, the fish also stops moving along its
		/// track.
		/// </summary>
		protected virtual void HandleAddIceStatus()
		{
			if (m_goIce == null)
			{
				return;
			}

			if(!ChangeFishStatus(FishStatus.ICE_STATUS))
			{
				return;
			}
			m_goIce.SetActive(true);
			PlayAnimation(string.Empty);
		}

		/// <summary>
		/// Removes the ice once the table's m_screenStatus is 1.
		/// </summary>
		protected virtual void IceUpdate()
		{
			BY_GameTableItem gameTable = GDUtil.tableItem as BY_GameTableItem;
			if (gameTable.m_screenStatus == 1)
			{
				RemoveSpeStatus(BY_GameGlobalParam.FishSpeStatus.ICE_FISH_STATUS);
			}
		}

		/// <summary>
		/// Needs at least three collision transforms. The lengths of the two local segments 0-1 and
		/// 1-2 are added up: a sum below 2 picks the small effect, 2 to under 4 the normal one, and
		/// anything larger the big one, e.g. 1.2 + 1.5 = 2.7 picks normal.
		/// </summary>
		protected virtual void HandleAddElectricStatus()
		{
			float distance = Vector3.Distance(m_lisCollsion3dPoint[1].localPosition, m_lisCollsion3dPoint[2].localPosition) + Vector3.Distance(m_lisCollsion3dPoint[0].localPosition, m_lisCollsion3dPoint[1].localPosition);
			GameObject temp = null;
			if (distance < 2)
			{
				temp = AssetUtil.GetAsset(eResource.OTHER, "Game/fishStatus/prefab/fishStatus_1_small") as GameObject;
			}
			else if (distance >= 2 && distance < 4)
			{
				temp = AssetUtil.GetAsset(eResource.OTHER, "Game/fishStatus/prefab/fishStatus_1_normal") as GameObject;
			}
			else
			{
				temp = AssetUtil.GetAsset(eResource.OTHER, "Game/fishStatus/prefab/fishStatus_1_big") as GameObject;
			}
			temp.transform.parent = m_pFishBodyInfo.transform;
			temp.transform.localPosition = Vector3.zero;
			temp.transform.localRotation = Quaternion.Euler(Vector3.zero);
			m_dicSpeStatus[BY_GameGlobalParam.FishSpeStatus.ELECTRIC_FISH_STATUS] = temp;
		}

		protected virtual void HandleAddDefenseStatus()
		{

		}

		/// <summary>
		/// Sets the normal state directly rather than through ChangeFishStatus, then restarts the
		/// swim animation.
		/// </summary>
		protected virtual void HandleRemoveIceStatus()
		{
			if (m_goIce == null)
			{
				return;
			}
			m_goIce.SetActive(false);
			m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
			PlayAnimation(GetNormalSwimAniName());
		}

		protected virtual void HandleRemoveElectricStatus()
		{

		}

		protected virtual void HandleRemoveDefenseStatus()
		{

		}

		/// <summary>
		/// Only the listed targets have guards. Any other target, including NORMAL and
		/// DESTROY, is always accepted. DEAD is refused for a fish already dead or destroyed.
		/// </summary>
		protected virtual bool ChangeFishStatus(FishStatus changeStatus)//鱼的状态变化，只有状态变化成功的情况下，鱼才能执行相应的操作
		{//如果鱼的状态发生变化，那么就需要及时通知鱼的管理器鱼的状态已经发生变化，让其进行一些逻辑上的处理
			// e.g. HIT requested while ICE_STATUS is refused, since HIT needs NORMAL; ATTACK
			// requested while HIT_FISH_STATUS is accepted, because HIT is not on the ATTACK list.
			switch (changeStatus)
			{
				case FishStatus.ATTACK_FISH_STATUS:
					if (m_fishStatus == FishStatus.DEAD_FISH_STATUS || 
						m_fishStatus == FishStatus.FISH_DESTROY_STATUS || 
						m_fishStatus == FishStatus.ATTACK_FISH_STATUS ||
						m_fishStatus == FishStatus.VIOLENT_FISH_STATUS ||
						m_fishStatus == FishStatus.ICE_STATUS || 
						m_fishStatus == FishStatus.ENTER_SCREEN_STATUS)
					{
						return false;
					}
					break;
				case FishStatus.CALL_FISH_STATUS:
					if (m_fishStatus != FishStatus.NORMAL_FISH_STATUS)
					{
						return false;
					}
					break;
				case FishStatus.DEAD_FISH_STATUS:
					if (m_fishStatus == FishStatus.DEAD_FISH_STATUS || 
						m_fishStatus == FishStatus.FISH_DESTROY_STATUS)
					{
						return false;
					}
					break;
				case FishStatus.PROTECTION_FISH_STATUS:
					if (m_fishStatus == FishStatus.DEAD_FISH_STATUS || 
						m_fishStatus == FishStatus.FISH_DESTROY_STATUS || 
						m_fishStatus == FishStatus.FISH_OUT_BOARD_STATUS)
					{
						return false;
					}
					break;
				case FishStatus.HIT_FISH_STATUS:
					if (m_fishStatus != FishStatus.NORMAL_FISH_STATUS)
					{
						return false;
					}
					break;
				case FishStatus.VIOLENT_FISH_STATUS:
					if (m_fishStatus == FishStatus.DEAD_FISH_STATUS || 
						m_fishStatus == FishStatus.FISH_DESTROY_STATUS || 
						m_fishStatus == FishStatus.FISH_OUT_BOARD_STATUS)
					{
						return false;
					}
					break;
				case FishStatus.ICE_STATUS:
					if (m_fishStatus == FishStatus.DEAD_FISH_STATUS || 
						m_fishStatus == FishStatus.FISH_DESTROY_STATUS || 
						m_fishStatus == FishStatus.FISH_OUT_BOARD_STATUS)
					{
						return false;
					}
					break;
				default:
					break;
			}
			m_fishStatus = changeStatus;//否则进行状态改变
			return true;
		}

		/// <summary>
		/// The second switch reads the state after the update ran. AttackUpdate returns the fish to
		/// normal, so its points are still refreshed, while a fish NormalUpdate sent out of bounds
		/// gets none. Speech is skipped once Destory has cleared the body, because SpeakUpdate
		/// reads the body's position.
		/// </summary>
		private void HandleUpdate()
		{
			switch (m_fishStatus)
			{
				case FishStatus.NORMAL_FISH_STATUS:
					NormalUpdate();
					break;
				case FishStatus.FISH_OUT_BOARD_STATUS:
					FishOutBoardUpdate();
					break;
				case FishStatus.DEAD_FISH_STATUS:
					DeadUpdate();
					break;
				case FishStatus.ATTACK_FISH_STATUS:
					AttackUpdate();
					break;
				case FishStatus.ENTER_SCREEN_STATUS:
					EnterScreenUpdate();
					break;
				case FishStatus.CALL_FISH_STATUS:
					CallFishUpdate();
					break;
				case FishStatus.PROTECTION_FISH_STATUS:
					ProtectedUpdate();
					break;
				case FishStatus.HIT_FISH_STATUS:
					HitUpdate();
					break;
				case FishStatus.VIOLENT_FISH_STATUS:
					VoilentUpdate();
					break;
				case FishStatus.ICE_STATUS:
					IceUpdate();
					break;
				default:
					break;
			}

			switch (m_fishStatus)
			{
				case FishStatus.NORMAL_FISH_STATUS:
				case FishStatus.ATTACK_FISH_STATUS:
				case FishStatus.HIT_FISH_STATUS:
					ComputeCollisionPoint();
					break;
				default:
					break;
			}

			if( m_fishStatus != FishStatus.FISH_DESTROY_STATUS)
			{
				SpeakUpdate();
			}
		}
		
		/// <summary>
		/// A looping fish wraps once the counter passes the track length, e.g. length 300 gives 301
		/// → 0 and a track reset; a fish on a one-way track leaves at that point. Fish with a sub
		/// id above 0 add the stored offsets to the track point. The track's y goes into world z,
		/// with the depth as world y.
		/// </summary>
		protected virtual void NormalUpdate()
		{
			++ m_iUpdateCountNum;
			if( m_bCycle && m_iUpdateCountNum > m_iExistFrames)
			{
				m_iUpdateCountNum =	0;
				m_trackFish.Reset(m_iUpdateCountNum);
			}
			
			if ( m_iUpdateCountNum <0 || m_iUpdateCountNum > m_iExistFrames)	//鱼出界啦
			{
				HandleOutBoard();		//处理鱼出界啦
				return;
			}
			
			if (m_trackFish.GetNextTrackPoint(false, ref m_iX, ref m_iY, ref m_dAngleValue))
			{
				if (m_iSubID > 0)
				{
					m_iX +=	m_iXMov;
					m_iY +=	m_iYMov;
				}
			}
			m_pFishBodyInfo.transform.localPosition = new Vector3 (m_iX, m_fFishDepth, m_iY);
			m_pFishBodyInfo.transform.rotation = Quaternion.Euler (new Vector3 (0, m_dAngleValue, 0)); 

			// A looping fish leaves the screen once the table's m_screenStatus is 1.
			if (m_bCycle && (GDUtil.tableItem as BY_GameTableItem).m_screenStatus == 1)
			{
				m_fishStatus = BY_FishBase.FishStatus.FISH_OUT_BOARD_STATUS;
				m_lisCollsion3dPoint.Clear();
				m_lisCollisionPoint.Clear();
			}
		}

		/// <summary>
		/// Destroys the fish once the cached dead count is reached. Until then the body shrinks by
		/// 0.01 per update while its x scale is above 0.5, so from scale 1 it reaches about 0.5
		/// after 50 updates.
		/// </summary>
		protected virtual void DeadUpdate()
		{
			
			m_iCurDeadTime ++ ;

			if(m_iCurDeadTime >= m_iTotalDeadTimes[m_iFishType])
			{
				m_fishStatus = FishStatus.FISH_DESTROY_STATUS;
				Destory();		//鱼死亡播放完成，可以进行销毁啦
				return;
			}
			if (m_bDeadShrink)
			{
				if (m_pFishBodyInfo.transform.localScale.x > 0.5f)
				{
					m_pFishBodyInfo.transform.localScale -= new Vector3(0.01f, 0.01f, 0.01f);
				}
			}
		}
		
		protected virtual void EnterScreenUpdate()
		{
		}
		
		/// <summary>
		/// Tells the fish manager first, then returns the body to the pool in the same update.
		/// </summary>
		protected virtual void FishOutBoardUpdate()
		{
			//给鱼管理发送消息，让其删除本鱼
			InsideMsgUtil.SendInsideMsg(FISH_OUT_BOARD, new int[]{m_iMainID, m_iSubID}, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			m_fishStatus = FishStatus.FISH_DESTROY_STATUS;
			Destory();
		}

		protected virtual string GetNormalSwimAniName()
		{
			return "swim0";
		}
		/// <summary>
		/// The fish keeps swimming while hit. After the cached hit count it returns to normal and
		/// to the swim animation.
		/// </summary>
		protected virtual void HitUpdate()
		{
			NormalUpdate();
		
			m_iCurHitTime ++;
			
			if(m_iCurHitTime >=  m_iTotalHitTimes[m_iFishType])
			{
				ChangeFishStatus(FishStatus.NORMAL_FISH_STATUS);
				PlayAnimation(GetNormalSwimAniName());
				return;
			}
		}
		
		protected virtual void VoilentUpdate()
		{
		}
		
		/// <summary>
		/// The attack state lasts a single update.
		/// </summary>
		protected virtual void AttackUpdate()
		{
			m_fishStatus 	= FishStatus.NORMAL_FISH_STATUS;		//更新状态为正常游动的状态
		}
		
		protected virtual void HandlePauseUpdate()
		{}
		
		protected virtual void CallFishUpdate()
		{
			m_fishStatus 	= FishStatus.NORMAL_FISH_STATUS;		//更新状态为正常游动的状态
		}
		
		protected virtual void ProtectedUpdate()
		{
			m_fishStatus 	= FishStatus.PROTECTION_FISH_STATUS;
		}

		/// <summary>
		/// e.g. a count of 60 closes the bubble after 60 HandleUpdate calls, which takes about 30
		/// frames at speed 2. Each earlier call sends the new NGUI position so the bubble follows
		/// the fish.
		/// </summary>
		protected virtual void SpeakUpdate()
		{
			if (m_curSpeakType == FishSpeakType.NONE)
			{
				return;
			}
			--m_iSpeakTime;
			if (m_iSpeakTime <= 0)
			{
				m_curSpeakType = FishSpeakType.NONE;
				InsideMsgUtil.SendInsideMsg(FISH_SPEAK_FINALY, new int[]{m_iMainID, m_iSubID}, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
			else
			{
				Vector3 pos = GetFishWorldToScreenPoint();
				BY_GlobalMethod.WorldPosToNGUIPos(ref pos);
				InsideMsgUtil.SendInsideMsg(FISH_POSITION_CHANGE, new object[]{m_iMainID, m_iSubID, pos}, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
		}

		/// <summary>
		/// When the list is empty it is filled; on later calls the points are updated in place.
		/// Both lists are cleared together elsewhere, so their lengths stay equal.
		/// </summary>
		protected virtual void ComputeCollisionPoint()
		{
			bool bFirst = m_lisCollisionPoint.Count == 0 ? true : false;
			for (int i = 0; i < m_lisCollsion3dPoint.Count; ++i)
			{
				Vector3 world = GetCollsionWorldToScreenPoint(m_lisCollsion3dPoint[i].position);
				if (bFirst)
				{
					m_lisCollisionPoint.Add(new CollisionPoint((int)world.x, (int)world.y));
				}
				else
				{
					m_lisCollisionPoint[i].x = (int)world.x;
					m_lisCollisionPoint[i].y = (int)world.y;
				}
			}
		}

		/// <summary>
		/// Returns the live list, not a copy, so callers see the per-update changes.
		/// </summary>
		public virtual List<CollisionPoint> GetCollision()
		{
			return m_lisCollisionPoint;
		}
		
		/// <summary>
		/// Closes any open speech, zeroes the body position and returns the body to the pool under
		/// m_key. After this the body and aim references are null until SetFishInfo runs again.
		/// </summary>
		protected virtual void Destory()		//销毁
		{
			if (m_curSpeakType != FishSpeakType.NONE)
			{
				m_curSpeakType = FishSpeakType.NONE;
				m_iSpeakTime = 0;
				InsideMsgUtil.SendInsideMsg(FISH_SPEAK_FINALY, new int[]{m_iMainID, m_iSubID}, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
			m_pFishBodyInfo.transform.localPosition = Vector3.zero;
			BY_GameContain.Instance().ReturnGameObject(m_key, m_pFishBodyInfo);
			m_pFishBodyInfo = null;
			m_pAutoFirePos = null;
			BY_FishContain.m_animManage.Clear(this);
		}

		protected virtual GameObject GetFishBody()
		{
			return BY_GameContain.Instance().GetGameObject(m_key);
		}
		
		protected virtual void DisplayAppearEffect()		//显示鱼的出生效果
		{
			
		}

		/// <summary>
		/// e.g. fish type 210 gives "Game/fish/prefab/210".
		/// </summary>
		protected virtual string GetKey()
		{
			return "Game/fish/prefab/" + m_iFishType;
		}

		protected virtual float GetAnimationSpeed()
		{
			return 1;
		}

		/// <summary>
		/// Sets the manager speed to 0.5/iNum, e.g. 1 gives 0.5 and 2 gives 0.25.
		/// </summary>
		protected void ChangeSpeed(int iNum)
		{
			m_iCurGloalUpdateCount = 0;
			BY_FishContain.m_animManage.ChangeSpeed(this, 0.5f/iNum);
		}

		/// <summary>
		/// In 3D view, type 210 gives -98 and type 214 gives -100. Any other type gets
		/// -98-(trackID%5-2), e.g. track 9 gives -100, track 7 gives -98 and track 5 gives -96.
		/// </summary>
		protected virtual float GetFishDepth()
		{
			if (BY_RoomContain.Instance().b3DView)
			{
				if (m_iFishType == 210)
				{
					return -98;
				}
				else if (m_iFishType == 214)
				{
					return -100;
				}
				else
				{
					return -98 - (m_iTrackID % 5 - 2);
				}
			}
			else
			{
				return -98;
			}
		}
		
		/// <summary>
		/// The renderer sits on a grandchild where both levels are named after the fish type; the
		/// mesh is read only when that renderer exists.
		/// </summary>
		protected virtual void InitShader()
		{
			//鱼的MeshRender组件目前都是在那个同名面片的子对象身上
			Transform fish = m_pFishBodyInfo.transform.FindChild(m_iFishType + "").FindChild(m_iFishType + "");
			m_fishRender = fish.renderer;
			if (m_fishRender != null)
			{
				m_mesh = m_fishRender.GetComponent<MeshFilter>();
			}
		}

		/// <summary>
		/// When the body has its own Animation, every state gets GetAnimationSpeed and the appear
		/// clip plays. When it has none, the fish is registered with the shared manager at speed
		/// 0.5 and plays swim0.
		/// </summary>
		protected virtual void InitAnim()
		{
			if(m_pAnimation == null)
			{
				m_pAnimation = m_pFishBodyInfo.transform.FindChild(m_iFishType + "").animation;//动画
				if (m_pAnimation != null)
				{
					foreach (AnimationState item in m_pAnimation)
					{
						item.speed = GetAnimationSpeed();
					}
				}
			}

			if (m_pAnimation == null)
			{
				BY_FishContain.m_animManage.Register(this);
				ChangeSpeed(1);
				BY_FishContain.m_animManage.Play(this, "swim0");
			}
			else
			{
				m_pAnimation.Play(GetFishAppearAni());//从出生动画开始
			}
		}
		
		public virtual string GetFishAppearAni()
		{
			return "swim0";//正常游动动画
		}
		
		/// <summary>
		/// An empty name stops the animation, on whichever path the fish uses.
		/// </summary>
		public void PlayAnimation(string aniName)
		{
			if (m_pAnimation == null)
			{
				if (aniName == string.Empty)
				{
					BY_FishContain.m_animManage.Stop(this, true);
				}
				else
				{
					BY_FishContain.m_animManage.Play(this, aniName);
				}
			}
			else 
			{
				if (aniName == string.Empty)
				{
					m_pAnimation.Stop();
				}
				else
				{
					m_pAnimation.Play(aniName);
				}
			}
		}

		/// <summary>
		/// Returns the first index whose running total passes randomRate, e.g. rates [30, 50] and
		/// 45 give index 1. When the total never exceeds the value it returns -1 and no speech is
		/// sent.
		/// </summary>
		private int SearchSpeakIndex(List<int> rate, int randomRate)
		{
			int temp = 0;
			for (int i = 0; i < rate.Count; ++i)
			{
				temp += rate[i];
				if (temp > randomRate)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Cleared again by SetFishInfo when the fish is reused.
		/// </summary>
		public void ShotLockOn()
		{
			m_bShotLocked = true;
		}

		public bool IfShotLocked()
		{
			return m_bShotLocked;
		}

		/// <summary>
		/// Reads the pooled body, so it can only be used between SetFishInfo and Destory.
		/// </summary>
		public Vector3 GetPosition()
		{
			return m_pFishBodyInfo.transform.localPosition;
		}
	}
}
