/*
 * Exposes named integer settings from the master GameConfigTable, looking up each key on every
 * read with no caching. Card uses LimitBreakLv as the number of levels gained per limit break,
 * both for its level cap and for its break count.
 */
using UnityEngine;

namespace JALLELIX.Data
{
    public class GameConfig
    {
        public GameConfig()
        {
        }

        public int CurrencyLimit { get { return Singleton<Master>.Instance.GameConfigTable["currency_limit"].value; } }
		public int FriendPointLimit { get { return Singleton<Master>.Instance.GameConfigTable["free_point_limit"].value; } }

		public int CardLimit { get { return Singleton<Master>.Instance.GameConfigTable["max_card_limit"].value; } }
		public int GameMoneyLimit { get { return Singleton<Master>.Instance.GameConfigTable["money_limit"].value; } }

		public int AttributeBonus { get { return Singleton<Master>.Instance.GameConfigTable["attribute_bonus"].value; } }
		public int BigSuccessBonus {
			get {
				return Singleton<Master>.Instance.GameConfigTable["big_success_bonus"].value;
			}
		}
		/// <summary>
		/// Must be nonzero, because Card divides by it in GetLimiBreakMax.
		/// </summary>
		public int LimitBreakLv {
			get {
				return Singleton<Master>.Instance.GameConfigTable["limit_break_lv"].value;
			}
		}
        /// <summary>
        /// ビルダー/召喚の成功確率最大値設定
        /// </summary>
        /// <value>最大何％成功できるか。50なら50％の成功確率が最大。</value>
        public int BuilderMaxPercentage
        {
            get
            {
                return Singleton<Master>.Instance.GameConfigTable["max_percentage"].value;
            }
        }

        public int StaminaRecoveryTime { get { return Singleton<Master>.Instance.GameConfigTable["stamina_recovery_time"].value; } }
        public int DateLine { get { return Singleton<Master>.Instance.GameConfigTable["date_line"].value; } }
        public int BuffEnableCountLimit { get { return Singleton<Master>.Instance.GameConfigTable["buff_enable_count_limit"].value; } }
    }
}
