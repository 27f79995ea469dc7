using System;
using System.Collections.Generic;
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
	/// <summary>The data folder of the device the game runs on now; each device has its own.</summary>
	public string DataRoot { get; private set; }
	readonly List<string> devices = new List<string>();

	public GameRun()
	{
		Server = new GameServer.Server(GameServer.Server.FreePort());
		Server.Start();
		Environment.SetEnvironmentVariable("JALLELIX_SERVER", Server.Url.TrimEnd('/'));
		NewDevice();
	}

	/// <summary>Starts the game on a new device (a fresh data folder) against the same server.</summary>
	public void NewDevice()
	{
		DataRoot = Path.Combine(Path.GetTempPath(), "jallelix-test-" + Guid.NewGuid().ToString("N"));
		devices.Add(DataRoot);
		GameBoot.Start(DataRoot);
	}

	/// <summary>Starts the game again on the same device, or on a device used before (its saved data stays), and the same server.</summary>
	public void Restart(string device = null)
	{
		DataRoot = device ?? DataRoot;
		GameBoot.Start(DataRoot);
	}

	/// <summary>Runs frames until the title takes taps, and taps to start.</summary>
	public static void TapToStart()
	{
		WaitForTitle();
		Tap(GameObject.Find("TapToStart"));
	}

	/// <summary>Runs frames until the title takes taps.</summary>
	public static void WaitForTitle()
	{
		StepUntil(() => ActiveScene == SceneName.Title);
		// The title logo's tween starts when the title takes taps.
		StepUntil(() => GameObject.Find("tweenScale").GetComponent<TweenScale>().enabled);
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
		foreach (string device in devices)
		{
			if (Directory.Exists(device))
			{
				Directory.Delete(device, true);
			}
		}
	}
}
