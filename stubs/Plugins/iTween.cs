// Stand-in for the iTween plug-in: each tween is an iTween component on its target that moves it with the engine's frames (real easing) and calls its callbacks by method name.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutCubic,
		easeInOutCubic,
		easeInQuart,
		easeOutQuart,
		easeOutQuint,
		easeInOutSine,
		easeInCirc,
		easeOutCirc,
		easeOutExpo,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeOutElastic,
	}

	public enum LoopType
	{
		none,
		pingPong,
	}

	// What the game may change on a running tween (PowerGaugeControll sets both while it runs): its length in seconds and its loop.
	public float time;
	public LoopType loopType;

	string type;
	string tweenName;
	Dictionary<string, object> args;
	Func<float, object> valueAt;
	Action<object> apply;
	float elapsed;
	bool reverse;
	bool stopped;
	EaseType easeType;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Move(target, args, false);
	}

	public static void MoveFrom(GameObject target, Hashtable args)
	{
		Move(target, args, true);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Scale(target, args, false);
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Scale(target, args, true);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		if (args == null)
		{
			return;
		}
		Dictionary<string, object> a = Clean(args);
		object from = a["from"];
		object to = a["to"];
		iTween tween = Launch(target, "value", a);
		if (from is Vector3)
		{
			Vector3 v0 = (Vector3)from;
			Vector3 v1 = (Vector3)to;
			tween.valueAt = e => v0 + (v1 - v0) * e;
		}
		else
		{
			// Numbers: an int pair gives int values (rounded), any other number gives floats.
			float f0 = Convert.ToSingle(from);
			float f1 = Convert.ToSingle(to);
			bool ints = from is int && to is int;
			tween.valueAt = e => ints ? (object)(int)Math.Round(f0 + (f1 - f0) * e) : f0 + (f1 - f0) * e;
		}
		tween.apply = v => tween.CallBack("onupdate", v);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Dispose();
		}
	}

	public static void Stop(GameObject target, string type)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (tween.type == type)
			{
				tween.Dispose();
			}
		}
	}

	// A tween's name is its "name" argument, or its kind ("move", "scale", "value") when it has none,
	// so StopByName(target, "scale") stops the scale tweens, as the game's callers expect.
	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (tween.tweenName == name)
			{
				tween.Dispose();
			}
		}
	}

	static void Move(GameObject target, Hashtable args, bool from)
	{
		if (args == null)
		{
			return;
		}
		Dictionary<string, object> a = Clean(args);
		Transform t = target.transform;
		bool local = a.ContainsKey("islocal") && (bool)a["islocal"];
		Vector3 current = local ? t.localPosition : t.position;
		Vector3 given = Given(a, "position", current);
		iTween tween = Launch(target, "move", a);
		tween.Between(from ? given : current, from ? current : given, v =>
		{
			if (local)
			{
				t.localPosition = (Vector3)v;
			}
			else
			{
				t.position = (Vector3)v;
			}
		});
	}

	static void Scale(GameObject target, Hashtable args, bool from)
	{
		if (args == null)
		{
			return;
		}
		Dictionary<string, object> a = Clean(args);
		Transform t = target.transform;
		Vector3 current = t.localScale;
		Vector3 given = Given(a, "scale", current);
		iTween tween = Launch(target, "scale", a);
		tween.Between(from ? given : current, from ? current : given, v => t.localScale = (Vector3)v);
	}

	// The vector named by key, else the current one with the x, y and z given replacing its parts.
	static Vector3 Given(Dictionary<string, object> a, string key, Vector3 current)
	{
		if (a.ContainsKey(key))
		{
			return (Vector3)a[key];
		}
		if (a.ContainsKey("x"))
		{
			current.x = Convert.ToSingle(a["x"]);
		}
		if (a.ContainsKey("y"))
		{
			current.y = Convert.ToSingle(a["y"]);
		}
		if (a.ContainsKey("z"))
		{
			current.z = Convert.ToSingle(a["z"]);
		}
		return current;
	}

	// Keys are read without regard to case ("isLocal", "easeType", "onUpdate" work too).
	static Dictionary<string, object> Clean(Hashtable args)
	{
		Dictionary<string, object> a = new Dictionary<string, object>();
		foreach (DictionaryEntry e in args)
		{
			a[e.Key.ToString().ToLowerInvariant()] = e.Value;
		}
		return a;
	}

	static iTween Launch(GameObject target, string type, Dictionary<string, object> a)
	{
		// A new move or scale tween takes over the transform from an earlier one of its kind.
		if (type != "value")
		{
			foreach (iTween old in target.GetComponents<iTween>())
			{
				if (old.type == type)
				{
					old.Dispose();
				}
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = a;
		tween.tweenName = a.ContainsKey("name") ? (string)a["name"] : type;
		// iTween's defaults: one second, easeOutExpo, no loop.
		tween.time = a.ContainsKey("time") ? Convert.ToSingle(a["time"]) : 1f;
		tween.easeType = a.ContainsKey("easetype") ? (EaseType)a["easetype"] : EaseType.easeOutExpo;
		tween.loopType = a.ContainsKey("looptype") ? (LoopType)a["looptype"] : LoopType.none;
		return tween;
	}

	void Between(Vector3 start, Vector3 end, Action<object> set)
	{
		valueAt = e => start + (end - start) * e;
		apply = set;
		// A "from" tween shows its start at once.
		apply(valueAt(0f));
	}

	void Update()
	{
		if (stopped)
		{
			return;
		}
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		apply(valueAt(Ease(easeType, reverse ? 1f - t : t)));
		if (t < 1f)
		{
			return;
		}
		if (loopType == LoopType.pingPong)
		{
			reverse = !reverse;
			elapsed = 0f;
		}
		else
		{
			Dispose();
		}
		CallBack("oncomplete", args.ContainsKey("oncompleteparams") ? args["oncompleteparams"] : null);
	}

	// Sends the named method to every component of the callback's target (the tween's own object by default).
	void CallBack(string key, object value)
	{
		object method;
		if (!args.TryGetValue(key, out method) || method == null)
		{
			return;
		}
		object target;
		if (!args.TryGetValue(key + "target", out target) || target == null)
		{
			target = gameObject;
		}
		((GameObject)target).SendMessage((string)method, value, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		stopped = true;
		Destroy(this);
	}

	// Robert Penner's easing equations, on t from 0 to 1.
	static float Ease(EaseType ease, float t)
	{
		const float c1 = 1.70158f;
		const float c2 = c1 * 1.525f;
		const float c3 = c1 + 1f;
		float u = 1f - t;
		switch (ease)
		{
			case EaseType.easeInQuad:
				return t * t;
			case EaseType.easeOutQuad:
				return 1f - u * u;
			case EaseType.easeInOutQuad:
				return t < 0.5f ? 2f * t * t : 1f - 2f * u * u;
			case EaseType.easeInCubic:
				return t * t * t;
			case EaseType.easeOutCubic:
				return 1f - u * u * u;
			case EaseType.easeInOutCubic:
				return t < 0.5f ? 4f * t * t * t : 1f - 4f * u * u * u;
			case EaseType.easeInQuart:
				return t * t * t * t;
			case EaseType.easeOutQuart:
				return 1f - u * u * u * u;
			case EaseType.easeOutQuint:
				return 1f - u * u * u * u * u;
			case EaseType.easeInOutSine:
				return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
			case EaseType.easeInCirc:
				return 1f - Mathf.Sqrt(1f - t * t);
			case EaseType.easeOutCirc:
				return Mathf.Sqrt(1f - u * u);
			case EaseType.easeOutExpo:
				return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInBack:
				return c3 * t * t * t - c1 * t * t;
			case EaseType.easeOutBack:
				return 1f - c3 * u * u * u + c1 * u * u;
			case EaseType.easeInOutBack:
				return t < 0.5f
					? 2f * t * t * ((c2 + 1f) * 2f * t - c2)
					: 1f - 2f * u * u * ((c2 + 1f) * 2f * u - c2);
			case EaseType.easeOutElastic:
				return t <= 0f || t >= 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
			default:
				return t;
		}
	}
}
