using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using JALLELIX;
using live2d;
using UnityEngine;
using Xunit;

/// <summary>The Live2D job: an adventure script's character entrance (@live2din) and its face and motion commands, by the
/// tasks they queue, on the game's Live2DModelController; the model's files come from the costume's asset bundle, which
/// the Download scene fetched from the server stand-in.</summary>
public class Live2DTests
{
	static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	/// <summary>Runs a script task as the script engine does (ScenarioScripts.Process): a step a frame until it yields its end.</summary>
	static void Run(TaskBase task)
	{
		IEnumerator steps = task.Run();
		GameRun.StepUntil(() =>
		{
			steps.MoveNext();
			return steps.Current != null && !(steps.Current is Coroutine);
		});
	}

	[Fact]
	public void CharaInLoadsTheModelThenItsFaceIsSetAndItsMotionPlays()
	{
		using (GameRun run = new GameRun())
		{
			run.ReachHome();
			// What the episode scene holds for its characters: the controller with its camera, a character image and the script engine.
			Live2DModelController controller = new GameObject("Live2DModelController").AddComponent<Live2DModelController>();
			GameObject image = new GameObject("Live2DChara");
			image.AddComponent<UITexture>();
			image.AddComponent<ImageTexture>();
			ScenarioScripts engine = new GameObject("ScenarioScripts").AddComponent<ScenarioScripts>();
			ScenarioContext context = new ScenarioContext(engine.gameObject);
			Assert.True(live2d.Live2D.Initialized);

			// @live2din aoi 笑う: the tasks it queues, with the costume of the character it names.
			int costumeId = SingletonMonoBehaviour<GameManager>.Instance.Player.GetAdventureCostumeIDFromAlphabetName("aoi");
			Assert.Equal(101, costumeId);
			GameObject preloader = controller.PreLoad(costumeId);
			Run(new SetLive2DAsset(context, preloader, image, costumeId));
			Run(new SetExpressionLive2D(context, preloader, "_exp_01"));
			Run(new SetActive(context, preloader, true));
			Run(new SendMessage(context, preloader, "SetNotifiTarget", context.Handler));

			// The model of the bundle live2d_0101: its moc and texture in the Live2D model, drawn into the image.
			Live2DModel model = preloader.GetComponent<Live2DModel>();
			Assert.Same(model, controller.CurrentLive2D);
			Assert.Same(image, model.DispleyObject);
			Assert.Equal(2f, model.BaseWidth);
			Live2DModelUnity live2DModel = Field<Live2DModelUnity>(model, "live2DModel");
			Assert.Equal("moc", Encoding.ASCII.GetString(live2DModel.MocData, 0, 3));
			Assert.Equal(64, live2DModel.Textures[0].width);
			Assert.Same(controller.GetComponent<Camera>().targetTexture, image.GetComponent<UITexture>().mainTexture);

			// The face: the expression's parameter values, from the next frame.
			EngineHost.Step();
			Assert.Equal(1f, live2DModel.getParamFloat("PARAM_MOUTH_FORM"));
			Assert.Equal(0.5f, live2DModel.getParamFloat("PARAM_EYE_L_SMILE"));

			// @motion ガッツ: "glad", with the fades of its motion parameters, a second long (30 frames at 30 fps).
			Live2DMotion glad = Field<Dictionary<string, List<Live2DMotion>>>(model, "motions")["glad"][0];
			Assert.Equal(100, glad.getFadeIn());
			Assert.Equal(100, glad.getFadeOut());
			Assert.Equal(1000, glad.getDurationMSec());
			MotionQueueManager queue = Field<MotionQueueManager>(model, "motionManager");
			Run(new SetMotionLive2D(context, preloader, "glad"));
			Assert.True(queue.isFinished());
			EngineHost.Step();
			Assert.False(queue.isFinished());
			float start = Time.time;
			GameRun.StepUntil(() => Time.time - start >= 0.5f);
			Assert.Equal(1f, live2DModel.getParamFloat("PARAM_ARM_R"));
			Assert.InRange(live2DModel.getParamFloat("PARAM_ANGLE_X"), 14f, 16f);
			Assert.Equal(1f, live2DModel.getParamFloat("PARAM_MOUTH_FORM"));
			GameRun.StepUntil(() => queue.isFinished());
			Assert.InRange(Time.time - start, 0.999f, 1.05f);
		}
	}
}
