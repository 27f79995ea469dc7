/*
 * Shows four scroll arrows while a drag is in progress, hiding the arrow for a direction whose
 * limit the current position has reached. It also pulses their alpha between 0.3 and 0.8.
 * ShowArrow sets IsShowArrow and starts the pulse, UpdateArrow only recomputes which arrows are
 * visible, and HideArrow deactivates them all. The pulse is a chain of iTween ValueTo calls: each
 * completion swaps the start and end alpha and starts the next, until IsShowArrow is false.
 */
namespace JALLELIX
{
    using UnityEngine;

    /// <summary>
    /// スクロールする時に矢印を表示する処理
    /// </summary>
    public class ScrollArrowView : JallelixBehaviour
    {
        /// <summary> 座標の状態 </summary>
        enum Dir
        {
           /// <summary>
           /// The values double as Vector2 indices: Horizontal 0 reads x and Vertical 1 reads y.
           /// </summary>
           Horizontal,
           Vertical,
        }

        #region SerializeField
        [SerializeField] UISprite leftArrow;
        [SerializeField] UISprite rightArrow;
        [SerializeField] UISprite topArrow;
        [SerializeField] UISprite bottomArrow;
        #endregion // SerializeField

        #region プロパティ
        /// <summary> 移動矢印を表示しているかを返す</summary>
        public bool IsShowArrow { get; private set; }
        #endregion

        #region プライベートメンバ
        /// <summary>
        /// These are swapped after each tween, so the pulse alternates between 0.3 to 0.8 and 0.8
        /// to 0.3.
        /// </summary>
        private float startAlpha;
        private float endAlpha;

        private readonly float MIN_ALPHA = 0.3f;
        private readonly float MAX_ALPHA = 0.8f;
        private readonly float ANIMATION_TIME = 0.3f;
        private readonly iTween.EaseType EASE = iTween.EaseType.easeOutCubic;
        #endregion

        protected override void Awake()
        {
            base.Awake();
            leftArrow.gameObject.SetActive(false);
            rightArrow.gameObject.SetActive(false);
            topArrow.gameObject.SetActive(false);
            bottomArrow.gameObject.SetActive(false);
            IsShowArrow = false;
        }

        /// <summary> 矢印の表示を行う </summary>
        /// <param name="_value">現在地の値</param>
        /// <param name="_limit">リミット y : 左 z : 下 , x : 右 w : 上</param>
        public void ShowArrow(Vector2 _value, Vector4 _limit)
        {
            IsShowArrow = true;
            // Every ShowArrow restarts the pulse from the low alpha.
            startAlpha = MIN_ALPHA;
            endAlpha = MAX_ALPHA;

            AttachiTweenAnimation();
            TurnActiveArrow(_value, _limit);
        }

        /// <summary> 更新処理 </summary>
        /// <param name="_value">現在地の値</param>
        /// <param name="_limit">リミット y : 左 z : 下 , x : 右 w : 上</param>
        public void UpdateArrow(Vector2 _value, Vector4 _limit)
        {
            TurnActiveArrow(_value, _limit);
        }

        /// <summary> 矢印の非表示を行う </summary>
        public void HideArrow()
        {
            // Only this flag stops the pulse: a tween already running still finishes and updates
            // alpha, and ArrowAnimationComplete then declines to start another.
            IsShowArrow = false;
            leftArrow.gameObject.SetActive(false);
            rightArrow.gameObject.SetActive(false);
            topArrow.gameObject.SetActive(false);
            bottomArrow.gameObject.SetActive(false);
        }

        #region プライベートメソッド
        /// <summary> リミットの判定処理 </summary>
        /// <param name="_value">現在地の値</param>
        /// <param name="_limit">リミット y : 左 z : 下 , x : 右 w : 上</param>
        void TurnActiveArrow(Vector2 _value, Vector4 _limit)
        {
            // All four arrows are switched on first, and then at most one per axis is turned off,
            // because each axis uses else-if.
            leftArrow.gameObject.SetActive(true);
            rightArrow.gameObject.SetActive(true);
            topArrow.gameObject.SetActive(true);
            bottomArrow.gameObject.SetActive(true);

            //横リミット
            if (_value[(int)Dir.Horizontal] >= _limit.x)
            {
                rightArrow.gameObject.SetActive(false);
            }
            else if (_value[(int)Dir.Horizontal] <= -_limit.y)
            {
                leftArrow.gameObject.SetActive(false);
            }

            // Vertically, a y at or below -limit.z hides the top arrow and one at or above limit.w
            // hides the bottom arrow; with _limit (5, 5, 3, 3), y = -3 hides only the top.
            if (_value[(int)Dir.Vertical] <= -_limit.z)
            {
                topArrow.gameObject.SetActive(false);
            }
            else if (_value[(int)Dir.Vertical] >= _limit.w)
            {
                bottomArrow.gameObject.SetActive(false);
            }
        }
         
        /// <summary> ITweenの移動矢印用アニメーションをアタッチする </summary>
        void AttachiTweenAnimation()
        {
            // Alpha is reset to the start value before the tween, so each half-cycle begins
            // exactly at startAlpha.
            leftArrow.alpha = startAlpha;
            rightArrow.alpha = startAlpha;
            topArrow.alpha = startAlpha;
            bottomArrow.alpha = startAlpha;

            // Over 0.3 seconds, iTween calls ArrowAnimationUpdate by name with the eased value on
            // each update, then calls ArrowAnimationComplete, both on this gameObject.
            iTween.ValueTo(gameObject, iTween.Hash("from", startAlpha, "to", endAlpha, "time", ANIMATION_TIME, "easetype", EASE, "onupdate", "ArrowAnimationUpdate", "onupdatetarget", gameObject, "oncomplete", "ArrowAnimationComplete", "oncompletetarget", gameObject));
        }

        /// <summary> 移動矢印用の更新処理 </summary>
        /// <param name="_value">不透明度の値</param>
        void ArrowAnimationUpdate(float _value)
        {
            leftArrow.alpha = _value;
            rightArrow.alpha = _value;
            topArrow.alpha = _value;
            bottomArrow.alpha = _value;
        }

        /// <summary> 終了処理 </summary>
        void ArrowAnimationComplete()
        {
            if (!IsShowArrow)
            {
                return;
            }
            var temp = startAlpha;
            startAlpha = endAlpha;
            endAlpha = temp;

            AttachiTweenAnimation();
        }
        #endregion
    }
}
