using System;
using System.IO;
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

	public static string ActiveScene
	{
		get { return SceneManager.GetActiveScene().name; }
	}

	/// <summary>Runs frames until the condition holds; fails the test past the frame limit.</summary>
	public static void StepUntil(Func<bool> condition, int maxFrames = 2000)
	{
		Assert.True(EngineHost.StepUntil(condition, maxFrames), "the condition did not hold within " + maxFrames + " frames (scene " + ActiveScene + ")");
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Server.Dispose();
		Directory.Delete(DataRoot, true);
	}
}
