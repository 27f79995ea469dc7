/*
 * Wraps API records for members, deck slots and missions, and resolves related master rows on
 * demand through Singleton<Master> and the player held by GameManager. Member and DeckMember share
 * MemberBase's ID-based lookup of the member master row. Most getters read straight through to the
 * wrapped record, so setters and RankUp change that record itself. Mission copies its prizes into
 * its own list once, in the constructor.
 */
using System;
using System.Collections.Generic;
using JALLELIX;
using JALLELIX.Api.Response;
using JALLELIX.Data;

namespace JALLELIX.Data
{
	/// <summary>
	/// Name and Data look up MemberTable[ID] on every access, so ID must be a key present in that
	/// table. ID can only be set by subclasses; a default-constructed instance keeps ID 0.
	/// </summary>
	public class MemberBase
	{
		public MemberBase()
		{
	    }

		public int ID {
			get;
			protected set;
		}
		public string Name {
			get {
				return Singleton<Master>.Instance.MemberTable[ID].name;
			}
		}
		public MemberMaster Data {
			get {
				return Singleton<Master>.Instance.MemberTable[ID];
			}
		}
            
	}
	
	public class Member : MemberBase {
		protected UserMember member;

		public Member() {
		}

		/// <summary>
		/// Builds a new record filled only with member_id and feeling. Rank and UserMemberID then
		/// read the record's defaults.
		/// </summary>
		public Member( int id , int goodFeel , int costumeID )
		{
			member = new UserMember();
			member.member_id = id;
			member.feeling = goodFeel;
			ID = member.member_id;
			CostumeID = costumeID;
		}
		/// <summary>
		/// Keeps the caller's record rather than copying it, so GoodFeel, ChangeCostume and RankUp
		/// write into that same object.
		/// </summary>
		public Member( UserMember member, int costumeID) {
			this.member = member;
			CostumeID = costumeID;
			ID = member.member_id;
		}

		public int GoodFeel {
			get {
				return member.feeling;
			}
			set {
				member.feeling = value;
			}
		}
		
		public int CostumeID {
			get;
			protected set;
		}

		public int Rank {
			get {
				return member.rank;
			}
		}
		
		public int UserMemberID {
			get {
				return member.user_member_id;
			}
		}

		/// <summary>
		/// The two fields receive different values: CostumeID takes whatever
		/// Player.GetUserCostumeId returns for the argument, while the record's user_costume_id
		/// stores the argument unchanged.
		/// </summary>
		public void ChangeCostume( int constumeId ) {
			CostumeID = SingletonMonoBehaviour<GameManager>.Instance.Player.GetUserCostumeId( constumeId );
			member.user_costume_id = constumeId;
		}
		
		/// <summary>
		/// Adds up to the stored rank with no bound. The default is one step; a negative up lowers
		/// the rank.
		/// </summary>
		public void RankUp( int up = 1 ) {
			member.rank += up;
		}

	}

	public class DeckMember : MemberBase {
		protected JALLELIX.Api.UserDeckMember member;

		public DeckMember() {
			member = new JALLELIX.Api.UserDeckMember ();
		}

		/// <summary>
		/// deckNo is stored minus one, so deck 1 becomes DeckNo 0. ID is read through CardData,
		/// which uses member.user_card_id, so the assignment to member must come before it.
		/// </summary>
		public DeckMember( JALLELIX.Api.UserDeckMember member, int deckNo, int index ) {
			this.member = member;
			DeckNo = deckNo - 1;
			ID = CardData.MemberID;
			Index = index;
		}

		public int DeckNo {
			get;
			protected set;
		}

		public int CardNo {
			get {
				return member.user_card_id;
			}
			set {
				member.user_card_id = value;
			}
		}

		/// <summary>
		/// Indexes the player's CardList by user_card_id on each call. CardNo must therefore be a
		/// key present in that list.
		/// </summary>
		public Card CardData {
			get {
				return SingletonMonoBehaviour<GameManager>.Instance.Player.CardList[CardNo];
			}
		}

		/// <summary>
		/// The record stores order counting from 1, and the enum counts from 0. deck_order 1 reads
		/// as (DeckOrder)0, and setting (DeckOrder)2 stores 3.
		/// </summary>
		public DeckOrder Order {
			get {	
				return (DeckOrder)(member.deck_order - 1);
			}
			set {
				member.deck_order = (int)value + 1;
			}
		}

		public int Index { get; set; }

		public int DeckID {
			get {
				return member.user_deck_id;
			}
		}

		public int UserMemberID{
			get {
				return member.user_member_id;
			}
		}

		public JALLELIX.Api.UserDeckMember MemberData{
			get{
				return member;
			}
		}
	}

	public class MissionPrize {
		public int PrizeID;
		public int Category;
		public int Value;
		public int Amount;
	}
		
	public class Mission {
		private JALLELIX.Api.Response.Mission data;
		
		public List<MissionPrize> PrizeList = new List<MissionPrize>();

		public Mission() {
		}

		/// <summary>
		/// Copies category, value and amount from each prize in data.prizes, in order. A null
		/// prizes list would throw when the foreach starts.
		/// </summary>
		public Mission( JALLELIX.Api.Response.Mission mission ) {
			data = mission;
			
			foreach( JALLELIX.Api.Response.UserMissionPrize prize in data.prizes )
			{
				MissionPrize p = new MissionPrize();
				p.Category = prize.category;
				p.Value = prize.value;
				p.Amount = prize.amount;
				PrizeList.Add( p );
			}
		}

		public int ID {
			get {
				return data.mission_id;
			}
		}

		public int Status {
			get {
				return data.status;
			}
		}

		/// <summary>
		/// Progress and ProgressMax read only the first progress entry, so an empty progress list
		/// throws when they are read.
		/// </summary>
		public int Progress {
			get {
				return data.progress[0].num;
			}
		}

		public int ProgressMax {
			get {
				return data.progress[0].max;
			}
		}

		public int ActiveTime {
			get {
				return data.active_time;
			}
		}

		public MissionMaster Data {
			get {
				return Singleton<Master>.Instance.MissionTable[ID];
			}
		}

		public string StartMessage {
			get {
				return Singleton<Master>.Instance.MemberSerifMasterTable[this.Data.start_serif_id].serif;
			}
		}
		
		public string CompleteMessage {
			get {
				return Singleton<Master>.Instance.MemberSerifMasterTable[this.Data.complete_serif_id].serif;
			}
		}
	}


}
