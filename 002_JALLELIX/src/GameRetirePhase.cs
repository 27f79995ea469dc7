/*
 * Marks the battle as retired on every Process call, leaves the step handling to the base phase,
 * and returns SceneState.Title from End as the next scene.
 */
namespace JALLELIX
{
    public class GameRetirePhase : BattlePhaseBase
    {
        private enum STEP
        {
            START = 0,
            END
        }

        public GameRetirePhase()
        {

        }

        public override void Begin( BattleContext _context )
        {
            base.Begin(_context);

            this.step = (int)STEP.START;
        }

        public override bool Process()
        {
            this.Context.BattleEndState = BattleEndState.Retire;

            return base.Process();
        }

        public override int End()
        {
            base.End();

            return (int)SceneState.Title;
        }
    }
}
