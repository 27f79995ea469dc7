/*
 * How a battle ended: Clear 0, Retire 1, GameOver 2.
 */
namespace JALLELIX
{
	public enum BattleEndState
	{
		Clear,
		Retire,
		GameOver
	}
}
