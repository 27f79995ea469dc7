/*
 * Runs a curtain animation as a small state machine that is polled every frame. Close and Open set
 * Animator triggers and play a sound, but only from OPEN and from CLOSE respectively; calls made
 * in any other state are ignored and their callbacks dropped. Update watches the base layer to
 * move CLOSING to CLOSE and OPENING to OPEN_END, then runs the stored callback. With no close
 * callback the curtain reopens by itself.
 */
using System;
using UnityEngine;

/// <summary>
/// カーテンオブジェクト.
/// </summary>
namespace JALLELIX
{
	public class CurtainObj : JallelixBehaviour
	{
		/// <summary>
		/// 状態.
		/// </summary>
		private enum STATE
		{
			OPEN,
			CLOSING,
			CLOSE,
			OPENING,
			OPEN_END
		};

		/// <summary>
		/// アニメーター.
		/// </summary>
		[SerializeField]
		[Header("Animator")]
		private Animator animator;

		/// <summary>
		/// 状態変数.
		/// </summary>
		private STATE state = STATE.OPEN;

		/// <summary>
		/// 閉まった後のコールバック関数.
		/// </summary>
		[SerializeField]
		[Header("カーテン閉まった時のコールバック")]
		private Action closeCallback = null;

		/// <summary>
		/// 開いた後のコールバック関数.
		/// </summary>
		[SerializeField]
		[Header("カーテン開いた時のコールバック")]
		private Action openCallback = null;

		/// <summary>
		/// アニメーションハッシュ.
		/// </summary>
		int closeHash;
		int openHash;
		int waitHash;

		protected override void Awake()
		{
			// Full-path hashes are used so they can be compared directly with
			// AnimatorStateInfo.fullPathHash in Update.
			this.closeHash = Animator.StringToHash("Base Layer.Close");
			this.openHash  = Animator.StringToHash("Base Layer.Open");
			this.waitHash  = Animator.StringToHash("Base Layer.Wait");
		}

		// Update is called once per frame
		protected override void Update()
		{
			switch (this.state)
			{
				case STATE.OPEN:
					break;
				case STATE.CLOSING:
					{
						// 警告除け
						AnimatorStateInfo animState = animator.GetCurrentAnimatorStateInfo(0);
						// CLOSING ends only when the Close state itself has played through, at a
						// normalizedTime of 1 or more.
						if ((animState.fullPathHash == closeHash) && (animState.normalizedTime >= 1.0f))
						{
							this.state = STATE.CLOSE;
						}
					}
					break;
				// The state leaves CLOSE only through Open, so a set close callback is called on
				// every frame until Open runs.
				case STATE.CLOSE:
					
					// 閉じた時の処理を行う
					if (closeCallback != null)
					{
						closeCallback();
					}
					else
					{
						// コールバックが設定されていない場合は開く
						this.Open();
					}
					break;
				case STATE.OPENING:
					// 開く所
					{
						AnimatorStateInfo animState = animator.GetCurrentAnimatorStateInfo(0);
						// The Open clip must finish at a normalizedTime of 1 or more. Reaching
						// Wait instead also counts as opened.
						if (animState.fullPathHash == openHash)
						{
							if (animState.normalizedTime >= 1.0f)
							{
								this.state = STATE.OPEN_END;
							}
						}
						else if (animState.fullPathHash == waitHash)
						{
							//初回はなぜかWaitに入る
							this.state = STATE.OPEN_END;
						}
					}
					break;
				// The open callback runs once, then the state returns to OPEN. The field is not
				// cleared, but the next Open call replaces it.
				case STATE.OPEN_END:
					// 開いた時の処理を行う
					if (openCallback != null)
					{
						openCallback();
					}

					this.state = STATE.OPEN;
					break;
			}
		}

		/// <summary>
		/// カーテンを閉じる.
		/// </summary>
		public void Close ( Action _callback = null )
		{
			// Close works only from OPEN, so a close during any other phase does nothing and its
			// callback is never stored.
			if (this.state == STATE.OPEN)
			{
				// コールバック設定
				this.closeCallback = _callback;

				this.animator.SetTrigger("CloseTrigger");

				this.state = STATE.CLOSING;

				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_STORY_CHOICE_CURTAIN_IN);
			}
		}

		/// <summary>
		/// カーテンを開く.
		/// </summary>
		public void Open ( Action _callback = null )
		{
			// Open works only from CLOSE. It is reached either from a close callback or from
			// Update's fallback when no close callback exists.
			if (this.state == STATE.CLOSE)
			{
				// コールバック設定
				this.openCallback = _callback;

				this.animator.SetTrigger("OpenTrigger");

				this.state = STATE.OPENING;

				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_STORY_CHOICE_CURTAIN_OUT);
			}
		}
	}
}
