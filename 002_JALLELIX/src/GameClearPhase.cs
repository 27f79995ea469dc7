/*
 * Marks the battle as cleared, stops the BGM and plays the win sounds, the first member's win
 * voice and the win telop. The base reset of step to 0 starts it at ENTER_TEROP; the telop's stop
 * callback sets END and switches the telop's animator into its looping win state before the battle
 * ends.
 */
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// クリア（予約）フェーズ.
	/// </summary>
	public class GameClearPhase : BattlePhaseBase
	{
		private enum STEP
		{
			ENTER_TEROP,
			WAIT_TEROP,
			END
		}

		private enum State
		{
			Enter,
			Loop,
		}

		public GameClearPhase() : base()
		{
		}

		public override void Begin(BattleContext _context)
		{
			base.Begin(_context);

			Context.BattleEndState = BattleEndState.Clear;

			next = (int)BattleManager.BATTLE_PHASE.END;
		}

		public override bool Process()
		{
			switch((STEP)step)
			{
				case STEP.ENTER_TEROP:
					step = (int)STEP.WAIT_TEROP;

					//SE再生
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_BATTLE_WIN);
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.JIN_BATTLE_WIN);
					SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_BATTLE_WIN, Context.BattleParty.Members[0].BattleCard.MemberID);
					//BGM停止
					SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
					//テロップ表示
					Controller<TeropController>().StartTerop(TEROP_TYPE.BATTLE_WIN, (_sender) =>
					{
						OnStopTelop(_sender);
					});
					break;

				case STEP.WAIT_TEROP:
					break;

				case STEP.END:
					return true;
			}

			return false;
		}

		private void OnStopTelop(GameObject _sender)
		{
			step = (int)STEP.END;
			//TeropModelAnimationを起動
			var animator_controll = _sender.GetComponent<AnimatorControll>();
			animator_controll.Animator.SetInteger("State", (int)State.Loop);
			animator_controll.PlayAnimation("TeropWinLoop", true);
		}
	}
}
