/*
 * Selection frame that pops up at a world position and pulses its alpha. When moved while shown,
 * it shrinks away before reappearing at the new place. Activate and OnFinishedScale only record a
 * requested animation in animationType; Update starts the matching tween on the next frame and
 * clears the request. The end of every scale tween calls OnFinishedScale. A finished grow becomes
 * the alpha pulse and the Active state, and a finished shrink becomes a move, an optional reparent
 * and another grow.
 */
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// 図鑑の選択中フレーム
    /// </summary>
    public class SelectFrameControl : JallelixBehaviour
    {
        /// <summary>
        /// Statusタイプ
        /// </summary>
        public enum State
        {
            None,
            Active,
        }

        /// <summary>
        /// 演出タイプ
        /// </summary>
        public enum AnimationType
        {
            None,
            ScaleForward,
            ScaleReverse,
            AlphaPingPong,
        }

        private UISprite frame;
        private TweenAlpha tweenAlpha;
        private TweenScale tweenScale;
        private Vector3 displayPosition;
        private State state;
        private AnimationType animationType;
        private Transform newParent;

        protected override void Awake()
        {
            base.Awake();
            frame = GetComponent<UISprite>();
            tweenAlpha = GetComponent <TweenAlpha>();
            tweenScale = GetComponent<TweenScale>();

            Stop();

            // EventDelegate.Set replaces any delegates already on the tween's onFinished list.
            EventDelegate.Set(tweenScale.onFinished, OnFinishedScale);
            newParent = null;
        }

        protected override void Update()
        {
            base.Update();

            // Each request is consumed here, so a tween is started only once per request.
            switch (this.animationType)
            {
                case AnimationType.None:

                    break;

                case AnimationType.ScaleForward:
                    // フレーム登場演出スケール展開.
                    tweenScale.PlayForward();
                    animationType = AnimationType.None;
                    break;

                case AnimationType.ScaleReverse:
                    // フレーム退場演出スケール縮小.
                    tweenScale.PlayReverse();
                    animationType = AnimationType.None;
                    break;

                case AnimationType.AlphaPingPong:
                    // 透明度の変更.
                    tweenAlpha.ResetToBeginning();
                    tweenAlpha.PlayForward();
                    animationType = AnimationType.None;
                    break;
            }
        }

        private void OnFinishedScale()
        {
            if (state == State.None)
            {
                animationType = AnimationType.AlphaPingPong;
                state = State.Active;
            }
            else
            {
                // 表示位置を変更.
                transform.position = new Vector3(displayPosition.x, displayPosition.y);
                animationType = AnimationType.ScaleForward;

                if (newParent != null)
                {
                    // SetParent with worldPositionStays false keeps the zero local position. With
                    // a new parent, the frame sits at that parent's origin and the world position
                    // just set is overridden.
                    transform.localPosition = Vector3.zero;
                    transform.SetParent(newParent, false);
                }

                state = State.None;
            }
        }

        public void Activate(Vector3 worldPosition, Transform newParent = null)
        {
            // Kept so the delayed move in OnFinishedScale can reparent too; each call replaces it,
            // null included.
            this.newParent = newParent;
            gameObject.SetActive(true);
            displayPosition = worldPosition;
            if (state == State.None)
            {
                transform.position = new Vector3(displayPosition.x, displayPosition.y);
                animationType = AnimationType.ScaleForward;

                if (newParent != null)
                {
                    transform.localPosition = Vector3.zero;
                    transform.SetParent(newParent, false);
                }
            }
            else
            {
                // While active, only a shrink is requested; the new position is applied when that
                // shrink finishes.
                animationType = AnimationType.ScaleReverse;
            }
        }

        public void Stop()
        {
            state = State.None;
            animationType = AnimationType.None;
            frame.alpha = 1f;
            // Scale is collapsed and the scale tween rewound, so the next Activate grows the frame
            // from the start.
            gameObject.transform.localScale = Vector3.zero;
            tweenScale.ResetToBeginning();
            gameObject.SetActive(false);
        }
    }
}
