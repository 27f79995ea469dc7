// Stand-in for the Unity engine's AssetBundle (a zip archive, see AssetBundle), AssetBundleManifest, Caching (bundles kept on disk) and CrashReport.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }

		public Object[] allAssets { get; internal set; }
	}

	/// <summary>
	/// A bundle is a zip archive: an entry "Type/name.ext" is an asset of that UnityEngine type (Sprite, Texture2D, Material,
	/// GameObject, ...), an entry with no folder a TextAsset; the manifest bundle holds "AssetBundleManifest/AssetBundleManifest",
	/// one line "bundleName hash" per bundle. Art comes back as a blank asset of its type (a PNG's size is read); a GameObject
	/// "GameObject/x.prefab" of bundle b is the prefab the host registers as "b@x" (a blank one if none); an entry whose folder
	/// names a ScriptableObject class of the game ("PinTable/x.asset") holds that asset's serialized fields as JSON.
	/// </summary>
	public sealed class AssetBundle : Object
	{
		/// <summary>Entry name without its type folder, its type and its bytes.</summary>
		readonly List<KeyValuePair<string, KeyValuePair<Type, byte[]>>> m_Entries = new List<KeyValuePair<string, KeyValuePair<Type, byte[]>>>();
		readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

		AssetBundle()
		{
		}

		/// <summary>Reads a bundle from the bytes of its zip archive; null, with an error logged, if they are not one.</summary>
		internal static AssetBundle FromBytes(byte[] data, string name)
		{
			try
			{
				AssetBundle bundle = new AssetBundle { name = name };
				using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
				{
					foreach (ZipArchiveEntry entry in zip.Entries.Where(e => !e.FullName.EndsWith("/")))
					{
						int slash = entry.FullName.IndexOf('/');
						Type type = slash < 0 ? typeof(TextAsset) : typeof(Object).Assembly.GetType("UnityEngine." + entry.FullName.Substring(0, slash)) ?? GameType(entry.FullName.Substring(0, slash));
						MemoryStream bytes = new MemoryStream();
						using (Stream s = entry.Open())
						{
							s.CopyTo(bytes);
						}
						string assetName = entry.FullName.Substring(slash + 1);
						bundle.m_Entries.Add(new KeyValuePair<string, KeyValuePair<Type, byte[]>>(assetName, new KeyValuePair<Type, byte[]>(type, bytes.ToArray())));
					}
				}
				return bundle;
			}
			catch (InvalidDataException e)
			{
				Debug.LogError("The AssetBundle '" + name + "' can't be loaded: " + e.Message);
				return null;
			}
		}

		/// <summary>A ScriptableObject class of that name in the game's assemblies, or Object.</summary>
		static Type GameType(string name)
		{
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
			{
				Type type = assembly.GetExportedTypes().FirstOrDefault(t => t.Name == name && typeof(ScriptableObject).IsAssignableFrom(t));
				if (type != null)
				{
					return type;
				}
			}
			return typeof(Object);
		}

		public string[] GetAllAssetNames()
		{
			return m_Entries.Select(e => e.Key).ToArray();
		}

		static bool Matches(string entryName, string name)
		{
			return string.Equals(entryName, name, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(Path.GetFileNameWithoutExtension(entryName), name, StringComparison.OrdinalIgnoreCase);
		}

		Object LoadEntry(KeyValuePair<string, KeyValuePair<Type, byte[]>> entry)
		{
			Object asset;
			if (!m_Loaded.TryGetValue(entry.Key, out asset))
			{
				asset = entry.Value.Key == typeof(GameObject) ? EngineHost.BuildPrefab(Path.GetFileName(name.Split('?')[0]) + "@" + Path.GetFileNameWithoutExtension(entry.Key)) : null;
				asset = asset ?? Make(entry.Value.Key, entry.Value.Value);
				if (asset != null)
				{
					asset.name = Path.GetFileNameWithoutExtension(entry.Key);
				}
				m_Loaded[entry.Key] = asset;
			}
			return asset;
		}

		static Object Make(Type type, byte[] data)
		{
			if (type == typeof(TextAsset))
			{
				return new TextAsset(data);
			}
			if (type == typeof(AssetBundleManifest))
			{
				return new AssetBundleManifest(Encoding.UTF8.GetString(data));
			}
			if (type == typeof(Texture2D) || type == typeof(Texture))
			{
				return Texture2D.FromImage(data);
			}
			if (type == typeof(Sprite))
			{
				return Sprite.FromImage(data);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
				SerializedJson.Overwrite(Encoding.UTF8.GetString(data), so);
				return so;
			}
			return Resources.Placeholder(type, string.Empty);
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)LoadAsset(name, typeof(T));
		}

		public Object LoadAsset(string name, Type type)
		{
			foreach (var entry in m_Entries)
			{
				if (Matches(entry.Key, name) && type.IsAssignableFrom(entry.Value.Key))
				{
					return LoadEntry(entry);
				}
			}
			return null;
		}

		public AssetBundleRequest LoadAssetAsync(string name)
		{
			Object asset = LoadAsset(name, typeof(Object));
			return new AssetBundleRequest { asset = asset, allAssets = asset == null ? new Object[0] : new[] { asset }, isDone = true, progress = 1f };
		}

		public AssetBundleRequest LoadAllAssetsAsync<T>() where T : Object
		{
			Object[] all = m_Entries.Where(e => typeof(T).IsAssignableFrom(e.Value.Key)).Select(LoadEntry).Where(a => a != null).ToArray();
			return new AssetBundleRequest { asset = all.FirstOrDefault(), allAssets = all, isDone = true, progress = 1f };
		}

		/// <summary>Frees the bundle; with true, the assets loaded from it are destroyed too.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object asset in m_Loaded.Values.Where(a => a != null))
				{
					EngineHost.DestroyNow(asset);
				}
			}
			m_Loaded.Clear();
			m_Entries.Clear();
			EngineHost.DestroyNow(this);
		}
	}

	public sealed class AssetBundleManifest : Object
	{
		readonly Dictionary<string, Hash128> m_Hashes = new Dictionary<string, Hash128>();

		AssetBundleManifest()
		{
		}

		/// <summary>One line "bundleName hash" per bundle.</summary>
		internal AssetBundleManifest(string text)
		{
			foreach (string line in text.Split('\n'))
			{
				string[] parts = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length >= 2)
				{
					m_Hashes[parts[0]] = Hash128.Parse(parts[1]);
				}
			}
		}

		public string[] GetAllAssetBundles()
		{
			return m_Hashes.Keys.ToArray();
		}

		public Hash128 GetAssetBundleHash(string assetBundleName)
		{
			Hash128 hash;
			return m_Hashes.TryGetValue(assetBundleName, out hash) ? hash : new Hash128();
		}
	}

	public struct Hash128
	{
		readonly string m_Hex;

		Hash128(string hex)
		{
			m_Hex = hex;
		}

		/// <summary>32 hex digits.</summary>
		public static Hash128 Parse(string hashString)
		{
			string hex = (hashString ?? string.Empty).Trim().ToLowerInvariant();
			return new Hash128(hex.Length >= 32 ? hex.Substring(0, 32) : hex.PadLeft(32, '0'));
		}

		public override string ToString()
		{
			return m_Hex ?? new string('0', 32);
		}

		public override bool Equals(object obj)
		{
			return obj is Hash128 h && h.ToString() == ToString();
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}
	}

	/// <summary>Downloaded bundles kept on disk under the cache folder, by the bundle's URL (without the query) and its hash.</summary>
	public static class Caching
	{
		public static bool ready
		{
			get { return true; }
		}

		public static bool enabled
		{
			get { return true; }
		}

		static string FileOf(string url, Hash128 hash)
		{
			string path = url.Split('?')[0];
			StringBuilder key = new StringBuilder();
			foreach (char c in path)
			{
				key.Append(char.IsLetterOrDigit(c) || c == '.' || c == '-' ? c : '_');
			}
			return Path.Combine(Application.temporaryCachePath, "UnityCache", key.ToString(), hash.ToString());
		}

		public static bool IsVersionCached(string url, Hash128 hash)
		{
			return File.Exists(FileOf(url, hash));
		}

		internal static byte[] Read(string url, Hash128 hash)
		{
			string file = FileOf(url, hash);
			return File.Exists(file) ? File.ReadAllBytes(file) : null;
		}

		internal static void Store(string url, Hash128 hash, byte[] data)
		{
			string file = FileOf(url, hash);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllBytes(file, data);
		}
	}

	/// <summary>Reports of earlier crashes of the player: no native crash happens here, so there are none.</summary>
	public sealed class CrashReport
	{
		public readonly string text;

		CrashReport()
		{
		}

		public static CrashReport[] reports
		{
			get { return new CrashReport[0]; }
		}

		public static void RemoveAll()
		{
		}
	}
}
