// Stand-in for the game's server: the players it knows, what each one owns, and how that is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using JALLELIX.Api;
using JALLELIX.Api.Response;
using JALLELIX.Data;
using Card = JALLELIX.Api.Response.Card;
using Item = JALLELIX.Api.Response.Item;

namespace GameServer
{
	/// <summary>
	/// What a new player starts with: the one place for starting values.
	/// </summary>
	public static class Start
	{
		public const int Money = 10000;
		public const int FreePoint = 0;
		public const int Ticket = 50;			// v_currency_free (JallelixTicket)
		public const int MaxCardNum = 100;
		public const int MaxFriendNum = 30;
		public const int Stamina = 20;			// when the UserStatusMaster table has no row for the level
		/// <summary>
		/// The starting cards (card_id): the first four, of four different members, make every deck
		/// in this order, the first leads; the others wait in the card list (a second card of the
		/// first two members, builder materials).
		/// </summary>
		public static readonly int[] Cards = { 1001, 1002, 1003, 1004, 1005, 1006, 9001, 9001, 9002 };
		/// <summary>
		/// The starting items as item_id, num.
		/// </summary>
		public static readonly int[][] Items = { new[] { 1, 3 } };
		/// <summary>
		/// The costumes (costume_id) owned besides each member's first.
		/// </summary>
		public static readonly int[] Costumes = { 201 };
	}

	public class User
	{
		public int Id;
		public string Uuid;
		public string Password;
		public string SupportId;
		public string Session;
		public string Name;
		public string MovingCode;
		public int Lv = 1;
		public int SelectDeckNo = 1;
		public int MaxCardNum = Start.MaxCardNum;
		public int MaxFriendNum = Start.MaxFriendNum;
		public UserPoint Point = new UserPoint();
		/// <summary>
		/// When the stamina is full again; stamina above the cap is ExtraStamina.
		/// </summary>
		public DateTime StaminaFull;
		public int ExtraStamina;
		public DateTime LastLogin;
		public int TotalLogin;
		public int ChainLogin;
		public string BonusDay;

		public readonly SortedDictionary< int, Card > Cards = new SortedDictionary< int, Card >();
		public int LastCardId;
		/// <summary>
		/// Decks 1..DeckCount, each with DeckSize slots; a slot's user_deck_id is fixed, its card changes.
		/// </summary>
		public readonly UserDeckMember[][] Decks;
		public readonly SortedDictionary< int, Item > Items = new SortedDictionary< int, Item >();
		public readonly List< UserMember > Members = new List< UserMember >();
		public readonly List< UserCostume > Costumes = new List< UserCostume >();
		public readonly List< int > Friends = new List< int >();
		/// <summary>
		/// Users who asked this one to be friends.
		/// </summary>
		public readonly List< int > FriendRequests = new List< int >();
		public readonly List< UserPresent > Presents = new List< UserPresent >();
		public int LastPresentId;
		/// <summary>
		/// The open episodes and their status: 0 not cleared, 1 cleared, 10 playing.
		/// </summary>
		public readonly SortedDictionary< int, int > Episodes = new SortedDictionary< int, int >();
		/// <summary>
		/// QuestPlayState of the stages played: 2 played, 9 cleared.
		/// </summary>
		public readonly SortedDictionary< int, int > Stages = new SortedDictionary< int, int >();
		/// <summary>
		/// What missions count (Catalog.Count*), and the missions whose prizes are taken.
		/// </summary>
		public readonly Dictionary< int, int > Counts = new Dictionary< int, int >();
		public readonly HashSet< int > MissionsTaken = new HashSet< int >();
		public bool TutorialBattleDone;
		public readonly List< int > Tutorials = new List< int >();
		public readonly HashSet< int > PictureBook = new HashSet< int >();
		public readonly HashSet< string > SerialCodes = new HashSet< string >();
		/// <summary>
		/// The battle started and not yet cleared or retired, for resuming; null when none.
		/// </summary>
		public BattleState Battle;
		/// <summary>
		/// The episode started and not yet finished; 0 when none.
		/// </summary>
		public int EpisodeId;
		public int PurchaseTotal;
		public readonly HashSet< string > Orders = new HashSet< string >();

		public void Count( int what )
		{
			int count;
			Counts.TryGetValue( what, out count );
			Counts[what] = count + 1;
		}

		public const int DeckCount = 5;
		public const int DeckSize = 4;

		public User()
		{
			Decks = new UserDeckMember[DeckCount][];
			for( int d = 0; d < DeckCount; d++ )
			{
				Decks[d] = new UserDeckMember[DeckSize];
				for( int s = 0; s < DeckSize; s++ )
				{
					var slot = new UserDeckMember();
					slot.user_deck_id = d * DeckSize + s + 1;
					slot.deck_order = s + 1;
					Decks[d][s] = slot;
				}
			}
		}

		public IEnumerable< UserDeckMember > Slots
		{
			get { return Decks.SelectMany( d => d ); }
		}

		public bool InDeck( int userCardId )
		{
			return Slots.Any( s => s.user_card_id == userCardId );
		}
	}

	public class BattleState
	{
		public int StageId;
		public int DeckNo;
		public BattleHelper Helper;
		public BattleStart Start;
	}

	/// <summary>
	/// Every user the server knows, by uuid; what changes one user is seen by the next request.
	/// </summary>
	public class Store
	{
		private readonly MasterData master;
		private readonly List< User > users = new List< User >();
		private int lastId = 100000;

		public Store( MasterData master )
		{
			this.master = master;
		}

		public IEnumerable< User > Users { get { return users; } }

		public User Find( string uuid )
		{
			return users.FirstOrDefault( u => u.Uuid == uuid );
		}

		public User FindId( int userId )
		{
			return users.FirstOrDefault( u => u.Id == userId );
		}

		public User FindSupportId( string supportId )
		{
			return users.FirstOrDefault( u => u.SupportId == supportId );
		}

		/// <summary>
		/// A new user with the starting values: cards, deck 1, items, members with their first
		/// costume, other costumes, full stamina.
		/// </summary>
		public User Create( string name, DateTime now )
		{
			var user = new User();
			user.Id = ++lastId;
			user.Uuid = Guid.NewGuid().ToString();
			user.Password = Secret( 16 );
			do
			{
				user.SupportId = RandomNumberGenerator.GetInt32( 100000000, 1000000000 ).ToString();
			}
			while( FindSupportId( user.SupportId ) != null );
			user.Name = name;
			user.Point.money = Start.Money;
			user.Point.free_point = Start.FreePoint;
			user.Point.v_currency_free = Start.Ticket;
			user.StaminaFull = now;

			foreach( MemberMaster member in master.Rows< MemberMaster >().Where( m => m.member_type_id == (int)JALLELIX.MemberType.Jallelix ) )
			{
				Owned.AddMember( user, member.member_id, master );
			}
			for( int i = 0; i < Start.Cards.Length; i++ )
			{
				Card card = Owned.AddCard( user, Start.Cards[i], 1, master );
				// The game keeps every deck full (four cards of four members), so all decks start alike.
				for( int d = 0; d < User.DeckCount && i < User.DeckSize; d++ )
				{
					Owned.PutInDeck( user, user.Decks[d][i], card.user_card_id, master );
				}
			}
			foreach( EpisodeMaster episode in master.Rows< EpisodeMaster >().Where( e => e.episode_no == 1 ) )
			{
				user.Episodes[episode.episode_id] = EpisodeHandlers.New;
			}
			foreach( int costume in Start.Costumes )
			{
				Owned.AddCostume( user, costume );
			}
			foreach( int[] item in Start.Items )
			{
				Owned.AddItem( user, item[0], item[1] );
			}
			users.Add( user );
			return user;
		}

		public void Delete( User user )
		{
			users.Remove( user );
			foreach( User other in users )
			{
				other.Friends.Remove( user.Id );
				other.FriendRequests.Remove( user.Id );
			}
		}

		/// <summary>
		/// A random text of hex digits.
		/// </summary>
		public static string Secret( int length )
		{
			return Convert.ToHexString( RandomNumberGenerator.GetBytes( ( length + 1 ) / 2 ) ).ToLowerInvariant().Substring( 0, length );
		}
	}

	/// <summary>
	/// The user's data as the game reads it (Res.UserData and its parts).
	/// </summary>
	public static class Views
	{
		public static UserData UserData( Call c, User u )
		{
			var data = new UserData();
			data.user_id = u.Id;
			data.support_id = u.SupportId;
			data.nickname = u.Name;
			data.lv = u.Lv;
			data.select_deck_no = u.SelectDeckNo;
			data.user_cost = new UserCost();
			data.user_cost.max_card_num = u.MaxCardNum;
			data.user_cost.max_friend_num = u.MaxFriendNum;
			data.user_point = Point( u );
			data.user_stamina = Stamina.View( c, u );
			data.friend_num = u.Friends.Count;
			return data;
		}

		public static UserPoint Point( User u )
		{
			var point = new UserPoint();
			point.v_currency = u.Point.v_currency;
			point.v_currency_free = u.Point.v_currency_free;
			point.free_point = u.Point.free_point;
			point.money = u.Point.money;
			return point;
		}

		/// <summary>
		/// Another user as a friend or a helper sees them: with a copy of their deck 1 leader.
		/// </summary>
		public static UserProfile Profile( Call c, User u )
		{
			var profile = new UserProfile();
			profile.user_play_count = new UserPlayCount();
			profile.user_play_count.total_login_count = u.TotalLogin;
			profile.user_play_count.chain_login_count = u.ChainLogin;
			profile.user_play_count.clear_stage_count = u.Stages.Count( s => s.Value == (int)JALLELIX.QuestPlayState.Clear );
			profile.picture_book_num = u.PictureBook.Count;
			profile.picture_book_num_max = c.Master.Rows< CardDetailMaster >().Length;
			profile.friend_num = u.Friends.Count;
			profile.user_card = Leader( u );
			profile.user_data = UserData( c, u );
			profile.last_login_time = (int)Math.Max( 0, ( c.Now - u.LastLogin ).TotalSeconds );
			return profile;
		}

		public static Card Leader( User u )
		{
			Card card;
			u.Cards.TryGetValue( u.Decks[0][0].user_card_id, out card );
			return card;
		}

		public static Friend Friend( Call c, User me, User other )
		{
			var friend = new Friend();
			friend.friend_profile = Profile( c, other );
			friend.friend_status = FriendHandlers.Status( me, other );
			return friend;
		}
	}

	/// <summary>
	/// Stamina as the game counts it: user_stamina.stamina is the cap (UserStatusMaster of the level),
	/// recovery_time the seconds until full, one point per stamina_recovery_time seconds.
	/// </summary>
	public static class Stamina
	{
		public static int Max( MasterData master, User u )
		{
			UserStatusMaster row = master.Rows< UserStatusMaster >().FirstOrDefault( r => r.lv == u.Lv );
			return row != null ? row.max_stamina : Start.Stamina;
		}

		public static int Interval( MasterData master )
		{
			return Math.Max( 1, master.Config( "stamina_recovery_time", 300 ) );
		}

		public static int RecoverySeconds( Call c, User u )
		{
			return (int)Math.Ceiling( Math.Max( 0.0, ( u.StaminaFull - c.Now ).TotalSeconds ) );
		}

		public static int Current( Call c, User u )
		{
			int missing = ( RecoverySeconds( c, u ) + Interval( c.Master ) - 1 ) / Interval( c.Master );
			return Max( c.Master, u ) - missing + u.ExtraStamina;
		}

		public static UserStamina View( Call c, User u )
		{
			var stamina = new UserStamina();
			stamina.stamina = Max( c.Master, u );
			stamina.extra_stamina = u.ExtraStamina;
			stamina.recovery_time = RecoverySeconds( c, u );
			return stamina;
		}

		/// <summary>
		/// Spends stamina, the extra first; error 112 when there is not enough.
		/// </summary>
		public static void Use( Call c, User u, int amount )
		{
			if( Current( c, u ) < amount )
			{
				throw new ApiException( Err.UserStaminaShortage, "not enough stamina" );
			}
			int fromExtra = Math.Min( u.ExtraStamina, amount );
			u.ExtraStamina -= fromExtra;
			DateTime from = u.StaminaFull > c.Now ? u.StaminaFull : c.Now;
			u.StaminaFull = from.AddSeconds( ( amount - fromExtra ) * Interval( c.Master ) );
		}

		public static void Fill( Call c, User u )
		{
			u.StaminaFull = c.Now;
		}
	}

	/// <summary>
	/// Points (money, friend points, tickets), each kept under its limit of the game config.
	/// </summary>
	public static class Points
	{
		public static int Tickets( User u )
		{
			return u.Point.v_currency + u.Point.v_currency_free;
		}

		/// <summary>
		/// Spends tickets, the free ones first; error 502 when there are not enough.
		/// </summary>
		public static void SpendTickets( User u, int amount )
		{
			if( Tickets( u ) < amount )
			{
				throw new ApiException( Err.PointShortage, "not enough tickets" );
			}
			int free = Math.Min( u.Point.v_currency_free, amount );
			u.Point.v_currency_free -= free;
			u.Point.v_currency -= amount - free;
		}

		public static void SpendMoney( User u, int amount )
		{
			if( u.Point.money < amount )
			{
				throw new ApiException( Err.PointShortage, "not enough money" );
			}
			u.Point.money -= amount;
		}

		public static void SpendFriendPoints( User u, int amount )
		{
			if( u.Point.free_point < amount )
			{
				throw new ApiException( Err.PointShortage, "not enough friend points" );
			}
			u.Point.free_point -= amount;
		}

		public static void AddMoney( MasterData master, User u, int amount )
		{
			u.Point.money = Math.Min( u.Point.money + amount, master.Config( "money_limit", int.MaxValue ) );
		}

		public static void AddFriendPoints( MasterData master, User u, int amount )
		{
			u.Point.free_point = Math.Min( u.Point.free_point + amount, master.Config( "free_point_limit", int.MaxValue ) );
		}

		public static void AddFreeTickets( MasterData master, User u, int amount )
		{
			int room = master.Config( "currency_limit", int.MaxValue ) - Tickets( u );
			u.Point.v_currency_free += Math.Max( 0, Math.Min( amount, room ) );
		}
	}
}
