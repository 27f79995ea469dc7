/*
 * Plain data classes in JALLELIX.Api.Response that describe what the game server returns. The API
 * classes pass them as the type argument of GetRequest, PostRequest and PatchRequest, as in
 * ApiRequest<UserData>. The classes nest into larger replies: BattleStart holds BattleCard and
 * BattleWave, which reach down to Ball, PinTable and BattleEnemy, while UserData bundles UserCost,
 * UserPoint and UserStamina. Many replies carry an updated UserData or UserPoint next to their own
 * result. No class has behaviour: every member is a public field, flags and statuses are mostly
 * ints rather than enums, and start and end dates stay strings.
 */
using System;

namespace JALLELIX
{
	namespace Api
	{
		namespace Response
		{
			/// <summary>
			/// Error reply. error_level chooses the handling by the codes noted beside it, and a
			/// value outside those codes has no meaning defined here. message and trace are free
			/// text.
			/// </summary>
			[Serializable]
			public class ApiError
			{
				public int error_code;
				public int error_level;	// 0:通知なし 1:リトライ 2:中断
				public string message;
				public string trace;
			}

			/// <summary>
			/// Per-ball stats. BattleCard.balls carries an array of them, and every stat, including
			/// size, weight and speed, is a whole number.
			/// </summary>
			[Serializable]
			public class Ball
			{
				public int power_grade_id;
				public int ball_type_id;
				public int reload_count;
				public int size;
				public int weight;
				public int speed;
				public int impact;
				public int parameter1;
				public int parameter2;
			}

			[Serializable]
			public class Banner
			{
				public string packe_name;
				public string atlas_name;
				public int position;
				public int value;
				public string appendix;
				public string start_date;
				public string end_date;
			}

			/// <summary>
			/// Stage setup reached through PinTable.battle_background. The four camera_* fields
			/// cover up, down, left and right, and the collider_* fields give a type, an integer
			/// x/y/z position and three parameters.
			/// </summary>
			[Serializable]
			public class BattleBackground
			{
				public int battle_background_id;
				public string stage_file;
				public int camera_up;
				public int camera_down;
				public int camera_left;
				public int camera_right;
				public int collider_type;
				public int collider_position_x;
				public int collider_position_y;
				public int collider_position_z;
				public int collider_parameter1;
				public int collider_parameter2;
				public int collider_parameter3;
			}

			/// <summary>
			/// One card as prepared for battle. It bundles the Card with its CardSkill,
			/// CardSealedBuff, balls and SweetSpotEffect, and BattleStart.cards is an array of
			/// these.
			/// </summary>
			public class BattleCard
			{
				public Card card;
				public CardSkill skill;
				public CardSealedBuff sealed_buff;
				public Ball[] balls;
				public int power_gauge_flg;		// パワーゲージ有効フラグ
				public int gauge_point_speed;	// ゲージ加算係数
				public SweetSpotEffect sweet_spot_effect;
			}

			/// <summary>
			/// Reply for a cleared battle: refreshed UserData, money and exp totals, and the
			/// dropped prizes in the same EnemyPrize shape as BattleEnemy.prize. It also has int
			/// flags for first clear and sealed-buff end, and the deck cards.
			/// </summary>
			public class BattleClear
			{
				public UserData user_data;
				public int total_money;
				public int total_exp;
				public EnemyPrize[] drop_prize;
				public int serif_id;
				public int first_clear_flag;
				public int end_sealed_buff_flag;
				public Card[] deck_cards;
			}

			/// <summary>
			/// Enemy within a BattleWave. boss_flag is an int flag next to a boss_pin_prefab name.
			/// skills reuse the CardSkill shape that BattleCard.skill uses, so both sides share one
			/// skill layout.
			/// </summary>
			[Serializable]
			public class BattleEnemy
			{
				public int enemy_id;
				public int position_no;
				public string stand_image_id;
				public int attribute;
				public int max_hp;
				public int attack;
				public int defense;
				public int boss_flag;
				public string boss_pin_prefab;
				public EnemyPrize[] prize;
				public EnemyCutIn enemy_cut_in;
				public int voice_id;
				public CardSkill[] skills;
			}

			/// <summary>
			/// Helper entry listed by BattleHelperList and stored in BattleResumeData, shown with a
			/// leader Card. last_login is an int here, although most dates in these classes are
			/// strings.
			/// </summary>
			[Serializable]
			public class BattleHelper
			{
				public int user_id;
				public int lv;
				public string nick_name;
				public Card leader_card;
				public int last_login;
				public int friend_status;
			}

			[Serializable]
			public class BattleHelperList
			{
				public BattleHelper[] helpers;
			}

			/// <summary>
			/// Data paired with GameStart.battle_resume_flg: the stage id and the BattleHelper for
			/// the battle to resume.
			/// </summary>
			[Serializable]
			public class BattleResumeData
			{
				public int stage_id;
				public BattleHelper helper;
			}

			public class BattleRetire
			{
				public UserData user_data;
				public Card[] deck_cards;
			}

			/// <summary>
			/// Root of the battle-start reply. add_free_point comes next to the refreshed UserData,
			/// and cards and waves give the player cards and the enemy waves.
			/// </summary>
			[Serializable]
			public class BattleStart
			{
				public int stage_id;
				public int add_free_point;  // 初回特別報酬
				public UserData user_data;
				public BattleCard[] cards;
				public BattleWave[] waves;
			}

			/// <summary>
			/// One wave, numbered by wave_no, that pairs a PinTableGroup with its BattleEnemy array
			/// and an atk value.
			/// </summary>
			[Serializable]
			public class BattleWave
			{
				public int wave_no;
				public PinTableGroup pin_table_group;
				public BattleEnemy[] enemies;
				public int atk;
			}

			/// <summary>
			/// Card as the server reports it, reused by BattleCard, BattleHelper.leader_card,
			/// GachaCard, UserProfile and several replies. Request classes such as SellCard and
			/// UserCardLock refer to cards by user_card_id.
			/// </summary>
			public class Card
			{
				public int user_card_id;
				public int card_id;
				public int lv;
				public int exp;
				public int limitbreak_count;
				public int sealed_buff_enable_count;
				public int evolution_step;
				public int attribute;
				public int hp;
				public int attack;
				public int lock_flg;
			}

			[Serializable]
			public class CardEvolution
			{
				public UserPoint user_point;
				public Card evolution_card;
			}

			/// <summary>
			/// Reply for a level-up. success is an int rather than a bool, both builder_card and
			/// default_card are returned, and delete_card_nos is an int array sent with the
			/// refreshed UserPoint.
			/// </summary>
			[Serializable]
			public class CardLvUp
			{
				public int success;
				public int limit_break_count;
				public int add_exp;
				public Card builder_card;
				public Card default_card;
				public int[] delete_card_nos;
				public UserPoint user_point;
			}

			/// <summary>
			/// Sealed-buff definition attached to BattleCard.sealed_buff, with a name, an
			/// enable_count and a buff_effect_id.
			/// </summary>
			public class CardSealedBuff
			{
				public int sealed_buff_id;
				public string name;
				public int enable_count;
				public int buff_effect_id;
				public int p1;
				public int p2;
				public int p3;
				public int p4;
				public int p5;
				public int p6;
			}

			/// <summary>
			/// Reply for a sale made with Request.SellCard: the deleted user_card_ids, the money
			/// added and the refreshed UserPoint.
			/// </summary>
			[Serializable]
			public class CardSell
			{
				public UserPoint user_point;
				public int[] delete_user_card_ids;
				public int add_money;
			}

			/// <summary>
			/// Skill definition shared by BattleCard.skill and BattleEnemy.skills. skill_effect_id
			/// and skill_cut_in_id are integer references.
			/// </summary>
			[Serializable]
			public class CardSkill
			{
				public int skill_id;
				public string name;
				public int charge;	// 使用に必要なゲージ
				public int skill_effect_id;
				public int skill_cut_in_id;
				public int t1;
				public int t2;
				public int p1;
				public int p2;
				public int p3;
				public int p4;
				public int p5;
				public int p6;
			}

			[Serializable]
			public class EnemyCutIn
			{
				public int cut_in_id;
				public string bg_image;
				public string chara_image;
				public string name_image;
			}
		
			/// <summary>
			/// Prize entry built from category, value and amount. The same triple recurs in
			/// FeelingPrize, UserMissionPrize, UserLoginBonusPrize, UserEpisodePrize and
			/// UserPresent, and ShopContents keeps only category and value.
			/// </summary>
			[Serializable]
			public class EnemyPrize
			{
				public int category;
				public int value;
				public int amount;
				public int rarity;
				public int new_flg;
			}

			/// <summary>
			/// Data paired with GameStart.episode_resume_flg, holding only the episode id.
			/// </summary>
			[Serializable]
			public class EpisodeResumeData
			{
				public int episode_id;
			}
		
			/// <summary>
			/// Mark listed in UserHome.event_marks. value is a string here, unlike the int value of
			/// the prize classes, and action_type is an int.
			/// </summary>
			[Serializable]
			public class EventMark
			{
				public string image;
				public int action_type;
				public string web_title;
				public string value;
			}

			/// <summary>
			/// Prize tied to a member_id and rank, listed by UserMission.feeling_prizes.
			/// UserMissionPrizeList.feeling_prize_ids carries ids of this kind.
			/// </summary>
			[Serializable]
			public class FeelingPrize
			{
				public int feeling_prize_id;
				public int member_id;
				public int rank;
				public int category;
				public int value;
				public int amount;
			}

			/// <summary>
			/// Friend entry wrapping a UserProfile. friend_status is the same int field carried by
			/// BattleHelper and FriendRequestResult.
			/// </summary>
			[Serializable]
			public class Friend
			{
				public UserProfile friend_profile;
				public int lock_flag;
				public int friend_status;
			}

			[Serializable]
			public class FriendRequestCount
			{
				public int request_count;
			}

			[Serializable]
			public class FriendRequestList
			{
				public Friend[] friends;
				public UserData user_data;
			}

			[Serializable]
			public class FriendRequestResult
			{
				public int friend_status;
			}

			[Serializable]
			public class Gacha
			{
				public int gacha_id;
				public int gacha_type;
				public int gacha_group_id;
				public int credit;
				public int play_count;
				public string start_date;
				public string end_date;
				public int ticket_num;
				public string image;
				public string url;
			}

			[Serializable]
			public class GachaCard
			{
				public Card card;
				public int new_flg;
			}

			[Serializable]
			public class GachaCardList
			{
				public GachaCard[] gacha_cards;
				public UserPoint user_point;
			}

			[Serializable]
			public class GachaList
			{
				public Gacha[] gachas;
			}

			/// <summary>
			/// Login reply returned by UserApi.Login. Each resume flag is an int paired with its
			/// data object, battle_resume_data or episode_resume_data.
			/// </summary>
			[Serializable]
			public class GameStart
			{
				public int battle_resume_flg;
				public BattleResumeData battle_resume_data;
				public int episode_resume_flg;
				public EpisodeResumeData episode_resume_data;
			}

			[Serializable]
			public class Item
			{
				public int user_item_id;
				public int item_id;
				public int num;
			}

			[Serializable]
			public class MaintenanceInfo
			{
				public string detail_url;
				public string start_date;
				public string end_date;
			}

			/// <summary>
			/// Mission with its status code, its progress entries (num out of max), its prizes and
			/// an int active_time.
			/// </summary>
			[Serializable]
			public class Mission
			{
				public int mission_id;
				public int status;	// 0:未実施 1:実施中 2:終了確認中 3:終了 4:未開始 9:無効
				public UserMissionProgress[] progress;
				public UserMissionPrize[] prizes;
				public int active_time;
			}

			[Serializable]
			public class News
			{
				public string content;
			}

			/// <summary>
			/// Pin table file and the BattleBackground it uses. PinTableGroup lists several of
			/// these, together with an int select_type.
			/// </summary>
			[Serializable]
			public class PinTable
			{
				public int pin_table_id;
				public string file;
				public BattleBackground battle_background;
			}

			[Serializable]
			public class PinTableGroup
			{
				public int pin_table_group_id;
				public int select_type;
				public PinTable[] pin_tables;
			}

			/// <summary>
			/// Point-shop item returned inside PointItemList by ShopApi's two point-item lookups.
			/// Category, group and price are ints.
			/// </summary>
			[Serializable]
			public class PointItem
			{
				public int point_item_id;
				public int point_item_category_id;
				public int point_item_group_id;
				public int point_category_id;
				public string name;
				public int price;
				public int value;
				public int amount;
				public int priority;
			}

			[Serializable]
			public class PointItemList
			{
				public PointItem[] point_items;
			}

			/// <summary>
			/// Reply of ShopApi.BuyShopPointItems: the refreshed UserData and the cards added by
			/// the purchase.
			/// </summary>
			public class PointItemPurchase
			{
				public UserData user_data;
				public Card[] add_cards;
			}
		
			/// <summary>
			/// Reply for receiving presents: a bool received_flag, counts, the ids not received and
			/// the refreshed UserPoint.
			/// </summary>
			[Serializable]
			public class PresentReceive
			{
				public int receive_count;
				public int left_present_count;
				public bool received_flag;
				public int[] not_received_present_ids;
				public UserPoint user_point;
			}

			[Serializable]
			public class Resource
			{
				public int dl_id;
				public string format_version;
				public string category;
				public string url;
				public string label;
				public string open_class;
				public int revision;
			}

			/// <summary>
			/// List form with a latest_revision. ResourceApi.GetResourceList reads ResourceUrlList
			/// instead, whose entries carry only url, revision and file.
			/// </summary>
			[Serializable]
			public class ResourceList
			{
				public Resource[] resources;
				public int latest_revision;		// 最新リビジョン番号
			}

			[Serializable]
			public class ResourceUrl
			{
				public string url; 	// URL
				public int revision;	// リビジョン番号
				public string file;	// ファイル名
			}

			[Serializable]
			public class ResourceUrlList
			{
				public ResourceUrl[] resource_urls;
			}

			[Serializable]
			public class Shop
			{
				public ShopProduct[] products;
				public int purchase_total;
			}

			[Serializable]
			public class ShopContents
			{
				public int category;
				public int value;
			}

			[Serializable]
			public class ShopProduct
			{
				public int shop_item_id;
				public ShopContents contents;
				public string name;
				public string product_key;
				public int decision_price;
				public string start_date;
				public string end_date;
			}

			/// <summary>
			/// Effect attached to BattleCard.sweet_spot_effect. Like CardSkill, it names a
			/// skill_effect_id.
			/// </summary>
			[Serializable]
			public class SweetSpotEffect
			{
				public int sweet_spot_effect_id;
				public string name;
				public int skill_effect_id;
				public int t1;
				public int p1;
				public int p2;
				public int p3;
				public int p4;
				public int p5;
				public int p6;
			}

			/// <summary>
			/// Chapter level of the stage tree UserBattleChapterGroupList → groups → chapters →
			/// stages, where each level has an int status.
			/// </summary>
			[Serializable]
			public class UserBattleChapter
			{
				public int chapter_id;
				public int status;
				public UserBattleStage[] stages;
			}


			[Serializable]
			public class UserBattleChapterGroup
			{
				public int chapter_group_id;
				public int chapter_type;
				public int status;
				public UserBattleChapter[] chapters;
			}
		
			[Serializable]
			public class UserBattleChapterGroupList
			{
				public UserBattleChapterGroup[] groups;
			}

			[Serializable]
			public class UserBattleStage
			{
				public int stage_id;
				public int status;
			}

			/// <summary>
			/// Wrapper returned by UserApi.GetUserCardList, holding the cards array.
			/// </summary>
			[Serializable]
			public class UserCard
			{
				public Card[] cards;
			}

			[Serializable]
			public class UserChainLoginBonus
			{
				public int bonus_id;
				public UserLoginBonusPrize[] prizes;
				public int total_chain_count;
			}

			/// <summary>
			/// Capacity limits. UserApi.ExtendCardCapacity returns UserData, whose user_cost
			/// carries max_card_num.
			/// </summary>
			[Serializable]
			public class UserCost
			{
				public int max_card_num;
				public int max_friend_num;
			}

			/// <summary>
			/// Api.Request also defines UserCostume and UserCostumeList with different fields, so
			/// code that imports both namespaces must qualify these names.
			/// </summary>
			[Serializable]
			public class UserCostume
			{
				public int user_costume_id;
				public int costume_id;
			}

			[Serializable]
			public class UserCostumeList
			{
				public UserCostume[] costumes;
			}

			/// <summary>
			/// Core player snapshot reused by many replies. It bundles cost limits, points and
			/// stamina with level, nickname, support_id and the selected deck number.
			/// </summary>
			[Serializable]
			public class UserData
			{
				public int user_id;
				public string support_id;
				public string nickname;
				public int lv;
				public int select_deck_no;
				public UserCost user_cost;
				public UserPoint user_point;
				public UserStamina user_stamina;
				public int friend_num;
			}

			/// <summary>
			/// Deck returned in UserDeckList. Its members use Api.UserDeckMember, the same type the
			/// deck request sends.
			/// </summary>
			[Serializable]
			public class UserDeck
			{
				public int deck_no;
				public UserDeckMember[] user_deck_members;
			}

			[Serializable]
			public class UserDeckList
			{
				public UserDeck[] decks;
			}

			[Serializable]
			public class UserEpisode
			{
				public int episode_id;
				public int status;	// 0:未クリア 1:クリア 10:進行中
			}

			public class UserEpisodePrize
			{
				public int category;
				public int value;
				public int amount;
				public int type;
				public int new_flg;
			}

			/// <summary>
			/// Episode result reply. Api.Request has its own UserEpisodeResult that holds only
			/// point, so the two must be told apart by namespace.
			/// </summary>
			[Serializable]
			public class UserEpisodeResult
			{
				public int result;	// 0:成功 1:スコアが規定に達していない
				public UserEpisodePrize[] user_episode_prizes;
				public UserData user;
				public UserEpisode user_episode;
				public UserMemberList user_member;
			}

			[Serializable]
			public class UserEpisodeStart
			{
				public UserStamina user_stamina;
				public UserEpisode user_episode;
			}

			[Serializable]
			public class UserFriendList
			{
				public Friend[] friends;
				public UserData user_data;
			}

			/// <summary>
			/// Home-screen summary returned by UserApi.GetUserHomeData.
			/// </summary>
			[Serializable]
			public class UserHome
			{
				public int present_count;           // 受け取るプレゼント数
				public string notice_upd_date;      // お知らせ更新日 string 型のままです
				public int mission_count;           // 開催中のミッション数
				public News[] news;                 // お知らせデータ リスト
				public EventMark[] event_marks;     // バナーデータ リスト
				public int episode_count;           // 開催中のエピソード数
				public int friend_requested_count;  // 未承認の友達申請数
				public int event_chapter_count;     // 開催中のイベントチャプター数
				public string serif;                // ホーム画面に表示する台詞
			}

			/// <summary>
			/// Account reply from UserApi.CreateUser and Commit_MoveUser. uuid, password and
			/// user_data.support_id line up with the three arguments of UserApi.SaveUserID.
			/// </summary>
			[Serializable]
			public class UserInfo
			{
				public string uuid;
				public string password;
				public UserData user_data;
			}

			[Serializable]
			public class UserItem 
			{
				public Item[] items;
			}

			[Serializable]
			public class UserLoginBonus
			{
				public int bonus_id;
				public bool loop_flag;  //ループflag
				public int priority;
				public string sheet_name;
				public UserLoginBonusPrize[] prizes;
				public UserLoginBonusPrize[] next_prizes;
			}

			/// <summary>
			/// One entry pairing a chain bonus with a total bonus. UserLoginBonusList holds an
			/// array of these next to present_count.
			/// </summary>
			[Serializable]
			public class UserLoginBonusGroup
			{
				public UserChainLoginBonus chain_bonus;
				public UserTotalLoginBonus total_bonus;
			}

			[Serializable]
			public class UserLoginBonusList
			{
				public UserLoginBonusGroup[] bonus;
				public int present_count;
			}

			[Serializable]
			public class UserLoginBonusPrize
			{
				public int category;
				public int value;
				public int amount;
				public int receive_status;
				public int num;
			}

			[Serializable]
			public class UserLvUpStatus
			{
				public int lv;
				public UserStamina user_stamina;
			}

			/// <summary>
			/// Member owned by the player, linking member_id to a user_costume_id with feeling and
			/// rank values.
			/// </summary>
			[Serializable]
			public class UserMember
			{
				public int user_member_id;
				public int member_id;
				public int user_costume_id;
				public int feeling;
				public int rank;
			}

			[Serializable]
			public class UserMemberEpisode
			{
				public int member_id;
				public int new_episode_flg;
				public UserEpisode[] episodes;
			}

			[Serializable]
			public class UserMemberEpisodeList
			{
				public UserMemberEpisode[] user_member_episodes;
			}

			[Serializable]
			public class UserMemberList
			{
				public UserMember[] members;
			}

			[Serializable]
			public class UserMission
			{
				public Mission[] missions;
				public FeelingPrize[] feeling_prizes;
			}

			[Serializable]
			public class UserMissionPrize
			{
				public int category;
				public int value;
				public int amount;
			}

			/// <summary>
			/// Mission prize reply. old_status and new_status each give a level with stamina, and
			/// user_up_lv is an int beside them.
			/// </summary>
			[Serializable]
			public class UserMissionPrizeList
			{
				public UserMissionPrize[] prizes;           // 報酬
				public Card[] add_cards;                    // 報酬がカードの場合、追加されたカード
				public UserMember[] feeling_up_members;     // ミッションでなついたメンバー

				public UserEpisode[] add_episodes;          // キャラストーリーが解禁された場合、解禁されたキャラストーリー

				public int[] feeling_prize_ids;             // ユーザーが獲得したなつき報酬ＩＤ
				public int user_up_lv;
				public UserLvUpStatus new_status;
				public UserLvUpStatus old_status;

				public UserPoint user_point;
			}

			[Serializable]
			public class UserMissionProgress
			{
				public int type;
				public int num;
				public int max;
			}

			[Serializable]
			public class UserPictureBook
			{
				public int card_detail_id;
				public int status;	// 0:なし 1:あり
			}

			[Serializable]
			public class UserPictureBookList
			{
				public UserPictureBook[] picture_books;
			}

			[Serializable]
			public class UserPlayCount
			{
				public int total_login_count;
				public int chain_login_count;
				public int clear_stage_count;
			}

			/// <summary>
			/// Points held. v_currency and v_currency_free are separate counts, with free_point and
			/// money beside them.
			/// </summary>
			[Serializable]
			public class UserPoint
			{
				public int v_currency;
				public int v_currency_free;
				public int free_point;
				public int money;
			}

			[Serializable]
			public class UserPresent
			{
				public int present_id;
				public int category;
				public int value;
				public int amount;
				public bool receivable;
				public bool infinity_flag;
				public int active_time;
				public string message;
			}

			[Serializable]
			public class UserPresentList
			{
				public UserPresent[] presents;
			}

			/// <summary>
			/// Profile reply from UserApi.GetUserProfile, also wrapped by Friend. last_login_time
			/// is an int.
			/// </summary>
			[Serializable]
			public class UserProfile
			{
				public UserPlayCount user_play_count;
				public int picture_book_num;
				public int picture_book_num_max;
				public int friend_num;
				public Card user_card;
				public UserData user_data;
				public int last_login_time;
			}

			[Serializable]
			public class UserStamina
			{
				public int stamina;
				public int extra_stamina;
				public int recovery_time;
			}

			/// <summary>
			/// Total login bonus with its prize and a next_prize that carries next_count.
			/// </summary>
			[Serializable]
			public class UserTotalLoginBonus
			{
				public int bonus_id;
				public int total_count;
				public UserLoginBonusPrize prize;
				public UserTotalLoginBonusNextPrize next_prize;
			}

			[Serializable]
			public class UserTotalLoginBonusNextPrize
			{
                public int next_count;
                public UserLoginBonusPrize prize;
			}

			/// <summary>
			/// Reply from TutorialApi.GetTutorialState: a plain int id array.
			/// </summary>
			[Serializable]
			public class UserTutorial
			{
				public int[] ids;
			}
		}
	}
}
