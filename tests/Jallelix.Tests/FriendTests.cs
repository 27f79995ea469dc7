using System;
using System.Linq;
using System.Reflection;
using JALLELIX;
using UnityEngine;
using Object = UnityEngine.Object;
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
		WaitForMain<FriendTop>();
	}

	/// <summary>Runs until the scene has slid in and takes taps (its sequence, m_seq, is at Main).</summary>
	static void WaitForMain<T>() where T : MetaSceneBehaviour
	{
		FieldInfo seq = typeof(T).GetField("m_seq", BindingFlags.Instance | BindingFlags.NonPublic);
		GameRun.StepUntil(() => Object.FindObjectOfType<T>() != null && seq.GetValue(Object.FindObjectOfType<T>()).ToString() == "Main");
	}

	/// <summary>A FriendTop button (Search, List, Check): runs until the scene it leads to takes taps.</summary>
	static void FriendTopButton<T>(string name) where T : MetaSceneBehaviour
	{
		GameRun.Tap(GameObject.Find("FriendTopController/" + name + "Button"));
		WaitForMain<T>();
	}

	/// <summary>FriendTop's search button; the id typed into the search dialog and OK tapped.</summary>
	static void Search(string id)
	{
		GameRun.Tap(GameObject.Find("FriendTopController/SearchButton"));
		InputNameDialog input = GameRun.WaitFor<InputNameDialog>();
		input.InputText = id;
		GameRun.Tap(input.transform.Find("OkButton1").gameObject);
	}

	/// <summary>In the requests received: taps the plate of the user who asked, then a button of the three-button dialog
	/// (Button1 accept, Button2 refuse), and runs until that dialog has closed.</summary>
	static void Answer(GameServer.User asker, string button)
	{
		WaitForMain<FriendList>();
		GameRun.Tap(Object.FindObjectsOfType<HelperPlateObj>().Single(p => p.UserID == asker.Id).gameObject);
		GameRun.Tap(GameRun.WaitFor<ThreeButtonDialog>().transform.Find(button).gameObject);
		GameRun.StepUntil(() => Object.FindObjectOfType<ThreeButtonDialog>() == null);
	}

	[Fact]
	public void AUserFoundByIdIsAskedAcceptsAndIsRemoved()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User a = run.ReachReadyHome();
			string deviceA = run.DataRoot;
			run.NewDevice();
			GameServer.User b = run.ReachReadyHome();
			string deviceB = run.DataRoot;

			// A finds B by B's support id: B's profile, with the button to ask.
			BackHome(run, deviceA);
			OpenFriends();
			Search(b.SupportId);
			WaitForMain<Profile>();
			Assert.Equal(b.SupportId, Label("m_FriendController/m_UserIdLabel"));
			GameRun.Tap(GameObject.Find("m_FriendController/AppliButton"));
			AccountTests.TapDialog(DialogManager.DIALOG_RESULT.YES);
			AccountTests.TapDialog(DialogManager.DIALOG_RESULT.OK);
			Assert.Equal(new[] { a.Id }, b.FriendRequests);
			Assert.True(GameObject.Find("m_FriendController/RequestButton").activeSelf);

			// B: the footer's badge and FriendTop's check mark tell of a request; the requests received show A's plate.
			BackHome(run, deviceB);
			Assert.True(GameObject.Find("HeaderFooterRoot/Root/Footer/MenuButton/IconRoot/FriendRequestIcon").activeSelf);
			OpenFriends();
			Assert.True(GameObject.Find("FriendTopController/CheckButton/Mark").activeSelf);
			FriendTopButton<FriendList>("Check");
			HelperPlateObj plate = Object.FindObjectsOfType<HelperPlateObj>().Single();
			Assert.Equal(a.Id, plate.UserID);
			Assert.Equal("Tester", plate.transform.Find("nameLabel").GetComponent<UILabel>().text);
			// B accepts: the list of requests is empty, and A and B are friends on the server.
			Answer(a, "Button1");
			AccountTests.TapDialog(DialogManager.DIALOG_RESULT.OK);
			Assert.Empty(b.FriendRequests);
			Assert.Equal(new[] { a.Id }, b.Friends);
			Assert.Equal(new[] { b.Id }, a.Friends);
			GameRun.StepUntil(() => !plate.gameObject.activeInHierarchy);
			Assert.Equal("1/30", Label("FriendListController/FriendNumLabel"));
			// Back to FriendTop, and B's friend list shows A.
			GameRun.Tap(GameObject.Find("HeaderFooterRoot/Root/Header/Title/BackButton"));
			WaitForMain<FriendTop>();
			FriendTopButton<FriendList>("List");
			Assert.Equal(a.Id, Object.FindObjectsOfType<HelperPlateObj>().Single().UserID);

			// A removes B from A's friend list, through B's profile: neither has the other as a friend any more.
			BackHome(run, deviceA);
			OpenFriends();
			FriendTopButton<FriendList>("List");
			GameRun.Tap(Object.FindObjectsOfType<HelperPlateObj>().Single().gameObject);
			WaitForMain<Profile>();
			Assert.Equal(b.SupportId, Label("m_FriendController/m_UserIdLabel"));
			GameRun.Tap(GameObject.Find("m_FriendController/ReleaseButton"));
			AccountTests.TapDialog(DialogManager.DIALOG_RESULT.YES);
			AccountTests.TapDialog(DialogManager.DIALOG_RESULT.OK);
			Assert.Empty(a.Friends);
			Assert.Empty(b.Friends);
			// The profile goes back to the list, now empty.
			WaitForMain<FriendList>();
			Assert.Empty(Object.FindObjectsOfType<HelperPlateObj>());
			Assert.Equal("0/30", Label("FriendListController/FriendNumLabel"));
		}
	}

	[Fact]
	public void AnUnknownIdIsNotFoundAndRequestsPastTheLimitAreRefused()
	{
		using (GameRun run = new GameRun())
		{
			// B may have one friend (the server's data, as the game reads it at login); two users ask B.
			GameServer.User b = run.ReachReadyHome(u => u.MaxFriendNum = 1);
			GameServer.User first = run.Server.Store.Create("First", DateTime.Now);
			GameServer.User second = run.Server.Store.Create("Second", DateTime.Now);
			b.FriendRequests.AddRange(new[] { first.Id, second.Id });
			OpenFriends();

			// An id that no user has: the code's message, and the search dialog again; nothing changes on the server.
			Search("12345");
			Assert.Equal("Friend search error content", AccountTests.TapDialog(DialogManager.DIALOG_RESULT.OK));
			GameRun.WaitFor<InputNameDialog>();
			Assert.Equal(new[] { first.Id, second.Id }, b.FriendRequests);
			Assert.Empty(b.Friends);
			GameRun.Tap(GameObject.Find("HeaderFooterRoot/Root/Header/Title/BackButton"));
			WaitForMain<FriendTop>();

			// The first accepted fills B's list: accepting the second is refused by the game, with no call.
			FriendTopButton<FriendList>("Check");
			Answer(first, "Button1");
			Assert.Equal("Friend permit content (First)", AccountTests.TapDialog(DialogManager.DIALOG_RESULT.OK));
			Assert.Equal("1/1", Label("FriendListController/FriendNumLabel"));
			Answer(second, "Button1");
			Assert.Equal("Friend limit content", AccountTests.TapDialog(DialogManager.DIALOG_RESULT.OK));
			Assert.Equal(new[] { second.Id }, b.FriendRequests);
			// The second refused: the request is gone, and the two are no friends.
			Answer(second, "Button2");
			Assert.Equal("Friend denial content (Second)", AccountTests.TapDialog(DialogManager.DIALOG_RESULT.OK));
			Assert.Empty(b.FriendRequests);
			Assert.Equal(new[] { first.Id }, b.Friends);
			Assert.Empty(second.Friends);
			GameRun.StepUntil(() => Object.FindObjectOfType<HelperPlateObj>() == null);

			// A full list still lets B remove a friend, to free a place.
			GameRun.Tap(GameObject.Find("HeaderFooterRoot/Root/Header/Title/BackButton"));
			WaitForMain<FriendTop>();
			FriendTopButton<FriendList>("List");
			GameRun.Tap(Object.FindObjectsOfType<HelperPlateObj>().Single().gameObject);
			WaitForMain<Profile>();
			GameRun.Tap(GameObject.Find("m_FriendController/ReleaseButton"));
			AccountTests.TapDialog(DialogManager.DIALOG_RESULT.YES);
			AccountTests.TapDialog(DialogManager.DIALOG_RESULT.OK);
			Assert.Empty(b.Friends);
		}
	}
}
