// Stand-in for CRI ADX2's CriAtom component and CriAtomCueSheet: keeps the added cue sheets (name, files, whether the .acb exists) in one list shared by every CriAtom; makes no sound.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CriAtom : MonoBehaviour
{
	private static CriAtomCueSheet[] loadedSheets = new CriAtomCueSheet[0];

	public string acfFile = string.Empty;
	public bool dontDestroyOnLoad;
	public bool dontRemoveExistsCueSheet;

	/// <summary>
	/// The sheets loaded so far, shared by every CriAtom. A new array replaces the old one on each change,
	/// so a caller may remove sheets while walking the array it read.
	/// </summary>
	public CriAtomCueSheet[] cueSheets
	{
		get { return loadedSheets; }
	}

	private void Start()
	{
		// The ACF is registered as the middleware does when the component starts; its fields are set
		// after AddComponent, so Awake would be too early.
		if (!string.IsNullOrEmpty(acfFile))
		{
			CriAtomEx.RegisterAcf(null, CriStreamingPath.Resolve(acfFile));
		}
		if (dontDestroyOnLoad)
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	/// <summary>
	/// Loads the sheet from its .acb file (a relative path is under the streaming assets folder). A sheet
	/// of the same name is replaced. A missing file leaves the sheet in the list unloaded, so its cues
	/// play with an error status, as the middleware's do.
	/// </summary>
	public static CriAtomCueSheet AddCueSheet(string name, string acbFile, string awbFile)
	{
		if (string.IsNullOrEmpty(name))
		{
			name = Path.GetFileNameWithoutExtension(acbFile);
		}
		var sheet = new CriAtomCueSheet(name, acbFile, awbFile);
		var list = new List<CriAtomCueSheet>(loadedSheets);
		int index = list.FindIndex(s => s.name == name);
		if (index >= 0)
		{
			list[index] = sheet;
		}
		else
		{
			list.Add(sheet);
		}
		loadedSheets = list.ToArray();
		if (!sheet.isLoaded)
		{
			Debug.LogWarning("[CRIWARE] Failed to load cue sheet \"" + name + "\" from " + acbFile);
		}
		return sheet;
	}

	/// <summary>
	/// Removes the sheet with that name; an unknown name changes nothing.
	/// </summary>
	public static void RemoveCueSheet(string name)
	{
		var list = new List<CriAtomCueSheet>(loadedSheets);
		if (list.RemoveAll(s => s.name == name) > 0)
		{
			loadedSheets = list.ToArray();
		}
	}

	public void RemoveCueSheetInternal(string name)
	{
		RemoveCueSheet(name);
	}

	internal static CriAtomCueSheet FindCueSheet(string name)
	{
		return Array.Find(loadedSheets, s => s.name == name);
	}
}

public class CriAtomCueSheet
{
	public string name;
	public string acbFile;
	public string awbFile;

	/// <summary>
	/// True when the .acb file exists; nothing reads its contents, so a loaded sheet takes any cue id.
	/// </summary>
	internal bool isLoaded { get; private set; }

	internal CriAtomCueSheet(string name, string acbFile, string awbFile)
	{
		this.name = name;
		this.acbFile = acbFile;
		this.awbFile = awbFile;
		var path = CriStreamingPath.Resolve(acbFile);
		isLoaded = !string.IsNullOrEmpty(path) && File.Exists(path);
	}
}

/// <summary>
/// CRI's rule for file names: a relative path is under the streaming assets folder; a rooted path or a URL is kept.
/// </summary>
internal static class CriStreamingPath
{
	public static string Resolve(string path)
	{
		if (string.IsNullOrEmpty(path) || Path.IsPathRooted(path) || path.Contains("://"))
		{
			return path;
		}
		return Path.Combine(Application.streamingAssetsPath, path);
	}
}
