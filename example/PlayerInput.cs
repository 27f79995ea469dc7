// The player's part for the start example and the tests: taps delivered as NGUI's camera delivers them, and frames run
// until the game shows what the player waits for.
using System;
using System.Linq;
using System.Threading;
using JALLELIX;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PlayerInput
{
	public static string ActiveScene
	{
		get { return SceneManager.GetActiveScene().name; }
	}

	/// <summary>Runs frames until the condition holds or the frame limit passes; tells whether it held. Each frame lets a
	/// millisecond pass, so the server answers within the game's time-outs, which count frame time.</summary>
	public static bool StepUntil(Func<bool> condition, int maxFrames = 3000)
	{
		for (int i = 0; i < maxFrames && !condition(); i++)
		{
			EngineHost.Step();
			Thread.Sleep(1);
		}
		return condition();
	}

	/// <summary>A tap on a button (press, release, click), once the button takes taps; a button not shown gets none.</summary>
	public static void Tap(GameObject button)
	{
		NGUIButtonBase buttonBase = button.GetComponent<NGUIButtonBase>();
		StepUntil(() => buttonBase == null || buttonBase.Enable);
		button.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		button.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>A drag on a widget as NGUI's camera delivers it, the finger staying over the widget: press, drag start, the
	/// finger moved by the given amount over the frames (one move a frame), and on release drag out (to the widget under
	/// the finger), drag end and release; with a condition, the finger is held still until it holds.</summary>
	public static void Drag(GameObject widget, Vector2 by, int frames = 10, Func<bool> letGo = null)
	{
		UICamera.currentTouch.current = widget;
		widget.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		EngineHost.Step();
		widget.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
		for (int i = 0; i < frames; i++)
		{
			widget.SendMessage("OnDrag", by / frames, SendMessageOptions.DontRequireReceiver);
			EngineHost.Step();
		}
		if (letGo != null)
		{
			StepUntil(letGo);
		}
		widget.SendMessage("OnDragOut", widget, SendMessageOptions.DontRequireReceiver);
		widget.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
		widget.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>Runs frames until an object of the type is there, and gives it (null past the frame limit).</summary>
	public static T WaitFor<T>() where T : UnityEngine.Object
	{
		StepUntil(() => UnityEngine.Object.FindObjectOfType<T>() != null);
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	/// <summary>Runs frames until the title takes taps.</summary>
	public static bool WaitForTitle()
	{
		// The title logo's tween starts when the title takes taps.
		return StepUntil(() => ActiveScene == SceneName.Title) && StepUntil(() => GameObject.Find("tweenScale").GetComponent<TweenScale>().enabled);
	}

	/// <summary>Runs frames until the title takes taps, and taps to start.</summary>
	public static void TapToStart()
	{
		WaitForTitle();
		Tap(GameObject.Find("TapToStart"));
	}

	/// <summary>On a device with no account: accepts the user policy, enters the name and confirms it; false when the game asks no confirmation of the name.</summary>
	public static bool CreateUser(string name)
	{
		TapToStart();
		Tap(WaitFor<UserPolicyDialog>().transform.Find("OkButton").gameObject);
		InputNameDialog input = WaitFor<InputNameDialog>();
		input.InputText = name;
		Tap(input.transform.Find("OkButton1").gameObject);
		Func<DialogButton> yes = () => UnityEngine.Object.FindObjectsOfType<DialogButton>().FirstOrDefault(b => b.Result == DialogManager.DIALOG_RESULT.YES);
		if (!StepUntil(() => yes() != null))
		{
			return false;
		}
		Tap(yes().gameObject);
		return true;
	}
}
