/*
 * Plays the boss skill when the context flags one: the boss pin attack, the skill cut-in, then the
 * skill's effect, before turn end. Without the flag Begin goes straight to END. Each stage is
 * started once by Process and finished by a callback or coroutine that sets the next step, so
 * Process only idles in the wait steps.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// ボススキルフェーズ.
	/// </summary>
	public class BossSkillPhase : BattlePhaseBase
	{
		private const float Interval = 0.5f;

		private enum STEP
		{
			START_PIN_ATTACK,
			WAIT_PIN_ATTACK,
			START_CUTIN,
			WAIT_CUTIN,
			START_SERIF,
			WAIT_SERIF,
			START_EFFECT,
			WAIT_EFFECT,
			END,
		}

		public BossSkillPhase() : base()
		{
		}

		public override void Begin(BattleContext _context)
		{
			base.Begin(_context);

			// END is the default, so a turn with no boss skill finishes on the first Process call.
			NextStep((int)STEP.END);
			//スキル発動ならスキル演出フェーズに移行する。
			if(Context.IsBossSkill)
			{
				//スキルのセリフ表示、スキルカットインを見せてからスキルの演出を再生する処理に移行
				NextStep((int)STEP.START_PIN_ATTACK);
			}

			next = (int)BattleManager.BATTLE_PHASE.TURN_END;
		}

		public override bool Process()
		{
			base.Process();

			switch ((STEP)step)
			{
				case STEP.START_PIN_ATTACK:
					NextStep((int)STEP.WAIT_PIN_ATTACK);
					Controller<EnemyAttackControll>().BossPinAttack(() =>
					{
						step = (int)STEP.START_CUTIN;
					});
					break;

				case STEP.WAIT_PIN_ATTACK:
					break;

				//スキルカットイン演出、スキル宣言を再生する
				case STEP.START_CUTIN:
					step = (int)STEP.WAIT_CUTIN;
					// The first enemy in EnemyList supplies the cut-in id; the completion callback
					// moves on to START_EFFECT, passing over the serif steps.
					Controller<SkillViewControll>().StartBossSkillCutin(Context.EnemyList.FirstOrDefault().SkillData.SkillCutInId, () =>
					{
						step = (int)STEP.START_EFFECT;
					});
					break;

				case STEP.WAIT_CUTIN:
					break;

				//スキルの演出を再生する
				case STEP.START_EFFECT:
					NextStep((int)STEP.WAIT_EFFECT);
					StartCoroutine(StartBossSkillEffect());
					break;

				case STEP.WAIT_EFFECT:
					break;

				case STEP.END:
					if (Context.IsBossWave && Controller<EnemyController>().IsEnemysDead && Context.WaveCount == Context.MaxWaveNum)
					{
						next = (int)BattleManager.BATTLE_PHASE.TURN_END;
					}
					return true;
			}

			return false;
		}

		private IEnumerator EnterSkillSerif()
		{
			//返答演出
			BattleEnemy enemy = Context.EnemyList.FirstOrDefault();
			Controller<EnemyBalloonControll>().StartSkillSerif(enemy.Skills[enemy.CurrentSkillIndex].ID);
			while (!Controller<EnemyBalloonControll>().IsDone)
			{
				yield return null;
			}

			NextStep((int)STEP.START_EFFECT);
			yield break;
		}

		/// <summary>
		/// Queues the first enemy's skill effect, marks the skill used and applies the queue; its
		/// callback refreshes the party's reload and skill counts before setting END.
		/// </summary>
		private IEnumerator StartBossSkillEffect()
		{
			//スキルダメージ演出
			BattleEnemy enemy = Context.EnemyList.FirstOrDefault();
			SkillEffectUtility.AddSkillEffects(enemy);
			enemy.UsedSkill();
			yield return Controller<EffectController>().ApplyEffect(() =>
			{
				Controller<PartyController>().RelocateReloadCount();
				Controller<PartyController>().RelocateSkillCount();
				NextStep((int)STEP.END);
			}, true);
		}

		private IEnumerator WaitInterval()
		{
			yield return new WaitForSeconds(Interval);
		}
	}
}
