using System;
using System.Linq;
using JALLELIX;
using UnityEngine;
using Xunit;

public class CardTests
{
	/// <summary>A new user at home, with the home's tutorial read and the day's login bonus taken, taps the footer's
	/// organise button and waits until CardTop takes taps; gives the user on the server.</summary>
	public static GameServer.User EnterCardTop(GameRun run, Action<GameServer.User> before = null)
	{
		GameServer.User user = run.ReachReadyHome(u =>
		{
			u.Tutorials.Add(SingletonMonoBehaviour<TutorialManager>.Instance.GetTutorialID("organization01"));
			if (before != null)
			{
				before(u);
			}
		});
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

	/// <summary>Runs frames until the scene is active, has started and has faded in.</summary>
	public static void WaitForScene(string name)
	{
		GameRun.StepUntil(() => GameRun.ActiveScene == name);
		EngineHost.Step();
		GameRun.StepUntil(() => !GameManager.Instance.IsFade());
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
	public void TwoCardsChosenOnOneVisitOfCardSelectGoIntoTheDeckOnTheServer()
	{
		using (GameRun run = new GameRun())
		{
			// The player holds a second summer Aoi.
			JALLELIX.Api.Response.Card second = null;
			GameServer.User user = EnterCardTop(run, u => second = GameServer.Owned.AddCard(u, 1005, 1, run.Server.Master));
			// Edit mode, then the status panel of deck 1's leader: the cards of the leader's member.
			GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/ButtonsRoot/FormationButton"));
			GameRun.Tap(DeckCard(1, 0).transform.Find("LabelBase").gameObject);
			// The list holds the equipped card first, then the member's other cards.
			GameObject other = null;
			GameRun.StepUntil(() => (other = GameObject.Find("ListBase/Grid/CardIconButton1")) != null);
			Assert.Equal(1005, other.GetComponent<CardIconButton>().Data.ID);
			GameRun.Tap(other);
			Assert.Equal("200", Label("MetaUI/PanelRoot/CardSelectRoot/StatusRoot/HPTitleLabel/HPNewtLabel"));
			// The select button: the card goes out and comes back as the one chosen; then the second copy likewise.
			UISpriteButton select = GameObject.Find("MetaUI/PanelRoot/CardSelectRoot/SelectButton").GetComponent<UISpriteButton>();
			CardObject card = GameObject.Find("MetaUI/PanelRoot/Card").GetComponent<CardObject>();
			foreach (int chosen in new[] { other.GetComponent<CardIconButton>().Data.No, second.user_card_id })
			{
				GameRun.Tap(UnityEngine.Object.FindObjectsOfType<CardIconButton>().First(b => b.Data.No == chosen).gameObject);
				GameRun.Tap(select.gameObject);
				Assert.Equal(chosen, GameManager.Instance.Player.DeckMembersList[0][0].CardNo);
				GameRun.StepUntil(() => card.gameObject.activeSelf && card.Data.No == chosen && select.Enable);
			}
			// Back: the deck is saved on the server, and CardTop shows the new leader.
			GameRun.Tap(GameObject.Find("HeaderFooterRoot/Root/Header/Title/BackButton"));
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.CardTop);
			WaitForInput();
			Assert.Equal(second.user_card_id, user.Decks[0][0].user_card_id);
			Assert.Equal("Aoi (summer)", DeckCardName(1, 0));
		}
	}

	[Fact]
	public void TwoCardsSwappedInADeckKeepTheirPlacesOnTheServer()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = EnterCardTop(run);
			int daria = user.Decks[0][3].user_card_id;
			// Edit mode: the leader chosen, then the fourth card; leaving for the home saves the decks.
			GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/ButtonsRoot/FormationButton"));
			GameRun.Tap(DeckCard(1, 0).transform.Find("LargeButton").gameObject);
			GameRun.Tap(DeckCard(1, 3).transform.Find("LargeButton").gameObject);
			Assert.Equal("Daria", DeckCardName(1, 0));
			GameRun.Tap(GameObject.Find("HeaderFooterRoot/Root/Footer/HomeButton"));
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.HomeTop);
			Assert.Equal(daria, user.Decks[0][0].user_card_id);
			// CardTop again reads the decks from the server.
			GameRun.Tap(GameObject.Find("HeaderFooterRoot/Root/Footer/OrganizeButton"));
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.CardTop);
			WaitForInput();
			Assert.Equal(new[] { "Daria", "Beni", "Chika", "Aoi" }, Enumerable.Range(0, 4).Select(i => DeckCardName(1, i)));
		}
	}

	[Fact]
	public void TheFavouriteSetAndClearedOnCardDetailIsKeptOnTheServer()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = EnterCardTop(run);
			JALLELIX.Api.Response.Card leader = user.Cards[user.Decks[0][0].user_card_id];
			foreach (int flag in new[] { 1, 0 })
			{
				// The leader held: its detail; the lock icon tapped, then back to CardTop.
				Hold(DeckCard(1, 0).transform.Find("LargeButton").gameObject);
				WaitForScene(SceneName.CardDetail);
				Assert.Equal("Aoi", Label("MetaUI/PanelRoot/CardDetailRoot/StatusRoot/CardStatusBase/CardNameLabel"));
				Assert.Equal("1", Label("MetaUI/PanelRoot/CardDetailRoot/StatusRoot/CardStatusBase/CardLvCaptionLabel/CardLvLabel"));
				// The card evolves (its next step is in the master data): the evolution mark shows.
				Assert.True(GameObject.Find("MetaUI/PanelRoot/CardDetailRoot/StatusRoot/CardStatusBase/EvolutionBase").activeSelf);
				GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/CardDetailRoot/StatusRoot/LockIcon"));
				Assert.Equal(flag == 1 ? "com_lock_on" : "com_lock_off", GameObject.Find("MetaUI/PanelRoot/CardDetailRoot/StatusRoot/LockIcon").GetComponent<UISprite>().spriteName);
				GameRun.Tap(GameObject.Find("HeaderFooterRoot/Root/Header/Title/BackButton"));
				GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.CardTop);
				WaitForInput();
				Assert.Equal(flag, leader.lock_flg);
				Assert.Equal(flag == 1, GameManager.Instance.Player.CardList[leader.user_card_id].IsLock);
			}
		}
	}

	[Fact]
	public void CardsChosenOnCardSaleAreSoldOnTheServerAndADeckCardIsRefused()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = EnterCardTop(run);
			GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/ButtonsRoot/SaleButton"));
			WaitForScene(SceneName.CardSale);
			// The list takes taps once it has slid in.
			for (int i = 0; i < 3; i++)
			{
				EngineHost.Step();
			}
			CardIconButton[] icons = UnityEngine.Object.FindObjectsOfType<CardIconButton>();
			Func<int, CardIconButton[]> iconsOf = cardId => icons.Where(b => b.gameObject.activeSelf && b.Data.ID == cardId).ToArray();
			UILabel selected = GameObject.Find("CardSaleList/m_SelectNumLabel").GetComponent<UILabel>();
			// A deck's card and a favourite can't be chosen; the two builder stones can.
			GameRun.Tap(iconsOf(1001)[0].gameObject);
			Assert.Equal("0/20", selected.text);
			foreach (CardIconButton stone in iconsOf(9001))
			{
				GameRun.Tap(stone.gameObject);
			}
			Assert.Equal("2/20", selected.text);
			Assert.Equal("100", GameObject.Find("CardSaleList/m_SaleSumLabel").GetComponent<UILabel>().text);
			GameRun.Tap(GameObject.Find("CardSaleList/m_SaleButton"));
			GameRun.WaitFor<DialogButton>();
			Assert.Equal("Armament sale confirmation content", DialogManager.Instance.GetDialogInfo().Body);
			TapDialog(DialogManager.DIALOG_RESULT.YES);
			GameRun.StepUntil(() => selected.text == "0/20");
			Assert.Equal(10100, user.Point.money);
			Assert.Equal(10100, GameManager.Instance.Player.GameMoney);
			Assert.DoesNotContain(user.Cards.Values, c => c.card_id == 9001);
			Assert.DoesNotContain(GameManager.Instance.Player.CardList.Values, c => c.ID == 9001);
			Assert.Equal("7/100", GameObject.Find("CardSaleList/m_CardNumLabel").GetComponent<UILabel>().text);

			// Meanwhile another device put the summer Aoi into deck 2: the server refuses its sale, the game tells so and
			// goes back to the title.
			JALLELIX.Api.Response.Card summer = user.Cards.Values.First(c => c.card_id == 1005);
			user.Decks[1][0].user_card_id = summer.user_card_id;
			CardIconButton summerIcon = UnityEngine.Object.FindObjectsOfType<CardIconButton>().First(b => b.gameObject.activeSelf && b.Data.ID == 1005);
			GameRun.Tap(summerIcon.gameObject);
			GameRun.Tap(GameObject.Find("CardSaleList/m_SaleButton"));
			TapDialog(DialogManager.DIALOG_RESULT.YES);
			GameRun.StepUntil(() => UnityEngine.Object.FindObjectsOfType<DialogButton>().Length == 1);
			TapDialog(DialogManager.DIALOG_RESULT.OK);
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Title);
			Assert.True(user.Cards.ContainsKey(summer.user_card_id));
			Assert.Equal(10100, user.Point.money);
		}
	}

	[Fact]
	public void TheSortDialogsFilterLeavesOutTheCardsOfAnAttribute()
	{
		using (GameRun run = new GameRun())
		{
			EnterCardTop(run);
			GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/ButtonsRoot/SaleButton"));
			WaitForScene(SceneName.CardSale);
			for (int i = 0; i < 3; i++)
			{
				EngineHost.Step();
			}
			// Arts unchecked: the list keeps the Science and Physical cards only.
			GameRun.Tap(GameObject.Find("CardSaleList/m_SortButton"));
			SortDialog dialog = GameRun.WaitFor<SortDialog>();
			GameRun.Tap(dialog.transform.Find("BG/TopLine/ButtonRoot/ArtsButton").gameObject);
			GameRun.Tap(dialog.transform.Find("BG/ApplyButton").gameObject);
			GameRun.StepUntil(() => UnityEngine.Object.FindObjectOfType<SortDialog>() == null);
			Assert.Equal(JALLELIX.Data.FilterType.Science | JALLELIX.Data.FilterType.Physical, GameManager.Instance.Player.SortData.FilterType);
			Assert.Equal(new[] { 1002, 1003, 1005, 1006, 9002 }, UnityEngine.Object.FindObjectsOfType<CardIconButton>().Where(b => b.gameObject.activeSelf).Select(b => b.Data.ID).OrderBy(id => id));
		}
	}

	/// <summary>Taps the dialog's button of the result, once it is there.</summary>
	public static void TapDialog(DialogManager.DIALOG_RESULT result)
	{
		GameRun.StepUntil(() => UnityEngine.Object.FindObjectsOfType<DialogButton>().Any(b => b.Result == result));
		GameRun.Tap(UnityEngine.Object.FindObjectsOfType<DialogButton>().First(b => b.Result == result).gameObject);
	}

	/// <summary>A press held until the game takes it as a hold, then released.</summary>
	public static void Hold(GameObject button)
	{
		NGUIButtonBase buttonBase = button.GetComponent<NGUIButtonBase>();
		bool held = false;
		buttonBase.SetTapEvent(null, null, sender => held = true);
		button.SendMessage("OnPress", true);
		GameRun.StepUntil(() => held);
		button.SendMessage("OnPress", false);
	}

	static string Label(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}
}
