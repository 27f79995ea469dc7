using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JALLELIX;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A run of the game as the start example boots it, with the server stand-in on 127.0.0.1 and its own data folder.</summary>
public sealed class GameRun : IDisposable
{
	public readonly GameServer.Server Server;
	/// <summary>The data folder of the device the game runs on now; each device has its own.</summary>
	public string DataRoot { get; private set; }
	readonly List<string> devices = new List<string>();
	/// <summary>The exceptions that the engine stand-in logged during the run (a behaviour's message or a coroutine threw).</summary>
	public readonly List<string> Exceptions = new List<string>();

	public GameRun()
	{
		Application.logMessageReceived += OnLog;
		Server = new GameServer.Server(GameServer.Server.FreePort());
		Server.Start();
		Environment.SetEnvironmentVariable("JALLELIX_SERVER", Server.Url.TrimEnd('/'));
		NewDevice();
	}

	/// <summary>Starts the game on a new device (a fresh data folder) against the same server. The folders are the same in
	/// every run of a test process, emptied first, as the game keeps some paths once it has read them.</summary>
	public void NewDevice()
	{
		DataRoot = Path.Combine(Path.GetTempPath(), "jallelix-test-" + Environment.ProcessId + "-" + (devices.Count + 1));
		if (Directory.Exists(DataRoot))
		{
			Directory.Delete(DataRoot, true);
		}
		devices.Add(DataRoot);
		GameBoot.Start(DataRoot);
	}

	/// <summary>Starts the game again on the same device, or on a device used before (its saved data stays), and the same server.</summary>
	public void Restart(string device = null)
	{
		DataRoot = device ?? DataRoot;
		GameBoot.Start(DataRoot);
	}

	/// <summary>Creates a user on the title and runs the Download scene; meanwhile the server knows the user as one who
	/// has played the opening and the battle tutorial, so that UpdateUser leads home. Runs until the home shows the
	/// home tutorial.</summary>
	public GameServer.User ReachHome(Action<GameServer.User> before = null)
	{
		PlayerInput.CreateUser("Tester");
		StepUntil(() => ActiveScene == SceneName.Download);
		GameServer.User user = Server.Store.Find(LocalSave.GetString(LocalSaveKey.UUID));
		TutorialManager tutorials = SingletonMonoBehaviour<TutorialManager>.Instance;
		user.Tutorials.AddRange(new[] { "opening", Battle.TutorialEndName, "battle01", "battle02", "battle03" }.Select(tutorials.GetTutorialID));
		if (before != null)
		{
			before(user);
		}
		StepUntil(() => ActiveScene == SceneName.HomeTop, 10000);
		WaitFor<TutorialDialog>();
		return user;
	}

	/// <summary>A new user at home, its start-up done (the day's login bonus taken before, the server's clock held still);
	/// gives the user on the server.</summary>
	public GameServer.User ReachReadyHome(Action<GameServer.User> before = null)
	{
		DateTime now = DateTime.Now;
		Server.Clock = () => now;
		GameServer.User user = ReachHome(u =>
		{
			u.BonusDay = Server.GameDate(now);
			if (before != null)
			{
				before(u);
			}
		});
		Tap(WaitFor<TutorialDialog>().transform.Find("okButton").gameObject);
		StepUntil(() => GameObject.Find("MetaUI/PanelRoot/FlavorBG") != null && GameObject.Find("MetaUI/PanelRoot/FlavorBG").activeSelf);
		return user;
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
		Assert.True(PlayerInput.WaitForTitle(), "the title did not take taps (scene " + ActiveScene + ")");
	}

	public static string ActiveScene
	{
		get { return PlayerInput.ActiveScene; }
	}

	/// <summary>Runs frames until the condition holds; fails the test past the frame limit.</summary>
	public static void StepUntil(Func<bool> condition, int maxFrames = 3000)
	{
		Assert.True(PlayerInput.StepUntil(condition, maxFrames), "the condition did not hold within " + maxFrames + " frames (scene " + ActiveScene + ")");
	}

	public static void Tap(GameObject button)
	{
		PlayerInput.Tap(button);
	}

	/// <summary>Runs frames until an object of the type is there, and gives it.</summary>
	public static T WaitFor<T>() where T : UnityEngine.Object
	{
		T found = PlayerInput.WaitFor<T>();
		Assert.True(found != null, "no " + typeof(T).Name + " appeared (scene " + ActiveScene + ")");
		return found;
	}

	void OnLog(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Exception)
		{
			Exceptions.Add(condition + "\n" + stackTrace);
		}
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Application.logMessageReceived -= OnLog;
		Server.Dispose();
		// A download the game left under way writes to the device's cache when it ends.
		System.Threading.SpinWait.SpinUntil(() => !EngineHost.Transferring, 10000);
		foreach (string device in devices)
		{
			if (Directory.Exists(device))
			{
				Directory.Delete(device, true);
			}
		}
		Assert.True(Exceptions.Count == 0, "the game logged exceptions:\n" + string.Join("\n", Exceptions));
	}
}
