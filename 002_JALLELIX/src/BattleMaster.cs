/*
 * A placeholder battle participant. Every stat reads as zero, the attribute as None, the skill as
 * null and the index as -1, and each setter and AddHP discard what they receive.
 */
using System;

namespace JALLELIX
{
    public class BattleMaster : BattlePerson
    {
        public override AttributeType Attribute { get { return AttributeType.None; } }
        public override int BuffedAttackPower { get { return 0; } }
        public override int BuffedDefencePower { get { return 0; } }
        public override int BuffedReloadSpeed { get { return 0; } }
        public override int HP { get { return 0; } protected set { } }
        public override int MaxHP { get { return 0; } }
        public override int Index { get { return -1; } protected set { } }
        public override int ReloadCount { get {return 0; } set { } }
        public override int SkillCount { get { return 0; } set { } }
        public override BattleSkill SkillData { get {return null; }set{ } }
        /// <summary>
        /// Damage and healing leave it unchanged, so its HP stays 0.
        /// </summary>
        public override void AddHP(int _hp , DamageType _damage_typ) { }
    }
}
