// Stand-in for the game's server: adding and taking what a user owns (cards, members, costumes, items, rewards).
using System;
using System.Collections.Generic;
using System.Linq;
using JALLELIX;
using JALLELIX.Api;
using JALLELIX.Api.Response;
using JALLELIX.Data;
using Card = JALLELIX.Api.Response.Card;
using Item = JALLELIX.Api.Response.Item;

namespace GameServer
{
	public static class Owned
	{
		/// <summary>
		/// A new card at level 1; it enters the picture book, and its member joins the user.
		/// </summary>
		public static Card AddCard( User u, int cardId, int evolutionStep, MasterData master )
		{
			CardDetailMaster detail = master.Detail( cardId, evolutionStep );
			var card = new Card();
			card.user_card_id = ++u.LastCardId;
			card.card_id = cardId;
			card.lv = 1;
			card.evolution_step = evolutionStep;
			Refresh( card, master );
			u.Cards.Add( card.user_card_id, card );
			u.PictureBook.Add( detail.card_detail_id );
			AddMember( u, master.Card( cardId ).member_id, master );
			return card;
		}

		public static Card FindCard( User u, int userCardId )
		{
			Card card;
			if( !u.Cards.TryGetValue( userCardId, out card ) )
			{
				throw new ApiException( Err.CardNotFound, "the user has no card " + userCardId );
			}
			return card;
		}

		/// <summary>
		/// Sets what follows from card_id, evolution step, exp and limit breaks: level, attribute, hp,
		/// attack (by the game's own Card.CalcParameterValue).
		/// </summary>
		public static void Refresh( Card card, MasterData master )
		{
			CardDetailMaster detail = master.Detail( card.card_id, card.evolution_step );
			card.lv = Math.Max( 1, Math.Min( Level( master, card.exp ), MaxLv( master, card ) ) );
			card.attribute = master.Card( card.card_id ).attribute;
			card.hp = card.lv >= detail.max_limit_lv ? detail.max_hp : JALLELIX.Data.Card.CalcParameterValue( detail.max_limit_lv, detail.max_hp, detail.initial_hp, card.lv );
			card.attack = card.lv >= detail.max_limit_lv ? detail.max_atk : JALLELIX.Data.Card.CalcParameterValue( detail.max_limit_lv, detail.max_atk, detail.initial_atk, card.lv );
		}

		/// <summary>
		/// The level cap: the initial cap raised by limit_break_lv per limit break, at most the
		/// highest level of CardLvMaster.
		/// </summary>
		public static int MaxLv( MasterData master, Card card )
		{
			CardDetailMaster detail = master.Detail( card.card_id, card.evolution_step );
			int max = detail.initial_limit_lv + card.limitbreak_count * master.Config( "limit_break_lv", 0 );
			CardLvMaster[] levels = master.Rows< CardLvMaster >();
			return levels.Length > 0 ? Math.Min( max, levels.Max( l => l.lv ) ) : max;
		}

		/// <summary>
		/// The highest level whose need_exp the exp reaches.
		/// </summary>
		public static int Level( MasterData master, int exp )
		{
			int lv = 1;
			foreach( CardLvMaster row in master.Rows< CardLvMaster >() )
			{
				if( row.need_exp <= exp && row.lv > lv )
				{
					lv = row.lv;
				}
			}
			return lv;
		}

		/// <summary>
		/// A member of the Jallelix (member_type_id 1) joins with the first costume (100 + member_id)
		/// when the master has it; other members (materials, bosses) do not join.
		/// </summary>
		public static UserMember AddMember( User u, int memberId, MasterData master )
		{
			UserMember member = u.Members.FirstOrDefault( m => m.member_id == memberId );
			if( member != null || !master.Rows< MemberMaster >().Any( m => m.member_id == memberId && m.member_type_id == (int)MemberType.Jallelix ) )
			{
				return member;
			}
			member = new UserMember();
			member.user_member_id = u.Members.Count + 1;
			member.member_id = memberId;
			member.rank = 1;
			int costumeId = 100 + memberId;
			if( master.Rows< CostumeMaster >().Any( m => m.costume_id == costumeId ) )
			{
				member.user_costume_id = AddCostume( u, costumeId ).user_costume_id;
			}
			u.Members.Add( member );
			return member;
		}

		public static UserCostume AddCostume( User u, int costumeId )
		{
			UserCostume costume = u.Costumes.FirstOrDefault( m => m.costume_id == costumeId );
			if( costume == null )
			{
				costume = new UserCostume();
				costume.user_costume_id = u.Costumes.Count + 1;
				costume.costume_id = costumeId;
				u.Costumes.Add( costume );
			}
			return costume;
		}

		public static void AddItem( User u, int itemId, int num )
		{
			Item item;
			if( !u.Items.TryGetValue( itemId, out item ) )
			{
				item = new Item();
				item.user_item_id = u.Items.Count + 1;
				item.item_id = itemId;
				u.Items.Add( itemId, item );
			}
			item.num += num;
		}

		public static void UseItem( User u, int itemId, int num )
		{
			Item item;
			if( !u.Items.TryGetValue( itemId, out item ) || item.num < num )
			{
				throw new ApiException( Err.UserItemShortage, "not enough of item " + itemId );
			}
			item.num -= num;
		}

		public static int ItemCount( User u, int itemId )
		{
			Item item;
			return u.Items.TryGetValue( itemId, out item ) ? item.num : 0;
		}

		/// <summary>
		/// Puts a card in a deck slot, with the user's member of that card.
		/// </summary>
		public static void PutInDeck( User u, UserDeckMember slot, int userCardId, MasterData master )
		{
			slot.user_card_id = userCardId;
			slot.user_member_id = 0;
			Card card;
			if( u.Cards.TryGetValue( userCardId, out card ) )
			{
				UserMember member = u.Members.FirstOrDefault( m => m.member_id == master.Card( card.card_id ).member_id );
				slot.user_member_id = member != null ? member.user_member_id : 0;
			}
		}

		public static void CheckCardRoom( User u, int adding )
		{
			if( u.Cards.Count + adding > u.MaxCardNum )
			{
				throw new ApiException( Err.CardNumLimitOver, "the card box is full" );
			}
		}

		/// <summary>
		/// Gives one reward by the game's RewardCategory; the cards it makes are added to the list.
		/// </summary>
		public static void Give( Call c, User u, int category, int value, int amount, List< Card > cards )
		{
			switch( (RewardCategory)category )
			{
			case RewardCategory.GameMoney:
				Points.AddMoney( c.Master, u, amount );
				break;
			case RewardCategory.FriendPoint:
				Points.AddFriendPoints( c.Master, u, amount );
				break;
			case RewardCategory.JallelixTicket:
				Points.AddFreeTickets( c.Master, u, amount );
				break;
			case RewardCategory.Card:
				for( int i = 0; i < Math.Max( 1, amount ); i++ )
				{
					Card card = AddCard( u, value, 1, c.Master );
					if( cards != null )
					{
						cards.Add( card );
					}
				}
				break;
			case RewardCategory.Item:
				AddItem( u, value, amount );
				break;
			case RewardCategory.Costume:
				AddCostume( u, value );
				break;
			case RewardCategory.GoodFeel:
				UserMember member = u.Members.FirstOrDefault( m => m.member_id == value );
				if( member != null )
				{
					member.feeling += amount;
					member.rank = Math.Max( member.rank, c.Master.Rows< MemberRankMaster >().Where( r => r.need_feeling <= member.feeling ).Select( r => r.rank ).DefaultIfEmpty( member.rank ).Max() );
				}
				break;
			case RewardCategory.EpisodeUnLock:
				if( !u.Episodes.ContainsKey( value ) )
				{
					u.Episodes[value] = EpisodeHandlers.New;
				}
				break;
			default:
				throw new ApiException( Err.Internal, "unknown reward category " + category );
			}
		}
	}
}
