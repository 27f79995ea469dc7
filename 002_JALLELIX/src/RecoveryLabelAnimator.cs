/*
 * Gives the counting label a two-step exit. The first Stop switches the animator State from Start
 * to Remove and starts AutoTransition for Remove with 0.5 seconds. A Stop while in Remove resets
 * the value and hides the object.
 */
using UnityEngine;

namespace JALLELIX
{
	public class RecoveryLabelAnimator : KororinLabelAnimator
	{
		float AutoRemoveTime = 0.5f;

		/// <summary>
		/// 実行状態ステータス.
		/// </summary>
		enum State
		{
			Start,
			Remove,
		}

		/// <summary>
		/// 動作終了
		/// </summary>
		public override void Stop ()
		{
			State state = (State)Animator.GetInteger("State");

			switch(state)
			{
			case State.Start:
				Animator.SetInteger("State", (int)State.Remove);
				StartCoroutine(AutoTransition(State.Remove.ToString(), AutoRemoveTime));
				break;
			case State.Remove:
				base.Stop();
				gameObject.SetActive(false);
				break;
			}
		}

		protected override void StartAnimation ()
		{
			base.StartAnimation ();
			Animator.SetInteger("State", (int)State.Start);
			PlayAnimation(State.Start.ToString());
		}
	}
}
