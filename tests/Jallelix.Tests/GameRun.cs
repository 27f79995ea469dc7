using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A run of the game as the start example boots it, with the server stand-in on 127.0.0.1 and its own data folder.</summary>
public sealed class GameRun : IDisposable
{
	public readonly GameServer.Server Server;
	public readonly string DataRoot = Path.Combine(Path.GetTempPath(), "jallelix-test-" + Guid.NewGuid().ToString("N"));

	public GameRun()
	{
		Server = new GameServer.Server(GameServer.Server.FreePort());
		Server.Start();
		Environment.SetEnvironmentVariable("JALLELIX_SERVER", Server.Url.TrimEnd('/'));
		GameBoot.Start(DataRoot);
	}

	/// <summary>Starts the game again on the same device (its saved data stays) and the same server.</summary>
	public void Restart()
	{
		GameBoot.Start(DataRoot);
	}

	/// <summary>Runs frames until the title takes taps, and taps to start.</summary>
	public static void TapToStart()
	{
		StepUntil(() => ActiveScene == SceneName.Title);
		// The title logo's tween starts when the title takes taps.
		StepUntil(() => GameObject.Find("tweenScale").GetComponent<TweenScale>().enabled);
		Tap(GameObject.Find("TapToStart"));
	}

	public static string ActiveScene
	{
		get { return SceneManager.GetActiveScene().name; }
	}

	/// <summary>Runs frames until the condition holds; fails the test past the frame limit. Each frame lets a
	/// millisecond pass, so the server stand-in answers within the game's time-outs, which count frame time.</summary>
	public static void StepUntil(Func<bool> condition, int maxFrames = 3000)
	{
		for (int i = 0; i < maxFrames && !condition(); i++)
		{
			EngineHost.Step();
			Thread.Sleep(1);
		}
		Assert.True(condition(), "the condition did not hold within " + maxFrames + " frames (scene " + ActiveScene + ")");
	}

	/// <summary>A tap on a button as NGUI's camera delivers it (press, release, click), once the button takes taps.</summary>
	public static void Tap(GameObject button)
	{
		JALLELIX.NGUIButtonBase buttonBase = button.GetComponent<JALLELIX.NGUIButtonBase>();
		StepUntil(() => buttonBase == null || buttonBase.Enable);
		button.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		button.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Runs frames until an object of the type is there, and gives it.</summary>
	public static T WaitFor<T>() where T : UnityEngine.Object
	{
		StepUntil(() => UnityEngine.Object.FindObjectOfType<T>() != null);
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Server.Dispose();
		Directory.Delete(DataRoot, true);
	}
}
