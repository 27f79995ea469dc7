/*
 * Represents one party member in battle, built from a BattleCard that supplies its attribute,
 * attack, personal HP, skill and reload values. HP and MaxHP are not stored per member: they read
 * and write the single BattleParty held in BattleManager's context, so every member shares one HP
 * pool and AddHP forwards there. The member keeps its own reload gauge, skill gauge and combo
 * count, and the gauges are clamped so they never go below zero. Raising the combo count picks a
 * combo sound from how many configured thresholds the new count has reached.
 */
using System.Linq;
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// チームメンバー
    /// </summary>
    public class BattleMember : BattlePerson
    {
        /// <summary>
        /// 属性
        /// </summary>
        public override AttributeType Attribute
        {
            get
            {
                // The card stores the attribute as a number, and it is cast straight to
                // AttributeType.
                return (AttributeType)BattleCard.Card.attribute;
            }
        }

        public override int Index
        {
            get;
            protected set;
        }

        /// <summary>
        /// HP
        /// </summary>
        public override int HP
        {
            // Goes through the shared party, so setting HP on one member changes the HP that every
            // member reports.
            get { return SingletonMonoBehaviour<BattleManager>.Instance.Context.BattleParty.HP; }
            protected set { SingletonMonoBehaviour<BattleManager>.Instance.Context.BattleParty.HP = value; }
        }

        public override int MaxHP
        {
            get { return SingletonMonoBehaviour<BattleManager>.Instance.Context.BattleParty.MaxHP; }
        }

        private int reloadCount;
        /// <summary>
        /// リロードゲージ
        /// </summary>
        public override int ReloadCount
        {
            get
            {
                return this.reloadCount;
            }

            set
            {
                // Only the lower bound is enforced. For example, reloadCount 2 plus
                // AddReloadCount(-5) gives -3, which is stored as 0. There is no upper limit.
                this.reloadCount = value;
                if (this.reloadCount < 0)
                {
                    this.reloadCount = 0;
                }
            }
        }

        private int skillCount;
        /// <summary>
        /// スキルゲージ
        /// </summary>
        public override int SkillCount
        {
            get
            {
                return this.skillCount;
            }

            set
            {
                // Same rule as the reload gauge: a negative result is stored as 0 and there is no
                // maximum.
                this.skillCount = value;
                if (this.skillCount < 0)
                {
                    this.skillCount = 0;
                }
            }
        }

        /// <summary>
        /// バフを適用した攻撃力
        /// </summary>
        public override int BuffedAttackPower
        {
            get
            {
                // Returns the card's attack value unchanged; this getter reads no buff data.
                return this.BattleCard.Card.attack;
            }
        }
        /// <summary>
        /// バフを適用した防御力
        /// </summary>
        public override int BuffedDefencePower
        {
            get
            {
                // Returns a fixed 1; no card or buff value is read here.
                return 1;
            }
        }
        /// <summary>
        /// バフを適用したリロード速度
        /// </summary>
        public override int BuffedReloadSpeed
        {
            get
            {
                // Also a fixed 1, independent of the card's reload value.
                return 1;
            }
        }

        private BattleSkill battleSkill;
        /// <summary>
        /// スキルのデータ
        /// </summary>
        public override BattleSkill SkillData
        {
            get { return this.battleSkill; }
            set { this.battleSkill = value; }
        }


        /// <summary>
        /// 装備しているカードのデータ
        /// </summary>
        public BattleCard BattleCard { get; private set; }

        /// <summary>
        /// 個人のHP
        /// </summary>
        public int PersonalHP
        {
            get
            {
                // This card's share of the party pool: BattleParty.Add adds it to both the party
                // MaxHP and HP.
                return BattleCard.Card.hp;
            }
        }

        /// <summary>
        /// コンボ数
        /// </summary>
        public int ComboCount { get; private set; }

        /// <summary>
        /// Leaves BattleCard, SkillData and MemberScore null, so any getter that reads
        /// BattleCard.Card throws until an instance is built with the other constructor.
        /// </summary>
        public BattleMember()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BattleMember(BattleCard _battle_card, int _index)
        {
            BattleCard = _battle_card;
            this.Index = _index;

            // Must come after BattleCard is assigned, because both this line and ResetSkillCount
            // read BattleCard.Skill.
            this.SkillData = new BattleSkill(BattleCard.Skill);
            // The skill gauge starts at the card's charge value, not at zero.
            ResetSkillCount();
            // The reload gauge starts at 0 here, whereas ResetReloadCount sets it to the card's
            // own ReloadCount.
            this.ReloadCount = 0;
            this.ComboCount = 0;

            this.MemberScore = new MemberScore();
        }

        /// <summary>
        /// 表示状態
        /// </summary>
        public MemberView MemberView { get; set; }

        /// <summary>
        /// ダメージを与える
        /// </summary>
        public override void AddHP(int _value, DamageType _damage_type)
        {
            // 全体のHPのデータを更新する
            SingletonMonoBehaviour<BattleManager>.Instance.Context.BattleParty.AddHP(_value, _damage_type);
        }

        /// <summary>
        /// コンボ数を増やす
        /// </summary>
        public void AddComb(int _num = 1)
        {
            this.ComboCount += _num;

            // The stage is the number of CombStage thresholds that are at or below the new combo.
            // For example, with thresholds {3, 6, 10} and combo 7, the stage is 2 and COMBO_002
            // plays. The sound plays on every call that lands in stages 1 to 5, not only when a
            // threshold is crossed; stage 0 or any stage above 5 plays nothing.
            int stage = SingletonMonoBehaviour<BattleManager>.Instance.BattleParameter.CombStage.Where(value => value <= this.ComboCount).Count();

            switch (stage)
            {
                case 1:
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_ACTION_COMBO_001);
                    break;
                case 2:
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_ACTION_COMBO_002);
                    break;
                case 3:
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_ACTION_COMBO_003);
                    break;
                case 4:
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_ACTION_COMBO_004);
                    break;
                case 5:
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_ACTION_COMBO_005);
                    break;
            }
        }

        /// <summary>
        /// コンボを０にする
        /// </summary>
        public void ClearComb()
        {
            // Only the count is reset; no sound or view change happens here.
            this.ComboCount = 0;
        }

        /// <summary>
        /// リロードゲージをセットする
        /// </summary>
        public void SetReloadCount(int _num)
        {
            this.ReloadCount = _num;
        }

        public void AddReloadCount(int _num)
        {
            // Passes through the clamping setter, so subtracting more than the gauge holds leaves
            // it at 0.
            this.ReloadCount += _num;
        }

        public void ResetReloadCount()
        {
            // Refills the gauge from the card's ReloadCount.
            this.ReloadCount = BattleCard.ReloadCount;
        }

        /// <summary>
        /// スキルカウントを増やす
        /// </summary>
        public void AddSkillCount(int _num)
        {
            this.SkillCount += _num;
        }

        /// <summary>
        /// スキルカウントを直接セットする(再開時用)
        /// </summary>
        public void SetSkillCount(int _num)
        {
            // Also goes through the clamping setter, so a negative saved value is stored as 0.
            SkillCount = _num;
        }

        public void ResetSkillCount()
        {
            // Refills the skill gauge to the card skill's charge value, the same starting value
            // the constructor uses.
            this.SkillCount = BattleCard.Skill.charge;
        }

		/// <summary>
		/// バトルの記録
		/// </summary>
		public MemberScore MemberScore { get; set; }
	}
}
