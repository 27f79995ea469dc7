/*
 * Plays the shutter effect and waits until the ShutterController reports done. The phase that
 * follows depends on the one before: skill, boss skill and display updates lead to turn end, block
 * relocation to the slingshot.
 */
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// 操作終了シャッター演出フェーズ.
	/// </summary>
	public class ControllShutterPhase : BattlePhaseBase
	{
		private enum STEP
		{
			PLAY,
			WAIT,
			END
		}

		public ControllShutterPhase() : base()
		{
		}

		public override void Begin(BattleContext _context)
		{
			base.Begin(_context);

			step = (int)STEP.PLAY;

			switch((BattleManager.BATTLE_PHASE)Context.PreBattlePhase)
			{
				case BattleManager.BATTLE_PHASE.USE_SKILL:
				case BattleManager.BATTLE_PHASE.BOSS_SKILL:
				case BattleManager.BATTLE_PHASE.UPDATE_DISPLAY:
					next = (int)BattleManager.BATTLE_PHASE.TURN_END;
					break;
				case BattleManager.BATTLE_PHASE.RELOCATE_BLOCK:
					next = (int)BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT;
					break;
				// Any other previous phase leaves next at -1 from the base Begin.
				default:break;
			}
		}

		public override bool Process()
		{
			base.Process();

			switch ((STEP)step)
			{
				case STEP.PLAY:
					step = (int)STEP.WAIT;
					Controller<ShutterController>().PlayShutter();
					break;

				case STEP.WAIT:
					if (Controller<ShutterController>().IsDone)
					{
						step = (int)STEP.END;
					}
					break;

				case STEP.END:
					return true;
			}

			return false;
		}
	}
}
