// Stand-in for CRI Sofdec's CriManaPlayer component: takes a movie file and goes Prep, Ready, Playing, then PlayEnd after a nominal length (or Stop when stopped) as the frames pass; nothing is decoded or drawn.
using System.IO;
using UnityEngine;

public class CriManaPlayer : MonoBehaviour
{
	public enum Status
	{
		Stop,
		Prep,
		Ready,
		Playing,
		PlayEnd,
		Error,
	}

	/// <summary>
	/// Nothing decodes the file, so its real length is unknown: every movie is a nominal 5 seconds at
	/// 30 frames a second.
	/// </summary>
	private const double NominalLength = 5.0;
	private const double NominalFrameRate = 30.0;

	public string moviePath;

	private bool playRequested;
	private double playedTime;
	private int frameIndex;

	public Status status { get; private set; }

	/// <summary>
	/// True on the frames where the movie reaches a new picture.
	/// </summary>
	public bool frameUpdated { get; private set; }

	public Material movieMaterial { get; private set; }

	/// <summary>
	/// Opens the movie file. A missing file gives the Error status, as the middleware does.
	/// </summary>
	public void Prepare()
	{
		playRequested = false;
		frameUpdated = false;
		var path = CriStreamingPath.Resolve(moviePath);
		if (string.IsNullOrEmpty(path) || !File.Exists(path))
		{
			status = Status.Error;
			return;
		}
		status = Status.Prep;
	}

	/// <summary>
	/// Plays once prepared; a player not prepared is prepared first.
	/// </summary>
	public void Play()
	{
		if (status == Status.Stop || status == Status.PlayEnd)
		{
			Prepare();
		}
		if (status == Status.Error || status == Status.Playing)
		{
			return;
		}
		playRequested = true;
		if (status == Status.Ready)
		{
			StartPlaying();
		}
	}

	public void Stop()
	{
		playRequested = false;
		frameUpdated = false;
		status = Status.Stop;
	}

	private void Update()
	{
		frameUpdated = false;
		if (status == Status.Prep)
		{
			status = Status.Ready;
			if (playRequested)
			{
				StartPlaying();
			}
		}
		else if (status == Status.Playing)
		{
			playedTime += Time.deltaTime;
			if (playedTime >= NominalLength)
			{
				status = Status.PlayEnd;
				return;
			}
			int frame = (int)(playedTime * NominalFrameRate);
			frameUpdated = frame != frameIndex;
			frameIndex = frame;
		}
	}

	private void StartPlaying()
	{
		playRequested = false;
		playedTime = 0;
		frameIndex = 0;
		frameUpdated = true;
		status = Status.Playing;
	}
}
