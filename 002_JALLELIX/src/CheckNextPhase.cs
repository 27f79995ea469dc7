using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// 次弾チェックフェーズ.
	/// </summary>
	public class CheckNextPhase : BattlePhaseBase
	{
		public CheckNextPhase() : base()
		{
		}

		public override void Begin(BattleContext _context)
		{
			base.Begin(_context);
		}

		public override bool Process()
		{
			base.Process();
			//敵が全滅していれば次ウェーブ.
			if (Controller<EnemyController>().IsEnemysDead)
			{
				// NextWave moves the context to the next wave; a null result means no wave is
				// left.
				Api.Response.BattleWave wave_data = Context.NextWave();

				//リザルトへ.
				if (wave_data == null)
				{
					next = (int)BattleManager.BATTLE_PHASE.GAME_CLEAR;
				}
				//弾を補充して次ウェーブ.
				else
				{
					// -1 resets the pin table for the new wave, whose pins are built at its first turn.
					Context.PinTableIndex = -1;
					Context.RelocatePin = true;
					if (!Context.IsBossWave)
					{
						next = (int)BattleManager.BATTLE_PHASE.ENEMY_ENTER;
					}
					else
					{
						//ボス出現アラート
						next = (int)BattleManager.BATTLE_PHASE.ALERT_EFFECT;
					}
				}

			}
			else
			{
				// While enemies remain, the turn ends (through the boss skill when a boss pin is left).
				next = (int)BattleManager.BATTLE_PHASE.BOSS_SKILL;
			}

			// 次のフェーズを参照するためにフェーズ終了を待つ.
			BattleManager.Instance.Suspend();
			return true;
		}
	}
}
