// Stand-in for the game's server: what the server offers that is no master table (news, point items, gachas, shop, bonuses, missions, enemies, guest helpers).
using System.Collections.Generic;
using System.Linq;
using JALLELIX.Api.Response;

namespace GameServer
{
	/// <summary>
	/// Rewards are written as { category, value, amount } with the game's RewardCategory
	/// (1 money, 2 friend points, 3 card, 4 item, 5 costume, 6 feeling, 7 episode, 99 tickets).
	/// </summary>
	public static class Catalog
	{
		public const string NoticeDate = "2024-01-01 00:00:00";

		public static readonly string[] News =
		{
			"Welcome to the local game server.",
			"Every account here lives in this server's memory only.",
		};

		// point_category_id of the point items: what buying one does.
		public const int PointStamina = 1;
		public const int PointCardBox = 2;
		public const int PointFriendBox = 3;
		public const int PointCard = 4;

		/// <summary>
		/// In the order OtherTabControl reads them: [0] stamina, [1] card box, [3] sealed buff key.
		/// </summary>
		public static readonly PointItem[] PointItems =
		{
			Point( 1, 1, PointStamina, "Stamina recovery", 5, 0, 1 ),
			Point( 2, 1, PointCardBox, "Card box +5", 5, 0, 5 ),
			Point( 3, 1, PointFriendBox, "Friend list +5", 5, 0, 5 ),
			Point( 4, 1, PointCard, "Sealed buff key", 10, 9003, 1 ),
		};

		public static PointItem PointItem( int category )
		{
			return PointItems.First( p => p.point_category_id == category );
		}

		/// <summary>
		/// Day 1..7 of the chain login bonus, then again from day 1.
		/// </summary>
		public static readonly int[][] ChainBonus =
		{
			new[] { 1, 0, 1000 },
			new[] { 2, 0, 100 },
			new[] { 4, 1, 1 },
			new[] { 1, 0, 2000 },
			new[] { 2, 0, 200 },
			new[] { 4, 1, 2 },
			new[] { 99, 0, 5 },
		};

		/// <summary>
		/// The total login bonus: { login days, category, value, amount }.
		/// </summary>
		public static readonly int[][] TotalBonus =
		{
			new[] { 1, 99, 0, 5 },
			new[] { 5, 1, 0, 5000 },
			new[] { 10, 99, 0, 10 },
			new[] { 30, 99, 0, 30 },
		};

		public static readonly Dictionary< string, int[][] > SerialCodes = new Dictionary< string, int[][] >
		{
			{ "WELCOME", new[] { new[] { 99, 0, 10 }, new[] { 1, 0, 5000 } } },
		};

		// What a mission counts (UserMissionProgress.type).
		public const int CountStageClear = 1;
		public const int CountGacha = 2;
		public const int CountEpisodeClear = 3;
		public const int CountLogin = 4;

		/// <summary>
		/// mission_id (a MissionMaster row), what it counts, and its prizes; the goal is the
		/// master's clear_task_num.
		/// </summary>
		public static readonly Dictionary< int, KeyValuePair< int, int[][] > > Missions = new Dictionary< int, KeyValuePair< int, int[][] > >
		{
			{ 1, new KeyValuePair< int, int[][] >( CountStageClear, new[] { new[] { 6, 1, 10 }, new[] { 1, 0, 1000 } } ) },
			{ 2, new KeyValuePair< int, int[][] >( CountGacha, new[] { new[] { 6, 2, 10 }, new[] { 2, 0, 100 } } ) },
			{ 3, new KeyValuePair< int, int[][] >( CountEpisodeClear, new[] { new[] { 6, 3, 10 }, new[] { 99, 0, 5 } } ) },
			{ 4, new KeyValuePair< int, int[][] >( CountLogin, new[] { new[] { 6, 4, 10 }, new[] { 4, 1, 1 } } ) },
		};

		/// <summary>
		/// The gachas and the cards each one draws from (card_id, weight).
		/// </summary>
		public static readonly Gacha[] Gachas =
		{
			Gacha( 1, 1, 1, 5, 1, "gacha_banner_ticket" ),
			Gacha( 2, 1, 1, 45, 10, "gacha_banner_ticket10" ),
			Gacha( 3, 2, 2, 200, 1, "gacha_banner_friend" ),
		};

		public static readonly Dictionary< int, int[][] > GachaGroups = new Dictionary< int, int[][] >
		{
			{ 1, new[] { new[] { 1005, 10 }, new[] { 1006, 10 }, new[] { 1001, 20 }, new[] { 1002, 20 }, new[] { 1003, 20 }, new[] { 1004, 20 } } },
			{ 2, new[] { new[] { 9001, 60 }, new[] { 9002, 30 }, new[] { 1001, 5 }, new[] { 1002, 5 } } },
		};

		/// <summary>
		/// The products of the shop; contents.category 99 gives paid tickets (v_currency).
		/// </summary>
		public static readonly ShopProduct[] Products =
		{
			Product( 1, "Ticket x10", "jallelix.ticket.10", 120, 10 ),
			Product( 2, "Ticket x50", "jallelix.ticket.50", 600, 52 ),
		};

		/// <summary>
		/// The enemies of the stages: { enemy_id, attribute, hp, attack, defense }; a stage of
		/// wave_count waves meets enemy (wave % count) in each, and the boss, with its skill_id, in the last.
		/// </summary>
		public static readonly int[][] Enemies =
		{
			new[] { 1, 1, 300, 40, 10 },
			new[] { 2, 2, 360, 45, 12 },
			new[] { 3, 3, 420, 50, 14 },
		};
		public static readonly int[] Boss = { 10, 3, 1500, 80, 20, 3 };

		/// <summary>
		/// The cut-in (SkillCutinMaster) that a skill plays.
		/// </summary>
		public const int SkillCutIn = 1;

		/// <summary>
		/// A defeated enemy drops this: { category, value, amount, rarity }.
		/// </summary>
		public static readonly int[][] Drops =
		{
			new[] { 1, 0, 100, 1 },
			new[] { 3, 9001, 1, 2 },
		};

		/// <summary>
		/// Guests offered as battle helpers beside the other users: { user_id, lv, card_id }.
		/// </summary>
		public static readonly int[][] Guests =
		{
			new[] { 1, 10, 1005 },
			new[] { 2, 10, 1006 },
		};

		/// <summary>
		/// The tutorial battle: its stage, and the guest that helps in it.
		/// </summary>
		public const int TutorialStage = 1;
		public const int TutorialGuest = 1;

		/// <summary>
		/// Friend points for using a helper: more for a friend.
		/// </summary>
		public const int HelperPoints = 5;
		public const int FriendHelperPoints = 10;
		/// <summary>
		/// Tickets to continue a lost battle.
		/// </summary>
		public const int ContinuePrice = 5;
		/// <summary>
		/// The board of every battle background: { collider type (1 a box), centre x, y, z, size x, y, z }.
		/// </summary>
		public static readonly int[] Board = { 1, 0, 1, 0, 10, 4, 30 };
		/// <summary>
		/// An episode counts as cleared from this score.
		/// </summary>
		public const int EpisodeClearPoint = 1;
		/// <summary>
		/// A cleared episode counts as cleared very well from this score (the score of its better choices).
		/// </summary>
		public const int EpisodeTopPoint = 20;

		private static PointItem Point( int id, int categoryId, int pointCategory, string name, int price, int value, int amount )
		{
			var item = new PointItem();
			item.point_item_id = id;
			item.point_item_category_id = categoryId;
			item.point_item_group_id = 1;
			item.point_category_id = pointCategory;
			item.name = name;
			item.price = price;
			item.value = value;
			item.amount = amount;
			item.priority = id;
			return item;
		}

		private static Gacha Gacha( int id, int type, int group, int credit, int playCount, string image )
		{
			var gacha = new Gacha();
			gacha.gacha_id = id;
			gacha.gacha_type = type;
			gacha.gacha_group_id = group;
			gacha.credit = credit;
			gacha.play_count = playCount;
			gacha.start_date = "2024-01-01 00:00:00";
			gacha.end_date = "2099-12-31 23:59:59";
			gacha.image = image;
			gacha.url = string.Empty;
			return gacha;
		}

		private static ShopProduct Product( int id, string name, string key, int price, int tickets )
		{
			var product = new ShopProduct();
			product.shop_item_id = id;
			product.name = name;
			product.product_key = key;
			product.decision_price = price;
			product.contents = new ShopContents();
			product.contents.category = 99;
			product.contents.value = tickets;
			product.start_date = "2024-01-01 00:00:00";
			product.end_date = "2099-12-31 23:59:59";
			return product;
		}
	}
}
