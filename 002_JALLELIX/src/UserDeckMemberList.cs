using System;

namespace JALLELIX
{
	namespace Api
	{
		/// <summary>
		/// Declared in JALLELIX.Api, outside Request and Response, so the deck request and the UserDeck
		/// response share one shape.
		/// </summary>
		[Serializable]
		public class UserDeckMember
		{
			public int user_deck_id;
			public int user_member_id;
			public int user_card_id;
			public int deck_order; // 配置番号
		}
		
		namespace Request
		{
			/// <summary>
			/// select_deck_no is sent with the member list so one call can both save the deck and
			/// choose it.
			/// </summary>
			[Serializable]
			public class UserDeckMemberList
			{
				public int select_deck_no;		// 使用するデッキ番号
				public UserDeckMember[] user_deck_members;	// デッキメンバー
			}

			[Serializable]
			public class UserEpisodeResult
			{
				public int point;
			}

			[Serializable]
			public class UserLogin
			{
				public string password;
			}
		}

		/// <summary>
		/// Sits outside Request because it works both ways: the response of Begin_MoveUser and the
		/// body of Commit_MoveUser.
		/// </summary>
		[Serializable]
		public class UserMoving
		{
			public string support_id;
			public string moving_code;
		}

		namespace Request
		{
			[Serializable]
			public class UserName
			{
				public string nickname;
			}
		}
	}
}
