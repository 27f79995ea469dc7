// @file BattleParameter.cs
// @brief バトルパラメータ格納クラス
//------------------------------------------
using UnityEngine;
using System;
using System.Collections.Generic;


namespace JALLELIX {
    /// <summary>
    /// バトルパラメータ格納クラス
    /// </summary>
    public class BattleParameter : ScriptableObject {
        /// <summary>パワーチャージカメラ</summary>
        [Serializable]
        public class PowerChargeCameraParam {
            /// <summary>
            /// Each entry pairs a start pose and an end pose, each with its own interval, position,
            /// rotation and field of view, under one effect time and ease; the entries live in
            /// powerChargeCameraParamList.
            /// </summary>
            [SerializeField]
            float effectTime;
            /// <summary>
            /// Field initializers like this easeInBack only seed new entries; values saved on the
            /// asset replace them when it loads.
            /// </summary>
            [SerializeField]
            iTween.EaseType effectEase = iTween.EaseType.easeInBack;
            /// <summary>
            /// Each interval is a plain float with no initializer, so start and end intervals are 0
            /// until set on the asset.
            /// </summary>
            [SerializeField]
            float startInterval;
            [SerializeField]
            Vector3 startPosition = Vector3.zero;
            [SerializeField]
            Vector3 startRotation = Vector3.zero;
            /// <summary>
            /// Start and end field of view have no initializer or Range attribute, so a new entry
            /// holds 0 for both until set on the asset.
            /// </summary>
            [SerializeField]
            float startFiledOfView;
            [SerializeField]
            float endInterval;
            [SerializeField]
            Vector3 endPosition = Vector3.zero;
            [SerializeField]
            Vector3 endRotation = Vector3.zero;
            [SerializeField]
            float endFiledOfView;


            /// <summary>
            /// Every getter returns the stored value unchanged; floats, Vector3 and the ease enum
            /// are value types, so callers get copies and cannot edit the entry through them.
            /// </summary>
            public float EffectTime { get { return effectTime; } }
            public iTween.EaseType EffectEase { get { return effectEase; } }
            public float StartInterval { get { return startInterval; } }
            public Vector3 StartPosition { get { return startPosition; } }
            public Vector3 StartRotation { get { return startRotation; } }
            public float StartFiledOfView { get { return startFiledOfView; } }
            public float EndInterval { get { return endInterval; } }
            public Vector3 EndPosition { get { return endPosition; } }
            public Vector3 EndRotation { get { return endRotation; } }
            public float EndFiledOfView { get { return endFiledOfView; } }
        }


        /// <summary>パワーチャージビューのパラメータ</summary>
        [Serializable]
        public class PowerChargeViewParam {
            /// <summary>
            /// One key frame for the light, heart and shine animation lists: a tween time and ease
            /// plus the target 2D position, scale, rotation and alpha.
            /// </summary>
            [SerializeField]
            float effectTime;
            [SerializeField]
            iTween.EaseType effectEase = iTween.EaseType.easeInBack;
            [SerializeField]
            Vector2 position = Vector2.zero;
            [SerializeField]
            Vector2 scale = Vector2.one;
            [SerializeField]
            float rotate;
            /// <summary>
            /// Alpha defaults to 1 and scale to (1, 1); alpha has no Range attribute, so the
            /// Inspector does not restrict it to 0 to 1.
            /// </summary>
            [SerializeField]
            float alpha = 1.0f;


            public float EffectTime { get { return effectTime; } }
            public iTween.EaseType EffectEase { get { return effectEase; } }
            /// <summary>
            /// The field is a Vector2 but the getter returns Vector3 through Unity's implicit
            /// conversion, so (10, 20) comes back as (10, 20, 0).
            /// </summary>
            public Vector3 Position { get { return position; } }
            public Vector2 Scale { get { return scale; } }
            public float Rotate { get { return rotate; } }
            public float Alpha { get { return alpha; } }
        }


        /// <summary>パワーチャージカラーテーブル</summary>
        [Serializable]
        public class PowerChargeColorTable : Serialize.SerializableDictionary.TableBase<AttributeType, Color, PowerChargeColorPair> { }


        /// <summary>パワーチャージカラーペア</summary>
        [Serializable]
        public class PowerChargeColorPair : Serialize.SerializableDictionary.KeyAndValue<AttributeType, Color> { }
        
        /// <summary>
        /// One entry of the power gauge step list: a step number, a strength and a zone size, all
        /// read-only to callers.
        /// </summary>
        [Serializable]
        public class ShootStepEntity
        {
            [SerializeField]
            private int step;
            /// <summary>
            /// Range(0, 1) only shapes the Inspector slider; it does not clamp values reaching the
            /// field any other way.
            /// </summary>
            [SerializeField, Range(0, 1)]
            private float strength;
            /// <summary>
            /// Zone size has no Range attribute; new entries start at 0.5, with step and strength
            /// at 0.
            /// </summary>
            [SerializeField]
            private float zoneSize = 0.5f;

            /// <summary>
            /// Getters only, so entries cannot be edited through this type, even though the list
            /// holding them is returned as-is by PowerGaugeShootStep.
            /// </summary>
            public int Step
            {
                get { return this.step; }
            }

            public float Strength
            {
                get { return this.strength; }
            }

            public float ZoneSize
            {
                get { return this.zoneSize; }
            }
        }


        // 以下パラメータ定義
        /// <summary>弾発射後のタイムアウト時間</summary>
        [Header("弾発射後のタイムアウト時間")]
        [SerializeField, Range(1.0f, 10.0f)]
        float shootTimeOut = 4.0f;
        /// <summary>ダメージゲージの色</summary>
        [Header("ダメージゲージの色")]
        [SerializeField]
        Color damageColor = Color.red;
        /// <summary>回復ゲージの色</summary>
        [Header("回復ゲージの色")]
        [SerializeField]
        Color recoverColor = Color.green;
        /// <summary>パーティのアイコン1つの幅</summary>
        [Header("パーティのアイコン1つの幅")]
        [SerializeField]
        float partyIconWidth;
        /// <summary>パーティのアイコン1つの高さ</summary>
        [Header("パーティのアイコン1つの高さ")]
        [SerializeField]
        float partyIconHeight;
        /// <summary>パーティのアイコンY座標</summary>
        [Header("パーティのアイコンY座標")]
        [SerializeField]
        float partyIconPosY = 62.0f;
        /// <summary>パーティーのHPゲージの色</summary>
        [Header("パーティーのHPゲージの色")]
        [SerializeField]
        Color partyHpGaugeColor = Color.blue;


        /// <summary>文系コンボ数字の色</summary>
        [Header("文系コンボ数字の色")]
        [SerializeField]
        Color artsCombCountColor = Color.red;
        /// <summary>理系コンボ数字の色</summary>
        [Header("理系コンボ数字の色")]
        [SerializeField]
        Color scienceCombCountColor = Color.blue;
        /// <summary>体系コンボ数字の色</summary>
        [Header("体系コンボ数字の色")]
        [SerializeField]
        Color physicalCombCountColor = Color.green;
        /// <summary>コンボ数字遷移値</summary>
        [Header("コンボ段階(配列の数字は変更しないこと)")]
        [SerializeField]
        int[] combStage = new int[5];
        /// <summary>メンバー攻撃時のアイコンスライド量</summary>
        [Header("メンバー攻撃時のアイコンスライド量")]
        [SerializeField]
        float attackIconSlideAmount = 25;
        /// <summary>メンバー攻撃時のアイコン移動時間</summary>
        [Header("メンバー攻撃時のアイコン移動時間")]
        [SerializeField]
        float attackIconSlideTime = 0.2f;
        /// <summary>メンバー攻撃時のアイコン移動行きのEase</summary>
        [Header("メンバー攻撃時のアイコン移動行きのEase")]
        [SerializeField]
        iTween.EaseType attackIconSlideForwardEase = iTween.EaseType.easeOutCubic;
        /// <summary>メンバー攻撃時のアイコン移動戻りのEase</summary>
        [Header("メンバー攻撃時のアイコン移動戻りのEase")]
        [SerializeField]
        iTween.EaseType attackIconSlideBackEase = iTween.EaseType.easeOutQuad;


        /// <summary>敵の後の背景領域レート</summary>
        [Header("敵の後の背景領域レート")]
        [SerializeField, Range(0.1f, 1.0f)]
        float enemyBgRate = .1f;
        /// <summary>敵出現ウェイト(敵が出現するまでの待機時間)</summary>
        [Header("敵出現ウェイト(敵が出現するまでの待機時間)")]
        [SerializeField]
        float enemyEnterWait = 1f;
        /// <summary>敵出現インターバル(敵が出現して次の敵が出るまでの間隔)</summary>
        [Header("敵出現インターバル(敵が出現して次の敵が出るまでの間隔)")]
        [SerializeField]
        float enemyEnterInterval = 0.25f;
        /// <summary>敵の座標</summary>
        [Header("敵の座標")]
        [SerializeField]
        Vector3 enemyStandPosition = Vector3.zero;
        /// <summary>敵の文系HPゲージの色</summary>
        [Header("敵の文系HPゲージの色")]
        [SerializeField]
        Color enemyArtsHpColor = Color.red;
        /// <summary>敵の理系HPゲージの色</summary>
        [Header("敵の理系HPゲージの色")]
        [SerializeField]
        Color enemyScienceHpColor = Color.blue;
        /// <summary>敵の体系HPゲージの色</summary>
        [Header("敵の体系HPゲージの色")]
        [SerializeField]
        Color enemyPhysicalHpColor = Color.green;


        /// <summary>引っ張ったときの最大角度</summary>
        [Header("引っ張ったときの最大角度")]
        [Range(0, 90)]
        [SerializeField]
        float pullLimitRot = 40;
        /// <summary>スリングの座標</summary>
        [Header("スリングの座標")]
        [SerializeField]
        Vector3 slingPosition = Vector3.zero;
        /// <summary>スリングゴムから弾までのオフセット</summary>
        [Header("スリングゴムから弾までのオフセット")]
        [SerializeField]
        Vector3 bulletOffsetToSling = Vector3.zero;
        /// <summary>弾発射までの遊び量</summary>
        [Header("弾発射までの遊び量")]
        [Range(0, 100)]
        [SerializeField]
        float pullMargin = 0;
        /// <summary>弾の引っ張り限界量</summary>
        [Header("弾の引っ張り限界量")]
        [SerializeField]
        float pullLimit;
        /// <summary>弾の最大スピード</summary>
        [Header("弾の最大スピード")]
        [SerializeField, Range(1.0f, 100.0f)]
        float bulletLimitSpeed = 1.0f;
        /// <summary>弾変更時の切り替えスピード</summary>
        [Header("弾変更時の切り替えスピード")]
        [SerializeField, Range(0, 1)]
        float highlightMoveTime = 0.3f;
        /// <summary>シュートターゲット座標</summary>
        [Header("シュートターゲット座標")]
        [SerializeField]
        Vector3 shootTargetPosition = Vector3.zero;
        /// <summary>バトル時のカメラのデフォルト画角</summary>
        [Header("バトル時のカメラのデフォルト画角")]
        [Range(20, 70f)]
        [SerializeField]
        float defaultBattleFiledOfView = 20.0f;
        /// <summary>バトル時のカメラの最大画角</summary>
        [Range(0, 50)]
        [SerializeField]
        [Header("バトル時のカメラの最大画角")]
        float limitBattleFiledOfView = 0.0f;
        /// <summary>パワーチャージカメラパラメータ</summary>
        [Header("パワーチャージカメラパラメータ")]
        [SerializeField]
        List<PowerChargeCameraParam> powerChargeCameraParamList;
        /// <summary>パワーチャージ光柱キーアニメーションパラメータ</summary>
        [Header("パワーチャージ光柱キーアニメーションパラメータ")]
        [SerializeField]
        List<PowerChargeViewParam> powerChargeLightKeyAnimation;
        /// <summary>パワーチャージハートキーフレームパラメータ</summary>
        [Header("パワーチャージハートキーフレームパラメータ")]
        [SerializeField]
        List<PowerChargeViewParam> powerChargeHeartKeyAnimation;
        /// <summary>パワーチャージ光キーフレームパラメータ</summary>
        [Header("パワーチャージ光キーフレームパラメータ")]
        [SerializeField]
        List<PowerChargeViewParam> powerChargeShineKeyAnimation;
        /// <summary>パワーチャージカラー</summary>
        [Header("パワーチャージカラー")]
        [SerializeField]
        PowerChargeColorTable powerChargeColor;
        /// <summary>拡散弾の発射後の拡散待機時間</summary>
        [Header("弾の共通パラメータ")]
        [Header("拡散弾の発射後の拡散待機時間")]
        [SerializeField, Range(0, 5)]
        float diffusionWaitTime;
        /// <summary>爆発弾の爆発待機時間</summary>
        [Header("爆発弾の爆発待機時間")]
        [SerializeField, Range(0, 5)]
        float explosionWaitTime;


        /// <summary>合体ピンの攻撃時間(移動時間)</summary>
        [Header("雑魚ピン攻撃パラメータ")]
        [Header("合体ピンの攻撃時間(移動時間)")]
        [SerializeField]
        float combinePinsAttackTime = 0.25f;
        /// <summary>合体ピンの攻撃時の移動Ease</summary>
        [Header("合体ピンの攻撃時の移動Ease")]
        [SerializeField]
        iTween.EaseType combinePinsMoveEase = iTween.EaseType.easeOutQuart;
        /// <summary>合体ピンの攻撃時のスケールEase</summary>
        [Header("合体ピンの攻撃時のスケールEase")]
        [SerializeField]
        iTween.EaseType combinePinsScaleEase = iTween.EaseType.easeInOutBack;
        /// <summary>合体してから攻撃までの遅延時間</summary>
        [Header("合体してから攻撃までのウェイト")]
        [SerializeField]
        float combinePinsAttackWait = 0.7f;
        /// <summary>合体ピンの攻撃後のスケール値</summary>
        [Header("合体ピンの攻撃後のスケール値")]
        [SerializeField]
        float combinePinsFinalScaleRate = 0.5f;
        /// <summary>雑魚ピン合体時の1ピンのスケール値</summary>
        [Header("雑魚ピン合体時の1ピンのスケール値")]
        [SerializeField]
        float combineScaleAmount = 0.05f;
        /// <summary>雑魚ピン合体時のスケール限界値</summary>
        [Header("雑魚ピン合体時のスケール限界値")]
        [SerializeField]
        float combineScaleLimit = 2.5f;
        /// <summary>雑魚ピン１つ１つの合体時のウェイト</summary>
        [Header("雑魚ピン１つ１つの合体時のウェイト")]
        [SerializeField]
        float combineWait = 0.02f;
        /// <summary>パワーゲージが始点から終点までの移動にかかる時間</summary>
        [Header("パワーゲージ")]
        [Header("パワーゲージが始点から終点までの移動にかかる時間")]
        [SerializeField]
        float powerGaugeSpeed = 1.5f;
        /// <summary>パワーゲージが自動的に隠れる時間</summary>
        [Header("パワーゲージが自動的に隠れる時間")]
        [SerializeField]
        float powerGaugeAutoHideTime = 0.5f;

        /// <summary>
        /// Nothing in this class sorts these entries by Step or rejects repeated step numbers;
        /// readers see them in the order they were laid out on the asset.
        /// </summary>
        [Header("パワーゲージ段階")]
        [SerializeField]
        List<ShootStepEntity> powerGaugeShootStep;


        /// <summary>パワーゲージの出現/消失アニメーション時間</summary>
        [Header("パワーゲージの出現/消失アニメーション時間")]
        [SerializeField]
        float powerGaugeInOutAnimationTime = 0.1f;
        /// <summary>ミス時のカーブの強さ</summary>
        [Header("ミス時のカーブの強さ")]
        [SerializeField]
        float curveForce = 0.75f;
        /// <summary>インパクトゾーン切り替えアニメーション時間</summary>
        [Header("インパクトゾーン切り替えアニメーション時間（秒）")]
        [SerializeField]
        private float impactZoneAnimationTime = 0.25f;
        /// <summary>ガイドラインのスピード係数</summary>
        [Header("ガイドラインのスピード係数")]
        [SerializeField, Range(0.01f, 0.5f)]
        private float guideLineAnimationeSpeed = 0.1f;
        /// <summary>バースト弾の挙動を拡散バズーカへ</summary>
        [Header("バースト弾の挙動を拡散バズーカへ")]
        [SerializeField]
        private bool isDiffusionBazooka = true;

        /// <summary>
        /// Like the nested types, the parameters are read-only at runtime through these getters;
        /// CurveForce is the only one here that changes the stored value on the way out.
        /// </summary>
        public float CombinePinsAttackTime { get { return this.combinePinsAttackTime; } }
        public iTween.EaseType CombinePinsMoveEase { get { return this.combinePinsMoveEase; } }
        public iTween.EaseType CombinePinsScaleEase { get { return this.combinePinsScaleEase; } }
        public float CombinePinsAttackWait { get { return this.combinePinsAttackWait; } }
        public float CombinePinsFinalScaleRate { get { return this.combinePinsFinalScaleRate; } }
        /// <summary>
        /// Only the defaults relate here: the 2.5 limit equals 50 times the 0.05 per-pin amount;
        /// how the two are applied is left to callers.
        /// </summary>
        public float CombineScaleAmount { get { return this.combineScaleAmount; } }
        public float CombineScaleLimit { get { return this.combineScaleLimit; } }
        public float CombineWait { get { return this.combineWait; } }
        public float PowerGaugeSpeed { get { return this.powerGaugeSpeed; } }
        public float PowerGaugeAutoHideTime { get { return this.powerGaugeAutoHideTime; } }
        public float PowerGaugeInOutAnimationTime { get { return powerGaugeInOutAnimationTime; } }
        /// <summary>
        /// Returns the serialized list itself rather than a copy, so adding, removing or reordering
        /// entries through it changes the asset's data in memory.
        /// </summary>
        public List<ShootStepEntity> PowerGaugeShootStep { get { return this.powerGaugeShootStep; } }
        /// <summary>
        /// Scales the stored value down by 1000 on every read without touching the field: the
        /// default 0.75 is returned as 0.00075.
        /// </summary>
        public float CurveForce { get { return this.curveForce / 1000; } }
        public float ImpactZoneAnimationTime { get { return this.impactZoneAnimationTime; } }
        /// <summary>
        /// Guide-line speed is held to 0.01 to 0.5 in the Inspector, defaulting to 0.1.
        /// </summary>
        public float GuideLineAnimationeSpeed { get { return this.guideLineAnimationeSpeed; } }
        public Color DamageColor { get { return damageColor; } }
        public Color RecoverColor { get { return recoverColor; } }
        /// <summary>
        /// The 1 to 10 Range on the timeout field only limits the Inspector slider; the same holds
        /// for every Range attribute in this class.
        /// </summary>
        public float ShootTimeOut { get { return shootTimeOut; } }
        /// <summary>
        /// Party icon width and height have no initializer and read 0 until set on the asset;
        /// PartyIconPosY defaults to 62.
        /// </summary>
        public float PartyIconWidth { get { return partyIconWidth; } }
        public float PartyIconHeight { get { return partyIconHeight; } }
        public float PartyIconPosY { get { return partyIconPosY; } }
        public Color PartyHpGaugeColor { get { return partyHpGaugeColor; } }
        /// <summary>
        /// The three combo-count colors default to red, blue and green for arts, science and
        /// physical, the same trio the enemy HP colors use.
        /// </summary>
        public Color ArtsCombCountColor { get { return artsCombCountColor; } }
        public Color ScienceCombCountColor { get { return scienceCombCountColor; } }
        public Color PhysicalCombCountColor { get { return physicalCombCountColor; } }
        /// <summary>
        /// Returns the array instance itself; its initializer allocates 5 elements, but the length
        /// read back comes from the asset's saved data, and element writes through this getter
        /// change the shared array.
        /// </summary>
        public int[] CombStage { get { return combStage; } }
        public float AttackIconSlideAmount { get { return attackIconSlideAmount; } }
        public float AttackIconSlideTime { get { return attackIconSlideTime; } }
        public iTween.EaseType AttackIconSlideForwardEase { get { return attackIconSlideForwardEase; } }
        public iTween.EaseType AttackIconSlideBackEase { get { return attackIconSlideBackEase; } }
        /// <summary>
        /// Enemy background rate is limited in the Inspector to 0.1 to 1 and defaults to the lower
        /// end, 0.1.
        /// </summary>
        public float EnemyBgRate { get { return enemyBgRate; } }
        public float EnemyEnterWait { get { return enemyEnterWait; } }
        public float EnemyEnterInterval { get { return enemyEnterInterval; } }
        /// <summary>
        /// Enemy, sling, bullet offset and shoot target positions all default to Vector3.zero.
        /// </summary>
        public Vector3 EnemyStandPosition { get { return enemyStandPosition; } }
        public Color EnemyArtsHpColor { get { return enemyArtsHpColor; } }
        public Color EnemyScienceHpColor { get { return enemyScienceHpColor; } }
        public Color EnemyPhysicalHpColor { get { return enemyPhysicalHpColor; } }
        /// <summary>
        /// PullLimitRot is kept to 0 to 90 in the Inspector, while PullLimit has neither Range nor
        /// initializer and reads 0 until set.
        /// </summary>
        public float PullLimitRot { get { return pullLimitRot; } }
        public Vector3 SlingPosition { get { return slingPosition; } }
        public Vector3 BulletOffsetToSling { get { return bulletOffsetToSling; } }
        /// <summary>
        /// The pull margin's Inspector range is 0 to 100 with a default of 0.
        /// </summary>
        public float PullMargin { get { return pullMargin; } }
        public float PullLimit { get { return pullLimit; } }
        /// <summary>
        /// Bullet speed limit defaults to 1, the lowest value its 1 to 100 Inspector range allows.
        /// </summary>
        public float BulletLimitSpeed { get { return bulletLimitSpeed; } }
        /// <summary>
        /// HighlightMoveTime is kept to 0 to 1 in the Inspector and defaults to 0.3.
        /// </summary>
        public float HighlightMoveTime { get { return highlightMoveTime; } }
        public Vector3 ShootTargetPosition { get { return shootTargetPosition; } }
        /// <summary>
        /// The default field of view starts at 20, the bottom of its 20 to 70 range, while the
        /// limit uses a separate 0 to 50 range starting at 0; nothing here compares the two.
        /// </summary>
        public float DefaultBattleFiledOfView { get { return defaultBattleFiledOfView; } }
        public float LimitBattleFiledOfView { get { return limitBattleFiledOfView; } }
        /// <summary>
        /// The camera list and the three key-frame lists are returned as the same List objects the
        /// asset holds, in the order set on the asset.
        /// </summary>
        public List<PowerChargeCameraParam> PowerChargeCameraParamList { get { return powerChargeCameraParamList; } }
        public List<PowerChargeViewParam> PowerChargeLightKeyAnimation { get { return powerChargeLightKeyAnimation; } }
        public List<PowerChargeViewParam> PowerChargeHeartKeyAnimation { get { return powerChargeHeartKeyAnimation; } }
        public List<PowerChargeViewParam> PowerChargeShineKeyAnimation { get { return powerChargeShineKeyAnimation; } }
        /// <summary>
        /// Color table keyed by AttributeType; how lookups behave comes from its
        /// serializable-dictionary base, TableBase.
        /// </summary>
        public PowerChargeColorTable PowerChargeColor { get { return powerChargeColor; } }
        /// <summary>
        /// Both wait times are limited in the Inspector to 0 to 5 and have no initializer, so they
        /// read 0 until set.
        /// </summary>
        public float DiffusionWaitTime { get { return diffusionWaitTime; } }
        /// <summary>
        /// The bazooka switch is a plain flag that defaults to true.
        /// </summary>
        public bool IsDiffusionBazooka { get { return this.isDiffusionBazooka; } }
        public float ExplosionWaitTime { get { return explosionWaitTime; } }
    }
}
