namespace JALLELIX
{
	/// <summary>
	/// デッキ並び順
	/// </summary>
	public enum PartyOrder
	{
		/// <summary>
		/// リーダー
		/// </summary>
		Leader	= 0,

		/// <summary>
		/// 連れのインデックス最小値
		/// </summary>
		First,

		/// <summary>
		/// 連れのインデックス中間値
		/// </summary>
		Second,

		/// <summary>
		/// 連れのインデックス最大値
		/// </summary>
		Third,

		/// <summary>
		/// フレンド
		/// </summary>
		Friend	= 4,

		/// <summary>
		/// 数
		/// </summary>
		Num		= 5
	}
}
