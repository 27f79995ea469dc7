/*
 * Fetches the server's resource list and brings local resources up to date. The manifest entry
 * goes to AssetBundleManager, entries with the listed CRI extensions go through
 * CriFsUtility.Install, and all others are fetched with WWW and written under temporaryCachePath.
 * Non-bundle files run as parallel coroutines, each counted in activeSessionNum through
 * SessionScope, and download() limits how many start at once to the installer count from
 * CriWareInitializer. Per-file revisions and the latest list revision are kept in LocalSave, so
 * files that are already current are skipped. Any coroutine can set IsTimeOut or Error, and
 * download() checks them to stop early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using JALLELIX;
using JALLELIX.Api.Response;

public class DownloadManager : SingletonMonoBehaviour<DownloadManager> 
{
	private const string AssetBundleManifetsName = "Android";
	private readonly string[] FileMagicProExts = { ".cpk", ".acb", ".acf" };
	
	protected override void Awake()
	{
		base.Awake();
		if(InstanceObjectOnAwake(gameObject))
		if(GetComponent<ResourceApi>() == null) gameObject.AddComponent<ResourceApi>();
	}

	protected override void Start()
	{
		base.Start();
		// The session limit is read from CriWareInitializer, so this component needs one on the
		// same GameObject.
		this.maxSessionNum = this.GetComponent<CriWareInitializer>().fileSystemConfig.numberOfInstallers;
		this.Reset();
	}
	
	public void Reset()
	{
		this.resourceUrlList = null;
		this.updateFileCount = 0;
		this.IsDownloading = false;
		this.TotalFileCount = 0;
		this.DownloadedFileCount = 0;
		this.LatastRevision = 0;
		this.Error = ErrorType.None;
		this.IsTimeOut = false;
		this.ErrorHandled = false;
		this.activeSessionNum = 0;
		
		this.loadLocalFileRevisions();
	}
	
	public Coroutine Download()
	{
		if (IsDownloading) return null;
		return StartCoroutine(download());
	}
	
	// member /////////////////////////////////////////////////////////////////
	
	private int maxSessionNum;
	private int MaxSessionNum { get { return this.maxSessionNum; } }
	
	/// <summary>
	/// Download checks this to refuse a second run while one is active.
	/// </summary>
	public bool IsDownloading
	{
		get { return isCoroutineRunning; }
		protected set { isCoroutineRunning = false; }
	}
	
	public int TotalFileCount { get; protected set; }
	
	public int DownloadedFileCount { get; protected set; }
	
	public float TotalProgress
	{
		// Example: 3 of 12 files gives 0.25; with no total yet it returns 0 instead of dividing by
		// zero.
		get { return (TotalFileCount > 0) ? ((float)DownloadedFileCount / TotalFileCount) : 0; }
	}
	
	public int LatastRevision { get; protected set; }
	
	public enum ErrorType
	{
		None,
		AssetBundleError,
		NetworkError,
		ServerError,
		StorageError,
	}
	public ErrorType Error { get; protected set; }
	
	public bool IsTimeOut { get; protected set; }
	
	public bool ErrorHandled { get; protected set; }
	
	private float WaitTime
	{
		get { return SingletonMonoBehaviour<GameManager>.Instance.GameProperties.DownloadWaitTime; }
	}
	
	// coroutine //////////////////////////////////////////////////////////////
	private JALLELIX.Api.Response.ResourceUrl[] resourceUrlList;
	private int updateFileCount;
	private int activeSessionNum;
	
	private IEnumerator download()
	{
		using (new CoroutineScope(this))
		{
			this.IsTimeOut = false;
			this.Error = ErrorType.None;
			this.ErrorHandled = false;
			this.TotalFileCount = 0;
			this.DownloadedFileCount = 0;
			
			// The previous target frame rate is saved so a run that completes can put it back.
			var frameRate = Application.targetFrameRate;
			Application.targetFrameRate = 60;
			
			// resource url list
			yield return StartCoroutine(getResourceUrlList());
			if (this.IsTimeOut || this.Error != ErrorType.None) yield break;
			// Counts the manifest plus every stale non-bundle file; updateAssetBundles adds this
			// to the bundle count to form TotalFileCount.
			this.updateFileCount = getUpdateFileCount();
			
			// asset bundle
			var assetBundleManifest_url = this.resourceUrlList.FirstOrDefault(e => getResourceType(e.url) == ResourceType.AssetBundle);
			if (assetBundleManifest_url != null )
			{
				yield return StartCoroutine(updateAssetBundles(assetBundleManifest_url));
				if (this.IsTimeOut || this.Error != ErrorType.None) yield break;
			}
			
			// other
			foreach (var res_url in this.resourceUrlList.Where(e => getResourceType(e.url) != ResourceType.AssetBundle ))
			{
				// A new file waits while all slots are busy. StartCoroutine runs a coroutine up to
				// its first yield, so SessionScope has already raised activeSessionNum when
				// StartCoroutine returns.
				while (this.activeSessionNum >= this.MaxSessionNum)
				{
					if (this.IsTimeOut || this.Error != ErrorType.None) yield break;
					yield return null; // waiting
				}
				
				// update
				var resource_type = getResourceType(res_url.url);
				switch (resource_type)
				{
				case ResourceType.FileMagicPro:
					StartCoroutine(updateFileMagikPro(res_url));
					break;
				case ResourceType.Other:
					StartCoroutine(updateHttp(res_url));
					break;
				}
			}
			
			// all done
			while(this.activeSessionNum > 0)
			{
				if (this.IsTimeOut || this.Error != ErrorType.None) yield break;
				yield return null; // waiting
			}
			
			yield return null;
			this.LatastRevision = Mathf.Max(this.resourceUrlList.Max(e => e.revision), this.LatastRevision);
			this.saveLocalFileRevisions();
			this.resourceUrlList = null;
			Application.targetFrameRate = frameRate;
		}
	}
	
	/// <summary>
	/// Example: a manifest plus three files, one of them current, gives 3.
	/// </summary>
	private int getUpdateFileCount()
	{
		int count = 0;
		foreach (var res_url in this.resourceUrlList)
		{
			if (getResourceType(res_url.url) == ResourceType.AssetBundle) count++;
			else if (!isLocalFileLatest(res_url)) count++;
		}
		return count;
	}
	
	private IEnumerator getResourceUrlList()
	{
		var api = GetComponent<ResourceApi>();
		using (var req = api.GetResourceList())
		{
			yield return req;
			// On any failure resourceUrlList stays null and download() stops at its error check. A
			// server error is also marked handled while the default error handling runs.
			if (req.IsTimeOut) this.IsTimeOut = true;
			else if (req.IsNetworkError) this.Error = ErrorType.NetworkError;
			else if (req.IsServerError)
			{
				this.Error = ErrorType.ServerError;
				this.ErrorHandled = true;
				yield return req.DefaultError(this);
			}
			else
			{
				this.resourceUrlList = req.Response.resource_urls;
			}
		}
	}
	
	private IEnumerator updateAssetBundles(ResourceUrl res_url)
	{
		var manifestName = Path.GetFileName(res_url.url);
		// Example: ".../bundles/Android" splits into base ".../bundles/" and manifest name
		// "Android".
		var base_url = res_url.url.Substring(0, res_url.url.Length - manifestName.Length);
		
		var assetBundleMan = AssetBundleManager.Instance;
		assetBundleMan.UpdateCache(base_url, manifestName);
		while (assetBundleMan.IsUpdating)
		{
			TotalFileCount = assetBundleMan.UpdateTargetCount + this.updateFileCount;
			DownloadedFileCount = assetBundleMan.UpdatedCount;
			yield return null;
		}
		
		// 更新完了後、キー情報をマネージャーに登録しておく
		if (!assetBundleMan.IsTimeOut && !assetBundleMan.IsError)
		{
			yield return assetBundleMan.LoadRevision();
		}
		
		// エラーが発生した場合
		this.IsTimeOut = assetBundleMan.IsTimeOut;
		// Error is overwritten with the bundle result; it was None on entry, so only bundle
		// failures show here. The manifest counts as one downloaded file.
		this.Error = assetBundleMan.IsError ? ErrorType.AssetBundleError : ErrorType.None;
		this.DownloadedFileCount++;
	}
	
	private IEnumerator updateFileMagikPro(ResourceUrl res_url)
	{
		using (new SessionScope(this))
		{
			// Files that are already current neither take download time nor add to
			// DownloadedFileCount.
			if (!isLocalFileLatest(res_url))
			{
				var local_path = getLoacalFilePath(res_url);
				if (!isInCacheFolder(local_path))
				{
					Error = ErrorType.StorageError;
					yield break;
				}
				createDirectory(local_path);
				// The datetime query makes each request URL different.
				var url = string.Format("{0}?datetime={1}", res_url.url, DateTime.Now.ToFileTime());
				using (var req = new CriFsInstallRequestWatcher(CriFsUtility.Install(url, local_path), WaitTime))
				{
					yield return req;
					if (req.IsTimeOut) IsTimeOut = true;
					else if (req.IsError) Error = ErrorType.NetworkError;
					else updateLocalFileRevision(res_url);
				}
				// Counted even when the install failed; the revision is stored only on success, so
				// a failed file stays stale for the next run.
				DownloadedFileCount++;
			}
		}
	}
	
	private IEnumerator updateHttp(ResourceUrl res_url)
	{
		using (new SessionScope(this))
		{
			if (!isLocalFileLatest(res_url))
			{
				var url = string.Format("{0}?datetime={1}", res_url.url, DateTime.Now.ToFileTime());
				using (var req = new NetworkRequest(new WWW(url), WaitTime))
				{
					yield return req;
					if (req.IsTimeOut) IsTimeOut = true;
					else if (req.IsNetworkError) Error = ErrorType.NetworkError;
					else
					{
						try
						{
							var local_path = getLoacalFilePath(res_url);
							if (!isInCacheFolder(local_path))
							{
								Error = ErrorType.StorageError;
							}
							else
							{
								createDirectory(local_path);
								File.WriteAllBytes(local_path, req.www.bytes);
								updateLocalFileRevision(res_url);
							}
						}
						catch (Exception)
						{
							Error = ErrorType.StorageError;
						}
					}
				}
				DownloadedFileCount++;
			}
		}
	}
	
	// util ///////////////////////////////////////////////////////////////////
	
	private class CriFsInstallRequestWatcher : CustomYieldInstruction, IDisposable
	{
		private float startTime;
		private float prevProgress;
		
		public CriFsInstallRequestWatcher(CriFsInstallRequest req, float maxWaitTime)
		{
			this.IsTimeOut = false;
			this.IsError = false;
			this.MaxWaitTime = maxWaitTime;
			this.CriRequest = req;
			this.startTime = Time.time;
			this.prevProgress = req.progress;
		}
		
		public CriFsInstallRequest CriRequest { get; protected set; }
		
		/// <summary>
		/// Time-out counts stalled time, not total time: the timer restarts whenever progress
		/// rises. Example: with MaxWaitTime 10 and progress stuck at 0.4 from time 5, the watcher
		/// gives up after time 15. A MaxWaitTime of 0 or less waits until done.
		/// </summary>
		public override bool keepWaiting
		{
			get
			{
				if(CriRequest.isDone)
				{
					this.IsError = !string.IsNullOrEmpty(CriRequest.error);
					return false;
				}
				else if (0 < this.MaxWaitTime)
				{
					if (CriRequest.progress > this.prevProgress)
					{
						this.prevProgress = CriRequest.progress;
						this.startTime = Time.time;
					}
					else
					{
						var duration = Time.time - this.startTime;
						if (duration > this.MaxWaitTime)
						{
							this.IsTimeOut = true;
							return false;
						}
					}
				}
				return true;
			}
		}
		
		public bool IsTimeOut { get; protected set; }
		public bool IsError { get; protected set; }
		public float MaxWaitTime { get; protected set; }
		
		public void Dispose()
		{
			if (CriRequest != null && !CriRequest.isDisposed)
			{
				CriRequest.Dispose();
			}
		}
	}

	/// <summary>
	/// Holds one download slot from construction until Dispose; used through using, so leaving the
	/// block, including by yield break, frees the slot.
	/// </summary>
	private class SessionScope : IDisposable
	{
		private DownloadManager target;
		public SessionScope(DownloadManager dlMan)
		{
			this.target = dlMan;
			this.target.activeSessionNum++;
		}
		public void Dispose()
		{
			this.target.activeSessionNum--;
		}
	}
	
	private void createDirectory(string local_path)
	{
		var dirPath = Path.GetDirectoryName(local_path);
		if (!Directory.Exists(dirPath)) Directory.CreateDirectory(dirPath);
	}
	
	private enum ResourceType
	{
		AssetBundle,
		FileMagicPro,
		Other,
	}
	
	private ResourceType getResourceType(string url)
	{
		// Example: a URL ending in "/Android" is the manifest, "bgm.acb" matches the extension
		// list (GetExtension keeps the dot), and anything else is plain HTTP.
		if (Path.GetFileName(url) == AssetBundleManifetsName) return ResourceType.AssetBundle;
		if (FileMagicProExts.Contains(Path.GetExtension(url))) return ResourceType.FileMagicPro;
		return ResourceType.Other;
	}
	
	// local file date ////////////////////////////////////////////////////////
	
	private void saveLocalFileRevisions()
	{
		this.LatastRevision = this.resourceUrlList.Select(e => e.revision).Max();
		LocalSave.SetInt("LatastResourceRevision", this.LatastRevision);
		LocalSave.Save();
	}
	
	private void loadLocalFileRevisions()
	{
		this.LatastRevision = LocalSave.GetInt("LatastResourceRevision", 0);
	}
	
	private int getLocalFileRevision(ResourceUrl res_url)
	{
		return LocalSave.GetInt(res_url.file, 0);
	}
	
	private void updateLocalFileRevision(ResourceUrl res_url)
	{
		LocalSave.SetInt(res_url.file, res_url.revision);
	}
	
	private string getLoacalFilePath(ResourceUrl res_url)
	{
		return Application.temporaryCachePath + "/" + res_url.file;
	}
	
	/// <summary>
	/// Full paths collapse ".." segments; a file name like "../x" resolves outside the cache and
	/// fails. The trailing separator stops a sibling folder whose name only starts with the cache
	/// folder's name from matching, and any path exception returns false.
	/// </summary>
	private bool isInCacheFolder(string local_path)
	{
		try
		{
			var basePath = Path.GetFullPath(Application.temporaryCachePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(local_path).StartsWith(basePath, StringComparison.Ordinal);
		}
		catch (Exception)
		{
			return false;
		}
	}
	
	private bool isLocalFileLatest(ResourceUrl res_url)
	{
		// Stale if the file is missing or the server revision is above the stored one, which
		// defaults to 0 for files never saved.
		if (!File.Exists(getLoacalFilePath(res_url))) return false;
		if (res_url.revision > getLocalFileRevision(res_url)) return false;
		return true;
	}
}
