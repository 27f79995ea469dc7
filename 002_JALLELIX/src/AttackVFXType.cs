/*
 * Attack effect kinds Slash 0 and Blow 1. Num, 2, counts them.
 */
namespace JALLELIX
{
	public enum AttackVFXType
	{
		Slash	= 0,
		Blow	= 1,
		Num		= 2,
	}
}
