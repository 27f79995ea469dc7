/*
 * Hides the effect at Awake by setting its widget alpha to zero. Enter plays every child UITweener
 * forward from its start, and Exit plays them in reverse. Each coroutine then waits only until the
 * last tweener found turns off its enabled flag, so a longer tweener earlier in the list may still
 * be running when it returns. With no tweeners, both return at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// Perfect
	/// </summary>
	public class Perfect : JallelixBehaviour {
		protected override void Awake ()
		{
			base.Awake ();

			UIWidget widget = GetComponent<UIWidget>();
			widget.alpha = 0.0f;
		}
		/// <summary>
		/// 開く
		/// </summary>
		public IEnumerator Enter (params object[] args)
		{
			using (new CoroutineScope(this))
			{
				UITweener tweener = null;

				// アニメーションスタート
				foreach (UITweener t in GetComponentsInChildren<UITweener>())
				{
					t.PlayForward();
					t.ResetToBeginning();
					t.enabled = true;
					tweener = t;
				}

				if(tweener != null){
					// アニメーション終了まで待機
					while (tweener.enabled)
					{
						yield return null;
					}
				}
			}
		}
		/// <summary>
		/// 閉じる
		/// </summary>
		public IEnumerator Exit (params object[] args)
		{
			using (new CoroutineScope(this))
			{
				UITweener tweener = null;

				// アニメーションスタート
				foreach (UITweener t in GetComponentsInChildren<UITweener>())
				{
					t.PlayReverse();
					t.ResetToBeginning();
					t.enabled = true;
					tweener = t;
				}

				if(tweener != null){
					// アニメーション終了まで待機
					while (tweener.enabled)
					{
						yield return null;
					}
				}
			}
		}
	}
}
