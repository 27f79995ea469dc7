/*
 * Runs a member's skill: a cut-in, then the skill's effects and its skill-count charge are queued
 * and applied, and finally the enemies are checked for defeat. Each wait step is left by a
 * callback, by polling EffectController.IsDone, or by the enemy-check coroutine. The next scene
 * stays SlingshotPlay unless every enemy died.
 */
namespace JALLELIX
{
    public class UseSkillPhase : BattlePhaseBase
    {
        bool IsDone { get; set; }

        private enum STEP
        {
            ENTER_CUTIN = 0,
            WAIT_CUTIN,

            ADD_SKILL,
            APPLY_EFFECT,
            WAIT_EFFECT,

            CHECK_DIE,
            WAIT_DIE,

            END
        }

        public UseSkillPhase()
        {
	    }

        public override void Begin( BattleContext _context )
        {
            base.Begin(_context);

            next = SceneState.SlingshotPlay;
            IsDone = true;
        }

        public override bool Process()
        {
            base.Process();

            switch ((STEP)this.step) {

            case STEP.ENTER_CUTIN:
                //この時点で全滅した時。
                if (Context.CurrentHp <= 0)
                {
                    //ダメージ処理は1フレームで終わるため、PhaseEndへジャンプ
                    NextStep((int)STEP.END);
                    break;
                }

                // WAIT_CUTIN is set before the cut-in starts, so its completion callback, which
                // sets ADD_SKILL, is not overwritten.
                step = (int)STEP.WAIT_CUTIN;

                // カットイン表示
                Controller<SkillViewControll>().StartMemberSkillCutin(
                    Context.UseSkillMember.BattleCard.Card.card_id,
                    Context.UseSkillMember.SkillData.SkillCutInId,
                    () => {
                        step = (int)STEP.ADD_SKILL;
                    }
                );
                break;

            case STEP.WAIT_CUTIN:
                break;

            case STEP.ADD_SKILL:
                NextStep((int)STEP.APPLY_EFFECT);
                // Skill effects and the count charge are only queued here; nothing is applied
                // until APPLY_EFFECT on the next frame.
                SkillEffectUtility.AddSkillEffects(Context.UseSkillMember);

                //スキルカウント増加
                var charge_value = Context.UseSkillMember.SkillData.Charge;
                // The charge is the skill's own Charge value, applied only to the using member
                // through its Index.
                Controller<EffectController>().Add(EffectUtility.SkillCountQueue(charge_value, EffectTarget.CertainMembers, Context.UseSkillMember.Index, EffectSource.None));
                break;

            case STEP.APPLY_EFFECT:
                NextStep((int)STEP.WAIT_EFFECT);
                Controller<EffectController>().ApplyEffect(true);
                break;

            case STEP.WAIT_EFFECT:
                if (Controller<EffectController>().IsDone)
                {
                    // スキルカウントの更新
                    this.Controller<PartyController>().RelocateSkillCount();
                    // The skill-count display is refreshed only after the effect controller
                    // reports done, so it shows the charged value.
                    NextStep((int)STEP.CHECK_DIE);
                }
                break;

            case STEP.CHECK_DIE:
                NextStep((int)STEP.WAIT_DIE);
                StartCoroutine(StartCheckEnemyDie());
                break;

            case STEP.WAIT_DIE:
                break;

            case STEP.END:
                return true;

            default:
                break;
            }

            return false;
        }

        /// <summary>
        /// When every enemy is down, a wave below the maximum goes to DifWave and the last wave
        /// goes to TurnEnd; for example, wave 2 of 3 gives DifWave and wave 3 of 3 gives TurnEnd.
        /// Either way the phase ends when the check completes.
        /// </summary>
        private System.Collections.IEnumerator StartCheckEnemyDie()
        {
            yield return Controller<EnemyController>().CheckEnemyDie();
            if (Controller<EnemyController>().IsEnemysDead)
            {
                //倒してしまったらそれ以上判定しない。
                if (Context.WaveCount < Context.MaxWaveNum)
                {
                    //残りのwaveがあるなら戦闘継続
                    next = SceneState.DifWave;
                }
                else
                {
                    //最後のwave終わったらリザルトなので進行戻る。
                    next = SceneState.TurnEnd;
                }
            }
            NextStep((int)STEP.END);
        }
    }
}
