/*
 * Serializable request bodies for the battle endpoints. BattleStart wraps the deck number and the
 * helper card, BattleClear wraps the end-of-battle statistics, and BattleRetire carries the wave
 * number. BattleApi fills these objects and posts them as request bodies.
 */
namespace JALLELIX.Api.Request {
	/*
	 * バトルの開始
	 * url: POST /battles/{stage_id}/start
	 */
	[System.Serializable]
	public class BattleStart
	{
		public BattleStartData battle_data;
	}

	[System.Serializable]
	public class BattleStartData
	{
		public int deck_no;
		public HelperData helper_data;
	}

	[System.Serializable]
	public class HelperData
	{
		public int helper_id;
		public int helper_type;
		public int helper_card_id;
		public int helper_card_lv;
		public int helper_card_evolution_step;
	}

	/*
	 * バトルの終了
	 * url: POST /battles/{stage_id}/clear
	*/
	[System.Serializable]
	public class BattleClear
	{
		public BattleClearData clear_data;
	}

	[System.Serializable]
	public class BattleClearData
	{
		public int fall_pin_count;
		public int max_damage;
		public int[] member_max_damages;
		public int[] touch_skill_counts;
		public int perfect_shot_count;
		/// <summary>
		/// Callers need not set this, because BattleApi.EndBattle overwrites it with an HMAC over
		/// the other fields.
		/// </summary>
		public string battle_hash;
	}

	/*
	 * バトルの中断
	 * url: POST /battles/{stage_id}/retire
	 */
	[System.Serializable]
	public class BattleRetire
	{
		public int wave_no;
	}
}
