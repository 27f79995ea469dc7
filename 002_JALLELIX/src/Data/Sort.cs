/*
 * Holds a card sort order and a filter, and builds the player's card list from them. The two
 * static builders ignore any Sort instance and read GameManager.Instance.Player.SortData instead.
 * They collect the player's cards for each selected attribute flag, then order the result by the
 * chosen key, with ID and No as tie-breaks. Equality compares both settings, so separate instances
 * with the same pair count as equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JALLELIX.Data
{
	/// <summary>
	/// ソート機能
	/// </summary>
	public class Sort
	{
		public Sort()
		{
			// Defaults to GetOrder, which sorts by No descending, and to the All filter.
			SortType = JALLELIX.Data.SortType.GetOrder;
			FilterType = JALLELIX.Data.FilterType.All;
		}

		public Sort(SortType sortType, FilterType filterType)
		{
			this.SortType = sortType;
			this.FilterType = filterType;
		}

		/// <summary>
		/// Copies both settings into an independent object that compares equal to data.
		/// </summary>
		public Sort(Sort data)
		{
			this.SortType = data.SortType;
			this.FilterType = data.FilterType;
		}

		//ソートのタイプ
		public SortType SortType { get; set; }

		//フィルターのタイプ
		public FilterType FilterType { get; set; }

		//返却はフィルター＆ソートされリストが格納されている
		public static List<JALLELIX.Data.Card> GetSortDataListFromMemberID(int targetMemberID)
		{
			// Static, so it reads the player's stored SortData rather than any instance of this
			// class.
			JALLELIX.Data.FilterType type = GameManager.Instance.Player.SortData.FilterType;
			List<JALLELIX.Data.Card> cardList = new List<JALLELIX.Data.Card>();

			//フィルタ
			if ((type & JALLELIX.Data.FilterType.Arts) != 0)
			{
				// FilterType is tested as bit flags, and each block adds cards of one alignment
				// only, so a card never appears twice however many flags are set. Cards with
				// material_flag above 0 are always left out in this method.
				IEnumerable<Card> targetCardList = GameManager.Instance.Player.CardList.Values.Where(p => p.MemberID == targetMemberID && p.Alignment == AttributeType.Arts && ! (p.Data.material_flag > 0));
				cardList.AddRange(targetCardList);
			}

			if ((type & JALLELIX.Data.FilterType.Physical) != 0)
			{
				IEnumerable<Card> targetCardList = GameManager.Instance.Player.CardList.Values.Where(p => p.MemberID == targetMemberID && p.Alignment == AttributeType.Physical && ! (p.Data.material_flag > 0));
				cardList.AddRange(targetCardList);
			}

			if ((type & JALLELIX.Data.FilterType.Science) != 0)
			{
				IEnumerable<Card> targetCardList = GameManager.Instance.Player.CardList.Values.Where(p => p.MemberID == targetMemberID && p.Alignment == AttributeType.Science && ! (p.Data.material_flag > 0));
				cardList.AddRange(targetCardList);
			}

			//ソート
			IEnumerable<Card> data = null;
			// Sorts by the same SortType value, read again from the player's SortData.
			switch (GameManager.Instance.Player.SortData.SortType)
			{
			case JALLELIX.Data.SortType.GetOrder:
				data = cardList.OrderByDescending(p => p.No);
				break;
			
			case JALLELIX.Data.SortType.Level:
				// Key descending, then ID ascending, then No descending. Example: Lv 7 first, then
				// Lv 5 ID 1, then Lv 5 ID 2 No 9, then Lv 5 ID 2 No 3.
				data = cardList.OrderByDescending(p => p.Lv).ThenBy(p => p.ID).ThenByDescending(p => p.No);
				break;
			
			case JALLELIX.Data.SortType.Rarity:
				data = cardList.OrderByDescending(p => p.Rarity).ThenBy(p => p.ID).ThenByDescending(p => p.No);
				break;
			
			case JALLELIX.Data.SortType.HP:
				data = cardList.OrderByDescending(p => p.HP).ThenBy(p => p.ID).ThenByDescending(p => p.No);
				break;
			
			case JALLELIX.Data.SortType.Attack:
				data = cardList.OrderByDescending(p => p.Attack).ThenBy(p => p.ID).ThenByDescending(p => p.No);
				break;
			
			case JALLELIX.Data.SortType.Attribute:
				// The only ascending primary key: alignments in their enum order.
				data = cardList.OrderBy(p => p.Alignment).ThenBy(p => p.ID).ThenByDescending(p => p.No);
				break;
			// Unlisted sort types fall back to the GetOrder ordering.
			default:
				data = cardList.OrderByDescending(p => p.No);
				break;
			}


			// ToList runs the deferred query once and returns a new list that the caller owns.
			return data.ToList();
		}

		public static List<JALLELIX.Data.Card> GetSortDataList(bool isIncludematerial = false)
		{
			JALLELIX.Data.FilterType type = GameManager.Instance.Player.SortData.FilterType;
			List<JALLELIX.Data.Card> cardList = new List<JALLELIX.Data.Card>();

			//フィルタ
			if (!isIncludematerial)
			{
				// With isIncludematerial true, material cards are kept; otherwise the same filters
				// drop cards whose material_flag is above 0.
				if ((type & JALLELIX.Data.FilterType.Arts) != 0)
				{
					IEnumerable<Card> targetCardList = GameManager.Instance.Player.CardList.Values.Where(p => p.Alignment == AttributeType.Arts && ! (p.Data.material_flag > 0));
					cardList.AddRange(targetCardList);
				}
				if ((type & JALLELIX.Data.FilterType.Physical) != 0)
				{
					IEnumerable<Card> targetCardList = GameManager.Instance.Player.CardList.Values.Where(p => p.Alignment == AttributeType.Physical && ! (p.Data.material_flag > 0));
					cardList.AddRange(targetCardList);
				}
				if ((type & JALLELIX.Data.FilterType.Science) != 0)
				{
					IEnumerable<Card> targetCardList = GameManager.Instance.Player.CardList.Values.Where(p => p.Alignment == AttributeType.Science && ! (p.Data.material_flag > 0));
					cardList.AddRange(targetCardList);
				}
			}
			else
			{
				if ((type & JALLELIX.Data.FilterType.Arts) != 0)
				{
					IEnumerable<Card> targetCardList = GameManager.Instance.Player.CardList.Values.Where(p => p.Alignment == AttributeType.Arts);
					cardList.AddRange(targetCardList);
				}
				if ((type & JALLELIX.Data.FilterType.Physical) != 0)
				{
					IEnumerable<Card> targetCardList = GameManager.Instance.Player.CardList.Values.Where(p => p.Alignment == AttributeType.Physical);
					cardList.AddRange(targetCardList);
				}
				if ((type & JALLELIX.Data.FilterType.Science) != 0)
				{
					IEnumerable<Card> targetCardList = GameManager.Instance.Player.CardList.Values.Where(p => p.Alignment == AttributeType.Science);
					cardList.AddRange(targetCardList);
				}
			}

			//ソート
			IEnumerable<Card> data = null;
			// Same orderings and fallback as in GetSortDataListFromMemberID.
			switch (GameManager.Instance.Player.SortData.SortType)
			{
			case JALLELIX.Data.SortType.GetOrder:
				data = cardList.OrderByDescending(p => p.No);
				break;
			
			case JALLELIX.Data.SortType.Level:
				data = cardList.OrderByDescending(p => p.Lv).ThenBy(p => p.ID).ThenByDescending(p => p.No);
				break;
			
			case JALLELIX.Data.SortType.Rarity:
				data = cardList.OrderByDescending(p => p.Rarity).ThenBy(p => p.ID).ThenByDescending(p => p.No);
				break;
			
			case JALLELIX.Data.SortType.HP:
				data = cardList.OrderByDescending(p => p.HP).ThenBy(p => p.ID).ThenByDescending(p => p.No);
				break;
			
			case JALLELIX.Data.SortType.Attack:
				data = cardList.OrderByDescending(p => p.Attack).ThenBy(p => p.ID).ThenByDescending(p => p.No);
				break;
			
			case JALLELIX.Data.SortType.Attribute:
				data = cardList.OrderBy(p => p.Alignment).ThenBy(p => p.ID).ThenByDescending(p => p.No);
				break;
			default:
				data = cardList.OrderByDescending(p => p.No);
				break;
			}

			return data.ToList();
		}

		public static bool operator==(Sort sort1, Sort sort2)
		{
			// ReferenceEquals avoids calling this overloaded operator recursively; two nulls
			// compare equal here.
			if (ReferenceEquals(sort1, sort2))
			{
				return true;
			}
			// Exactly one null gives false.
			if (ReferenceEquals(sort1, null) || ReferenceEquals(sort2, null))
			{
				return false;
			}
			if (sort1.SortType == sort2.SortType && sort1.FilterType == sort2.FilterType)
			{
				return true;
			}

			return false;
		}

		public static bool operator!=(Sort sort1, Sort sort2)
		{
			// Defined through == so that the two operators always agree.
			return !(sort1 == sort2);
		}

		public override bool Equals(object obj)
		{
			// Requires the exact same runtime type, so a Sort and a subclass instance are never
			// equal by Equals, though == can call them equal.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			// Cannot be null after the type check above.
			Sort other = obj as Sort;
			if (this.SortType == other.SortType && this.FilterType == other.FilterType)
			{
				return true;
			}

			return false;
		}

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
