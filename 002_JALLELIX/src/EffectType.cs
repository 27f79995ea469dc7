namespace JALLELIX
{
    /// <summary>
    /// Values run from 1 to 11, then SkillDecrease jumps to 100, which makes HpFixedRecovery 101.
    /// Adding a member after SkillIncrease would collide with nothing, but one added after
    /// HpFixedRecovery continues from 102.
    /// </summary>
    public enum EffectType
    {
        /// <summary>
        /// vfx_id = effect_value1 = 固定値ダメージ
        /// </summary>
        FixedDamage = 1,
        /// <summary>
        /// 最大体力効果値にダメージ = effect_value1 = 大体力効果値にダメージ（％）
        /// </summary>
        MaxHpPercentDamage,
        /// <summary>
        /// 現在体力効果値にダメージ = effect_value1 = 現在体力効果値にダメージ（％）
        /// </summary>
        CurrentHpPercentDamage,
        /// <summary>
        /// 属性特攻ダメージ = effect_value1 = エビが持っている属性
        /// </summary>
        AttributeSpecialDamage,
        /// <summary>
        /// リロード特攻ダメージ = effect_value1 = エビが持っている属性
        /// </summary>
        ReloadSpecialDamage,
        /// <summary>
        /// エナジードレイン回復 effect_value1 = 液晶の増える数
        /// </summary>
        EnergyDrain,
        /// <summary>
        /// 体力回復 = effect_value1 = 現在の体力のマックス値％ 
        /// </summary>
        HpRecovery,
        /// <summary>
        /// リロード速度減少 = effect_value1 = リロード速度％
        /// </summary>
        ReloadDecrease,
        /// <summary>
        /// リロードの値減少 effect_value1 = リロードの数
        /// </summary>
        ReloadFixedIncrease,
        /// <summary>
        /// リロードの値　公倍 effect_value1 = リロードの倍数
        /// </summary>
        ReloadMultiIncrease,
        /// <summary>
        /// スキル増加 effect_value1 = スキル増加の数
        /// </summary>
        SkillIncrease,
        /// <summary>
        /// スキル減少 effect_value1 = スキル減少の数
        /// </summary>
        SkillDecrease = 100,
        /// <summary>
        /// 体力回復 vfxid = hprecvalue
        /// </summary>
        HpFixedRecovery,
    }
}
