/*
 * Handles a lost tutorial battle. It shows a one-button explanation dialog, then queues and
 * applies member HP recovery through the effect controller, and finishes with TurnEnd as the next
 * scene. Each wait step is left by a callback from the dialog coroutine or from ApplyEffect.
 */
namespace JALLELIX
{
    public class TutorialContinuePhase : BattlePhaseBase
    {
        private enum STEP
        {
            SHOW_DIALOG = 0,
            WAIT_DIALOG,
            APPLY,
            WAIT_APPLY,

            END
        }

        public TutorialContinuePhase()
        {        
        }

        public override void Begin( BattleContext _context )
        {
            base.Begin(_context);
            NextStep((int)STEP.SHOW_DIALOG);
            next = SceneState.TurnEnd;
        }

        public override bool Process()
        {
            base.Process();

            switch ((STEP)this.step) {
            case STEP.SHOW_DIALOG:
                // The step moves to a wait state before the coroutine starts, so the dialog is not
                // opened again on the next frame.
                NextStep((int)STEP.WAIT_DIALOG);
                StartCoroutine(ShowContinueDialog(()=>{ NextStep((int)STEP.APPLY); }));
                break;

            case STEP.WAIT_DIALOG:
                break;

            case STEP.APPLY:
                NextStep((int)STEP.WAIT_APPLY);
                ContinueApply(()=>{ NextStep((int)STEP.END); });
                break;

            case STEP.WAIT_APPLY:
                break;

            case STEP.END:
                return true;

            default:
                break;
            }

            return false;
        }

        /// <summary>
        /// Polls the dialog each frame, closes it once it is finished, and only then runs the
        /// callback that moves the phase to APPLY.
        /// </summary>
        private System.Collections.IEnumerator ShowContinueDialog( System.Action _on_complete )
        {
            string caption = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.LOST_GAME_CAPTION); // コンティニュー
	        string body = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.LOST_GAME_CONTENT); // 攻撃をしきると失敗
            
            var dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
                DialogManager.DIALOG_TYPE.COMMON,
                DialogManager.DIALOG_BUTTON_TYPE.OK,
                caption,
                body
            );

            while (!dialog.IsFinished)
            {
                yield return null;
            }

            SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
            _on_complete();
        }

        private void ContinueApply( System.Action _on_complete )
        {
            // Any effects still queued are discarded first, so only the HP recovery is applied
            // here.
            Controller<EffectController>().ClearEffect();
            Controller<EffectController>().Add(EffectUtility.MemberHpRecoveryQueue(1f));
            Controller<EffectController>().ApplyEffect(()=>{ _on_complete(); }, true);
        }
    }
}
