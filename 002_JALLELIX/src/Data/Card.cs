/*
 * Models one player card on top of an API response record. It combines the per-user values (level,
 * exp, evolution step, limit breaks, lock) with master rows looked up by card ID and by a detail
 * ID derived from card ID plus evolution step. The three data constructors fill the record, then
 * derive DetailID and build the Skill, Bullet and SealedBuff objects from it. Level cap, exp
 * progress, attack and HP are computed from CardLvTable, the detail row's initial and max stats,
 * and the limit-break step in game config.
 */
using System;
using UnityEngine;
using JALLELIX.Api.Response;

using JALLELIX;

namespace JALLELIX.Data
{
	public class Card
	{
		protected JALLELIX.Api.Response.Card card;

        /// <summary>
        /// Only fills the wrapped record with fixed defaults. DetailID stays 0 and SkillData,
        /// BulletData and SealedBuffData stay null, so members that read them need one of the other
        /// constructors.
        /// </summary>
        public Card()
        {
            card = new JALLELIX.Api.Response.Card();
            card.card_id = 1010010;
            card.user_card_id = -1;
            card.lv = 1;
            card.exp = 0;
            card.evolution_step = 1;
            card.limitbreak_count = 0;
            card.lock_flg = 0;
        }

        public Card(JALLELIX.Api.Response.Card card)
        {
            this.card = card;
            // DetailID must be set first, because DetailData, and through it the skill ID and
            // SealedBuffID, reads the detail row by DetailID.
            DetailID = Singleton<Master>.Instance.GetCardDetailID(ID, EvolutionStep);
            SkillData = new Skill(DetailData.skill_id);
            BulletData = new Bullet( DetailID );
            SealedBuffData = new SealedBuff(SealedBuffID);
        }

        public Card(int id, int evolutionStep = 1)
        {
            card = new JALLELIX.Api.Response.Card();
            card.card_id = id;
            card.user_card_id = -1;
            card.lv = 1;
            card.exp = 0;
            card.evolution_step = evolutionStep;
            card.limitbreak_count = 0;
            card.lock_flg = 0;
            DetailID = Singleton<Master>.Instance.GetCardDetailID(ID, EvolutionStep);
            SkillData = new Skill(DetailData.skill_id);
            BulletData = new Bullet(DetailID);
            SealedBuffData = new SealedBuff(SealedBuffID);
        }

        public Card(int id, int no, int lv, int exp, int evolutionStep, int limitBreakCount, bool isLock = false)
        {
            card = new JALLELIX.Api.Response.Card();
            card.card_id = id;
            card.user_card_id = no;
            card.lv = lv;
            card.exp = exp;
            card.evolution_step = evolutionStep;
            card.limitbreak_count = limitBreakCount;
            // The lock flag is stored as 1 or 0; IsLock reads it back with any nonzero value
            // meaning true.
            card.lock_flg = Convert.ToInt32(isLock);
            DetailID = Singleton<Master>.Instance.GetCardDetailID(ID, EvolutionStep);
            SkillData = new Skill(DetailData.skill_id);
            BulletData = new Bullet(DetailID);
            SealedBuffData = new SealedBuff(SealedBuffID);
        }

		public int ID { get { return card.card_id; } }
		public int No { get { return card.user_card_id; } }
		public int Lv { get { return card.lv; } }
        public int MaxLv { get { return GetMaxLv(LimitBreakCount); } }
		public int Exp { get { return card.exp; } }
        public int NeedNextLvExp { get { return GetNextLvExp(Lv); } }
        public float NextLvProgress { get { return GetNextLvProgress(Lv, Exp, LimitBreakCount); } }
		public int LimitBreakCount { get { return card.limitbreak_count; } }
        public int LimitBreakMax { get { return GetLimiBreakMax(MaxLimitLv, InitialLimitLv); } }
		public int EvolutionStep { get { return card.evolution_step; } }
        public int DetailID { get; protected set; }
        public CardDetailMaster DetailData { get { return Singleton<Master>.Instance.CardDetailTable[DetailID]; } }
        public string FileName { get { return DetailData.image; } }

        public string CardName { get { return Data.card_name; } }
		public bool IsLock { get { return Convert.ToBoolean(card.lock_flg); } set { card.lock_flg = Convert.ToInt32(value); } }

        public CardMaster Data { get { return Singleton<Master>.Instance.CardTable[ID]; } }

        public int MemberID { get { return Data.member_id; } }
        /// <summary>
        /// IsMaterial is true for any positive material_flag, while the three checks below each
        /// match a single CardType value.
        /// </summary>
        public bool IsMaterial { get { return Data.material_flag > 0; } }
		public bool IsBuilderMaterial { get { return Data.material_flag == (int)CardType.BuilderMaterial; } }
        public bool IsLimitBreakMaterial { get { return Data.material_flag == (int)CardType.LimitBreakMaterial; } }
        public bool IsSealedBuffMaterial { get { return Data.material_flag == (int)CardType.SealedBuffMaterial; } }

        public MemberMaster MemberData { get { return Singleton<Master>.Instance.MemberTable[MemberID]; } }
        public AttributeType Alignment { get { return (AttributeType)Data.attribute; } }

        public int Attack { get { return GetAttack(Lv); } }

        public int HP { get { return GetHp(Lv); } }

        public Rarity Rarity { get { return (Rarity)DetailData.rarity; } }

        public Bullet BulletData { get; protected set; }
        public BulletType BulletType { get { return (BulletType)BulletData.BallTypeId; } }
        public BulletTypeMaster BulletTypeData { get { return Singleton<Master>.Instance.BallTypeTable[BulletData.BallTypeId]; } }

		public string SkillName { get { return SkillData.Name; } }
        public Skill SkillData { get; protected set; }
        public int SkillLv { get { return EvolutionStep; } }

        public int Price { get { return Data.sell_price; } }

        public int InitialAttack { get { return DetailData.initial_atk; } }
        public int MaxAttack { get { return DetailData.max_atk; } }
        public int InitialHP { get { return DetailData.initial_hp; } }
        public int MaxHP { get { return DetailData.max_hp; } }
        public int InitialLimitLv { get { return DetailData.initial_limit_lv; } }
        public int MaxLimitLv { get { return DetailData.max_limit_lv; } }

        public JALLELIX.Api.Response.Card CardData { get { return card; } }

        public int SealedBuffID { get { return DetailData.sealed_buff_id; } }
        /// <summary>
        /// The count comes from the response record, separate from SealedBuffEnableCount, which the
        /// SealedBuff object supplies.
        /// </summary>
        public bool IsSealedBuffEnabled { get { return SealedBuffCount > 0; } }
        public int SealedBuffCount { get { return CardData.sealed_buff_enable_count; } }
        public SealedBuff SealedBuffData { get; protected set; }
        public int SealedBuffEnableCount { get { return SealedBuffData.EnableCount; } }
        /// <summary>
        /// Example: builder_exp 100 at Lv 6 gives 100 × (6 × 0.2 + 0.8) = 200, and a matching
        /// base-card attribute raises it by half to 300. The int cast truncates any fraction.
        /// </summary>
        public int GetBuilderExp(AttributeType baseCardAttribute)
        {
            float attributeBonus = 1.0f;
            if (baseCardAttribute == Alignment)
            {
                attributeBonus = 1.5f;
            }
            return (int)(Data.builder_exp*(Lv*0.2f+0.8f)*attributeBonus*1f);
        }

        /// <summary>
        /// 次のレベルまでのゲージ進捗を取得する.
        /// </summary>
        /// <returns>0.0～1.0.</returns>
        public float GetNextLvProgress(int currentLv, int exp, int limitBreakCount)
        {
			// A card with no exp shows an empty gauge at any level.
			if(exp <= 0){
				return 0f;
			}
			
            // A positive remainder means the next level exists and hasn't been reached yet.
            // Progress is the share of the gap between this level's and the next level's
            // cumulative need_exp. Example: need_exp 100 at Lv 3 and 200 at Lv 4 with 150 exp
            // gives 50 / 100 = 0.5.
            int next = GetNextLvExp(currentLv, exp, limitBreakCount);
            if (next > 0)
            {
                int max = Singleton<Master>.Instance.CardLvTable[currentLv + 1].need_exp - Singleton<Master>.Instance.CardLvTable[currentLv].need_exp;
                int current = exp - Singleton<Master>.Instance.CardLvTable[currentLv].need_exp;
                float cur = (float)current / (float)max;
				//Lv更新直後、EXPが100%に満たない状態のみ進捗バーが100%に最短経路で到達するよう99%まで調整
				if(cur < 1 && cur > 0.99f){
					cur = 0.99f;
				}
				return cur;
			}
            else if (currentLv == GetMaxLv(limitBreakCount))
            {
                return 1.0f;
            }
            else
            {
                return 0.0f;
            }
        }

        /// <summary>
        /// Returns the exp still needed for currentLv + 1, treating exp as cumulative against the
        /// table's need_exp. The result is never negative, and it is 0 at or above the limit-break
        /// level cap or when the table has no next level. Example: need_exp 200 for Lv 4 with 150
        /// exp at Lv 3 gives 50.
        /// </summary>
        public int GetNextLvExp(int currentLv, int exp, int limitBreakCount)
        {
            if (currentLv < GetMaxLv(limitBreakCount))
            {
                if (Singleton<Master>.Instance.CardLvTable.ContainsKey(currentLv + 1))
                {
                    int next = Singleton<Master>.Instance.CardLvTable[currentLv + 1].need_exp - exp;
					if (next < 0)
					{
						next = 0;
					}
					return next;
				}
				return 0;
            }
            else
            {
                return 0;
            }
        }

        private int GetNextLvExp(int currentLv)
        {
            return GetNextLvExp(currentLv, Exp, LimitBreakCount);
        }

        /// <summary>
        /// At or above the detail row's max limit level the stored max applies; below it the value
        /// is interpolated. GetHp follows the same rule.
        /// </summary>
        public int GetAttack(int currentLv)
        {
            if (currentLv >= MaxLimitLv)
            {
                return MaxAttack;
            }

            return CalcParameterValue(MaxLimitLv, MaxAttack, InitialAttack, currentLv);
        }

        public int GetHp(int currentLv)
        {
            if (currentLv >= MaxLimitLv)
            {
                return MaxHP;
            }

            return CalcParameterValue(MaxLimitLv, MaxHP, InitialHP, currentLv);
        }

        /// <summary>
        /// Linear interpolation from minValue at level 1 to maxValue at maxLv, rounded up. Example:
        /// min 100, max 200, maxLv 4, level 2 gives 100 × 1 / 3 + 100 = 133.33, returned as 134.
        /// </summary>
        public static int CalcParameterValue(int maxLv, int maxValue, int minValue, int currentLv)
        {
            int levelSpan = maxLv - 1;
            // A maxLv of 1 would make the span zero, so 1 is used to keep the division defined.
            if(levelSpan == 0) levelSpan = 1;

            // The product is formed in int before the conversion to decimal.
            decimal current = (decimal)((maxValue - minValue) * (currentLv - 1));
            current = current / levelSpan + minValue;
            return Mathf.CeilToInt((float)current);
        }

        /// <summary>
        /// The cap grows by LimitBreakLv per limit break and is clipped to the global card level
        /// max. Example: initial 40, step 5 and 2 breaks give 50, unless the global max is lower.
        /// </summary>
        public int GetMaxLv(int limitBreakCount)
        {
            int max = InitialLimitLv + limitBreakCount * Singleton<Master>.Instance.GameConfigData.LimitBreakLv;

            int lvMax = Singleton<Master>.Instance.GetCardLvMax();
            if(max > lvMax)
            {
                max = lvMax;
            }
            return max;
        }

        /// <summary>
        /// The number of limit breaks needed to go from the initial to the max limit level, rounded
        /// up. Example: 40 to 60 with step 15 is 20 / 15 = 1 remainder 5, so 2.
        /// </summary>
        public int GetLimiBreakMax(int maxLimitLv, int initialLimitLv)
        {
            int max = (maxLimitLv - initialLimitLv) / Singleton<Master>.Instance.GameConfigData.LimitBreakLv;
            if((maxLimitLv - initialLimitLv) % Singleton<Master>.Instance.GameConfigData.LimitBreakLv > 0)
            {
                max += 1;
            }
            return max;
        }
	}
}
