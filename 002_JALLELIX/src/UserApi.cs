/*
 * Holds the player's local credentials and builds the user-related requests. Awake loads the
 * support id and UUID from LocalSave into the GameManager singleton and the password into a
 * private field. SaveUserID replaces all three in memory and on disk, and ClearUserID blanks them
 * and the session id. Login's body carries only the stored password, so credentials must be loaded
 * or saved before it is called. Each other method maps one path constant to a typed GET, POST,
 * PATCH or DELETE.
 */
using System;
using JALLELIX.Api;
using JALLELIX.Api.Response;
using JALLELIX.Api.Request;

namespace JALLELIX
{
	// ユーザー部
	public class UserApi : NetworkApi
	{
		// ログイン
		protected const string LOGIN = "/users/gamestart";
		// ユーザー作成
		protected const string CREATE_USER = "/users";
		// ユーザー削除
		protected const string DELETE_USER = "/users";
		// ユーザー情報取得
		protected const string GET_USER_DATA = "/users";
        // 指定ユーザー取得
        protected const string SEARCH_USER_DATA = "/users/{0}";
        // ユーザー名変更
        protected const string UPDATE_USER_NAME = "/users/name";
		// ユーザーホーム情報取得
		protected const string GET_USER_HOME_DATA = "/users/home";
        // ユーザープロフィール取得
		protected const string GET_USER_PROFILE = "/users/profile";
		// ユーザースタミナ回復
		protected const string RECOVER_USER_STAMINA = "/users/stamina/recover";
		// ユーザーメンバー取得
		protected const string GET_USER_MEMBER_LIST = "/users/member";
		// ユーザーコスチューム取得
		protected const string GET_USER_COSTUME_LIST = "/users/costumes";
		// ユーザーカード取得
		protected const string GET_USER_CARD_LIST = "/users/cards";
		// ユーザーデッキ取得
		protected const string GET_USER_DECK_LIST = "/users/decks";
		// カード所持枠拡張
		protected const string EXTEND_CARD_CAPACITY_LIST = "/users/cards/extend";

		// 図鑑取得
		protected const string GET_USER_PICTUREBOOK_LIST = "/picturebooks";
		
		// アイテム取得
		protected const string GET_USER_ITEM_LIST = "/users/items";

		// Moving code
		protected const string USER_MOVING = "/user/moving";

		/// <summary>
		/// Mirrors the "PASSWORD" key in LocalSave. It starts as string.Empty and is overwritten by
		/// Awake and SaveUserID.
		/// </summary>
		private string Password = string.Empty;

		/// <summary>
		/// True only when both the GameManager UUID and Password are non-null and non-empty. After
		/// ClearUserID both are empty, so it reads false.
		/// </summary>
		public bool IsUserCreated
		{
			get 
			{
				if(String.IsNullOrEmpty(SingletonMonoBehaviour<GameManager>.Instance.UUID)) 
				{
					return false;
				} 
				if(String.IsNullOrEmpty(Password))
				{
					return false;
				}
				return true;
			}
		}
        
		/// <summary>
		/// Runs base.Awake first, then reads SUPPORT_ID, UUID and PASSWORD with a null default.
		/// IsUserCreated treats a null value like an empty one.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			SingletonMonoBehaviour<GameManager>.Instance.SupportID = LocalSave.GetString("SUPPORT_ID", null);
			SingletonMonoBehaviour<GameManager>.Instance.UUID = LocalSave.GetString("UUID", null);
			Password = LocalSave.GetString("PASSWORD", null);
		}

		/// <summary>
		/// Deletes the listed local keys and calls Player.ClearDates on every call, even when the
		/// same ids are saved again. It then writes the three values to GameManager, the field and
		/// LocalSave, and calls Save.
		/// </summary>
		public void SaveUserID(string uuid, string password, string support_id)
		{
			// ローカル情報をクリア
			LocalSave.DeleteKey("BattleWaveNo");
            LocalSave.DeleteKey("ReadNewsDate");
            LocalSave.DeleteKey("ebibusou");
            LocalSave.DeleteKey("EpisodeSaveData");
            SingletonMonoBehaviour<GameManager>.Instance.Player.ClearDates();

			SingletonMonoBehaviour<GameManager>.Instance.UUID = uuid;
			SingletonMonoBehaviour<GameManager>.Instance.SupportID = support_id;
			Password = password;
			LocalSave.SetString("UUID", uuid);
			LocalSave.SetString("PASSWORD", password);
			LocalSave.SetString("SUPPORT_ID", support_id);
			LocalSave.Save();
		}

		/// <summary>
		/// Goes through SaveUserID with empty strings, so it also wipes those local keys, and then
		/// blanks SessionID.
		/// </summary>
		public void ClearUserID()
		{
			SaveUserID(string.Empty, string.Empty, string.Empty);
			SingletonMonoBehaviour<GameManager>.Instance.SessionID = string.Empty;
		}

		public ApiRequest<GameStart> Login()
		{
			UserLogin param = new UserLogin();
			param.password = Password;
			return PostRequest<GameStart>(LOGIN, param);
		}

		/// <summary>
		/// Sends only the nickname in a UserName body from Api.Request. UpdateUserName reuses the
		/// same body type as a PATCH.
		/// </summary>
		public ApiRequest<UserInfo> CreateUser(string nickname)
		{
            UserName param = new UserName();
            param.nickname = nickname;
			return PostRequest<UserInfo>(CREATE_USER, param);
		}

		/// <summary>
		/// Uses the same "/users" path as CreateUser and GetUserData; only the HTTP method tells
		/// the three requests apart.
		/// </summary>
		public ApiRequest DeleteUser()
		{
			return DeleteRequest(DELETE_USER);
		}

		public ApiRequest<UserData> UpdateUserName(string new_name)
		{
			UserName param = new UserName();
			param.nickname = new_name;
			return PatchRequest<UserData>(UPDATE_USER_NAME, param);
		}

		public ApiRequest<UserData> GetUserData()
		{
			return GetRequest<UserData>(GET_USER_DATA);
		}

        public ApiRequest<UserProfile> GetUserProfile()
        {
            return GetRequest<UserProfile>(GET_USER_PROFILE);
        }

        /// <summary>
        /// user_id is put into the path as given, so "123" becomes "/users/123". The reply is read
        /// as a Friend, not as UserData.
        /// </summary>
        public ApiRequest<Friend> SearchUserData(string user_id)
        {
            string url = String.Format(SEARCH_USER_DATA, user_id);
            return GetRequest<Friend>(url);
        }

        public ApiRequest<UserCard> GetUserCardList()
        {
			return GetRequest<UserCard>(GET_USER_CARD_LIST);
		}

		/// <summary>
		/// PATCH with no body. The updated limit comes back in UserData.user_cost.
		/// </summary>
		public ApiRequest<UserData> ExtendCardCapacity()
		{
			return PatchRequest<UserData>(EXTEND_CARD_CAPACITY_LIST);
		}

        public ApiRequest<UserMemberList> GetUserMemberList()
        {
			return GetRequest<UserMemberList>(GET_USER_MEMBER_LIST);
		}

        /// <summary>
        /// The Response qualifier is required because Api.Request also defines UserCostumeList and
        /// both namespaces are imported.
        /// </summary>
        public ApiRequest<Api.Response.UserCostumeList> GetUserCostumeList()
        {
			return GetRequest<Api.Response.UserCostumeList>(GET_USER_COSTUME_LIST);
		}

        public ApiRequest<UserHome> GetUserHomeData()
        {
			return GetRequest<UserHome>(GET_USER_HOME_DATA);
		}

        public ApiRequest<UserDeckList> GetUserDeckList()
        {
			return GetRequest<UserDeckList>(GET_USER_DECK_LIST);
		}

        public ApiRequest<UserData> RecoverUserStamina()
        {
            return PatchRequest<UserData>(RECOVER_USER_STAMINA);
		}

        public ApiRequest<UserItem> GetUserItemList()
        {
            return GetRequest<UserItem>(GET_USER_ITEM_LIST);
        }
		
		public ApiRequest<UserMoving> Begin_MoveUser()
		{
			return GetRequest<UserMoving>(USER_MOVING);
		}
		/// <summary>
		/// The password argument travels as moving_code in a UserMoving body, posted to the same
		/// path that Begin_MoveUser reads.
		/// </summary>
		public ApiRequest<UserInfo> Commit_MoveUser(string support_id, string password)
		{
			UserMoving param = new UserMoving();
			param.support_id = support_id;
			param.moving_code = password;

			return PostRequest<UserInfo>(USER_MOVING, param);
		}

		public ApiRequest<UserPictureBookList> GetUserPictureBookList()
		{
			return GetRequest<UserPictureBookList>(GET_USER_PICTUREBOOK_LIST);
		}
	}
}
