/*
 * Damage modifiers: None 0, Weak 1, Guard 2.
 */
namespace JALLELIX
{
	public enum DamageType
	{
		None = 0,
		Weak,
		Guard,
	}
}
