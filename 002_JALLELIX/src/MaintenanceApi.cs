/*
 * Fetches the maintenance information with a single GET to /maintenance, returning a pending
 * request typed as MaintenanceInfo.
 */
using UnityEngine;

namespace JALLELIX
{
	public class MaintenanceApi : NetworkApi
	{
		protected const string GET_MAINTENANCE_INFO = "/maintenance";

		/// <summary>
		/// メンテナンス情報取得
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.MaintenanceInfo> GetMaintenanceInfo()
		{
			return GetRequest<JALLELIX.Api.Response.MaintenanceInfo>(GET_MAINTENANCE_INFO);
		}
	}
}
