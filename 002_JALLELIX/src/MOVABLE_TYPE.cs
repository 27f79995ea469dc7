/// <summary>
/// Pinの動作属性
/// </summary>
public enum MOVABLE_TYPE
{
	/// <summary>
	/// MOVABLE is 0, so a default-initialized value reads as MOVABLE.
	/// </summary>
	MOVABLE,
	IMMOVABLE
}
