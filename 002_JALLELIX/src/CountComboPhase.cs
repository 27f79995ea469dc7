/*
 * Counts each member's combos for a shot: combos are cleared on Begin, auto power charge runs, and
 * the phase waits in COMB_WAIT until the context raises OnTimeOutShoot. The handler moves to
 * WAIT_POWER_CHARGE; once the charge reports done, combos go into member scores and CombController
 * converts them into attacks before the member attack phase.
 */
using System.Linq;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// コンボ数計算フェーズ.
	/// </summary>
	public class CountComboPhase : BattlePhaseBase
	{
		private readonly float AUTO_POWER_CHARGE = 2f;

		private enum STEP
		{
			COMB,
			COMB_WAIT,
			WAIT_POWER_CHARGE,
			CONVERT,
			CONVERT_WAIT,
			END,
		}

		public CountComboPhase() : base()
		{
		}

		public override void Begin(BattleContext _context)
		{
			base.Begin(_context);

			NextStep((int)STEP.COMB);
			next = (int)BattleManager.BATTLE_PHASE.ATTACK_MEMBER;

			for (int i = 0; i < Context.BattleParty.Members.Count; ++i)
			{
				Context.BattleParty.Members[i].ClearComb();
			}

			Controller<PowerChargeController>().PowerChargeAutoStart(AUTO_POWER_CHARGE);

			Context.OnTimeOutShoot += ShootTimeOutEvent;
		}

		public override bool Process()
		{
			base.Process();

			switch ((STEP)step)
			{
				case STEP.COMB:
					NextStep((int)STEP.COMB_WAIT);
					Controller<PowerChargeController>().PowerChargeAutoStart(AUTO_POWER_CHARGE);
					break;

				case STEP.COMB_WAIT:
					break;

				case STEP.WAIT_POWER_CHARGE:
					if (Controller<PowerChargeController>().IsDone)
					{
						CountCombForScore();
						NextStep((int)STEP.CONVERT);
					}
					break;

				case STEP.CONVERT:
					step = (int)STEP.CONVERT_WAIT;
					Controller<CombController>().ConvertAttack(() =>
					{
						NextStep((int)STEP.END);
					});
					break;

				case STEP.CONVERT_WAIT:
					break;

				case STEP.END:
					return true;
			}

			return false;
		}

		private void ShootTimeOutEvent()
		{
			// The handler unsubscribes itself so it runs once for each Begin, which subscribes it
			// again each time.
			Context.OnTimeOutShoot -= ShootTimeOutEvent;
			
			if (Controller<PinController>().IsPerfectShoot)
			{
				Context.BattleParty.Members[Context.CurrentBulletIndex].MemberScore.PerfectShotCount++;
			}

			NextStep((int)STEP.WAIT_POWER_CHARGE);
		}

		private void CountCombForScore()
		{
			foreach (var member in Context.BattleParty.Members)
			{
				// Example: ComboCount 7 with MaxCombCount 5 gives MaxCombCount 7 and raises
				// TotalCombCount by 7.
				member.MemberScore.MaxCombCount = Mathf.Max(member.ComboCount, member.MemberScore.MaxCombCount);
				member.MemberScore.TotalCombCount += member.ComboCount;
			}
		}
	}
}
