/*
 * Sets the step to ENTER and UpdateDisplay as the next scene, then leaves all per-frame work to
 * the base phase. Unlike several sibling phases, its Update still calls the base.
 */
namespace JALLELIX
{
    public class RecoveryMemberPhase : BattlePhaseBase
    {
        private enum STEP
        {
            ENTER = 0,
        }

        public RecoveryMemberPhase()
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
            base.Update();
        }

        public override void Begin( BattleContext _context )
        {
            base.Begin(_context);

            this.step = (int)STEP.ENTER;
            next = SceneState.UpdateDisplay;
        }

        public override bool Process()
        {
            return base.Process();
        }
    }
}
