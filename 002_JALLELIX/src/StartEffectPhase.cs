/*
 * Plays the battle opening: a fade-in, polled through Context.FadeInEnd, then the game-start telop
 * and voice, after which Process returns true. Begin picks the next scene, and as a WavePhaseBase
 * it also refreshes the wave label. When a resumed battle is heading to the final battle, the
 * telop is skipped.
 */
namespace JALLELIX
{
    public class StartEffectPhase : WavePhaseBase
    {
        private enum STEP
        {
            FADE_IN = 0,
            FADE_IN_WAIT,
            START,
            WAIT,

            END
        }

        //コンティニューによりバトルに復帰した時。かつ最終フェーズの場合
        private bool IsPhaseSkip { get { return next == SceneState.FinalBattle ? true : false; } }

        public StartEffectPhase()
        {
        }

        public override void Begin( BattleContext _context )
        {
            base.Begin(_context);

            //FADE_INから開始して、フェードイン終了後にゲームスタート演出を開始する。
            this.NextStep((int)STEP.FADE_IN);

            //ゲームスタート演出終了後は、次の演出にいく。
            this.next = SceneState.WaveEffect;

            //復活フラグ
            var resume_flg = SingletonMonoBehaviour<GameManager>.Instance.GameState.battle_resume_flg;
            // A nonzero battle_resume_flg means the battle is being resumed. A boss wave then goes
            // to Boss; otherwise the last wave, where WaveIndex equals MaxWaveNum, goes to
            // FinalBattle, and any other wave keeps WaveEffect.
            if (0 != resume_flg)
            {
                if(Context.IsBossWave)
                {
                    // コンティニュー
                    this.next = SceneState.Boss;
                }
                else if (this.battleContext.WaveIndex == this.battleContext.MaxWaveNum)
                {
                    //コンティニューによりバトルに復帰した時。かつ最終フェーズの場合
                    this.next = SceneState.FinalBattle;
                }
            }
        }

        public override bool Process()
        {
            switch ((STEP)this.step) {
                // ---------------------------
                //  フェードイン演出
                // ---------------------------
                case STEP.FADE_IN:
                    // The step moves on before StartFadeIn is called, so the next frame polls for
                    // the end of the fade instead of starting it again.
                    this.NextStep((int)STEP.FADE_IN_WAIT);
                    SingletonMonoBehaviour<BattleManager>.Instance.StartFadeIn();
                    break;

                case STEP.FADE_IN_WAIT:
                    if (this.Context.FadeInEnd)
                    {
                        this.NextStep((int)STEP.START);
                    }
                    break;

                // ---------------------------
                //  バトルスタート演出
                // ---------------------------
                case STEP.START:
                    // IsPhaseSkip is true only when next is FinalBattle, so a resumed boss wave
                    // still plays the start telop.
                    if (IsPhaseSkip)
                    {
                        //フェーズジャンプの場合、演出スキップ
                        this.NextStep((int)STEP.END);
                    }
                    else
                    {
                        //通常通り、バトルスタート演出開始
                        NextStep((int)STEP.WAIT);
                        SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_BATTLE_START, Context.BattleParty.Members[0].BattleCard.MemberID);
                        Controller<TeropController>().StartTerop(TEROP_TYPE.GAME_START, delegate(UnityEngine.GameObject _sender) {
                            NextStep((int)STEP.END);
                        });
                    }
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
