/*
 * Restores the party after a continue: pending effects are cleared, skill count, reload count and
 * HP recovery are queued for the members, and the queue is applied. The apply callback refreshes
 * the counts and sets END, after which turn end follows.
 */
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// ゲームコンテニュー時.
	/// </summary>
	public class ContinuePhase : BattlePhaseBase
	{
		private enum STEP
		{
			APLLY,
			WAIT_APLLY,
			END
		}

		public ContinuePhase() : base()
		{
		}

		public override void Begin(BattleContext _context)
		{
			base.Begin(_context);

			NextStep((int)STEP.APLLY);
			next = (int)BattleManager.BATTLE_PHASE.TURN_END;
		}

		public override bool Process()
		{
			switch ((STEP)step)
			{
				case STEP.APLLY:
					NextStep((int)STEP.WAIT_APLLY);
					ContinueApply(() =>
					{
						NextStep((int)STEP.END);
					});


					break;

				case STEP.WAIT_APLLY:
					break;

				case STEP.END:
					return true;
			}

			return false;
		}

		/// <summary>
		/// コンテニュー時の効果発揮.
		/// </summary>
		/// <param name="_on_complete"></param>
		private void ContinueApply(System.Action _on_complete)
		{
			//すべての効果発揮、再ロード、スキルの回復がHP０なら削除する
			Controller<EffectController>().ClearEffect();
			Controller<EffectController>().Add(EffectUtility.SkillCountQueue(-99, EffectTarget.Members, 0, EffectSource.None));
			Controller<EffectController>().Add(EffectUtility.ReloadCountQueue(-99, EffectTarget.Members, 0, EffectSource.None));
			//HP回復
			Controller<EffectController>().Add(EffectUtility.MemberHpRecoveryQueue(1f));
			
			//回復、回復してから表示が反映される
			Controller<EffectController>().ApplyEffect(() =>
			{
				// The counts are refreshed only after the effects are applied, so the display
				// shows the recovered values before the phase reaches END.
				Controller<PartyController>().RelocateSkillCount();
				Controller<PartyController>().RelocateReloadCount();
				_on_complete();
			}, true);
		}
	}
}
