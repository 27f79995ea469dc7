/*
 * Plays one pass of the card's current Animator state as a pulse on each BeatStart; Update sees
 * the pass finish and BeatEnd disables the animator and eases the scale back to 1 over 0.2
 * seconds.
 */
using System.Collections;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// 好感度カードのうごきを制御するスクリプト
	/// </summary>
	public class HeartBeat : JallelixBehaviour
	{
		//-- Animatorをキャッシュしておく
		private Animator animator;

		private int beatNum;
	
		//-- 初期化
		protected override void Awake()
		{
			animator = this.gameObject.GetComponent<Animator>();
		}

		protected override void Update()
		{
			// normalizedTime reaches 1 after one full pass, and the disabled animator stops this
			// check until the next BeatStart.
			if(animator.enabled && animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= beatNum)
			{
				BeatEnd();
			}
		}

		//-- アニメーションを開始させる
		public void BeatStart()
		{
			beatNum = 1;

			//-- アニメーションを再生
			animator.enabled = true;
			var currentState = animator.GetCurrentAnimatorStateInfo(0);
			// Replays the current state from time 0, so a call mid-pulse restarts it.
			animator.Play(currentState.fullPathHash, 0, 0);
		}

		//-- アニメーションを終了させる
		public void BeatEnd()
		{
			//-- アニメーションを終了させる
			animator.Stop();
			animator.enabled = false;

			Hashtable hash = new Hashtable();
			hash.Add("x", 1.0f);
			hash.Add("y", 1.0f);
			hash.Add("time", 0.2);
			hash.Add("easetype", iTween.EaseType.easeInQuad);
			hash.Add("islocal", true);
			iTween.ScaleTo(this.gameObject, hash);
		}
	}
}
