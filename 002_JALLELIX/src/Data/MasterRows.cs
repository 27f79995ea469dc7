
/*
 * Plain row types for master data tables, one class per table, each with a public parameterless
 * constructor and public get/set properties named in the table's snake_case column style. Nothing
 * in them validates, joins or computes. Member.cs reaches these rows through indexed tables on
 * Singleton<Master>, such as MemberTable keyed by member id and MissionTable keyed by mission id.
 * ChallengeRewardMaster gets its category, value and amount columns by inheriting RewardBase. A
 * freshly constructed row holds 0 in every int and null in every string until its properties are
 * assigned.
 */
namespace JALLELIX.Data
{
	/// <summary>
	/// Row pairing a level with a stamina cap.
	/// </summary>
	public class UserStatusMaster {
		public UserStatusMaster() {
		}

		public int lv {
			get;
			set;
		}

		public int max_stamina {
			get;
			set;
		}
	}

	/// <summary>
	/// One row per card; the int columns are stored as read, with no range checks.
	/// </summary>
	public class CardMaster {
		public CardMaster() {
		}

		public int card_id {
			get;
			set;
		}
		public int member_id {
			get;
			set;
		}
		public string card_name {
			get;
			set;
		}
		public int attribute {
			get;
			set;
		}
		public int material_flag {
			get;
			set;
		}
		public int builder_exp {
			get;
			set;
		}
		public int sell_price {
			get;
			set;
		}
	}

	/// <summary>
	/// Row for one stage of a card. card_id and skill_id are plain ints here, and nothing in this
	/// class resolves them to other rows.
	/// </summary>
	public class CardDetailMaster {
		public CardDetailMaster() {
		}

		public int card_detail_id {
			get;
			set;
		}
		public int card_id {
			get;
			set;
		}
		public int evolution_step {
			get;
			set;
		}
		public string image {
			get;
			set;
		}
		public int skill_id {
			get;
			set;
		}
		/// <summary>
		/// The initial and max values for hp, atk and limit level are separate columns. Nothing
		/// here enforces initial &lt;= max.
		/// </summary>
		public int initial_hp {
			get;
			set;
		}
		public int max_hp {
			get;
			set;
		}
		public int initial_atk {
			get;
			set;
		}
		public int max_atk {
			get;
			set;
		}
		public int initial_limit_lv {
			get;
			set;
		}
		public int max_limit_lv {
			get;
			set;
		}
		public int picture_book_no {
			get;
			set;
		}
	    public int rarity {
			get;
			set;
		}
		public int sealed_buff_id {
			get;
			set;
		}

	}
	
	/// <summary>
	/// Row giving the experience needed for a card level.
	/// </summary>
	public class CardLvMaster {
		public CardLvMaster() {
		}

		public int lv {
			get;
			set;
		}
		public int need_exp {
			get;
			set;
		}
	}
	
	/// <summary>
	/// MemberBase.Name and MemberBase.Data read this row from MemberTable using the member's ID.
	/// </summary>
	public class MemberMaster {
		public MemberMaster() {
		}

		public int member_id {
			get;
			set;
		}
		public int member_type_id {
			get;
			set;
		}
		public string name {
			get;
			set;
		}
		public string alphabet {
			get;
			set;
		}

	}

	public class MemberProfileMaster {
		public MemberProfileMaster() {
		}

		public int member_id {
			get;
			set;
		}
		public string profile {
			get;
			set;
		}
	}
	
	/// <summary>
	/// Row giving the feeling value needed for a rank. The layout is identical to the other rows,
	/// just written on single lines.
	/// </summary>
	public class MemberRankMaster
	{
		public MemberRankMaster() {
		}

		public int rank { get; set;}
		public int need_feeling { get; set;}
	}
	
	/// <summary>
	/// Keyed by card_detail_id, not by a bullet id of its own. The meaning of parameter1 and
	/// parameter2 is not fixed by this class.
	/// </summary>
	public class BulletMaster {
		public BulletMaster() {
		}

		public int card_detail_id {
			get;
			set;
		}
		public string name {
			get;
			set;
		}
		public int ball_type_id {
			get;
			set;
		}
		public int reload_count {
			get;
			set;
		}
		public int size {
			get;
			set;
		}
		public int weight {
			get;
			set;
		}
		public int speed {
			get;
			set;
		}
		public int impact {
			get;
			set;
		}
		public int parameter1 {
			get;
			set;
		}
		public int parameter2 {
			get;
			set;
		}

	}
	
	/// <summary>
	/// story_no is a string here, while episode_no and the ids are ints.
	/// </summary>
	public class EpisodeMaster {
		public EpisodeMaster() {
		}

		public int episode_id {
			get;
			set;
		}
		public int member_id {
			get;
			set;
		}
		public int episode_no {
			get;
			set;
		}
		public int episode_story_id {
		    get;
			set;
		}
		public string story_no
		{
			get;
			set;
		}
		public string title {
			get;
			set;
		}
		public int use_stamina {
			get;
			set;
		}
	}
	
	public class EpisodeStoryMaster {
		public EpisodeStoryMaster() {
		}

		public int episode_story_id {
			get;
			set;
		}
		public string name {
			get;
			set;
		}
		public string file {
			get;
			set;
		}

	}
	
	
	public class QuestChapterGroupMaster {
		public QuestChapterGroupMaster() {
		}

		public int battle_chapter_group_id {
			get;
			set;
		}
		public string name {
			get;
			set;
		}
	}
	
	/// <summary>
	/// stage_count is stored as given and is not derived from QuestStageMaster rows.
	/// </summary>
	public class QuestChapterMaster {
		public QuestChapterMaster() {
		}

		public int battle_chapter_id {
			get;
			set;
		}
		public int battle_chapter_group_id {
			get;
			set;
		}
		public string chapter_name {
			get;
			set;
		}
		public string area_banner {
			get;
			set;
		}
		public int bgm_id {
			get;
			set;
		}
		public int week_decision {
			get;
			set;
		}
		public int stage_count {
			get;
			set;
		}
	}
	
	/// <summary>
	/// pre_stage_id is another stage_id value. Resolving it is up to the callers.
	/// </summary>
	public class QuestStageMaster {
		public QuestStageMaster() {
		}

		public int stage_id {
			get;
			set;
		}
		public int chapter_group_id {
			get;
			set;
		}
		public int chapter_id {
			get;
			set;
		}
		public string story_no {
			get;
			set;
		}
		public string stage_name {
			get;
			set;
		}
		public string map_bg_id {
			get;
			set;
		}
		public int bgm_id {
			get;
			set;
		}
		public int use_stamina {
			get;
			set;
		}
		public int difficulty {
			get;
			set;
		}
		public int wave_count {
			get;
			set;
		}
		public int money {
			get;
			set;
		}
		public int pre_stage_id {
			get;
			set;
		}
		public int start_event {
			get;
			set;
		}
		public int clear_event {
			get;
			set;
		}
        /// <summary>
        /// The four camera values are independent ints with no ordering check between left/right or
        /// up/down.
        /// </summary>
        public int camera_left
        {
			get;
			set;       
        }

        public int camera_right
        {
            get;
            set;
        }

        public int camera_up
        {
            get;
            set;
        }

        public int camera_down
        {
            get;
            set;
        }
	}
	
	/// <summary>
	/// conditions and icon_id are raw ints that this class does not resolve.
	/// </summary>
	public class CostumeMaster {
		public CostumeMaster() {
		}

		public int costume_id {
			get;
			set;
		}
		public string costume_name {
			get;
			set;
		}

		public int member_id {
			get;
			set;
		}
		public int conditions {
			get;
			set;
		}
		public int icon_id {
			get;
			set;
		}
	}
	
	public class EffectMaster {
		public EffectMaster() {
		}

		public int skill_effect_id {
			get;
			set;
		}
		public string name {
			get;
			set;
		}
		public string description {
			get;
			set;
		}
	}	
	
	/// <summary>
	/// target_filter is kept as an unparsed string next to an int target_count.
	/// </summary>
	public class TargetMaster{
		public TargetMaster() {
		}

		public int skill_target_id {
			get;
			set;
		}
		public string name {
			get;
			set;
		}
		public string target_filter {
			get;
			set;
		}
		public int target_count {
			get;
			set;
		}
	}
	
	/// <summary>
	/// Links a challenge to a stage_id plus a per-stage number and a type. parameter is interpreted
	/// by the caller according to challenge_type_id.
	/// </summary>
	public class ChallengeMaster {
		public ChallengeMaster() {
		}

		public int challenge_id {
			get;
			set;
		}
		public int stage_id {
			get;
			set;
		}
		public int no {
			get;
			set;
		}
		public int challenge_type_id {
			get;
			set;
		}
		public int parameter {
			get;
			set;
		}

	}

	public class ChallengeTypeMaster {
		public ChallengeTypeMaster() {
		}

		public int challenge_type_id {
			get;
			set;
		}
		public string description {
			get;
			set;
		}
	}
	
	/// <summary>
	/// Inherits category, value and amount from RewardBase and adds only stage_id. Code that
	/// accepts a RewardBase can therefore take these rows.
	/// </summary>
	public class ChallengeRewardMaster: RewardBase  {
		public ChallengeRewardMaster() {
		}

		public int stage_id {
			get;
			set;
		}
		
	}

	/// <summary>
	/// Mission.StartMessage and Mission.CompleteMessage use start_serif_id and complete_serif_id as
	/// keys into MemberSerifMasterTable. Each id must exist there, or those getters fail.
	/// </summary>
	public class MissionMaster {
		public MissionMaster() {
		}

		public int mission_id {
			get;
			set;
		}
		public int prerequisite_id {
			get;
			set;
		}
		public int member_id {
			get;
			set;
		}
		public int start_serif_id {
			get;
			set;
		}
		public int complete_serif_id {
			get;
			set;
		}
		public int clear_task_num {
			get;
			set;
		}
		public string mission_name {
			get;
			set;
		}
		public string mission_info {
			get;
			set;
		}
		public int refresh_kb {
			get;
			set;
		}
	}

	/// <summary>
	/// Shared reward columns. Within this file, only ChallengeRewardMaster derives from it.
	/// </summary>
	public class RewardBase  {
		public RewardBase() {
		}

		public int category {
			get;
			set;
		}
		public int value {
			get;
			set;
		}
		public int amount {
			get;
			set;
		}
	}

	public class RewardCategoryMaster {
		public RewardCategoryMaster() {
		}

		public int category_id {
			get;
			set;
		}
		public string content {
			get;
			set;
		}
	}

	public class ItemMaster {
		public ItemMaster() {
		}

		public int item_id {
			get;
			set;
		}
		public int item_category_id {
			get;
			set;
		}
		public string name {
			get;
			set;
		}
		public int rarity {
			get;
			set;
		}
	}

	public class ItemCategoryMaster {
		public ItemCategoryMaster() {
		}

		public int item_category_id {
			get;
			set;
		}
		public string name {
			get;
			set;
		}
	}

	public class MainStoryMaster {
		public MainStoryMaster() {
		}

		public int main_story_id {
			get;
			set;
		}
		public string name {
			get;
			set;
		}
		public string file {
			get;
			set;
		}
	}

	/// <summary>
	/// A config entry is identified by the category and name strings together and carries a single
	/// int value.
	/// </summary>
	public class GameConfigMaster {
		public GameConfigMaster() {
		}

		public string category {
			get;
			set;
		}
		public string name {
			get;
			set;
		}
		public int value {
			get;
			set;
		}
	}
	
	/// <summary>
	/// Repeats the category, value and amount columns instead of inheriting RewardBase. Code typed
	/// against RewardBase therefore cannot accept it. no orders several materials for the same
	/// card_detail_id.
	/// </summary>
	public class EvolutionMatrialMaster {
		public EvolutionMatrialMaster() {
		}
		
		public int card_detail_id {
			get;
			set;
		}
		public int no {
			get;
			set;
		}
		public int category {
			get;
			set;
		}
		public int value {
			get;
			set;
		}
		public int amount {
			get;
			set;
		}
		
	}

	/// <summary>
	/// Four numbered layers, each a type int and a name string. Unused layers still hold the
	/// defaults: 0 and null.
	/// </summary>
	public class SkillCutinMaster {
		public SkillCutinMaster() {
		}
		
		public int skill_cut_in_id {
			get;
			set;
		}
		public int layer1_type {
			get;
			set;
		}
		public string layer1_name {
			get;
			set;
		}
		public int layer2_type {
			get;
			set;
		}
		public string layer2_name {
			get;
			set;
		}
		public int layer3_type {
			get;
			set;
		}
		public string layer3_name {
			get;
			set;
		}
		public int layer4_type {
			get;
			set;
		}
		public string layer4_name {
			get;
			set;
		}
		
	}
	
	/// <summary>
	/// Same shape as MemberSerifMaster but keyed to enemy_id instead of member_id.
	/// </summary>
	public class EnemySerifMaster {
		public EnemySerifMaster() {
		}
		
		public int serif_id {
			get;
			set;
		}
		public int enemy_id {
			get;
			set;
		}
		public int serif_type_id {
			get;
			set;
		}
		public string serif {
			get;
			set;
		}
		
	}
	
	/// <summary>
	/// Mission reads only the serif text of rows fetched by serif_id.
	/// </summary>
	public class MemberSerifMaster {
		public MemberSerifMaster() {
		}
		
		public int serif_id {
			get;
			set;
		}
		public int member_id {
			get;
			set;
		}
		public int serif_type_id {
			get;
			set;
		}
		public string serif {
			get;
			set;
		}
		
	}
	
	public class SealedBuffEffectMaster {
		public SealedBuffEffectMaster() {
		}
		
		public int buff_effect_id {
			get;
			set;
		}
		
		public string name {
			get;
			set;
		}
		
		public string description {
			get;
			set;
		}
	}
}
