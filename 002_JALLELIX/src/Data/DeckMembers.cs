/*
 * Keeps a flat list of deck members across all of the player's decks and mirrors their placement
 * into the GameManager player's DeckList. Each member names its deck by DeckNo and its slot by
 * Order. Members in reserve stay only in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JALLELIX.Api.Response;

using JALLELIX;
using JALLELIX.Api;

namespace JALLELIX.Data
{
    /// <summary>
    /// デッキ・メンバの管理に使用する。
    /// </summary>
    public class DeckMembers
    {
        private List<DeckMember> memberList = new List<DeckMember>();

        public DeckMember this[int i] { get { return memberList[i]; } }
        public List<DeckMember> MemberList { get { return memberList; } }

        public int Count { get { return memberList.Count; } }

        public void SetDeck(int index)
        {
            DeckMember member = memberList[index];
            // Writes the member back into its deck slot; the false result Deck.Replace gives on a
            // duplicate ID is ignored.
            SingletonMonoBehaviour<GameManager>.Instance.Player.DeckList[member.DeckNo].Replace((int)member.Order, ref member);
        }

        //-----------------------------------------------

        public bool IsEquipment(int cardNo)
        {
            // True when any member, in any deck, uses the given card number.
            return memberList.Any(p => p.CardNo == cardNo);
        }

		//-----------------------------------------------

        public void ReplaceDeck(int oldIndex, int oldMemberIndex, int newIndex, int newMemberIndex)
        {
            // Swaps the Order values of the two members, then swaps them in the deck named by the
            // first member's DeckNo; the second member's DeckNo is not consulted.
            memberList[oldMemberIndex].Order = (DeckOrder)newIndex;
            memberList[newMemberIndex].Order = (DeckOrder)oldIndex;

            int deckNo = memberList[oldMemberIndex].DeckNo;
            DeckMember a = memberList[oldMemberIndex];
            DeckMember b = memberList[newMemberIndex];
            SingletonMonoBehaviour<GameManager>.Instance.Player.DeckList[deckNo].Replace(oldIndex, ref a, newIndex, ref b);
        }

		//-----------------------------------------------

		public void Add(DeckMember member)
		{
            if (member.Order != DeckOrder.Reserve)
            {
                // Reserve members get no deck slot. The list gains the member even if Replace
                // refused it.
                SingletonMonoBehaviour<GameManager>.Instance.Player.DeckList[member.DeckNo].Replace((int)member.Order, ref member);
            }

			memberList.Add(member);
		}

        //-----------------------------------------------

        /// <summary>
        /// サーバからのデータをこのクラスで管理する情報に変換する。
        /// </summary>
        /// <param name="deck">Deck.</param>
        public void AddRange(UserDeck deck)
        {
            int member_length = deck.user_deck_members.Length;
            int deck_no = deck.deck_no;
            for (int ii = 0; ii < member_length; ii++)
            {
                // Each server member is passed its deck number and its position in the array.
                DeckMember member = new DeckMember(deck.user_deck_members[ii], deck_no, ii);
                Add(member);
            }
        }

		public void Clear()
		{
			// Only the list is emptied; members already placed in decks stay there.
			memberList.Clear();
		}
	}
}
