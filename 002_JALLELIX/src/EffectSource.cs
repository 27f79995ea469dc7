/*
 * Source of an effect: None 0, Attack 1, SKill 2.
 */
namespace JALLELIX
{
	public enum EffectSource
	{
		None = 0,
		Attack,
		SKill,
	}
}
