/*
 * Gives battle components shortcuts to the BattleManager singleton's parameter, context and
 * controllers, read through the singleton on each access. Also provides a button base that wraps
 * the required UISpriteButton with overridable input hooks.
 */
using UnityEngine;

namespace JALLELIX
{
    public class BattleBehaviour : JallelixBehaviour
    {
        protected BattleParameter BattleParameter
        {
            get
            {
                return SingletonMonoBehaviour<BattleManager>.Instance.BattleParameter;
            }
        }

        protected BattleContext Context
        {
            get
            {
                return SingletonMonoBehaviour<BattleManager>.Instance.Context;
            }
        }

        #region Unity Lifecycle

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Empty, and does not call base.Update.
        /// </summary>
        protected override void Update()
        {
        }

        #endregion

        /// <summary>
        /// Delegates to BattleManager.GetController, so each call queries the singleton.
        /// </summary>
        protected T Controller<T>() where T : IJallelixController
        {
            return SingletonMonoBehaviour<BattleManager>.Instance.GetController<T>();
        }
    }

    [RequireComponent(typeof(UISpriteButton))]
    public class BattleButtonBase : BattleBehaviour
    {
        private UISpriteButton button;

        public UISpriteButton NGUIButton
        {
            // The UISpriteButton is looked up on first access and cached; RequireComponent ensures
            // one is present on the GameObject.
            get { return button ?? (button = this.gameObject.GetComponent<UISpriteButton>()); }
        }

        public bool ButtonEnable
        {
            get { return NGUIButton.Enable; }
            set { NGUIButton.Enable = value; }
        }

        #region Unity Lifecycle

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
        }

        protected override void Update()
        {
        }

        #endregion

        public virtual void PressEvent()
        { }
        /// <summary>
        /// The default hooks do nothing, and ReleaseEvent returns true unless a subclass overrides
        /// it.
        /// </summary>
        public virtual bool ReleaseEvent()
        { return true; }
        public virtual void HoldEvent()
        { }
        public virtual void DragEvent(Vector2 _delta)
        { }
    }
}
