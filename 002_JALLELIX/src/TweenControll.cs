/*
 * Plays every UITweener on a serialized view object from its start, then hides the view once all
 * of them finish. Awake gathers the tweeners and makes each one disable itself when it finishes.
 * Play re-activates the view, restarts each tweener forward and starts a per-frame check. That
 * check deactivates the view once no tweener is still enabled.
 */
using System.Collections;
using JALLELIX;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace JALLELIX
{
    /// <summary>
    /// 登場オブジェクト制御
    /// </summary>
    public class TweenControll : VFXViewControllBase
    {
        /// <summary>
        /// 登場オブジェクト
        /// </summary>
        [SerializeField]
        private GameObject tweenView;
        /// <summary>
        /// アニメーションをするTweenオブジェクトのリスト
        /// </summary>
        private List<UITweener> tweeners;
        /// <summary>
        /// 開始時メソッド
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            // Only tweeners on tweenView itself are gathered, not those on its children.
            this.tweeners = this.tweenView.GetComponents<UITweener>().ToList();
            foreach (var item in this.tweeners)
            {
                var _tweener = item;
                //該当のオブジェクトのTweenが終了した時点でそのオブジェクトの再生を切る
                _tweener.AddOnFinished(() =>
                    {
                         // Turning the tweener off is the finish signal that CheckEnd polls for.
                         _tweener.enabled = false;
                    });
            }
        }
        /// <summary>
        /// 再生
        /// </summary>
        public override void Play()
        {
            base.Play();

            //該当オブジェクトを再有効化し先頭から再生
            this.tweenView.SetActive(true);
            foreach (var item in this.tweeners)
            {
                // Resetting first makes a replay start from the beginning, not from where the last
                // run ended.
                item.ResetToBeginning();
                item.PlayForward();
            }
            StartCoroutine(this.CheckEnd());
        }

        /// <summary>
        /// 再生の終了を監視
        /// </summary>
        /// <returns></returns>
        private IEnumerator CheckEnd()
        {
            //終了していなければ抜ける そうでなければ終了処理
            for (; this.tweeners.Any(_tween => _tween.enabled == true); )
            {
                // While any tweener is still enabled, the check waits one frame and looks again.
                yield return null;
            }
            // Reached once every tweener has disabled itself. An empty list reaches this on the
            // first step.
            this.tweenView.SetActive(false);
        }

    }
}
