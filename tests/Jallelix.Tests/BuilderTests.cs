using System;
using System.Linq;
using JALLELIX;
using UnityEngine;
using Xunit;

public class BuilderTests
{
	/// <summary>The active card icon of a card in the list under the named root.</summary>
	static GameObject Icon(string root, int cardId)
	{
		return UnityEngine.Object.FindObjectsOfType<CardIconButton>().First(b => b.gameObject.activeInHierarchy && b.Data.ID == cardId && b.transform.parent.parent.parent.parent.parent.name == root).gameObject;
	}

	/// <summary>From CardTop to the builder: the base card 1001 chosen, then the material list.</summary>
	static void ChooseBase()
	{
		GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/ButtonsRoot/PowerUpButton"));
		CardTests.WaitForScene(SceneName.BuilderStart);
		GameRun.Tap(Icon("BuilderListRoot", 1001));
		GameRun.Tap(GameObject.Find("PowerupCheckRoot/Icon_BG"));
		// The material list's icons take taps from their first frame on.
		EngineHost.Step();
	}

	/// <summary>The base card 1001, then the summer cards of Aoi and Beni as materials.</summary>
	static void ChooseBaseAndMaterials()
	{
		ChooseBase();
		// The materials' exp (150 each) and the level it makes.
		GameRun.Tap(Icon("BuilderListRoot", 1005));
		GameRun.Tap(Icon("BuilderListRoot", 1006));
		Assert.Equal("2/10", Label("MaterialSelectPanel/MaterialCount/SelectNumLabel"));
		Assert.Equal("+300", Label("MaterialSelectPanel/StatusBox/Exp/AddExpLabel"));
		GameRun.Tap(GameObject.Find("MaterialSelectPanel/StatusBox/EnterButton"));
		Assert.Equal("8", Label("PowerupCheckRoot/StatusBox/newLevelLabel"));
	}

	static string Label(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	/// <summary>The fusion confirmed: the movie runs to its end by itself, then the result plays until its return button shows.</summary>
	static GameObject ConfirmAndWaitForResult()
	{
		CardTests.TapDialog(DialogManager.DIALOG_RESULT.YES);
		CardTests.WaitForScene(SceneName.BuilderMovie);
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.BuilderResult);
		GameObject back = GameObject.Find("BuilderResultRoot/StatusBox/ReturnButton");
		GameRun.StepUntil(() => back.activeSelf, 10000);
		return back;
	}

	[Fact]
	public void FusionFeedsTheBaseCardWithTwoMaterials()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = CardTests.EnterCardTop(run);
			ChooseBaseAndMaterials();
			Assert.False(GameObject.Find("PowerupCheckRoot/Warning").activeSelf);
			GameRun.Tap(GameObject.Find("PowerupCheckRoot/PowerupCheckButton"));
			Assert.Equal("Reinforced synthetic confirmation content (10000 9800)", DialogManager.Instance.GetDialogInfo().Body);
			GameObject back = ConfirmAndWaitForResult();
			Assert.Equal("8", Label("BuilderResultRoot/StatusBox/newLevelLabel"));
			// The server's fusion: the base card's exp and level, the materials gone, the money spent; the game alike.
			JALLELIX.Api.Response.Card card = user.Cards.Values.First(c => c.card_id == 1001);
			Assert.Equal(300, card.exp);
			Assert.Equal(8, card.lv);
			Assert.DoesNotContain(user.Cards.Values, c => c.card_id == 1005 || c.card_id == 1006);
			Assert.Equal(9800, user.Point.money);
			Assert.DoesNotContain(GameManager.Instance.Player.CardList.Values, c => c.ID == 1005 || c.ID == 1006);
			Assert.Equal(8, GameManager.Instance.Player.CardList[card.user_card_id].Lv);
			Assert.Equal(9800, GameManager.Instance.Player.GameMoney);
			GameRun.Tap(back);
			CardTests.WaitForScene(SceneName.BuilderStart);
			Assert.True(GameObject.Find("PowerupCheckRoot").activeSelf);
		}
	}

	[Fact]
	public void FusionWithTheLimitBreakStoneRaisesTheLevelCap()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = CardTests.EnterCardTop(run);
			// The limit break stone raises the cap by limit_break_lv (5).
			ChooseBase();
			GameRun.Tap(Icon("BuilderListRoot", 9002));
			// Cleared and chosen again, the stone counts once.
			GameRun.Tap(GameObject.Find("MaterialSelectPanel/StatusBox/ClearButton"));
			GameRun.Tap(Icon("BuilderListRoot", 9002));
			GameRun.Tap(GameObject.Find("MaterialSelectPanel/StatusBox/EnterButton"));
			Assert.Equal("25", Label("PowerupCheckRoot/StatusBox/newLevelBaseLabel"));
			GameRun.Tap(GameObject.Find("PowerupCheckRoot/PowerupCheckButton"));
			// The result's limit break animation, whose end shows the raised cap.
			ConfirmAndWaitForResult();
			Assert.Equal("25", Label("BuilderResultRoot/StatusBox/newLevelBaseLabel"));
			Assert.Equal(1, user.Cards.Values.First(c => c.card_id == 1001).limitbreak_count);
		}
	}

	[Fact]
	public void FusionWithTooLittleMoneyIsNotOffered()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = CardTests.EnterCardTop(run, u => u.Point.money = 100);
			ChooseBaseAndMaterials();
			Assert.Equal("Money not enough content", Label("PowerupCheckRoot/Warning/Warning_Label"));
			Assert.False(GameObject.Find("PowerupCheckRoot/PowerupCheckButton").activeSelf);
			Assert.Equal(100, user.Point.money);
			Assert.Equal(GameServer.Start.Cards.Length, user.Cards.Count);
		}
	}
	/// <summary>A new user whose first card has all its limits broken and is at the highest level of its step (lv 40), in
	/// the evolution's card list.</summary>
	static GameServer.User EnterEvolution(GameRun run, Action<GameServer.User> before = null)
	{
		GameServer.User user = CardTests.EnterCardTop(run, u =>
		{
			JALLELIX.Api.Response.Card card = u.Cards.Values.First(c => c.card_id == 1001);
			card.limitbreak_count = 4;
			card.exp = 7800;
			GameServer.Owned.Refresh(card, run.Server.Master);
			if (before != null)
			{
				before(u);
			}
		});
		GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/ButtonsRoot/EvolutionButton"));
		CardTests.WaitForScene(SceneName.EvolutionStart);
		// The list's icons take taps from their first frame on.
		EngineHost.Step();
		return user;
	}

	[Fact]
	public void EvolutionWithItsItemsMakesTheEvolvedCard()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = EnterEvolution(run);
			// The items the player holds: three evolution stones.
			GameRun.Tap(GameObject.Find("EvolutionStartRoot/DecorationLineBase/ItemButton"));
			CardTests.WaitForScene(SceneName.EvoliustionItem);
			Assert.Equal("3", Label("EvolutionItemRoot/ItemObject1/numLabel"));
			GameRun.Tap(GameObject.Find("HeaderFooterRoot/Root/Header/Title/BackButton"));
			CardTests.WaitForScene(SceneName.EvolutionStart);
			EngineHost.Step();
			GameRun.Tap(Icon("EvolutionStartRoot", 1001));
			CardTests.WaitForScene(SceneName.EvolutionCheck);
			Assert.Equal("1000", Label("EvolutionCheckRoot/necessaryGameMoneyLabel"));
			Assert.Equal("×1", Label("EvolutionCheckRoot/Material1/necessaryNumLabel"));
			Assert.Equal("200", Label("EvolutionCheckRoot/Evolution_After/hpLabel"));
			Assert.False(GameObject.Find("EvolutionCheckRoot/Warning").activeSelf);
			GameRun.Tap(GameObject.Find("EvolutionCheckRoot/EvolutionButton"));
			CardTests.TapDialog(DialogManager.DIALOG_RESULT.YES);
			// The movie, skipped; the evolved card shows, and a tap on it leads to its detail.
			CardTests.WaitForScene(SceneName.EvolutionMovie);
			EvolutionMovie movie = GameRun.WaitFor<EvolutionMovie>();
			GameRun.Tap(movie.transform.Find("skipButton").gameObject);
			GameObject card = movie.transform.Find("cardRoot").gameObject;
			GameRun.StepUntil(() => card.activeSelf);
			GameRun.Tap(card);
			CardTests.WaitForScene(SceneName.CardDetail);
			Assert.Equal("1", Label("MetaUI/PanelRoot/CardDetailRoot/StatusRoot/CardStatusBase/CardLvCaptionLabel/CardLvLabel"));
			Assert.Equal("200", Label("MetaUI/PanelRoot/CardDetailRoot/StatusRoot/CardStatusBase/CardHPCaptionLabel/CardHPLabel"));
			// The server's evolution: the card's next step, the item and money spent; the game alike.
			JALLELIX.Api.Response.Card evolved = user.Cards.Values.First(c => c.card_id == 1001);
			Assert.Equal(2, evolved.evolution_step);
			Assert.Equal(2, user.Items[1].num);
			Assert.Equal(9000, user.Point.money);
			Assert.Equal(2, GameManager.Instance.Player.CardList[evolved.user_card_id].EvolutionStep);
			Assert.Equal(2, GameManager.Instance.Player.ItemList[1].Num);
			Assert.Equal(9000, GameManager.Instance.Player.GameMoney);
		}
	}

	[Fact]
	public void EvolutionWithAnItemMissingIsNotOffered()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = EnterEvolution(run, u => u.Items.Clear());
			GameRun.Tap(Icon("EvolutionStartRoot", 1001));
			CardTests.WaitForScene(SceneName.EvolutionCheck);
			Assert.Equal(JallelixStringList.GetString(JallelixStringList.Category.Popup, (int)JallelixStringList.EvolutionWarning.MeterialShortage), Label("EvolutionCheckRoot/Warning/Warning_Label"));
			Assert.False(GameObject.Find("EvolutionCheckRoot/EvolutionButton").activeSelf);
			Assert.Equal(1, user.Cards.Values.First(c => c.card_id == 1001).evolution_step);
			Assert.Equal(10000, user.Point.money);
		}
	}
}
