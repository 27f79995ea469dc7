/*
 * Plays the wave telop with the current and maximum wave counts and finishes when its callback
 * fires, with Preload as the next scene. As a WavePhaseBase it also refreshes the wave label on
 * Begin.
 */
namespace JALLELIX
{
    public class WaveEffectPhase : WavePhaseBase
    {
        private enum STEP
        {
            START = 0,
            WAIT,

            END
        }

        public WaveEffectPhase()
        {
        }

        public override void Begin( BattleContext _context )
        {
            base.Begin(_context);

            this.step = (int)STEP.START;
            this.next = SceneState.Preload;
        }

        public override bool Process()
        {
            switch ((STEP)this.step) {
            case STEP.START:
                // WAIT is set before the telop starts, so a callback that fires during StartTerop
                // leaves the step at END.
                step = (int)STEP.WAIT;
                Controller<TeropController>().StartTerop(TEROP_TYPE.WAVE_EFFECT, (UnityEngine.GameObject _sender) => {
                    this.step = (int)STEP.END;
                }, Context.WaveCount, Context.MaxWaveNum);
                break;

            case STEP.WAIT:
                break;

            case STEP.END:
                return true;

            default:
                break;
            }

            return false;
        }
    }
}
