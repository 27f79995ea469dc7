/*
 * Lists the available gachas with GET and draws from one with POST, putting both the gacha id and
 * the draw count in the route.
 */
using UnityEngine;

namespace JALLELIX
{
	public class GachaApi : NetworkApi
	{
		protected const string GET_GACHA_LIST = "/gachas";
		protected const string EXECUTE_GACHA = "/gachas/{0}/execute/{1}";

		/// <summary>
		/// ガチャ一覧取得
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.GachaList> GetGachaList()
		{
			return GetRequest<JALLELIX.Api.Response.GachaList>(GET_GACHA_LIST);
		}

		/// <summary>
		/// ガチャ引く
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.GachaCardList> ExecuteGacha(int id, int count)
		{
			// Example: id 5 and count 10 give /gachas/5/execute/10.
			var path = string.Format(EXECUTE_GACHA, id, count);
			return PostRequest<JALLELIX.Api.Response.GachaCardList>(path);
		}
	}
}
