// Stand-in for the Unity engine's Resources, ScriptableObject, TextAsset and JsonUtility. Resources are files in a
// folder named Resources beside the running program (the game ships its settings assets there): a ScriptableObject is
// a .json file of its serialized fields, a TextAsset any file of that name; missing art comes back as a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineHost.SendToAsset(o, "Awake");
			EngineHost.SendToAsset(o, "OnEnable");
			return o;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		public TextAsset() : this(string.Empty)
		{
		}

		public TextAsset(string text)
		{
			m_Bytes = Encoding.UTF8.GetBytes(text);
		}

		internal TextAsset(byte[] bytes)
		{
			m_Bytes = bytes;
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(m_Bytes); }
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		/// <summary>The Resources folder beside the running program.</summary>
		public static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object cached;
			if (s_Loaded.TryGetValue(key, out cached) && cached != null)
			{
				return cached;
			}
			Object asset = LoadFile(path, systemTypeInstance);
			if (asset != null)
			{
				asset.name = Path.GetFileName(path);
				s_Loaded[key] = asset;
			}
			return asset;
		}

		static string FindFile(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(dir))
			{
				return null;
			}
			string name = Path.GetFileName(path);
			return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
		}

		static Object LoadFile(string path, Type type)
		{
			string file = FindFile(path);
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				if (file == null)
				{
					return null;
				}
				ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
				SerializedJson.Overwrite(File.ReadAllText(file), so);
				EngineHost.SendToAsset(so, "Awake");
				EngineHost.SendToAsset(so, "OnEnable");
				return so;
			}
			if (type == typeof(TextAsset))
			{
				return file == null ? null : new TextAsset(File.ReadAllBytes(file));
			}
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = EngineHost.BuildPrefab(path);
				if (prefab != null)
				{
					return type == typeof(Object) || type == typeof(GameObject) ? prefab : (Object)prefab.GetComponent(type);
				}
			}
			// A missing resource of other types gives a blank placeholder here; Unity's
			// Resources.Load gives null for any path it cannot find.
			return Placeholder(type, Path.GetFileName(path));
		}

		/// <summary>A blank stand-in for art and prefabs that do not ship: an empty asset of that type, or an inactive prefab holding the component asked for.</summary>
		internal static Object Placeholder(Type type, string name)
		{
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = new GameObject(name, true);
				if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform) && !type.IsAbstract)
				{
					return prefab.AddComponent(type);
				}
				return prefab;
			}
			if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
			{
				return null;
			}
			return (Object)Activator.CreateInstance(type, true);
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return LoadAll(path, typeof(T)).Cast<T>().ToArray();
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir))
			{
				return new Object[0];
			}
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), systemTypeInstance))
				.Where(o => o != null).ToArray();
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			// The load runs at once and the request is already done; Unity loads in the background
			// over later frames.
			return new ResourceRequest { asset = Load(path, type), isDone = true, progress = 1f };
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is unloaded here; Unity frees assets that nothing references.
			return new AsyncOperation { isDone = true, progress = 1f };
		}
	}

	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			return SerializedJson.Write(obj);
		}

		public static T FromJson<T>(string json)
		{
			object target = Activator.CreateInstance(typeof(T), true);
			SerializedJson.Overwrite(json, target);
			return (T)target;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			SerializedJson.Overwrite(json, objectToOverwrite);
		}

	}

	/// <summary>The serialized fields of an object (as Unity picks them) to and from JSON.</summary>
	internal static class SerializedJson
	{
		public static void Overwrite(string json, object target)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				Fill(doc.RootElement, target);
			}
		}

		static void Fill(JsonElement element, object target)
		{
			foreach (FieldInfo f in EngineHost.SerializedFields(target.GetType()))
			{
				JsonElement value;
				if (element.TryGetProperty(f.Name, out value))
				{
					f.SetValue(target, Read(value, f.FieldType));
				}
			}
		}

		static object Read(JsonElement value, Type type)
		{
			if (value.ValueKind == JsonValueKind.Null)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			if (type == typeof(string))
			{
				return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
			}
			if (type.IsEnum)
			{
				return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString()) : Enum.ToObject(type, value.GetInt64());
			}
			if (type == typeof(bool))
			{
				return value.ValueKind == JsonValueKind.True || value.ValueKind == JsonValueKind.Number && value.GetInt32() != 0;
			}
			if (type.IsPrimitive || type == typeof(decimal))
			{
				return Convert.ChangeType(value.GetDouble(), type);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				return value.ValueKind == JsonValueKind.String ? Resources.Load(value.GetString(), type) : null;
			}
			if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
				foreach (JsonElement e in value.EnumerateArray())
				{
					list.Add(Read(e, item));
				}
				if (!type.IsArray)
				{
					return list;
				}
				Array array = Array.CreateInstance(item, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			// As Unity does, a serializable class without a parameterless constructor is made without running one.
			object nested = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			Fill(value, nested);
			return nested;
		}

		public static string Write(object obj)
		{
			StringBuilder sb = new StringBuilder();
			WriteValue(sb, obj);
			return sb.ToString();
		}

		static void WriteValue(StringBuilder sb, object value)
		{
			if (value == null || value is Object)
			{
				// An Object is written as its name and read back through Resources.Load; Unity's
				// JsonUtility writes an instance id for such references.
				sb.Append(value == null ? "null" : JsonSerializer.Serialize(((Object)value).name));
			}
			else if (value is string || value is bool || value.GetType().IsPrimitive)
			{
				sb.Append(JsonSerializer.Serialize(value));
			}
			else if (value is Enum)
			{
				sb.Append(Convert.ToInt64(value));
			}
			else if (value is IList list)
			{
				sb.Append('[');
				for (int i = 0; i < list.Count; i++)
				{
					sb.Append(i > 0 ? "," : string.Empty);
					WriteValue(sb, list[i]);
				}
				sb.Append(']');
			}
			else
			{
				sb.Append('{');
				bool first = true;
				foreach (FieldInfo f in EngineHost.SerializedFields(value.GetType()))
				{
					sb.Append(first ? string.Empty : ",").Append(JsonSerializer.Serialize(f.Name)).Append(':');
					WriteValue(sb, f.GetValue(value));
					first = false;
				}
				sb.Append('}');
			}
		}
	}
}
