/*
 * Posts the login bonus claim with no body and defines the integer receive-status codes 0, 1 and
 * 2.
 */
using UnityEngine;

namespace JALLELIX
{
	public class LoginBonusApi : NetworkApi
	{
		protected const string GET_LOGIN_BONUS = "/users/loginbonus/execute";

		/// <summary>
		/// ログインボーナス取得（ 重複可 ）
		/// </summary>
		public ApiRequest GetLoginBonus()
		{
			return PostRequest(GET_LOGIN_BONUS);
		}

		public static class ReceiveRtatus
		{
			public const int NOT_RECEIVE = 0;
			public const int RECEIVED = 1;
			public const int TODAY = 2;
		}
	}
}
