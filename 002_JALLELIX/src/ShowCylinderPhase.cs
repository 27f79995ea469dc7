/*
 * Sets the step to ENTER on Begin, leaves Process to the base phase, and returns SceneState.Wave
 * from End as the next scene. The empty Update override keeps the base Update from running.
 */
namespace JALLELIX
{
    public class ShowCylinderPhase : BattlePhaseBase
    {
        private enum STEP
        {
            ENTER = 0,
            WAIT,
            SHOW_ICON,
            WAIT_ICON,
        }

        public ShowCylinderPhase()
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
            this.step = (int)STEP.ENTER;
        }

        public override bool Process()
        {
            return base.Process();
        }

        public override int End()
        {
            base.End();

            return (int)SceneState.Wave;
        }
    }
}
