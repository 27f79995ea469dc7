using System;
using System.Collections;
using System.Linq;
using JALLELIX;
using JALLELIX.Api;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class AccountTests
{
	/// <summary>Taps the button of the open dialog that gives this result, and runs frames until the game has closed
	/// it; gives the dialog's text.</summary>
	internal static string TapDialog(DialogManager.DIALOG_RESULT result)
	{
		DialogManager.DialogInfo info = null;
		DialogButton button = null;
		GameRun.StepUntil(() =>
		{
			info = SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo();
			DialogBase dialog = info != null && info.DialogObject != null ? info.DialogObject.GetComponent<DialogBase>() : null;
			button = dialog == null || dialog.IsFinished ? null : dialog.GetComponentsInChildren<DialogButton>().FirstOrDefault(b => b.Result == result);
			return button != null;
		});
		GameRun.Tap(button.gameObject);
		// The game closes the dialog once it has read the result.
		GameRun.StepUntil(() => SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo() != info);
		return info.Body;
	}

	/// <summary>Waits for a request in a coroutine of the behaviour that sends it, as the game's callers do.</summary>
	static T Send<T>(MonoBehaviour sender, T request) where T : ApiRequest
	{
		bool answered = false;
		sender.StartCoroutine(Wait(request, () => answered = true));
		GameRun.StepUntil(() => answered);
		return request;
	}

	static IEnumerator Wait(ApiRequest request, Action answered)
	{
		yield return request;
		answered();
	}

	[Fact]
	public void CreateUserLogInThenLogInFromTheSavedAccount()
	{
		using (GameRun run = new GameRun())
		{
			PlayerInput.CreateUser("Tester");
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

	/// <summary>UserApi.Begin_MoveUser gives a pass code on the first device; the title's take-over dialog on a new
	/// device moves the account there, and the first device's saved password no longer logs in.</summary>
	[Fact]
	public void MoveTheAccountToANewDeviceByPassCode()
	{
		using (GameRun run = new GameRun())
		{
			PlayerInput.CreateUser("Mover");
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Download);
			string uuid = LocalSave.GetString(LocalSaveKey.UUID);
			string firstDevice = run.DataRoot;
			UserApi api = new GameObject("UserApi").AddComponent<UserApi>();
			UserMoving moving;
			using (ApiRequest<UserMoving> begin = Send(api, api.Begin_MoveUser()))
			{
				Assert.True(begin.IsSuccess);
				moving = begin.Response;
			}

			run.NewDevice();
			GameRun.WaitForTitle();
			GameRun.Tap(GameObject.Find("InheritingBtn"));
			TakeOverDialog takeOver = GameRun.WaitFor<TakeOverDialog>();
			takeOver.InputUserId = moving.support_id;
			takeOver.InputPassword = moving.moving_code;
			GameRun.Tap(takeOver.transform.Find("m_TakeOverButton").gameObject);
			TapDialog(DialogManager.DIALOG_RESULT.OK);
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Download);
			Assert.Equal(uuid, LocalSave.GetString(LocalSaveKey.UUID));
			Assert.Equal(moving.support_id, SingletonMonoBehaviour<GameManager>.Instance.SupportID);
			Assert.Single(run.Server.Store.Users);

			// The move gave the account a new password: the first device's login is refused (105) and it stays at the title.
			run.Restart(firstDevice);
			GameRun.TapToStart();
			Assert.Equal(JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, JallelixStringList.Error.TITLE_UNKNOWN_ERROR_CONTENT, GameServer.Err.UserFailedPassword), TapDialog(DialogManager.DIALOG_RESULT.OK));
			Assert.Equal(SceneName.Title, GameRun.ActiveScene);
			Assert.Null(SingletonMonoBehaviour<GameManager>.Instance.GameState);
		}
	}

	/// <summary>The title's delete button, confirmed twice, deletes the user on the server and the saved account.</summary>
	[Fact]
	public void DeleteLocalDataFromTheTitle()
	{
		using (GameRun run = new GameRun())
		{
			PlayerInput.CreateUser("Leaver");
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Download);
			run.Restart();
			GameRun.WaitForTitle();
			GameObject delete = GameObject.Find("UserClearBtn");
			GameRun.Tap(delete);
			TapDialog(DialogManager.DIALOG_RESULT.YES);
			TapDialog(DialogManager.DIALOG_RESULT.YES);
			TapDialog(DialogManager.DIALOG_RESULT.OK);
			Assert.Empty(run.Server.Store.Users);
			Assert.Equal(string.Empty, LocalSave.GetString(LocalSaveKey.UUID));
			Assert.False(delete.activeSelf);
		}
	}

	/// <summary>The name dialog takes no empty name: its OK button is off and a tap on it does nothing. A blank name gets past
	/// it; the server refuses it (104), and the title says so and asks for the name again.</summary>
	[Fact]
	public void AnEmptyNameIsRefused()
	{
		using (GameRun run = new GameRun())
		{
			GameRun.TapToStart();
			GameRun.Tap(GameRun.WaitFor<UserPolicyDialog>().transform.Find("OkButton").gameObject);
			InputNameDialog input = GameRun.WaitFor<InputNameDialog>();
			GameObject ok = input.transform.Find("OkButton1").gameObject;
			// Once the dialog has opened, its buttons take taps; the next frame turns OK off while the name is empty.
			GameRun.StepUntil(() => input.transform.Find("CancelButton").GetComponent<UISpriteButton>().Enable);
			EngineHost.Step();
			Assert.False(ok.GetComponent<UISpriteButton>().Enable);
			ok.SendMessage("OnClick");
			EngineHost.Step();
			Assert.False(input.IsFinished);

			input.InputText = " ";
			GameRun.Tap(ok);
			TapDialog(DialogManager.DIALOG_RESULT.YES);
			Assert.Equal(JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.NAME_NG_ERROR_CONTENT), TapDialog(DialogManager.DIALOG_RESULT.OK));
			GameRun.WaitFor<InputNameDialog>();
			Assert.Equal(JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.USER_NAME_DIALOG_ERROR_MESSAGE), SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo().Body);
			Assert.Empty(run.Server.Store.Users);
		}
	}

	/// <summary>A request the server refuses for a session it no longer knows (2103): UpdateUser, the scene after the
	/// download, shows the error and goes back to the title.</summary>
	[Fact]
	public void AnEndedSessionShowsTheErrorAndGoesBackToTheTitle()
	{
		using (GameRun run = new GameRun())
		{
			PlayerInput.CreateUser("Sleeper");
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Download);
			run.Server.Store.Find(LocalSave.GetString(LocalSaveKey.UUID)).Session = null;
			SingletonMonoBehaviour<GameManager>.Instance.LoadLevel(SceneName.UpdateUser);
			Assert.Equal(JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_FAILURE_CONTENT, GameServer.Err.HeaderSession), TapDialog(DialogManager.DIALOG_RESULT.OK));
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Title);
		}
	}

	/// <summary>A request that gets no answer (nothing listens on the port): UpdateUser asks whether to retry, and the
	/// retry, with the server back, gets the user's data.</summary>
	[Fact]
	public void ANetworkErrorAsksToRetry()
	{
		using (GameRun run = new GameRun())
		{
			PlayerInput.CreateUser("Traveller");
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Download);
			Environment.SetEnvironmentVariable("JALLELIX_SERVER", "http://127.0.0.1:" + GameServer.Server.FreePort());
			SingletonMonoBehaviour<GameManager>.Instance.LoadLevel(SceneName.UpdateUser);
			GameRun.StepUntil(() => SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo() != null);
			Environment.SetEnvironmentVariable("JALLELIX_SERVER", run.Server.Url.TrimEnd('/'));
			Assert.Equal(JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_RETRY_QUERY_CONTENT), TapDialog(DialogManager.DIALOG_RESULT.YES));
			GameRun.StepUntil(() => SingletonMonoBehaviour<GameManager>.Instance.Player.SupportID == LocalSave.GetString(LocalSaveKey.SUPPORT_ID));
			Assert.Equal("Traveller", SingletonMonoBehaviour<GameManager>.Instance.Player.NickName);
		}
	}

	/// <summary>The menu's profile button: the profile shows the user's name, id, rank and leader card's image; its name
	/// button opens InputNameDialog; the name entered and confirmed goes to the server with UpdateUserName, and the profile
	/// shows it.</summary>
	[Fact]
	public void RenameInTheProfile()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User account = run.ReachReadyHome();
			GameManager game = SingletonMonoBehaviour<GameManager>.Instance;
			MenuTests.OpenMenu();
			GameRun.Tap(MenuTests.MenuButton("ProfileButton"));
			Transform user = GameRun.WaitFor<Profile>().transform.Find("m_UserController");
			UI2DSprite leader = user.Find("m_CardObject").GetComponent<UI2DSprite>();
			GameRun.StepUntil(() => leader.sprite2D != null);
			Assert.Equal(account.SupportId, user.Find("m_UserIdLabel").GetComponent<UILabel>().text);
			Assert.Equal("1", user.Find("m_UserRankLabel").GetComponent<UILabel>().text);
			Assert.Equal("Tester", user.Find("m_UserNameLabel").GetComponent<UILabel>().text);
			// The profile takes taps once it has slid in.
			GameRun.StepUntil(() =>
			{
				GameRun.Tap(user.Find("m_UserNameRegistButton").gameObject);
				return Object.FindObjectOfType<InputNameDialog>() != null;
			});
			InputNameDialog input = GameRun.WaitFor<InputNameDialog>();
			input.InputText = "Renamed";
			GameRun.Tap(input.transform.Find("OkButton2").gameObject);
			TapDialog(DialogManager.DIALOG_RESULT.YES);
			TapDialog(DialogManager.DIALOG_RESULT.OK);
			Assert.Equal("Renamed", run.Server.Store.Find(game.UUID).Name);
			Assert.Equal("Renamed", user.Find("m_UserNameLabel").GetComponent<UILabel>().text);
			Assert.Equal("Renamed", game.Player.NickName);
		}
	}
}
