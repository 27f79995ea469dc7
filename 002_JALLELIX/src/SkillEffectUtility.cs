/*
 * Builds an effect queue entry for a caster's skill and adds it to the battle's EffectController.
 * CreateQueue turns the skill's effect id and first target into an EffectQueue, SetSkillParam
 * fills its parameters by effect type, and AddSkillEffect registers it. SetEffectResult passes an
 * energy drain's result on to another queue's Param1.
 */
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// スキルのエフェクト関連のユーティリティ.
	/// </summary>
	public static class SkillEffectUtility
	{
		//効果発揮キューコントローラー
		private static EffectController EffectController
		{
			get
			{
				// Looked up on each access, not cached.
				return BattleManager.Instance.GetController<EffectController>();
			}
		}

		/// <summary>
		/// 指定したパーティからスキルエフェクト効果発揮キューを作成し、効果発揮キューに追加
		/// </summary>
		/// <param name="_person">BattlePerson</param>
		public static void AddSkillEffects(BattlePerson _person)
		{
			AddSkillEffect(_person);
		}

		public static void SetEffectResult(EffectQueue _src, EffectQueue _dsc)
		{
			switch(_src.Type)
			{
				case EffectType.EnergyDrain:
					_dsc.Param1 = (int)_src.EffectResult;
					break;
				default: break;
			}
		}

		private static void AddSkillEffect(BattlePerson _caster)
		{
			EffectQueue queue = CreateQueue(_caster);

			SetSkillParam(ref queue, _caster);

			// 効果発揮キューに登録
			EffectController.Add(queue);
		}

		private static EffectQueue CreateQueue(BattlePerson _caster)
		{
			BattleSkill battle_skill = _caster.SkillData;
			EffectTargetInfo info = EffectUtility.GetEffectTargetInfo(_caster, battle_skill.Target1);
			// SkillEffectId is cast straight to EffectType, so skill ids must match the enum's
			// values.
			return new EffectQueue((EffectType)battle_skill.SkillEffectId, info.Target, info.Param, EffectSource.SKill, _caster);
		}

		private static void SetSkillParam(ref EffectQueue _queue, BattlePerson _caster)
		{
			BattleSkill battle_skill = _caster.SkillData;

			// Types not listed keep the parameters the EffectQueue constructor gave them.
			switch (_queue.Type)
			{
				case EffectType.FixedDamage:
				case EffectType.ReloadSpecialDamage:
					_queue.Param1 = _caster.BuffedAttackPower;
					_queue.Param2 = battle_skill.Param1;
					_queue.Param3 = battle_skill.Param2;
					break;
				case EffectType.MaxHpPercentDamage:
				case EffectType.CurrentHpPercentDamage:
					_queue.Param1 = battle_skill.Param1;
					break;
				case EffectType.AttributeSpecialDamage:
					_queue.Param1 = _caster.BuffedAttackPower;
					_queue.Param2 = battle_skill.Param1;
					_queue.Param3 = battle_skill.Param2;
					break;
				case EffectType.EnergyDrain:
					_queue.Param1 = _caster.BuffedAttackPower;
					_queue.Param2 = battle_skill.Param1;
					_queue.Param3 = battle_skill.Param2;
					//HP吸収
					EffectQueue sub_queue = new EffectQueue(EffectType.HpFixedRecovery, EffectTarget.Members, EffectUtility.TargetOne, EffectSource.SKill, _queue.Caster);
					sub_queue.Param1 = 0;
					// Energy drain chains a fixed HP recovery for the members; a skill Param3 of
					// 50 gives a ratio of 0.5.
					sub_queue.Param2 = battle_skill.Param3 / 100f;
					_queue.ChainEffects.Add(sub_queue);
					break;

				case EffectType.HpRecovery:
					// Percent to ratio: a skill Param1 of 30 gives 0.3.
					_queue.Param1 = battle_skill.Param1 / 100f;
					break;

				case EffectType.ReloadDecrease:
					// Negated, so a skill Param1 of 2 becomes -2.
					_queue.Param1 = -battle_skill.Param1;
					break;

				case EffectType.ReloadFixedIncrease:
				case EffectType.ReloadMultiIncrease:
				case EffectType.SkillIncrease:
					_queue.Param1 = battle_skill.Param1;
					break;
			}
		}
	}
}
