/// <summary>
/// 重力タイプ
/// </summary>
public enum GRAVITY_TYPE
{
	/// <summary>
	/// The values are implicitly 0 to 2, in declaration order.
	/// </summary>
	NORMAL,
	ZERO_GRAVITY,
	TOUCH_TO_RECEIVED,
}
