// Stand-in for MiniJSON: the game only names its namespace (PinBase, BattleTutorialStart) and calls none of it.
namespace MiniJSON
{
	public static class Json
	{
	}
}
