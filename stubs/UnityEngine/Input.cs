// Stand-in for the Unity engine's Input, Touch, Screen and SystemInfo: a fixed portrait phone with no mouse and no touches unless a host feeds them (Input.SetTouches).
using System;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public struct Touch
	{
		public Vector2 position { get; set; }

		public Vector2 deltaPosition { get; set; }

		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] s_Touches = new Touch[0];

		/// <summary>The host hands in the touches of the frames to come (none to lift every finger).</summary>
		public static void SetTouches(params Touch[] touches)
		{
			s_Touches = (Touch[])(touches ?? new Touch[0]).Clone();
		}

		public static bool multiTouchEnabled { get; set; } = true;

		/// <summary>With multi-touch off, only the first finger is seen.</summary>
		public static Touch[] touches
		{
			get { return multiTouchEnabled || s_Touches.Length <= 1 ? (Touch[])s_Touches.Clone() : new[] { s_Touches[0] }; }
		}

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		/// <summary>A phone has no mouse: it stays at the origin and no button is pressed.</summary>
		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return 1080; }
		}

		public static int height
		{
			get { return 1920; }
		}
	}

	public static class SystemInfo
	{
		public static string operatingSystem
		{
			get { return "Android OS (engine stand-in on " + Environment.OSVersion.Platform + ")"; }
		}

		public static string deviceModel
		{
			get { return "Stand-in Android phone"; }
		}
	}
}
