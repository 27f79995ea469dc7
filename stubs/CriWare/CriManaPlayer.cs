// Stand-in for CRI Sofdec's CriManaPlayer component: takes a movie file, reads its length from the .usm header and goes Prep, Ready, Playing, then PlayEnd after that length (or Stop when stopped) as the frames pass; nothing is decoded or drawn.
using System;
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
	/// Used only when the file's header gives no length or frame rate (not a .usm the reader knows):
	/// a nominal 5 seconds at 30 frames a second.
	/// </summary>
	private const double NominalLength = 5.0;
	private const double NominalFrameRate = 30.0;

	public string moviePath;

	private bool playRequested;
	private double length;
	private double frameRate;
	private double playedTime;
	private int frameIndex;

	public Status status { get; private set; }

	/// <summary>
	/// True on the frames where the movie reaches a new picture.
	/// </summary>
	public bool frameUpdated { get; private set; }

	public Material movieMaterial { get; private set; }

	/// <summary>
	/// Opens the movie and reads its header. A missing file gives the Error status, as the middleware does.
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
		ReadHeader(path);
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
			if (playedTime >= length)
			{
				status = Status.PlayEnd;
				return;
			}
			int frame = (int)(playedTime * frameRate);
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

	/// <summary>
	/// Looks for the video header table of the .usm (total_frames, framerate_n, framerate_d) among the
	/// @UTF tables at the file's start.
	/// </summary>
	private void ReadHeader(string path)
	{
		length = NominalLength;
		frameRate = NominalFrameRate;
		byte[] head;
		using (var file = File.OpenRead(path))
		{
			head = new byte[(int)Math.Min(file.Length, 256 * 1024)];
			int read = 0;
			while (read < head.Length)
			{
				int n = file.Read(head, read, head.Length - read);
				if (n <= 0)
				{
					break;
				}
				read += n;
			}
		}
		for (int i = 0; i + 4 <= head.Length; i++)
		{
			if (head[i] != '@' || head[i + 1] != 'U' || head[i + 2] != 'T' || head[i + 3] != 'F')
			{
				continue;
			}
			var table = CriUtfTable.Read(head, i);
			var frames = table == null ? null : table.GetNumber(0, "total_frames");
			var rateN = table == null ? null : table.GetNumber(0, "framerate_n");
			var rateD = table == null ? null : table.GetNumber(0, "framerate_d");
			if (frames > 0 && rateN > 0 && rateD > 0)
			{
				frameRate = rateN.Value / rateD.Value;
				length = frames.Value / frameRate;
				return;
			}
		}
	}
}
