namespace JALLELIX
{
	/// <summary>
	/// Normal is 1, so SuperSpecialRare is 4 and Num is 5, one past the last member.
	/// </summary>
	public enum Rarity
	{
		/// <summary>
		/// 通常
		/// </summary>
		Normal = 1,
		
		/// <summary>
		/// レア
		/// </summary>
		Rare,
		
		/// <summary>
		/// スーパーレア
		/// </summary>
		SuperRare,

		/// <summary>
		/// 超スペシャルレア
		/// </summary>
		SuperSpecialRare,
		/// <summary>
		/// 最大値
		/// </summary>
		Num,

	}
}
