/*
 * Runs an enemy speech balloon as a three-phase Animator cycle keyed by the State integer.
 * StartTalk activates it and plays the In animation. Stop on In fires the stored callback and
 * switches to the looping animation, and EndTalk plays Remove, whose Stop hands off to the base
 * class. Stop does nothing while in Loop, so the loop lasts until EndTalk.
 */
namespace JALLELIX
{
    using System;

    using UnityEngine;
    

    /// <summary> 敵の吹き出しテロップの管理クラス </summary>
    public class EnemyBalloonAnimator : AnimatorControll
    {
        enum State
        {
            In,
            Loop,
            Remove,
        }

        #region SerializeField
        [SerializeField] UILabel talkLabel;
        #endregion // SerializeField

        #region プロパティ
        /// <summary> 吹き出しのTextに表示する文章を設定 </summary>
        public string Text{set{ talkLabel.text = value; }}
        #endregion

        #region プライベートメンバ
        /// <summary> Inのアニメーションが終了した際に呼ばれるアクション </summary>
        private Action OnStartComplete { get; set; }
        #endregion

        /// <summary> アニメーション終了時の処理 </summary>
        public override void Stop()
        {
            var state = Animator.GetInteger("State");
            switch ((State)state)
            {
                case State.In:
                    // The callback is optional; a null one goes straight to the loop.
                    if (OnStartComplete != null)
                    {
                        OnStartComplete();
                    }
                    Animator.SetInteger("State", (int)State.Loop);
                    PlayAnimation("BalloonLoop",true);
                    break;
                case State.Remove:
                    base.Stop();
                    break;
			}
		}

		/// <summary> 吹き出しスタート </summary>
        /// <param name="_on_complete">Inのアニメーションが終了した際に呼ばれるアクション</param>
        public void StartTalk(Action _on_complete)
		{
			gameObject.SetActive(true);
			Animator.SetInteger("State", (int)State.In);
			PlayAnimation("BalloonIn",true);

			// Each StartTalk replaces the previous callback, and Stop reads it when In ends.
			OnStartComplete = _on_complete;
		}

		/// <summary> 吹き出しの終了 </summary>
        public void EndTalk()
		{
			Animator.SetInteger("State", (int)State.Remove);
			PlayAnimation("BalloonRemove", true);
		}
	}
}
