/*
 * Plays the boss-appearance telop and then starts the boss battle BGM before enemy entry. Process
 * starts the telop once, then idles until OnStopTelop sets END, where the BGM starts and true is
 * returned.
 */
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// ボスアラート演出フェーズ.
	/// </summary>
	public class AlertEffectPhase : WavePhaseBase
	{
		private enum STEP
		{
			ENTER_ALERT,	//テロップ開始
			WAIT_ALERT,		//テロップ終了待ち
			END
		}

		public AlertEffectPhase() : base()
		{
		}

		public override void Begin(BattleContext _context)
		{
			base.Begin(_context);

			step = (int)STEP.ENTER_ALERT;
			next = (int)BattleManager.BATTLE_PHASE.ENEMY_ENTER;
		}

		public override bool Process()
		{
			base.Process();

			switch ((STEP)step)
			{
				case STEP.ENTER_ALERT:
					// The step moves on before StartTerop so that, should the callback run at
					// once, its END is not overwritten.
					step = (int)STEP.WAIT_ALERT;
					Controller<TeropController>().StartTerop(TEROP_TYPE.BOSS_APPEAR, OnStopTelop);
					break;

				case STEP.WAIT_ALERT:
					break;

				case STEP.END:
					SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(AtomCueList.BGM_SE_VC.BGM_BOSS_BATTLE_001);
					return true;
			}

			return false;
		}

		/// <summary>
		/// テロップアニメーション終了時のイベント
		/// </summary>
		/// <param name="_sender">テロップ再生時に渡したGameObject</param>
		private void OnStopTelop(GameObject _sender)
		{
			step = (int)STEP.END;
		}
	}
}
