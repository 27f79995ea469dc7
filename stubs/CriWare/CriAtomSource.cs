// Stand-in for CRI ADX2's CriAtomSource: plays a cue of a loaded cue sheet by id, keeping the cue, volume and status; the status goes Prep, then Playing on the next frame, then PlayEnd after a nominal length (or Stop when stopped); no sound is made.
using UnityEngine;

public class CriAtomSource : MonoBehaviour
{
	public enum Status
	{
		Stop,
		Prep,
		Playing,
		PlayEnd,
		Error,
	}

	/// <summary>
	/// Nothing reads the sheet, so a cue's real length is unknown: every cue plays a nominal 2 seconds.
	/// </summary>
	private const float NominalLength = 2f;

	public string cueSheet = string.Empty;
	public float volume = 1.0f;

	private readonly CriAtomExPlayer exPlayer = new CriAtomExPlayer();
	private float playedTime;

	public CriAtomExPlayer player
	{
		get { return exPlayer; }
	}

	public Status status { get; private set; }

	/// <summary>
	/// The id of the cue last played, -1 before any.
	/// </summary>
	public int cueId { get; private set; } = -1;

	/// <summary>
	/// Starts the cue from the sheet named by cueSheet. A sheet that is not loaded gives the Error
	/// status, as the middleware does.
	/// </summary>
	public void Play(int cueId)
	{
		this.cueId = cueId;
		playedTime = 0f;
		var sheet = CriAtom.FindCueSheet(cueSheet);
		status = sheet != null && sheet.isLoaded ? Status.Prep : Status.Error;
	}

	public void Stop()
	{
		status = Status.Stop;
	}

	private void Update()
	{
		if (status == Status.Prep)
		{
			status = Status.Playing;
		}
		else if (status == Status.Playing && (playedTime += Time.unscaledDeltaTime) >= NominalLength)
		{
			status = Status.PlayEnd;
		}
	}
}
