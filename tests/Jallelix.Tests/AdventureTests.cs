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
	static string Read()
	{
		GameObject prompt = Part(AdventureObjectName.Message_Prompt);
		GameRun.StepUntil(() => prompt.activeSelf);
		string said = Text(AdventureObjectName.Name_Text) + ": " + Text(AdventureObjectName.Message_Text).TrimEnd('\n');
		GameRun.Tap(Part(AdventureObjectName.BG_Image));
		GameRun.StepUntil(() => !prompt.activeSelf);
		return said;
	}

	/// <summary>Waits for the choices to come in and the script to wait for one, and taps the one that reads so.</summary>
	static void Choose(string choice)
	{
		GameObject text = null;
		GameRun.StepUntil(() => (text = FindChoice(choice)) != null);
		for (int i = 0; i < 5; i++)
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
	static void Stroke(string part)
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
			Assert.Equal("Aoi: Will you help us?", Read());
			// The choice taken sets the variable that the branch table reads: this one leads to Aoi sulking.
			Choose("Not_now...");
			Assert.Equal("Aoi: Oh... I will ask again later.", Read());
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
}
