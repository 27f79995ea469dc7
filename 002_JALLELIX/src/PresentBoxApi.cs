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
			string path = GET_PRESENT_LIST;
			// Returns the current user's gift box list.
			return GetRequest<JALLELIX.Api.Response.UserPresentList>(path);
		}

		/// <summary>
		/// プレゼントボックスアイテム受取
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.PresentReceive> ReceivePresent(int present_id)
		{
			string path = string.Format(RECEIVE_PRESENT, present_id);
			// Receives one present by id. The response shape is shared with the receive-all call.
			return PostRequest<JALLELIX.Api.Response.PresentReceive>(path);
		}

		/// <summary>
		/// プレゼントボックスアイテムの一括受取
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.PresentReceive> ReceiveAllPresents()
		{
			string path = RECEIVE_PRESENT_ALL;
			// Receives every present in one request, using the same response type as a single
			// receipt.
			return PostRequest<JALLELIX.Api.Response.PresentReceive>(path);
		}
	}
}
