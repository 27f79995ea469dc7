// Stand-in for CRI ADX2's CriAtomSource: plays a cue of a loaded cue sheet by id, keeping the cue, volume and status; the status goes Prep, Playing, then PlayEnd after the cue's length (or Stop when stopped) as the frames pass; no sound is made.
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

	public string cueSheet = string.Empty;
	public float volume = 1.0f;

	private readonly CriAtomExPlayer exPlayer = new CriAtomExPlayer();
	private float? cueLength;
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
	/// Starts the cue from the sheet named by cueSheet. A sheet that is not loaded, or has no such cue,
	/// gives the Error status, as the middleware does.
	/// </summary>
	public void Play(int cueId)
	{
		this.cueId = cueId;
		playedTime = 0;
		var sheet = CriAtom.FindCueSheet(cueSheet);
		float? length;
		if (sheet == null || !sheet.TryGetCue(cueId, out length))
		{
			cueLength = null;
			status = Status.Error;
			return;
		}
		cueLength = length;
		status = Status.Prep;
	}

	public void Stop()
	{
		status = Status.Stop;
	}

	/// <summary>
	/// A cue starts on the frame after Play and ends once its length has passed; a cue whose length the
	/// sheet does not give (looping, or an unreadable cue table) plays until stopped.
	/// </summary>
	private void Update()
	{
		if (status == Status.Prep)
		{
			status = Status.Playing;
		}
		else if (status == Status.Playing && cueLength.HasValue)
		{
			playedTime += Time.deltaTime;
			if (playedTime >= cueLength.Value)
			{
				status = Status.PlayEnd;
			}
		}
	}
}
