/*
 * Shows the battle tutorial for the current wave at most once. Begin builds the tutorial name from
 * the wave count, and only a name this instance has not seen before, and that TutorialManager has
 * not marked completed, moves the step to SHOW. Otherwise the phase ends at once with Wave next.
 */
using System.Collections.Generic;

namespace JALLELIX
{
    public class TutorialPhase : BattlePhaseBase
    {
        private string TutorialName { get; set; }
        private enum STEP
        {
            SHOW = 0,
            WAIT,

            END
        }

        /// <summary>
        /// Names this instance has already considered; the list is created in Awake, which must run
        /// before Begin.
        /// </summary>
        private List<string> tutorialIDs;

        public TutorialPhase()
        {
        }

        protected override void Awake()
        {
            base.Start();
            tutorialIDs = new List<string>();
        }

        public override void Begin( BattleContext _context )
        {
            base.Begin(_context);

            NextStep((int)STEP.END);
            next = SceneState.Wave;

            // バトルチュートリアル
            TutorialName = string.Format("battle{0:D2}", Context.WaveCount);
            // WaveCount 3 gives "battle03", because the D2 format pads the number to two digits.
            if (!tutorialIDs.Contains(TutorialName))
            {
                tutorialIDs.Add(TutorialName);

                if (!SingletonMonoBehaviour<TutorialManager>.Instance.isCompleted(TutorialName))
                {
                    NextStep((int)STEP.SHOW);
                }
            }
        }

        public override bool Process()
        {
            base.Process();

            switch ((STEP)this.step) {
            case STEP.SHOW:
                NextStep((int)STEP.WAIT);
                // チュートリアル表示
                SingletonMonoBehaviour<BattleManager>.Instance.BattleTutorial(TutorialName, ()=>{ NextStep((int)STEP.END); });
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
