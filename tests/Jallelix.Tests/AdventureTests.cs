using System.Collections.Generic;
using JALLELIX;
using UnityEngine;
using Xunit;

/// <summary>The adventure job: scripts from the server's bundles played by the game's script engine in the Episode scene.</summary>
public class AdventureTests
{
	static GameObject Part(int id)
	{
		return Object.FindObjectOfType<ScenarioScriptsAdventure>().Objects.GetValue(id);
	}

	static string Text(int id)
	{
		return Part(id).GetComponent<UILabel>().text;
	}

	/// <summary>Waits until the message is shown whole and the script waits for the player; gives the speaker and the
	/// text, and taps the screen to go on.</summary>
	internal static string Read()
	{
		GameObject prompt = Part(AdventureObjectName.Message_Prompt);
		GameRun.StepUntil(() => prompt.activeSelf);
		string said = Text(AdventureObjectName.Name_Text) + ": " + Text(AdventureObjectName.Message_Text).TrimEnd('\n');
		GameRun.Tap(Part(AdventureObjectName.BG_Image));
		GameRun.StepUntil(() => !prompt.activeSelf);
		return said;
	}

	/// <summary>A parameter of the Live2D model shown, as it is drawn.</summary>
	static float Live2DParam(string id)
	{
		Live2DModel model = SingletonMonoBehaviour<Live2DModelController>.Instance.CurrentLive2D;
		object drawn = typeof(Live2DModel).GetField("live2DModel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(model);
		return ((live2d.Live2DModelUnity)drawn).getParamFloat(id);
	}

	/// <summary>Waits for the choices to come in and the script to wait for one, and taps the one that reads so.</summary>
	internal static void Choose(string choice)
	{
		GameObject text = null;
		GameRun.StepUntil(() => (text = FindChoice(choice)) != null);
		// The choices slide in for up to 0.55 s; the script takes a touch once the last has arrived.
		for (int i = 0; i < 40; i++)
		{
			EngineHost.Step();
		}
		GameRun.Tap(text);
	}

	static GameObject FindChoice(string choice)
	{
		for (int i = 0; i < 4; i++)
		{
			GameObject panel = Part(AdventureObjectName.Select1 + i * 100);
			if (panel.activeInHierarchy && Text(AdventureObjectName.Select1_Text + i * 100) == choice && Mathf.Abs(panel.transform.localPosition.x) < 2f)
			{
				return Part(AdventureObjectName.Select1_Text + i * 100);
			}
		}
		return null;
	}

	/// <summary>Once the touch prompt shows, strokes the character's hit area of the part (pressed, dragged a frame at a
	/// time, released) until the script has left the touch scene.</summary>
	internal static void Stroke(string part)
	{
		ScenarioScriptsAdventure engine = Object.FindObjectOfType<ScenarioScriptsAdventure>();
		GameObject area = null;
		GameRun.StepUntil(() => engine.UIController.Prompt.gameObject.activeInHierarchy && (area = GameObject.Find("HitArea." + part)) != null && area.GetComponent<NGUIButtonBase>().Enable);
		for (int i = 0; i < 5; i++)
		{
			EngineHost.Step();
		}
		area.SendMessage("OnPress", true);
		area.SendMessage("OnDragStart");
		GameRun.StepUntil(() =>
		{
			area.SendMessage("OnDrag", new Vector2(4f, 0f));
			return !area.GetComponent<NGUIButtonBase>().Enable;
		});
		area.SendMessage("OnDragEnd");
		area.SendMessage("OnPress", false);
	}

	[Fact]
	public void NewUserPlaysTheOpeningThenGoesToTheBattleTutorial()
	{
		using (GameRun run = new GameRun())
		{
			// UpdateUser sends a new user to the opening, which the Loading scene loads from the server's bundle "opening".
			PlayerInput.CreateUser("Tester");
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Episode, 20000);
			Assert.Equal("Aoi: Welcome to the town!\nI am Aoi.", Read());
			// The background, the place's post and Aoi's Live2D model (costume 101, the bundle live2d_0101) have come in.
			Assert.Equal("bg01_1", Part(AdventureObjectName.BG_Image).GetComponent<UI2DSprite>().sprite2D.name);
			Assert.Equal("Station_square", Text(AdventureObjectName.Location_Text));
			Live2DModel aoi = SingletonMonoBehaviour<Live2DModelController>.Instance.CurrentLive2D;
			Assert.Same(Part(AdventureObjectName.Chr_Live2D_1_Image), aoi.DispleyObject);
			// Her faces and motions, as the model's parameters show them: the usual face (0101_exp_00), then a wave
			// ("bye") with a smile (0101_exp_01).
			Assert.Equal(1f, Live2DParam("PARAM_EYE_L_OPEN"));
			Assert.Equal("Aoi: Will you help us?", Read());
			Assert.Equal(1f, Live2DParam("PARAM_ARM_L"));
			Assert.Equal(1f, Live2DParam("PARAM_MOUTH_FORM"));
			// The choice taken sets the variable that the branch table reads: this one leads to Aoi sulking (0101_exp_04).
			Choose("Not_now...");
			Assert.Equal("Aoi: Oh... I will ask again later.", Read());
			Assert.Equal(-1f, Live2DParam("PARAM_MOUTH_FORM"));
			Assert.Equal("Aoi: Pat my head, if you like.", Read());
			// The touch scene waits for a stroke on the head's hit area (Episode/HitAreaNGUI on Aoi's image).
			Stroke("HEAD");
			Assert.Equal("Aoi: Ehehe. Now, to the training ground!", Read());
			// The end: the server records the opening, and the game goes to the battle tutorial (whose scene is not run here).
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.BattleTutorialStart, 3000);
			GameServer.User user = run.Server.Store.Find(LocalSave.GetString(LocalSaveKey.UUID));
			Assert.Contains(SingletonMonoBehaviour<TutorialManager>.Instance.GetTutorialID("opening"), user.Tutorials);
		}
	}

	/// <summary>Taps the button of the open dialog that gives this result; gives the dialog's text.</summary>
	static string TapDialog(DialogManager.DIALOG_RESULT result)
	{
		DialogManager.DialogInfo info = null;
		DialogButton button = null;
		GameRun.StepUntil(() =>
		{
			info = SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo();
			DialogBase dialog = info != null && info.DialogObject != null ? info.DialogObject.GetComponent<DialogBase>() : null;
			button = dialog == null || dialog.IsFinished ? null : System.Linq.Enumerable.FirstOrDefault(dialog.GetComponentsInChildren<DialogButton>(), b => b.Result == result);
			return button != null;
		});
		GameRun.Tap(button.gameObject);
		GameRun.StepUntil(() => SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo() != info);
		return info.Body;
	}

	/// <summary>From the ready home, the episode button, then the menu's episode button: runs until the plate of the
	/// episode shows, and taps it.</summary>
	static void TapEpisodePlate(int episodeId)
	{
		GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/EpisodeButton"));
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.EpisodeSelect && GameObject.Find("EpisodeMenu") != null && !SingletonMonoBehaviour<GameManager>.Instance.IsFade());
		GameRun.Tap(GameObject.Find("EpisodeMenu/episodeButton"));
		EpisodePlateObj plate = null;
		GameRun.StepUntil(() => (plate = System.Linq.Enumerable.FirstOrDefault(Object.FindObjectsOfType<EpisodePlateObj>(), p => p.EpisodeID == episodeId)) != null);
		GameRun.Tap(plate.gameObject);
	}

	/// <summary>Runs until the episode plays: its insert title's animation ends and the script's tutorial page is closed.</summary>
	static InsertTitle EnterEpisode()
	{
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Episode, 5000);
		InsertTitle title = GameRun.WaitFor<ScenarioScriptsAdventure>().UIController.InsertTitle;
		GameRun.Tap(GameRun.WaitFor<TutorialDialog>().transform.Find("okButton").gameObject);
		return title;
	}

	/// <summary>Runs until the result's stamp is in; gives its name.</summary>
	static string Stamp(EpisodeResultControll result)
	{
		Transform root = result.transform.Find("stampRootObj");
		GameRun.StepUntil(() => root.childCount > 0);
		return root.GetChild(0).name;
	}

	[Fact]
	public void AnEpisodeFromTheHomeButtonToItsResultWithItsRewardKept()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = run.ReachReadyHome();
			TapEpisodePlate(11);
			Assert.Equal("Stamina consumption confirmation content (5)", TapDialog(DialogManager.DIALOG_RESULT.YES));
			// The server has started the episode for its stamina, and the game plays the episode's script, titled.
			InsertTitle title = EnterEpisode();
			Assert.Equal(11, user.EpisodeId);
			Assert.Equal(15, SingletonMonoBehaviour<GameManager>.Instance.Player.Stamina);
			Assert.Equal("Aoi episode 1", title.transform.Find("InsertTitle(Clone)/EpisodeTitleLabel").GetComponent<UILabel>().text);
			Assert.Equal("Beni: Aoi, someone came to see you.", Read());
			Assert.Equal("card_1002_1", Part(AdventureObjectName.Chr_NGUI_1_Image).GetComponent<UI2DSprite>().sprite2D.name);
			// The choice worth 30 points, which Aoi's good feeling balloon answers.
			Choose("Flowers");
			GameObject balloon = Object.FindObjectOfType<ScenarioScriptsAdventure>().UIController.transform.Find("FeelingGood").gameObject;
			GameRun.StepUntil(() => balloon.activeSelf);
			Assert.Equal("card_1001_1", Part(AdventureObjectName.Chr_NGUI_2_Image).GetComponent<UI2DSprite>().sprite2D.name);
			Assert.Equal("Aoi: Flowers! They are lovely.", Read());
			// The end: the server takes the points, the result shows what it granted.
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.EpisodeResult, 5000);
			Assert.Equal(0, user.EpisodeId);
			Assert.Equal(30, System.Linq.Enumerable.First(user.Members, m => m.member_id == 1).feeling);
			Assert.Equal(GameServer.EpisodeHandlers.Cleared, user.Episodes[11]);
			Assert.Equal(GameServer.EpisodeHandlers.New, user.Episodes[12]);
			// The result: the episode's title, and the feeling-up and the next episode opened, as reward icons.
			EpisodeResultControll result = GameRun.WaitFor<EpisodeResultControll>();
			Assert.Equal("Aoi episode 1", result.transform.Find("titleLabel").GetComponent<UILabel>().text);
			Assert.Equal(2, result.transform.Find("presentRootObj/Grid").childCount);
			// The better choice reaches the server's top score: the result is very good, and so is the stamp.
			Assert.Equal(GameServer.EpisodeHandlers.VeryGood, SingletonMonoBehaviour<GameManager>.Instance.Player.EpisodeResult.result);
			Assert.Equal("StampVeryGood(Clone)", Stamp(result));
			GameRun.StepUntil(() => result.transform.Find("nextButtonObj").gameObject.activeSelf, 5000);
			GameRun.Tap(GameObject.Find("TapScreen"));
			// Back to the episode selection, where the episode the reward opened has its plate.
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.EpisodeSelect && GameObject.Find("EpisodeMenu") != null && !SingletonMonoBehaviour<GameManager>.Instance.IsFade(), 5000);
			GameRun.Tap(GameObject.Find("EpisodeMenu/episodeButton"));
			EpisodePlateObj next = null;
			GameRun.StepUntil(() => (next = System.Linq.Enumerable.FirstOrDefault(Object.FindObjectsOfType<EpisodePlateObj>(), p => p.EpisodeID == 12)) != null);
			// Its plate leads into its script, the server's Episode0102.
			GameRun.Tap(next.gameObject);
			TapDialog(DialogManager.DIALOG_RESULT.YES);
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Episode, 5000);
			Assert.Equal("Aoi: Shall we go out today?", Read());
		}
	}

	[Fact]
	public void AnEpisodeLeftByItsHomeButtonGoesOnAfterNoAndEndsOnTheServerAfterYes()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = run.ReachReadyHome();
			TapEpisodePlate(11);
			TapDialog(DialogManager.DIALOG_RESULT.YES);
			EnterEpisode();
			GameObject prompt = Part(AdventureObjectName.Message_Prompt);
			GameObject home = Part(AdventureObjectName.Home_Button);
			GameRun.StepUntil(() => prompt.activeSelf);
			// The home button asks to retire; NO goes on at the same line.
			GameRun.Tap(home);
			Assert.Equal(JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.EPISODE_RETIRE_CONTENT), TapDialog(DialogManager.DIALOG_RESULT.NO));
			Assert.Equal("Beni: Aoi, someone came to see you.", Read());
			Choose("Cake");
			GameRun.StepUntil(() => prompt.activeSelf);
			// YES leaves the episode: the server no longer plays it, and the game is back on the episode selection.
			GameRun.Tap(home);
			TapDialog(DialogManager.DIALOG_RESULT.YES);
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.EpisodeSelect, 5000);
			Assert.Equal(0, user.EpisodeId);
			Assert.Equal(GameServer.EpisodeHandlers.Played, user.Episodes[11]);
		}
	}

	[Fact]
	public void TheServerRefusingTheStartSendsThePlayerToTheTitle()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = run.ReachReadyHome();
			TapEpisodePlate(11);
			// Meanwhile the episode is no longer open on the server: it refuses the start (1301), and nothing is taken.
			user.Episodes.Remove(11);
			TapDialog(DialogManager.DIALOG_RESULT.YES);
			Assert.Equal(JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.Message, GameServer.Err.NotOpenEpisode), TapDialog(DialogManager.DIALOG_RESULT.OK));
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Title);
			Assert.Equal(0, user.EpisodeId);
			Assert.Equal(20, SingletonMonoBehaviour<GameManager>.Instance.Player.Stamina);
		}
	}

	[Fact]
	public void AnEpisodeLeftAfterAChoiceIsTakenUpAgainFromTheHomeOnTheNextStart()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = run.ReachReadyHome();
			TapEpisodePlate(11);
			TapDialog(DialogManager.DIALOG_RESULT.YES);
			EnterEpisode();
			Read();
			// The choice (10 points) saves the place; then the game is killed.
			Choose("Cake");
			GameRun.StepUntil(() => Part(AdventureObjectName.Message_Prompt).activeSelf);
			// Aoi came in bashful (0101_exp_02).
			Assert.Equal(1f, Live2DParam("PARAM_CHEEK"));

			// The next start: the home offers to take the episode up again, and it goes on after the choice.
			run.Restart();
			GameRun.TapToStart();
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.HomeTop, 10000);
			Assert.Equal(JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.EPISODE_RESUME_CONTENT), TapDialog(DialogManager.DIALOG_RESULT.YES));
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Episode, 5000);
			Assert.Equal("Aoi: Cake! Let us share it.", Read());
			Assert.Equal("bg01_1", Part(AdventureObjectName.BG_Image).GetComponent<UI2DSprite>().sprite2D.name);
			Assert.Equal("card_1001_1", Part(AdventureObjectName.Chr_NGUI_2_Image).GetComponent<UI2DSprite>().sprite2D.name);
			// The end counts the points from before the restart.
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.EpisodeResult, 5000);
			Assert.Equal(10, System.Linq.Enumerable.First(user.Members, m => m.member_id == 1).feeling);
			Assert.Equal(GameServer.EpisodeHandlers.Cleared, user.Episodes[11]);
			// Cleared below the top score: the good stamp.
			Assert.Equal("StampGood(Clone)", Stamp(GameRun.WaitFor<EpisodeResultControll>()));
		}
	}

	[Fact]
	public void TheRightArrowOnTheEpisodeSelectionLoadsTheNextMembersModel()
	{
		using (GameRun run = new GameRun())
		{
			run.ReachReadyHome();
			GameRun.Tap(GameObject.Find("MetaUI/PanelRoot/EpisodeButton"));
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.EpisodeSelect && GameObject.Find("EpisodeMenu") != null && !SingletonMonoBehaviour<GameManager>.Instance.IsFade());
			Live2DModelController live2D = SingletonMonoBehaviour<Live2DModelController>.Instance;
			Assert.Equal("0101", live2D.CurrentLive2D.Live2DName);
			// The arrows show once the menu has slid in. The screen fades out, Beni's model (costume 102, the bundle
			// live2d_0102) loads, and the screen comes back.
			GameObject right = GameObject.Find(SceneName.EpisodeSelect).transform.Find("RightButton").gameObject;
			GameRun.StepUntil(() => right.activeInHierarchy);
			GameRun.Tap(right);
			GameRun.StepUntil(() => live2D.CurrentLive2D.Live2DName == "0102" && !SingletonMonoBehaviour<GameManager>.Instance.IsFade() && !SingletonMonoBehaviour<GameManager>.Instance.IsFadeOut());
			Assert.Equal(2, Object.FindObjectOfType<CharacterSelectControll>().SelectedMember.ID);
			Assert.Same(GameObject.Find(SceneName.EpisodeSelect).transform.Find("Live2DTexture").gameObject, live2D.CurrentLive2D.DispleyObject);
		}
	}

	[Fact]
	public void TheEpisodeTestSceneRunsIntoAPlayingEpisode()
	{
		using (GameRun run = new GameRun())
		{
			run.ReachReadyHome();
			// The debug scene plays the script chosen for the player (here as Aoi's first plate chooses it), opened by hand.
			SingletonMonoBehaviour<GameManager>.Instance.Player.SetScriptFileName(11);
			SingletonMonoBehaviour<GameManager>.Instance.LoadLevel("EpisodeTest");
			EnterEpisode();
			Assert.Equal("Beni: Aoi, someone came to see you.", Read());
		}
	}
}
