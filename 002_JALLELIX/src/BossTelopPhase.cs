/*
 * On boss waves, shows the telop cut-in for the first enemy of the current wave data and waits for
 * its callback to set END. On other waves Begin sets END, so the phase finishes on the first
 * Process call. USE_SKILL follows in both cases.
 */
using System.Linq;

namespace JALLELIX
{
	/// <summary>
	/// ボスステータス表示（ボス名、ダメージテロップ等）フェーズ.
	/// </summary>
	public class BossTelopPhase : BattlePhaseBase
	{
		private enum STEP
		{
			START_TELOP,	//テロップ開始
			WAIT_TELOP,		//テロップ終了待ち
			END,
		}

		public BossTelopPhase() : base()
		{
		}

		public override void Begin(BattleContext _context)
		{
			base.Begin(_context);

			next = (int)BattleManager.BATTLE_PHASE.USE_SKILL;
			NextStep((int)STEP.END);
			if (Context.IsBossWave)
			{
				NextStep((int)STEP.START_TELOP);
			}
		}

		public override bool Process()
		{
			base.Process();

			switch ((STEP)step)
			{
				case STEP.START_TELOP:
					//テロップ→ボスゲージ減少を再生する
					NextStep((int)STEP.WAIT_TELOP);
					Controller<SkillViewControll>().StartBossTelopCutin(Context.CurrentWaveData.enemies.FirstOrDefault(), () =>
					{
						NextStep((int)STEP.END);
					});
					break;

				case STEP.WAIT_TELOP:
					break;

				case STEP.END:
					return true;
			}

			return false;
		}
	}
}
