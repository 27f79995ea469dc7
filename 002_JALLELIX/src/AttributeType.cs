using System;

namespace JALLELIX
{
/// <summary>
/// オセロ属性列挙
/// </summary>
	/// <summary>
	/// None to Num are plain sequential values, not flags: None is 0 and Num is 4. NONE to PURPLE
	/// below are the flag bits.
	/// </summary>
[Flags]
public enum AttributeType
{
		None = 0,
		Arts = 1,
		Science = 2,
		Physical = 3,
		Num	= 4,
    /// <summary>
    /// NONE has its own bit rather than zero. For example, RED | BLUE is 6.
    /// </summary>
    NONE = 1,
    RED = 2,
    BLUE = 4,
    GREEN = 8,
    YELLOW = 16,
    PURPLE = 32
}
}
