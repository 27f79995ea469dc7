using System.Linq;
using JALLELIX;
using UnityEngine;
using Xunit;

public class AccountTests
{
	/// <summary>Through the title's own flow: accept the policy, enter a name, confirm it.</summary>
	static void CreateUser(string name)
	{
		GameRun.TapToStart();
		GameRun.Tap(GameRun.WaitFor<UserPolicyDialog>().transform.Find("OkButton").gameObject);
		InputNameDialog input = GameRun.WaitFor<InputNameDialog>();
		input.InputText = name;
		GameRun.Tap(input.transform.Find("OkButton1").gameObject);
		GameRun.StepUntil(() => Object.FindObjectOfType<DialogButton>() != null);
		GameRun.Tap(Object.FindObjectsOfType<DialogButton>().First(b => b.Result == DialogManager.DIALOG_RESULT.YES).gameObject);
	}

	[Fact]
	public void CreateUserLogInThenLogInFromTheSavedAccount()
	{
		using (GameRun run = new GameRun())
		{
			CreateUser("Tester");
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Download);
			GameManager game = SingletonMonoBehaviour<GameManager>.Instance;
			string uuid = LocalSave.GetString(LocalSaveKey.UUID);
			Assert.Equal("Tester", run.Server.Store.Find(uuid).Name);
			Assert.False(string.IsNullOrEmpty(game.SessionID));
			Assert.False(string.IsNullOrEmpty(game.GameDate));

			run.Restart();
			GameRun.TapToStart();
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Download);
			Assert.Null(Object.FindObjectOfType<InputNameDialog>());
			Assert.Equal(uuid, LocalSave.GetString(LocalSaveKey.UUID));
			Assert.Single(run.Server.Store.Users);
		}
	}
}
