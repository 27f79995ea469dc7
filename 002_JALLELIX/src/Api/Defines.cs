namespace JALLELIX.Api
{
	/// <summary>
	/// Values of the server's data fields.
	/// </summary>
	public static class Defines
	{
		/// <summary>
		/// An enemy's boss_flag: 0 for a general enemy, anything else for a boss.
		/// </summary>
		public enum BossFlag
		{
			GENERAL = 0,
		}
	}
}
