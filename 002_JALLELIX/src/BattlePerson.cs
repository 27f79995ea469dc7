/*
 * Sets out the stats that every battle participant exposes: attribute, index, HP, reload and skill
 * counters, buffed powers and skill data, plus AddHP for changing HP. BattleMaster fills this
 * contract with fixed zero values.
 */
using UnityEngine;


namespace JALLELIX
{
    /// <summary>
    /// 戦闘するキャラクターをBattleBehaviourにまではできないが似たようなことをするクラス
    /// </summary>
    public abstract class BattlePerson
    {
        /// <summary>
        /// ステータス倍率などを考慮したAttributeタイプ
        /// </summary>
        public abstract AttributeType Attribute { get; }
        public abstract int Index { get; protected set; }
        /// <summary>
        /// Only subclasses can write HP; code outside a subclass changes it through AddHP with a
        /// DamageType.
        /// </summary>
        public abstract int HP { get; protected set; }
        public abstract int MaxHP { get; }
        /// <summary>
        /// 射撃可能な残り回数
        /// </summary>
        public abstract int ReloadCount { get; set; }
        /// <summary>
        /// スキル発動回数
        /// </summary>
        public abstract int SkillCount { get; set; }
        /// <summary>
        /// ステータス倍率とバフを考慮した攻撃力
        /// </summary>
        public abstract int BuffedAttackPower { get; }
        /// <summary>
        /// ステータス倍率とバフを考慮した防御力
        /// </summary>
        public abstract int BuffedDefencePower { get; }
        /// <summary>
        /// ステータス倍率とバフを考慮したリロード速度
        /// </summary>
        public abstract int BuffedReloadSpeed { get; }
        public abstract BattleSkill SkillData { get; set; }
        /// <summary>
        /// Each subclass decides how _hp and the damage type are applied; BattleMaster ignores
        /// both.
        /// </summary>
        public abstract void AddHP(int _hp, DamageType _damage_typ);
    }
}
