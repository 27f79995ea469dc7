// Stand-in for the game's server: the members' episodes and costumes (EpisodeApi).
using System.Collections.Generic;
using System.Linq;
using JALLELIX;
using JALLELIX.Api.Response;
using JALLELIX.Data;
using Req = JALLELIX.Api.Request;

namespace GameServer
{
	public static class EpisodeHandlers
	{
		/// <summary>
		/// An episode's status, as the game's episode plates read it (EpisodePlateObj.STATUS): open and
		/// not played, played, cleared; Playing while the user is in it.
		/// </summary>
		public const int New = 1;
		public const int Played = 2;
		public const int Cleared = 8;
		public const int Playing = 10;

		public static void Register( Routes r )
		{
			r.Get( "/users/episodes", List );
			r.Post( "/users/episodes/{episode_id}/start", Start );
			r.Post( "/users/episodes/{episode_id}/result", Result );
			r.Post( "/users/episodes/{episode_id}/retire", Retire );
			r.Patch( "/users/members/costumes", ChangeCostume );
		}

		private static UserEpisode View( User u, int episodeId )
		{
			var episode = new UserEpisode();
			episode.episode_id = episodeId;
			episode.status = u.Episodes[episodeId];
			return episode;
		}

		/// <summary>
		/// The open episodes by member; new_episode_flg when one of them is not played yet.
		/// </summary>
		private static object List( Call c )
		{
			User u = c.User;
			EpisodeMaster[] master = c.Master.Rows< EpisodeMaster >();
			var list = new UserMemberEpisodeList();
			list.user_member_episodes = master.Where( e => u.Episodes.ContainsKey( e.episode_id ) ).GroupBy( e => e.member_id ).OrderBy( g => g.Key ).Select( g =>
			{
				var member = new UserMemberEpisode();
				member.member_id = g.Key;
				member.episodes = g.OrderBy( e => e.episode_no ).Select( e => View( u, e.episode_id ) ).ToArray();
				member.new_episode_flg = member.episodes.Any( e => e.status == New ) ? 1 : 0;
				return member;
			} ).ToArray();
			return list;
		}

		private static EpisodeMaster Episode( Call c )
		{
			int id = c.Arg( 0 );
			EpisodeMaster episode = c.Master.Rows< EpisodeMaster >().FirstOrDefault( e => e.episode_id == id );
			if( episode == null )
			{
				throw new ApiException( Err.FraudEpisodeId, "no episode " + id );
			}
			return episode;
		}

		/// <summary>
		/// Starts an open episode for its use_stamina; 1301 when it is not open.
		/// </summary>
		private static object Start( Call c )
		{
			User u = c.User;
			EpisodeMaster episode = Episode( c );
			if( !u.Episodes.ContainsKey( episode.episode_id ) )
			{
				throw new ApiException( Err.NotOpenEpisode, "episode " + episode.episode_id + " is not open" );
			}
			Stamina.Use( c, u, episode.use_stamina );
			if( u.EpisodeId != 0 && u.Episodes[u.EpisodeId] == Playing )
			{
				u.Episodes[u.EpisodeId] = Played;
			}
			u.Episodes[episode.episode_id] = Playing;
			u.EpisodeId = episode.episode_id;
			var start = new UserEpisodeStart();
			start.user_stamina = Stamina.View( c, u );
			start.user_episode = View( u, episode.episode_id );
			return start;
		}

		private static EpisodeMaster EndPlay( Call c )
		{
			EpisodeMaster episode = Episode( c );
			if( c.User.EpisodeId != episode.episode_id )
			{
				throw new ApiException( Err.EpisodeDataFraudStatus, "episode " + episode.episode_id + " is not being played" );
			}
			c.User.EpisodeId = 0;
			return episode;
		}

		/// <summary>
		/// The result as the game's result screen reads it (EpisodeResultControll.CLEAR_TYPE).
		/// </summary>
		public const int NotCleared = 0;
		public const int Good = 1;
		public const int VeryGood = 2;

		/// <summary>
		/// From Catalog.EpisodeClearPoint the episode is cleared (Good, VeryGood from Catalog.EpisodeTopPoint): the
		/// member's feeling grows by the points and the member's next episode opens. Below it, NotCleared and nothing.
		/// </summary>
		private static object Result( Call c )
		{
			User u = c.User;
			EpisodeMaster episode = EndPlay( c );
			int point = c.Read< Req.UserEpisodeResult >().point;
			var result = new UserEpisodeResult();
			var prizes = new List< UserEpisodePrize >();
			if( point >= Catalog.EpisodeClearPoint )
			{
				result.result = point >= Catalog.EpisodeTopPoint ? VeryGood : Good;
				u.Episodes[episode.episode_id] = Cleared;
				u.Count( Catalog.CountEpisodeClear );
				prizes.Add( Give( c, u, (int)RewardCategory.GoodFeel, episode.member_id, point, 0 ) );
				EpisodeMaster next = c.Master.Rows< EpisodeMaster >().Where( e => e.member_id == episode.member_id && e.episode_no > episode.episode_no ).OrderBy( e => e.episode_no ).FirstOrDefault();
				if( next != null && !u.Episodes.ContainsKey( next.episode_id ) )
				{
					prizes.Add( Give( c, u, (int)RewardCategory.EpisodeUnLock, next.episode_id, 0, 1 ) );
				}
			}
			else
			{
				result.result = NotCleared;
				u.Episodes[episode.episode_id] = Played;
			}
			result.user_episode_prizes = prizes.ToArray();
			result.user = Views.UserData( c, u );
			result.user_episode = View( u, episode.episode_id );
			result.user_member = new UserMemberList();
			result.user_member.members = u.Members.ToArray();
			return result;
		}

		private static UserEpisodePrize Give( Call c, User u, int category, int value, int amount, int newFlag )
		{
			Owned.Give( c, u, category, value, amount, null );
			var prize = new UserEpisodePrize();
			prize.category = category;
			prize.value = value;
			prize.amount = amount;
			prize.new_flg = newFlag;
			return prize;
		}

		private static object Retire( Call c )
		{
			EpisodeMaster episode = EndPlay( c );
			c.User.Episodes[episode.episode_id] = Played;
			return Views.UserData( c, c.User );
		}

		/// <summary>
		/// Dresses a member in one of the user's costumes made for that member; 116 unknown member,
		/// 118 a costume the user lacks or of another member.
		/// </summary>
		private static object ChangeCostume( Call c )
		{
			User u = c.User;
			foreach( Req.UserCostume change in c.Read< Req.UserCostumeList >().user_costumes ?? new Req.UserCostume[0] )
			{
				UserMember member = u.Members.FirstOrDefault( m => m.user_member_id == change.user_member_id );
				if( member == null )
				{
					throw new ApiException( Err.UserMemberNotFound, "no member " + change.user_member_id );
				}
				UserCostume costume = u.Costumes.FirstOrDefault( m => m.user_costume_id == change.user_costume_id );
				CostumeMaster row = costume != null ? c.Master.Rows< CostumeMaster >().FirstOrDefault( m => m.costume_id == costume.costume_id ) : null;
				if( row == null || row.member_id != member.member_id )
				{
					throw new ApiException( Err.UserCostumeNotWear, "costume " + change.user_costume_id + " is not for member " + member.member_id );
				}
				member.user_costume_id = costume.user_costume_id;
			}
			var list = new UserMemberList();
			list.members = u.Members.ToArray();
			return list;
		}
	}
}
