/*
 * Sprite button on NGUIButtonBase that shows press feedback by swapping the UISprite between
 * normal, highlight and disable sprite names. When IsAnimationScale is on, it also scales up
 * through a TweenScale added in Awake. Press highlights and grows the button; release, cancel,
 * hold and drag-out go back to normal and shrink it, and dragging back over re-highlights it.
 * Callbacks and sounds follow the same pattern as TriggerButton: run base, stop on false, invoke
 * the delegate, then play the tap or flick cue.
 */
using UnityEngine;

namespace JALLELIX
{
    [RequireComponent(typeof(UISprite))]
    public sealed class UISpriteButton : NGUIButtonBase
    {
        public enum SpriteState
        {
            Normal,
            Highlight,
            Disable,
            Num
        }

        /// <summary>
        /// Sprite names are stored hidden from the inspector. SetSpriteState reads them, and
        /// OnValidate fills mNormalSprite from the sprite as set in the editor.
        /// </summary>
        [UnityEngine.HideInInspector]
        [UnityEngine.SerializeField]
        UIAtlas mAtlas;
        [UnityEngine.SerializeField]
        [UnityEngine.HideInInspector]
        string mNormalSprite;
        [UnityEngine.SerializeField]
        [UnityEngine.HideInInspector]
        string mHighlightSprite;
        [UnityEngine.SerializeField]
        [UnityEngine.HideInInspector]
        string mDisableSprite;


        UISprite sprite = null;
        /// <summary>
        /// The last state passed to SetSpriteState. DragOverEvent only re-highlights from Normal.
        /// </summary>
        SpriteState spriteState = SpriteState.Normal;

        TweenScale tweenScale = null;

        [SerializeField]
        private bool isAnimationScale = true;

        public bool IsAnimationScale
        {
            get { return isAnimationScale; }
            set { isAnimationScale = value; }
        }

        protected override void Awake()
        {
            base.Awake();
            sprite = gameObject.GetComponent<UISprite>();
            spriteState = SpriteState.Normal;

            // The tween is created only if IsAnimationScale is already true here. Turning it on
            // later leaves tweenScale null, and no scaling happens.
            SetTweenScale();
        }

        protected override void OnValidate()
        {
            base.OnValidate();
            sprite = gameObject.GetComponent<UISprite>();
            if (sprite == null) return;

            // Copies the sprite's current atlas and name so the look set in the editor becomes the
            // normal sprite. Highlight and disable names are left as they are.
            mAtlas = sprite.atlas;
            mNormalSprite = sprite.spriteName;
        }

        protected override bool PressEvent(GameObject _sender)
        {
            if (!base.PressEvent(_sender)) return false;
            if (sprite != null)
            {
                SetSpriteState(SpriteState.Highlight);
            }
            OnPressEvent(_sender);
            return true;
        }
        protected override bool ReleaseEvent(GameObject _sender)
        {
            // Even when base refuses, the sprite is put back to normal so it does not stay
            // highlighted.
            if (!base.ReleaseEvent(_sender))
            {
                SetSpriteState(SpriteState.Normal);
                return false;
            }
            if (sprite != null)
            {
                SetSpriteState(SpriteState.Normal);
            }
            OnReleaseEvent(_sender);
            PlaySE(TapSEID);
            return true;
        }
        protected override bool CancelEvent(GameObject _sender)
        {
            // Does not call base.CancelEvent; it only restores the normal look and invokes the
            // cancel callbacks.
            if (sprite != null)
            {
                SetSpriteState(SpriteState.Normal);
            }
            OnCancelEvent(_sender);
            return true;
        }
        protected override bool HoldEvent(GameObject _sender)
        {
            if (!base.HoldEvent(_sender)) return false;
            if (sprite != null)
            {
                SetSpriteState(SpriteState.Normal);
            }
            OnHoldEvent(_sender);
            PlaySE(TapSEID);
            return true;
        }
        protected override bool DragEvent(GameObject _sender, Vector2 _delta)
        {
            if (!base.DragEvent(_sender, _delta)) return false;
            OnDragEvent(_sender, _delta);
            return true;
        }
        protected override bool DragOutEvent(GameObject _sender)
        {
            // Leaving the button drops the highlight immediately, before the press ends.
            if (sprite != null)
            {
                SetSpriteState(SpriteState.Normal);
            }
            return base.DragOutEvent(_sender);
        }
        protected override bool DragOverEvent(GameObject _sender)
        {
            if (sprite != null && spriteState == SpriteState.Normal)
            {
                SetSpriteState(SpriteState.Highlight);
            }
            return base.DragOverEvent(_sender);
        }
        protected override bool ClickEvent(GameObject _sender)
        {
            if (!base.ClickEvent(_sender)) return false;
            OnClickEvent(_sender);
            return true;
        }
        protected override bool FlickEvent(GameObject _sender, FLICK_DIRECTION _dir)
        {
            if (!base.FlickEvent(_sender, _dir)) return false;
            OnFlickEvent(_sender, _dir);
            PlaySE(FlickSEID);
            return true;
        }

        public void SetSpriteState(SpriteState _state)
        {
            spriteState = _state;
            string spriteName = null;
            // Normal, Highlight and any other value, such as Num, pick a sprite name and play the
            // tween backward or forward. Disable instead goes through SetDisable, which also turns
            // Enable off, and returns early.
            switch (spriteState)
            {
                case SpriteState.Normal:
                    spriteName = mNormalSprite;
                    if (IsAnimationScale && tweenScale != null)
                    {
                        tweenScale.PlayReverse();
                    }
                    break;
                case SpriteState.Highlight:
                    spriteName = mHighlightSprite;
                    if (IsAnimationScale && tweenScale != null)
                    {
                        tweenScale.PlayForward();
                    }
                    break;
                case SpriteState.Disable:
                    SetDisable();
                    if (IsAnimationScale && tweenScale != null)
                    {
                        tweenScale.PlayReverse();
                    }
                    return;
                default:
                    spriteName = mNormalSprite;
                    if (IsAnimationScale && tweenScale != null)
                    {
                        tweenScale.PlayReverse();
                    }
                    break;
            }

            // A null or empty name leaves the current sprite unchanged, so an unset highlight name
            // still grows the button without swapping art.
            if (!string.IsNullOrEmpty(spriteName) && sprite != null)
            {
                sprite.spriteName = spriteName;
            }
        }

        private void SetTweenScale()
        {
            if (!IsAnimationScale)
            {
                return;
            }
            // Scales from 1 to 1.1 on each axis over 0.2 seconds, played once per direction. It
            // starts disabled, so it only runs when SetSpriteState calls PlayForward or
            // PlayReverse.
            tweenScale = gameObject.AddComponent<TweenScale>();
            tweenScale.from = Vector3.one;
            tweenScale.to = new Vector3(1.1f, 1.1f, 1.1f);
            tweenScale.duration = 0.2f;
            tweenScale.style = UITweener.Style.Once;
            tweenScale.enabled = false;
        }

        public void SetEnable()
        {
            // Restores the normal sprite directly, without touching spriteState or the tween.
            Enable = true;
            if (sprite != null)
            {
                sprite.spriteName = mNormalSprite;
            }
        }
        public void SetDisable()
        {
            Enable = false;
            if (sprite != null)
            {
                sprite.spriteName = mDisableSprite;
            }
        }


        public void SetSpriteNames(string normal, string highlight, string disable)
        {
            // The normal sprite is applied at once; highlight and disable names take effect at the
            // next matching state change.
            if(sprite != null)
            {
                sprite.spriteName = normal;
            }
            mNormalSprite = normal;
            mHighlightSprite = highlight;
            mDisableSprite = disable;
        }
    }
}
