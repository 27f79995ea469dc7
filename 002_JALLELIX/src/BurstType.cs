/*
 * Burst patterns WAVE, WIDE_WAVE, WALL and WIDE_WALL, numbered 0 to 3.
 */
namespace JALLELIX
{
	public enum BurstType
	{
		WAVE,
		WIDE_WAVE,
		WALL,
		WIDE_WALL
	}
}
