using System;
using System.Linq;
using JALLELIX;
using UnityEngine;
using Xunit;

public class QuestTests
{
	/// <summary>Reaches the home (its tutorial read, today's login bonus taken, the server's clock held still) and taps the
	/// quest button; runs until the chapter screen shows its stage plates.</summary>
	public static GameServer.User EnterChapterSelect(GameRun run, Action<GameServer.User> before = null)
	{
		GameServer.User user = run.ReachReadyHome(before);
		GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/BattleButton"));
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.ChapterSelect && !SingletonMonoBehaviour<GameManager>.Instance.IsFade() && UnityEngine.Object.FindObjectOfType<StagePlateObj>() != null);
		return user;
	}

	/// <summary>Taps the open dialog's button of this result and runs frames until the game has closed it; gives its text.</summary>
	static string TapDialog(DialogManager.DIALOG_RESULT result)
	{
		DialogManager.DialogInfo info = null;
		DialogButton button = null;
		GameRun.StepUntil(() =>
		{
			info = DialogManager.Instance.GetDialogInfo();
			button = info == null || info.DialogObject == null ? null : info.DialogObject.GetComponentsInChildren<DialogButton>().FirstOrDefault(b => b.Result == result);
			return button != null;
		});
		GameRun.Tap(button.gameObject);
		GameRun.StepUntil(() => DialogManager.Instance.GetDialogInfo() != info);
		return info.Body;
	}

	static StagePlateObj Plate(int stageId)
	{
		return UnityEngine.Object.FindObjectsOfType<StagePlateObj>().SingleOrDefault(p => p.ID == stageId);
	}

	/// <summary>Taps the mode button if the chapter is in the other group, then the right button until the chapter shows.</summary>
	public static void ShowChapter(int groupId, int chapterId)
	{
		JALLELIX.Data.Player player = GameManager.Instance.Player;
		if (player.SelectedChapterGroup != groupId)
		{
			GameRun.Tap(GameObject.Find("ChapterControll/ModeChangeButton"));
			GameRun.StepUntil(() => player.SelectedChapterGroup == groupId && !GameManager.Instance.IsFade());
		}
		while (player.SelectedChapterID != chapterId)
		{
			int shown = player.SelectedChapterID;
			GameRun.Tap(GameObject.Find("ChapterControll/rightButton"));
			GameRun.StepUntil(() => player.SelectedChapterID != shown && !GameObject.Find("ChapterControll/touchDetect").activeSelf);
		}
	}

	/// <summary>Taps the stage's plate; runs until the helpers show, and gives their plates in the screen's order.</summary>
	static HelperPlateObj[] TapPlate(int stageId)
	{
		GameRun.Tap(Plate(stageId).gameObject);
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.HelperSelect && UnityEngine.Object.FindObjectOfType<HelperPlateObj>() != null);
		return UnityEngine.Object.FindObjectsOfType<HelperPlateObj>().OrderBy(p => p.Index).ToArray();
	}

	/// <summary>Taps the helper; runs until the party screen shows its stage.</summary>
	static void TapHelper(HelperPlateObj helper)
	{
		GameRun.Tap(helper.gameObject);
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.GroupSelect && GameObject.Find("MetaUI/PanelRoot/GroupSelectRoot/stageTitleLabel").GetComponent<UILabel>().text != string.Empty);
	}

	/// <summary>Taps the sortie on the party screen; runs until the Loading scene.</summary>
	static void TapSortie()
	{
		GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/GroupSelectRoot/SortieButton"));
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Loading);
	}

	/// <summary>From the chapters: the stage's plate, the helper of that user, the sortie; runs until the Loading scene.</summary>
	public static void Sortie(int stageId, int helperId)
	{
		TapHelper(TapPlate(stageId).First(h => h.UserID == helperId));
		TapSortie();
	}

	[Fact]
	public void TheQuestButtonShowsTheChapterGroupsAndTheOpenStagesWithTheirState()
	{
		using (GameRun run = new GameRun())
		{
			EnterChapterSelect(run, u => u.Stages[1] = (int)QuestPlayState.Clear);

			// The first group's two chapters; its first chapter's stages as the server tells them: 1 cleared, 2 new, 3 not open.
			Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<ChapterPlateObj>().Length);
			Assert.True(Plate(1).transform.Find("clearMarkObj").gameObject.activeSelf);
			Assert.False(Plate(1).transform.Find("newMarkObj").gameObject.activeSelf);
			Assert.True(Plate(2).transform.Find("newMarkObj").gameObject.activeSelf);
			Assert.Equal("The road", Plate(2).transform.Find("stageNameLabel").GetComponent<UILabel>().text);
			Assert.Equal("5", Plate(2).transform.Find("staminaParamLabel").GetComponent<UILabel>().text);
			Assert.Null(Plate(3));

			// The mode button shows the other group, the events.
			ShowChapter(2, 3);
			Assert.Null(Plate(1));
			Assert.Equal("The festival", Plate(5).transform.Find("stageNameLabel").GetComponent<UILabel>().text);
			Assert.Equal(2, GameManager.Instance.Player.SelectedChapterGroup);
		}
	}

	[Fact]
	public void AStageLeadsToTheHelpersAndThePartyAndTheBattleStartsOnTheServer()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User friend = null;
			GameServer.User user = EnterChapterSelect(run, u =>
			{
				friend = run.Server.Store.Create("Friend", DateTime.Now);
				u.Friends.Add(friend.Id);
				friend.Friends.Add(u.Id);
			});
			// The friend's leader first, then the guests of the server in a random order.
			HelperPlateObj[] helpers = TapPlate(1);
			Assert.Equal(new[] { friend.Id, 1, 2 }, helpers.Take(1).Concat(helpers.Skip(1).OrderBy(h => h.UserID)).Select(h => h.UserID));
			Assert.Equal("Friend", helpers[0].transform.Find("nameLabel").GetComponent<UILabel>().text);
			Assert.True(helpers[0].transform.Find("friendIconObj").gameObject.activeSelf);
			Assert.False(helpers[1].transform.Find("friendIconObj").gameObject.activeSelf);
			TapHelper(helpers[0]);

			// The party: the stage's name, the helper, the first deck; the sortie starts the battle on the server.
			Assert.Equal("First steps", GameObject.Find("MetaUI/PanelRoot/GroupSelectRoot/stageTitleLabel").GetComponent<UILabel>().text);
			Assert.Equal("Friend", GameObject.Find("MetaUI/PanelRoot/GroupSelectRoot/HelperPlate/nameLabel").GetComponent<UILabel>().text);
			Assert.Equal("Aoi", GameObject.Find("SelectDeckController/ScrollView/Deck1").GetComponentsInChildren<SmallCardObject>().First(c => c.name == "Deck/SmallCard0").transform.Find("LabelBase/CardNameLabel").GetComponent<UILabel>().text);
			// Loading with the battle's loader, then the battle's scene: the frames stop as soon as it is active.
			TapSortie();
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Battle);
			Assert.Equal(1, SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleStartData.stage_id);
			Assert.Equal(1, user.Battle.StageId);
			Assert.Equal(1, user.Battle.DeckNo);
			Assert.Equal(friend.Id, user.Battle.Helper.user_id);
			Assert.Equal(new[] { 1001, 1002, 1003, 1004, 1001 }, user.Battle.Start.cards.Select(c => c.card.card_id));
			// The stage's 3 stamina points are spent: full again 3 intervals of 300 seconds later.
			Assert.Equal(run.Server.Clock().AddSeconds(3 * 300), user.StaminaFull);
			Assert.Equal(17, SingletonMonoBehaviour<GameManager>.Instance.Player.Stamina);
		}
	}

	[Fact]
	public void WithTooLittleStaminaAStageStartsNothingAndTheDialogLeadsToTheShop()
	{
		using (GameRun run = new GameRun())
		{
			// 2 points left (18 intervals until full); the first stage costs 3.
			GameServer.User user = EnterChapterSelect(run, u => u.StaminaFull = run.Server.Clock().AddSeconds(18 * 300));
			DateTime full = user.StaminaFull;
			GameRun.Tap(Plate(1).gameObject);
			Assert.Equal("Battle retire dialog content (3)", TapDialog(DialogManager.DIALOG_RESULT.NO));
			Assert.Equal(SceneName.ChapterSelect, GameRun.ActiveScene);
			GameRun.Tap(Plate(1).gameObject);
			TapDialog(DialogManager.DIALOG_RESULT.YES);
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Shop);
			Assert.Null(user.Battle);
			Assert.Equal(full, user.StaminaFull);
		}
	}

	[Fact]
	public void TheBackButtonsLeadFromThePartyToTheHelpersAndToTheChapters()
	{
		using (GameRun run = new GameRun())
		{
			EnterChapterSelect(run);
			TapHelper(TapPlate(1)[0]);
			CardTests.WaitForInput();
			GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/GroupSelectRoot/backButton"));
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.HelperSelect && UnityEngine.Object.FindObjectOfType<HelperPlateObj>() != null && !GameManager.Instance.IsFade());
			GameRun.Tap(GameObject.Find("HelperSelectControll/backButton"));
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.ChapterSelect && Plate(1) != null);
		}
	}

	[Fact]
	public void AStoryStageGoesToItsEpisodeBeforeTheBattleAndItsSkipButtonLeadsThere()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = EnterChapterSelect(run, u => u.Stages[1] = u.Stages[2] = u.Stages[3] = (int)QuestPlayState.Clear);
			// The second chapter's stage has an opening story.
			ShowChapter(1, 2);
			Sortie(4, 1);
			Assert.Equal(SceneName.Episode, GameManager.Instance.LoadingNextSceneName);
			Assert.Equal(4, user.Battle.StageId);
			// Its story, the server's script MainStory001, plays under the stage's number and title; its skip button ends
			// it, and Loading goes on to the stage's battle.
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Episode, 5000);
			Assert.Equal("Aoi: Monsters at the gate! Are you ready?", AdventureTests.Read());
			Transform title = GameRun.WaitFor<ScenarioScriptsAdventure>().UIController.InsertTitle.transform.Find("InsertTitle(Clone)");
			Assert.Equal(new[] { "2-1", "The prologue" }, new[] { "EpisodenumberLabel", "EpisodeTitleLabel" }.Select(l => title.Find(l).GetComponent<UILabel>().text));
			GameRun.Tap(GameObject.Find("SkipButton"));
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Battle, 5000);
			Assert.Equal(4, SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleStartData.stage_id);
		}
	}
}
