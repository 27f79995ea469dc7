/*
 * An effect with a settable integer Value and a method that plays its label.
 */
namespace JALLELIX
{
	public interface INumericVFXControll
	{
		int Value { get; set; }
		void VFXPlayLabel();
	}
}
