using UnityEngine;
using PokerCommon.Util;
using PokerCommon;
//花坛鳗鱼
namespace Happy_BuYu.Game
{
	public class BY_GardenEels:BY_FishBase
	{
		//出场时间
		private const int m_iShotAppearTime = 15;
		//出现的位置编号
		private int m_iPos;
		//攻击的次数
		private int m_iAttackTimes;
		//攻击的目标
		private int m_iAttackTarget;
		//消失的时间
		private static int m_iDisAppearTimeMax = 0;
		private int m_iDisAppearTime;
		private int m_iShotID;
		private int m_iShotType;
		//开炮点
		protected GameObject m_goFirePos;
		//最大在场景中出现的时间
		private int m_iMaxExistFrames;
		private bool m_bSetTexture = false;
		private readonly Vector3[] m_position = new Vector3[]
		{
			new Vector3(-6.00f, -98.00f,-0.54f),
			new Vector3(-5.25f, -98.00f,-1.56f),
			new Vector3(-4.35f, -98.00f,-0.98f),
			new Vector3(-1.36f, -98.00f,-0.43f),
			new Vector3(-0.42f, -98.00f,-0.96f),
			new Vector3(0.41f, -98.00f,-0.20f),
			new Vector3(2.27f, -98.00f, -0.23f),
			new Vector3(2.73f, -98.00f,-0.68f),
			new Vector3(4.23f, -98.00f,-0.75f),
			new Vector3(5.35f, -98.00f,-0.59f),
			new Vector3(4.69f, -98.00f,-1.48f),
		};
		//出现的时间
		private int m_iAppearTime = -1;
		//攻击目标的初始坐标
		private Vector3 m_v3AttackTarget = new Vector3();
		//总共的攻击时间
		private static int m_iAttackTimeMax = -1;
		private static int m_iAppearTimeMax = -1;
		public override bool SetFishInfo (FishGeneralInfo fishGeneralInfo)
		{
			m_iPos = fishGeneralInfo.iTrackID;
			base.SetFishInfo (fishGeneralInfo);
			m_bCycle = true;
			//出场和攻击的总时间
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			m_iMaxExistFrames = gameTableItem.m_dicLogicSpeLife [(uint)m_iMainID].iFishLeftTime;
			m_iExistFrames = m_iMaxExistFrames;
			if (m_iAttackTimeMax == -1) {
				m_iAttackTimeMax = 26;//攻击的时间
				m_iAppearTimeMax = m_iShotAppearTime;
				m_iDisAppearTimeMax = m_iShotAppearTime;
			}
			m_iAppearTime = m_iAppearTimeMax;
			m_iDisAppearTime = m_iDisAppearTimeMax;
			m_iAttackTarget = 0;
			m_iShotID = 0;
			m_iShotType = 0;
			if (m_goFirePos == null) {
				m_goFirePos = new GameObject("firePos");
				m_goFirePos.transform.parent = m_pFishBodyInfo.transform;
				m_goFirePos.transform.localPosition = new Vector3(0.02f,1.91f,1.05f);
			}
			m_pFishBodyInfo.SetActive (false);
			if (m_bSetTexture == false) {
				m_bSetTexture = true;
				int iIndex = Random.Range(0,3);
				if(iIndex > 0)
				{
					string strTexturePath = "Game/fish/Texture/"+m_iFishType.ToString()+"_"+iIndex;
					m_fishRender.material.mainTexture = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(0,strTexturePath)) as Texture2D;
				}
			}
			m_iTotalHitTimes[m_iFishType] = 10;
			return true;
		}
		//得到鱼出现的动画名字
		public override string GetFishAppearAni()
		{
			return "appear0";
		}
		protected override void HandleAttack (int iTarget, int iShotId, int iShotType)
		{
			m_iAttackTarget = (GDUtil.tableItem.m_ArrSPlayers[iTarget] as BY_GamePlayerNode).m_iDisplayPos;
			m_v3AttackTarget.x = BY_GaintAttackFish.m_AttackGunPos [m_iAttackTarget].x;
			m_v3AttackTarget.y = m_pFishBodyInfo.transform.position.y;
			m_v3AttackTarget.z = BY_GaintAttackFish.m_AttackGunPos [m_iAttackTarget].z;
			m_pFishBodyInfo.transform.LookAt (m_v3AttackTarget);
			PlayAnimation("attack0");
			m_iAttackTimes = 0;
			m_iShotID = iShotId;
		}
		protected override void AttackUpdate ()
		{
			m_iAttackTimes ++;
			if(m_iAttackTimes == m_iShotAppearTime)
			{
				ShotBullet();
			}
			if(m_iAttackTimes >= m_iAttackTimeMax)
			{
				m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
				PlayAnimation("standby0");
			}
		}
		private void ShotBullet()
		{
			FishShotGeneralInfo fishShot = BY_GameContain.Instance().GetIdleFishShotGeneral();
			fishShot.targetPosition = BY_GaintAttackFish.m_AttackGunPos[m_iAttackTarget];
			fishShot.iShotID = m_iShotID;
			fishShot.iShotType = BY_FishShotContain.GetFishRealShotType(m_iFishType,m_iShotType);
			fishShot.position = m_goFirePos.transform.position;
			fishShot.iFishType = m_iFishType;
			fishShot.iMainID = m_iMainID;
			fishShot.iSubID = m_iSubID;
			fishShot.iTarget = m_iAttackTarget;
			BY_GameContain.Instance().AddFishShotGeneralInfo(fishShot);
			#if DEBUG_FISH
			Debug.Log("ShotBullet start:" + fishShot.position + " end:" + fishShot.targetPosition);
			#endif
		}
		protected override void HandleHit ()
		{
			if (!m_iTotalHitTimes.ContainsKey (m_iFishType) && m_iTotalHitTimes[m_iFishType] > 4) {
				m_iTotalHitTimes[m_iFishType] -= 2;
			}
			if (m_iTotalHitTimes[m_iFishType] == 0) {
				ChangeFishStatus(FishStatus.NORMAL_FISH_STATUS);
				return;
			}
			m_iCurHitTime = 0;
			PlayAnimation("Beaten0");
		}
		protected override string GetNormalSwimAniName ()
		{
			return "standby0";
		}
		//静态初始化
		public static void InitFishStaticData()
		{
			m_iAttackTimeMax = -1;
			m_iAppearTimeMax = -1;
			m_iDisAppearTimeMax = 0;
		}
		protected override void NormalUpdate ()
		{
			if (m_iAppearTime >= 0) {
				if (m_iAppearTime == 0) {
					PlayAnimation("standby0");
				}
				m_iAppearTime--;
			}
			/************************************状态变化************************************/
			m_iExistFrames--;
			if (m_iMaxExistFrames - 1 == m_iExistFrames) {						
				m_pFishBodyInfo.transform.localPosition = m_position [m_iPos - 1];
				m_pFishBodyInfo.transform.rotation = Quaternion.Euler (new Vector3 (0f, 180f, 0f));
				
			} else if (m_iMaxExistFrames - 2 == m_iExistFrames) {
				
				m_pFishBodyInfo.SetActive(true); 
				
				PlayAnimation ("appear0");
				
			} else if (m_iExistFrames <= 0) {
				
				m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
				
				return;
				
			} 
		}
		protected override void FishOutBoardUpdate ()
		{
			m_iDisAppearTime--;
			if (m_iDisAppearTime == m_iDisAppearTimeMax - 1) {
				
				PlayAnimation("disappear0");
				
			} 
			if(m_iDisAppearTime<=0)
			{
				base.FishOutBoardUpdate ();
			}
		}
	}
	//花坛鳗鱼王
	public class BY_GardenEelsKing:BY_FishBase
	{
		//出场时间
		private const int m_iShotAppearTime = 12;
		//出现的位置编号
		private int m_iPos;
		//攻击的次数
		private int m_iAttackTimes;
		//转体的角度
		private float m_fTurnAngle = 0f;
		//朝向玩家的时间
		private int m_iTurnToGunTime = 8;
		//攻击的目标
		private int m_iAttackTarget;
		//消失的时间
		private static int m_iDisAppearTimeMax = 0;
		private int m_iDisAppearTime;
		private int m_iShotID;
		private int m_iShotType;
		//开炮点
		protected GameObject m_goFirePos;
		//最大在场景中出现的时间
		private int m_iMaxExistFrames;
		//当前朝向的玩家
		private int m_iNowFacePlayer = -1;
		private readonly Vector3[] m_position = new Vector3[]
		{
			new Vector3(-5.14f, -98.00f,-0.21f),
			new Vector3(-0.48f, -98.00f,-0.05f),
			new Vector3(3.70f, -98.00f,-0.02f),
		};
		//出现的时间
		private int m_iAppearTime = -1;
		//攻击目标的初始坐标
		private Vector3 m_v3AttackTarget = new Vector3();
		//总共的攻击时间
		private static int m_iAttackTimeMax = -1;
		private static int m_iAppearTimeMax = -1;
		//攻击时的身体节点
		private GameObject m_pFishAttackBodyDi;
		//旋转点的位置
		private Vector3 m_diPosition;
		//旋转点的角度
		private Vector3 m_diAngle;
		//转变的时候的特效
		private GameObject m_goViolentEff;
		//变身的当前时间
		private int m_iVoilentCurTime = 0;
		//狂暴特效
		private Animation m_kaungbaoAni;
		//原先的贴图
		private Texture m_oraignTexture;
		private GameObject m_goAttackEffect;
		private GameObject m_goKuangBaoFaZhenEff;
		private GameObject m_goFaZhenEff;
		public override bool SetFishInfo (FishGeneralInfo fishGeneralInfo)
		{
			m_iPos = fishGeneralInfo.iTrackID;
			base.SetFishInfo (fishGeneralInfo);
			m_bCycle = true;
			//出场和攻击的总时间
			BY_GameTableItem gameTableItem = GDUtil.tableItem as BY_GameTableItem;
			m_iMaxExistFrames = gameTableItem.m_dicLogicSpeLife [(uint)m_iMainID].iFishLeftTime;
			m_iExistFrames = m_iMaxExistFrames;
			m_oraignTexture = m_fishRender.material.mainTexture;
			if (m_iAttackTimeMax == -1) {
				m_iAppearTimeMax = (int)(m_pAnimation.GetClip("appear0").length * 20f + 0.5f);//出现的时间
				m_iAttackTimeMax = (int)(m_pAnimation.GetClip("attack0").length * 20f + 0.5f);//攻击的时间
				m_iDisAppearTimeMax = (int)(m_pAnimation.GetClip("disappear0").length * 20f + 0.5f);//消失的时间
			}
			m_iAppearTime = m_iAppearTimeMax;
			m_iDisAppearTime = m_iDisAppearTimeMax;
			m_iAttackTarget = 0;
			m_iShotID = 0;
			m_iShotType = 0;
			if (m_goFirePos == null) {
				m_goFirePos = new GameObject("firePos");
				m_goFirePos.transform.parent = m_pFishBodyInfo.transform;
				m_goFirePos.transform.localPosition = new Vector3(-0.024f,2.62f,3.32f);
			}

			
			// 初始化转体特效
			if(m_goViolentEff == null)
			{
				m_goViolentEff = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(0,"Game/effect/fish/prefab/eff_kuangbao")) as GameObject;
				m_goViolentEff.transform.parent = m_pFishBodyInfo.transform.parent;
				m_goViolentEff.transform.rotation = Quaternion.Euler(Vector3.zero);
			}
			m_goViolentEff.SetActive(false);
			
			//初始化狂暴特效
			if(m_kaungbaoAni == null)
			{
				m_kaungbaoAni = m_pFishBodyInfo.AddComponent<Animation>();
				AnimationClip pAnimationClip = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(0,"Game/fish/anim/eff_fish_kuangbao")) as AnimationClip;
				m_kaungbaoAni.AddClip(pAnimationClip,"eff_fish_kuangbao");
			}
			m_kaungbaoAni.Stop();


			//初始化接收到转体信息的法阵
			if(m_goFaZhenEff == null)
			{
				Transform faZhenEff = m_pFishBodyInfo.transform.Find("eff_fish_fazhen");
				if(faZhenEff != null)
				{
					m_goFaZhenEff = faZhenEff.gameObject;
				}
			}
			if(m_goFaZhenEff != null)
			{
				m_goFaZhenEff.SetActive(true);
			}
			
			//初始化狂暴法阵
			if(m_goKuangBaoFaZhenEff == null)
			{
				Transform kuangBaoFaZhenEff = m_pFishBodyInfo.transform.Find("eff_fish_fazhen_kb");
				if(kuangBaoFaZhenEff != null)
				{
					m_goKuangBaoFaZhenEff = kuangBaoFaZhenEff.gameObject;
				}
			}
			if(m_goKuangBaoFaZhenEff != null)
			{
				m_goKuangBaoFaZhenEff.SetActive(false);
			}
			//攻击时的法阵
			if(m_goAttackEffect == null)
			{
				m_goAttackEffect = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(0,"Game/effect/fish/prefab/eff_18_attack")) as GameObject;
				m_goAttackEffect.transform.parent  = m_pFishBodyInfo.transform;
			}
			m_goAttackEffect.SetActive(false);
			//真实的body点
			m_pFishAttackBodyDi = m_pFishBodyInfo.transform.FindChild(m_iFishType+"").FindChild("Dummy001").FindChild("Dummy005").gameObject;
			m_pFishBodyInfo.SetActive (false);
			m_iVoilentCurTime = 0;
			m_iNowFacePlayer = -1;
			m_iHitInterval = 2000;
			m_bDeadShrink = false;
			return true;
		}
		protected override void HandleAttack (int iTarget, int iShotId, int iShotType)
		{
			m_iAttackTarget = (GDUtil.tableItem.m_ArrSPlayers[iTarget] as BY_GamePlayerNode).m_iDisplayPos;
			m_v3AttackTarget.x = BY_GaintAttackFish.m_AttackGunPos [m_iAttackTarget].x;
			m_v3AttackTarget.y = m_pFishBodyInfo.transform.position.y;
			m_v3AttackTarget.z = BY_GaintAttackFish.m_AttackGunPos [m_iAttackTarget].z;
			m_iShotID = iShotId;
			if(m_iNowFacePlayer !=m_iAttackTarget)
			{
				Vector3 pPosition = m_v3AttackTarget-m_pFishBodyInfo.transform.position;
				Quaternion rotation = Quaternion.FromToRotation(Vector3.forward,pPosition);
				m_fTurnAngle = (rotation.eulerAngles.y - m_pFishBodyInfo.transform.eulerAngles.y)/m_iTurnToGunTime;
			}
			else{
				m_fTurnAngle = 0;
				PlayAnimation("attack0");
				m_goAttackEffect.SetActive(true);
			}
			m_iAttackTimes = 0;
		}
		protected override void AttackUpdate ()
		{
			m_iExistFrames--;
			if(m_iExistFrames <=0)
			{
				HandleOutBoard();
				return;
			}
			int iExtra = 0;
			if(m_fTurnAngle != 0)
			{
				iExtra = m_iTurnToGunTime;
				if(m_iAttackTimes<m_iTurnToGunTime)
				{
					m_pFishBodyInfo.transform.eulerAngles += new Vector3(0,m_fTurnAngle,0);
					m_pFishAttackBodyDi.transform.position = new Vector3(m_diPosition.x,m_diPosition.y,m_diPosition.z);
					m_pFishAttackBodyDi.transform.eulerAngles = new Vector3(m_diAngle.x,m_diAngle.y,m_diAngle.z);
				}
				else if(m_iAttackTimes == m_iTurnToGunTime)
				{
					PlayAnimation("attack0");
					m_iNowFacePlayer = m_iAttackTarget;
					m_goAttackEffect.SetActive(true);
				}
			}
			m_iAttackTimes ++;
			if(m_iAttackTimes == m_iShotAppearTime- 1)
			{
				InsideMsgUtil.SendInsideMsg(FISH_ATTACK, m_iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
			if(m_iAttackTimes == m_iShotAppearTime+ iExtra)
			{
				ShotBullet();
			}
			if(m_iAttackTimes >= m_iAttackTimeMax+iExtra)
			{
				m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
				PlayAnimation("standby0");
				m_goAttackEffect.SetActive(false);
			}
		}
		private void ShotBullet()
		{
			FishShotGeneralInfo fishShot = BY_GameContain.Instance().GetIdleFishShotGeneral();
			fishShot.targetPosition = BY_GaintAttackFish.m_AttackGunPos[m_iAttackTarget];
			fishShot.iShotID = m_iShotID;
			fishShot.iShotType = BY_FishShotContain.GetFishRealShotType(m_iFishType,m_iShotType);
			fishShot.position = m_goFirePos.transform.position;
			fishShot.iFishType = m_iFishType;
			fishShot.iMainID = m_iMainID;
			fishShot.iSubID = m_iSubID;
			fishShot.iTarget = m_iAttackTarget;
			fishShot.fSpeed = 0.7f;
			BY_GameContain.Instance().AddFishShotGeneralInfo(fishShot);
			#if DEBUG_FISH
			Debug.Log("ShotBullet start:" + fishShot.position + " end:" + fishShot.targetPosition);
			#endif
		}
		protected override void HandleHit ()
		{
			if (!m_iTotalHitTimes.ContainsKey (m_iFishType)) {
				m_iTotalHitTimes[m_iFishType] = (int)(m_pAnimation.GetClip("Beaten0").length * 20f + 0.5f);
				if(m_iTotalHitTimes[m_iFishType] > 4)
				{
					m_iTotalHitTimes[m_iFishType] -= 2;
				}
			}
			if (m_iTotalHitTimes[m_iFishType] == 0) {
				ChangeFishStatus(FishStatus.NORMAL_FISH_STATUS);
				return;
			}
			m_iCurHitTime = 0;
			PlayAnimation("Beaten0");
		}
		public override string GetFishAppearAni()
		{
			return "standby0";
		}
		//受击类函数
		protected override void HitUpdate()
		{
			NormalUpdate();
			m_iCurHitTime++;
			if(m_iCurHitTime >= m_iTotalHitTimes[m_iFishType])
			{
				ChangeFishStatus(FishStatus.NORMAL_FISH_STATUS);
				PlayAnimation("standby0");
				return;
			}
		}
		protected override void NormalUpdate ()
		{
			if (m_iAppearTime >= 0) {
				if (m_iAppearTime == 0) {
					PlayAnimation("standby0");
				}
				m_iAppearTime--;
			}
			/************************************状态变化************************************/
			m_iExistFrames--;
			if (m_iMaxExistFrames - 1 == m_iExistFrames) {						
				m_pFishBodyInfo.transform.localPosition = m_position [m_iPos - 1];
				m_pFishBodyInfo.transform.rotation = Quaternion.Euler (new Vector3 (0f, 180f, 0f));
				
				m_diPosition = new Vector3(m_pFishAttackBodyDi.transform.position.x,m_pFishAttackBodyDi.transform.position.y,m_pFishAttackBodyDi.transform.position.z);
				m_diAngle = new Vector3(m_pFishAttackBodyDi.transform.eulerAngles.x,m_pFishAttackBodyDi.transform.eulerAngles.y,m_pFishAttackBodyDi.transform.eulerAngles.z);
				
			} else if (m_iMaxExistFrames - 2 == m_iExistFrames) {
				
				m_pFishBodyInfo.SetActive(true);
				
				PlayAnimation ("appear0");
				
			} else if (m_iExistFrames <= 0) {
				
				HandleOutBoard();
				
				return;
				
			} 
			//关闭变身特效
			if(m_goViolentEff.activeSelf)
			{
				m_goViolentEff.SetActive(false);
				m_kaungbaoAni.Stop();
			}
			
		}
		protected override void FishOutBoardUpdate ()
		{
			m_iDisAppearTime--;
			if (m_iDisAppearTime == m_iDisAppearTimeMax - 1) {
				PlayAnimation("disappear0");
			}
			if(m_iDisAppearTime<=0)
			{
				base.FishOutBoardUpdate ();
			}
		}
		protected override string GetNormalSwimAniName ()
		{
			return "standby0";
		}
		//加特殊状态
		public override void AddSpeStatus(BY_GameGlobalParam.FishSpeStatus speStatus)
		{
			#if DEBUG_FISH
			Debug.Log("AddSpeStatus sta:" + speStatus);
			#endif
			if(speStatus == BY_GameGlobalParam.FishSpeStatus.VIOLENT_FISH_STATUS)
			{
				m_fishStatus = FishStatus.VIOLENT_FISH_STATUS;
				BecomeViolent();
			}
			else {
				base.AddSpeStatus(speStatus);
			}
		}
		//转成暴乱状态
		public virtual void BecomeViolent()
		{
			m_goViolentEff.transform.localPosition = m_pFishBodyInfo.transform.localPosition;
			m_goViolentEff.SetActive(false);
			m_goViolentEff.SetActive(true);
			m_iVoilentCurTime = 0;//重置时间
			#if DEBUG_FISH
			Debug.Log("BecomeViolent:"+m_goViolentEff);
			#endif
			
			//播放狂暴特效
			m_kaungbaoAni.Stop();
			m_kaungbaoAni.Play("eff_fish_kuangbao");
			//发送咆哮信息
			InsideMsgUtil.SendInsideMsg("FishViolent", null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			if(m_goKuangBaoFaZhenEff != null)
			{
				m_goKuangBaoFaZhenEff.SetActive(true);
			}
		}
		protected override void VoilentUpdate ()
		{
			#if DEBUG_FISH
			Debug.Log("BecomeViolent:"+m_goViolentEff);
			#endif
			m_iVoilentCurTime+=1;
			if(m_iVoilentCurTime > 23)
			{
				m_fishRender.material.mainTexture = GetViolentTexture();
				m_goViolentEff.SetActive(false);
				m_iVoilentCurTime = 0;
				m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
				PlayAnimation(GetNormalSwimAniName());
				m_pFishBodyInfo.transform.localScale = new Vector3(1.1f,1.1f,1.1f);
			}
		}
		public virtual Texture2D GetViolentTexture()
		{
			string strTexturePath = "Game/fish/Texture/"+m_iFishType.ToString()+"_2";
			return UnityEngine.Object.Instantiate(AssetUtil.GetAsset(0,strTexturePath)) as  Texture2D;
		}
		protected override void HandlePauseUpdate ()
		{
			if(m_fishStatus == FishStatus.VIOLENT_FISH_STATUS)
			{
				VoilentUpdate();
			}
		}
		protected override void Destory ()
		{
			m_fishRender.material.mainTexture = m_oraignTexture;
			m_oraignTexture = null;
			base.Destory ();
		}
		protected override void HandleDead (bool bMan, int iExtraMoney)
		{
			base.HandleDead (bMan, iExtraMoney);
			if(m_goFaZhenEff != null)
			{
				m_goFaZhenEff.SetActive(false);
			}
		}
		//静态初始化
		public static void InitFishStaticData()
		{
			m_iAttackTimeMax = -1;
			m_iAppearTimeMax = -1;
			m_iDisAppearTimeMax = 0;
		}
	}
}
