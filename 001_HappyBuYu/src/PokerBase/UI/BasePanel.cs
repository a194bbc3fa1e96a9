/*
 * Base MonoBehaviour for NGUI panels. On Start it binds public UI-typed fields to same-named child
 * components by reflection, and routes input events from those with a BoxCollider. It can also
 * build move, scale and alpha tweens from values returned by overridable Set*Tween hooks. m_status
 * drives a small state machine: EnterScene and LeaveScene play the tweens forward or in reverse
 * and mark each tween pending, and each tween's finish callback marks it done through CheckFinal.
 * CheckFinal completes the transition and deactivates the panel after leaving. Input reaches the
 * OnClick-style overrides and registered callbacks only while the panel is fully entered, and
 * Start must run before the scene methods because it creates the tweens and sets the starting
 * status.
 */
using UnityEngine;
using System.Reflection;

namespace PokerBase.UI
{
    public class BasePanel : MonoBehaviour
    {

        /// <summary>
        /// Every component under this GameObject, collected once in Start and searched by
        /// GameObject name when binding fields.
        /// </summary>
        private Component[] m_arrComponents;
        /// <summary>
        /// Public fields of the runtime subclass, since GetFields without binding flags returns
        /// only public members; non-public UI fields are never bound automatically.
        /// </summary>
        private FieldInfo[] m_arrFields;

        /// <summary>
        /// Invoked once after field binding in Start and before any tween is built, so m_status is
        /// still ALREADY_LEAVE_SCREEN when it runs; it must be registered before Start to fire.
        /// </summary>
        private InitFinalCallBack m_initCallBack;

        /// <summary>
        /// 注册鼠标点击事件的回调方法
        /// </summary>
        private UIEventListener.VoidDelegate m_mouseClickCallBack;
        /// <summary>
        /// 注册鼠标滑过事件的回调方法
        /// </summary>
        private UIEventListener.BoolDelegate m_mouseHoverCallBack;
        /// <summary>
        /// 鼠标长按事件回调
        /// </summary>
        private UIEventListener.BoolDelegate m_mousePressCallBack;
        /// <summary>
        /// 鼠标长按拖拽
        /// </summary>
        private UIEventListener.VectorDelegate m_mouseDragCallBack;
        /// <summary>
        /// 鼠标完成拖拽
        /// </summary>
        private UIEventListener.ObjectDelegate m_mouseDropCallBack;

        /// <summary>
        /// 整体控制缩放动画
        /// </summary>
        protected TweenScale m_tweenScale;
        /// <summary>
        /// 整体控制移动动画
        /// </summary>
        protected TweenPosition m_tweenPosition;
        /// <summary>
        /// 整体控制透明度动画
        /// </summary>
        protected TweenAlpha m_tweenAlpha;

        /// <summary>
        /// 缩放曲线
        /// </summary>
        protected AnimationCurve m_scaleCurve;

        /// <summary>
        /// 移动曲线
        /// </summary>
        protected AnimationCurve m_moveCurve;

        /// <summary>
        /// 透明度曲线
        /// </summary>
        protected AnimationCurve m_alphaCurve;

        /// <summary>
        /// 面板状态
        /// </summary>
        protected PanelStatus m_status = PanelStatus.ALREADY_LEAVE_SCREEN;

        /// <summary>
        /// 所有Move动画播放完成成
        /// </summary>
        private bool m_moveFinal = true;

        /// <summary>
        /// 所有Alpha动画播放完成
        /// </summary>
        private bool m_alphaFinal = true;

        /// <summary>
        /// 所有Scale动画播放完成
        /// </summary>
        private bool m_scaleFinal = true;

        /// <summary>
        /// 面板逻辑的接口方法
        /// </summary>
        protected virtual void OnClick(GameObject go) { }
        /// <summary>
        /// Subclass hooks run before the matching registered callback, and only while m_status is
        /// ALREADY_ENTER_SCREEN, as enforced in EventClick and its siblings.
        /// </summary>
        protected virtual void OnHover(GameObject go, bool bState) { }
        protected virtual void OnPress(GameObject go, bool state) { }
        protected virtual void OnDrag(GameObject go, Vector2 delta) { }
        protected virtual void OnDrop(GameObject go, GameObject draggedObject) { }

        /// <summary>
        /// Return true to create the move tween. The offsets are added to the current local
        /// position to get the start point, so offsetX = -500 at (0,0,0) slides in from (-500,0,0).
        /// duration and method are shared refs passed to all three hooks in move, scale, alpha
        /// order, so a value set here becomes the default the later hooks see.
        /// </summary>
        protected virtual bool SetMoveTween(ref float offsetX, ref float offsetY, ref float duration, ref UITweener.Method method)
        {
            return false;
        }

        /// <summary>
        /// Return true to add a TweenAlpha from startAlpha to endAlpha; the defaults of 1 to 1 give
        /// no visible change.
        /// </summary>
        protected virtual bool SetAlphaTween(ref float startAlpha, ref float endAlpha, ref float duration, ref UITweener.Method method)
        {
            return false;
        }

        /// <summary>
        /// Return true to add a TweenScale that grows from (scaleX, scaleY, 0) to the scale the
        /// panel has when Start runs; the defaults of 1 keep x and y unchanged.
        /// </summary>
        protected virtual bool SetScaleTween(ref float scaleX, ref float scaleY, ref float duration, ref UITweener.Method method)
        {
            return false;
        }
        

        /// <summary>
        /// Virtual, so a subclass that overrides it must call base.Start() or no fields are bound
        /// and no tweens exist.
        /// </summary>
        public virtual void Start()
        {
            //遍历当前组件
            m_arrComponents = this.gameObject.GetComponentsInChildren<Component>();
            //当前对象所有成员变量
            m_arrFields = this.GetType().GetFields();

            //以UI打头的成员变量，没有赋值的赋值，
            for (int i = 0; i < m_arrFields.Length; i++)
            {
                // Only fields whose type name begins with UI, such as NGUI widget types, are
                // considered.
                if (m_arrFields[i].FieldType.Name.Substring(0, 2) != "UI")
                    continue;

                // Fields already assigned, for example in the Inspector, are left as they are and
                // also skip the event hookup below.
                if (m_arrFields[i].GetValue(this) != null)
                    continue;

                //寻找对应的组件赋值
                for (int j = 0; j < m_arrComponents.Length; j++)
                {
                    // A match needs the child GameObject's name to equal the field name and the
                    // component type to equal the field type exactly; a subclass does not match,
                    // and the first match in hierarchy order wins.
                    if (m_arrFields[i].Name == m_arrComponents[j].name && m_arrFields[i].FieldType == m_arrComponents[j].GetType())
                    {
                        m_arrFields[i].SetValue(this, m_arrComponents[j]);
                        break;
                    }
                }

                //UI组件添加碰撞器事件，光标事件
                MonoBehaviour mono = m_arrFields[i].GetValue(this) as MonoBehaviour;
                if (mono == null)
                    continue;

                // Only widgets whose GameObject has a BoxCollider get click, hover, press, drag
                // and drop routed to this panel.
                if (mono.gameObject.GetComponent<BoxCollider>() != null)
                {
                    AddClick(mono.gameObject);
                }
            }

            // Runs after binding so the callback can already read the bound fields.
            if (m_initCallBack != null)
            {
                m_initCallBack(this);
            }

            //面板位移方式
            float offsetX = 0;
            float offsetY = 0;

            //缩放方式 默认直接出现
            float scaleX = 1f;
            float scaleY = 1f;

            float alphaStart = 1f;
            float alphaEnd = 1f;
            //动画时长 （对Move 对Scale都有效果）
            float duration = 1f;
            //动画类型 动画类型是与AnimationCurve动画排斥，只能设置一个。如果有AnimationCurve动画则会使用AnimationCurve动画
            UITweener.Method method = UITweener.Method.Linear;

            #region 设置移动动画
            // The tween is created disabled and the panel is moved to its start point now, so it
            // sits away from its resting place until it is played. callWhenFinished names the
            // method invoked on eventReceiver when the tween ends.
            if (SetMoveTween(ref offsetX, ref offsetY, ref duration, ref method))
            {
                Vector3 temp = this.gameObject.transform.localPosition;
                m_tweenPosition = this.gameObject.AddComponent<TweenPosition>();
                m_tweenPosition.from = new Vector3(temp.x + offsetX, temp.y + offsetY, temp.z);
                m_tweenPosition.to = temp;
                m_tweenPosition.duration = duration;
                m_tweenPosition.method = method;
                m_tweenPosition.enabled = false;
                m_tweenPosition.eventReceiver = this.gameObject;
                m_tweenPosition.callWhenFinished = "CallMoveTween";

                m_tweenPosition.ResetToBeginning();
                this.gameObject.transform.localPosition = m_tweenPosition.from;
            }
            #endregion

            #region 设置缩放动画
            if (SetScaleTween(ref scaleX, ref scaleY, ref duration, ref method))
            {
                m_tweenScale = this.gameObject.AddComponent<TweenScale>();
                // The start scale has z = 0, not 1.
                m_tweenScale.from = new Vector3(scaleX, scaleY, 0);
                m_tweenScale.to = this.gameObject.transform.localScale;
                m_tweenScale.duration = duration;
                m_tweenScale.method = method;
                // The default curve rises past 1 (1.06 at time 0.433) before settling at 1, so the
                // panel overshoots its final size and then settles.
                m_tweenScale.animationCurve = getScaleCurve();
                m_tweenScale.enabled = false;
                m_tweenScale.eventReceiver = this.gameObject;
                m_tweenScale.callWhenFinished = "CallScaleTween";

                m_tweenScale.ResetToBeginning();
                this.gameObject.transform.localScale = m_tweenScale.from;
            }
            #endregion

            #region 设置透明度动画
            if (SetAlphaTween(ref alphaStart, ref alphaEnd, ref duration, ref method))
            {
                m_tweenAlpha = this.gameObject.AddComponent<TweenAlpha>();
                m_tweenAlpha.from = alphaStart;
                m_tweenAlpha.to = alphaEnd;
                m_tweenAlpha.duration = duration;
                m_tweenAlpha.method = method;
                m_tweenAlpha.enabled = false;
                // Setting value applies the start alpha at once, matching how position and scale
                // were jumped to their start values above.
                m_tweenAlpha.value = alphaStart;
                m_tweenAlpha.eventReceiver = this.gameObject;
                m_tweenAlpha.callWhenFinished = "CallAlphaTween";
                m_tweenAlpha.animationCurve = getAlphaCurve();
                m_tweenAlpha.ResetToBeginning();
            }
            #endregion

            // A panel without any tween counts as entered immediately; one with tweens stays
            // ALREADY_LEAVE_SCREEN and ignores input until EnterScene or FleetingEnterScene.
            if (m_tweenPosition == null && m_tweenScale == null && m_tweenAlpha == null)
            {
                m_status = PanelStatus.ALREADY_ENTER_SCREEN;
            }
        }

        /// <summary>
        /// 注册初始化完成回调函数
        /// </summary>
        public void registerStartFinal(InitFinalCallBack initCallBack)
        {
            m_initCallBack = initCallBack;
        }

        /// <summary>
        /// 注册鼠标点击事件回调函数
        /// </summary>
        public void registerMouseClick(UIEventListener.VoidDelegate mouseClickCallBack)
        {
            // Each register method replaces the previous callback rather than adding to it, so
            // only the last one registered is called.
            m_mouseClickCallBack = mouseClickCallBack;
        }

        /// <summary>
        /// 注册光标滑过事件回调函数
        /// </summary>
        public void registerMouseHover(UIEventListener.BoolDelegate mouseHoverCallBack)
        {
            m_mouseHoverCallBack = mouseHoverCallBack;
        }
        /// <summary>
        /// 注册长按事件回调函数
        /// </summary>
        /// <param name="mousePressCallBack"></param>
        public void RegisterEventPressCallBack(UIEventListener.BoolDelegate mousePressCallBack)
        {
            m_mousePressCallBack = mousePressCallBack;
        }
        /// <summary>
        /// 注册拖拽事件回调函数
        /// </summary>
        /// <param name="mouseDragCallBack"></param>
        public void RegisterEventDragCallBack(UIEventListener.VectorDelegate mouseDragCallBack)
        {
            m_mouseDragCallBack = mouseDragCallBack;
        }
        /// <summary>
        /// 注册拖拽完成事件回调函数
        /// </summary>
        /// <param name="mouseDropCallBack"></param>
        public void RegisterEventDropCallBack(UIEventListener.ObjectDelegate mouseDropCallBack)
        {
            m_mouseDropCallBack = mouseDropCallBack;
        }
        /// <summary>
        /// 播放动画
        /// </summary>
        public void startTween()
        {
            // Restarts every existing tween forward and activates the panel without touching
            // m_status or the done flags, so when these tweens finish CheckFinal changes nothing
            // unless a transition is in progress.
            if (m_tweenScale != null)
            {
                m_tweenScale.ResetToBeginning();
                m_tweenScale.Play(true);
            }
            if (m_tweenPosition != null)
            {
                m_tweenPosition.ResetToBeginning();
                m_tweenPosition.Play(true);
            }
            if (m_tweenAlpha != null)
            {
                m_tweenAlpha.ResetToBeginning();
                m_tweenAlpha.Play(true);
            }

            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// 进入场景
        /// </summary>
        public void EnterScene()
        {
            // Only a fully left panel can enter; calls while entering, leaving or already entered
            // are ignored.
            if (m_status != PanelStatus.ALREADY_LEAVE_SCREEN)
                return;

            this.gameObject.SetActive(true);
            m_status = PanelStatus.ENTERING_SCREEN;

            // Flags start true and are cleared only for tweens that exist, so CheckFinal waits for
            // exactly the tweens this panel has.
            m_moveFinal = true;
            m_alphaFinal = true;
            m_scaleFinal = true;
            if (m_tweenScale != null)
            {
                m_scaleFinal = false;
                m_tweenScale.PlayForward();
            }
            if (m_tweenPosition != null)
            {
                m_moveFinal = false;
                m_tweenPosition.PlayForward();
            }
            if (m_tweenAlpha != null)
            {
                m_alphaFinal = false;
                m_tweenAlpha.PlayForward();
            }
        }

        /// <summary>
        /// 离开场景
        /// </summary>
        public void LeaveScene()
        {
            // Only a fully entered panel can leave; it stays active while the reversed tweens run
            // and is deactivated in CheckFinal once all have finished.
            if (m_status != PanelStatus.ALREADY_ENTER_SCREEN)
                return;

            this.gameObject.SetActive(true);
            m_status = PanelStatus.LEAVEING_SCREEN;

            m_moveFinal = true;
            m_alphaFinal = true;
            m_scaleFinal = true;
            if (m_tweenScale != null)
            {
                m_tweenScale.PlayReverse();
                m_scaleFinal = false;
            }
            if (m_tweenPosition != null)
            {
                m_tweenPosition.PlayReverse();
                m_moveFinal = false;
            }
            if (m_tweenAlpha != null)
            {
                m_tweenAlpha.PlayReverse();
                m_alphaFinal = false;
            }
        }

        /// <summary>
        /// 立即进入场景
        /// </summary>
        public void FleetingEnterScene()
        {
            if (m_status != PanelStatus.ALREADY_LEAVE_SCREEN)
                return;

            // No animation plays: the panel is placed at each tween's end values and marked
            // entered at once, without any finish callback or CheckFinal.
            this.gameObject.SetActive(true);
            m_status = PanelStatus.ALREADY_ENTER_SCREEN;

            m_moveFinal = true;
            m_alphaFinal = true;
            m_scaleFinal = true;
            if (m_tweenScale != null)
            {
                m_scaleFinal = false;
                this.gameObject.transform.localScale = m_tweenScale.to;
            }
            if (m_tweenPosition != null)
            {
                m_moveFinal = false;
                this.gameObject.transform.localPosition = m_tweenPosition.to;
            }
            if (m_tweenAlpha != null)
            {
                m_alphaFinal = false;
                // Requires a UIPanel on this GameObject; the end alpha is written to it directly
                // instead of through the tween.
                this.gameObject.GetComponent<UIPanel>().alpha = m_tweenAlpha.to;
            }
        }

        /// <summary>
        /// 立即离开场景
        /// </summary>
        public void FleetingLeaveScene()
        {
            if (m_status != PanelStatus.ALREADY_ENTER_SCREEN)
                return;

            // Deactivates and marks the panel left immediately, then rewinds each tween for the
            // next entry.
            this.gameObject.SetActive(false);
            m_status = PanelStatus.ALREADY_LEAVE_SCREEN;

            m_moveFinal = true;
            m_alphaFinal = true;
            m_scaleFinal = true;
            if (m_tweenScale != null)
            {
                m_tweenScale.ResetToBeginning();
                m_scaleFinal = false;
            }
            if (m_tweenPosition != null)
            {
                m_tweenPosition.ResetToBeginning();
                m_moveFinal = false;
            }
            if (m_tweenAlpha != null)
            {
                m_tweenAlpha.ResetToBeginning();
                m_alphaFinal = false;
            }
        }
        /// <summary>
        /// 重写该方法重置缩放曲线
        /// </summary>
        protected virtual AnimationCurve getScaleCurve()
        {
            // Also caches the curve in m_scaleCurve. The curve maps tween time from 0 to 1 onto
            // progress, and values above 1 push the scale past its target.
            return m_scaleCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0, 0), new Keyframe(0.433f, 1.06f), new Keyframe(0.732f, 1.014f), new Keyframe(0.88f, 1.001f), new Keyframe(1, 1) });
        }

        /// <summary>
        /// 重写该方法重置透明动画曲线
        /// </summary>
        protected virtual AnimationCurve getAlphaCurve()
        {
            // Null by default; an override may return a curve for the alpha tween.
            return null;
        }

        /// <summary>
        /// 移动动画结束回调方法
        /// </summary>
        /// <param name="tweenPosition"></param>
        protected virtual void CallMoveTween(TweenPosition tweenPosition)
        {
            // Each finish callback marks its own tween done and lets CheckFinal decide whether the
            // whole transition is over; an override that skips the base call leaves the panel
            // stuck in ENTERING_SCREEN or LEAVEING_SCREEN.
            m_moveFinal = true;
            CheckFinal();
        }

        /// <summary>
        /// 缩放动画结束回调方法
        /// </summary>
        /// <param name="tweenScale"></param>
        protected virtual void CallScaleTween(TweenScale tweenScale)
        {
            m_scaleFinal = true;
            CheckFinal();
        }

        /// <summary>
        /// 透明度动画结束回调方法
        /// </summary>
        /// <param name="tweenAlpha"></param>
        protected virtual void CallAlphaTween(TweenAlpha tweenAlpha)
        {
            m_alphaFinal = true;
            CheckFinal();
        }

        /// <summary>
        /// 检查动画是否播放完成
        /// </summary>
        private void CheckFinal()
        {
            // Acts only when every tween of the transition has finished, and only in
            // ENTERING_SCREEN or LEAVEING_SCREEN. Example: with scale and alpha tweens, the first
            // finish leaves one flag false and nothing happens; the second moves the panel to the
            // settled state.
            if (m_moveFinal && m_scaleFinal && m_alphaFinal)
            {
                if (m_status == PanelStatus.ENTERING_SCREEN)
                {
                    m_status = PanelStatus.ALREADY_ENTER_SCREEN;
                }
                if (m_status == PanelStatus.LEAVEING_SCREEN)
                {
                    m_status = PanelStatus.ALREADY_LEAVE_SCREEN;
                    this.gameObject.SetActive(false);
                }
            }
        }

        public void OnClickMusic()
        {
            // The click sound is chosen by the loaded scene name; in any other scene no sound
            // plays.
            if (Application.loadedLevelName == "Lobby" || Application.loadedLevelName == "NewLobby")
            {
                PokerCommon.Music.MusicManage.Play2DEffMusic("btn/by_clickPanel");
            }
            else if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "NewGame")
            {
                PokerCommon.Music.MusicManage.Play2DEffMusic("btn/by_btn_1");
            }
        }

        /// <summary>
        /// 将其它GameObject设置点击事件
        /// </summary>
        /// <param name="gameObject"></param>
        public void AddClick(GameObject gameObject)
        {
            // Assigning the five delegates replaces whatever handlers this listener had, so the
            // GameObject then reports only to this panel.
            if (gameObject.GetComponent<UIEventListener>() == null)
            {
                gameObject.AddComponent<UIEventListener>();
            }
            UIEventListener.Get(gameObject).onClick = EventClick;
            UIEventListener.Get(gameObject).onHover = EventHover;
            UIEventListener.Get(gameObject).onPress = EventPress;
            UIEventListener.Get(gameObject).onDrag = EventDrag;
            UIEventListener.Get(gameObject).onDrop = EventDrop;
        }

        /// <summary>
        /// 回调方法
        /// </summary>
        /// <param name="go"></param>
        private void EventClick(GameObject go)
        {
            // Input is dropped unless the panel is fully entered, so clicks during enter or leave
            // animations do nothing; the override runs before the registered callback.
            if (m_status != PanelStatus.ALREADY_ENTER_SCREEN)
                return;

            OnClick(go);
            if (m_mouseClickCallBack != null)
            {
                m_mouseClickCallBack(go);
            }
        }

        /// <summary>
        /// 回调方法
        /// </summary>
        /// <param name="go"></param>
        /// <param name="state"></param>
        private void EventHover(GameObject go, bool state)
        {
            if (m_status != PanelStatus.ALREADY_ENTER_SCREEN)
                return;

            OnHover(go, state);
            if (m_mouseHoverCallBack != null)
            {
                m_mouseHoverCallBack(go, state);
            }
        }

        /// <summary>
        /// 长按回调方法
        /// </summary>
        /// <param name="go"></param>
        /// <param name="state"></param>
        private void EventPress(GameObject go, bool state)
        {
            if (m_status != PanelStatus.ALREADY_ENTER_SCREEN)
                return;

            OnPress(go, state);
            if (m_mousePressCallBack != null)
            {
                m_mousePressCallBack(go, state);
            }
        }

        /// <summary>
        /// 拖拽事件回调
        /// </summary>
        /// <param name="go"></param>
        /// <param name="delta"></param>
        private void EventDrag(GameObject go, Vector2 delta)
        {
            // Same gating as EventClick, so drag deltas that arrive during an animation are
            // discarded.
            if (m_status != PanelStatus.ALREADY_ENTER_SCREEN)
                return;

            OnDrag(go, delta);
            if (m_mouseDragCallBack != null)
            {
                m_mouseDragCallBack(go, delta);
            }
        }

        /// <summary>
        /// 完成拖拽回调
        /// </summary>
        /// <param name="go"></param>
        /// <param name="draggedObject"></param>
        private void EventDrop(GameObject go, GameObject draggedObject)
        {
            if (m_status != PanelStatus.ALREADY_ENTER_SCREEN)
                return;

            OnDrop(go, draggedObject);
            if (m_mouseDropCallBack != null)
            {
                m_mouseDropCallBack(go, draggedObject);
            }
        }

        /// <summary>
        /// The panel moves from ALREADY_LEAVE_SCREEN to ENTERING_SCREEN to ALREADY_ENTER_SCREEN to
        /// LEAVEING_SCREEN and back, while the Fleeting methods jump between the two settled states
        /// directly.
        /// </summary>
        public enum PanelStatus
        {
            ENTERING_SCREEN,
            ALREADY_ENTER_SCREEN,
            LEAVEING_SCREEN,
            ALREADY_LEAVE_SCREEN,
            GENERAL
        }
    }
}
