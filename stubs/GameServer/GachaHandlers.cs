// Stand-in for the game's server: the gachas of the catalog and their draws (GachaApi).
using System;
using System.Linq;
using System.Security.Cryptography;
using JALLELIX.Api.Response;
using JALLELIX.Data;

namespace GameServer
{
	public static class GachaHandlers
	{
		public static void Register( Routes r )
		{
			r.Get( "/gachas", List );
			r.Post( "/gachas/{gacha_id}/execute/{count}", Execute );
		}

		/// <summary>
		/// The gachas, with ticket_num the user's gacha tickets (items of category 2).
		/// </summary>
		private static object List( Call c )
		{
			int[] ticketItems = c.Master.Rows< ItemMaster >().Where( i => i.item_category_id == (int)JALLELIX.ItemCategory.GachaTicket ).Select( i => i.item_id ).ToArray();
			int tickets = ticketItems.Sum( id => Owned.ItemCount( c.User, id ) );
			var list = new GachaList();
			list.gachas = Catalog.Gachas.Select( g =>
			{
				var gacha = new Gacha();
				foreach( var field in typeof( Gacha ).GetFields() )
				{
					field.SetValue( gacha, field.GetValue( g ) );
				}
				gacha.ticket_num = tickets;
				return gacha;
			} ).ToArray();
			return list;
		}

		/// <summary>
		/// Draws as Gacha.cs asks: a ticket gacha (type 1) runs 'count' times, play_count cards and
		/// its credit in tickets each; a friend gacha (type 2) gives 'count' cards for credit friend
		/// points per play_count cards. 300 unknown gacha, 301 the card box lacks room, 502 points short.
		/// </summary>
		private static object Execute( Call c )
		{
			User u = c.User;
			int id = c.Arg( 0 );
			int count = c.Arg( 1 );
			Gacha gacha = Catalog.Gachas.FirstOrDefault( g => g.gacha_id == id );
			if( gacha == null || count < 1 )
			{
				throw new ApiException( Err.Gacha, "no gacha " + id + " for " + count );
			}
			int playCount = Math.Max( 1, gacha.play_count );
			bool friend = gacha.gacha_type == (int)JALLELIX.GachaType.Friend;
			int cards = friend ? count : count * playCount;
			int price = friend ? gacha.credit * count / playCount : gacha.credit * count;
			if( u.Cards.Count + cards > u.MaxCardNum )
			{
				throw new ApiException( Err.GachaExecute, "the card box lacks room for " + cards + " cards" );
			}
			if( friend )
			{
				Points.SpendFriendPoints( u, price );
			}
			else
			{
				Points.SpendTickets( u, price );
			}

			int[][] pool = Catalog.GachaGroups[gacha.gacha_group_id];
			int total = pool.Sum( p => p[1] );
			var result = new GachaCardList();
			result.gacha_cards = new GachaCard[cards];
			for( int i = 0; i < cards; i++ )
			{
				int roll = c.Server.GachaRandom != null ? c.Server.GachaRandom.Next( total ) : RandomNumberGenerator.GetInt32( total );
				int[] pick = pool.First( p => ( roll -= p[1] ) < 0 );
				CardDetailMaster detail = c.Master.Detail( pick[0], 1 );
				var drawn = new GachaCard();
				drawn.new_flg = u.PictureBook.Contains( detail.card_detail_id ) ? 0 : 1;
				drawn.card = Owned.AddCard( u, pick[0], 1, c.Master );
				result.gacha_cards[i] = drawn;
			}
			u.Count( Catalog.CountGacha );
			result.user_point = Views.Point( u );
			return result;
		}
	}
}
