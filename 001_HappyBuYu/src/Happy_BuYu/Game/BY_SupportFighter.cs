/*
 * Runs one air-strike support: a plane flies across the pond while three bombs travel from it to a
 * target, burst into effects, and, for the local player's seat, report the fish inside a
 * screen-space circle to the server. SetSupportInfo builds the plane, its tween and the bombs and
 * fixes the target point. Update moves the bombs and later counts down to cleanup. CollisionObject
 * acts only in the EXPLOSION state and sends at most one hit request. fighterStatus goes DROPED →
 * EXPLOSION (Update) → COLLISIONED (CollisionObject) → Destroy after m_iDestroyFrame updates,
 * while the tween callback removes the plane when its flight ends.
 */
using System.Collections;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;
using PokerCommon.Music;

namespace Happy_BuYu.Game
{
    public class BY_SupportFighter : BY_SupportBase, IMyTweenCallBack
    {
        FighterStatus fighterStatus;
        float m_fDistance = 0f;
        Vector3 m_initStartPos;
        /// <summary>
        /// Collision radius in pixels for a 1200-pixel-wide screen; SetSupportInfo scales it into
        /// m_iCollisionRadius.
        /// </summary>
        public const int g_iCollisionRadius = 150;
        /// <summary>
        /// Static, so all fighters share it and each SetSupportInfo overwrites it with the radius
        /// for the current Screen.width.
        /// </summary>
        public static int m_iCollisionRadius = 0;
        List<GameObject> m_lisBombs = new List<GameObject>();
        List<GameObject> m_lisBombEff = new List<GameObject>();
        /// <summary>
        /// Updates left before Destroy once COLLISIONED; SetSupportInfo resets it to
        /// m_iDestroyFrame (40) so a reused instance counts down again.
        /// </summary>
        int m_iCurDestroyFrame = m_iDestroyFrame;
        /// <summary>
        /// Hit-circle centre in whole screen pixels, taken from the camera projection of the
        /// support position.
        /// </summary>
        CollisionPoint m_CollisionPoint = new CollisionPoint();

        private enum FighterStatus
        {
            DROPED = 0,
            EXPLOSION,
            COLLISIONED,
        }

        public override void SetSupportInfo(SupportGeneralInfo supportGeneralInfo, GameObject parent)
        {
            base.SetSupportInfo(supportGeneralInfo, parent);
            m_lisBombs.Clear();
            fighterStatus = FighterStatus.DROPED;
            m_iCurDestroyFrame = m_iDestroyFrame;
            // Integer math: at Screen.width 1920, 150 * 1920 / 1200 = 240 pixels; at 1200 wide it
            // stays 150.
            m_iCollisionRadius = g_iCollisionRadius * Screen.width / 1200;
            //爆炸点
            Vector3 temp1 = Camera.main.WorldToScreenPoint(supportGeneralInfo.position);
            m_CollisionPoint.x = (int)temp1.x;
            m_CollisionPoint.y = (int)temp1.y;
            m_type = BY_GameGlobalParam.SupportClassType.SUPPORT_FIGHTER;
            m_body = GetPlane();
            //战斗机的父节点
            m_body.transform.parent = parent.transform;                                            
            if (m_iPos == 0)//战斗机的位置
            {
                m_body.transform.localPosition = m_leftPos;
            }
            else
            {
                m_body.transform.localPosition = m_rightPos;
            }
            m_body.transform.LookAt(supportGeneralInfo.position); //这句话意思是：把战斗机转向技能位置
            //战斗机大小
            m_body.transform.localScale = new Vector3(3f, 3f, 3f);
            //计算与边界碰撞点
            bool istemp = false;
            // Intersects the plane's ground path (start to m_aimPos in the x/z plane) with the
            // line z = m_iBoardZ through (1, 7) and (0, 7); istemp reports whether a crossing was
            // found.
            Vector2 pos = PokerUtil.CrossUtil.GetCrossPoint(new Vector2(m_body.transform.localPosition.x, m_body.transform.localPosition.z),
                                                            new Vector2(m_aimPos.x, m_aimPos.z),
                                                            new Vector2(1f, m_iBoardZ),
                                                            new Vector2(0f, m_iBoardZ), ref istemp);            
            //还得有个修正值
            Vector3 temp = new Vector3(5.3f, -93f, 6f);
            if (istemp)
            {
                temp = new Vector3(pos.x, -93f, pos.y);
            }
            //让战斗机开始进行移动
            Hashtable hashTable = new Hashtable();
            // With a "speed" key iTween derives the duration from the path length; myoncomplete
            // routes the finish to DoTweenCallBack.
            hashTable.Add("speed", 21);
            hashTable.Add("position", temp);
            hashTable.Add("myoncomplete", this);
            hashTable.Add("easetype", iTween.EaseType.linear);
            iTween.MoveTo(m_body, hashTable);
            //炸弹1
            GameObject bomb = GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/zhiyuan/prefab/zhandouji/bomb1")) as GameObject;
            // Parenting to the plane first lets the offset be given in plane space. Re-parenting
            // to the plane's parent keeps that world position but stops the bomb following the
            // plane, and copying localRotation under the same parent aims it where the plane
            // looks, at the target.
            bomb.transform.parent = m_body.transform;
            bomb.transform.localPosition = new Vector3(-0.1f, 0f, -0.2f);
            bomb.transform.parent = m_body.transform.parent;
            bomb.transform.localRotation = m_body.transform.localRotation;//炸弹朝向
            bomb.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);//炸弹大小
            bomb.SetActive(true);
            m_lisBombs.Add(bomb);
            //炸弹2
            bomb = GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/zhiyuan/prefab/zhandouji/bomb1")) as GameObject;
            bomb.transform.parent = m_body.transform;
            bomb.transform.localPosition = new Vector3(0f, 0f, 0f);
            bomb.transform.parent = m_body.transform.parent;
            bomb.transform.localRotation = m_body.transform.localRotation;
            bomb.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            bomb.SetActive(true);
            m_lisBombs.Add(bomb);
            //炸弹3
            bomb = GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/zhiyuan/prefab/zhandouji/bomb1")) as GameObject;
            bomb.transform.parent = m_body.transform;
            bomb.transform.localPosition = new Vector3(0.1f, 0f, 0.2f);
            bomb.transform.parent = m_body.transform.parent;
            bomb.transform.localRotation = m_body.transform.localRotation;
            bomb.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            bomb.SetActive(true);
            m_lisBombs.Add(bomb);
            //下面两个用来计算距离的
            m_fDistance = Vector3.Distance(supportGeneralInfo.position, bomb.transform.position);//起点和目标点的距离
            m_initStartPos = bomb.transform.position;//炸弹开始发射的位置
            if (m_bSelf)
            {
                MusicManage.Play2DEffMusic("support/by_bomb_0_0");
            }
        }

        public override void Update()
        {
            base.Update();
            //向目标位置推进
            if (fighterStatus == FighterStatus.DROPED)
            {
                bool istemp = false;
                // Bomb i moves along its own forward axis at m_fSpeed - 0.05 * i per update (0.6,
                // 0.55, 0.5), so they arrive staggered. The first bomb whose travel reaches
                // m_fDistance ends the loop, and bombs after it skip this update's move.
                for (int i = 0; i < m_lisBombs.Count; i++)
                {
                    m_lisBombs[i].transform.Translate(Vector3.forward * (m_fSpeed - i * 0.05f));
                    if (Vector3.Distance(m_initStartPos, m_lisBombs[i].transform.position) >= m_fDistance)
                    {
                        istemp = true;
                        break;
                    }
                }                
                if (istemp)
                {                    
                    for (int i = 0; i < m_lisBombs.Count; i++)//删除3个小气泡，换成3个被戳破的爆炸粒子
                    {
                        GameObject tempObj = GetBombEff();
                        m_lisBombEff.Add(tempObj);
                        tempObj.SetActive(true);
                        tempObj.transform.parent = m_parent.transform;
                        // Each effect goes under m_parent at its bomb's world position before that
                        // bomb is destroyed.
                        tempObj.transform.position = m_lisBombs[i].transform.position;
                        
                        GameObject.Destroy(m_lisBombs[i]);
                    }
                    m_lisBombs.Clear();//删除3个小气泡结束       
                    fighterStatus = FighterStatus.EXPLOSION;
                    m_body.SetActive(true);//战斗机，在小气泡被删除时显示出来
                    if (m_bSelf)
                    {
                        MusicManage.Play2DEffMusic("support/by_flight");
                    }

                }
            }
            else if (fighterStatus == FighterStatus.COLLISIONED)                
            {
                // Counts updates, not time: with m_iDestroyFrame 40, Destroy runs on the 40th
                // update after COLLISIONED.
                m_iCurDestroyFrame--;
                if (m_iCurDestroyFrame <= 0)
                {
                    Destroy();
                }
            }
        }

        public override bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            // Returns false until the bombs have burst, so fish are tested only from the EXPLOSION
            // state on.
            if (fighterStatus != FighterStatus.EXPLOSION)
            {
                return false;
            }
            // Only the client whose seat matches m_iPos reports hits; other clients go straight to
            // COLLISIONED so their cleanup countdown still starts.
            if (m_iPos!=GDUtil.myPlay.m_iTableNumExtra)
            {
                fighterStatus=FighterStatus.COLLISIONED;
                return false;
            }
            List<BY_IBumped> tempObjs = new List<BY_IBumped>();
            for (int i=0;i<bumpedObjs.Count;i++)
            {
                if (BY_FishCollision.PtInCircle(bumpedObjs[i].GetCollision(), m_CollisionPoint, m_iCollisionRadius))
                {
                    tempObjs.Add(bumpedObjs[i]);
                }
            }
            // Capped at 30 so the count fits the low five bits of cPosAndcNum.
            int num = tempObjs.Count;
            if (num > 30)
            {
                num = 30;
            }
            BombFishReq bombReq = new BombFishReq();
            bombReq.cMsgType = (byte)UdpHead.CS_SHOT_SUPPORT_MINE;
            // Packs seat above count: seat 2 with 30 fish gives 2 << 5 | 30 = 64 + 30 = 94; the
            // byte cast keeps the low eight bits.
            bombReq.cPosAndcNum = (byte)(GDUtil.myPlay.m_iTableNumExtra << 5 | num);
            bombReq.sPropId = (ushort)m_iPropId;
            bombReq.cShotId = (byte)((GDUtil.myPlay as BY_GamePlayerNode).GetShotMainID());            
            List<object> req = new List<object>();
            req.Add(bombReq);
            
            // Only the first num hits, in bumpedObjs order, go into the request; each is cast to
            // BY_FishBase for its type and ids.
            for (int i=0;i<num;i++)//这个时候给鱼赋值
            {
                UdpShotDeadFishInfoDef temp = new UdpShotDeadFishInfoDef();
                BY_FishBase tempFish = tempObjs[i] as BY_FishBase;
                temp.sFishType = (ushort)tempFish.m_iFishType;
                temp.iFishMainID = (uint)(tempFish.m_iMainID);
                temp.cFishSubID = (byte)tempFish.m_iSubID;
                temp.cExtraInfo = 0;
                req.Add(temp);
            }
            (GDUtil.myPlay as BY_GamePlayerNode).m_iCurExistsShot++;
            DispatcherUtil.SendMsg((int)UdpHead.CS_SHOT_SUPPORT_MINE, req, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);                        
            fighterStatus = FighterStatus.COLLISIONED;//这里是为了调用删除父节点命令，必须在发包后
            if (m_bSelf)
            {
                MusicManage.Play2DEffMusic("support/by_bomb_0");
            }   
            // True only when a request was sent.
            return true;
        }
        protected override void Destroy()
        {
            base.Destroy();
            // The null checks skip objects Unity has already destroyed; after a normal burst the
            // bomb list is already empty and only the effects remain.
            for (int i = 0; i < m_lisBombs.Count; i++)
            {
                if (m_lisBombs[i] == null)
                {
                    continue;
                }
                GameObject.Destroy(m_lisBombs[i]);
            }
            m_lisBombs.Clear();
            for (int i = 0; i < m_lisBombEff.Count; i++)
            {
                if (m_lisBombEff[i] == null)
                {
                    continue;
                }
                GameObject.Destroy(m_lisBombEff[i]);
            }
            m_lisBombEff.Clear();
        }

        public void DoTweenCallBack(Hashtable hashParam)
        {
            // Runs when the plane's iTween move ends; the bombs and effects are separate objects
            // and stay.
            GameObject.Destroy(m_body);
            m_body = null; 
        }


        static int m_iBoardZ = 7;//战斗机飞行路线的Z坐标
        static Vector3 m_leftPos = new Vector3(-7.2f, -93f, -8f);//左边战斗机飞行起点
        static Vector3 m_rightPos = new Vector3(7.2f, -93f, -8f);//右边战斗机飞行起点

        
        /// <summary>
        /// Start value copied into m_iCurDestroyFrame.
        /// </summary>
        static int m_iDestroyFrame = 40;
        protected float m_fSpeed = 0.6f;//炸弹飞行的速度
        private GameObject GetPlane()
        {
            // Only the AIR_FORCE prop id yields a plane; any other id returns null.
            switch (m_iPropId)
            {
                case (int)BY_GameGlobalParam.SuperWeaponType.AIR_FORCE://空中打击 
                    {
                        return GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/zhiyuan/prefab/zhandouji/zhandouji")) as GameObject;
                    }
                default: return null;
            }
        }

        private GameObject GetBombEff()
        {
            // Same prop-id switch as GetPlane, giving the burst effect placed at each bomb.
            switch (m_iPropId)
            {
                case (int)BY_GameGlobalParam.SuperWeaponType.AIR_FORCE://空中打击 
                    {
                        return GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/zhiyuan/prefab/zhandouji/net_zhandouji")) as GameObject;
                    }
                default: return null;
            }
        }

    }
}
