using System;
using System.IO;
using System.Text.RegularExpressions;
using JALLELIX;
using JALLELIX.Data;
using UnityEngine;
using Xunit;

public class HomeTests
{
	static string Label(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void NewUserReachesHomeWithMasterGlossaryAndPlayerData()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = run.ReachHome();

			// Download: the master tables, and the string tables of the glossary bundle.
			Assert.Equal("Aoi", Master.Instance.CardTable[1001].card_name);
			Assert.Equal("Shop title", JallelixStringList.GetString(JallelixStringList.Category.Info, JallelixStringList.Info.SHOP_TITLE));
			// UpdateUser: the player's data.
			Player player = SingletonMonoBehaviour<GameManager>.Instance.Player;
			Assert.Equal("Tester", player.NickName);
			Assert.Equal(user.Cards.Count, player.CardList.Count);
			Assert.Equal(1001, player.FirstDeckLeader.CardData.ID);
			Assert.Equal(3, player.ItemList[1].Num);
			// HomeTop: the home data, with the leader's name and words.
			Assert.Equal("Aoi", Label("MetaUI/PanelRoot/MemberName/MemberNameLabel"));
			Assert.Equal("Welcome back!", Label("MetaUI/PanelRoot/FlavorBG/FlavorText"));
			Assert.Equal("Welcome to the local game server.", Label("MetaUI/PanelRoot/NoticeBG/ClipingPanel/InformationRoot/InformationLabel"));
			// The home tutorial shows the pages of its bundle.
			UILabel page = GameRun.WaitFor<TutorialDialog>().transform.Find("pageLabel").GetComponent<UILabel>();
			GameRun.StepUntil(() => !string.IsNullOrEmpty(page.text));
			Assert.Equal("1 / 1", page.text);
		}
	}

	/// <summary>From the home, the footer's organise button, then its home button: runs until the home is back.</summary>
	static void HomeByTheFooter()
	{
		GameRun.Tap(GameObject.Find("HeaderFooterRoot/Root/Footer/OrganizeButton"));
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.CardTop);
		CardTests.WaitForInput();
		GameRun.Tap(GameObject.Find("HeaderFooterRoot/Root/Footer/HomeButton"));
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.HomeTop);
	}

	[Fact]
	public void LoginBonusShowsOncePerGameDayAndTheChainFollowsTheDays()
	{
		using (GameRun run = new GameRun())
		{
			StringWriter log = new StringWriter();
			run.Server.Log = TextWriter.Synchronized(log);
			// One game day throughout, whatever the time of day the test runs at.
			DateTime now = DateTime.Now;
			run.Server.Clock = () => now;
			GameServer.User user = run.ReachHome(u => u.Tutorials.Add(SingletonMonoBehaviour<TutorialManager>.Instance.GetTutorialID("organization01")));
			PlayerInput.Tap(GameRun.WaitFor<TutorialDialog>().transform.Find("okButton").gameObject);

			// Day 1 of the chain bonus (1000 money) and of the total bonus (5 tickets).
			LoginBonusDialog dialog = GameRun.WaitFor<LoginBonusDialog>();
			Assert.Equal("Succession login bonus acceptance content (Money 1000)", dialog.transform.Find("chainLoginBonusLabel").GetComponent<UILabel>().text);
			Assert.Equal("Cumulative login bonus acceptance content (1 Jallelix ticket 5)", dialog.transform.Find("totalLoginBonusLabel").GetComponent<UILabel>().text);
			// The day's stamp plays; the OK button shows once it has, and the stamp stays.
			GameObject ok = dialog.transform.Find("button").gameObject;
			GameRun.StepUntil(() => ok.activeSelf);
			Assert.True(dialog.transform.Find("ChainIcon1/stampObject").gameObject.activeSelf);
			PlayerInput.Tap(ok);
			// The home has done its start-up (the leader's balloon shows); both prizes wait in the present box.
			GameRun.StepUntil(() => GameObject.Find("MetaUI/PanelRoot/FlavorBG").activeSelf);
			Assert.Equal("2", Label("MetaUI/PanelRoot/PresentBoxButton/PresentNumBase/PresentNum"));

			// Home again on the same game day: the bonus is taken, so the game doesn't ask for it.
			HomeByTheFooter();
			GameRun.StepUntil(() => GameObject.Find("MetaUI/PanelRoot/FlavorBG").activeSelf);
			Assert.Null(UnityEngine.Object.FindObjectOfType<LoginBonusDialog>());
			Assert.Single(Regex.Matches(log.ToString(), "/users/loginbonus/execute"));

			// Home on the next game day, with no new login: the game asks again, and the chain goes on to day 2.
			now = now.AddDays(1);
			HomeByTheFooter();
			dialog = GameRun.WaitFor<LoginBonusDialog>();
			Assert.Equal("Succession login bonus acceptance content (Friend points 100)", dialog.transform.Find("chainLoginBonusLabel").GetComponent<UILabel>().text);
			Assert.Equal(2, user.ChainLogin);
			Assert.Equal(2, user.TotalLogin);
		}
	}

	[Fact]
	public void StaminaRecoversOnePointPerInterval()
	{
		using (GameRun run = new GameRun())
		{
			// 305 seconds until full, with one point every 300 seconds: two points are missing. The server's clock stands
			// still, so it tells 305 seconds whenever the game asks; the game counts them down on its own clock.
			DateTime now = DateTime.Now;
			run.ReachHome(user =>
			{
				run.Server.Clock = () => now;
				user.StaminaFull = now.AddSeconds(305);
			});
			string stamina = "HeaderFooterRoot/Root/Header/HeaderBg/StaminaBase/StaminaNum";
			Assert.Equal("20", Label("HeaderFooterRoot/Root/Header/HeaderBg/StaminaBase"));
			Assert.Equal("18", Label(stamina));
			// Once 300 seconds are left, one point has come back.
			GameRun.StepUntil(() => Label(stamina) == "19", 20000);
			Assert.Equal("19", Label(stamina));
		}
	}
}
