/*
 * Closes a turn. Begin flags the pins for relocation and picks the next scene; Process then runs
 * the end-of-turn count updates unless the battle is lost, and finishes once they are applied.
 */
namespace JALLELIX
{
    public class TurnEndPhase : BattlePhaseBase
    {
        private enum STEP
        {
            START = 0,
            WAIT,

            END
        }

        public TurnEndPhase()
        {
        }

        public override void Begin( BattleContext _context )
        {
            base.Begin(_context);
            Context.RelocatePin = true;

            this.next = SceneState.StartTurn;
            // Enemy defeat is checked before HP, so if both happen in the same turn the battle
            // finishes rather than going to game over.
            if( this.Controller<EnemyController>().IsEnemysDead )
            {
                this.next = SceneState.BattleFinish;
                Context.ClearEnemy();
            }else if( Context.CurrentHp <= 0 )
            {
                this.next = SceneState.GameOver;
                SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_BATTLE_RETIRE, Context.BattleParty.Members[0].BattleCard.MemberID); //ターン終了まで減り続けた時。
            }

            //ターン終了演出開始
            NextStep((int)STEP.START);
        }

        public override bool Process()
        {
            base.Process();

            switch ((STEP)this.step) {
                case STEP.START:
                    // WAIT is set before UpdateValue so that the completion callback's END is not
                    // overwritten. On the GameOver route the counts are left alone and END follows
                    // in the same frame.
                    this.NextStep((int)STEP.WAIT);

                    // デッドエンド演出がありうるパターンはスキップしたい
                    if( this.next != SceneState.GameOver ) // GameOver
                    {
                        UpdateValue(()=>{ this.NextStep((int)STEP.END); });
                    }
                    else
                    {
                        this.NextStep((int)STEP.END);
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

        /// <summary>
        /// Lowers every member's reload and skill counts by 1, then adds 1 to the turn number and
        /// shows the counts once the effects have finished applying.
        /// </summary>
        private void UpdateValue( System.Action _on_complete )
        {
	        //リロードを１つ早くする
            Controller<EffectController>().Add(EffectUtility.ReloadCountQueue(-1, EffectTarget.Members, 0, EffectSource.None));
	        //スキルカウントを１つ早くする
            Controller<EffectController>().Add(EffectUtility.SkillCountQueue(-1, EffectTarget.Members, 0, EffectSource.None));
            // The turn number and the shown counts change only after the queued effects finish;
            // for example, a member with reload 2 shows 1 once the effect completes.
            Controller<EffectController>().ApplyEffect(() => {
                // ターンの更新
                Context.CurrentTurnNum++;
                Controller<PartyController>().RelocateReloadCount();
                Controller<PartyController>().RelocateSkillCount();

                _on_complete();
            }, true);
        }
    }
}
