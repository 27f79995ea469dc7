// Stand-in for the game's server: decks, card locks, sale, builder (fusion) and evolution (CardApi).
using System;
using System.Collections.Generic;
using System.Linq;
using JALLELIX;
using JALLELIX.Api;
using JALLELIX.Api.Response;
using JALLELIX.Data;
using Card = JALLELIX.Api.Response.Card;
using Req = JALLELIX.Api.Request;

namespace GameServer
{
	public static class CardHandlers
	{
		public static void Register( Routes r )
		{
			r.Patch( "/users/decks", UpdateDecks );
			r.Patch( "/users/members/equipment", UpdateDecks );
			r.Patch( "/cards/lock", Lock );
			r.Post( "/cards/sell", Sell );
			r.Post( "/cards/{user_card_id}/builder", Combine );
			r.Post( "/cards/{user_card_id}/evolution", Evolve );
		}

		/// <summary>
		/// Sets the cards and places (deck_order) of the deck slots sent (by user_deck_id) and the selected
		/// deck, each deck kept in the order of its places; every deck must stay four cards of four members.
		/// 117 unknown slot, 201 unknown card, 230 a card or member twice in a deck, 231 no such deck.
		/// </summary>
		private static object UpdateDecks( Call c )
		{
			User u = c.User;
			Req.UserDeckMemberList list = c.Read< Req.UserDeckMemberList >();
			if( list.select_deck_no < 1 || list.select_deck_no > User.DeckCount )
			{
				throw new ApiException( Err.DeckNotFound, "no deck " + list.select_deck_no );
			}
			var cards = u.Slots.ToDictionary( s => s.user_deck_id, s => s.user_card_id );
			var orders = u.Slots.ToDictionary( s => s.user_deck_id, s => s.deck_order );
			foreach( UserDeckMember member in list.user_deck_members ?? new UserDeckMember[0] )
			{
				if( !cards.ContainsKey( member.user_deck_id ) )
				{
					throw new ApiException( Err.UserDeckMemberNotFound, "no deck slot " + member.user_deck_id );
				}
				Owned.FindCard( u, member.user_card_id );
				cards[member.user_deck_id] = member.user_card_id;
				orders[member.user_deck_id] = member.deck_order;
			}
			foreach( UserDeckMember[] deck in u.Decks )
			{
				int[] ids = deck.Select( s => cards[s.user_deck_id] ).ToArray();
				if( ids.Distinct().Count() != ids.Length || ids.Select( id => c.Master.Card( u.Cards[id].card_id ).member_id ).Distinct().Count() != ids.Length )
				{
					throw new ApiException( Err.DeckCardOverlap, "a deck holds a card or member twice" );
				}
			}
			foreach( UserDeckMember slot in u.Slots )
			{
				Owned.PutInDeck( u, slot, cards[slot.user_deck_id], c.Master );
				slot.deck_order = orders[slot.user_deck_id];
			}
			foreach( UserDeckMember[] deck in u.Decks )
			{
				deck.OrderBy( s => s.deck_order ).ToArray().CopyTo( deck, 0 );
			}
			u.SelectDeckNo = list.select_deck_no;
			return UserHandlers.Decks( c );
		}

		private static object Lock( Call c )
		{
			Req.UserCardLockList list = c.Read< Req.UserCardLockList >();
			foreach( Req.UserCardLock cardLock in list.card_locks ?? new Req.UserCardLock[0] )
			{
				Owned.FindCard( c.User, cardLock.user_card_id ).lock_flg = cardLock.lock_flg != 0 ? 1 : 0;
			}
			var cards = new UserCard();
			cards.cards = c.User.Cards.Values.ToArray();
			return cards;
		}

		/// <summary>
		/// A card may go (sold or used as material) when it is not locked (205) and in no deck (206).
		/// </summary>
		private static Card Spendable( User u, int userCardId )
		{
			Card card = Owned.FindCard( u, userCardId );
			if( card.lock_flg != 0 )
			{
				throw new ApiException( Err.CardLock, "card " + userCardId + " is locked" );
			}
			if( u.InDeck( userCardId ) )
			{
				throw new ApiException( Err.CardDeckSet, "card " + userCardId + " is in a deck" );
			}
			return card;
		}

		/// <summary>
		/// Sells cards for their CardMaster sell_price.
		/// </summary>
		private static object Sell( Call c )
		{
			User u = c.User;
			int[] ids = ( c.Read< Req.SellCard >().sell_user_card_ids ?? new int[0] ).Distinct().ToArray();
			Card[] cards = ids.Select( id => Spendable( u, id ) ).ToArray();
			var result = new CardSell();
			result.add_money = cards.Sum( card => c.Master.Card( card.card_id ).sell_price );
			foreach( int id in ids )
			{
				u.Cards.Remove( id );
			}
			Points.AddMoney( c.Master, u, result.add_money );
			result.delete_user_card_ids = ids;
			result.user_point = Views.Point( u );
			return result;
		}

		/// <summary>
		/// Fuses materials into a card as the builder screen counts it: exp builder_exp × (lv × 0.2 +
		/// 0.8), × 1.5 for the same attribute; a limit break for a material of the same card or a
		/// limit break material (material_flag 2); sealed buff uses for a sealed buff material
		/// (material_flag 3); lv × 100 money per material.
		/// </summary>
		private static object Combine( Call c )
		{
			User u = c.User;
			Card target = Owned.FindCard( u, c.Arg( 0 ) );
			int[] ids = ( c.Read< Req.MaterialCard >().materials ?? new int[0] ).Distinct().ToArray();
			if( ids.Length == 0 || ids.Contains( target.user_card_id ) )
			{
				throw new ApiException( Err.CardMaterial, "no materials, or the card itself" );
			}
			Card[] materials = ids.Select( id => Spendable( u, id ) ).ToArray();
			Points.SpendMoney( u, target.lv * 100 * materials.Length );

			var result = new CardLvUp();
			result.default_card = Copy( target );
			CardMaster targetMaster = c.Master.Card( target.card_id );
			CardDetailMaster detail = c.Master.Detail( target.card_id, target.evolution_step );
			int breakStep = Math.Max( 1, c.Master.Config( "limit_break_lv", 1 ) );
			int breakMax = ( detail.max_limit_lv - detail.initial_limit_lv + breakStep - 1 ) / breakStep;
			foreach( Card material in materials )
			{
				CardMaster m = c.Master.Card( material.card_id );
				double bonus = m.attribute == targetMaster.attribute ? 1.5 : 1.0;
				result.add_exp += (int)( m.builder_exp * ( material.lv * 0.2 + 0.8 ) * bonus );
				if( ( material.card_id == target.card_id || m.material_flag == 2 ) && target.limitbreak_count < breakMax )
				{
					target.limitbreak_count++;
					result.limit_break_count++;
				}
				if( m.material_flag == 3 )
				{
					object buff = c.Master.Find( "SealedBuffMaster", "sealed_buff_id", detail.sealed_buff_id );
					CardSealedBuff sealedBuff = MasterData.Copy< CardSealedBuff >( buff );
					int add = sealedBuff != null ? sealedBuff.enable_count : 1;
					target.sealed_buff_enable_count = Math.Min( target.sealed_buff_enable_count + add, c.Master.Config( "buff_enable_count_limit", int.MaxValue ) );
				}
				u.Cards.Remove( material.user_card_id );
			}
			target.exp += result.add_exp;
			Owned.Refresh( target, c.Master );
			result.success = 0;
			result.builder_card = target;
			result.delete_card_nos = ids;
			result.user_point = Views.Point( u );
			return result;
		}

		/// <summary>
		/// Raises a card at the highest level of its step (max_limit_lv, all limits broken), as the
		/// game's evolution check asks, to the next evolution step for the EvolutionMatrialMaster
		/// materials of its detail (money, friend points, tickets, items, cards by card_id); it
		/// starts again at level 1. 1401 no next step, 1402 below the cap, 1403 materials short.
		/// </summary>
		private static object Evolve( Call c )
		{
			User u = c.User;
			Card card = Owned.FindCard( u, c.Arg( 0 ) );
			CardDetailMaster detail = c.Master.Detail( card.card_id, card.evolution_step );
			if( !c.Master.Rows< CardDetailMaster >().Any( d => d.card_id == card.card_id && d.evolution_step == card.evolution_step + 1 ) )
			{
				throw new ApiException( Err.EvolutionNotFound, "card " + card.card_id + " has no next step" );
			}
			if( card.lv < detail.max_limit_lv )
			{
				throw new ApiException( Err.EvolutionMaxLvShortage, "the card is not at its level cap" );
			}
			EvolutionMatrialMaster[] needs = c.Master.Rows< EvolutionMatrialMaster >().Where( m => m.card_detail_id == detail.card_detail_id ).ToArray();
			var spent = new List< int >();
			foreach( EvolutionMatrialMaster need in needs )
			{
				bool enough;
				switch( (RewardCategory)need.category )
				{
				case RewardCategory.GameMoney: enough = u.Point.money >= need.amount; break;
				case RewardCategory.FriendPoint: enough = u.Point.free_point >= need.amount; break;
				case RewardCategory.JallelixTicket: enough = Points.Tickets( u ) >= need.amount; break;
				case RewardCategory.Item: enough = Owned.ItemCount( u, need.value ) >= need.amount; break;
				case RewardCategory.Card:
					int[] found = u.Cards.Values.Where( m => m.card_id == need.value && m.user_card_id != card.user_card_id && m.lock_flg == 0 && !u.InDeck( m.user_card_id ) && !spent.Contains( m.user_card_id ) ).Select( m => m.user_card_id ).Take( need.amount ).ToArray();
					spent.AddRange( found );
					enough = found.Length == need.amount;
					break;
				default: throw new ApiException( Err.Internal, "unknown material category " + need.category );
				}
				if( !enough )
				{
					throw new ApiException( Err.EvolutionMaterialShortage, "not enough of material " + need.category + "/" + need.value );
				}
			}
			foreach( EvolutionMatrialMaster need in needs )
			{
				switch( (RewardCategory)need.category )
				{
				case RewardCategory.GameMoney: Points.SpendMoney( u, need.amount ); break;
				case RewardCategory.FriendPoint: Points.SpendFriendPoints( u, need.amount ); break;
				case RewardCategory.JallelixTicket: Points.SpendTickets( u, need.amount ); break;
				case RewardCategory.Item: Owned.UseItem( u, need.value, need.amount ); break;
				}
			}
			foreach( int id in spent )
			{
				u.Cards.Remove( id );
			}
			card.evolution_step++;
			card.exp = 0;
			Owned.Refresh( card, c.Master );
			u.PictureBook.Add( c.Master.Detail( card.card_id, card.evolution_step ).card_detail_id );

			var result = new CardEvolution();
			result.user_point = Views.Point( u );
			result.evolution_card = card;
			return result;
		}

		private static Card Copy( Card card )
		{
			return (Card)new MsgPack.ObjectPacker().Unpack( typeof( Card ), new MsgPack.ObjectPacker().Pack( card ) );
		}
	}
}
