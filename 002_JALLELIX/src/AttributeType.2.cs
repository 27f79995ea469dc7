namespace JALLELIX
{
	/// <summary>
	/// Unlike the global AttributeType, these are plain sequential values, not flags. None is 0 and
	/// Num is 4.
	/// </summary>
	public enum AttributeType
	{
		None = 0,
		Arts = 1,
		Science = 2,
		Physical = 3,
		Num	= 4,
	}
}
