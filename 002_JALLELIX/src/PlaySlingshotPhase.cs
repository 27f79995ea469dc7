/*
 * Waits for the player's slingshot turn. When a bullet can be shot, it enables the pull area and
 * guide line and listens on the context for a shot or a skill; whichever comes first picks
 * ShootBullet or UseSkill as the next scene. When nothing can be shot, it disables the pull area
 * and lets the skip-turn control end the phase, with UpdateDisplay next.
 */
namespace JALLELIX
{
    public class PlaySlingshotPhase : BattlePhaseBase
    {
        public PlaySlingshotPhase()
        {
        }

        public override bool IsTouchEnabled { get { return true; } }

        private enum STEP
        {
            IDLE = 0,

            END
        }

        public override void Begin( BattleContext _context )
        {
            base.Begin(_context);

            NextStep((int)STEP.IDLE);
            InitEvents();

            var bulletCtrl = Controller<BulletController>();
            var powerChargeCtrl = Controller<PowerChargeController>();            
            if (bulletCtrl.IsShootable )
            {
                Controller<PullHitAreaController>().HitAreaEnable = true;
                powerChargeCtrl.IsStartPowerCharge = false;
                Controller<SkipPlayerTurnRoot>().SkipActive = false;
                bulletCtrl.ShowGuideLine();
            }
            else
            {
                this.next = SceneState.UpdateDisplay;
                Controller<PullHitAreaController>().HitAreaEnable = false;
                Controller<SkipPlayerTurnRoot>().SkipTurnAcivation(()=>{ this.NextStep((int)STEP.END); });
            }
        }

        void InitEvents()
        {
            // These subscriptions are removed by TermEvents, which each handler calls first, so
            // only the first shot or skill event decides the next scene.
            this.Context.OnShootBullet += this.BulletShootEvent;
            this.Context.OnUseSkill += this.UseSkillEvent;
        }

        void TermEvents()
        {
            this.Context.OnShootBullet -= this.BulletShootEvent;
            this.Context.OnUseSkill -= this.UseSkillEvent;
        }

        public override bool Process()
        {
            base.Process();

            switch ((STEP)this.step) {
            case STEP.IDLE:
                break;

            case STEP.END:
                // The guide line is hidden in the frame the phase finishes, whichever path reached
                // END.
                Controller<BulletController>().HideGuideLine();
                return true;

            default:
                break;
            }

            return false;
        }

        private void BulletShootEvent()
        {
            TermEvents();

            NextStep((int)STEP.END);
            this.next = SceneState.ShootBullet;
        }

        private void UseSkillEvent()
        {
            TermEvents();

            NextStep((int)STEP.END);
            this.next = SceneState.UseSkill;
        }
    }
}
