using System;
using System.Linq;
using JALLELIX;
using JALLELIX.Data;
using UnityEngine;
using Xunit;

public class HomeJobsTests
{
	/// <summary>A new user at home, its tutorial read (today's login bonus taken before), once the home takes taps or shows a dialog.</summary>
	static GameServer.User Home(GameRun run, Action<GameServer.User> before = null)
	{
		// The clock is fixed, so the server's game date stays the day set as BonusDay for the
		// whole run and no login bonus is offered.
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
		// Home ends either idle, with the flavor background shown, or with a dialog open, for
		// example a deep link reward.
		GameRun.StepUntil(() => GameObject.Find("MetaUI/PanelRoot/FlavorBG").activeSelf || UnityEngine.Object.FindObjectOfType<DialogButton>() != null);
		return user;
	}

	static string Label(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	/// <summary>Taps the OK of the dialog on top and runs frames until it is gone; gives what it said.</summary>
	static string Ok()
	{
		// Both conditions are needed: the body is read from the dialog info, and the tap needs a
		// button.
		GameRun.StepUntil(() => DialogManager.Instance.GetDialogInfo() != null && UnityEngine.Object.FindObjectOfType<DialogButton>() != null);
		string body = DialogManager.Instance.GetDialogInfo().Body;
		GameRun.Tap(UnityEngine.Object.FindObjectOfType<DialogButton>().gameObject);
		// Waiting until the button is gone keeps the next step from tapping the same dialog again.
		GameRun.StepUntil(() => UnityEngine.Object.FindObjectOfType<DialogButton>() == null);
		return body;
	}

	[Fact]
	public void PresentBoxListsThePresentsAndReceivesThemAll()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = Home(run, u =>
			{
				// A present is an array whose first entry is the category and whose last entry is
				// the amount: 500 game money here, 3 tickets below.
				GameServer.PresentHandlers.Add(null, u, new[] { (int)RewardCategory.GameMoney, 0, 500 }, "For you");
				GameServer.PresentHandlers.Add(null, u, new[] { (int)RewardCategory.JallelixTicket, 0, 3 }, "Thanks");
			});
			Assert.Equal("2", Label("MetaUI/PanelRoot/PresentBoxButton/PresentNumBase/PresentNum"));
			GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/PresentBoxButton"));
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Present && Label("PanelRoot/PresentLimitPanel/PresentLimit/PresentNumLabel") == "2/100");
			// The newest present is listed first, so "Thanks", added last, is on plate 0.
			Assert.Equal(new[] { "Thanks", "For you" }, new[] { 0, 1 }.Select(i => Label("PresentPlate" + i + "/TitleLabel")));

			Player player = SingletonMonoBehaviour<GameManager>.Instance.Player;
			int money = player.GameMoney;
			GameRun.Tap(GameObject.Find("PanelRoot/ListRoot/AllReceiveButton"));
			Assert.Equal("Somepresent receipt content (2)", Ok());
			Assert.Empty(user.Presents);
			// Only the money present adds to the money, and the client and the server must agree
			// on the total.
			Assert.Equal(money + 500, player.GameMoney);
			Assert.Equal(money + 500, user.Point.money);
			Assert.True(GameObject.Find("PanelRoot/ListRoot/PresentEmptyLabel").activeSelf);

			// Back home, the count is gone.
			GameRun.Tap(GameObject.Find("HeaderFooterRoot/Root/Header/Title/BackButton"));
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.HomeTop && GameObject.Find("MetaUI/PanelRoot/FlavorBG").activeSelf);
			Assert.False(GameObject.Find("MetaUI/PanelRoot/PresentBoxButton/PresentNumBase").activeSelf);
		}
	}

	[Fact]
	public void ASerialCodeFromALinkIsRedeemedAtHomeOnce()
	{
		using (GameRun run = new GameRun())
		{
			AndroidBilling.Activity phone = AndroidBilling.UnityPlayer.currentActivity;
			// The link is opened before home is reached, so it is redeemed on the first arrival at
			// home; afterwards the stored query is empty.
			GameServer.User user = Home(run, u => phone.OpenLink("jallelix://serial?code=WELCOME"));
			Assert.Equal("Get deep link reward", Ok());
			Assert.Equal(new[] { (int)RewardCategory.JallelixTicket, (int)RewardCategory.GameMoney }, user.Presents.Select(p => p.category));
			Assert.Equal(string.Empty, AndroidBilling.Activity.GetDeepLinkQuery());
			GameRun.StepUntil(() => GameObject.Find("MetaUI/PanelRoot/FlavorBG").activeSelf);

			// The same link again: home (by way of the present box) redeems nothing and shows no dialog.
			phone.OpenLink("jallelix://serial?code=WELCOME");
			GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/PresentBoxButton"));
			// The count is still 2, so the second use of the link added no presents.
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Present && Label("PanelRoot/PresentLimitPanel/PresentLimit/PresentNumLabel") == "2/100");
			GameRun.Tap(GameObject.Find("HeaderFooterRoot/Root/Header/Title/BackButton"));
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.HomeTop && GameObject.Find("MetaUI/PanelRoot/FlavorBG").activeSelf);
			Assert.Equal(string.Empty, AndroidBilling.Activity.GetDeepLinkQuery());
			Assert.Equal(2, user.Presents.Count);
		}
	}

	[Fact]
	public void DebugMenuRecoversStaminaWithTicketsAndGoesHome()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = Home(run);
			DateTime now = DateTime.Now;
			run.Server.Clock = () => now;
			// A StaminaFull 305 seconds ahead means stamina is not full; a recovery moves it to
			// now or earlier.
			user.StaminaFull = now.AddSeconds(305);
			int tickets = user.Point.v_currency_free;
			SingletonMonoBehaviour<GameManager>.Instance.LoadLevel(SceneName.DebugMenu);
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.DebugMenu);

			EngineHost.ClickGUIButton("スタミナ回復");
			GameRun.StepUntil(() => user.StaminaFull <= now);
			Assert.Equal(tickets - GameServer.Catalog.PointItem(GameServer.Catalog.PointStamina).price, user.Point.v_currency_free);

			// Without tickets the server refuses, and the menu stays as it was, with no dialog.
			user.StaminaFull = now.AddSeconds(305);
			user.Point.v_currency_free = 0;
			EngineHost.ClickGUIButton("スタミナ回復");
			// The request is awaited until it starts and until it ends; only then can the checks
			// show that nothing changed.
			GameRun.StepUntil(() => UnityEngine.Object.FindObjectOfType<UserApi>() != null);
			GameRun.StepUntil(() => UnityEngine.Object.FindObjectOfType<UserApi>() == null);
			Assert.Equal(now.AddSeconds(305), user.StaminaFull);
			Assert.Null(UnityEngine.Object.FindObjectOfType<DialogButton>());

			EngineHost.ClickGUIButton("ホームへ戻る");
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.HomeTop && GameObject.Find("MetaUI/PanelRoot/FlavorBG").activeSelf);
		}
	}

	/// <summary>Taps the home's mission button; gives the plates of the chosen member's missions once they show.</summary>
	static MissionInfoPlate[] Missions()
	{
		GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/MissionButton"));
		// The scene counts as ready only once the plates are shown and the fade is over.
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Mission && UnityEngine.Object.FindObjectsOfType<MissionInfoPlate>().Length > 0 && !SingletonMonoBehaviour<GameManager>.Instance.IsFade());
		return UnityEngine.Object.FindObjectsOfType<MissionInfoPlate>();
	}

	/// <summary>A part of the mission scene, shown or not.</summary>
	static GameObject InMission(string path)
	{
		// GameObject.Find finds only active objects; going from the scene root through
		// Transform.Find also reaches parts that are hidden, such as the detail before it opens.
		return GameObject.Find(SceneName.Mission).transform.Find(path).gameObject;
	}

	[Fact]
	public void AMissionDoneGivesItsRewardAndTheMembersRankUp()
	{
		using (GameRun run = new GameRun())
		{
			// Aoi starts at a feeling of 45, so that this mission's reward takes her to rank 2.
			GameServer.User user = Home(run, u => u.Members.First(m => m.member_id == 1).feeling = 45);
			// Aoi's mission, a stage to clear, is not done: its plate opens its detail and nothing is given.
			MissionInfoPlate plate = Missions().Single();
			// The first visit to the missions shows a tutorial, which has to be closed before the
			// plates take taps.
			GameRun.Tap(GameRun.WaitFor<TutorialDialog>().transform.Find("okButton").gameObject);
			GameRun.StepUntil(() => UnityEngine.Object.FindObjectOfType<TutorialDialog>() == null);
			Assert.Equal("0/1", plate.transform.Find("progressLabel").GetComponent<UILabel>().text);
			GameRun.Tap(plate.transform.Find("plateButton").gameObject);
			GameObject detail = InMission("MissionDetail");
			GameRun.StepUntil(() => detail.activeSelf);
			Assert.Equal("Clear any stage once.", detail.transform.Find("targetLabel").GetComponent<UILabel>().text);
			Assert.Empty(user.MissionsTaken);

			// Once a stage is cleared, the mission is done: its reward is received.
			GameRun.Tap(InMission("backButton"));
			GameRun.StepUntil(() => InMission("MissionList").activeSelf && !detail.activeSelf);
			// The stage clear is counted on the server side only; the client sees it when the
			// missions are loaded again.
			user.Count(GameServer.Catalog.CountStageClear);
			GameRun.Tap(InMission("backButton"));
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.HomeTop && GameObject.Find("MetaUI/PanelRoot/FlavorBG").activeSelf);
			plate = Missions().Single();
			Assert.Equal("1/1", plate.transform.Find("progressLabel").GetComponent<UILabel>().text);
			GameRun.Tap(plate.transform.Find("plateButton").gameObject);
			GameObject receive = InMission("RewardReceive");
			GameRun.StepUntil(() => receive.activeSelf);
			int money = user.Point.money;
			GameRun.Tap(receive.transform.Find("okButton").gameObject);
			GameRun.WaitFor<RewardIconDialog>();
			Assert.Contains(1, user.MissionsTaken);
			Assert.Equal(money + 1000, user.Point.money);
			Ok();
			// Aoi's fondness reaches rank 2: the rank-up dialog.
			MissionRankUpDialog rankUp = GameRun.WaitFor<MissionRankUpDialog>();
			Assert.Equal(2, SingletonMonoBehaviour<GameManager>.Instance.Player.MemberList[1].Rank);
			GameRun.Tap(rankUp.transform.Find("okButton").gameObject);
			GameRun.StepUntil(() => UnityEngine.Object.FindObjectsOfType<MissionInfoPlate>().Length == 0 && !receive.activeSelf);
			Assert.Equal(money + 1000, SingletonMonoBehaviour<GameManager>.Instance.Player.GameMoney);
		}
	}

	[Fact]
	public void AMissionRewardThatTakesAMemberToTheTopRankShowsItsRankUp()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = Home(run, u =>
			{
				var aoi = u.Members.First(m => m.member_id == 1);
				// A feeling of 495 at rank 4 and a stage clear counted in advance mean the mission
				// is already done on the first visit.
				aoi.feeling = 495;
				aoi.rank = 4;
				u.Count(GameServer.Catalog.CountStageClear);
			});
			MissionInfoPlate plate = Missions().Single();
			GameRun.Tap(GameRun.WaitFor<TutorialDialog>().transform.Find("okButton").gameObject);
			GameRun.StepUntil(() => UnityEngine.Object.FindObjectOfType<TutorialDialog>() == null);
			GameRun.Tap(plate.transform.Find("plateButton").gameObject);
			GameObject receive = InMission("RewardReceive");
			GameRun.StepUntil(() => receive.activeSelf);
			GameRun.Tap(receive.transform.Find("okButton").gameObject);
			GameRun.WaitFor<RewardIconDialog>();
			Ok();
			// The top rank has no next rank: the gauge ends there instead of looking one up.
			GameRun.Tap(GameRun.WaitFor<MissionRankUpDialog>().transform.Find("okButton").gameObject);
			GameRun.StepUntil(() => !receive.activeSelf);
			Assert.Equal(5, SingletonMonoBehaviour<GameManager>.Instance.Player.MemberList[1].Rank);
		}
	}

	[Fact]
	public void PictureBookShowsTheCardsHadAndHidesTheOthers()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = Home(run);
			MenuTests.OpenMenu();
			GameRun.Tap(MenuTests.MenuButton("PictureBookButton"));
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.PictureBook && GameObject.Find("PictureBookIcon0") != null);
			// The cards the user starts with, of the fifteen of the book; Aoi's evolved card is not had yet.
			Assert.Equal(user.PictureBook.Count + "/15", Label("PictureBookListRoot/PictureBookPanel/PictureBookCount/CardNumLabel"));
			Transform had = GameObject.Find("PictureBookIcon0").transform;
			Transform unknown = GameObject.Find("PictureBookIcon1").transform;
			Assert.False(had.Find("NonPublicIcon").gameObject.activeSelf);
			Assert.Equal(1001, had.Find("CardIconButton").GetComponent<CardIconButton>().Data.ID);
			Assert.True(unknown.Find("NonPublicIcon").gameObject.activeSelf);
			// A card not had has no icon button at all, not just a hidden one.
			Assert.Null(unknown.Find("CardIconButton"));

			GameRun.Tap(GameObject.Find("HeaderFooterRoot/Root/Header/Title/BackButton"));
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.MenuTop);
		}
	}
}
