/*
 * Drives a damage label through Start, Shake and Remove, kept in the Animator's State integer.
 * StartAnimation enters Start, and each Stop call advances one step. The last step stops the base
 * and deactivates the object.
 */
namespace JALLELIX
{
    using JALLELIX.Api.Response;


    using UnityEngine;
    
    /// <summary> ダメージラベル専用の管理クラス </summary>
    public class DamageLabelAnimator : KororinLabelAnimator
    {
        /// <summary> ラベルの状態 </summary>
        enum State
        {
            Start,
            Shake,
            Remove,
        }

        /// <summary> ラベルの状態を変更するまでのウェイト時間 </summary>
        float AutoRemoveTime;

        #region メソッド
        public override void Stop()
        {
            // The current State integer picks the next step, so Stop has to run once per finished
            // phase for the label to reach Remove.
            State state = (State)Animator.GetInteger("State");
            switch (state)
            {
                //スタートから続く
                case State.Start:
                    Animator.SetInteger("State", (int)State.Shake);
                    PlayAnimation("Shake",true);
                    break;
                case State.Shake:
                    Animator.SetInteger("State", (int)State.Remove);
                    // The State moves to Remove immediately, and the "Remove" name and the
                    // AutoRemoveTime wait are handed to the AutoTransition coroutine.
                    StartCoroutine(AutoTransition("Remove", AutoRemoveTime));
                    break;
                case State.Remove:
                    base.Stop();
                    gameObject.SetActive(false);
                    break;
            }
        }

        protected override void StartAnimation()
        {
            base.StartAnimation();
            Animator.SetInteger("State", (int)State.Start);
            PlayAnimation("Start",true);
        }

        #endregion // メソッド
    }
}
