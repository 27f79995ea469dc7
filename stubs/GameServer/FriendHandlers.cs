// Stand-in for the game's server: friends and friend requests between the users it knows (FriendApi).
using System.Linq;
using JALLELIX.Api.Response;

namespace GameServer
{
	public static class FriendHandlers
	{
		/// <summary>
		/// friend_status as the game reads it: 0 friends (Profile: Release), 1 asked by me (Request),
		/// 2 asking me (waiting for my answer), 11 none (Appli).
		/// </summary>
		public const int Friends = 0;
		public const int Requested = 1;
		public const int RequestConfirm = 2;
		public const int None = 11;

		public static void Register( Routes r )
		{
			r.Get( "/users/friends", List );
			r.Post( "/users/friendrequests/{user_id}", Request );
			r.Get( "/users/friendrequests", Requests );
			r.Post( "/users/friendrequests/{user_id}/accept", Accept );
			r.Post( "/users/friendrequests/{user_id}/reject", Reject );
			r.Delete( "/users/friends/{user_id}", Remove );
			r.Get( "/users/friendrequests/count", Count );
		}

		public static int Status( User me, User other )
		{
			if( me.Friends.Contains( other.Id ) )
			{
				return Friends;
			}
			if( other.FriendRequests.Contains( me.Id ) )
			{
				return Requested;
			}
			return me.FriendRequests.Contains( other.Id ) ? RequestConfirm : None;
		}

		private static User Other( Call c )
		{
			User other = c.Store.FindId( c.Arg( 0 ) );
			if( other == null || other == c.User )
			{
				throw new ApiException( Err.FriendNotFound, "no user " + c.Args[0] );
			}
			return other;
		}

		private static UserFriendList FriendList( Call c, System.Collections.Generic.IEnumerable< int > ids )
		{
			var list = new UserFriendList();
			list.friends = ids.Select( id => c.Store.FindId( id ) ).Where( u => u != null ).Select( u => Views.Friend( c, c.User, u ) ).ToArray();
			list.user_data = Views.UserData( c, c.User );
			return list;
		}

		private static object List( Call c )
		{
			return FriendList( c, c.User.Friends );
		}

		private static object Requests( Call c )
		{
			return FriendList( c, c.User.FriendRequests );
		}

		private static object Count( Call c )
		{
			var count = new FriendRequestCount();
			count.request_count = c.User.FriendRequests.Count;
			return count;
		}

		/// <summary>
		/// Asks another user; when they had asked me already, we become friends. 705 when asked
		/// already, 702/703 when my or their friend list is full.
		/// </summary>
		private static object Request( Call c )
		{
			User me = c.User;
			User other = Other( c );
			int status = Status( me, other );
			if( status == Friends || status == Requested )
			{
				throw new ApiException( Err.AlreadyFriendRequested, "already friends or asked" );
			}
			CheckRoom( me, other );
			if( status == RequestConfirm )
			{
				MakeFriends( me, other );
			}
			else
			{
				other.FriendRequests.Add( me.Id );
			}
			var result = new FriendRequestResult();
			result.friend_status = Status( me, other );
			return result;
		}

		private static void CheckRoom( User me, User other )
		{
			if( me.Friends.Count >= me.MaxFriendNum )
			{
				throw new ApiException( Err.MyFriendLimitOver, "my friend list is full" );
			}
			if( other.Friends.Count >= other.MaxFriendNum )
			{
				throw new ApiException( Err.FriendLimitOver, "their friend list is full" );
			}
		}

		private static void MakeFriends( User me, User other )
		{
			me.FriendRequests.Remove( other.Id );
			other.FriendRequests.Remove( me.Id );
			me.Friends.Add( other.Id );
			other.Friends.Add( me.Id );
		}

		/// <summary>
		/// FriendList shows 703 as "no such request any more". Accept and reject answer with the
		/// requests left, the list FriendList shows then.
		/// </summary>
		private static User Asking( Call c )
		{
			User other = Other( c );
			if( !c.User.FriendRequests.Contains( other.Id ) )
			{
				throw new ApiException( Err.FriendLimitOver, "no friend request from user " + other.Id );
			}
			return other;
		}

		private static object Accept( Call c )
		{
			User other = Asking( c );
			CheckRoom( c.User, other );
			MakeFriends( c.User, other );
			return FriendList( c, c.User.FriendRequests );
		}

		private static object Reject( Call c )
		{
			c.User.FriendRequests.Remove( Asking( c ).Id );
			return FriendList( c, c.User.FriendRequests );
		}

		private static object Remove( Call c )
		{
			User other = Other( c );
			if( !c.User.Friends.Remove( other.Id ) )
			{
				throw new ApiException( Err.FriendNotFound, "user " + other.Id + " is no friend" );
			}
			other.Friends.Remove( c.User.Id );
			return FriendList( c, c.User.Friends );
		}
	}
}
