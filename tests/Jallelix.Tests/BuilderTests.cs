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

	/// <summary>From CardTop to the builder: the base card 1001 chosen, then the summer cards of Aoi and Beni as materials.</summary>
	static void ChooseBaseAndMaterials()
	{
		GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/ButtonsRoot/PowerUpButton"));
		CardTests.WaitForScene(SceneName.BuilderStart);
		GameRun.Tap(Icon("BuilderListRoot", 1001));
		GameRun.Tap(GameObject.Find("PowerupCheckRoot/Icon_BG"));
		// The material list's icons take taps from their first frame on.
		EngineHost.Step();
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

	[Fact]
	public void FusionFeedsTheBaseCardWithTwoMaterials()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = CardTests.EnterCardTop(run);
			ChooseBaseAndMaterials();
			GameRun.Tap(GameObject.Find("PowerupCheckRoot/PowerupCheckButton"));
			Assert.Equal("Reinforced synthetic confirmation content (10000 9800)", DialogManager.Instance.GetDialogInfo().Body);
			CardTests.TapDialog(DialogManager.DIALOG_RESULT.YES);
			// The movie, skipped once it takes taps.
			CardTests.WaitForScene(SceneName.BuilderMovie);
			GameRun.Tap(GameRun.WaitFor<BuilderMovie>().transform.Find("skipButton").gameObject);
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.BuilderResult);
			GameObject back = GameObject.Find("BuilderResultRoot/StatusBox/ReturnButton");
			GameRun.StepUntil(() => back.activeSelf, 10000);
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
}
