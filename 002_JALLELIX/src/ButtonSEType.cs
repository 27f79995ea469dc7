/*
 * Button sound choices. None is −1 and the others carry fixed values.
 */
namespace JALLELIX
{
	public enum ButtonSEType
	{
		None = -1,
		Positive = 52,
		Negative = 53,
		NewCard  = 475,
	}
}
