/*
 * Builds the card and deck update requests. Deck and equipment updates read the player from
 * GameManager.Instance.Player, turn its zero-based selected deck index into a one-based deck
 * number, and send the chosen members with PATCH. Lock updates read each card's IsLock flag from
 * the same player. Selling, combining and evolving send the given user card ids with POST.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JALLELIX.Api.Request;
using JALLELIX.Api;
using JALLELIX.Data;
using JALLELIX;

namespace JALLELIX
{
	public class CardApi : NetworkApi
	{
		protected const string UPDATE_USER_DECKS = "/users/decks";
		protected const string UPDETE_MAMBER_EQQUIPMENT = "/users/members/equipment";
		protected const string UPDATE_CARD_LOCK = "/cards/lock";
		protected const string SELL_CARDS = "/cards/sell";
		protected const string COMBINE_CARD = "/cards/{0}/builder";
		protected const string EVOLVE_CARD = "/cards/{0}/evolution";

		/// <summary>
		/// ユーザーデッキの更新
		/// </summary>
		public ApiRequest UpdateUserDecks(List<int> deckIndexList)
		{
			UserDeckMemberList req = new UserDeckMemberList();

			Player player = GameManager.Instance.Player;

			// Zero-based to one-based: a selected index of 0 is sent as deck 1.
			req.select_deck_no = player.SelectedDeckIndex + 1;

			if (deckIndexList != null && deckIndexList.Count > 0)
			{
				List<UserDeckMember> memberList = new List<UserDeckMember>();

				for (int deckIndex = 0; deckIndex < deckIndexList.Count; deckIndex++)
				{
					int deckListIndex = deckIndexList[deckIndex];

					// Each listed deck adds exactly four members in slot order. For example, [0,
					// 2] yields eight entries: deck 0 slots 0 to 3, then deck 2 slots 0 to 3.
					for (int memberIndex = 0; memberIndex < 4; memberIndex++)
					{
						memberList.Add(player.DeckList[deckListIndex][memberIndex].MemberData);
					}
				}

				req.user_deck_members = memberList.ToArray();
			}

			// When deckIndexList is null or empty, user_deck_members is never assigned, so the
			// body changes only the selected deck number.
			return PatchRequest(UPDATE_USER_DECKS, req);
		}

		public ApiRequest UpdateUserCurrentDeckEquipment(List<int> memberIndexList)
		{
			UserDeckMemberList req = new UserDeckMemberList();

			int selectedDeckIndex = GameManager.Instance.Player.SelectedDeckIndex;

			req.select_deck_no = selectedDeckIndex + 1;

			List<UserDeckMember> memberList = new List<UserDeckMember>();
			// memberIndexList must be non-null. Its slot indices are looked up in the selected
			// deck of DeckMembersList and sent in list order.
			for (int deckIndex = 0; deckIndex < memberIndexList.Count; deckIndex++)
			{
				int memberIndex = memberIndexList[deckIndex];
				memberList.Add(GameManager.Instance.Player.DeckMembersList[selectedDeckIndex][memberIndex].MemberData);
			}
			req.user_deck_members = memberList.ToArray();

			return PatchRequest(UPDETE_MAMBER_EQQUIPMENT, req);
		}

		/// <summary>
		/// カードロックの更新
		/// </summary>
		public ApiRequest UpdateUserCardLock(IEnumerable<int> userCardNoList)
		{
			UserCardLockList req = new UserCardLockList();

			List<UserCardLock> list = new List<UserCardLock>();
			foreach (int userCardNo in userCardNoList)
			{
				UserCardLock userCardLock = new UserCardLock();
				// Convert.ToInt32 maps IsLock true to 1 and false to 0. userCardNo serves both as
				// the CardList key and as the id that is sent.
				userCardLock.lock_flg = System.Convert.ToInt32(GameManager.Instance.Player.CardList[userCardNo].IsLock);
				userCardLock.user_card_id = userCardNo;

				list.Add(userCardLock);
			}
			req.card_locks = list.ToArray();

			return PatchRequest(UPDATE_CARD_LOCK, req);
		}

		/// <summary>
		/// カード売却
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.CardSell> SellCards(IEnumerable<int> card_ids)
		{
			var req = new SellCard();
			// For an empty sequence no request is built and null is returned, so callers must
			// check for null.
			if (card_ids.Count() > 0) {
				req.sell_user_card_ids = card_ids.ToArray();
				return PostRequest<JALLELIX.Api.Response.CardSell>(SELL_CARDS, req);
			}

			return null;
		}

		/// <summary>
		/// カードを強化する
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.CardLvUp> CombineCard(int target, IEnumerable<int> materials)
		{
			var path = string.Format(COMBINE_CARD, target);

			var req = new MaterialCard();
			// The target card goes in the route and the materials go in the body.
			req.materials = materials.ToArray();
			return PostRequest<JALLELIX.Api.Response.CardLvUp>(path, req);
		}

		/// <summary>
		/// カードの進化
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.CardEvolution> EvolveCard(int user_card_id)
		{
			var path = string.Format(EVOLVE_CARD, user_card_id);

			return PostRequest<JALLELIX.Api.Response.CardEvolution>(path);
		}
	}
}
