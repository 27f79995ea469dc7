/*
 * Log categories numbered 0 to 7 by subsystem. Num, 8, is their count.
 */
namespace JALLELIX
{
	public enum CustomLogTag
	{
		System			= 0,
        Battle          = 1,
        Episode         = 2,
        Network         = 3,
        Live2D          = 4,
        Gacha           = 5,
        Meta            = 6,
        Audio           = 7,
        Num				= 8,
	}
}
