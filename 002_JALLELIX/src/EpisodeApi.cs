/*
 * Wraps the episode endpoints (list, start, result report and retire), each with the episode id
 * formatted into its route, plus a costume change. Only the result report and the costume change
 * carry a body; start and retire post an empty request.
 */
using UnityEngine;
using JALLELIX.Api.Request;
using JALLELIX.Api;

namespace JALLELIX
{
	public class EpisodeApi : NetworkApi
	{
		protected const string GET_EPISODE_LIST = "/users/episodes";
		protected const string START_EPISODE = "/users/episodes/{0}/start";
		protected const string END_EPISODE = "/users/episodes/{0}/result";
		protected const string RETIRE_EPISODE = "/users/episodes/{0}/retire";
		protected const string CHANGE_COSTUME = "/users/members/costumes";

		// エピソード一覧のリクエスト
		public ApiRequest<JALLELIX.Api.Response.UserMemberEpisodeList> GetEpisodeList()
		{
			return GetRequest<JALLELIX.Api.Response.UserMemberEpisodeList>(GET_EPISODE_LIST);
		}

		// エピソードの開始
		public ApiRequest<JALLELIX.Api.Response.UserEpisodeStart> StartEpisode(int episode_id)
		{
			var path = string.Format(START_EPISODE, episode_id);
			return PostRequest<JALLELIX.Api.Response.UserEpisodeStart>(path);
		}

		// エピソードの結果を報告
		public ApiRequest<JALLELIX.Api.Response.UserEpisodeResult> EndEpisode(int episode_id, int point)
		{
			var path = string.Format(END_EPISODE, episode_id);

			var req = new JALLELIX.Api.Request.UserEpisodeResult();
			// The score is the only field in the result body; the episode id travels in the route.
			req.point = point;

			return PostRequest<JALLELIX.Api.Response.UserEpisodeResult>(path, req);
		}

		// エピソードのリタイア
		public ApiRequest<JALLELIX.Api.Response.UserData> RetierEpisode(int episode_id)
		{
			var path = string.Format(RETIRE_EPISODE, episode_id);
			return PostRequest<JALLELIX.Api.Response.UserData>(path);
		}

		public ApiRequest ChangeCostume(int member_id, int costume_id)
		{
			var req = new JALLELIX.Api.Request.UserCostumeList();
			// The body holds an array with exactly one entry pairing the member with the costume,
			// so each call changes one member.
			req.user_costumes = new JALLELIX.Api.Request.UserCostume[1];
			req.user_costumes[0] = new JALLELIX.Api.Request.UserCostume();
			req.user_costumes[0].user_member_id = member_id;
			req.user_costumes[0].user_costume_id = costume_id;

			return PatchRequest(CHANGE_COSTUME, req);
		}

	}
}
