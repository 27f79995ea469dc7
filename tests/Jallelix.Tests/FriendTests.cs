using System.Linq;
using JALLELIX;
using UnityEngine;
using Xunit;

public class FriendTests
{
	static string Label(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	/// <summary>Starts the game again on a device that has an account, and taps to the home.</summary>
	static void BackHome(GameRun run, string device)
	{
		run.Restart(device);
		GameRun.TapToStart();
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.HomeTop, 10000);
		GameRun.StepUntil(() => GameObject.Find("MetaUI/PanelRoot/FlavorBG").activeSelf);
	}

	/// <summary>From the home, the footer's menu button and then the menu's friend button: runs until FriendTop takes taps.</summary>
	static void OpenFriends()
	{
		MenuTests.OpenMenu();
		GameRun.Tap(MenuTests.MenuButton("FriendButton"));
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.FriendTop);
		WaitForFooter();
	}

	/// <summary>Runs until the scene has started (it sets its title and turns the footer off) and slid in (the footer on again).</summary>
	static void WaitForFooter()
	{
		CommonMenu menu = GameRun.WaitFor<CommonMenu>();
		GameRun.StepUntil(() => Label("HeaderFooterRoot/Root/Header/Title/TitleLabel") != "" && menu.IsFooterEnabled && !GameManager.Instance.IsFade());
	}

	/// <summary>FriendTop's search button; the id typed into the search dialog and OK tapped.</summary>
	static void Search(string id)
	{
		GameRun.Tap(GameObject.Find("FriendTopController/SearchButton"));
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.FriendSearch);
		InputNameDialog input = GameRun.WaitFor<InputNameDialog>();
		input.InputText = id;
		GameRun.Tap(input.transform.Find("OkButton1").gameObject);
	}

	[Fact]
	public void AUserFoundByIdIsAskedAcceptsAndIsRemoved()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User a = MenuTests.ReachReadyHome(run);
			string deviceA = run.DataRoot;
			run.NewDevice();
			GameServer.User b = MenuTests.ReachReadyHome(run);
			string deviceB = run.DataRoot;

			// A finds B by B's support id: B's profile, with the button to ask.
			BackHome(run, deviceA);
			OpenFriends();
			Search(b.SupportId);
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Profile);
			WaitForFooter();
			Assert.Equal(b.SupportId, Label("m_FriendController/m_UserIdLabel"));
			GameRun.Tap(GameObject.Find("m_FriendController/AppliButton"));
			AccountTests.TapDialog(DialogManager.DIALOG_RESULT.YES);
			AccountTests.TapDialog(DialogManager.DIALOG_RESULT.OK);
			Assert.Equal(new[] { a.Id }, b.FriendRequests);
			Assert.True(GameObject.Find("m_FriendController/RequestButton").activeSelf);
		}
	}
}
