/*
 * Tutorial endpoints: reads the tutorial state as UserTutorial, posts an id to update it, and
 * posts the start and clear of the tutorial battle. Only the state read has a typed reply; the
 * other three pass just a path to PostRequest.
 */
using System;
using JALLELIX.Api.Response;

namespace JALLELIX
{
	// チュートリアル関連API部
	public class TutorialApi : NetworkApi
	{
		// チュートリアル状態取得
		protected const string GET_TUTORIAL_STATE = "/tutorial";
		// チュートリアル状態更新
		protected const string UPDATE_TUTORIAL = "/tutorial/{0}";

		// チュートリアル戦闘開始
		protected const string START_TUTORIAL_BATTLE = "/tutorial/battles/start";
		// 戦闘終了
		protected const string END_TUTORIAL_BATTLE = "/tutorial/battles/clear";

		public ApiRequest<UserTutorial> GetTutorialState()
		{
			return GetRequest<UserTutorial>(GET_TUTORIAL_STATE);
		}

		public ApiRequest UpdateTutorial(int id)
		{
			return PostRequest(String.Format(UPDATE_TUTORIAL, id));
		}

		public ApiRequest StartTutorialBattle()
		{
			return PostRequest(START_TUTORIAL_BATTLE);
		}

		public ApiRequest EndTutorialBattle()
		{
			return PostRequest(END_TUTORIAL_BATTLE);
		}
	}
}
