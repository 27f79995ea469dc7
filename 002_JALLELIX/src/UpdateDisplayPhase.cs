/*
 * Refreshes the party's skill and reload counts and the bullet display in one pass. It then moves
 * on to the tutorial phase, or to DifWave when the party's HP is exactly 0.
 */
namespace JALLELIX
{
    public class UpdateDisplayPhase : BattlePhaseBase
    {
        private enum STEP
        {
            ENTER = 0,
            TUTORIAL,
            TUTORIAL_WAIT,

            END
        }

        public UpdateDisplayPhase()
        {
	    }

        public override void Begin( BattleContext _context )
        {
            base.Begin(_context);

            this.NextStep((int)STEP.ENTER);

            this.next = SceneState.TutorialPhase;

            //HPが0ならチュートリアルをスキップする。
            if (Context.BattleParty.HP == 0)
            {
                this.next = SceneState.DifWave;
            }
        }

        public override bool Process()
        {
            base.Process();

            switch ((STEP)this.step) {
            case STEP.ENTER:
                // END is set before the refresh, so Process returns true on the following call.
                this.NextStep((int)STEP.END);
                this.UpdateDisplay();
                break;

            case STEP.END:
                return true;

            default:
                break;
            }

            return false;
        }

        private void UpdateDisplay()
        {
            // スキルカウントの更新
            this.Controller<PartyController>().RelocateSkillCount();

            // リロードカウントの更新
            this.Controller<PartyController>().RelocateReloadCount();

            // 弾の表示
            if (!this.Controller<BulletController>().ReloadBullet())
            {
                // ReloadBullet returning false means no bullet is ready, so the bullet is
                // deactivated instead of shown.
                this.Controller<BulletController>().DeactiveBullet();
            }
        }
    }
}
