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

	/// <summary>The small card of a deck's slot on CardTop (the deck names it "Deck/SmallCard" and the slot).</summary>
	static SmallCardObject DeckCard(int deck, int slot)
	{
		return GameObject.Find("SelectDeckController/ScrollView/Deck" + deck).GetComponentsInChildren<SmallCardObject>().First(c => c.name == "Deck/SmallCard" + slot);
	}

	static string DeckCardName(int deck, int slot)
	{
		return DeckCard(deck, slot).transform.Find("LabelBase/CardNameLabel").GetComponent<UILabel>().text;
	}

	[Fact]
	public void ACardChosenOnCardSelectGoesIntoTheDeckOnTheServer()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = EnterCardTop(run);
			// Edit mode, then the status panel of deck 1's leader: the cards of the leader's member.
			GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/ButtonsRoot/FormationButton"));
			GameRun.Tap(DeckCard(1, 0).transform.Find("LabelBase").gameObject);
			AnimatorControll card = GameRun.WaitFor<CardSelectRootController>().transform.parent.Find("Card").GetComponent<AnimatorControll>();
			EndClip(card);
			// The list holds the equipped card first, then the member's other card.
			GameObject other = GameObject.Find("ListBase/Grid/CardIconButton1");
			Assert.Equal(1005, other.GetComponent<CardIconButton>().Data.ID);
			GameRun.Tap(other);
			Assert.Equal("200", Label("MetaUI/PanelRoot/CardSelectRoot/StatusRoot/HPTitleLabel/HPNewtLabel"));
			GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/CardSelectRoot/SelectButton"));
			EndClip(card);
			// Back: the deck is saved on the server, and CardTop shows the new leader.
			GameRun.Tap(GameObject.Find("HeaderFooterRoot/Root/Header/Title/BackButton"));
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.CardTop);
			WaitForInput();
			Assert.Equal(1005, user.Cards[user.Decks[0][0].user_card_id].card_id);
			Assert.Equal("Aoi (summer)", DeckCardName(1, 0));
		}
	}

	/// <summary>Once the game waits for the end of an animation clip, sends the clip's end event (no clip ships).</summary>
	public static void EndClip(AnimatorControll animation)
	{
		GameRun.StepUntil(() => animation.OnStop.GetInvocationList().Length > 1);
		animation.SendMessage("VFXStop");
	}

	static string Label(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}
}
