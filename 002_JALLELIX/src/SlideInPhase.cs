/*
 * Sets the step to INIT on Begin, leaves Process to the base phase, and returns
 * SceneState.BossNotice from End. The empty Update override keeps the base Update from running.
 */
namespace JALLELIX
{
    public class SlideInPhase : BattlePhaseBase
    {
        private enum STEP
        {
            INIT = 0,
            ENTER,
            WAIT,
        }

        public SlideInPhase()
        {
	    }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
        }

        protected override void Update()
        {
        }

        public override void Begin( BattleContext _context )
        {
            base.Begin(_context);
            this.step = (int)STEP.INIT;
        }

        public override bool Process()
        {
            return base.Process();
        }

        public override int End()
        {
            base.End();

            return (int)SceneState.BossNotice;
        }
    }
}
