/*
 * Static battle arithmetic: attribute pairs map to Weak, Guard or None and then to 2.0, 0.5 or 1.0
 * multipliers, which the damage formulas combine with attack, combo and pin corrections. Every
 * damage formula except GetAttackDamageToMember rounds, negates and passes through DamageMinCap,
 * so damage comes out as an HP change of at most -1; recoveries are rounded positives.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

namespace JALLELIX
{
    public static class BattleUtility
    {
        const float BaseUpValue = 2f;
        const float PinBaseUpValue = 2f;

        const int MinDamage = -1;

        /// <summary>
        /// Attacker Arts is Weak against Physical, Physical against Science and Science against
        /// Arts; the reverse pairings give Guard, equal attributes None.
        /// </summary>
        public static DamageType GetDamageType(AttributeType _scr, AttributeType _dsc)
        {
            switch (_scr)
            {
                case AttributeType.Arts:
                    if (_dsc == AttributeType.Physical) return DamageType.Weak;
                    if (_dsc == AttributeType.Science) return DamageType.Guard;
                    break;

                case AttributeType.Science:
                    if (_dsc == AttributeType.Arts) return DamageType.Weak;
                    if (_dsc == AttributeType.Physical) return DamageType.Guard;
                    break;

                case AttributeType.Physical:
                    if (_dsc == AttributeType.Science) return DamageType.Weak;
                    if (_dsc == AttributeType.Arts) return DamageType.Guard;
                    break;
            }

            return DamageType.None;
        }

        /// <summary>
        /// Example: attack 100, multiplier 1.5, fixed 20 against a Weak target gives (150 + 20) * 2
        /// = 340, returned as -340.
        /// </summary>
        public static int GetFixedDamage(float _attack, float _multiplier, float _fixed_value, BattlePerson _caster, BattlePerson _target)
        {
            var attribute_correction = GetAttributeCorrectionValue(_caster, _target);
            return DamageMinCap(-Mathf.RoundToInt((_attack * _multiplier + _fixed_value) * attribute_correction));
        }

        /// <summary>
        /// Multiplier is a percentage here: MaxHP 500 with 10 gives -50.
        /// </summary>
        public static int GetMaxHpPercentDamage(BattlePerson _target, float _multiplier)
        {
            return DamageMinCap(-Mathf.RoundToInt(_target.MaxHP * (_multiplier / 100f)));
        }

        /// <summary>
        /// Current HP 0 rounds to 0 and is capped to -1.
        /// </summary>
        public static int GetCurrentHpPercentDamage(BattlePerson _target, float _multiplier)
        {
            return DamageMinCap(-Mathf.RoundToInt(_target.HP * (_multiplier / 100f)));
        }

        public static int GetSpecialEffectDamage(int _count, float _multiplier, float _fixed_value)
        {
            return DamageMinCap(-Mathf.RoundToInt(_count * _multiplier + _fixed_value));
        }

        public static int GetFixedRecovery(float _fixed_value, float _multiplier)
        {
            return Mathf.RoundToInt(_fixed_value * _multiplier);
        }

        /// <summary>
        /// Unlike the damage versions, the multiplier is a fraction: MaxHP 500 with 0.2 recovers
        /// 100.
        /// </summary>
        public static int GetPercentRecovery(BattlePerson _target, float _multiplier)
        {
            return Mathf.RoundToInt(_target.MaxHP * _multiplier);
        }

        public static int GetAttackDamageToEnemy(BattleMember _member, BattleEnemy _enemy)
        {
            int attack = _member.BuffedAttackPower;
            float attribute_correction = GetAttributeCorrectionValue(_member, _enemy);
            float comb_correction = GetCombCorrection(_member.ComboCount);

            return DamageMinCap(-Mathf.RoundToInt(attack * attribute_correction * comb_correction));
        }

        /// <summary>
        /// Result is positive and uncapped; _pin_num must not be zero.
        /// </summary>
        public static int GetAttackDamageToMember(float _attack, float _buffed_defence, float _pin_correction, float _pin_num)
        {
            return Mathf.RoundToInt(_attack * _buffed_defence * _pin_correction / _pin_num);
        }

        /// <summary>
        /// Combo 1 gives sqrt(2) - 0.414 = 1.0; combo 2 gives 2 - 0.414 = 1.586, rounded to one
        /// decimal as 1.6; combo 0 gives -0.4.
        /// </summary>
        public static float GetCombCorrection(int _comb_num)
        {
            return Mathf.Round((Mathf.Pow(_comb_num * BaseUpValue, 0.5f) - (Mathf.Pow(BaseUpValue, 0.5f) - 1f)) * 10.0f) / 10.0f;
        }

        /// <summary>
        /// Sums AttackValue of pins that carry an IEnemyPin and adds one to the caller's counter
        /// per such pin without resetting it; a total of 3 gives 6^0.6 - 0.516 = 2.414, rounded to
        /// 2.4.
        /// </summary>
        public static float GetPinNumberCorrection(IEnumerable<PinBase> _list, ref int _active_enemy_pin)
        {
            int enemy_pin_num = 0;

            foreach (var pin in _list)
            {
                var enemy_pin = pin.GetComponent<IEnemyPin>();
                if (enemy_pin == null) continue;

                enemy_pin_num += enemy_pin.AttackValue;

                ++_active_enemy_pin;
            }

            return Mathf.Round((Mathf.Pow(enemy_pin_num * PinBaseUpValue, 0.6f) - (Mathf.Pow(PinBaseUpValue, 0.6f) - 1f)) * 10.0f) / 10.0f;
        }

        public static float GetAttributeCorrectionValue(BattlePerson _src, BattlePerson _dsc)
        {
            // 敵は属性補正を一切受けない
            if (_src is BattleEnemy)
            {
                return 1.0f;
            }

            DamageType type = GetDamageType(_src.Attribute, _dsc.Attribute);
            switch (type)
            {
                case DamageType.None:
                default:
                    return 1.0f;

                case DamageType.Weak:
                    return 2.0f;

                case DamageType.Guard:
                    return 0.5f;
            }
        }

        /// <summary>
        /// Damage is negative, so Min with -1 forces at least 1 point: 0 or positive results become
        /// -1.
        /// </summary>
        static int DamageMinCap(int _src)
        {
            return Mathf.Min(_src, MinDamage);
        }
    }
}
