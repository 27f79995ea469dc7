/*
 * Lists the present box with GET and receives presents with POST, either one by id or all at once.
 * Both receive calls return a PresentReceive.
 */
using UnityEngine;

namespace JALLELIX
{
	public class PresentBoxApi : NetworkApi
	{
		protected const string GET_PRESENT_LIST = "/presents";
		protected const string RECEIVE_PRESENT = "/presents/{0}/receive";
		protected const string RECEIVE_PRESENT_ALL = "/presents/receive";

		/// <summary>
		/// プレゼントボックス一覧取得
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.UserPresentList> GetPresentList()
		{
			return GetRequest<JALLELIX.Api.Response.UserPresentList>(GET_PRESENT_LIST);
		}

		/// <summary>
		/// プレゼントボックスアイテム受取
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.PresentReceive> ReceivePresent(int present_id)
		{
			// Example: present_id 12 posts to /presents/12/receive with no body.
			return PostRequest<JALLELIX.Api.Response.PresentReceive>(string.Format(RECEIVE_PRESENT, present_id));
		}

		/// <summary>
		/// プレゼントボックスアイテムの一括受取
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.PresentReceive> ReceiveAllPresents()
		{
			// The bulk route has no id segment and also sends no body.
			return PostRequest<JALLELIX.Api.Response.PresentReceive>(RECEIVE_PRESENT_ALL);
		}
	}
}
