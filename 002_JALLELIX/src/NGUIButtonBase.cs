/*
 * Turns NGUI touch messages on a collider into a button life cycle. OnPress, the OnDrag family and
 * OnClick arrive from NGUI, pass the global PermitButton switch and the per-button Enable flag,
 * and are routed into virtual *Event methods that subclasses extend to fire the callback
 * delegates. ButtonClear resets the per-press state (state, hold timer, drag total, flick latch,
 * drag-out target) on each press. Update advances that state for long presses. OnDragEnd and
 * OnPress(false) read it to decide whether a lift counts as a release or a cancel. Callers
 * register handlers through the Set*Event methods, which chain onto the existing delegates rather
 * than replace them.
 */
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// Collider, Enable and SetAutoAdjust all read this BoxCollider2D, so the attribute guarantees
    /// one is present on the object.
    /// </summary>
    [RequireComponent(typeof(BoxCollider2D))]
    public abstract class NGUIButtonBase : JallelixBehaviour
    {
        /// <summary>
        /// Default flick threshold for SetFlickEvent. It is compared with the delta of a single
        /// OnDrag call, not with the drag total.
        /// </summary>
        private const float FLICK_DEFAULT_SPEED = 20f;

        #region サウンド定数
        /// <summary>
        /// Sound cue ids. TapSEID returns tapSEID only while customTapSE is None. The subclasses
        /// here play these cues on release, hold and flick.
        /// </summary>
        protected int tapSEID = AtomCueList.BGM_SE_VC.SE_MENU_ENTER;
        protected int flickSEID = AtomCueList.BGM_SE_VC.SE_MENU_FLICK;
        #endregion

        #region インスペクタ変数定義
        [Header("ボタンの有効フラグ")]
        [SerializeField]
        bool enable = true;
        /// <summary>
        /// When false, Update never advances the long-press timer. SetTapEvent turns it on when a
        /// hold callback is given.
        /// </summary>
        [Header("長押し有効フラグ")]
        [SerializeField]
        bool hold = false;
        /// <summary>
        /// SetAutoAdjust applies this in Awake and again in OnValidate whenever the inspector
        /// changes.
        /// </summary>
        [Header("コライダの自動アジャストフラグ")]
        [SerializeField]
        bool colliderAutoAdjust = true;
        /// <summary>
        /// When true, leaving the button keeps the drag handler attached, and OnDragEnd always
        /// marks the lift as a release.
        /// </summary>
        [Header("ドラッグアウト無視フラグ")]
        [SerializeField]
        bool ignoreDragOut = false;
        [Header("タップ音ならすか？")]
        [SerializeField]
        bool isSePlay = true;
        /// <summary>
        /// Any value other than None overrides tapSEID, and its enum value is used directly as the
        /// cue id.
        /// </summary>
        [Header("タップ音変更")]
        [SerializeField]
        private ButtonSEType customTapSE = ButtonSEType.None;
        [SerializeField]
        [Header("確認用")]
        BUTTON_STATE state = BUTTON_STATE.NONE;
        #endregion

        /// <summary>
        /// Seconds the current press has stayed in HOLD. Update compares this against HOLD_TIME.
        /// </summary>
        float holdTime = 0f;
        /// <summary>
        /// Set once the long press has fired. It stops further hold events and makes ClickEvent
        /// return false until the next press clears it.
        /// </summary>
        bool establishHold = false;
        /// <summary>
        /// Chooses ReleaseEvent (true) or CancelEvent (false) when the finger lifts. OnDragEnd sets
        /// it, and ButtonClear resets it to true.
        /// </summary>
        bool establishRelease = true;
        BoxCollider2D boxCollider2D;

        /// <summary>
        /// Flick settings accumulate through SetFlickEvent and are not reset by ButtonClear.
        /// isFlick latches, so flick checks stop after the first OnDrag call that produced one.
        /// </summary>
        FLICK_TYPE flickType = FLICK_TYPE.NONE;
        float flickAmount = 0f;
        bool isFlick = false;

        private readonly float HOLD_TIME = 1.0f;

        /// <summary>
        /// The object under the touch at the first drag-out of this press. OnDragEnd treats the
        /// lift as a release only when this is the button's own GameObject.
        /// </summary>
        GameObject dragOutObject = null;

        #region タップイベント用デリゲートオブジェクト定義
        /// <summary>
        /// Each delegate starts as an empty lambda, so subclasses can invoke it without a null
        /// check. The Set*Event methods add to it with +.
        /// </summary>
        protected System.Action<GameObject> OnClickEvent = (GameObject a) => { };
        protected System.Action<GameObject> OnPressEvent = (GameObject a) => { };
        protected System.Action<GameObject> OnReleaseEvent = (GameObject a) => { };
        protected System.Action<GameObject> OnHoldEvent = (GameObject a) => { };
        protected System.Action<GameObject, Vector2> OnDragEvent = (GameObject a, Vector2 b) => { };
        protected System.Action<GameObject> OnDragOutEvent = (GameObject a) => { };
        protected System.Action<GameObject, FLICK_DIRECTION> OnFlickEvent = (GameObject a, FLICK_DIRECTION b) => { };
        protected System.Action<GameObject> OnCancelEvent = (GameObject a) => { };
        #endregion

        #region プロパティー
        public bool Enable
        {
            get
            {
                return enable;
            }
            set
            {
                enable = value;
                // Disabling the button also disables its collider, so raycasts no longer hit it.
                Collider.enabled = value;
            }
        }
        public bool Hold
        {
            get
            {
                return hold;
            }
            protected set
            {
                hold = value;
            }
        }
        public BUTTON_STATE State
        {
            get
            {
                return this.state;
            }

            protected set
            {
                this.state = value;
            }
        }
        public Vector2 DragDelta
        {
            get;
            protected set;
        }
        public System.Object Tag
        {
            get;
            set;
        }

        public int TapSEID
        {
            get
            {
                if (customTapSE == ButtonSEType.None)
                {
                    return tapSEID;
                }
                else
                {
                    return (int)customTapSE;
                }
            }
            set
            {
                // Setting a cue id also clears customTapSE; otherwise the inspector override would
                // keep hiding the new value.
                tapSEID = value;
                customTapSE = ButtonSEType.None;
            }
        }

        public int FlickSEID
        {
            get { return flickSEID; }
            set { flickSEID = value; }
        }

        public bool IsSePlay
        {
            get
            {
                return isSePlay;
            }

            set
            {
                isSePlay = value;
            }
        }

        private BoxCollider2D Collider
        {
            get
            {
                // Fetched on first use and cached, so OnValidate and the Enable setter need no
                // earlier setup.
                return this.boxCollider2D ?? (this.boxCollider2D = gameObject.GetComponent<BoxCollider2D>());
            }
        }
        #endregion

        #region システムメソッド
        protected override void Awake()
        {
            base.Awake();
            SetAutoAdjust(colliderAutoAdjust);
            // Starts from a clean per-press state even before the first touch.
            ButtonClear();
        }
        protected override void Start()
        {
            base.Start();
        }
        protected override void Update()
        {
            base.Update();
            // BEGAN lasts exactly one Update after PressEvent and then becomes HOLD, which is the
            // state the hold timer counts in.
            if (state == BUTTON_STATE.BEGAN)
            {
                state = BUTTON_STATE.HOLD;
            }
            // Example at 60 fps: deltaTime is about 0.0167, so holdTime passes 1.0 on roughly the
            // 61st frame in HOLD and HoldEvent fires once. Any other state, such as ENDED after a
            // drag-out, resets the timer.
            if (Hold && !establishHold)
            {
                if (state == BUTTON_STATE.HOLD)
                {
                    holdTime += Time.deltaTime;
                    if (holdTime > HOLD_TIME)
                    {
                        HoldEvent(gameObject);
                    }
                }
                else
                {
                    holdTime = 0f;
                }
            }
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Dropping the delegates releases the callers' handlers when the button is destroyed.
            OnClickEvent = null;
            OnPressEvent = null;
            OnReleaseEvent = null;
            OnHoldEvent = null;
            OnDragEvent = null;
            OnDragOutEvent = null;
            OnFlickEvent = null;
            OnCancelEvent = null;
        }
        protected virtual void OnValidate()
        {
            SetAutoAdjust(colliderAutoAdjust);
        }
        #endregion

        #region タップイベントメソッド
        protected virtual bool PressEvent(GameObject _sender)
        {
            // Every press starts with the hold timer, drag total, flick latch and drag-out target
            // cleared.
            ButtonClear();
            state = BUTTON_STATE.BEGAN;
            return true;
        }
        protected virtual bool ReleaseEvent(GameObject _sender)
        {
            state = BUTTON_STATE.ENDED;
            return true;
        }
        protected virtual bool CancelEvent(GameObject _sender)
        {
            state = BUTTON_STATE.ENDED;
            return true;
        }
        protected virtual bool ClickEvent(GameObject _sender)
        {
            // A press that already produced a hold event does not also count as a click.
            // Subclasses stop when this returns false.
            if (establishHold)
            {
                return false;
            }
            return true;
        }
        protected virtual bool HoldEvent(GameObject _sender)
        {
            // Marks the hold as done and ends the press, so Update stops counting and the later
            // click is suppressed.
            establishHold = true;
            state = BUTTON_STATE.ENDED;
            return true;
        }
        protected virtual bool DragEvent(GameObject _sender, Vector2 _delta)
        {
            return true;
        }
        protected virtual bool DragOutEvent(GameObject _sender)
        {
            return true;
        }
        protected virtual bool DragOverEvent(GameObject _sender)
        {
            return true;
        }
        protected virtual bool FlickEvent(GameObject _sender, FLICK_DIRECTION _dir)
        {
            return true;
        }
        #endregion

        #region NGUIイベントメソッド
        void OnPress(bool _on_press)
        {
            // Every NGUI handler first checks the static PermitButton switch, which all buttons
            // share, and then this button's Enable flag.
            if (!permitButton) return;
            if (!Enable) return;
            if (_on_press)
            {
                PressEvent(gameObject);
            }
            else
            {
                // The choice between release and cancel uses establishRelease as last set by
                // OnDragEnd or ButtonClear.
                if (establishRelease)
                {
                    ReleaseEvent(gameObject);
                }
                else
                {
                    CancelEvent(gameObject);
                }
            }
        }
        void OnDrag(Vector2 _delta)
        {
            if (!permitButton) return;
            if (!Enable) return;
            // DragDelta is the running total since OnDragStart, and drag handlers receive that
            // total, not the single step.
            DragDelta += _delta;
            if (onDragHandler != null)
            {
                onDragHandler(gameObject, DragDelta);
            }

            // Flick detection uses only this call's _delta. Example with flickAmount 20: a step of
            // (25, 3) fires RIGHT, (-25, 3) fires LEFT and (10, 10) fires nothing. With both flags
            // set, a step of (25, 30) fires RIGHT and UP in the same call.
            if (OnFlickEvent != null && !isFlick)
            {
                if ((flickType & FLICK_TYPE.HORIZON) != FLICK_TYPE.NONE)
                {
                    if (_delta.x > flickAmount)
                    {
                        isFlick = true;
                        FlickEvent(gameObject, FLICK_DIRECTION.RIGHT);
                    }
                    else if (_delta.x < -flickAmount)
                    {
                        isFlick = true;
                        FlickEvent(gameObject, FLICK_DIRECTION.LEFT);
                    }
                }
                if ((flickType & FLICK_TYPE.VERTICAL) != FLICK_TYPE.NONE)
                {
                    if (_delta.y > flickAmount)
                    {
                        isFlick = true;
                        FlickEvent(gameObject, FLICK_DIRECTION.UP);
                    }
                    else if (_delta.y < -flickAmount)
                    {
                        isFlick = true;
                        FlickEvent(gameObject, FLICK_DIRECTION.DOWN);
                    }
                }
            }
        }
        void OnDragStart()
        {
            if (!permitButton) return;
            if (!Enable) return;
            // The handler is attached for each drag and removed again by OnDragEnd, or by
            // OnDragOut unless ignoreDragOut is set.
            onDragHandler += DragEvent;
            DragDelta = Vector2.zero;
        }
        void OnDragOver(GameObject go)
        {
            if (!permitButton) return;
            if (!Enable) return;
            DragOverEvent(gameObject);
        }
        void OnDragOut(GameObject go)
        {
            if (!permitButton) return;
            if (!Enable) return;
            if (!ignoreDragOut)
            {
                if (onDragHandler != null)
                {
                    onDragHandler -= DragEvent;
                }
            }
            // Ending the state stops the long-press timer as soon as the finger leaves.
            state = BUTTON_STATE.ENDED;
            // Only the first drag-out of a press is recorded; ButtonClear resets it on the next
            // press.
            dragOutObject = dragOutObject ?? UICamera.currentTouch.current;

            DragOutEvent(gameObject);
        }
        void OnDragEnd()
        {
            if (!permitButton) return;
            if (!Enable) return;
            if (onDragHandler != null)
            {
                onDragHandler -= DragEvent;
            }
            // Without a recorded drag-out, dragOutObject is null, so the comparison fails and the
            // lift is handled as a cancel unless ignoreDragOut is set.
            if (ignoreDragOut)
            {
                establishRelease = true;
            }
            else
            {
                if (gameObject == dragOutObject)
                {
                    establishRelease = true;
                }
                else
                {
                    establishRelease = false;
                }
            }
        }
        void OnClick()
        {
            if (!permitButton) return;
            if (!Enable) return;
            ClickEvent(gameObject);
        }
        #endregion


        protected void ButtonClear()
        {
            holdTime = 0f;
            establishHold = false;
            establishRelease = true;
            this.State = BUTTON_STATE.NONE;
            DragDelta = Vector2.zero;
            isFlick = false;
            dragOutObject = null;
        }

        /// <summary>
        /// Static, so one switch blocks or allows input on every button at once.
        /// </summary>
        private static bool permitButton = true;
        public static bool PermitButton
        {
            get
            {
                return permitButton;
            }
            set
            {
                permitButton = value;
            }
        }

        public void ClearTapEvent(bool _release = true, bool _press = false, bool _hold = false, bool _cancel = false)
        {
            // Assigning null replaces the whole chain of the chosen kind, including the default
            // empty lambda.
            if (_release)
            {
                OnReleaseEvent = null;
            }
            if (_press)
            {
                OnPressEvent = null;
            }
            if (_hold)
            {
                OnHoldEvent = null;
            }
            if (_cancel)
            {
                OnCancelEvent = null;
            }
        }

        public void SetTapEvent(System.Action<GameObject> _release, System.Action<GameObject> _press = null, System.Action<GameObject> _hold = null, System.Action<GameObject> _cancel = null)
        {
            // The release handler is always chained; the others are chained only when given. A
            // hold handler also turns on Hold, so Update starts timing long presses.
            OnReleaseEvent = OnReleaseEvent + _release;
            if(_press != null)
            {
                OnPressEvent = OnPressEvent + _press;
            }
            if(_hold != null)
            {
                OnHoldEvent = OnHoldEvent + _hold;
                Hold = true;
            }
            if(_cancel != null)
            {
                OnCancelEvent = OnCancelEvent + _cancel;
            }
        }
        public void SetFlickEvent(System.Action<GameObject, FLICK_DIRECTION> _flick, FLICK_TYPE _type, float _amount = FLICK_DEFAULT_SPEED)
        {
            // Directions are OR-ed and the threshold is summed, so two calls with the default
            // amount leave flickAmount at 40.
            OnFlickEvent = OnFlickEvent + _flick;
            flickType |= _type;
            flickAmount += _amount;
        }
        public void SetDragEvent(System.Action<GameObject, Vector2> _drag, System.Action<GameObject> _press = null, System.Action<GameObject> _release = null, System.Action<GameObject> _cancel = null)
        {
            OnDragEvent = OnDragEvent + _drag;
            if(_press != null)
            {
                OnPressEvent = OnPressEvent + _press;
            }
            if(_release != null)
            {
                OnReleaseEvent = OnReleaseEvent + _release;
            }
            if(_cancel != null)
            {
                OnCancelEvent = OnCancelEvent + _cancel;
            }
        }
        public void SetDragOutEvent(System.Action<GameObject> action)
        {
            OnDragOutEvent = OnDragOutEvent + action;
        }
        protected void SetAutoAdjust(bool _auto_adjust)
        {
            // Without a UIWidget nothing changes. With one, the flag is handed to the widget, and
            // when it is on, the collider is sized to the widget's current local size at once.
            UIWidget widget = gameObject.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.autoResizeBoxCollider = _auto_adjust;
                if (_auto_adjust)
                {
                    Collider.size = widget.localSize;
                }
            }
        }

        public void PlaySE(int seID)
        {
            // IsSePlay silences both tap and flick sounds for this button.
            if (IsSePlay)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(seID);
            }
        }

        public enum BUTTON_STATE
        {
            NONE,
            BEGAN,
            MOVED,
            HOLD,
            ENDED,
            CANCELD,
        }
        public enum FLICK_TYPE
        {
            NONE = 0,
            /// <summary>
            /// Bit flags, so HORIZON | VERTICAL enables both axes; OnDrag tests each bit
            /// separately.
            /// </summary>
            HORIZON = 1 << 0,
            VERTICAL = 1 << 1,
        }
        delegate bool OnDragHandler(GameObject _sender, Vector2 _delta);
        /// <summary>
        /// Starts with a lambda returning false. OnDragStart adds DragEvent and OnDragEnd removes
        /// it, so outside a drag only the lambda runs.
        /// </summary>
        private OnDragHandler onDragHandler = (GameObject a, Vector2 b) => { return false; };
    }
}
