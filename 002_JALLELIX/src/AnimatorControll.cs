/*
 * Drives the Animator on the same GameObject as a VFX view. Play enables the Animator and restarts
 * it from state zero when it was disabled. The PlayAnimation overloads start a given state and
 * record whether Stop may disable the Animator, and Stop reads that recorded flag. VFXPlaySE plays
 * the seList entries in order using seIndex, and Play rewinds that index so every replay starts
 * from the first sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace JALLELIX {
    /// <summary>
    /// VFX用 Animator制御クラス
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class AnimatorControll : VFXViewControllBase
    {
        //VFX再生中に VFXPlaySE が呼ばれるたび、登録順にSEを再生.
        //再生繰り返し対応のため、Play時に再生数をリセットし、毎回最初のSEから再生.
        [SerializeField]
        protected List<int> seList;

        private Animator animator;
        public Animator Animator
        {
            // Looks up the Animator on first access and caches it in the field.
            get { return animator ?? (animator = gameObject.GetComponent<Animator>()); }
            private set { animator = value; }
        }

        //再生SEの現在インデックス.
        private int seIndex = 0;

        // 初期状態から自動再生させるか
        [Header("自動再生フラグ")]
        [SerializeField]
        private bool isAutoPlay = true;
        public bool IsAutoPlay
        {
            get { return isAutoPlay; }
        }

        // 停止時にAnimatorを無効化するか
        private bool isAutoDisabled = true;

        protected override void Awake()
        {
            base.Awake();

            // With auto play off, the Animator keeps whatever enabled state the scene gave it
            // until Play or PlayAnimation enables it.
            if (IsAutoPlay)
            {
                Animator.enabled = true;
            }
        }


        //--------------------------------------------
        /// <summary>
        /// 再生 : 全て再生
        /// </summary>
        public override void Play()
        {
            base.Play();
            // Only a disabled Animator is rewound. If it is already running, Play leaves the
            // animation position alone and only resets the sound index.
            if( Animator != null && !Animator.enabled)
            {
                Animator.enabled = true;

                // 非表示時に戻しているので
                // アニメーションを最初から再生させて、
                // 表示された時に0フレームの状態からスタートさせる
                PlayAnimation(0 , true);
            }

            // SE再生カウンタリセット.
            seIndex = 0;
        }

        public void PlayAnimation( int _index = 0 , bool isAutoDisabled  = true)
        {
			if (Animator == null) {return;}
			base.Play();
			this.isAutoDisabled = isAutoDisabled;
            Animator.enabled = true;
            // The int overload of Animator.Play takes a state name hash, so _index is passed on as
            // that hash, not as a position in a list.
            Animator.Play(_index);

        }

        public void PlayAnimation( string _state_name , bool isAutoDisabled = true)
        {
			if (Animator == null) {return;}
			base.Play();
			this.isAutoDisabled = isAutoDisabled;
            Animator.enabled = true;
            // Layer 0 and normalized time 0 restart the named state from its first frame on the
            // base layer.
            Animator.Play( _state_name, 0, 0.0f);
        }

        public void PlayAnimation(string _state_name, int _layer, float  _nomalizedTime , bool isAutoDisabled = true)
        {
			if (Animator == null) {return;}
			base.Play();
			this.isAutoDisabled = isAutoDisabled;
            Animator.enabled = true;
            Animator.Play(_state_name , _layer , _nomalizedTime);
        }

        /// <summary>
        /// 停止
        /// </summary>
        public override void Stop()
        {
            base.Stop();

			// The outcome depends on the isAutoDisabled value of the most recent PlayAnimation
			// call. Play sets it back to true only when it had to re-enable a disabled Animator.
			if (isAutoDisabled)
			{
            	Animator.enabled = false;
			}
        }

        #region コルーチンOTHER

        /// <summary>
        /// 指定した秒数後に自動遷移。
        /// </summary>
        protected IEnumerator AutoTransition(string _state_name, float _wait)
        {
            float time = 0.0f;
            // Adds up Time.deltaTime, so the wait follows scaled game time. A _wait of zero or
            // less skips the loop and switches state at once.
            while (time < _wait)
            {
                time += Time.deltaTime;
                yield return null;
            }
            PlayAnimation(_state_name , true);
            yield break;
        }

        #endregion

        protected override void OnDestroy()
        {
            base.OnDestroy();

            Animator = null;
        }


        /// <summary>
        /// VFX再生時のインランSE再生API.
        /// </summary>
        public void VFXPlaySE()
        {
            //全SE再生済の場合は処理終了.
            if (seIndex >= seList.Count)
                return;

            // With seList [a, b], three calls play a, then b, and the third call returns early
            // because seIndex has reached the count.
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(seList[seIndex]);
            ++seIndex;
        }
    }
}
