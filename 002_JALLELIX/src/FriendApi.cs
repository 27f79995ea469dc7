/*
 * Maps friend operations onto REST routes. The friend list, pending-request list and request count
 * are read with GET; a request, acceptance or rejection is sent with POST; a friendship is removed
 * with DELETE. Each method that takes an id formats user_id into its route and sends no body.
 */
using UnityEngine;
using JALLELIX.Api.Request;
using JALLELIX.Api;

namespace JALLELIX
{
	public class FriendApi : NetworkApi
	{
		protected const string GET_FRIEND_LIST = "/users/friends";
		protected const string FRIEND_REQUEST = "/users/friendrequests/{0}";
		protected const string FRIEND_REQUEST_LIST = "/users/friendrequests";
		protected const string FRIEND_ACCEPT = "/users/friendrequests/{0}/accept";
		protected const string FRIEND_REJECT = "/users/friendrequests/{0}/reject";
		protected const string DELETE_FRIEND = "/users/friends/{0}";
		protected const string GET_FRIEND_REQUEST_COUNT = "/users/friendrequests/count";

		/// <summary>
		/// 所属済みの友達の一覧取得
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.UserFriendList> GetFriendList()
		{
			return GetRequest<JALLELIX.Api.Response.UserFriendList>(GET_FRIEND_LIST);
		}

		/// <summary>
		/// 友達申請
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.FriendRequestResult> RequestFriend(int user_id)
		{
			string path = string.Format(FRIEND_REQUEST, user_id);
			// Example: user_id 42 posts to /users/friendrequests/42 with no body.
			return PostRequest<JALLELIX.Api.Response.FriendRequestResult>(path);
		}

		/// <summary>
		/// 申請中の友達の一覧取得
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.UserFriendList> GetRequestFriendList()
		{
			// Reads the same base route that RequestFriend posts to, but without a user id.
			return GetRequest<JALLELIX.Api.Response.UserFriendList>(FRIEND_REQUEST_LIST);
		}

		/// <summary>
		/// 承認
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.UserFriendList> RequestFriendAccept(int user_id)
		{
			string path = string.Format(FRIEND_ACCEPT, user_id);
			// Acceptance and rejection both return a UserFriendList, the same type the list calls
			// return.
			return PostRequest<JALLELIX.Api.Response.UserFriendList>(path);
		}

		/// <summary>
		/// 否認
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.UserFriendList> RequestFriendReject(int user_id)
		{
			string path = string.Format(FRIEND_REJECT, user_id);
			return PostRequest<JALLELIX.Api.Response.UserFriendList>(path);
		}

		/// <summary>
		/// 友達解除
		/// </summary>
		public ApiRequest DeleteFriend(int user_id)
		{
			string path = string.Format(DELETE_FRIEND, user_id);
			// DeleteRequest returns the untyped ApiRequest, so callers get no typed response.
			return DeleteRequest(path);
		}

		/// <summary>
		/// 申請の件数を取得
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.FriendRequestCount> GetFriendRequestCount ()
		{
			return GetRequest<JALLELIX.Api.Response.FriendRequestCount>(GET_FRIEND_REQUEST_COUNT);
		}
	}
}
