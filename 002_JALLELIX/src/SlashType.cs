/*
 * Slash orientation: HORIZONTAL 0 or VERTICAL 1.
 */
namespace JALLELIX
{
	public enum SlashType
	{
		HORIZONTAL,
		VERTICAL,
	}
}
