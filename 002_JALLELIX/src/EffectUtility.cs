/*
 * Builds EffectQueue objects for EffectController and turns a TargetMaster filter string into an
 * EffectTarget and a parameter. The same filter text maps to opposite sides depending on the
 * caster. For a BattleMember, allies are Members and opponents are Enemys; for any other caster it
 * is the reverse. The reload and skill builders choose the effect type from the sign of the count,
 * and builders given no caster use BattleManager.Instance.BattleMaster.
 */
using UnityEngine;
using System.Linq;
using JALLELIX.Data;

namespace JALLELIX
{
    public static class EffectUtility
    {
		/// <summary>
		///  default ターゲット相手全体
		/// </summary>
        public static readonly int TargetAll;
		/// <summary>
		///  default 1
		/// </summary>
        public static readonly int TargetOne = 1;

        /// <summary>
        /// Returns null for no target (なし), for the pin filters and for any unknown filter. Some
        /// filters throw NotImplementedException on one side only.
        /// </summary>
        public static EffectTargetInfo GetEffectTargetInfo(BattlePerson caster, TargetMaster target)
        {

            if (caster is BattleMember)
            {
                switch (target.target_filter)
                {
                case "なし":
                    return null;
                case "自分":
                    // Self targeting passes the caster's Index, which GetTargets matches exactly
                    // instead of using it as a count.
                    return new EffectTargetInfo(EffectTarget.CertainMembers, caster.Index);
                case "味方":
                    return new EffectTargetInfo(EffectTarget.Members, target.target_count);
                case "文系味方":
                    return new EffectTargetInfo(EffectTarget.ArtsMembers, target.target_count);
                case "理系味方":
                    return new EffectTargetInfo(EffectTarget.ScienceMembers, target.target_count);
                case "体系味方":
                    return new EffectTargetInfo(EffectTarget.PhysicalMembers, target.target_count);
                case "最大リロード味方":
                    return new EffectTargetInfo(EffectTarget.MaxReloadMembers, target.target_count);
                // The targeted and the random opponent filters both resolve to a random enemy pick
                // limited by target_count.
                case "ターゲット相手":
                    return new EffectTargetInfo(EffectTarget.RandomEnemy, target.target_count);
                case "ランダム相手":
                    return new EffectTargetInfo(EffectTarget.RandomEnemy, target.target_count);
                case "相手":
                    return new EffectTargetInfo(EffectTarget.Enemys, target.target_count);
                case "文系相手":
                    return new EffectTargetInfo(EffectTarget.ArtsEnemys, target.target_count);
                case "理系相手":
                    return new EffectTargetInfo(EffectTarget.ScienceEnemys, target.target_count);
                case "体系相手":
                    return new EffectTargetInfo(EffectTarget.PhysicalEnemys, target.target_count);
                case "リロード相手単体":
                case "リロード相手全体":
                case "リロード文系":
                case "リロード理系":
                case "リロード体系":
                case "攻撃相手":
                case "リロードでない相手":
                case "リロードでない相手全体":
                    // These reload and attack filters throw for a member caster.
                    throw new System.NotImplementedException();
                case "したっぱピン":
                case "ボスピン":
                case "ピン":
                default:
                    break;
                }
            }
            else
            {
                switch (target.target_filter)
                {
                case "なし":
                    return null;
                case "自分":
                    return new EffectTargetInfo(EffectTarget.CertainEnemys, caster.Index);
                case "味方":
                    return new EffectTargetInfo(EffectTarget.Enemys, target.target_count);
                case "文系味方":
                    return new EffectTargetInfo(EffectTarget.ArtsEnemys, target.target_count);
                case "理系味方":
                    return new EffectTargetInfo(EffectTarget.ScienceEnemys, target.target_count);
                case "体系味方":
                    return new EffectTargetInfo(EffectTarget.PhysicalEnemys, target.target_count);
                case "最大リロード味方":
                    // An enemy caster has no mapping for max-reload allies.
                    throw new System.NotImplementedException();
                case "ターゲット相手":
                    return new EffectTargetInfo(EffectTarget.RandomMember, target.target_count);
                case "ランダム相手":
                    return new EffectTargetInfo(EffectTarget.RandomMember, target.target_count);
                case "相手":
                    return new EffectTargetInfo(EffectTarget.Members, target.target_count);
                case "文系相手":
                    return new EffectTargetInfo(EffectTarget.ArtsMembers, target.target_count);
                case "理系相手":
                    return new EffectTargetInfo(EffectTarget.ScienceMembers, target.target_count);
                case "体系相手":
                    return new EffectTargetInfo(EffectTarget.PhysicalMembers, target.target_count);
                case "リロード相手単体":
                    // ReloadRandomMember gets the target_count limit and random pick in
                    // GetTargets. ReloadMembers returns every member who is reloading.
                    return new EffectTargetInfo(EffectTarget.ReloadRandomMember, target.target_count);
                case "リロード相手全体":
                    return new EffectTargetInfo(EffectTarget.ReloadMembers, target.target_count);
                case "リロード文系":
                    return new EffectTargetInfo(EffectTarget.ReloadArtsMember, target.target_count);
                case "リロード理系":
                    return new EffectTargetInfo(EffectTarget.ReloadScienceMember, target.target_count);
                case "リロード体系":
                    return new EffectTargetInfo(EffectTarget.ReloadPhysicalMember, target.target_count);
                case "攻撃相手":
                    throw new System.NotImplementedException();
                case "リロードでない相手":
                    return new EffectTargetInfo(EffectTarget.NotReloadRandomMember, target.target_count); 
                case "リロードでない相手全体":
                    return new EffectTargetInfo(EffectTarget.NotReloadMembers, target.target_count); 
                case "したっぱピン":
                case "ボスピン":
                case "ピン":
                default:
                    break;
                }
            }

            return null;
        }

        /// <summary>
        /// The caster must be a BattleMember: for any other caster the cast gives null and reading
        /// ComboCount throws. With Enemys and TargetOne, GetTargets picks one random enemy.
        /// </summary>
        public static EffectQueue MemeberAttackQueue(BattlePerson _caster)
        {
            EffectQueue queue = new EffectQueue(EffectType.FixedDamage, EffectTarget.Enemys, TargetOne, EffectSource.Attack, _caster);

            float comb_correction = BattleUtility.GetCombCorrection((_caster as BattleMember).ComboCount);

            // Base damage is the buffed attack power times the combo correction for the member's
            // ComboCount.
            queue.Param1 = _caster.BuffedAttackPower * comb_correction;
            queue.Param2 = 1; 
            queue.Param3 = 0;

            return queue;
        }

        public static EffectQueue EnemyPinAttackQueue(
            BattlePerson _caster,
            int _attack,
            float _buffed_defence,
            float _pin_correction,
            int _pin_num)
        {
            // Damage is worked out here from the pin values and stored in Param1. Members with
            // TargetOne hits one random member.
            return new EffectQueue(
                EffectType.FixedDamage,
                EffectTarget.Members,
                TargetOne,
                EffectSource.None,
                _caster)
            {
                Param1 = BattleUtility.GetAttackDamageToMember(_attack, _buffed_defence, _pin_correction, _pin_num),
                Param2 = 1,
                Param3 = 0
            };
        }

        public static EffectQueue MemberHpRecoveryQueue(float _recovery_rate)
        {
            EffectQueue queue = new EffectQueue(
                                    EffectType.HpRecovery,
                                    EffectTarget.Members,
                                    TargetOne,
                                    EffectSource.SKill,
                                    BattleManager.Instance.BattleMaster);

            // A negative rate is flipped, so -0.25 becomes 0.25.
            if (_recovery_rate < 0)
            {
                _recovery_rate = -_recovery_rate;
            }

            queue.Param1 = _recovery_rate;

            queue.Param2 = 1; 
            queue.Param3 = 0;

            return queue;
        }

        public static EffectQueue ReloadCountQueue(int _count , EffectTarget _tartget , int _target_num = 0 ,EffectSource _source = EffectSource.None )
        {
            // A positive count gives ReloadFixedIncrease, and zero or less gives ReloadDecrease.
            // Param1 keeps the signed count, so EffectOnReloadCount adds it either way: -3 lowers
            // each target's reload count by 3.
            EffectType type = EffectType.ReloadDecrease;

            if( _count > 0 )
            {
                type = EffectType.ReloadFixedIncrease;
            }

            // Both branches end with _target_num, and 0 (TargetAll) means every match.
            int target_num = TargetAll;

            if ( _target_num != TargetAll )
            {
                        target_num = _target_num;
             }

            return new EffectQueue 
                ( type ,  _tartget , target_num , _source , BattleManager.Instance.BattleMaster )
            { 
                Param1 = _count 
            };
        }

        /// <summary>
        /// Uses the same type rule, but the target comes from the TargetTable row for _target_id,
        /// read from the caster's side.
        /// </summary>
        public static EffectQueue ReloadCountQueue
                ( int _count , int _target_id , BattlePerson _caster , EffectSource _source = EffectSource.None )
        {
            EffectType type = EffectType.ReloadDecrease;

            if( _count > 0 )
            {
                type = EffectType.ReloadFixedIncrease;
            }

            // GetEffectTargetInfo returns null for "なし", for pin filters or for an unknown
            // filter: there is no one to reload, so no queue.
            EffectTargetInfo info = GetEffectTargetInfo ( _caster, Master.Instance.TargetTable[ _target_id ] );
            // GetEffectTargetInfo returns null for no target, pin filters and unknown filters. In
            // those cases there is no one to reload, so no queue is built.
            if ( info == null )
            {
                return null;
            }

            return new EffectQueue ( type ,  info.Target , info.Param , _source , BattleManager.Instance.BattleMaster )
                { 
                    Param1 = _count 
                };
            
        }

        public static EffectQueue SkillCountQueue(int _count, EffectTarget _tartget, int _target_num = 0, EffectSource _source = EffectSource.None)
        {
            // Zero or less gives SkillDecrease. PlayVFXAndEffect sends it to EffectOnSkillCount,
            // which adds the signed count.
            EffectType type = EffectType.SkillDecrease;
            
            if (_count > 0)
            {
                type = EffectType.SkillIncrease;
            }
            
            return new EffectQueue(type, _tartget, _target_num, _source, BattleManager.Instance.BattleMaster)
            { Param1 = _count };
        }


    }
}
