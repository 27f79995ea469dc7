// The start example: starts the server stand-in on 127.0.0.1, boots the game and runs frames, printing what it logs.
// Usage: dotnet run --project example [-- frames]
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
		using (GameServer.Server server = new GameServer.Server(GameServer.Server.FreePort()))
		{
			server.Start();
			Environment.SetEnvironmentVariable("JALLELIX_SERVER", server.Url.TrimEnd('/'));
			GameBoot.Start(Path.Combine(Path.GetTempPath(), "jallelix-example"));
			string scene = null;
			for (int i = 0; i < frames; i++)
			{
				EngineHost.Step();
				if (SceneManager.GetActiveScene().name != scene)
				{
					scene = SceneManager.GetActiveScene().name;
					Console.WriteLine("[Example] frame " + Time.frameCount + ": scene " + scene);
				}
			}
		}
		return 0;
	}
}
