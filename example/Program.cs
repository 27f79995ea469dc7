// The start example: starts the server stand-in on 127.0.0.1, boots the game, and with a user name given, creates
// that user on the title and logs in; it prints what the game logs and each scene change.
// Usage: dotnet run --project example -- [user name] [frames]
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string userName = args.Length > 0 ? args[0] : null;
		int frames = args.Length > 1 ? int.Parse(args[1]) : 1200;
		using (GameServer.Server server = new GameServer.Server(GameServer.Server.FreePort()))
		{
			server.Start();
			Environment.SetEnvironmentVariable("JALLELIX_SERVER", server.Url.TrimEnd('/'));
			string dataRoot = Path.Combine(Path.GetTempPath(), "jallelix-example-" + Guid.NewGuid().ToString("N"));
			GameBoot.Start(dataRoot);
			string scene = null;
			Func<bool> showScene = () =>
			{
				if (PlayerInput.ActiveScene != scene && PlayerInput.ActiveScene != string.Empty)
				{
					scene = PlayerInput.ActiveScene;
					Console.WriteLine("[Example] frame " + Time.frameCount + ": scene " + scene);
				}
				return false;
			};
			if (userName != null)
			{
				PlayerInput.StepUntil(() => showScene() || PlayerInput.ActiveScene == SceneName.Title);
				PlayerInput.CreateUser(userName);
				Console.WriteLine("[Example] created the user " + userName + " on the title");
			}
			PlayerInput.StepUntil(showScene, frames);
			Directory.Delete(dataRoot, true);
		}
		return 0;
	}
}
