/*
 * Records skill visual effects in the battle context's SkillResult and maps effect types to prefab
 * names. AddVFX first clears SkillResult, so each call replaces earlier data; only four effect
 * types have a resource, and for the rest nothing is recorded. GetVFXPrefabName covers more types
 * and picks the recovery prefab by whether the caster is a BattleMember.
 */
using System.Collections.Generic;

namespace JALLELIX
{
	/// <summary>
	/// VFX用データ作成処理
	/// </summary>
	public static class VFXUtility
	{
		public static void AddVFX(EffectType _effect_type, IEnumerable<BattlePerson> _targets, int _param)
		{
			Clear();

			string resource_path = string.Empty;

			switch (_effect_type)
			{
				case EffectType.FixedDamage:
					resource_path = BattleLoadingEntity.DIRECT_DAMAGE_VFX_NAME;
					break;
				case EffectType.MaxHpPercentDamage:
					resource_path = BattleLoadingEntity.PERCENT_DAMAGE_VFX_NAME;
					break;
				case EffectType.HpRecovery:
					resource_path = BattleLoadingEntity.RECOVERY_VFX_NAME;
					break;
				case EffectType.ReloadFixedIncrease:
					resource_path = BattleLoadingEntity.RELOAD_VFX_NAME;
					break;
			}

			// Unmapped types return here after the Clear, leaving SkillResult empty.
			if (string.IsNullOrEmpty(resource_path))
			{
				return;
			}

			BattleManager.Instance.Context.SkillResult.Add(_effect_type);

			List<VFXEntity> entity_list = new List<VFXEntity>();
			VFXEntity entity = new VFXEntity();
			entity.ResourcePath = resource_path;

			// One entity holds every target with the same value; for three targets and a _param of
			// 100, Values is 100, 100, 100.
			foreach (var person in _targets)
			{
				entity.Targets.Add(person);
				entity.Values.Add(_param);
			}

			entity_list.Add(entity);
			BattleManager.Instance.Context.SkillResult.Add(entity_list);
		}

		/// <summary>
		/// 全データを削除
		/// </summary>
		public static void Clear()
		{
			BattleManager.Instance.Context.SkillResult.Clear();
		}
		
		public static string GetVFXPrefabName(BattlePerson _caster, EffectType _type)
		{
			switch(_type)
			{
				case EffectType.FixedDamage:
				case EffectType.AttributeSpecialDamage:
				case EffectType.ReloadSpecialDamage:
					return BattleLoadingEntity.DIRECT_DAMAGE_VFX_NAME;

				case EffectType.MaxHpPercentDamage:
				case EffectType.CurrentHpPercentDamage:
					return BattleLoadingEntity.PERCENT_DAMAGE_VFX_NAME;

				case EffectType.EnergyDrain:
					return BattleLoadingEntity.DIRECT_DAMAGE_VFX_NAME;

				case EffectType.HpRecovery:
					if(_caster is BattleMember)
					{
						return BattleLoadingEntity.RECOVERY_VFX_NAME;
					}

					// Casters that are not a BattleMember get RECOVERY_ALONE_VFX_NAME.
					return BattleLoadingEntity.RECOVERY_ALONE_VFX_NAME;

				case EffectType.ReloadDecrease:
				case EffectType.ReloadFixedIncrease:
				case EffectType.ReloadMultiIncrease:
				case EffectType.SkillIncrease:
					return BattleLoadingEntity.RELOAD_VFX_NAME;

				// Unlisted types yield an empty string.
				default: return string.Empty;
			}
		}
	}
}
