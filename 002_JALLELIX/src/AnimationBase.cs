/*
 * Base for tweened integer animations. A subclass starts an iTween ValueTo through
 * SetValueToTween, receives each in-between value in UpdateValue and the end of the tween in
 * Complete, then calls CompletedAnimation to raise CompleteAnimation with its GameObject.
 */
using System;
using UnityEngine;


namespace JALLELIX
{
	/// <summary>
	/// アニメーションの基盤
	/// </summary>
	public abstract class AnimationBase : JallelixBehaviour
	{
		/// <summary>
		/// Starts with an empty handler, so CompletedAnimation can raise it without a null check.
		/// </summary>
		public event Action<GameObject> CompleteAnimation = delegate { };

		/* メンバ変数 */
		protected bool isActivate;			// 再生中かどうか

		[SerializeField]
		protected float animationTime = 1f;	// 再生時間

		/* メソッド */
		// 再生
		public abstract void Activate();

		// アニメーションをスキップする
		public abstract void Skip();

		// アニメーションを設定する
		protected abstract void SetAnimation();

		// ValueToTW中の値更新
		protected virtual void UpdateValue(int value)
		{
		}

		// 終了時の処理
		protected virtual void Complete()
		{
		}

		// ValueToTWを設定する
		protected void SetValueToTween(int start, int end, float animationTime)
		{
			// iTween sends UpdateValue and Complete to this GameObject by method name, so renaming
			// either override stops the value updates or the end handling without any compile
			// error.
			iTween.ValueTo(gameObject, iTween.Hash(
				"from", start,
				"to", end,
				"time", animationTime,
				"onUpdate", "UpdateValue",
				"oncomplete", "Complete"));
		}

		// 終了を通知
		protected void CompletedAnimation()
		{
			CompleteAnimation(gameObject);
		}
	}
}
