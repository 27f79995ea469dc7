// Stand-in for the game's server: the user endpoints of UserApi and LoginBonusApi.
using System;
using System.Linq;
using JALLELIX.Api;
using JALLELIX.Api.Response;
using JALLELIX.Data;
using Card = JALLELIX.Api.Response.Card;
using Req = JALLELIX.Api.Request;

namespace GameServer
{
	public static class UserHandlers
	{
		public static void Register( Routes r )
		{
			r.Post( "/users", CreateUser, Auth.None );
			r.Post( "/users/gamestart", Login, Auth.Uuid );
			r.Delete( "/users", DeleteUser, Auth.Uuid );
			r.Patch( "/users/name", Rename );
			r.Get( "/users", c => Views.UserData( c, c.User ) );
			r.Get( "/users/profile", c => Views.Profile( c, c.User ) );
			r.Get( "/users/{user_id}", Search );
			r.Get( "/users/home", Home );
			r.Get( "/users/cards", Cards );
			r.Patch( "/users/cards/extend", ExtendCards );
			r.Get( "/users/member", Members );
			r.Get( "/users/costumes", Costumes );
			r.Get( "/users/decks", Decks );
			r.Patch( "/users/stamina/recover", RecoverStamina );
			r.Get( "/users/items", Items );
			r.Get( "/picturebooks", PictureBook );
			r.Get( "/user/moving", BeginMoving );
			r.Post( "/user/moving", CommitMoving, Auth.None );
			r.Post( "/users/loginbonus/execute", LoginBonus );
		}

		/// <summary>
		/// An empty (or blank) name is refused with 104, which Title and Profile answer by asking
		/// for the name again.
		/// </summary>
		private static string CheckName( string name )
		{
			if( string.IsNullOrWhiteSpace( name ) )
			{
				throw new ApiException( Err.UserNameNgWord, "the name is empty" );
			}
			return name.Trim();
		}

		private static object CreateUser( Call c )
		{
			string name = CheckName( c.Read< Req.UserName >().nickname );
			User user = c.Store.Create( name, c.Now );
			var info = new UserInfo();
			info.uuid = user.Uuid;
			info.password = user.Password;
			info.user_data = Views.UserData( c, user );
			return info;
		}

		/// <summary>
		/// Checks the password and hands out a fresh session; counts the login days.
		/// </summary>
		private static object Login( Call c )
		{
			User u = c.User;
			if( u == null )
			{
				throw new ApiException( Err.UserNotFound, "no user has this uuid" );
			}
			if( c.Read< Req.UserLogin >().password != u.Password )
			{
				throw new ApiException( Err.UserFailedPassword, "the password is wrong" );
			}
			u.Session = Guid.NewGuid().ToString( "N" );
			CountDay( c, u );

			var start = new GameStart();
			if( u.Battle != null )
			{
				start.battle_resume_flg = 1;
				start.battle_resume_data = new BattleResumeData();
				start.battle_resume_data.stage_id = u.Battle.StageId;
				start.battle_resume_data.helper = u.Battle.Helper;
			}
			if( u.EpisodeId != 0 )
			{
				start.episode_resume_flg = 1;
				start.episode_resume_data = new EpisodeResumeData();
				start.episode_resume_data.episode_id = u.EpisodeId;
			}
			return start;
		}

		/// <summary>
		/// Counts the game day of this call once: the total days, and the chain, which goes on from
		/// the day before or starts again.
		/// </summary>
		private static void CountDay( Call c, User u )
		{
			string today = c.Server.GameDate( c.Now );
			string last = u.TotalLogin > 0 ? c.Server.GameDate( u.LastLogin ) : null;
			if( last != today )
			{
				u.TotalLogin++;
				u.ChainLogin = last == c.Server.GameDate( c.Now.AddDays( -1 ) ) ? u.ChainLogin + 1 : 1;
			}
			u.LastLogin = c.Now;
		}

		/// <summary>
		/// Title deletes the account before any login, so only X-UUID is needed; 114 when unknown.
		/// </summary>
		private static object DeleteUser( Call c )
		{
			if( c.User == null )
			{
				throw new ApiException( Err.UserInit, "no user has this uuid" );
			}
			c.Store.Delete( c.User );
			c.User.Session = null;
			return null;
		}

		private static object Rename( Call c )
		{
			c.User.Name = CheckName( c.Read< Req.UserName >().nickname );
			return Views.UserData( c, c.User );
		}

		/// <summary>
		/// FriendSearch sends the support id the player typed; a user id is found too. 103 when none.
		/// </summary>
		private static object Search( Call c )
		{
			int id;
			User other = c.Store.FindSupportId( c.Args[0] ) ?? ( int.TryParse( c.Args[0], out id ) ? c.Store.FindId( id ) : null );
			if( other == null )
			{
				throw new ApiException( Err.UserNotFound, "no user has the id " + c.Args[0] );
			}
			return Views.Friend( c, c.User, other );
		}

		private static object Home( Call c )
		{
			User u = c.User;
			var home = new UserHome();
			home.present_count = PresentHandlers.Receivable( c, u ).Count();
			home.notice_upd_date = Catalog.NoticeDate;
			home.news = Catalog.News.Select( text => { var news = new News(); news.content = text; return news; } ).ToArray();
			home.event_marks = new EventMark[0];
			home.mission_count = MissionHandlers.Missions( c, u ).Count( m => m.status == MissionHandlers.Done );
			home.episode_count = u.Episodes.Count( e => e.Value == EpisodeHandlers.New );
			home.friend_requested_count = u.FriendRequests.Count;
			home.event_chapter_count = 0;
			home.serif = Serif( c, u );
			return home;
		}

		/// <summary>
		/// What the deck 1 leader says on the home screen (MemberSerifMaster, serif type 1).
		/// </summary>
		private static string Serif( Call c, User u )
		{
			Card leader = Views.Leader( u );
			int memberId = leader != null ? c.Master.Card( leader.card_id ).member_id : 0;
			MemberSerifMaster serif = c.Master.Rows< MemberSerifMaster >().FirstOrDefault( s => s.member_id == memberId && s.serif_type_id == 1 );
			return serif != null ? serif.serif : string.Empty;
		}

		private static object Cards( Call c )
		{
			var list = new UserCard();
			list.cards = c.User.Cards.Values.ToArray();
			return list;
		}

		/// <summary>
		/// Raises the card box by the box extension point item, for its price in tickets; 901 at
		/// max_card_limit.
		/// </summary>
		private static object ExtendCards( Call c )
		{
			PointItem item = Catalog.PointItem( Catalog.PointCardBox );
			if( c.User.MaxCardNum + item.amount > c.Master.Config( "max_card_limit", int.MaxValue ) )
			{
				throw new ApiException( Err.ExtendMaxCardNumOver, "the card box is at its largest" );
			}
			Points.SpendTickets( c.User, item.price );
			c.User.MaxCardNum += item.amount;
			return Views.UserData( c, c.User );
		}

		private static object Members( Call c )
		{
			var list = new UserMemberList();
			list.members = c.User.Members.ToArray();
			return list;
		}

		private static object Costumes( Call c )
		{
			var list = new UserCostumeList();
			list.costumes = c.User.Costumes.ToArray();
			return list;
		}

		public static object Decks( Call c )
		{
			var list = new UserDeckList();
			list.decks = new UserDeck[User.DeckCount];
			for( int d = 0; d < User.DeckCount; d++ )
			{
				list.decks[d] = new UserDeck();
				list.decks[d].deck_no = d + 1;
				list.decks[d].user_deck_members = c.User.Decks[d].ToArray();
			}
			return list;
		}

		/// <summary>
		/// Fills the stamina for the price of the stamina point item; 110 when it is full already.
		/// </summary>
		private static object RecoverStamina( Call c )
		{
			if( Stamina.RecoverySeconds( c, c.User ) <= 0 )
			{
				throw new ApiException( Err.UserStaminaFull, "the stamina is full" );
			}
			Points.SpendTickets( c.User, Catalog.PointItem( Catalog.PointStamina ).price );
			Stamina.Fill( c, c.User );
			return Views.UserData( c, c.User );
		}

		private static object Items( Call c )
		{
			var list = new UserItem();
			list.items = c.User.Items.Values.Where( i => i.num > 0 ).ToArray();
			return list;
		}

		/// <summary>
		/// The card details the user has had, with status 1 (the picture book shows a card whose detail
		/// is listed, and counts the list as the cards had).
		/// </summary>
		private static object PictureBook( Call c )
		{
			var list = new UserPictureBookList();
			list.picture_books = c.Master.Rows< CardDetailMaster >().Where( d => c.User.PictureBook.Contains( d.card_detail_id ) ).Select( d =>
			{
				var book = new UserPictureBook();
				book.card_detail_id = d.card_detail_id;
				book.status = 1;
				return book;
			} ).ToArray();
			return list;
		}

		/// <summary>
		/// Issues a pass code for moving this account to another device (a new one each time).
		/// </summary>
		private static object BeginMoving( Call c )
		{
			c.User.MovingCode = Store.Secret( 8 );
			var moving = new UserMoving();
			moving.support_id = c.User.SupportId;
			moving.moving_code = c.User.MovingCode;
			return moving;
		}

		/// <summary>
		/// Moves the account of the support id when the pass code matches: the code is used up, the
		/// account gets a new password (so only the new device logs in) and the old session ends.
		/// 103 for an unknown support id, 113 for a wrong code.
		/// </summary>
		private static object CommitMoving( Call c )
		{
			UserMoving moving = c.Read< UserMoving >();
			User u = c.Store.FindSupportId( moving.support_id );
			if( u == null )
			{
				throw new ApiException( Err.UserNotFound, "no user has the support id " + moving.support_id );
			}
			if( string.IsNullOrEmpty( u.MovingCode ) || moving.moving_code != u.MovingCode )
			{
				throw new ApiException( Err.MovingCode, "the pass code is wrong" );
			}
			u.MovingCode = null;
			u.Password = Store.Secret( 16 );
			u.Session = null;
			var info = new UserInfo();
			info.uuid = u.Uuid;
			info.password = u.Password;
			info.user_data = Views.UserData( c, u );
			return info;
		}

		/// <summary>
		/// Once per game day, counted if the login has not counted it: the day's chain and total bonus
		/// go to the present box; 1101 when the bonus of this day is taken.
		/// </summary>
		private static object LoginBonus( Call c )
		{
			User u = c.User;
			CountDay( c, u );
			string today = c.Server.GameDate( c.Now );
			if( u.BonusDay == today )
			{
				throw new ApiException( Err.ReceivedLoginBonus, "today's login bonus is taken" );
			}
			u.BonusDay = today;

			var group = new UserLoginBonusGroup();
			group.chain_bonus = new UserChainLoginBonus();
			group.chain_bonus.bonus_id = 1;
			group.chain_bonus.total_chain_count = u.ChainLogin;
			group.chain_bonus.prizes = new UserLoginBonusPrize[Catalog.ChainBonus.Length];
			int day = ( Math.Max( 1, u.ChainLogin ) - 1 ) % Catalog.ChainBonus.Length;
			for( int i = 0; i < Catalog.ChainBonus.Length; i++ )
			{
				int[] prize = Catalog.ChainBonus[i];
				group.chain_bonus.prizes[i] = BonusPrize( prize, i + 1, i < day ? (int)JALLELIX.LoginBonusStatus.Received : ( i == day ? (int)JALLELIX.LoginBonusStatus.Receive : (int)JALLELIX.LoginBonusStatus.NotReceive ) );
			}
			PresentHandlers.Add( c, u, Catalog.ChainBonus[day], "Login bonus, day " + ( day + 1 ) );

			group.total_bonus = new UserTotalLoginBonus();
			group.total_bonus.bonus_id = 2;
			group.total_bonus.total_count = u.TotalLogin;
			// The game reads both the total prize and the next one, so both are always sent: the prize
			// reached today (status 2) or else the next one (status 0).
			int[][] total = Catalog.TotalBonus;
			int[] reached = total.FirstOrDefault( t => t[0] == u.TotalLogin );
			int[] next = total.FirstOrDefault( t => t[0] > u.TotalLogin ) ?? total[total.Length - 1];
			if( reached != null )
			{
				PresentHandlers.Add( c, u, reached.Skip( 1 ).ToArray(), "Login bonus, " + u.TotalLogin + " days" );
			}
			int[] shown = reached ?? next;
			group.total_bonus.prize = BonusPrize( shown.Skip( 1 ).ToArray(), shown[0], reached != null ? (int)JALLELIX.LoginBonusStatus.Receive : (int)JALLELIX.LoginBonusStatus.NotReceive );
			group.total_bonus.next_prize = new UserTotalLoginBonusNextPrize();
			group.total_bonus.next_prize.next_count = Math.Max( 0, next[0] - u.TotalLogin );
			group.total_bonus.next_prize.prize = BonusPrize( next.Skip( 1 ).ToArray(), next[0], (int)JALLELIX.LoginBonusStatus.NotReceive );

			var list = new UserLoginBonusList();
			list.bonus = new[] { group };
			list.present_count = PresentHandlers.Receivable( c, u ).Count();
			return list;
		}

		/// <param name="prize">category, value, amount</param>
		/// <param name="status">0 to come, 1 received before, 2 received now</param>
		private static UserLoginBonusPrize BonusPrize( int[] prize, int num, int status )
		{
			var p = new UserLoginBonusPrize();
			p.category = prize[0];
			p.value = prize[1];
			p.amount = prize[2];
			p.num = num;
			p.receive_status = status;
			return p;
		}
	}
}
