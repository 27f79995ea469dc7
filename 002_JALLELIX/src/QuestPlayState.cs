namespace JALLELIX
{
	/// <summary>
	/// Values skip 3 to 8, so Clear is 9 and Exellent is 10.
	/// </summary>
	public enum QuestPlayState
	{
		/// <summary>
		/// 未開放
		/// </summary>
		NotOpen = 0,

		/// <summary>
		/// 新規
		/// </summary>
		New		= 1,

		/// <summary>
		/// プレイ済み
		/// </summary>
		Played	= 2,

		/// <summary>
		/// クリア
		/// </summary>
		Clear	= 9,

		/// <summary>
		/// エクセレント
		/// </summary>
		Exellent = 10,
	}
}
