namespace JALLELIX
{
	/// <summary>
	/// Marks a battle controller component. BattleManager gathers every child component that
	/// carries it at Awake, and BattleBehaviour.Controller&lt;T&gt; looks them up by exact type.
	/// </summary>
	public interface IJallelixController
	{
	}
}
