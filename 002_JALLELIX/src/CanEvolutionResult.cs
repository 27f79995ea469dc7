/*
 * Evolution check outcome: Success is 0, and the four failure reasons are 1 to 4.
 */
namespace JALLELIX
{
	public enum CanEvolutionResult
	{
		Success = 0,
		NoneNextStep,
		LevelShortage,
		MeaterialShortage,
		GameMoneyShortage,
	}
}
