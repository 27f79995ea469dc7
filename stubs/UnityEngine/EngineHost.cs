// Stand-in for the Unity engine's player loop: the host (the start example or a test) drives frames with Step();
// objects, the messages found by name, coroutines, Invoke, destroys and scene loads run here as Unity runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal class SceneData
		{
			public string name;
			public int buildIndex = -1;
			public bool isLoaded;
		}

		class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public float time;
		}

		class PendingLoad
		{
			public string name;
			public bool additive;
			public AsyncOperation operation;
		}

		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<PendingLoad> s_Loads = new List<PendingLoad>();
		static readonly Dictionary<string, Action> s_SceneBuilders = new Dictionary<string, Action>();
		static readonly List<string> s_SceneOrder = new List<string>();
		static Func<string, GameObject> s_Prefabs;
		static int s_Transfers;
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

		internal static SceneData DontDestroyScene = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
		internal static SceneData ActiveScene = new SceneData { name = string.Empty, isLoaded = true };

		/// <summary>Registers what the scene of this name holds: the builder creates its objects when the scene loads.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			if (!s_SceneOrder.Contains(name))
			{
				s_SceneOrder.Add(name);
			}
			s_SceneBuilders[name] = builder;
		}

		/// <summary>The URL with scheme, host and port replaced by JALLELIX_SERVER when it is set.</summary>
		public static string Redirect(string url)
		{
			string server = Environment.GetEnvironmentVariable("JALLELIX_SERVER");
			int scheme = url.IndexOf("://", StringComparison.Ordinal);
			if (string.IsNullOrEmpty(server) || scheme < 0)
			{
				return url;
			}
			int path = url.IndexOfAny(new[] { '/', '?', '#' }, scheme + 3);
			return server.TrimEnd('/') + (path < 0 ? string.Empty : url.Substring(path));
		}

		/// <summary>Registers what the prefabs hold: the builder makes the prefab of a Resources path (with NewPrefab), or gives null for a blank placeholder.</summary>
		public static void RegisterPrefabs(Func<string, GameObject> builder)
		{
			s_Prefabs = builder;
		}

		internal static GameObject BuildPrefab(string path)
		{
			return s_Prefabs == null ? null : s_Prefabs(path);
		}

		/// <summary>A prefab: an object outside every scene that gets no messages until it is instantiated.</summary>
		public static GameObject NewPrefab(string name)
		{
			return new GameObject(name, true);
		}

		/// <summary>A child object, part of a prefab when the parent is one.</summary>
		public static GameObject NewChild(GameObject parent, string name)
		{
			GameObject child = new GameObject(name, parent.m_IsAsset);
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		/// <summary>Destroys every object and forgets all scenes, coroutines and timers (a new run).</summary>
		public static void Reset()
		{
			// The scenes' objects go first and the kept ones last, as when the player quits.
			foreach (GameObject go in s_Objects.OrderBy(o => o.m_Scene == DontDestroyScene).ToArray())
			{
				if (go.transform.parent == null && !go.m_Destroyed)
				{
					DestroyNow(go);
				}
			}
			s_Objects.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_Loads.Clear();
			s_SceneBuilders.Clear();
			s_SceneOrder.Clear();
			s_Prefabs = null;
			ActiveScene = new SceneData { name = string.Empty, isLoaded = true };
			Resources.s_Loaded.Clear();
			PlayerPrefs.Reload();
			Input.SetTouches();
			GUI.s_Clicked = null;
			Time.Reset();
		}

		/// <summary>A transfer (an HTTP request, a file copy) that runs in real time has started; while one is under way each
		/// frame lasts its time for real, as on a device, so the game's time-outs, which count frame time, count real time.</summary>
		public static void TransferStarted()
		{
			Interlocked.Increment(ref s_Transfers);
		}

		public static void TransferEnded()
		{
			Interlocked.Decrement(ref s_Transfers);
		}

		/// <summary>Whether a transfer is still under way (its answer may still be written to the device's cache).</summary>
		public static bool Transferring
		{
			get { return Volatile.Read(ref s_Transfers) > 0; }
		}

		/// <summary>The player clicks the immediate-mode GUI button (GUI.Button) of this text: the next one drawn is pressed.</summary>
		public static void ClickGUIButton(string text)
		{
			GUI.s_Clicked = text;
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			if (Volatile.Read(ref s_Transfers) > 0)
			{
				Thread.Sleep((int)(Time.deltaTime * 1000f));
			}
			Time.Advance();
			RunStarts();
			Physics.Simulate(Time.deltaTime);
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.m_Started && mb.isActiveAndEnabled)
				{
					Send(mb, "Update");
				}
			}
			RunAnimators();
			RunInvokes();
			RunCoroutines(false);
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.m_Started && mb.isActiveAndEnabled)
				{
					Send(mb, "LateUpdate");
				}
			}
			RunCoroutines(true);
			// Each behaviour gets OnGUI once per frame here, while Unity calls it several times
			// per frame, once for each GUI event such as layout and repaint.
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.m_Started && mb.isActiveAndEnabled)
				{
					Send(mb, "OnGUI");
				}
			}
			RunDestroys();
			RunSceneLoads();
		}

		//============================== objects

		internal static void Register(GameObject go)
		{
			go.m_Scene = ActiveScene;
			s_Objects.Add(go);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			return s_Objects.Where(go => !go.m_Destroyed).ToArray();
		}

		static MonoBehaviour[] Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects.ToArray())
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c is MonoBehaviour mb && !mb.m_Destroyed)
					{
						list.Add(mb);
					}
				}
			}
			return list.ToArray();
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && c.gameObject.activeInHierarchy)
			{
				Wake(mb);
			}
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Send(mb, "Awake");
			}
			if (mb.enabled && !mb.m_EnableSent && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.m_EnableSent = true;
				Send(mb, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (mb.m_EnableSent)
			{
				mb.m_EnableSent = false;
				Send(mb, "OnDisable");
			}
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (go.m_IsAsset)
			{
				return;
			}
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb.m_Destroyed)
				{
					if (nowActive)
					{
						Wake(mb);
					}
					else
					{
						Sleep(mb);
						StopCoroutines(mb, x => true);
					}
				}
				else if (c is Animator a && nowActive && a.enabled)
				{
					a.Rewind();
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					ActiveChanged(child.gameObject, nowActive);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is Animator a && a.isActiveAndEnabled)
			{
				a.Rewind();
			}
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.m_Awoken || !mb.gameObject.activeInHierarchy)
			{
				return;
			}
			if (mb.enabled)
			{
				Wake(mb);
			}
			else
			{
				Sleep(mb);
			}
		}

		/// <summary>Animators advance their state's time after Update, as in Unity.</summary>
		static void RunAnimators()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c is Animator a && !a.m_Destroyed && a.isActiveAndEnabled)
					{
						a.Advance(Time.deltaTime * Time.timeScale);
					}
				}
			}
		}

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour mb in Behaviours())
				{
					if (mb.m_Awoken && !mb.m_Started && mb.isActiveAndEnabled)
					{
						mb.m_Started = true;
						any = true;
						Send(mb, "Start");
					}
				}
			}
		}

		//============================== messages

		static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo found;
			if (!s_Methods.TryGetValue(key, out found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					found = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
				}
				s_Methods[key] = found;
			}
			return found;
		}

		/// <summary>Sends a message by name; an exception is logged and the frame goes on.</summary>
		internal static void Send(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, 0);
			if (m == null)
			{
				return;
			}
			try
			{
				object result = m.Invoke(mb, null);
				if (result is IEnumerator routine && message == "Start")
				{
					StartCoroutine(mb, routine, null);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static void SendToAsset(Object asset, string message)
		{
			MethodInfo m = FindMethod(asset.GetType(), message, 0);
			try
			{
				m?.Invoke(asset, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		/// <summary>Calls a method by name with no argument or one; tells whether there was one.</summary>
		internal static bool Call(MonoBehaviour mb, string method, object arg)
		{
			MethodInfo m = (arg != null ? FindMethod(mb.GetType(), method, 1) : null) ?? FindMethod(mb.GetType(), method, 0) ?? FindMethod(mb.GetType(), method, 1);
			if (m == null)
			{
				return false;
			}
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static object Invoke(MonoBehaviour mb, string method, object arg)
		{
			MethodInfo m = (arg != null ? FindMethod(mb.GetType(), method, 1) : null) ?? FindMethod(mb.GetType(), method, 0);
			if (m == null)
			{
				throw new MissingMethodException(mb.GetType().Name, method);
			}
			return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
		}

		//============================== coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine, methodName);
			s_Coroutines.Add(c);
			c.Advance();
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Owner == owner && match(c))
				{
					c.m_Finished = true;
				}
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (!c.m_Finished && c.m_Owner.m_Destroyed)
				{
					c.m_Finished = true;
				}
				if (!c.m_Finished && c.Ready(endOfFrame))
				{
					c.Advance();
					ResumeWaiters(c);
				}
			}
			s_Coroutines.RemoveAll(c => c.m_Finished);
		}

		/// <summary>As in Unity, a coroutine waiting on one that has just finished goes on at once.</summary>
		static void ResumeWaiters(Coroutine done)
		{
			if (!done.m_Finished)
			{
				return;
			}
			foreach (Coroutine waiter in s_Coroutines.ToArray())
			{
				if (!waiter.m_Finished && waiter.WaitsOn(done))
				{
					waiter.Advance();
					ResumeWaiters(waiter);
				}
			}
		}

		//============================== Invoke

		internal static void AddInvoke(MonoBehaviour target, string method, float time)
		{
			s_Invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			s_Invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry i in s_Invokes.ToArray())
			{
				if (i.target.m_Destroyed)
				{
					s_Invokes.Remove(i);
					continue;
				}
				if (Time.time < i.time || !s_Invokes.Contains(i))
				{
					continue;
				}
				s_Invokes.Remove(i);
				Call(i.target, i.method, null);
			}
		}

		//============================== destroy

		internal static void QueueDestroy(Object obj, float delay)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
			{
				if (Time.time >= d.Value)
				{
					s_Destroys.Remove(d);
					if (!d.Key.m_Destroyed)
					{
						DestroyNow(d.Key);
					}
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.m_Children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.m_Components.ToArray())
				{
					DestroyComponent(c);
				}
				go.m_Destroyed = true;
				if (go.transform.parent != null)
				{
					go.transform.parent.m_Children.Remove(go.transform);
				}
				s_Objects.Remove(go);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
			}
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.m_Components.Remove(c);
			}
			else
			{
				obj.m_Destroyed = true;
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb && !mb.m_Destroyed)
			{
				Sleep(mb);
				if (mb.m_Awoken)
				{
					Send(mb, "OnDestroy");
				}
				StopCoroutines(mb, x => true);
				CancelInvoke(mb, null);
			}
			c.m_Destroyed = true;
		}

		//============================== scenes

		internal static int BuildIndex(string name)
		{
			return s_SceneOrder.IndexOf(name);
		}

		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			if (!s_SceneBuilders.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			PendingLoad load = new PendingLoad { name = name, additive = additive, operation = new AsyncOperation() };
			s_Loads.Add(load);
			return load.operation;
		}

		static void RunSceneLoads()
		{
			foreach (PendingLoad load in s_Loads.ToArray())
			{
				if (!load.operation.allowSceneActivation)
				{
					load.operation.progress = 0.9f;
					continue;
				}
				s_Loads.Remove(load);
				SceneData scene = new SceneData { name = load.name, buildIndex = BuildIndex(load.name), isLoaded = true };
				if (!load.additive)
				{
					foreach (GameObject go in s_Objects.ToArray())
					{
						if (go.transform.parent == null && go.m_Scene != DontDestroyScene && !go.m_Destroyed)
						{
							DestroyNow(go);
						}
					}
				}
				SceneData previous = ActiveScene;
				ActiveScene = scene;
				try
				{
					s_SceneBuilders[load.name]();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				if (load.additive)
				{
					ActiveScene = previous;
				}
				load.operation.progress = 1f;
				load.operation.isDone = true;
			}
		}

		//============================== Instantiate

		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(original, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopySerializedFields(pair.Key, pair.Value, map);
				}
			}
			foreach (GameObject go in map.Values.OfType<GameObject>())
			{
				go.m_IsAsset = false;
				Register(go);
			}
			copy.name = original.name + "(Clone)";
			if (copy.activeInHierarchy)
			{
				ActiveChanged(copy, true);
			}
			return copy;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name, true);
			copy.SetActive(original.activeSelf);
			copy.tag = original.tag;
			copy.layer = original.layer;
			map[original] = copy;
			map[original.transform] = copy.transform;
			Transform t = copy.transform;
			if (parent != null)
			{
				t.SetParent(parent, false);
			}
			t.localPosition = original.transform.localPosition;
			t.localRotation = original.transform.localRotation;
			t.localScale = original.transform.localScale;
			foreach (Component c in original.m_Components)
			{
				if (!(c is Transform))
				{
					Component componentCopy = (Component)Activator.CreateInstance(c.GetType(), true);
					componentCopy.m_GameObject = copy;
					copy.m_Components.Add(componentCopy);
					map[c] = componentCopy;
					if (c is Behaviour b)
					{
						((Behaviour)componentCopy).enabled = b.enabled;
					}
					CopyEngineState(c, componentCopy);
				}
			}
			foreach (Transform child in original.transform.m_Children)
			{
				CloneTree(child.gameObject, t, map);
			}
			return copy;
		}

		/// <summary>Copies what an engine component (camera, renderer, collider, animator, ...) keeps; arrays and dictionaries are copied, not shared.</summary>
		static void CopyEngineState(Component from, Component to)
		{
			for (Type t = from.GetType(); t.Assembly == typeof(Component).Assembly && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(from);
					if (value is Array array)
					{
						value = array.Clone();
					}
					else if (value is IDictionary)
					{
						value = Activator.CreateInstance(value.GetType(), value);
					}
					f.SetValue(to, value);
				}
			}
		}

		/// <summary>Copies the fields Unity serializes (public or [SerializeField]), pointing references inside the copied hierarchy at the copies.</summary>
		internal static void CopySerializedFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
			{
				f.SetValue(to, CopyValue(f.GetValue(from), map));
			}
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && !(t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t)); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized)
					{
						yield return f;
					}
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType || value.GetType().Assembly == typeof(Object).Assembly && !(value is Object))
			{
				return value;
			}
			if (value is Object o)
			{
				Object mapped;
				return map != null && map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			if (type.IsSerializable && !(value is Delegate))
			{
				object copy = Activator.CreateInstance(type, true);
				CopySerializedFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
