/*
 * Issues two GET requests, one for the battle chapter groups and one for the battle helper list,
 * each returning a pending typed ApiRequest.
 */
using UnityEngine;
using JALLELIX.Api.Request;
using JALLELIX.Api;

namespace JALLELIX
{
	public class ChapterApi : NetworkApi
	{
		protected const string GET_CHAPTER_GROUP_LIST = "/users/battle_chapter_groups";
		protected const string GET_BATTLE_HELPER_LIST = "/users/battles/helpers";

		// Chapter一覧のリクエスト
		public ApiRequest<JALLELIX.Api.Response.UserBattleChapterGroupList> GetChapterGroupList()
		{
			return GetRequest<JALLELIX.Api.Response.UserBattleChapterGroupList>(GET_CHAPTER_GROUP_LIST);
		}

		// 助っ人一覧のリクエスト
		public ApiRequest<JALLELIX.Api.Response.BattleHelperList> GetBattleHelperList()
		{
			return GetRequest<JALLELIX.Api.Response.BattleHelperList>(GET_BATTLE_HELPER_LIST);
		}
	}
}
