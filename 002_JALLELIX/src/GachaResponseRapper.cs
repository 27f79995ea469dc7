/*
 * Classifies a gacha response by its gacha_type, treating null as neither kind, and gives the
 * friend gacha a fixed play cap.
 */
using JALLELIX.Api.Response;

namespace JALLELIX
{
	public static class GachaResponseRapper
	{
		public static bool IsJallelixGacha(JALLELIX.Api.Response.Gacha gacha)
		{
			return gacha == null ? false : gacha.gacha_type == (int)GachaType.JallelixTicket;
		}

		public static bool IsFriendGacha(JALLELIX.Api.Response.Gacha gacha)
		{
			return gacha == null ? false : gacha.gacha_type == (int)GachaType.Friend;
		}

		/// <summary>
		/// Fixed friend-gacha play limit of 10.
		/// </summary>
		public static int GetFriendPlayMax () {
			return 10;
		}
	}
}
