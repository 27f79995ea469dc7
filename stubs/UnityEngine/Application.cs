// Stand-in for the Unity engine's Application, Time and Debug: an Android player whose data folders lie in the run's folder
// and whose streaming assets ship beside the program,
// a clock that advances with the host's frames, and logs to the console.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		WindowsWebPlayer = 5,
		IPhonePlayer = 8,
		Android = 11,
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4,
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		static string s_DataRoot;

		/// <summary>The folder that holds the run's data, persistent and cache folders; the host may set it (UNITY_DATA_ROOT), else a folder under the working directory.</summary>
		public static string dataRoot
		{
			get { return s_DataRoot ?? (s_DataRoot = Environment.GetEnvironmentVariable("UNITY_DATA_ROOT") ?? Path.GetFullPath("unity-data")); }
			set { s_DataRoot = value; }
		}

		static string Folder(string name)
		{
			string path = Path.Combine(dataRoot, name);
			Directory.CreateDirectory(path);
			return path;
		}

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static string dataPath
		{
			get { return Folder("data"); }
		}

		/// <summary>The folder of files that ship with the player (on a phone, inside the package): the StreamingAssets
		/// folder beside the running program, where the game's streaming assets are copied; read only.</summary>
		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}

		public static string persistentDataPath
		{
			get { return Folder("persistent"); }
		}

		public static string temporaryCachePath
		{
			get { return Folder("cache"); }
		}

		public static bool isShowingSplashScreen
		{
			get { return false; }
		}

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>The last URL the game asked to open; nothing is opened.</summary>
		public static string openedURL { get; private set; }

		public static void OpenURL(string url)
		{
			openedURL = url;
			Debug.Log("Application.OpenURL: " + url);
		}

		internal static void Log(string condition, string stackTrace, LogType type)
		{
			Console.WriteLine("[" + type + "] " + condition + (type == LogType.Exception ? "\n" + stackTrace : string.Empty));
			logMessageReceived?.Invoke(condition, stackTrace, type);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; set; } = 1f / 60f;

		public static float timeScale { get; set; } = 1f;

		public static float time { get; private set; }

		public static float unscaledTime { get; private set; }

		public static float unscaledDeltaTime
		{
			get { return deltaTime; }
		}

		public static float realtimeSinceStartup
		{
			get { return unscaledTime; }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			time += deltaTime * timeScale;
			unscaledTime += deltaTime;
		}

		internal static void Reset()
		{
			frameCount = 0;
			time = 0f;
			unscaledTime = 0f;
			timeScale = 1f;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Application.Log(Convert.ToString(message), string.Empty, LogType.Log);
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogWarning(object message)
		{
			Application.Log(Convert.ToString(message), string.Empty, LogType.Warning);
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogError(object message)
		{
			Application.Log(Convert.ToString(message), Environment.StackTrace, LogType.Error);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogException(Exception exception)
		{
			Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
		}

		public static void Assert(bool condition, object message = null)
		{
			if (!condition)
			{
				Application.Log("Assertion failed " + message, Environment.StackTrace, LogType.Assert);
			}
		}

	}
}
