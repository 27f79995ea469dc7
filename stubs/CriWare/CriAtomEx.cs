// Stand-in for CRI ADX2's CriAtomEx and CriAtomExPlayer: registers the global ACF (the audio settings file) by its data or path, and keeps a player's fader switch; makes no sound.
using System.IO;
using UnityEngine;

public static class CriAtomEx
{
	private static byte[] acf;

	/// <summary>
	/// Reads the ACF from the data given, else from the path; a missing file registers nothing, as the
	/// middleware reports a failure.
	/// </summary>
	public static void RegisterAcf(byte[] acfData, string acfPath)
	{
		acf = acfData;
		if (acf == null)
		{
			if (string.IsNullOrEmpty(acfPath) || !File.Exists(acfPath))
			{
				Debug.LogWarning("[CRIWARE] Failed to register ACF " + acfPath);
				return;
			}
			acf = File.ReadAllBytes(acfPath);
		}
	}

	public static void UnregisterAcf()
	{
		acf = null;
	}
}

public class CriAtomExPlayer
{
	private bool faderAttached;

	/// <summary>
	/// With a fader the middleware fades a cue in and out instead of cutting it; no sound is made here,
	/// so only the switch is kept.
	/// </summary>
	public void AttachFader()
	{
		faderAttached = true;
	}
}
