/*
 * Throws a mine to the aim point, drifts it toward the centre, runs a speeding-up countdown, then
 * explodes and, for the local player's seat, reports the fish inside a screen-space circle to the
 * server. Timing uses wall-clock milliseconds from m_throwTime, not frames: THROW for 1.5 s,
 * DROPED while a 4 s drift tween runs, BEFORE_EXPLOSION from 2 s into the drift, and EXPLOSION
 * when DoTweenCallBack fires at the drift's end. CollisionObject then sends at most one hit
 * request and sets COLLISIONED, and Update removes the effect 2 s after the explosion.
 */
using System.Collections;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 水雷类，从外边经过抛线到达屏幕，外面干掉多少鱼后触发到达
    /// </summary>
    public class BY_SupportMine :BY_SupportBase,IMyTweenCallBack
    {
        enum MineStatus
        {
            READY_THROW=0,
            THROW,
            DROPED,
            BEFORE_EXPLOSION,
            EXPLOSION,
            COLLISIONED,
        }
        MineStatus mineStatus;
        /// <summary>
        /// Milliseconds the mine stays in THROW before it starts drifting.
        /// </summary>
        int m_throwLastTime=1500;
        /// <summary>
        /// Milliseconds the explosion effect is kept after DoTweenCallBack.
        /// </summary>
        int m_explosionLastTime = 2000;        
        long m_throwTime;
        long m_explosionTime;
        GameObject m_mineEffect;
        //水雷动画
        Animation m_mineAni;
        bool bIsPlayMusicRoll;
        public const int g_iCollisionRadius = 150;
        public static int m_iCollisionRadius = 0;
        CollisionPoint m_CollisionPoint = new CollisionPoint();
        //缩放大小
        public static Vector3[] m_scale = new Vector3[]{
            new Vector3(0f, 0f, 0f),
            new Vector3(6.5f, 6.5f, 6.5f),
                new Vector3(7f, 7f, 7f),
            new Vector3(8f, 8f, 8f),
            new Vector3(9f, 9f, 9f)
        };

        public override void SetSupportInfo(SupportGeneralInfo supportGeneralInfo, GameObject parent)
        {
            mineStatus = MineStatus.THROW;
            base.SetSupportInfo(supportGeneralInfo,parent);
            

            // Static and overwritten by each mine: at 1920 wide, 150 * 1920 / 1200 = 240 pixels.
            m_iCollisionRadius = g_iCollisionRadius * Screen.width / 1200;//这是锁定原来大小比例为 Screen.width / 1200
            m_body = BY_GameContain.Instance().GetGameObject("Game/zhiyuan/prefab/shuilei/prop3D_365");
            m_body.SetActive(true);
            m_body.transform.parent = parent.transform;
            m_body.layer = 18;
            m_body.transform.localScale = new Vector3(5f, 5f, 5f);
            NGUITools.SetChildLayer(m_body.transform, 18);

            // Ticks are 100 ns, so dividing by 10000 gives milliseconds; all later timing compares
            // against this value.
            m_throwTime = System.DateTime.UtcNow.Ticks / 10000;
            // Moves m_aimPos down 4.3 and 2.5 along z before both the throw tween and the later
            // drift use it.
            m_aimPos.y -= 4.3f;
            m_aimPos.z += 2.5f;
            Vector3 targetPosition = (this.m_body.transform.localPosition + new Vector3(0f, 5f, 8f));

            // Arc: 0.5 s to a point 5 up and 8 ahead, then, after that 0.5 s, down to the aim
            // point; the scale tween starts at 0.2 s and reaches m_scale[3] = (8, 8, 8) because
            // GetLevel returns 3.
            iTween.MoveTo(m_body, iTween.Hash("position", targetPosition, "time", (float)0.5, "orienttopath", true, "easeType", iTween.EaseType.linear));
            iTween.MoveTo(m_body, iTween.Hash("position", m_aimPos, "time", (float)0.5, "orienttopath", true, "delay", (float)0.5, "easeType", iTween.EaseType.linear));
            iTween.ScaleTo(m_body, iTween.Hash("scale", m_scale[GetLevel(m_iPower)], "time", (float)0.5, "delay", (float)0.2, "easeType", iTween.EaseType.linear));

            m_mineAni = m_body.transform.FindChild("prop").FindChild("prop").FindChild("prop3D_365").animation;
            // The countdown animation stays stopped until the mine enters BEFORE_EXPLOSION.
            m_mineAni.Stop();
            m_mineAni["prop_365_daojishi"].speed = 1f;

            PokerCommon.Music.MusicManage.Play2DEffMusic("support/by_mine_throw");

            if (m_bSelf)
            {
                (GDUtil.myPlay as BY_GamePlayerNode).m_bSupport = false;
            }
            BY_GlobalMethod.SetLayer(m_body.transform, "Fish2");
        }

        public override void Update()
        {
            base.Update();
            long tempNowTime = System.DateTime.UtcNow.Ticks / 10000;
            if (tempNowTime - m_throwTime > m_throwLastTime && mineStatus == MineStatus.THROW)//向海面投放地雷
            {
                mineStatus = MineStatus.DROPED;
                Hashtable hashTable = new Hashtable();
                Vector3 tempAimPos;
                // Drifts 3.5 units toward x = 0: aim x -6 ends at -2.5, aim x 6 at 2.5. The hit
                // centre is the screen projection of this end point, where the mine explodes.
                if (m_aimPos.x < 0)
                {
                    tempAimPos = m_aimPos + new Vector3(3.5f, 0f, 0f);
                }
                else
                {
                    tempAimPos = m_aimPos + new Vector3(-3.5f, 0f, 0f);
                }

                Vector3 screenPos = Camera.main.WorldToScreenPoint(tempAimPos);

                m_CollisionPoint.x = (int)screenPos.x;
                m_CollisionPoint.y = (int)screenPos.y;
                hashTable.Add("position", tempAimPos);
                hashTable.Add("time", 4f);
                hashTable.Add("easetype", "linear");
                // DoTweenCallBack fires when the 4 s drift ends and starts the explosion.
                hashTable.Add("myoncomplete", this);
                iTween.MoveTo(m_body, hashTable);
            }
            // Milliseconds since the drift began; negative during THROW. The checks run highest
            // first, so the largest threshold passed sets the speed: counted from the throw,
            // BEFORE_EXPLOSION at 3.5 s with speed 1, speed 2 at 4 s, 4 at 4.5 s, 6 at 5 s, and
            // the drift ends near 5.5 s.
            long tempMineCountDownTime = tempNowTime - m_throwTime - m_throwLastTime;
            if (tempMineCountDownTime > 3500 && mineStatus == MineStatus.BEFORE_EXPLOSION)//三级播放频率
            {
                m_mineAni["prop_365_daojishi"].speed = 6f;
            }
            else if (tempMineCountDownTime > 3000 && mineStatus == MineStatus.BEFORE_EXPLOSION)//二级播放频率
            {
                m_mineAni["prop_365_daojishi"].speed = 4f;
            }
            else if (tempMineCountDownTime > 2500 && mineStatus == MineStatus.BEFORE_EXPLOSION)//一级播放频率
            {
                m_mineAni["prop_365_daojishi"].speed = 2f;
            }
            else if(tempMineCountDownTime > 2000f && mineStatus == MineStatus.DROPED)//等待级播放频率
            {
                mineStatus = MineStatus.BEFORE_EXPLOSION;
                m_mineAni.Play("prop_365_daojishi");               
            }
            // Plays the roll sound once, 1 s into the drift.
            if (tempMineCountDownTime > 1000f && !bIsPlayMusicRoll)
            {
                PokerCommon.Music.MusicManage.Play2DEffMusic("support/by_mine_roll");
                bIsPlayMusicRoll = true;
            }

            if(tempNowTime - m_explosionTime > m_explosionLastTime && mineStatus == MineStatus.COLLISIONED)//删除水雷特效
            {
                GameObject.Destroy(m_mineEffect);
            }
        }

        public override bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            if (mineStatus!=MineStatus.EXPLOSION)
            {
                return false;
            }
            // Only the client whose seat matches reports hits; other clients go to COLLISIONED so
            // the effect timer still removes the effect.
            if (m_iPos !=GDUtil.myPlay.m_iTableNumExtra)
            {
                mineStatus=MineStatus.COLLISIONED;
                return false;
            }

            List<BY_IBumped> tempObjs = new List<BY_IBumped>();
            for (int i = 0; i < bumpedObjs.Count; i++)
            {
                if (BY_FishCollision.PtInCircle(bumpedObjs[i].GetCollision(), m_CollisionPoint, m_iCollisionRadius))
                {
                    tempObjs.Add(bumpedObjs[i]);
                }
            }
            int num = tempObjs.Count;
            // Capped at 30 to fit the five count bits of cPosAndcNum = seat << 5 | num; seat 1
            // with 12 fish gives 32 + 12 = 44.
            if (num > 30)
            {
                num = 30;
            }
            BombFishReq bombReq = new BombFishReq();
            bombReq.cMsgType = (byte)UdpHead.CS_SHOT_SUPPORT_MINE;
            bombReq.cPosAndcNum = (byte)(GDUtil.myPlay.m_iTableNumExtra << 5 | num);
            bombReq.sPropId = (ushort)m_iPropId;
            bombReq.cShotId = (byte)((GDUtil.myPlay as BY_GamePlayerNode).GetShotMainID());
            List<object> req = new List<object>();
            req.Add(bombReq);
            for (int i = 0; i < num; i++)//这个时候给鱼赋值
            {
                UdpShotDeadFishInfoDef temp = new UdpShotDeadFishInfoDef();
                BY_FishBase tempFish = tempObjs[i] as BY_FishBase;
                temp.sFishType = (ushort)tempFish.m_iFishType;
                temp.iFishMainID = (uint)tempFish.m_iMainID;
                temp.cFishSubID = (byte)tempFish.m_iSubID;
                temp.cExtraInfo = 0;
                req.Add(temp);
            }
            (GDUtil.myPlay as BY_GamePlayerNode).m_iCurExistsShot++;
            DispatcherUtil.SendMsg((int)UdpHead.CS_SHOT_SUPPORT_MINE, req, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            mineStatus = MineStatus.COLLISIONED;
            // True only when a request was sent.
            return true;
        }

        public void DoTweenCallBack(Hashtable hashParam)
        {
            // Swaps the mine body for the level's explosion effect at the same local position;
            // with GetLevel at 3 the path ends in net_shuilei_03.
            mineStatus = MineStatus.EXPLOSION;
            m_mineEffect = BY_GameContain.Instance().GetGameObject("Game/zhiyuan/prefab/shuilei/net_shuilei_0" + GetLevel(m_iPower));
            m_mineEffect.SetActive(true);
            m_mineEffect.transform.parent = m_parent.transform;
            m_mineEffect.transform.localPosition = m_body.transform.localPosition;
            GameObject.Destroy(m_body);
            m_body = null;
            // Starts the 2 s timer after which Update removes the effect.
            m_explosionTime = System.DateTime.UtcNow.Ticks / 10000;
            PokerCommon.Music.MusicManage.Play2DEffMusic("support/by_mine_explosion");
            BY_SupportContain.DoShake((int)BY_ConstValues.ShakeType.SHAKE_MINE);
        }

        /// <summary>
        /// Ignores iPower and returns 3, so every mine uses scale index 3 and the level-3 effect.
        /// </summary>
        private int GetLevel(int iPower)
        {
            return 3;
        }
    }
}
