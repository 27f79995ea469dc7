using System;
using System.Linq;
using JALLELIX;
using UnityEngine;
using Xunit;

public class CardTests
{
	/// <summary>A new user at home, with the home's tutorial read and the day's login bonus taken, taps the footer's
	/// organise button and waits until CardTop takes taps; gives the user on the server.</summary>
	public static GameServer.User EnterCardTop(GameRun run)
	{
		DateTime now = DateTime.Now;
		run.Server.Clock = () => now;
		GameServer.User user = run.ReachHome(u =>
		{
			u.BonusDay = run.Server.GameDate(now);
			u.Tutorials.Add(SingletonMonoBehaviour<TutorialManager>.Instance.GetTutorialID("organization01"));
		});
		GameRun.Tap(GameRun.WaitFor<TutorialDialog>().transform.Find("okButton").gameObject);
		GameRun.StepUntil(() => GameObject.Find("MetaUI/PanelRoot/FlavorBG").activeSelf);
		GameRun.Tap(GameObject.Find("HeaderFooterRoot/Root/Footer/OrganizeButton"));
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.CardTop);
		WaitForInput();
		return user;
	}

	/// <summary>Runs frames until the scene has done its start-up and opened input.</summary>
	public static void WaitForInput()
	{
		GameRun.StepUntil(() => !GameManager.Instance.IsFade() && !GameManager.Instance.GetEnabledLockContainer());
	}

	[Fact]
	public void FooterLeadsToCardTopShowingTheDecks()
	{
		using (GameRun run = new GameRun())
		{
			EnterCardTop(run);
			Assert.Equal(new[] { "Aoi", "Beni", "Chika", "Daria" }, Enumerable.Range(0, 4).Select(i => DeckCardName(1, i)));
			Assert.Equal("400", GameObject.Find("SelectDeckController/ScrollView/Deck1/Deck/TotalHpBase/TotalHP").GetComponent<UILabel>().text);
		}
	}

	/// <summary>The card name shown in a deck's slot on CardTop.</summary>
	static string DeckCardName(int deck, int slot)
	{
		// The deck names its small cards "Deck/SmallCard" and the slot.
		SmallCardObject card = GameObject.Find("SelectDeckController/ScrollView/Deck" + deck).GetComponentsInChildren<SmallCardObject>().First(c => c.name == "Deck/SmallCard" + slot);
		return card.transform.Find("LabelBase/CardNameLabel").GetComponent<UILabel>().text;
	}
}
