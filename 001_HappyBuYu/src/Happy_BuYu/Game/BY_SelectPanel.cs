/*
 * Runs the overlay where the player places a bomb-type prop and sends each placement to the server
 * as a use-prop request. Display records the prop, resets the panel through Init, and starts
 * aiming and a 15-second countdown. OnClick, after a lock period, turns each click into a queued
 * position and a marker through HandleBomb. Once no props are left, Update drains the queue
 * through SendUseProp at one request per 300 ms, then NoDisplay fades the panel out, clears the
 * markers and sends SELECT_BOMB_END. ShowLockLine and HideShowLockLine place or hide a pooled
 * dotted line between two points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PokerBase.UI;
using Happy_BuYu.GlobalVO;
using PokerUtil;
using Happy_BuYu.Common;
using PokerCommon.Util;
using PokerCommon.Music;
using Common.Panel;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// Registers itself as the iTween completion target in Start, so the aiming frame's two-stage
    /// opening tween calls back into DoTweenCallBack.
    /// </summary>
    public class BY_SelectPanel : BasePanel, IMyTweenCallBack
    {
        /// <summary>
        /// 选择色子的状态
        /// </summary>
        public enum SelectStatus
        {
            NONE,//无
            ATTACK,//选择攻击色子
            SUPPORT,//选择辅助色子
        }

        /// <summary>
        /// 玩家选择色子事件，SUPPORT辅助类型，一般是抛出炸弹或广播
        /// </summary>
        public const string GET_BOMB_PROP = "getBombProp";
        /// <summary>
        /// 幸运条背景节点
        /// </summary>
        public const string LUCK_BAR_BG = "luckBarBg";
        /// <summary>
        /// 开始选择炸弹的位置
        /// </summary>
        public const string SELECT_BOMB_BEGIN = "selectBombBegin";
        /// <summary>
        /// 结束选择炸弹的位置
        /// </summary>
        public const string SELECT_BOMB_END = "selectBombEnd";

        /// <summary>
        /// Both values are milliseconds, compared against the gap between the current time and
        /// m_displayTime in OnClick.
        /// </summary>
        public const int m_supportLockTime = 500;//支援锁定时间
        public const int m_attackLockTime = 1500; //攻击锁定时间

        /// <summary>
        /// 道具存储小数不精
        /// </summary>
        private const float propInternal = 100f;

        /// <summary>
        /// 锁定线的最多数量
        /// </summary>
        const int m_iListLockMaxNum = 11;

        /// <summary>
        /// 选择炸弹碰撞容器区域
        /// </summary>
        public UISprite collisionBombArea;
        /// <summary>
        /// 选择大招碰撞容器区域
        /// </summary>
        public UISprite collisionAllArea;
        /// <summary>
        /// 冰冻小球道具
        /// </summary>
        public UISprite prop_303;
        /// <summary>
        /// 支援色子炸弹道具
        /// </summary>
        public UISprite prop_365;
        /// <summary>
        /// 支援色子炸弹道具
        /// </summary>
        public UISprite prop_368;
        /// <summary>
        /// 瞄准道具
        /// </summary>
        public UISprite miaozhun;
        /// <summary>
        /// 投放区域背景
        /// </summary>
        public UISprite throw_bg_spr;
        /// <summary>
        /// 投放区域文本
        /// </summary>
        public UILabel throw_lbl;
        /// <summary>
        /// 投放区域的倒时
        /// </summary>
        public UILabel time_lbl;
        /// <summary>
        /// 幸运条
        /// </summary>
        public UISprite luckbar_bg_spr;
        /// <summary>
        /// 遮罩
        /// </summary>
        public UISprite mask;
        /// <summary>
        /// 道具数量文本
        /// </summary>
        public UILabel prop_num;
        /// <summary>
        /// 锁定线的按需克隆对象，但初始线必须存在
        /// </summary>
        public UISprite lock_line_spr;
        /// <summary>
        /// 幸运条闪光
        /// </summary>
        private GameObject eff_luckbar;
        /// <summary>
        /// 目标对象
        /// </summary>
        private GameObject aimBomb;
        /// <summary>
        /// 面板显示时间
        /// </summary>
        public long m_displayTime;
        /// <summary>
        /// 当前的锁定倒时的时间
        /// </summary>
        public int m_curLockTime;
        /// <summary>
        /// 剩余道具数量
        /// </summary>
        private int m_iLeftPropNum;
        /// <summary>
        /// 当前帧最新一次请求时的时间
        /// </summary>
        private long m_lastThrowTime;
        /// <summary>
        /// 投放剩余倒时
        /// </summary>
        private int m_throwLeftTime;
        /// <summary>
        /// 道具id
        /// </summary>
        private int m_iPropId = -1;
        /// <summary>
        /// 道具数量
        /// </summary>
        private int m_iPropNum = -1;
        /// <summary>
        /// 一组瞄准器
        /// </summary>
        private List<GameObject> m_lisAim = new List<GameObject>();
        /// <summary>
        /// 瞄准器的第一阶段动画
        /// </summary>
        private Hashtable m_aimBombFirstTween = new Hashtable();
        /// <summary>
        /// 瞄准器的第二阶段动画
        /// </summary>
        private Hashtable m_aimBombSecondTween = new Hashtable();
        /// <summary>
        /// 连续请求的时间间隔
        /// </summary>
        private long m_throwInternalTime = 300;
        /// <summary>
        /// 请求投放炸弹的列表
        /// </summary>
        Queue<Vector2> m_queAimPos = new Queue<Vector2>();
        /// <summary>
        /// 锁定时炮台与鱼之间的连线
        /// </summary>
        private List<UISprite> m_lisLockLines = new List<UISprite>();

        /// <summary>
        /// Starts the panel hidden and moves the prop icons and the count label under the luck bar,
        /// so that MoveLuckBar repositions them along with it.
        /// </summary>
        public override void Start()
        {
            base.Start();
            gameObject.SetActive(false);
            mask.gameObject.SetActive(false);
            prop_303.transform.parent = luckbar_bg_spr.transform;
            prop_365.transform.parent = luckbar_bg_spr.transform;
            prop_368.transform.parent = luckbar_bg_spr.transform;
            prop_num.transform.parent = luckbar_bg_spr.transform;

            aimBomb = TransforUtil.GetBone("aimBomb", gameObject.transform).gameObject;
            // The first tween widens aimBomb from a dot into a thin bar in 0.3 s and calls back
            // with type 0. The second then grows it to full height in 0.4 s and calls back with
            // type 1.
            m_aimBombFirstTween.Add("scale", new Vector3(1, 0.01f, 1));
            m_aimBombFirstTween.Add("time", 0.3f);
            m_aimBombFirstTween.Add("easetype", iTween.EaseType.linear);
            m_aimBombFirstTween.Add("myoncomplete", this);
            Hashtable ht = new Hashtable();
            ht.Add("type", 0);
            m_aimBombFirstTween.Add("myoncompleteparam", ht);

            m_aimBombSecondTween.Add("scale", new Vector3(1, 1, 1));
            m_aimBombSecondTween.Add("time", 0.4f);
            m_aimBombSecondTween.Add("myoncomplete", this);
            ht = new Hashtable();
            ht.Add("type", 1);
            m_aimBombSecondTween.Add("myoncompleteparam", ht);

            aimBomb.SetActive(false);
            throw_lbl.gameObject.SetActive(false);
            eff_luckbar = transform.FindChild("eff_luckbar").gameObject;
            eff_luckbar.SetActive(false);

            // Builds a pool of m_iListLockMaxNum lines: the scene's line plus ten clones under the
            // same parent, all hidden. ShowLockLine indexes this list by position, so it must hold
            // exactly that many entries.
            m_lisLockLines.Clear();
            m_lisLockLines.Add(lock_line_spr);
            lock_line_spr.gameObject.SetActive(false);
            for (int i = 0; i < m_iListLockMaxNum - 1; i++)
            {
                UISprite spr = (UISprite)GameObject.Instantiate(this.lock_line_spr);
                spr.transform.parent = lock_line_spr.transform.parent;
                spr.transform.localScale = lock_line_spr.transform.localScale;
                spr.transform.localRotation = lock_line_spr.transform.localRotation;
                m_lisLockLines.Add(spr);
                spr.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Setting alpha back to 1 undoes the fade that Hide applies, so the panel can be shown
            // again after a previous use.
            gameObject.SetActive(true);
            gameObject.GetComponent<UIPanel>().alpha = 1;
            this.collisionAllArea.gameObject.SetActive(false);
            this.collisionBombArea.gameObject.SetActive(false);
            this.aimBomb.SetActive(false);
            this.throw_lbl.gameObject.SetActive(false);
            this.luckbar_bg_spr.gameObject.SetActive(false);
            this.mask.gameObject.SetActive(false);
            this.prop_303.gameObject.SetActive(false);
            this.prop_365.gameObject.SetActive(false);
            this.prop_368.gameObject.SetActive(false);
            this.throw_bg_spr.gameObject.SetActive(false);
            this.throw_lbl.gameObject.SetActive(false);
            this.time_lbl.gameObject.SetActive(false);
            this.miaozhun.gameObject.SetActive(false);
            this.prop_num.gameObject.SetActive(false);
            this.eff_luckbar.SetActive(false);
        }

        /// <summary>
        /// 显示
        /// </summary>
        public void Display(int iPropID, int iPropNum)
        {
            MusicManage.Play2DEffMusic("support/by_support_net");
            this.m_iPropId = iPropID;
            // This prop always gets a single shot, whatever count is passed in.
            if (iPropID == GameData.PropsVO.BOMB_368)
            {
                this.m_iPropNum = 1;
            }
            else
            {
                this.m_iPropNum = iPropNum;
            }
            this.m_iLeftPropNum = m_iPropNum;
            this.Init();
            // Ticks / 10000 gives milliseconds. The click lock in OnClick is measured from this
            // moment.
            m_displayTime = DateTime.UtcNow.Ticks / 10000;
            switch (iPropID)
            {
                case GameData.PropsVO.BOMB_365:
                case GameData.PropsVO.BOMB_368:
                // All four listed IDs start the same placement flow. The luck bar appears 0.7 s
                // later through MoveLuckBar.
                case 302:
                case 303:
                    this.HandleSelectBomb();
                    this.Invoke("MoveLuckBar", 0.7f);
                    break;
            }
            InsideMsgUtil.SendInsideMsg(SELECT_BOMB_BEGIN, null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
        }

        /// <summary>
        /// 不显示
        /// </summary>
        public void NoDisplay()
        {
            // Hide runs every 0.1 s and takes 0.1 off the alpha each time, so the fade lasts about
            // a second before the panel resets.
            this.InvokeRepeating("Hide", 0.1f, 0.1f);
        }

        void Update()
        {
            // This check runs every frame. It starts only after the last prop is used, whether by
            // clicks or by the countdown. SendUseProp throttles itself, so one queued position
            // goes out per 300 ms interval.
            if (this.m_queAimPos.Count > 0 && this.m_iLeftPropNum == 0)
            {
                this.CancelInvoke("DisplayThrowLeftTime");
                this.SendUseProp();
            }
        }

        /// <summary>
        /// 滑动升级
        /// </summary>
        private void MoveLuckBar()
        {
            this.collisionAllArea.gameObject.SetActive(true);
            this.luckbar_bg_spr.gameObject.SetActive(true);
            this.prop_num.gameObject.SetActive(true);
            this.prop_num.text = "x" + m_iLeftPropNum + "";
            switch (this.m_iPropId)
            {
                case GameData.PropsVO.BOMB_365:
                    this.prop_365.gameObject.SetActive(true);
                    break;
                case GameData.PropsVO.BOMB_368:
                    this.prop_368.gameObject.SetActive(true);
                    break;
            }
            Vector3 lPos = luckbar_bg_spr.transform.localPosition;
            // Fixed local y for the luck bar once it is shown. The icons and count label move with
            // it because Start made them its children.
            luckbar_bg_spr.transform.localPosition = new Vector3(lPos.x, 469, lPos.z);
        }

        /// <summary>
        /// 处理选择投放炸弹
        /// </summary>
        private void HandleSelectBomb()
        {
            this.mask.gameObject.SetActive(true);
            this.collisionBombArea.gameObject.SetActive(true);
            this.throw_bg_spr.gameObject.SetActive(true);
            this.throw_lbl.gameObject.SetActive(true);
            this.time_lbl.gameObject.SetActive(true);
            this.mask.gameObject.SetActive(true);
            switch (m_iPropId)
            {
                case GameData.PropsVO.BOMB_365:
                    this.throw_lbl.text = "请投放";
                    break;
                case GameData.PropsVO.BOMB_368:
                    this.throw_lbl.text = "请发射";
                    break;
            }
            this.aimBomb.SetActive(true);
            // The aiming frame starts as a dot, and m_aimBombFirstTween opens it.
            this.aimBomb.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
            iTween.ScaleTo(aimBomb, m_aimBombFirstTween);
            // Clicks are ignored for the first 1500 ms after Display.
            this.m_curLockTime = m_attackLockTime;
            // Counted down once per second by DisplayThrowLeftTime. The first tick comes one
            // second from now.
            this.m_throwLeftTime = 15;//投放炸弹倒时时间，满15秒自动投放
            this.time_lbl.text = this.m_throwLeftTime.ToString();
            this.CancelInvoke("DisplayThrowLeftTime");
            this.InvokeRepeating("DisplayThrowLeftTime", 1f, 1f);
        }

        protected override void OnClick(GameObject go)
        {
            long curTime = DateTime.UtcNow.Ticks / 10000;
            // Example: with m_curLockTime 1500, a click 1200 ms after Display is dropped and one
            // at 1600 ms is handled.
            if (curTime - m_displayTime < m_curLockTime)
            {
                return;
            }
            //==============投放炸弹碰撞容器===================
            if (go == collisionBombArea.gameObject)//投放炸弹
            {
                this.OnClickMusic();
                // A click only places a prop while at least one remains, so no more positions are
                // queued than the prop count.
                if (this.m_iPropId == GameData.PropsVO.BOMB_365 || this.m_iPropId == GameData.PropsVO.BOMB_368)
                {
                    if (m_iLeftPropNum > 0)
                    {
                        this.HandleBomb();
                    }
                }
            }
            //=================end===========================
        }

        /// <summary>
        /// 投放炸弹数据处理
        /// </summary>
        private void HandleBomb()
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);// 射线
            // The position comes from the world point hit by a ray from the mouse. A click that
            // hits no collider does nothing and does not use up a prop.
            if (!Physics.Raycast(ray, out hit)) return;
            //处理道具数据
            short sx = (short)(hit.point.x * propInternal);
            short sz = (short)(hit.point.z * propInternal);
            Vector2 pos = new Vector2(sx, sz);
            m_queAimPos.Enqueue(pos);
            GameObject aim = null;
            switch (m_iPropId)
            {
                case GameData.PropsVO.BOMB_365:
                    aim = GameObject.Instantiate(this.prop_365.gameObject) as GameObject;
                    aim.GetComponent<UISprite>().alpha = 0.5f;
                    break;
                case GameData.PropsVO.BOMB_368:
                    aim = GameObject.Instantiate(this.miaozhun.gameObject) as GameObject;
                    TweenRotation rotation = aim.GetComponent<TweenRotation>();
                    TweenScale scale = aim.GetComponent<TweenScale>();
                    rotation.ResetToBeginning();
                    rotation.PlayForward();
                    scale.ResetToBeginning();
                    scale.PlayForward();
                    break;
            }
            // The marker copies the prop's icon (half transparent) or the crosshair. For prop IDs
            // other than these two, aim stays null.
            aim.transform.parent = this.gameObject.transform;

            float centerX = Input.mousePosition.x - Screen.width / 2;
            float centerY = Input.mousePosition.y - Screen.height / 2;
            // Converts the mouse from screen pixels to panel units on a 720-unit-high scale.
            // Example: on a 1920×1080 screen, sy = 1.5, and a click at (1440, 540) gives centre
            // offsets (480, 0) and a local position of (320, 0).
            float sy = Screen.height / 720.0f;
            aim.transform.localPosition = new Vector3(centerX / sy, centerY / sy, 0);
            aim.transform.localScale = new Vector3(1, 1, 1);
            aim.SetActive(true);
            m_lisAim.Add(aim);
            this.m_iLeftPropNum--;
            if (m_iLeftPropNum > 0)
            {
                this.prop_num.text = "x" + m_iLeftPropNum;
            }
            else
            {
                this.prop_num.gameObject.SetActive(false);
            }
            if (this.m_iLeftPropNum == 0)
            {
                for (int i = 0; i < m_lisAim.Count; i++)
                {
                    if (m_iPropId == GameData.PropsVO.BOMB_368)
                    {
                        continue;
                    }
                }
                // Stamping the time here makes the first request in SendUseProp wait a full 300 ms
                // after the last placement.
                m_lastThrowTime = DateTime.UtcNow.Ticks / 10000;
            }
        }

        /// <summary>
        /// 发送请求
        /// </summary>
        private void SendUseProp()
        {
            long curTime = DateTime.UtcNow.Ticks / 10000;
            // At most one request per m_throwInternalTime (300 ms). Example: three queued
            // positions go out about 300, 600 and 900 ms after the last placement.
            if (curTime - m_lastThrowTime < m_throwInternalTime)
            {
                return;
            }
            m_lastThrowTime = curTime;

            Vector2 vec = this.m_queAimPos.Dequeue();
            UsePropReq req = new UsePropReq();
            req.cMsgType = (int)(ReqMsg.REQ_USE_PROP);
            // Puts the table number into the high four bits of the byte, leaving the low four bits
            // zero.
            req.cPosResult = (byte)(GDUtil.myPlay.m_iTableNumExtra << 4);
            req.iPropID = (ushort)this.m_iPropId;
            req.sExtraDataA = (short)vec.x;
            req.sExtraDataB = (short)vec.y;
            DispatcherUtil.SendMsg((int)ReqMsg.REQ_USE_PROP, req,(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            // The fade starts once the last queued position has been sent.
            if (this.m_queAimPos.Count == 0)
            {
                NoDisplay();
            }
        }

        /// <summary>
        /// 显示抛出炸弹倒时
        /// </summary>
        private void DisplayThrowLeftTime()
        {
            // The label is shown before the decrement, so it counts 15 down to 0. The auto-throw
            // happens on the tick after 0 is shown, about 16 s after HandleSelectBomb.
            time_lbl.text = m_throwLeftTime.ToString();
            m_throwLeftTime--;
            // When time runs out, the placed markers shrink to 80% over a second. Every remaining
            // prop is queued at a random position, so Update then sends them all and cancels this
            // countdown.
            if (m_throwLeftTime < 0)
            {
                for (int i = 0; i < m_lisAim.Count; i++)
                {
                    Hashtable ht = new Hashtable();
                    ht.Add("scale", m_lisAim[i].transform.localScale * 0.8f);
                    ht.Add("time", 1f);
                    iTween.ScaleTo(m_lisAim[i], ht);
                }
                //自动发射剩余炸弹
                m_lastThrowTime = DateTime.UtcNow.Ticks / 10000;
                while (m_iLeftPropNum > 0)
                {
                    // Random.Range on ints excludes the upper bound, so each coordinate lies in
                    // -300..299. These are the same hundredth units as HandleBomb uses, which is
                    // about ±3 world units.
                    Vector2 vec = new Vector2((short)UnityEngine.Random.Range(-300, 300), (short)UnityEngine.Random.Range(-300, 300));
                    m_queAimPos.Enqueue(vec);

                    m_iLeftPropNum--;
                }
                this.prop_num.gameObject.SetActive(false);
            }
            else
            {
                MusicManage.Play2DEffMusic("support/by_support_daoshun");
            }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <param name="sprite"></param>
        /// <returns></returns>
        private UISprite CopySprite(UISprite sprite)
        {
            // The clone is active and copies the source's parent, scale, rotation and position, so
            // it overlaps the original until moved.
            GameObject lobj = GameObject.Instantiate(sprite.gameObject) as GameObject;
            lobj.SetActive(true);
            lobj.transform.parent = sprite.transform.parent;
            lobj.transform.localScale = sprite.transform.localScale;
            lobj.transform.localRotation = sprite.transform.localRotation;
            lobj.transform.localPosition = sprite.transform.localPosition;
            return lobj.GetComponent<UISprite>();
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        private void Hide()
        {
            // Once fully faded, Init hides everything and restores alpha, and the markers are
            // destroyed. SELECT_BOMB_END is sent once, because the repeating call is cancelled
            // first.
            if (gameObject.GetComponent<UIPanel>().alpha <= 0)
            {
                this.Init();
                this.CancelInvoke("Hide");
                while (m_lisAim.Count > 0)
                {
                    Destroy(m_lisAim[0]);
                    m_lisAim.RemoveAt(0);
                }
                InsideMsgUtil.SendInsideMsg(SELECT_BOMB_END, null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
            else
            {
                gameObject.GetComponent<UIPanel>().alpha -= 0.1f;
            }
        }

        public void DoTweenCallBack(Hashtable hashParam)
        {
            // The type is read from the myoncompleteparam table set in Start: 0 chains the second
            // tween and 1 shows the prompt label.
            int iType = int.Parse(hashParam["type"].ToString());
            if (iType == 0)//缩放完毕
            {
                iTween.ScaleTo(aimBomb, m_aimBombSecondTween);
            }
            else if (iType == 1)
            {
                this.throw_lbl.gameObject.SetActive(true);
            }
            else if (iType == 3)
            {
            }
        }

        /// <summary>锁定时炮台到鱼之间现实连线
        /// 锁定时炮台到鱼之间现实连线
        /// </summary>
        /// <param name="gunPos"></param>
        /// <param name="aimFishPos"></param>
        public void ShowLockLine(Vector3 gunPos, Vector3 aimFishPos)
        {
            // The distance is taken in the x-y plane only. At one line per 50 units, a distance of
            // 230 gives n = 4.
            double num = Math.Sqrt((aimFishPos.y - gunPos.y) * (aimFishPos.y - gunPos.y) + (aimFishPos.x - gunPos.x) * (aimFishPos.x - gunPos.x));
            double step = 50;
            int n = (int)(num / step);//需要的线数

            // Past 11 lines, the count is capped. Example: a distance of 700 would need 14 lines
            // but shows 11.
            if (n > m_iListLockMaxNum)
            {
                n = m_iListLockMaxNum;
                step = num / m_iListLockMaxNum;
            }

            // When the two points share an x or a y, nothing changes, and lines from an earlier
            // call stay as they were.
            if (gunPos.x != aimFishPos.x && aimFishPos.y != gunPos.y)
            {
                // The span is split into n+1 equal parts so that no line sits on either endpoint.
                // Example: with n = 4 the lines land at 1/5 to 4/5 of the way.
                float x = (aimFishPos.x - gunPos.x) / (n+1);
                float y = (aimFishPos.y - gunPos.y) / (n+1);
                for (int i = 0; i < n; i++)
                {
                    m_lisLockLines[i].gameObject.SetActive(true);
                    m_lisLockLines[i].transform.localPosition = new Vector3(gunPos.x + x * (i + 1), gunPos.y + y * (i + 1), 0);
                }
                // Pooled lines beyond n are hidden, so a shorter distance than last time leaves no
                // stray lines.
                for (int i = n; i < m_iListLockMaxNum; i++)
                {
                    m_lisLockLines[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 隐藏显示的线
        /// </summary>
        public void HideShowLockLine()
        {
            // Checking the first line is enough, because ShowLockLine fills the pool from index 0,
            // so any visible line means index 0 is visible.
            if (this.m_lisLockLines[0].gameObject.activeSelf)
            {
                foreach (UISprite item in this.m_lisLockLines)
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
    }
}
