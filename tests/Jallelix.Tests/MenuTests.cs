using System;
using JALLELIX;
using UnityEngine;
using Xunit;

public class MenuTests
{
	const string Footer = "HeaderFooterRoot/Root/Footer/";

	static string Label(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	/// <summary>A new user at home, its start-up done (the day's login bonus taken before, the server's clock held still);
	/// gives the user on the server.</summary>
	public static GameServer.User ReachReadyHome(GameRun run, Action<GameServer.User> before = null)
	{
		DateTime now = DateTime.Now;
		run.Server.Clock = () => now;
		GameServer.User user = run.ReachHome(u =>
		{
			u.BonusDay = run.Server.GameDate(now);
			if (before != null)
			{
				before(u);
			}
		});
		GameRun.Tap(GameRun.WaitFor<TutorialDialog>().transform.Find("okButton").gameObject);
		GameRun.StepUntil(() => GameObject.Find("MetaUI/PanelRoot/FlavorBG") != null && GameObject.Find("MetaUI/PanelRoot/FlavorBG").activeSelf);
		return user;
	}

	/// <summary>From a scene with the footer, its menu button: runs until the menu has slid in.</summary>
	public static MenuTop OpenMenu()
	{
		GameRun.Tap(GameObject.Find(Footer + "MenuButton"));
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.MenuTop);
		MenuTop menu = GameRun.WaitFor<MenuTop>();
		// The menu starts off screen once the scene has started, and slides in after the fade.
		Transform list = GameObject.Find("MetaUI/MenuTopController").transform;
		GameRun.StepUntil(() => list.localPosition.x < 0f);
		GameRun.StepUntil(() => list.localPosition.x == 0f);
		return menu;
	}

	/// <summary>A button of the menu's list.</summary>
	public static GameObject MenuButton(string name)
	{
		return GameObject.Find("MenuTopController/ScrollView/Grid/" + name);
	}

	[Fact]
	public void TheFootersMenuButtonOpensTheMenuAndItsHomeButtonLeavesIt()
	{
		using (GameRun run = new GameRun())
		{
			ReachReadyHome(run);
			OpenMenu();
			Assert.Equal("Other top title", Label("HeaderFooterRoot/Root/Header/Title/TitleLabel"));
			// No friend request waits: the badges of the menu's friend button and of the footer are off.
			Assert.False(MenuButton("FriendButton/IconRoot/FriendRequestIcon").activeSelf);
			Assert.False(GameObject.Find(Footer + "MenuButton/IconRoot/FriendRequestIcon").activeSelf);

			// The menu slides out before the home opens.
			GameRun.Tap(GameObject.Find(Footer + "HomeButton"));
			GameRun.StepUntil(() => GameObject.Find("MetaUI/MenuTopController").transform.localPosition.x < 0f);
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.HomeTop);
		}
	}
}
