/*
 * Reads the user's missions with GET and claims one mission's reward with POST, formatting the
 * mission id into the route; for example, id 7 posts to /users/missions/7/complete.
 */
using UnityEngine;

namespace JALLELIX
{
	public class MissionApi : NetworkApi
	{
		protected const string GET_MISSION_LIST = "/users/missions";
		protected const string RECEIVE_MISSION_REWARD = "/users/missions/{0}/complete";

		/// <summary>
		/// ミッション一覧取得
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.UserMission> GetMissionList()
		{
			return GetRequest<JALLELIX.Api.Response.UserMission>(GET_MISSION_LIST);
		}

		/// <summary>
		/// ミッション報酬受取
		/// </summary>
		public ApiRequest<JALLELIX.Api.Response.UserMissionPrizeList> ReceiveMissionReward(int mission_id)
		{
			string path = string.Format(RECEIVE_MISSION_REWARD, mission_id);
			return PostRequest<JALLELIX.Api.Response.UserMissionPrizeList>(path);
		}
	}
}
