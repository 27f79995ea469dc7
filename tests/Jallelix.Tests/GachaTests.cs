using System;
using System.Linq;
using JALLELIX;
using JALLELIX.Data;
using UnityEngine;
using Xunit;

public class GachaTests
{
	/// <summary>A new user, at home with the tutorial read and the day's login bonus taken, taps the footer's gacha
	/// button and reads the gacha's tutorial; gives the user on the server.</summary>
	static GameServer.User EnterGacha(GameRun run, Action<GameServer.User> before = null)
	{
		GameServer.User user = run.ReachReadyHome(before);
		GameRun.Tap(GameObject.Find("HeaderFooterRoot/Root/Footer/GachaButton"));
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Gacha);
		// The gacha's tutorial shows the first time.
		TutorialDialog tutorial = GameRun.WaitFor<TutorialDialog>();
		UILabel page = tutorial.transform.Find("pageLabel").GetComponent<UILabel>();
		GameRun.StepUntil(() => !string.IsNullOrEmpty(page.text));
		GameRun.Tap(tutorial.transform.Find("okButton").gameObject);
		GameRun.StepUntil(() => tutorial == null);
		return user;
	}

	static string Label(Component parent, string path)
	{
		return parent.transform.Find(path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void ATicketDrawGivesTheCardShownOnTheResult()
	{
		using (GameRun run = new GameRun())
		{
			run.Server.GachaRandom = new System.Random(1);
			GameServer.User user = EnterGacha(run);
			int[] before = user.Cards.Keys.ToArray();
			GachaResourceDispControll tickets = UnityEngine.Object.FindObjectOfType<GachaResourceDispControll>();
			Assert.Equal("50", Label(tickets, "numberLabel"));
			GachaContents contents = UnityEngine.Object.FindObjectOfType<GachaContents>();
			Assert.Equal("消費　5枚", Label(contents, "m_SingleCreditLabel"));
			Assert.Equal("消費　45枚", Label(contents, "m_MultiCreditLabel"));

			// The single draw, confirmed.
			Assert.Equal(new[] { "ガチャする", "やめる" }, TapDraw("m_SingleGachaButton"));
			TapDialogButton(0);
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.GachaMovie);
			Assert.Equal(45, GameServer.Points.Tickets(user));
			JALLELIX.Api.Response.Card drawn = user.Cards.Values.Single(c => !before.Contains(c.user_card_id));

			// The movie: the doors come down and the skip button shows; the player touches the door until it opens (once it
			// has lit up), then the movie plays on by itself: the camera turns to the locker, the locker opens, and the card's
			// dialog shows.
			GachaMovieTouchController touch = GameRun.WaitFor<GachaMovieTouchController>();
			GameObject skip = touch.transform.parent.Find("skipButton").gameObject;
			Assert.False(skip.activeSelf);
			UISpriteButton door = touch.transform.Find("m_TapSpriteButton").GetComponent<UISpriteButton>();
			GameRun.StepUntil(() =>
			{
				if (door.Enable)
				{
					GameRun.Tap(door.gameObject);
				}
				return !door.Enable;
			});
			Assert.True(skip.activeSelf);
			WeaponCardDialog card = GameRun.WaitFor<WeaponCardDialog>();
			Assert.Equal(Master.Instance.CardTable[drawn.card_id].card_name + "を獲得しました！", Label(card, "messageLabel"));
			GameRun.Tap(card.transform.Find("okButton").gameObject);
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.GachaResult);

			// The result shows the card, which the game's card list holds; held, it opens the card's detail.
			Assert.Equal(drawn.card_id, SingletonMonoBehaviour<GameManager>.Instance.Player.CardList[drawn.user_card_id].ID);
			CardIconButton icon = GameRun.WaitFor<GachaResultController>().transform.Find("CardIcon1").GetComponent<CardIconButton>();
			GameRun.StepUntil(() => icon.Data != null);
			Assert.Equal(drawn.card_id, icon.Data.ID);
			Assert.False(icon.transform.parent.Find("CardIcon2").gameObject.activeSelf);
			icon.SendMessage("OnPress", true);
			GachaResult result = UnityEngine.Object.FindObjectOfType<GachaResult>();
			GameRun.StepUntil(() => result.NextSceneName == SceneName.CardDetail);
		}
	}

	/// <summary>Taps a draw button of the gacha list and gives the captions of the dialog's buttons, in order.</summary>
	static string[] TapDraw(string button)
	{
		GameRun.Tap(UnityEngine.Object.FindObjectOfType<GachaContents>().transform.Find(button).gameObject);
		GameRun.StepUntil(() => UnityEngine.Object.FindObjectOfType<DialogBase>() != null);
		return UnityEngine.Object.FindObjectOfType<DialogBase>().GetComponentsInChildren<DialogButton>().Select(b => b.transform.Find("CaptionLabel").GetComponent<UILabel>().text).ToArray();
	}

	static void TapDialogButton(int index)
	{
		GameRun.Tap(UnityEngine.Object.FindObjectOfType<DialogBase>().GetComponentsInChildren<DialogButton>()[index].gameObject);
	}

	[Fact]
	public void TooFewTicketsLeadToTheShopWithoutADraw()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = EnterGacha(run, u => u.Point.v_currency_free = 3);
			// The friend tab shows the friend points and the friend gacha, which waits for enough points.
			GameRun.Tap(GameObject.Find("Gacha/m_controller/FriendTab/button"));
			Assert.Equal("0", Label(UnityEngine.Object.FindObjectOfType<GachaResourceDispControll>(), "numberLabel"));
			GameRun.StepUntil(() => UnityEngine.Object.FindObjectsOfType<GachaContents>().Length == 1);
			GachaContents friend = UnityEngine.Object.FindObjectOfType<GachaContents>();
			Assert.Equal("消費　200Pt", Label(friend, "m_SingleCreditLabel"));
			Assert.False(friend.transform.Find("m_SingleGachaButton").GetComponent<UISpriteButton>().Enable);
			GameRun.Tap(GameObject.Find("Gacha/m_controller/TicketTab/button"));
			Assert.Equal("3", Label(UnityEngine.Object.FindObjectOfType<GachaResourceDispControll>(), "numberLabel"));
			GameRun.StepUntil(() => UnityEngine.Object.FindObjectsOfType<GachaContents>().Length == 1);

			Assert.Equal(new[] { "ショップへ", "キャンセル" }, TapDraw("m_SingleGachaButton"));
			TapDialogButton(0);
			Gacha gacha = UnityEngine.Object.FindObjectOfType<Gacha>();
			GameRun.StepUntil(() => gacha.NextSceneName == SceneName.Shop);
			Assert.Equal(3, GameServer.Points.Tickets(user));
			Assert.Equal(GameServer.Start.Cards.Length, user.Cards.Count);
		}
	}

	[Fact]
	public void AFullCardBoxStopsTheDrawAndLeadsToTheOrganisation()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = EnterGacha(run, u => u.MaxCardNum = u.Cards.Count);
			Assert.Equal(new[] { "ショップへ", "編成へ", "閉じる" }, TapDraw("m_SingleGachaButton"));
			TapDialogButton(1);
			Gacha gacha = UnityEngine.Object.FindObjectOfType<Gacha>();
			GameRun.StepUntil(() => gacha.NextSceneName == SceneName.CardTop);
			Assert.Equal(GameServer.Start.Ticket, GameServer.Points.Tickets(user));
		}
	}

	[Fact]
	public void ADrawTheCardBoxCannotHoldIsRefusedByTheServer()
	{
		using (GameRun run = new GameRun())
		{
			// Room for one card: the game lets the ten-card draw go; the server refuses it (301), and the game tells so
			// and stays on the list.
			GameServer.User user = EnterGacha(run, u => u.MaxCardNum = u.Cards.Count + 1);
			TapDraw("m_MultiGachaButton");
			TapDialogButton(0);
			GameRun.StepUntil(() => UnityEngine.Object.FindObjectsOfType<DialogButton>().Length == 1);
			TapDialogButton(0);
			GameRun.StepUntil(() => UnityEngine.Object.FindObjectOfType<DialogBase>() == null);
			Assert.Equal(SceneName.Gacha, GameRun.ActiveScene);
			Assert.Equal(GameServer.Start.Ticket, GameServer.Points.Tickets(user));
			Assert.Equal(GameServer.Start.Cards.Length, user.Cards.Count);
		}
	}
}
