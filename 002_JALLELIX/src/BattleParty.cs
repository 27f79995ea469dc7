/*
 * Holds the ordered party members and one pooled HP value for the whole team. Each member added
 * raises both MaxHP and HP by that card's PersonalHP, up to five members. AddHP clamps the new HP
 * into 0..MaxHP and refreshes the party HP view; a negative change also plays the damage effect
 * and a voice from a randomly chosen member. SetResumeData overwrites both values from saved data
 * and snaps the gauge without animation.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace JALLELIX
{
    public class BattleParty
    {
		/// <summary>
		/// Both HP and MaxHP start at 0 and grow only as members are added.
		/// </summary>
		public BattleParty()
        {
            Members = new List<BattleMember>();
            hp = 0;
        }

        /// <summary>
        /// Max HP
        /// </summary>
        public int MaxHP { get; set; }

        private int hp;

        /// <summary>
        /// 現在のHP
        /// </summary>
        public int HP
        {
            get
            {
                return hp;
            }

            set
            {
                hp = value;
            }
        }

        /// <summary>
        /// 順番に並んだ味方
        /// </summary>
        public IList<BattleMember> Members { get; protected set; }

        /// <summary>
        /// チームメンバーのHPを変動させる
        /// </summary>
        public void AddHP(int _value, DamageType _damage_type)
        {
            // effect用の値取得
            int effect_value = _value;

            // 値の計算
            hp = Mathf.Clamp(_value + hp, 0, MaxHP);

            // PartyHPの表示を更新
            SingletonMonoBehaviour<BattleManager>.Instance.GetController<PartyHpViewController>().UpdateMemberHp(HP, MaxHP, effect_value);

            // ダメージの場合だけ
            if (effect_value < 0)
            {
                // mememberをダメージエフェクトを再生する
                SingletonMonoBehaviour<BattleManager>.Instance.GetController<PartyController>().StartDamageEffect();
                // Runs whenever the requested change is negative, even if HP was already 0 and the
                // clamp left it unchanged (hp 0 with _value -50 still plays the effect). It needs
                // at least one member, because RandomMemberID calls First.
                SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_MEMBER_DAMAGE, SingletonMonoBehaviour<BattleManager>.Instance.Context.BattleParty.RandomMemberID());
			}
		}

        /// <summary>
        /// チームメンバーを追加
        /// </summary>
        public void Add(BattleMember member)
        {
			// A sixth or later member is dropped silently, and no HP is added for it.
			if (this.Members.Count >= 5) return;

            // チームメンバーに追加
            this.Members.Add(member);

            // HPを増やす
            MaxHP += member.PersonalHP;
            // Both values rise together so the new member joins at full health. For example, cards
            // with 300 and 200 HP give MaxHP 500 and HP 500.
            hp += member.PersonalHP;
        }

		/// <summary>
		/// PartyのHPをセットする
		/// </summary>
		public void SetResumeData(int _hp, int _max_hp)
        {
            hp = _hp;
            MaxHP = _max_hp;

            // The gauge is set to hp/MaxHP as a fraction; for example, 150 of 600 gives 0.25.
            SingletonMonoBehaviour<BattleManager>.Instance.GetController<PartyHpViewController>().SetGaugeImmediate((float)hp / (float)MaxHP);
        }

        /// <summary>
        /// メンバーをランダムに取得
        /// </summary>
        public int RandomMemberID()
        {
			// Orders the members by a fresh random key per member and takes the first, which picks
			// one at random; First throws if there are no members.
			return Members.OrderBy(_value => JallelixRandom.Instance.NextFloat()).First().BattleCard.MemberID;
        }
    }
}
