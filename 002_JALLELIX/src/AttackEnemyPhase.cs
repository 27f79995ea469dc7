/*
 * Runs the enemies' pin attack, then waits Interval seconds before ending and handing over to the
 * next-wave check. Process starts the attack once and idles in WAIT and INTERVAL; the attack's
 * completion callback starts WaitInterval, whose own callback sets END.
 */
using System.Collections;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// 敵/ボス攻撃フェーズ.
	/// </summary>
	public class AttackEnemyPhase : BattlePhaseBase
	{
		/// <summary>
		/// Pause in seconds between the attack finishing and the phase ending.
		/// </summary>
		private const float Interval = 0.5f;

		private enum STEP
		{
			START,
			WAIT,
			INTERVAL,
			END
		}

		public AttackEnemyPhase() : base()
		{
		}

		public override void Begin(BattleContext _context)
		{
			base.Begin(_context);

			NextStep((int)STEP.START);
			next = (int)BattleManager.BATTLE_PHASE.CHECK_NEXT;
		}

		public override bool Process()
		{
			base.Process();

			switch ((STEP)step)
			{
				case STEP.START:
					NextStep((int)STEP.WAIT);
					Controller<EnemyAttackControll>().EnemyPinAttack(() =>
					{
						NextStep((int)STEP.INTERVAL);
						StartCoroutine(WaitInterval(() =>
						{
							NextStep((int)STEP.END);
						}));
					});
					break;

				case STEP.WAIT:
					break;

				case STEP.INTERVAL:
					break;

				case STEP.END:
					return true;
			}

			return false;
		}

		/// <summary>
		/// 1体攻撃後の間待ちコルーチン.
		/// </summary>
		/// <param name="_on_complete">完了後処理.</param>
		/// <returns>コルーチン.</returns>
		private IEnumerator WaitInterval(System.Action _on_complete)
		{
			yield return new WaitForSeconds(Interval);
			_on_complete();
		}
	}
}
