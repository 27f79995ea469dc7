// Stand-in for CRI File System's installer (CriFsUtility.Install, CriFsInstallRequest): copies a file for real from an http(s) URL (redirected by JALLELIX_SERVER as the WWW stand-in does) or a path to the destination in the background, with progress, done and error read as the frames pass.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

public static class CriFsUtility
{
	public static CriFsInstallRequest Install(string srcPath, string dstPath)
	{
		return new CriFsInstallRequest(srcPath, dstPath);
	}
}

public class CriFsInstallRequest : IDisposable
{
	private static readonly HttpClient http = new HttpClient();

	private readonly CancellationTokenSource cancel = new CancellationTokenSource();
	private readonly Task task;
	private volatile float progressValue;
	private volatile string errorText;

	public string sourcePath { get; private set; }
	public string destinationPath { get; private set; }

	/// <summary>
	/// Share of the file copied, 0 to 1; it stays 0 while a download's size is unknown.
	/// </summary>
	public float progress
	{
		get { return progressValue; }
	}

	public bool isDone
	{
		get { return task.IsCompleted; }
	}

	/// <summary>
	/// Null while running and after success; the reason once the copy failed or was stopped.
	/// </summary>
	public string error
	{
		get { return errorText; }
	}

	public bool isDisposed { get; private set; }

	internal CriFsInstallRequest(string srcPath, string dstPath)
	{
		sourcePath = srcPath;
		destinationPath = dstPath;
		EngineHost.TransferStarted();
		task = Task.Run(async () =>
		{
			try
			{
				await Copy(cancel.Token);
			}
			finally
			{
				EngineHost.TransferEnded();
			}
		});
	}

	/// <summary>
	/// Stops a copy still running; its partial file is removed.
	/// </summary>
	public void Dispose()
	{
		if (isDisposed)
		{
			return;
		}
		isDisposed = true;
		cancel.Cancel();
	}

	private async Task Copy(CancellationToken token)
	{
		try
		{
			HttpResponseMessage response = null;
			Stream input;
			long total;
			if (sourcePath.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || sourcePath.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				response = await http.GetAsync(EngineHost.Redirect(sourcePath), HttpCompletionOption.ResponseHeadersRead, token);
				response.EnsureSuccessStatusCode();
				total = response.Content.Headers.ContentLength ?? -1;
				input = await response.Content.ReadAsStreamAsync(token);
			}
			else
			{
				var path = sourcePath.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(sourcePath).LocalPath : CriStreamingPath.Resolve(sourcePath);
				input = File.OpenRead(path);
				total = input.Length;
			}
			using (response)
			using (input)
			using (var output = File.Create(destinationPath))
			{
				var buffer = new byte[64 * 1024];
				long copied = 0;
				int read;
				while ((read = await input.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
				{
					await output.WriteAsync(buffer, 0, read, token);
					copied += read;
					if (total > 0)
					{
						progressValue = Math.Min(1.0f, (float)copied / total);
					}
				}
			}
			progressValue = 1.0f;
		}
		catch (Exception e)
		{
			errorText = e is OperationCanceledException ? "Installation stopped." : e.Message;
			try
			{
				File.Delete(destinationPath);
			}
			catch (Exception)
			{
			}
		}
	}
}
