/*
 * Opens a turn. The next scene is SlingshotPlay, or TutEnd when Context.RelocatePin is set, which
 * TurnEndPhase does at every turn end, and the boss skill flag is cleared.
 */
namespace JALLELIX
{
    public class StartTurnPhase : BattlePhaseBase
    {

        public StartTurnPhase()
        {
        }

        public override void Begin( BattleContext _context )
        {
            base.Begin(_context);
            next = SceneState.SlingshotPlay;

            //IDLEの位置
            if (Context.RelocatePin)
            {
                next = SceneState.TutEnd;
            }

            // ターン開始時はボスのスキルの発動確認を行わない
            Context.IsBossSkill = false;
        }

        public override bool Process()
        {
            return base.Process();
        }
    }
}
