namespace JALLELIX
{
	/// <summary>
	/// Normal is 0 and Event is 1. Num stays last as the count.
	/// </summary>
	public enum ChapterType
	{
		/// <summary>
		/// 通常チャプター
		/// </summary>
		Normal = 0,

		/// <summary>
		/// 期間限定（イベント）チャプター
		/// </summary>
		Event,
// 終端数
		Num
	}
}
