/*
 * Resolves the party's attacks for one turn: pin effects are applied and shown, each member with
 * combos damages the enemies in turn, then combo effects are cleared before the enemy attack
 * phase. Begin also queues a reserved CriticalEffect. The StartAttack coroutine and the
 * ClearCombEffect callback drive the step forward while Process idles in the wait steps.
 */
using System.Collections;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// メンバー攻撃フェーズ.
	/// </summary>
	public class AttackMemberPhase : BattlePhaseBase
	{
		private enum STEP
		{
			PIN_EFFECT,
			PIN_EFFECT_WAIT,
			ATTACK,
			WAIT,
			FINISH_COMB,
			WAIT_FINISH_COMB,
			END
		}

		public AttackMemberPhase() : base()
		{
		}

		public override void Begin(BattleContext _context)
		{
			base.Begin(_context);

			step = (int)STEP.PIN_EFFECT;
			next = (int)BattleManager.BATTLE_PHASE.ATTACK_ENEMY;

			//全滅時の記録を予約していたら
			if(Context.CriticalEffect != null)
			{
				//記録
				Controller<EffectController>().Add(Context.CriticalEffect);
				// Cleared once queued so the same effect is not added again at the next Begin.
				Context.CriticalEffect = null;
			}
		}

		public override bool Process()
		{
			switch ((STEP)step)
			{
				//ピンの効果発揮演出
				case STEP.PIN_EFFECT:
					NextStep((int)STEP.PIN_EFFECT_WAIT);
					Controller<EffectController>().ApplyEffect(true);
					break;

				//ピンの効果発揮演出待ち
				case STEP.PIN_EFFECT_WAIT:
					// Both the effect queue and the party HP display must report done before
					// attacking starts.
					if (Controller<EffectController>().IsDone && Controller<PartyHpViewController>().IsDone)
					{
						NextStep((int)STEP.ATTACK);
						Controller<PartyController>().RelocateReloadCount();
					}
					break;
				//攻撃
				case STEP.ATTACK:
					NextStep((int)STEP.WAIT);
					StartCoroutine(StartAttack());
					break;

				case STEP.WAIT:
					break;

				//コンボ終了
				case STEP.FINISH_COMB:
					NextStep((int)STEP.WAIT_FINISH_COMB);
					Controller<CombController>().ClearCombEffect(() =>
					{
						NextStep((int)STEP.END);
					});
					break;

				case STEP.WAIT_FINISH_COMB:
					break;

				case STEP.END:
					return true;
			}
			return false;
		}

		/// <summary>
		/// メンバー攻撃処理.
		/// </summary>
		/// <returns>コルーチン.</returns>
		private IEnumerator StartAttack()
		{
			EnemyController enemyController = Controller<EnemyController>();

			// Only the first five members are visited, in order; one with ComboCount zero or below
			// is skipped, so with no combos at all the coroutine goes straight to FINISH_COMB.
			for (int i = 0; i < 5; ++i)
			{
				BattleMember member = Context.BattleParty.Members[i];
				if (member.ComboCount <= 0)
				{
					continue;
				}

				//攻撃開始
				yield return StartCoroutine(enemyController.StartEnemyDamage(member));

				//敵のHPがなくなったら強制終了
				if (enemyController.IsEnemysDead)
				{
					NextStep((int)STEP.FINISH_COMB);
					yield break;
				}
			}

			NextStep((int)STEP.FINISH_COMB);

			yield return null;
		}
	}
}
