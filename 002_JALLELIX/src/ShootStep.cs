/*
 * Shot strength steps rising in order: Weak 1, Medium 2, Strong 3.
 */
namespace JALLELIX
{
	public enum ShootStep
	{
		Weak	= 1,
		Medium	= 2,
		Strong	= 3,
	}
}
