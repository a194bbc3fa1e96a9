/*
 * Runs the fishing scene's backdrop and camera rig. The constructor finds the named cameras and
 * audio objects once, and FirstBG with SetBackGround3DViewByTollGateId builds the level backdrop
 * and poses every camera. Each call to Update advances several timed sequences. A level change
 * starts in ReadyChangeTollGate, then uses m_iUpdateCount to slide a wave effect and the
 * fourCamera viewport before m_nextBg replaces m_curBg. Dungeon entry and exit run on their own
 * countdowns and swap m_dupBg in and out. Progress goes out as InsideMsgUtil messages, and the
 * boss and figure cameras follow appear/disappear reference counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Util;
using PokerCommon.Music;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_BackGroundContain  
	{
		public const string CHANGE_BACK_GROUND = "ChangeBackGround";
		public const string ENTERED_DUP = "EnteredDup";
		public const string END_ENTERED_DUP = "EndEnteredDup";
		public const string NEW_TOLL_GATE_START = "NewTollGateStart";
		
		/// <summary>
		/// These three values are counts of Update calls since ReadyChangeTollGate, compared
		/// against m_iUpdateCount: the wave moves from 40, fourCamera slides from 50, and the
		/// backdrop swap happens once the count passes 110.
		/// </summary>
		public const int DELAY_CHANGE_TOLLGATE_WAVE_TIME = 40;	//换关卡海浪延迟时间
		public const int DELAY_CHANGE_TOLLGATE_TIME = 50;	//切换关卡延迟时间
		public const int CHANGE_TOLLGATE_END_TIME = 110;	//切换关卡结束时间
		
		public const int m_i3DViewTollGateId = 3;	//3D视角关卡
		public const int m_iSmallGameTollGateId = 100;	//小游戏关卡

		/// <summary>
		/// Set by the constructor to threeCamera's camera component, not to the FishMainCamera
		/// object's camera.
		/// </summary>
		public static Camera m_FishMainCamera;
        public static Camera m_FishFigureCamera;
		
		/// <summary>
		/// Created by the field initializer, so each instance adds a new scene object; the level
		/// backdrops, the dungeon backdrop and the non-type-2 entry effect all end up parented
		/// under it.
		/// </summary>
		private GameObject m_bgContain = new GameObject("bgContain");
		
		private GameObject mainCamera;
		
        private GameObject threeCamera;
		
        private GameObject fourCamera;

        private GameObject fiveCamera;
	
		private GameObject fishBossCamera;		//鱼boss视角摄像机
		
		/// <summary>
		/// Reference count kept at zero or above by FishBossAppear and FishBossDisAppear; the boss
		/// camera is active exactly while it is positive.
		/// </summary>
		private int m_iFishBossNum;	//鱼boss视角鱼数量

        private GameObject fishFigureCamera;//钓鱼道具视角摄像机

        private int m_iFishFigureNum;//出现钓鱼道具数量
		
        private GameObject bgMusic;
		
        private GameObject eff2dMusic;
		
        private GameObject shotMusic;
		
		private GameObject m_curBg;		//当前背景

		private GameObject m_nextBg;	//下一个背景
		
		/// <summary>
		/// View mode last applied by SetBackGround3DViewByTollGateId; ChangeTollGate compares it
		/// with the room's current flag to detect a 2D/3D switch.
		/// </summary>
		private bool m_bCur3DView;
		
		private Vector3 m_fishCameraPos = new Vector3(0, -76.64f, -12.659f);
		
		/// <summary>
		/// Updates since ReadyChangeTollGate, advanced only while m_bStart is set; HandleWave and
		/// HandleBg both read it.
		/// </summary>
		private int m_iUpdateCount;
		
		private bool m_bStart;
		
		/// <summary>
		/// Wave prefab, built once and reused; effectSon caches its direct children so each change
		/// can turn back on the ones hidden at count 105.
		/// </summary>
		private GameObject m_changeEffect;
		
		public Vector3 m_waveStartPos = new Vector3(-14.5f, -104f, 3);
		
		private Vector3 m_bgPosition = new Vector3(0, -110, 6.6f);
		
		private Vector3 m_bgScale = new Vector3(1.9f, 1.9f, 1);
		
		private float m_fWaveforward = 0.226f;
		
		private float m_fCameraForward = 0.02f;
		
		/// <summary>
		/// Viewport of fourCamera during a change; its x grows by m_fCameraForward on each update
		/// from count 50.
		/// </summary>
		private Rect m_rect = new Rect(0, 0, 1, 1);
		
		private Vector3 m_fishFigureCameraPos = new Vector3(0, -85f, -16);
		
		private List<GameObject> effectSon = new List<GameObject>();

		private GameObject m_goEffEnterDup;			//进副本特效

		private GameObject m_dupBg;					//副本背景

		/// <summary>
		/// Set to 30 by EnterDup and counted down in Update, which sends ENTERED_DUP at 20 and
		/// finishes the entry at 0.
		/// </summary>
		private int m_iEnterDupUpdateCount;			//进场景副本持续时间

		/// <summary>
		/// Set to 17 by EndDup; when Update counts it down to 0 it calls EndPlayDupEnd.
		/// </summary>
		private int m_iOutDupUpdateCount;			//出场景副本持续时间

		private Animation m_aniNiuquBG;				//扭曲背景特效动画
		
		private GameObject eff_BG_qiehuan;

		private Renderer eff_BG_qiehuanRender;
		
		private Animation qieHuanAnimation;

		/// <summary>
		/// Handed in through SetDupBossCreateInfo, sent with END_ENTERED_DUP and then cleared;
		/// NEW_TOLL_GATE_START also sends whatever it holds at that moment.
		/// </summary>
		private LogicSpeFishCreateInfo m_pDupBossCreateInfo;
		
        public BY_BackGroundContain()
        {
			// Each object must exist in the scene under these names, because every result is
			// dereferenced right away.
			bgMusic = GameObject.Find("bgMusic");
			eff2dMusic = GameObject.Find("eff2dMusic");
			shotMusic = GameObject.Find("shotMusic");
			mainCamera =  GameObject.Find("FishMainCamera");
			mainCamera.transform.localPosition = m_fishCameraPos;
			threeCamera = GameObject.Find("FishThreeCamera");
			threeCamera.transform.localPosition = m_fishCameraPos;
			fourCamera = GameObject.Find("FishFourCamera");
			fourCamera.transform.localPosition = m_fishCameraPos;
			fiveCamera = GameObject.Find("FishFiveCamera");
			fiveCamera.transform.localPosition = m_fishCameraPos;
			fishBossCamera = GameObject.Find("FishBossCamera");
			fishBossCamera.transform.localPosition = m_fishCameraPos;
			fishFigureCamera = GameObject.Find("FishFigureCamera");
			fishFigureCamera.transform.localPosition = m_fishFigureCameraPos;

            // Other code reaches the level camera through this static field.
            m_FishMainCamera = threeCamera.camera;
            m_FishFigureCamera = fishFigureCamera.camera;

            // Only mainCamera and threeCamera start active; the boss and figure cameras are
            // switched on by their appear counts.
            fourCamera.SetActive(false);
			fiveCamera.SetActive(false);
			fishBossCamera.SetActive(false);
			fishFigureCamera.SetActive(false);
			
			m_iEnterDupUpdateCount = 0;
			
			m_iOutDupUpdateCount = 0;
        }
		
		public void GameStart()
		{
			// Drops the backdrop from a previous round first, so a restart does not leave two
			// backdrops in the scene.
			if(m_curBg != null)
			{
				GameObject.DestroyObject(m_curBg);
			}
			FirstBG();
		}
		
		public void FirstBG() 
		{
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            // The backdrop must exist before the view is applied, because the pose step moves
            // m_curBg.
            m_curBg = GetBg(tableItem.m_iTollGateId);
			SetBackGround3DViewByTollGateId();
			Debug.Log("FirstBG tableItem.m_iTollGateId:" + tableItem.m_iTollGateId + " " + System.DateTime.UtcNow.Ticks/10000000);
        }

        /// <summary>
        /// Poses threeCamera and m_curBg for the room's 3D or top-down view, then copies that pose
        /// to mainCamera, fourCamera and fiveCamera so all cameras begin a level change from the
        /// same place; the audio objects follow mainCamera's world position.
        /// </summary>
        private void SetBackGround3DViewByTollGateId()
        {
            if (BY_RoomContain.Instance().b3DView)
            {
                threeCamera.transform.localPosition = new Vector3(0, -96, -11.4f);
                threeCamera.transform.localEulerAngles = new Vector3(15, 1, 0);
                threeCamera.camera.fieldOfView = 35;

                m_curBg.transform.localPosition = new Vector3(0.38f, -101.5f, 9.23f);
                m_curBg.transform.localEulerAngles = new Vector3(344.9f, 180.3f, 0.48f);
                m_curBg.transform.localScale = new Vector3(1.9f, 1.9f, 1);
            }
            else
            {
                threeCamera.transform.localPosition = m_fishCameraPos;
                threeCamera.transform.localEulerAngles = new Vector3(60, 0, 0);
                threeCamera.camera.fieldOfView = 20;

                m_curBg.transform.localPosition = m_bgPosition;
                m_curBg.transform.localEulerAngles = new Vector3(300, 180, 0);
                m_curBg.transform.localScale = m_bgScale;
            }
			mainCamera.transform.localPosition = threeCamera.transform.localPosition;
			mainCamera.transform.localEulerAngles = threeCamera.transform.localEulerAngles;
			mainCamera.camera.fieldOfView = threeCamera.camera.fieldOfView;
			//声音
            bgMusic.transform.position = mainCamera.transform.position;
            eff2dMusic.transform.position = mainCamera.transform.position;
            shotMusic.transform.position = mainCamera.transform.position;
			
			//别的摄像机
			fourCamera.transform.localPosition = threeCamera.transform.localPosition;
			fourCamera.transform.localEulerAngles = threeCamera.transform.localEulerAngles;
			fourCamera.camera.fieldOfView = threeCamera.camera.fieldOfView;
			
			fiveCamera.transform.localPosition = threeCamera.transform.localPosition;
			fiveCamera.transform.localEulerAngles = threeCamera.transform.localEulerAngles;
			fiveCamera.camera.fieldOfView = threeCamera.camera.fieldOfView;
			
			//标记视角
			m_bCur3DView = BY_RoomContain.Instance().b3DView;
		}

        /// <summary>
        /// Poses for the dungeon backdrop: type 2 gives mainCamera and threeCamera the same tilted
        /// view, while any other type tilts only threeCamera and keeps mainCamera top-down.
        /// fourCamera and fiveCamera are left alone, and m_dupBg must already exist.
        /// </summary>
        private void SetBackGround3DViewByDupType()
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            if (tableItem.m_iDupType == 2)
            {
                threeCamera.transform.localPosition = new Vector3(0, -96, -11.4f);
                threeCamera.transform.localEulerAngles = new Vector3(15, 1, 0);
                threeCamera.camera.fieldOfView = 35;

                m_dupBg.transform.localPosition = new Vector3(0.38f, -101.5f, 9.23f);
                m_dupBg.transform.localEulerAngles = new Vector3(344.9f, 180.3f, 0.48f);
                m_dupBg.transform.localScale = new Vector3(1.9f, 1.9f, 1);
				
				mainCamera.transform.localPosition = threeCamera.transform.localPosition;
				mainCamera.transform.localEulerAngles = threeCamera.transform.localEulerAngles;
				mainCamera.camera.fieldOfView = threeCamera.camera.fieldOfView;
				//声音
				bgMusic.transform.position = mainCamera.transform.position;
				eff2dMusic.transform.position = mainCamera.transform.position;
				shotMusic.transform.position = mainCamera.transform.position;
            }
            else
            {
                threeCamera.transform.localPosition = new Vector3(0, -88.5f, -12f);
                threeCamera.transform.localEulerAngles = new Vector3(40, 0, 0);
                threeCamera.camera.fieldOfView = 30;

                m_dupBg.transform.localPosition = new Vector3(0, -103.8f, 6.3f);
                m_dupBg.transform.localEulerAngles = new Vector3(320, 180, 0);
                m_dupBg.transform.localScale = new Vector3(1.9f, 1.9f, 1);

				mainCamera.transform.localPosition = m_fishCameraPos;
				mainCamera.transform.localEulerAngles = new Vector3(60, 0, 0);
				mainCamera.camera.fieldOfView = 20;
				//声音
				bgMusic.transform.position = mainCamera.transform.position;
				eff2dMusic.transform.position = mainCamera.transform.position;
				shotMusic.transform.position = mainCamera.transform.position;
            }
        }

		/// <summary>
		/// 准备切换背景
		/// </summary>
		public void ReadyChangeTollGate()
		{
            // The table item must already hold the new toll gate id; the next backdrop is built
            // now but only becomes current in HandleBg.
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
			m_nextBg = GetBg(tableItem.m_iTollGateId);
			// Layers 15 and 21 keep the old and new backdrops apart for camera culling;
			// StopChangeTollGate puts bit 15 back into threeCamera's mask.
			m_curBg.layer = 15;
			m_nextBg.layer = 21;
			m_bStart = true;
			m_iUpdateCount = 0;
			// Resets the fourCamera viewport to full screen; HandleBg then slides it to the right.
			m_rect = new Rect(0, 0, 1, 1);
			
			mainCamera.transform.localPosition = m_fishCameraPos;
			mainCamera.transform.localEulerAngles = new Vector3(60, 0, 0);
			mainCamera.camera.fieldOfView = 20;
			//声音
            bgMusic.transform.position = mainCamera.transform.position;
            eff2dMusic.transform.position = mainCamera.transform.position;
            shotMusic.transform.position = mainCamera.transform.position;
			
			if(m_changeEffect == null)
			{
                m_changeEffect = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(GameType.JHBY, "Game/bg/prefab/xiuyuqi")) as GameObject;
				m_changeEffect.transform.parent = m_curBg.transform.parent;
				effectSon.Clear();
				for(int i = 0; i < m_changeEffect.transform.childCount; i++)
				{
					effectSon.Add(m_changeEffect.transform.GetChild(i).gameObject);
				}
			}
			m_changeEffect.SetActive(true);
			m_changeEffect.transform.localPosition = m_waveStartPos;
			// Turns back on the children that were hidden at count 105 during the previous change.
			for(int i = 0; i < effectSon.Count; i++)
			{
				effectSon[i].SetActive(true);
			}

            // Background music stops here and resumes at count 99 in HandleBg.
            MusicManage.StopBackMusic();
		}

        public void ChangeTollGate()
        {
            //3D和2D切换时，重载背景
            if (m_nextBg == null && m_bCur3DView != BY_RoomContain.Instance().b3DView)
            {
                GameObject.Destroy(m_curBg);
                FirstBG();
            }
        }
		
		public void SetDupBossCreateInfo(LogicSpeFishCreateInfo dupBossCreateInfo)
		{
			m_pDupBossCreateInfo = dupBossCreateInfo;
		}
		
		public int GetEnterDupUpdateCount()
		{
			return m_iEnterDupUpdateCount;
		}

		/// <summary>
		/// 开始进副本
		/// </summary>
		public void EnterDup()
		{
			// An active dungeon backdrop means the entry has already run, so a second call does
			// nothing.
			if(m_dupBg != null && m_dupBg.activeSelf)
			{
				return;
			}

			//隐藏普通背景
			m_curBg.SetActive(false);

			// The distortion animation is added to threeCamera once and reused on later entries.
			if(m_aniNiuquBG == null)
			{
                m_aniNiuquBG = threeCamera.AddComponent<Animation>();
				
                AnimationClip outAnimationClip = AssetUtil.GetAsset(GameType.JHBY, "Game/bg/prefab/eff_BG_niuqu_in") as AnimationClip;
				m_aniNiuquBG.AddClip(outAnimationClip, "niuqu");
				m_aniNiuquBG.Stop();
			}
			m_aniNiuquBG.enabled = true;
			m_aniNiuquBG.Play("niuqu");

			//背景未出现，隐藏海浪
			if(m_changeEffect != null)
			{
				m_changeEffect.SetActive(false);
			}
			
			//移除掉上一个附件
			if(m_dupBg != null)
			{
				// Detached before destroying, because Destroy only takes effect later in the
				// frame.
				m_dupBg.transform.parent = null;
				GameObject.DestroyObject(m_dupBg);
				m_dupBg = null;
			}
			//移除掉上一个附件
			if(m_goEffEnterDup != null)
			{
				m_goEffEnterDup.transform.parent = null;
				GameObject.DestroyObject(m_goEffEnterDup);
				m_goEffEnterDup = null;
			}
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            // Type 2 first parents the entry effect under the new dungeon backdrop at zero offset;
            // other types put it under the container with the level backdrop's pose.
            if (tableItem.m_iDupType == 2)
            {
                m_dupBg = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(GameType.JHBY, "Game/bg/prefab/bg_dup2")) as GameObject;
                m_goEffEnterDup = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(GameType.JHBY, "Game/bg/prefab/eff_BG_qiehuan_in_2")) as GameObject;
                m_goEffEnterDup.transform.parent = m_dupBg.transform;
                m_goEffEnterDup.transform.localPosition = Vector3.zero;
                m_goEffEnterDup.transform.localEulerAngles = Vector3.zero;
                m_goEffEnterDup.transform.localScale = Vector3.one;
            }
            else
            {
                m_dupBg = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(GameType.JHBY, "Game/bg/prefab/bg_dup")) as GameObject;
                m_goEffEnterDup = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(GameType.JHBY, "Game/bg/prefab/eff_BG_qiehuan_in")) as GameObject;
                m_goEffEnterDup.transform.parent = m_bgContain.transform;
                m_goEffEnterDup.transform.localPosition = m_bgPosition;
                m_goEffEnterDup.transform.localEulerAngles = new Vector3(300, 180, 0);
                m_goEffEnterDup.transform.localScale = m_bgScale;                
            }
			m_dupBg.transform.parent = m_bgContain.transform;
            m_dupBg.SetActive(true);
            SetBackGround3DViewByDupType();

			// For type 2 the effect moved along with m_dupBg while the backdrop was posed, and
			// reparenting keeps that world pose, so the effect stays over the backdrop.
			m_goEffEnterDup.transform.parent = m_bgContain.transform;
			m_goEffEnterDup.SetActive(true);
			
			//创建进入副本特效
			if(eff_BG_qiehuan == null)
			{
                eff_BG_qiehuan = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(GameType.JHBY, "Game/bg/prefab/eff_BG_qiehuan")) as GameObject;
				eff_BG_qiehuanRender = eff_BG_qiehuan.transform.Find("bg_xiaoshi").gameObject.renderer;
			}
			// The transition effect is created once and re-parented to the newest dungeon backdrop
			// on every entry and exit.
			eff_BG_qiehuan.transform.parent = m_dupBg.transform;
			eff_BG_qiehuan.transform.localPosition = Vector3.zero;
			eff_BG_qiehuan.transform.localEulerAngles = Vector3.zero;
            eff_BG_qiehuan.transform.localScale = new Vector3(1f, 1f, 1f);
			
			//抓取背景纹理
			eff_BG_qiehuanRender.material.mainTexture = m_curBg.transform.renderer.material.mainTexture;
			
			eff_BG_qiehuan.SetActive(true);
			qieHuanAnimation = eff_BG_qiehuan.animation;
			qieHuanAnimation.Stop();
			qieHuanAnimation.Play("eff_BG_qiehuan_in", PlayMode.StopAll);
			
			// 30 updates: Update sends ENTERED_DUP after 10 of them and finishes the entry after
			// all 30.
			m_iEnterDupUpdateCount = 30;
			
			//播放音乐
			MusicManage.Play2DEffMusic("dup/dup_round");
		}
		
		//播放进副本结束
		private void EndPlayEnterDup()
		{
			// Called only from Update when the entry countdown reaches 0, and relies on the
			// effects that EnterDup created.
			m_goEffEnterDup.SetActive(false);
			
			//关闭进入副本特效
			m_aniNiuquBG.enabled = false;
			
			eff_BG_qiehuan.SetActive(false);
			
			//继续播放背景音乐
			MusicManage.ResumeBackMusic();
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            // The dungeon type is read again from the table item, so the music matches the
            // backdrop chosen in EnterDup.
            if (tableItem.m_iDupType == 2)
            {
                MusicManage.PlayBackMusic("dup/dup_bg2");
            }
            else
            {
                MusicManage.PlayBackMusic("dup/dup_bg");
            }
		}
		
		//结束副本
		public void EndDup()
		{
			// Runs only while a dungeon backdrop is showing; the switch back waits for the
			// countdown below.
			if(m_dupBg == null || !m_dupBg.activeSelf)
			{
				return;
			}
			
			// Update calls EndPlayDupEnd 17 updates later, which lets the out animation play over
			// the dungeon backdrop first.
			m_iOutDupUpdateCount = 17;
			
			if(eff_BG_qiehuan == null)
			{
                eff_BG_qiehuan = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(GameType.JHBY, "Game/bg/prefab/eff_BG_qiehuan")) as GameObject;
				eff_BG_qiehuanRender = eff_BG_qiehuan.transform.Find("bg_xiaoshi").gameObject.renderer;
			}
			eff_BG_qiehuan.transform.parent = m_dupBg.transform;
			eff_BG_qiehuan.transform.localPosition = Vector3.zero;
			eff_BG_qiehuan.transform.localEulerAngles = Vector3.zero;
            eff_BG_qiehuan.transform.localScale = new Vector3(1f, 1f, 1f);
			
			//抓取背景纹理
			eff_BG_qiehuanRender.material.mainTexture = m_curBg.transform.renderer.material.mainTexture;
			
			eff_BG_qiehuan.SetActive(true);
			qieHuanAnimation = eff_BG_qiehuan.animation;
			qieHuanAnimation.Stop();
			qieHuanAnimation.Play("eff_BG_qiehuan_out", PlayMode.StopAll);
		}
		
		private void EndPlayDupEnd()
		{
			// Restores the level pose for threeCamera and the copied cameras, after which
			// mainCamera is overridden with the top-down pose.
			SetBackGround3DViewByTollGateId();
			
			mainCamera.transform.localPosition = m_fishCameraPos;
			mainCamera.transform.localEulerAngles = new Vector3(60, 0, 0);
			mainCamera.camera.fieldOfView = 20;
			//声音
			bgMusic.transform.position = mainCamera.transform.position;
			eff2dMusic.transform.position = mainCamera.transform.position;
			shotMusic.transform.position = mainCamera.transform.position;

			// m_curBg was hidden by EnterDup or SetDupBossAngleView and is shown again here.
			m_dupBg.SetActive(false);
			m_curBg.SetActive(true);
			eff_BG_qiehuan.SetActive(false);
		}

		/// <summary>
		/// 设置鱼boss视角
		/// </summary>
		public void SetDupBossAngleView()
		{
			// Shows the dungeon backdrop at once, with no entry effects, countdown or messages;
			// does nothing when one is already active.
			if(m_dupBg != null && m_dupBg.activeSelf)
			{
				return;
			}
			
			//不删除资源，只删除副本Prefab
			if(m_dupBg != null)
			{
				m_dupBg.transform.parent = null;
				GameObject.DestroyObject(m_dupBg);
				m_dupBg = null;
			}
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            if (tableItem.m_iDupType == 2)
            {
                m_dupBg = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(GameType.JHBY, "Game/bg/prefab/bg_dup2")) as GameObject;
            }
            else
            {
                m_dupBg = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(GameType.JHBY, "Game/bg/prefab/bg_dup")) as GameObject;
            }

			m_dupBg.SetActive(true);
			m_dupBg.transform.parent = m_bgContain.transform;
            SetBackGround3DViewByDupType();
			
			//移除扭曲特效
			if(m_aniNiuquBG != null)
			{
				m_aniNiuquBG.enabled = false;
			}
						
			m_dupBg.SetActive(true);
			m_curBg.SetActive(false);
		}
		
		//停止切换关卡
		public void StopChangeTollGate()
		{
			// Abandons a level change: the pending backdrop is dropped, so m_curBg stays current.
			m_bStart = false;
			
			if(m_nextBg != null)
			{
				GameObject.Destroy(m_nextBg);
				m_nextBg = null;
			}
			
			fourCamera.camera.rect = new Rect(0, 0, 1, 1);
			// fiveCamera still holds the pose copied from threeCamera, so this undoes fourCamera's
			// sideways slide.
			fourCamera.transform.localPosition = fiveCamera.transform.localPosition;
			
			fiveCamera.SetActive(false);
			fourCamera.SetActive(false);
			//3D摄像机恢复显示1<<15
			threeCamera.camera.cullingMask |= (1<<15);
		}

        /// <summary>
        /// Three independent timers, each moved by one per call: the dungeon entry countdown, the
        /// exit countdown and, while m_bStart is set, the level change count.
        /// </summary>
        public void Update()
        {
			//进副本持续时间
			if(m_iEnterDupUpdateCount > 0)
			{
				--m_iEnterDupUpdateCount;
				//进场景已过半，抛消息出去，出现Boss鱼
				if(m_iEnterDupUpdateCount == 20)
				{
					InsideMsgUtil.SendInsideMsg(ENTERED_DUP, null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				}
				//进场景结束，抛消息出去，所有鱼停止（Boss鱼停止虚化移动）（清理掉列表内不属于Boss鱼的物体）
				if(m_iEnterDupUpdateCount == 0)
				{
					//播放进副本结束
					EndPlayEnterDup();
                    InsideMsgUtil.SendInsideMsg(END_ENTERED_DUP, m_pDupBossCreateInfo, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    m_pDupBossCreateInfo = null;
				}
			}
			
			//出副本持续时间
			if(m_iOutDupUpdateCount > 0)
			{
				--m_iOutDupUpdateCount;
				//出副本，进入背景关卡
				if(m_iOutDupUpdateCount == 0)
				{
					EndPlayDupEnd();
				}
			}
			
			//未开始切换关卡
			if(!m_bStart)
			{
				return;
			}
			
			// The count is 1 on the first update after ReadyChangeTollGate, and the wave and
			// backdrop steps read the same value.
			m_iUpdateCount++;
			
			HandleWave();
            HandleBg();
        }

		/// <summary>
		/// 切换关卡海浪特效
		/// </summary>
		private void HandleWave()
		{
			// Timeline by m_iUpdateCount: nothing before 40, a 0.36 step to the right on each
			// update from 40 to 109, every child except diwen hidden at 105, and the whole effect
			// hidden from 110 on. Starting from m_waveStartPos x = -14.5, the 70 steps end near x
			// = 10.7.
			if(m_iUpdateCount < DELAY_CHANGE_TOLLGATE_WAVE_TIME)
			{
				return;
			}
			//结束
			if(m_iUpdateCount >= CHANGE_TOLLGATE_END_TIME)
			{
				m_changeEffect.SetActive(false);
				return;
			}
			
			float currentX = m_changeEffect.transform.localPosition.x;
            if (m_iUpdateCount >= DELAY_CHANGE_TOLLGATE_WAVE_TIME
				&& m_iUpdateCount <= DELAY_CHANGE_TOLLGATE_TIME)
			{
				m_changeEffect.transform.localPosition += new Vector3(0.36f, 0, 0);
			}else
			{
				m_changeEffect.transform.localPosition += new Vector3(0.36f, 0, 0);
				if(m_iUpdateCount == 105)
				{
					for(int i = 0; i < effectSon.Count; i++)
					{
						if(effectSon[i].name != "diwen")
						{
							effectSon[i].SetActive(false);
						}
					}
				}
			}
						
			// The sound plays once, on the step that crosses x = -9: the 16th step, at count 55,
			// goes from -9.1 to -8.74.
			if(currentX <= -9)
			{
				if(m_changeEffect.transform.localPosition.x > -9)
				{
					MusicManage.Play2DEffMusic("bg/by_rest");
				}
			}
		}
		
		private void HandleBg()
		{
			// Backdrop timeline: fourCamera slides from count 50, music and CHANGE_BACK_GROUND
			// come at 99, and the swap happens at count 111, one update after HandleWave hid the
			// wave.
			if(m_iUpdateCount < DELAY_CHANGE_TOLLGATE_TIME)
			{
				return;
			}

			if(m_iUpdateCount == 99)
			{
				MusicManage.ResumeBackMusic();
                InsideMsgUtil.SendInsideMsg(CHANGE_BACK_GROUND, null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
			if(m_iUpdateCount > CHANGE_TOLLGATE_END_TIME)
			{
				// m_bStart is cleared here, so this block runs once per change; the new backdrop
				// takes layer 15 like the old one and is posed for the current view.
				m_bStart = false;
				GameObject.Destroy(m_curBg);
				m_curBg = m_nextBg;
				m_curBg.layer = 15;
				m_nextBg = null;
				SetBackGround3DViewByTollGateId();
                InsideMsgUtil.SendInsideMsg(NEW_TOLL_GATE_START, m_pDupBossCreateInfo, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				return;
			}
			// Each update moves the viewport's left edge 0.02 of the screen to the right and the
			// camera 0.226 units along x; after 50 steps, at count 99, the left edge is at about
			// 1, the right side of the screen.
			m_rect.x += m_fCameraForward;
			fourCamera.camera.rect = m_rect;
			fourCamera.transform.localPosition += new Vector3(m_fWaveforward, 0, 0);
		}
		
		/// <summary>
		/// Builds a backdrop under the container and returns it active; callers keep it and destroy
		/// it when it is replaced.
		/// </summary>
		private GameObject GetBg(int iTollGateId)
		{
			Debug.Log("GetBg iTollGateId:" + iTollGateId);
			GameObject bg = null;
			//小游戏
			if(iTollGateId == m_iSmallGameTollGateId)
			{
                bg = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(GameType.JHBY, "Game/bg/prefab/bg_10")) as GameObject;
				bg.transform.parent = m_bgContain.transform;
				bg.SetActive(true);
			}else
			{
                //获取游戏房间背景列表
                List<int> bgList = BY_RoomProfiles.GetRoomBGList((int)((BY_GameGlobalParam)GDUtil.globalParams).m_iRoomType);
                // Level ids map onto the room list starting from 1. With 3 entries, ids 1, 2 and 3
                // give indexes 0, 1 and 2, id 0 also gives 0, id 4 gives 3 % 3 = 0, and id 5, past
                // the list, gives 5 % 3 = 2. The list must not be empty, because % 0 throws.
                int bgIndex = iTollGateId == 0 || (iTollGateId-1) > bgList.Count ? iTollGateId % bgList.Count : (iTollGateId - 1) % bgList.Count;
                bg = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(GameType.JHBY, "Game/bg/prefab/bg_" + bgList[bgIndex])) as GameObject;
				bg.transform.parent = m_bgContain.transform;
				bg.SetActive(true);
			}
			return bg;
		}
		
		public void FishBossAppear()
		{
			// Only the first appearance turns the boss camera on; later ones just add to the
			// count.
			m_iFishBossNum++;
			if(m_iFishBossNum == 1)
			{
				fishBossCamera.SetActive(true);
			}
		}
		
		public void FishBossDisAppear()
		{
			m_iFishBossNum--;
			// Extra calls below zero are clamped, so the next appearance still turns the camera
			// back on.
			if(m_iFishBossNum < 0) m_iFishBossNum = 0;
			if(m_iFishBossNum == 0)
			{
				fishBossCamera.SetActive(false);
			}
		}

        public void FishFigureAppear()
        {
            // Same reference count as the boss camera, applied to the figure camera.
            m_iFishFigureNum++;
            if (m_iFishFigureNum == 1)
            {
                fishFigureCamera.SetActive(true);
            }
        }

        public void FishFigureDisAppear()
        {
            m_iFishFigureNum--;
            if (m_iFishFigureNum < 0) m_iFishFigureNum = 0;
            if (m_iFishFigureNum == 0)
            {
                fishFigureCamera.SetActive(false);
            }
        }

    }
}
