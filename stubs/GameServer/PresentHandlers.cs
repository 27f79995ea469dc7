// Stand-in for the game's server: the present box (PresentBoxApi).
using System.Collections.Generic;
using System.Linq;
using JALLELIX;
using JALLELIX.Api.Response;

namespace GameServer
{
	public static class PresentHandlers
	{
		public static void Register( Routes r )
		{
			r.Get( "/presents", List );
			r.Post( "/presents/{present_id}/receive", ReceiveOne );
			r.Post( "/presents/receive", ReceiveAll );
		}

		/// <summary>
		/// Puts a reward (category, value, amount) in the user's present box; presents do not expire.
		/// </summary>
		public static UserPresent Add( Call c, User u, int[] reward, string message )
		{
			var present = new UserPresent();
			present.present_id = ++u.LastPresentId;
			present.category = reward[0];
			present.value = reward[1];
			present.amount = reward[2];
			present.infinity_flag = true;
			present.message = message;
			u.Presents.Add( present );
			return present;
		}

		/// <summary>
		/// The presents with 'receivable' set: a card needs room in the card box.
		/// </summary>
		public static IEnumerable< UserPresent > Receivable( Call c, User u )
		{
			foreach( UserPresent present in u.Presents )
			{
				present.receivable = present.category != (int)RewardCategory.Card || u.Cards.Count + present.amount <= u.MaxCardNum;
			}
			return u.Presents.Where( p => p.receivable );
		}

		private static object List( Call c )
		{
			Receivable( c, c.User ).Count();
			var list = new UserPresentList();
			list.presents = c.User.Presents.ToArray();
			return list;
		}

		private static object ReceiveOne( Call c )
		{
			int id = c.Arg( 0 );
			UserPresent present = c.User.Presents.FirstOrDefault( p => p.present_id == id );
			if( present == null )
			{
				throw new ApiException( Err.PresentNotFound, "no present " + id );
			}
			return Receive( c, new[] { present } );
		}

		private static object ReceiveAll( Call c )
		{
			if( c.User.Presents.Count == 0 )
			{
				throw new ApiException( Err.PresentAccept, "the present box is empty" );
			}
			return Receive( c, c.User.Presents.ToArray() );
		}

		/// <summary>
		/// Gives each present that can be received and takes it out of the box; a card present
		/// that does not fit in the card box stays and is listed in not_received_present_ids.
		/// </summary>
		private static PresentReceive Receive( Call c, UserPresent[] presents )
		{
			User u = c.User;
			var result = new PresentReceive();
			var refused = new List< int >();
			foreach( UserPresent present in presents )
			{
				if( present.category == (int)RewardCategory.Card && u.Cards.Count + present.amount > u.MaxCardNum )
				{
					refused.Add( present.present_id );
					continue;
				}
				Owned.Give( c, u, present.category, present.value, present.amount, null );
				u.Presents.Remove( present );
				result.receive_count++;
			}
			result.received_flag = result.receive_count > 0;
			result.not_received_present_ids = refused.ToArray();
			result.left_present_count = u.Presents.Count;
			result.user_point = Views.Point( u );
			return result;
		}
	}
}
