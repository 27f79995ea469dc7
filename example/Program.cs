// The start example: starts the server stand-in on 127.0.0.1, boots the game and runs frames until the title shows, and
// with a user name given, creates that user on the title and runs until the game has logged in and reached the next
// scene, or a frame limit passes; it prints what the game logs and each scene change.
// Usage: dotnet run --project example -- [user name] [frame limit]
using System;
using System.IO;
using JALLELIX;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string userName = args.Length > 0 ? args[0] : null;
		int frames = args.Length > 1 ? int.Parse(args[1]) : 3000;
		using (GameServer.Server server = new GameServer.Server(GameServer.Server.FreePort()))
		{
			server.Start();
			Environment.SetEnvironmentVariable("JALLELIX_SERVER", server.Url.TrimEnd('/'));
			string dataRoot = Path.Combine(Path.GetTempPath(), "jallelix-example-" + Guid.NewGuid().ToString("N"));
			GameBoot.Start(dataRoot);
			string scene = null;
			Func<string, bool> reached = name =>
			{
				if (PlayerInput.ActiveScene != scene && PlayerInput.ActiveScene != string.Empty)
				{
					scene = PlayerInput.ActiveScene;
					Console.WriteLine("[Example] frame " + Time.frameCount + ": scene " + scene);
				}
				return scene == name;
			};
			bool done = PlayerInput.StepUntil(() => reached(SceneName.Title), frames);
			if (done && userName != null)
			{
				done = PlayerInput.CreateUser(userName);
				Console.WriteLine(done ? "[Example] created the user " + userName + " on the title" : "[Example] the game did not take the name '" + userName + "'");
				done = done && PlayerInput.StepUntil(() => reached(SceneName.Download), frames);
				Console.WriteLine(done ? "[Example] logged in as " + server.Store.Find(LocalSave.GetString(LocalSaveKey.UUID)).Name : "[Example] not logged in");
			}
			EngineHost.Reset();
			Directory.Delete(dataRoot, true);
			return done ? 0 : 1;
		}
	}
}
