namespace JALLELIX.Data
{
	/// <summary>
	/// GetOrder is 0 and Num is 6, the count of sort kinds. Add new kinds before Num.
	/// </summary>
	public enum SortType
	{
		/// <summary>
		/// 取得順
		/// </summary>
		GetOrder	= 0,

		/// <summary>
		/// レベル.
		/// </summary>
		Level,

		/// <summary>
		/// レアリティ
		/// </summary>
		Rarity,

		/// <summary>
		/// HP
		/// </summary>
		HP,

		/// <summary>
		/// 基礎攻撃力
		/// </summary>
		Attack,

		/// <summary>
		/// 属性
		/// </summary>
		Attribute,

        /// <summary>
        /// ソート生成数
        /// </summary>
        Num
    }
}
