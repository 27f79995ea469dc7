/*
 * Brings in the current wave's enemies: Begin clears the old ones, Process starts the enter
 * animation, and its callback drops any saved SuspendDataContext and moves to the serif step. On
 * boss waves the first enemy's entry talk plays and the coroutine waits for the balloon; on other
 * waves it ends at once. UPDATE_DISPLAY follows.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// 敵登場処理フェーズ.
	/// </summary>
	public class EnemyEnterPhase : BattlePhaseBase
	{
		private enum STEP
		{
			START_ENTER,	//登場演出
			WAIT_ENTER,
			START_SERIF,	//登場セリフ
			WAIT_SERIF,
			END,
		}

		public EnemyEnterPhase() : base()
		{
		}

		public override void Begin(BattleContext _context)
		{
			base.Begin(_context);

			battleContext.ClearEnemy();

			NextStep((int)STEP.START_ENTER);
			next = (int)BattleManager.BATTLE_PHASE.UPDATE_DISPLAY;
		}

		public override bool Process()
		{
			base.Process();

			switch ((STEP)step)
			{
				case STEP.START_ENTER:
					NextStep((int)STEP.WAIT_ENTER);

					Controller<EnemyController>().StartEnemyEnter(() =>
					{
						//遷移シーン用にデータコンテキストを保存していた場合は、削除する
						Context.SuspendDataContext = null;
						NextStep((int)STEP.START_SERIF);
					});
					break;

				case STEP.WAIT_ENTER:
					break;

				case STEP.START_SERIF:
					NextStep((int)STEP.WAIT_SERIF);
					StartCoroutine(EnterEnemySerif());
					break;

				case STEP.WAIT_SERIF:
					break;

				case STEP.END:
					return true;
			}

			return false;
		}

		private IEnumerator EnterEnemySerif()
		{
			if (Context.IsBossWave == false)
			{
				NextStep((int)STEP.END);
				yield break;
			}

			Controller<EnemyBalloonControll>().StartEnterTalk(Context.EnemyList.FirstOrDefault().EnemyData.enemy_id);
			// yield return null resumes on the next frame, so the balloon is checked once per
			// frame until done.
			while (!Controller<EnemyBalloonControll>().IsDone)
			{
				yield return null;
			}

			NextStep((int)STEP.END);
			yield break;
		}
	}
}
