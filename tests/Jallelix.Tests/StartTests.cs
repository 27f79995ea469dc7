using JALLELIX;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootShowsLogoThenTitle()
	{
		using (new GameRun())
		{
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Logo, 5);
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Title);
		}
	}

	[Fact]
	public void LoadLevelThroughLoadingKeepsTheTarget()
	{
		using (new GameRun())
		{
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Title);
			GameManager game = SingletonMonoBehaviour<GameManager>.Instance;
			// Loading the scene that is already shown, without going through Loading, leaves Title
			// active.
			game.LoadLevel(SceneName.Title);
			EngineHost.Step();
			Assert.Equal(SceneName.Title, GameRun.ActiveScene);
			// With the second argument true, the load goes to Loading first and keeps HomeTop as
			// the target.
			game.LoadLevel(SceneName.HomeTop, true);
			EngineHost.Step();
			Assert.Equal(SceneName.Loading, GameRun.ActiveScene);
			Assert.Equal(SceneName.HomeTop, game.LoadingNextSceneName);
			// Going through the loading scene leaves the scene history as the last direct load set it.
			Assert.Equal(SceneName.Logo, game.BeforeSceneName);
		}
	}
}
