/*
 * Animates a gold payout in stages: a short wait, coins that appear and bob, coins that fly to a
 * target, and a report of the total once every coin has arrived. SetDropPropInfo resets the
 * per-drop state and sizes the coin count. Each frame, Update counts the wait, calls
 * GeneralTotalGold once to queue spawn slots, spawns queued slots through AddGold, and calls
 * ChangeGold for each coin whose jump counter hits m_iGlodJumpMaxTime. Each arrival calls
 * DoTweenCallBack, which posts GOLD_REACH_TARGET and destroys the prop after the last coin.
 * ReadyCreateGoldInfo records are recycled between the ready queue and an idle queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PokerCommon.Util;
using System.Collections;
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;

namespace Happy_BuYu.Game
{
    public class BY_Gold : BY_PropBase, IMyTweenCallBack
    {
        public const string GOLD_READY_APPEAR = "goldNumAppear";
        public const string GOLD_REACH_TARGET = "goldReachTarget";
        public const string MISS_READY_APPEAR = "missReadyAppear";
        protected int m_iThisTimeReadyMaxTime = 0;//这个时候就绪最大时间
        protected int m_iReadyMaxTime = 18;//提示最大时间
        protected int m_iGoldType = 0;
        protected int m_iGoldNum = 0;//生成金币个数
        protected int m_iGoldVal = 0;//金币分数
        protected int m_iBetValue = 0;/// 炮台倍数
        protected int m_iReadyCurTime = 0;//就绪当前时间
        protected int m_iGlodJumpMaxTime = 15;
        /// <summary>
        /// m_iCurJumFrame, m_goldObj and m_goldObjKey are parallel lists. AddGold appends to all
        /// three at the same index, and Destroy uses that index to return each coin to the pool
        /// under its key.
        /// </summary>
        protected List<int> m_iCurJumFrame = new List<int>();
        protected List<GameObject> m_goldObj = new List<GameObject>();
        protected List<string> m_goldObjKey = new List<string>();
        /// <summary>
        /// Counts the coins whose jump counter has reached m_iGlodJumpMaxTime; once it covers every
        /// counter, Update ends the jump phase.
        /// </summary>
        protected int m_iCurGoldJumpFinalNum = 0;
        protected int m_iCurArrivedGold = 0;//已经到达的金币

        protected int m_iCount = 0;
        /// <summary>
        /// Holds the slots waiting to be spawned. Each spawned or reset slot moves to
        /// m_readyCreateGoldIdle, which GetReadyCreateGoldInfo draws from before it allocates.
        /// </summary>
        public System.Collections.Queue m_readyCreateGold = new System.Collections.Queue();//已准备好金币
        public System.Collections.Queue m_readyCreateGoldIdle = new System.Collections.Queue();
        /// <summary>
        /// With a value of 1, a queued coin spawns on every frame.
        /// </summary>
        protected int m_iDelayCount = 1;/// 延迟产生金币的帧


        /// <summary>
        /// Counts the local player's coins as they start flying, so ChangeGold can send two of them
        /// to the lottery point.
        /// </summary>
        private int m_iNumToLeiji = 0;
        private int m_iExtraData = 0;
        protected int m_iLeijiGold = 0;
        private Vector3 m_LotteryPos = new Vector3(530, 300, -10);
        /// <summary>
        /// Display slot (0 to 3) of another player's seat, set in Update just before ChangeGold
        /// uses it to index m_TargetPos; -1 means there is no slot.
        /// </summary>
        private int m_iClientPos = -1;
        /// <summary>
        /// Holds the fly targets for other players' coins, one for each display slot.
        /// </summary>
        public readonly Vector3[] m_TargetPos = new Vector3[]
        {
            new Vector3(-350,-300, 0),
            new Vector3(-120,-300, 0),
            new Vector3( 120, -300, 0),
            new Vector3( 350, -300, 0),
        };
        public BY_Gold()
        {
        }
        /// <summary>
        /// Static, so every instance shares it; it is captured only once, from the first coin's x
        /// scale, which is applied to all three axes.
        /// </summary>
        private static Vector3 m_orginScale = Vector3.zero;

        public override void SetDropPropInfo(PropGeneralInfo generalInfo, Vector3 vAimPos, GameObject parent)
        {
            base.SetDropPropInfo(generalInfo, vAimPos, parent);
            // Scales the x of the lottery point by the screen aspect against a 1200 by 720 layout;
            // at 1920 by 1080 this gives 530 × 1.6 / 1.5 ≈ 565.
            float fWidthScale = (float)Screen.width / 1200f;
            float fHeightScale = (float)Screen.height / 720f;
            // This scales the base x of the lottery position on each call, so a reused object
            // gets the same result.
            m_LotteryPos.x = 530f * fWidthScale / fHeightScale;

            m_iExtraData =  generalInfo.m_iExtraData;
            m_iLeijiGold = generalInfo.m_iLeijiGold;

            m_iGoldVal = generalInfo.iPropNum;//金币数量


            m_iCurArrivedGold = 0;
            m_iCurGoldJumpFinalNum = 0;
            m_iReadyCurTime = 0;

            m_iGoldType = 0;
            m_iGoldNum = 0;
            m_iBetValue = generalInfo.iBetValue;
            // Random.Range with ints excludes the upper bound, so the wait is m_iReadyMaxTime plus
            // 0 to 4 frames and drops arriving together differ in their wait.
            m_iThisTimeReadyMaxTime = m_iReadyMaxTime + UnityEngine.Random.Range(0, 5);

            m_iCount = 0;
            m_propFlayType = BY_GameGlobalParam.PropFlayClassType.GLOD_FLAY;
            m_iDropPropStatus = PROP_STATUS.PROP_NORMAL;
            m_goldObj.Clear();
            m_goldObjKey.Clear();
            m_iCurJumFrame.Clear();
            

            // Moves any slots left from an earlier use of this object back to the idle queue, so
            // GeneralTotalGold starts from an empty ready queue.
            while (m_readyCreateGold.Count != 0)
            {
                m_readyCreateGoldIdle.Enqueue(m_readyCreateGold.Dequeue());
            }

            BY_GameGlobalParam globalParams = (BY_GameGlobalParam)GDUtil.globalParams;

            int goldNum = m_iGoldVal;
            m_iGoldNum = goldNum / 20;
            if (m_iGoldNum != 0 && m_iGoldNum % 20 != 0)
            {
                m_iGoldNum++;
            }
            // The coin count is clamped to between 1 and 10, so a value below 20 (for example 10,
            // where 10 / 20 = 0) still shows one coin.
            if (m_iGoldNum > 10)
            {
                m_iGoldNum = 10;
            }
            if (m_iGoldNum <= 0)
            {
                m_iGoldNum = 1;
            }

            if (m_bSelf)
            {
                m_iGoldType = 3;//自己的
            }
            else
            {
                m_iGoldType = 2;//和对方的
            }

            if (generalInfo.m_bDisplayGoldNum)
            {
                InsideMsgUtil.SendInsideMsg(GOLD_READY_APPEAR, new object[] { m_iGoldVal, m_iBetValue, m_vAppearPos, m_bSelf }, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
            }
            else
            {
                // Without the amount display, the counter starts one frame short of the wait, so
                // the first Update reaches it and generates the coins at once.
                m_iReadyCurTime = m_iThisTimeReadyMaxTime - 1;
            }
            m_iClientPos = -1;
            m_iNumToLeiji = 0;
        }

        //添加金币
        protected virtual void AddGold(int iGoldType, GameObject parent, Vector3 pos, float time)
        {
            // Coins come from the shared pool by prefab key; the gold type is 3 for the local
            // player's drops and 2 for others.
            string strKey = "Game/gold/prefab/gold_" + iGoldType;
            GameObject go = BY_GameContain.Instance().GetGameObject(strKey);
            if (m_orginScale == Vector3.zero) {
                m_orginScale = new Vector3(go.transform.localScale.x, go.transform.localScale.x, go.transform.localScale.x);
            }
            go.transform.parent = parent.transform;
            go.transform.localPosition = pos + new Vector3(0, 0, 30);
            go.transform.localScale = Vector3.one;
            go.SetActive(true);

            // PunchPosition with a y amount of 0.3 over the slot's time (2 s from
            // GeneralTotalGold) makes the coin bob as it appears.
            Hashtable hashTable = new Hashtable();
            hashTable = new Hashtable();
            hashTable.Add("amount", new Vector3(0, 0.3f, 0));
            hashTable.Add("time", time);
            hashTable.Add("easetype", iTween.EaseType.linear);
            iTween.PunchPosition(go, hashTable);

            m_goldObj.Add(go);
            m_goldObjKey.Add(strKey);
            m_iCurJumFrame.Add(0);
        }
        public override void Destroy()
        {
            // iTween components are removed before each coin returns to the pool, so a reused coin
            // does not carry on an old move or punch.
            base.Destroy();
            for (int key = 0; key < m_goldObj.Count; key++)
            {
                iTween[] tween = m_goldObj[key].GetComponents<iTween>();
                for (int j = 0; j < tween.Length; j++)
                {
                    UnityEngine.Object.Destroy(tween[j]);
                }
                BY_GameContain.Instance().ReturnGameObject(m_goldObjKey[key], m_goldObj[key]);
            }
            m_goldObj.Clear();
            m_goldObjKey.Clear();
        }
        public override void Update()
        {
            base.Update();

            // Both counters advance every frame, even during the wait. Nothing below runs until
            // the wait reaches m_iThisTimeReadyMaxTime, and only while the drop is in PROP_NORMAL.
            m_iReadyCurTime++;//就绪当前时间
            m_iCount++;
            if (m_iReadyCurTime < m_iThisTimeReadyMaxTime)
            {
                return;
            }
            if (m_iDropPropStatus != PROP_STATUS.PROP_NORMAL)
            {
                return;
            }
            // Equality holds on exactly one frame, so the coins are generated once per drop.
            if (m_iReadyCurTime == m_iThisTimeReadyMaxTime)
            {
                GeneralTotalGold();//产生
            }
            // Spawns at most one queued coin per qualifying frame, so the coins appear one after
            // another.
            if (m_readyCreateGold.Count > 0 && m_iCount % m_iDelayCount == 0)
            {
                ReadyCreateGoldInfo readyInfo = (ReadyCreateGoldInfo)m_readyCreateGold.Dequeue() as ReadyCreateGoldInfo;
                AddGold(readyInfo.iGoldType, readyInfo.parent, readyInfo.pos, readyInfo.time);
                m_readyCreateGoldIdle.Enqueue(readyInfo);
            }

            for (int i = 0; i < m_iCurJumFrame.Count; i++)
            {
                // Each counter passes m_iGlodJumpMaxTime exactly once, so each coin is handled
                // once and counted once in m_iCurGoldJumpFinalNum.
                m_iCurJumFrame[i]++;
                if (m_iCurJumFrame[i] == m_iGlodJumpMaxTime)
                {
                    // For another seat from 0 to 3, the coin flies only when that player has a
                    // display slot from 0 to 3; otherwise m_iClientPos becomes -1 and the coin
                    // stays where it is. The local player's coins always fly.
                    if (m_iPos != GDUtil.myPlay.m_iTableNumExtra && m_iPos >= 0 && m_iPos <= 3)
                    {
                        BY_GamePlayerNode player = GDUtil.tableItem.m_ArrSPlayers[m_iPos] as BY_GamePlayerNode;
                        if (player != null && player.m_iDisplayPos >= 0 && player.m_iDisplayPos <= 3)
                        {
                            m_iClientPos = player.m_iDisplayPos;
                            ChangeGold(m_goldObj[i]);
                        }
                        else
                        {
                            m_iClientPos = -1;
                        }
                    }
                    else
                    {
                        ChangeGold(m_goldObj[i]);
                    }

                    m_iCurGoldJumpFinalNum++;
                }
            }
            // Once every coin has passed its jump, a drop for another seat whose last check found
            // no display slot is destroyed here, without waiting for arrivals.
            if (m_iCurGoldJumpFinalNum >= m_iCurJumFrame.Count)
            {
                if (m_iPos != GDUtil.myPlay.m_iTableNumExtra && m_iClientPos == -1)
                {
                    Destroy();
                }
                else
                {
                    m_iDropPropStatus = PROP_STATUS.PROP_NORMAL;
                }
            }

        }
        protected virtual void GeneralTotalGold()
        {
            // Queues spawn slots around m_vAppearPos, spaced 50 units apart: the left side first,
            // then the centre when the count is odd, then the right side. The first row is sized
            // from at most five coins, and coins past five form a second row 50 units lower. Each
            // slot gets a 2 s bob time.
            ReadyCreateGoldInfo readyInfo = null;
            int iTempGoldNum = m_iGoldNum;
            bool bBName = iTempGoldNum % 2 == 0;
            if (m_iGoldNum > 5)
            {
                iTempGoldNum = 5;
                bBName = iTempGoldNum % 2 == 0;
            }
            // Left side, outermost first: key 2 and then key 1 give offsets of -100 and -50.
            for (int key = iTempGoldNum / 2; key > 0; key--)
            {
                Vector3 iPos = new Vector3(key * 50, 0, 0);
                readyInfo = GetReadyCreateGoldInfo();
                readyInfo.Init(m_iGoldType, m_parent, m_vAppearPos - iPos, 2);
                m_readyCreateGold.Enqueue(readyInfo);

            }
            if (!bBName)
            {
                readyInfo = GetReadyCreateGoldInfo();
                readyInfo.Init(m_iGoldType, m_parent, m_vAppearPos, 2);
                m_readyCreateGold.Enqueue(readyInfo);
            }
            for (int key = bBName ? 0 : 1; key < iTempGoldNum / 2; key++)
            {
                readyInfo = GetReadyCreateGoldInfo();
                Vector3 iPos = new Vector3(key * 50, 0, 0);
                readyInfo.Init(m_iGoldType, m_parent, m_vAppearPos + iPos, 2);
                m_readyCreateGold.Enqueue(readyInfo);
            }

            if (m_iGoldNum > 5)
            {
                iTempGoldNum = m_iGoldNum - 5;
                bBName = iTempGoldNum % 2 == 0;
                Vector3 midPos = new Vector3(0, -50, 0);
                for (int key = iTempGoldNum / 2; key > 0; key--)
                {
                    readyInfo = GetReadyCreateGoldInfo();
                    Vector3 iPos = new Vector3(key * 50, 0, 0);
                    readyInfo.Init(m_iGoldType, m_parent, m_vAppearPos - iPos + midPos, 2);
                    m_readyCreateGold.Enqueue(readyInfo);
                }

                if (!bBName)
                {
                    readyInfo = GetReadyCreateGoldInfo();
                    readyInfo.Init(m_iGoldType, m_parent, m_vAppearPos + midPos, 2);
                    m_readyCreateGold.Enqueue(readyInfo);
                }
                for (int key = bBName ? 0 : 1; key <= iTempGoldNum / 2; key++)
                {
                    readyInfo = GetReadyCreateGoldInfo();
                    Vector3 iPos = new Vector3(key * 50, 0, 0);
                    readyInfo.Init(m_iGoldType, m_parent, m_vAppearPos + iPos + midPos, 2);
                    m_readyCreateGold.Enqueue(readyInfo);
                }
            }
        }
        /// <summary>
        /// 切换
        /// </summary>
        /// <param name="gold"></param>
        protected virtual void ChangeGold(GameObject gold)
        {
            Hashtable hashTable0 = new Hashtable();
            // The local player's coins fly to m_vAimPos, or to the fixed point (302, -325) when
            // m_iExtraData is -100. Other seats' coins fly to the target of their display slot.
            // Every target gets a z of -10.
            if (m_iPos == GDUtil.myPlay.m_iTableNumExtra)
            {
                m_iNumToLeiji++;
                if ((GDUtil.tableItem as BY_GameTableItem).m_bShowLottery && m_iLeijiGold > 0)
                {
                    // With the lottery shown and accumulated gold present, two coins near the
                    // middle of the order go to the lottery point. With 6 coins, Count / 2 is 3,
                    // so the 2nd and 4th coins to fly go there; with two or fewer coins, none do.
                    if ((m_iNumToLeiji == m_goldObj.Count / 2 + 1 || m_iNumToLeiji == m_goldObj.Count / 2 - 1) && m_goldObj.Count > 2)
                    {
                        hashTable0.Add("position", m_LotteryPos);
                    }
                    else
                    {
                        if (m_iExtraData == -100)
                        {
                             hashTable0.Add("position", new Vector3(302, -325, 0) + new Vector3(0, 0, -10));
                        }
                        else
                        {
                            hashTable0.Add("position", m_vAimPos + new Vector3(0, 0, -10));
                        }
                    }
                }
                else
                {
                    if (m_iExtraData == -100)
                    {
                        hashTable0.Add("position", new Vector3(302, -325, 0) + new Vector3(0, 0, -10));
                    }
                    else
                    {
                        hashTable0.Add("position", m_vAimPos + new Vector3(0, 0, -10));
                    }
                }
            }
            else
            {
                hashTable0.Add("position", m_TargetPos[m_iClientPos] + new Vector3(0, 0, -10));
            }

            // A speed rather than a time makes the flight length depend on distance, at 900 units
            // per second, and this object is passed as the completion callback target.
            hashTable0.Add("speed", 900f);
            hashTable0.Add("easetype", "linear");
            hashTable0.Add("myoncomplete", this);
            hashTable0.Add("islocal", true);

            iTween.MoveTo(gold, hashTable0);
        }
        public void DoTweenCallBack(Hashtable hashParam)
        {
            // Arrivals are only counted while the drop is in PROP_NORMAL.
            if (m_iDropPropStatus != PROP_STATUS.PROP_NORMAL)
            {
                return;
            }
            m_iCurArrivedGold++;

            if (m_bSelf)
            {
                MusicManage.Play2DEffMusic("prop/by_gold");
            }
            // After the last arrival, the reported amount excludes m_iLeijiGold; a value of 500
            // with 100 accumulated reports 400, together with the seat, shot id and bet. Destroy
            // then returns the coins to the pool.
            if (m_iCurArrivedGold >= m_goldObj.Count)
            {
                BY_GameGlobalParam globalParams = (BY_GameGlobalParam)GDUtil.globalParams;

                InsideMsgUtil.SendInsideMsg(GOLD_REACH_TARGET, new object[] { m_iGoldVal - m_iLeijiGold, m_iPos, m_iShotId, m_iBetValue }, globalParams.m_strFishChildKey);
                Destroy();
            }


        }

        public ReadyCreateGoldInfo GetReadyCreateGoldInfo()
        {
            // Reuses an idle slot when one exists and allocates otherwise; Update and
            // SetDropPropInfo put slots back on the idle queue.
            if (m_readyCreateGoldIdle.Count > 0)
            {
                return (ReadyCreateGoldInfo)m_readyCreateGoldIdle.Dequeue() as ReadyCreateGoldInfo;
            }
            else
            {
                return new ReadyCreateGoldInfo();
            }


        }
    }
    /// <summary>
    /// Plain record of one pending coin: its gold type, parent object, local position and bob time.
    /// Init overwrites every field, so a recycled record carries nothing over.
    /// </summary>
    public class ReadyCreateGoldInfo
    {
        public int iGoldType;
        public GameObject parent;
        public Vector3 pos;
        public float time;
        public ReadyCreateGoldInfo()
        {
        }
        public void Init(int iGoldType, GameObject parent, Vector3 pos, float time)
        {
            this.iGoldType = iGoldType;
            this.parent = parent;
            this.pos = pos;
            this.time = time;
        }


    }
}
