using System.Linq;
using JALLELIX;
using UnityEngine;
using Xunit;

/// <summary>The tutorial battle: the new user's way from the opening through the battle tutorial to the home.</summary>
public class TutorialBattleTests
{
	[Fact]
	public void NewUserGoesFromTheOpeningThroughTheTutorialBattleToTheHome()
	{
		using (GameRun run = new GameRun())
		{
			PlayerInput.CreateUser("Tester");
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Episode, 20000);
			AdventureTests.Read();
			AdventureTests.Read();
			AdventureTests.Choose("Not_now...");
			AdventureTests.Read();
			AdventureTests.Read();
			AdventureTests.Stroke("HEAD");
			AdventureTests.Read();
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.BattleTutorialStart, 3000);

			// Yes to the tutorial: the server starts the tutorial stage; at each wave's entrance its tutorial's page shows
			// once, and is recorded when closed; the battle's end is recorded on the server, and the game goes home.
			TapDialog(DialogManager.DIALOG_RESULT.YES);
			int last = -1;
			GameRun.StepUntil(() =>
			{
				int phase = BattleManager.Instance != null ? BattleManager.Instance.Context.BattlePhase : -1;
				if (phase != last && phase == (int)BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT)
				{
					BattleTests.Shoot();
				}
				TutorialDialog page = Object.FindObjectOfType<TutorialDialog>();
				if (page != null && !page.IsFinished)
				{
					GameRun.Tap(page.transform.Find("okButton").gameObject);
				}
				last = phase;
				return run.Exceptions.Count > 0 || GameRun.ActiveScene == SceneName.HomeTop;
			}, 20000);
			Assert.Empty(run.Exceptions);
			GameServer.User user = run.Server.Store.Find(LocalSave.GetString(LocalSaveKey.UUID));
			Assert.True(user.TutorialBattleDone);
			TutorialManager tutorials = SingletonMonoBehaviour<TutorialManager>.Instance;
			Assert.Equal(new[] { "opening", "battle01", "battle02", "battle03", "battleEnd" }.Select(tutorials.GetTutorialID), user.Tutorials);
		}
	}

	static void TapDialog(DialogManager.DIALOG_RESULT result)
	{
		DialogButton button = null;
		GameRun.StepUntil(() => (button = System.Linq.Enumerable.FirstOrDefault(Object.FindObjectsOfType<DialogButton>(), b => b.Result == result)) != null);
		GameRun.Tap(button.gameObject);
	}
}
