/*
 * A bomber support. The plane flies in from the left or right toward a point on a board line,
 * drops three animated bombs on its first update, and swaps each bomb for an explosion effect when
 * that bomb's frame countdown ends. Once all three effects exist, the state becomes EXPLOSION. On
 * the owning client, the next CollisionObject call then reports every fish inside a circle around
 * the target to the server, capped at 30. After that the unit waits 40 frames and destroys its
 * plane, bombs and effects so the container can pool it.
 */
using System.Collections;
using System.Collections.Generic;
using PokerCommon.Util;
using PokerCommon.Music;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerUtil;


namespace Happy_BuYu.Game
{
    public class BY_SupportBomber : BY_SupportBase, IMyTweenCallBack
    {
        /// <summary>
        /// States advance READY_DROP, DROPED, EXPLOSION, COLLISIONED in that order, moved only by
        /// Update and CollisionObject.
        /// </summary>
        private enum BombStatus
        {
            READY_DROP,
            DROPED,
            EXPLOSION,
            COLLISIONED
        }

        /// <summary>
        /// Hit radius in pixels for a 1200 pixel wide screen; SetSupportInfo scales it to the real
        /// width.
        /// </summary>
        private const int g_iCollisionRadius = 200;

        private List<GameObject> m_lisBombs = new List<GameObject>();
        private List<GameObject> m_lisBombEff = new List<GameObject>();
        /// <summary>
        /// Remaining frames for bombs 1 to 3; a value below zero means that bomb has already
        /// exploded.
        /// </summary>
        private Dictionary<int, int> m_dicBombFrame = new Dictionary<int, int>();

        private int m_iCurDestroyFrame;
        private BombStatus bombStatus;
        private int m_iCollisionRadius;

        private CollisionPoint m_CollisionPoint = new CollisionPoint();

        /// <summary>
        /// Local Z of the board line that the plane flies to.
        /// </summary>
        private static int m_iBoardZ = 7;

        private static Vector3 m_bombOneOffset = new Vector3(-3.07f, -16f, 10.0f);
        private static Vector3 m_bombTwoOffset = new Vector3(-2.73f, -16f, 10.165f);
        private static Vector3 m_bombThreeOffset = new Vector3(-2.62f, -16f, 10.1f);

        private static Vector3 m_leftPos = new Vector3(-7.2f, -93, -8f);
        private static Vector3 m_rightPos = new Vector3(7.2f, -93, -8f);

        private static int m_iThrowBombFrame = 1;
        /// <summary>
        /// Countdown length per bomb index, computed from the first animation seen and shared by
        /// every bomber.
        /// </summary>
        private static Dictionary<int, int> m_iTotalDeadTimes = new Dictionary<int, int>();

        /// <summary>
        /// Frames to wait after the collision step before the unit destroys itself.
        /// </summary>
        private static int m_iDestroyFrame = 40;

        ///////////////////////////////////////////////////
        public override void SetSupportInfo(SupportGeneralInfo supportGeneralInfo, GameObject parent)
        {
            base.SetSupportInfo(supportGeneralInfo, parent);

            // Integer math scales the radius: a width of 1920 gives 200 * 1920 / 1200 = 320
            // pixels.
            m_iCollisionRadius = g_iCollisionRadius * Screen.width / 1200;

            // Only bombs and countdowns are cleared here; effects left from a previous use are
            // cleared by Destroy.
            m_lisBombs.Clear();
            m_dicBombFrame.Clear();

            bombStatus = BombStatus.READY_DROP;
            m_iCurDestroyFrame = m_iDestroyFrame;

            // The hit centre is the target's screen point truncated to integers, and
            // CollisionObject tests fish against it.
            Vector3 centerPosInScreen = Camera.main.WorldToScreenPoint(supportGeneralInfo.position);
            m_CollisionPoint.x = (int)centerPosInScreen.x;
            m_CollisionPoint.y = (int)centerPosInScreen.y;

            m_type = BY_GameGlobalParam.SupportClassType.SUPPORT_BOMBER;

            m_body = GetPlane();
            m_body.SetActive(true);
            m_body.transform.parent = parent.transform;

            // Seat 0 starts from the left point and every other seat from the right. The plane is
            // then turned toward the target and scaled up threefold.
            if (m_iPos == 0)
            {
                m_body.transform.localPosition = m_leftPos;
            }
            else
            {
                m_body.transform.localPosition = m_rightPos;
            }

            m_body.transform.LookAt(supportGeneralInfo.position);


            //将飞机缩放数值变大
            m_body.transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);


            // The end point is where the line from the plane to the target, in X and Z, meets the
            // line Z = m_iBoardZ, when wh comes back true; otherwise a fixed point is used.
            bool wh = false;
            Vector2 interPos = CrossUtil.GetCrossPoint(new Vector2(m_body.transform.localPosition.x, m_body.transform.localPosition.z),
                    new Vector2(m_aimPos.x, m_aimPos.z), new Vector2(1.0f, m_iBoardZ), new Vector2(0.0f, m_iBoardZ), ref wh);

            Vector3 endPos = new Vector3(5.3f, -93, 6);

            if (wh)
            {
                endPos = new Vector3(interPos.x, -93, interPos.y);
            }

            // The tween moves the plane linearly at speed 28 and passes this object as the
            // completion target, whose DoTweenCallBack destroys the plane.
            Hashtable moveArgs = new Hashtable();
            moveArgs.Add("speed", 28);
            moveArgs.Add("position", endPos);
            moveArgs.Add("myoncomplete", this);
            moveArgs.Add("easetype", iTween.EaseType.linear);

            iTween.MoveTo(m_body, moveArgs);

            if (m_bSelf)
            {
                //播放飞行音效
                MusicManage.Play2DEffMusic("support/by_flight");
            }
        }

        public override void Update()
        {
            base.Update();

            // base.Update increments first, so the bombs appear on the first update after setup.
            if (m_iCurFrame == m_iThrowBombFrame &&
                bombStatus == BombStatus.READY_DROP)
            {
                m_lisBombs.Add(GetBomb(1));
                m_lisBombs.Add(GetBomb(2));
                m_lisBombs.Add(GetBomb(3));

                bombStatus = BombStatus.DROPED;

                // The copy must come after the three GetBomb calls, because GetBomb fills
                // m_iTotalDeadTimes for an index the first time that index is seen.
                for (int i = 1; i <= 3; ++i)
                {
                    m_dicBombFrame[i] = m_iTotalDeadTimes[i];
                }

                if (m_bSelf)
                {
                    MusicManage.Play2DEffMusic("support/by_bomb_1_0");
                }
            }

            if (bombStatus == BombStatus.DROPED)
            {
                for (int i = 1; i <= 3; ++i)
                {
                    // A bomb whose counter has passed zero is skipped, so each bomb explodes only
                    // once.
                    if (m_dicBombFrame[i] < 0)
                    {
                        continue;
                    }

                    m_dicBombFrame[i]--;

                    // At zero, the effect takes the world position of the bomb's first child, and
                    // then the bomb is destroyed.
                    if (m_dicBombFrame[i] == 0)
                    {                        
                        GameObject bombEff = GetBombEff();
                        m_lisBombEff.Add(bombEff);
                        bombEff.SetActive(true);

                        bombEff.transform.parent = m_parent.transform;
                        bombEff.transform.position = m_lisBombs[i - 1].transform.GetChild(0).position;
						
                        Object.Destroy(m_lisBombs[i - 1]);
                    }
                }

                // Once three effects exist, the state becomes EXPLOSION and CollisionObject takes
                // over.
                if (m_lisBombEff.Count >= 3)
                {
                    bombStatus = BombStatus.EXPLOSION;
                }
            }

            // After the collision step, the unit counts down m_iCurDestroyFrame, 40 frames, and
            // then destroys itself.
            if (bombStatus == BombStatus.COLLISIONED)
            {
                m_iCurDestroyFrame--;
                if (m_iCurDestroyFrame <= 0)
                {
                    Destroy();
                }
            }
        }

        public override bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            if (bombStatus != BombStatus.EXPLOSION)
            {
                return false;
            }

            // On another seat's unit, no hits are reported; it just moves to COLLISIONED and
            // begins its teardown countdown.
            if (m_iPos != GDUtil.myPlay.m_iTableNumExtra)
            {
                bombStatus = BombStatus.COLLISIONED;
                return false;
            }

            List<BY_IBumped> bumpedFishes = new List<BY_IBumped>();

            for (int i = 0; i < bumpedObjs.Count; ++i)
            {

                // A fish counts as hit when PtInCircle places its collision data within the scaled
                // radius of the target's screen point.
                if (BY_FishCollision.PtInCircle(bumpedObjs[i].GetCollision(), m_CollisionPoint, m_iCollisionRadius))
                {
                    bumpedFishes.Add(bumpedObjs[i]);
                }
            }

            int iNum = bumpedFishes.Count;

            // At most 30 fish are sent, which fits in the five low bits of the packed byte.
            if (iNum > 30)
            {
                iNum = 30;
            }

            BombFishReq msg = new BombFishReq();
            msg.cMsgType = 39;
            // 高5位为炮台位置，低5位为打中鱼数量
            msg.cPosAndcNum = (byte)((GDUtil.myPlay.m_iTableNumExtra << 5) | iNum);
            Debug.Log("bombFishReq:" + iNum);
            msg.sPropId = (ushort)m_iPropId;

            msg.cShotId = (byte)(GDUtil.myPlay as BY_GamePlayerNode).GetShotMainID();

            List<object> obj = new List<object>();
            obj.Add(msg);

            for (int i = 0; i < iNum; ++i)
            {
                UdpShotDeadFishInfoDef shotDeadInfo = new UdpShotDeadFishInfoDef();


                // Each entry is cast to BY_FishBase, so every bumped object passed in is expected
                // to be a fish.
                BY_FishBase fish = bumpedFishes[i] as BY_FishBase;
                shotDeadInfo.sFishType = (ushort)fish.m_iFishType;
                shotDeadInfo.iFishMainID = (uint)fish.m_iMainID;
                shotDeadInfo.cFishSubID = (byte)fish.m_iSubID;
                shotDeadInfo.cExtraInfo = 0;

                obj.Add(shotDeadInfo);
            }
            (GDUtil.myPlay as BY_GamePlayerNode).m_iCurExistsShot++;
            DispatcherUtil.SendMsg(39, obj, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);

            // 标记该效果已处理
            bombStatus = BombStatus.COLLISIONED;
            
            if( m_bSelf == true)
            {
                //哀悼音效
                MusicManage.Play2DEffMusic("support/by_bomb_1");
            }
            // Returns true only after a report has been sent.
            return true;
        }

        protected override void Destroy()
        {
            // The base call destroys the plane if the tween has not already done so. Bombs and
            // effects are then destroyed, skipping entries Unity already reports as null, and the
            // lists are cleared so a pooled bomber starts empty.
            base.Destroy();

            for (int i = 0; i < m_lisBombs.Count; i++)
            {
                if (m_lisBombs[i] == null)
                {
                    continue;
                }

                Object.Destroy(m_lisBombs[i]);
            }

            m_lisBombs.Clear();

            for (int i = 0; i < m_lisBombEff.Count; ++i)
            {
                if (m_lisBombEff[i] == null)
                {
                    continue;
                }

                Object.Destroy(m_lisBombEff[i]);
            }

            m_lisBombEff.Clear();
            m_dicBombFrame.Clear();
        }

        /// <summary>
        /// do移动完毕回调
        /// </summary>
        /// <param name="hashParam"></param>
        public void DoTweenCallBack(Hashtable hashParam)
        {
            // Runs when the plane's move ends; clearing m_body stops the base Destroy from
            // destroying the plane again.
            Object.Destroy(m_body);

            m_body = null;
        }

        ///////////////////////////////////////////////////////////
        private GameObject GetPlane()
        {
			string strPath = null;
			// Only prop ID 303 has a plane prefab; any other ID returns null.
			switch (m_iPropId) {
			case 303 :
				strPath = "Game/zhiyuan/prefab/hongzhaji/hongzhaji";
				break;
			default:
				return null;
			}

			return Object.Instantiate( AssetUtil.GetAsset( 0, strPath ) ) as GameObject;
        }

        private GameObject GetBomb(int index)
        {
            string strPath = string.Empty;
            var offSet = new Vector3(0.0f, 0.0f, 0.0f);

			// Prop 303 selects the bomb prefab folder, and index 1 to 3 picks both the prefab and
			// its offset.
			switch (m_iPropId) {
			case 303 :
				strPath = "hongzhaji";
				break;
			default:
				break;
			}
			
			switch (index)
			{
				case 1:
				offSet = m_bombOneOffset;
				break;
				case 2:
				offSet = m_bombTwoOffset;
				break;
				case 3:
				offSet = m_bombThreeOffset;
				break;
			}
			
			Animation m_effectAni = null;
			GameObject effect = null;

            Debug.Log("Game/zhiyuan/prefab/" + strPath + "/bomb" + index);
            effect = Object.Instantiate(AssetUtil.GetAsset(0, "Game/zhiyuan/prefab/" + strPath + "/bomb" + index)) as GameObject;
            effect.SetActive(true);
            effect.transform.parent = m_parent.transform;
            // Seat 0 mirrors the bomb: X scale is -1, and its position is the aim minus the offset
            // plus twice the X offset, which flips the sign of the X offset. For bomb 1 (X offset
            // -3.07), seat 0 places it at aim X - 3.07 and other seats at aim X + 3.07. The lizi
            // bone is also turned -90 on Y.
            if (m_iPos == 0)
            {
                effect.transform.localScale = new Vector3(-1f, 1f, 1f); 
                effect.transform.position = m_aimPos - offSet;

                effect.transform.position = effect.transform.position + new Vector3(offSet.x * 2.0f, 0, 0 );

				Transform trTmp = TransforUtil.GetBone( "lizi" , effect.transform );
				if( trTmp != null )
				{
					trTmp.localRotation = Quaternion.Euler( new Vector3( 0, -90, 0) );
				}
            }
            else
            {
                effect.transform.localScale = new Vector3(1, 1, 1);
                effect.transform.position = m_aimPos - offSet;
            }

            // 全局只计算1个预制炸弹总持续时间
			m_effectAni = ((GameObject)effect).GetComponentInChildren<Animation>();
			
			// The animation plays at 1.5 speed, so the countdown length is divided by 1.5 as well.
			m_effectAni[ "bomb" + index ].speed = 1.5f;

            if (!m_iTotalDeadTimes.ContainsKey(index))
            {
                // Clip seconds become 50 ms frames at 1.5 speed: a 1.2 s clip gives 1200 / 50 /
                // 1.5 = 16 frames.
                m_iTotalDeadTimes[index] = (int)(m_effectAni["bomb" + index].clip.length * 1000 / 50f / 1.5f);
            }

            return (GameObject)effect;
        }

        private GameObject GetBombEff()
        {
			// Only prop 303 has an explosion effect; other IDs return null.
			switch (m_iPropId) {
			case 303 :
				return  Object.Instantiate( AssetUtil.GetAsset( 0, "Game/zhiyuan/prefab/hongzhaji/net_hongzhaji" ) ) as GameObject;
			}
			
			return null;
        }
    }
}
