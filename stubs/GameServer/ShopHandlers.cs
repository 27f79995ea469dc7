// Stand-in for the game's server: the shop's products and receipts, and the point items bought with tickets (ShopApi).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using JALLELIX.Api.Response;
using Req = JALLELIX.Api.Request;

namespace GameServer
{
	public static class ShopHandlers
	{
		public static void Register( Routes r )
		{
			r.Get( "/shopitems", Products );
			r.Post( "/shopitems/purchase", Purchase );
			r.Get( "/point_items", PointItems );
			r.Get( "/point_items/{category}", PointItems );
			r.Post( "/point_items/purchase/{point_item_id}", BuyPointItem );
		}

		/// <summary>
		/// The products and what the user has paid so far (PurchaseManager's ShopData).
		/// </summary>
		private static object Products( Call c )
		{
			var shop = new Shop();
			shop.products = Catalog.Products;
			shop.purchase_total = c.User.PurchaseTotal;
			return shop;
		}

		/// <summary>
		/// Takes a store receipt (Google Play's JSON with productId and orderId) and adds the
		/// product's tickets as paid tickets. 400 for a receipt of no product, 401 for an order
		/// seen before, 403 past currency_limit. The signature is not checked.
		/// </summary>
		private static object Purchase( Call c )
		{
			User u = c.User;
			Req.PurchaseReceipt receipt = c.Read< Req.PurchaseReceipt >();
			string productId = null;
			string orderId = null;
			try
			{
				using( JsonDocument json = JsonDocument.Parse( receipt.receipt ?? string.Empty ) )
				{
					JsonElement value;
					if( json.RootElement.TryGetProperty( "productId", out value ) )
					{
						productId = value.GetString();
					}
					if( json.RootElement.TryGetProperty( "orderId", out value ) )
					{
						orderId = value.GetString();
					}
				}
			}
			catch( JsonException )
			{
			}
			ShopProduct product = Catalog.Products.FirstOrDefault( p => p.product_key == productId );
			if( product == null || string.IsNullOrEmpty( orderId ) )
			{
				throw new ApiException( Err.Shop, "the receipt names no product of the shop" );
			}
			if( c.Store.Users.Any( other => other.Orders.Contains( orderId ) ) )
			{
				throw new ApiException( Err.ShopReceiptDuplicate, "order " + orderId + " is taken already" );
			}
			if( Points.Tickets( u ) + product.contents.value > c.Master.Config( "currency_limit", int.MaxValue ) )
			{
				throw new ApiException( Err.CurrencyLimitOver, "the tickets would pass their limit" );
			}
			u.Orders.Add( orderId );
			u.Point.v_currency += product.contents.value;
			u.PurchaseTotal += product.decision_price;
			return Views.Point( u );
		}

		private static object PointItems( Call c )
		{
			int category = c.Args.Length > 0 ? c.Arg( 0 ) : 0;
			var list = new PointItemList();
			list.point_items = Catalog.PointItems.Where( p => category == 0 || p.point_item_category_id == category ).ToArray();
			return list;
		}

		/// <summary>
		/// Buys a point item for its price in tickets: stamina (110 when full), card box (901 at
		/// max_card_limit), friend list, or cards (900 when the card box lacks room).
		/// </summary>
		private static object BuyPointItem( Call c )
		{
			User u = c.User;
			int id = c.Arg( 0 );
			PointItem item = Catalog.PointItems.FirstOrDefault( p => p.point_item_id == id );
			if( item == null )
			{
				throw new ApiException( Err.Shop, "no point item " + id );
			}
			var cards = new List< Card >();
			switch( item.point_category_id )
			{
			case Catalog.PointStamina:
				if( Stamina.RecoverySeconds( c, u ) <= 0 )
				{
					throw new ApiException( Err.UserStaminaFull, "the stamina is full" );
				}
				Points.SpendTickets( u, item.price );
				Stamina.Fill( c, u );
				break;
			case Catalog.PointCardBox:
				if( u.MaxCardNum + item.amount > c.Master.Config( "max_card_limit", int.MaxValue ) )
				{
					throw new ApiException( Err.ExtendMaxCardNumOver, "the card box is at its largest" );
				}
				Points.SpendTickets( u, item.price );
				u.MaxCardNum += item.amount;
				break;
			case Catalog.PointFriendBox:
				Points.SpendTickets( u, item.price );
				u.MaxFriendNum += item.amount;
				break;
			case Catalog.PointCard:
				Owned.CheckCardRoom( u, item.amount );
				Points.SpendTickets( u, item.price );
				for( int i = 0; i < item.amount; i++ )
				{
					cards.Add( Owned.AddCard( u, item.value, 1, c.Master ) );
				}
				break;
			}
			var result = new PointItemPurchase();
			result.user_data = Views.UserData( c, u );
			result.add_cards = cards.ToArray();
			return result;
		}
	}
}
