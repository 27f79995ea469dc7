/*
 * Sets StartTurn as the next scene and otherwise leaves the work to the base phase.
 */
namespace JALLELIX
{
    public class GetTreasurePhase : BattlePhaseBase
    {
        public GetTreasurePhase()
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

        /// <summary>
        /// The empty override replaces the base Update, so none of the base per-frame logic runs
        /// for this phase.
        /// </summary>
        protected override void Update()
        {
        }

        public override void Begin( BattleContext _context )
        {
            base.Begin(_context);
            this.next = SceneState.StartTurn;
        }

        public override bool Process()
        {
            return base.Process();
        }
    }
}
