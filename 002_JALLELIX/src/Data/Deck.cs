/*
 * A Deck is four fixed slots of DeckMember, with slot 0 as the leader. Party adds a friend as a
 * fifth slot. Slot contents change only through the two Replace overloads and Clear.
 */
using UnityEngine;

namespace JALLELIX.Data
{
	public class Deck
	{
		private DeckMember[] cardArray = new DeckMember[4];
        public DeckMember this[int i] { get { return cardArray[i]; } }
        public DeckMember Leader { get { return cardArray[0]; } }

        private int totalHP = 0;
        public int TotalHP
        {
            get
            {
                // Recomputed on each read over all four slots, so every slot needs a member.
                totalHP = 0;
                for (int ii = 0; ii < cardArray.Length; ++ii)
                {
                    totalHP += this[ii].CardData.HP;
                }
                return totalHP;
            }
        }

        public DeckMember[] CardArray { get { return cardArray; } }

		/// <summary>
		/// Returns false and changes nothing when another slot already holds a member with the same
		/// ID. Placing the same member again in its own slot is allowed.
		/// </summary>
		public bool Replace(int index, ref DeckMember data){
			for (int ii = 0; ii < cardArray.Length; ++ii)
			{
                if(ii != index && cardArray[ii] != null)
                {
                    if(cardArray[ii].ID == data.ID)
                    {
                        return false;
                    }
                }
			}

			cardArray[index] = data;
			return true;
		}
        /// <summary>
        /// Swaps two members between slots without the duplicate-ID check and always reports
        /// success; the ref arguments are not reassigned.
        /// </summary>
        public bool Replace(int oldIndex, ref DeckMember oldData, int newIndex, ref DeckMember newData)
        {
            cardArray[oldIndex] = newData;
            cardArray[newIndex] = oldData;
            return true;
        }

		public void Clear(){
			for (int ii = 0; ii < cardArray.Length; ++ii)
			{
				cardArray[ii] = null;
			}
		}
	}

    /// <summary>
    /// デッキ
    /// </summary>
    public class Party
    {
        public Party()
        {
            Deck = new Deck();
            Friend = new DeckMember();
        }

        public Party(Deck deck, DeckMember friend)
        {
            Deck = deck;
            Friend = friend;
        }

        public DeckMember this[int i]
        {
            get
            {
                // Indexes 0 to 3 map to the deck, and 4 or higher all return the friend.
                if (i < 4)
                {
                    return this.Deck[i];
                }
                else
                {
                    return Friend;
                }
            }
        }

        public int Length { get { return 5;} }

        /// <summary>
        /// プレイヤーデッキ
        /// </summary>
        public Deck Deck { get; private set; }

        /// <summary>
        /// フレンド
        /// </summary>
        public DeckMember Friend { get; private set; }
    }
}
