/*
 * Downloads the asset bundles listed in a manifest into Unity's cache, then loads bundles for
 * callers one at a time. UpdateCache fetches the manifest and counts the bundles not yet cached.
 * It starts updateBundle downloads, at most MAX_SESSION_NUM at once, and waits until UpdatedCount
 * reaches that count or a timeout or error flag is set. LoadAsync queues a LoadRequest, and the
 * LoadProcess coroutine that Reset starts works through the queue, pausing while IsUpdating is
 * true. A failed load goes to OnLoadError, which shows a dialog, resets this manager and
 * ResourceManager, and loads the Title scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using JALLELIX;

/// <summary>
/// アセットバンドルマネージャ
/// </summary>

public class AssetBundleManager : SingletonMonoBehaviour<AssetBundleManager>
{
	/// <summary>
	/// 同時通信数
	/// </summary>
	const int MAX_SESSION_NUM = 2;

	#region Manifest
	/// <summary>
	/// マニフェスト
	/// </summary>
	AssetBundleManifest Manifest;

	/// <summary>
	/// 更新対象となるAssetBundleの数
	/// </summary>
	public int UpdateTargetCount
	{
		get
		{
			// Stays 0 until UpdateCache has loaded a manifest, even if updateTargetCount holds an
			// older value.
			if (Manifest == null)
			{
				return 0;
			}
			return updateTargetCount;
		}
	}
	#endregion

	#region Files
	/// <summary>
	/// アップデートを終えたファイルの数
	/// </summary>
	public int UpdatedCount { get; protected set; }
	#endregion

	#region Status
	/// <summary>
	/// タイムアウト状態かどうか
	/// </summary>
	public bool IsTimeOut { get; protected set; }

	/// <summary>
	/// エラー状態かどうか
	/// </summary>
	public bool IsError { get; protected set; }

	/// <summary>
	/// デバッグ用リビジョン
	/// </summary>
	public string Revision { get; protected set; }

	/// <summary>
	/// Base address set by UpdateCache; every bundle URL is this string followed directly by the
	/// bundle name.
	/// </summary>
	private string URL;

	private string ManifestName;
	#endregion

	#region CRC
	/// <summary>
	/// Manifest name with ".crc" appended, e.g. "Android" gives "Android.crc".
	/// </summary>
	private string CRCDictionaryName
	{
		get
		{
			return ManifestName + ".crc";
		}
	}
	#endregion

	#region LoadRequestQueue
	/// <summary>
	/// Counts one running download for the life of a using block: the constructor increments
	/// activeSessionNum and Dispose decrements it, so a download that ends early still releases its
	/// slot.
	/// </summary>
	class SessionScope : IDisposable
	{
		AssetBundleManager target;

		public SessionScope(AssetBundleManager assetMan)
		{
			target = assetMan;
			target.activeSessionNum++;
		}

		public void Dispose()
		{
			target.activeSessionNum--;
		}
	}

	/// <summary>
	/// First-in first-out queue of pending loads; LoadAsync adds to it and LoadProcess removes from
	/// it.
	/// </summary>
	private Queue<LoadRequest> RequestQueue = new Queue<LoadRequest>();

	/// <summary>
	/// Progress handle for one bundle load; Dispose unloads the bundle with Unload(false), so
	/// assets already taken from it stay alive.
	/// </summary>
	public class LoadStatus : IDisposable
	{
		public bool IsDone { get; protected set; }
		public string BundleName { get; protected set; }
		public AssetBundle AssetBundle { get; protected set; }
		public AssetBundle assetBundle { get { return AssetBundle; } }
		// The queued load that a status made with new follows (see the static LoadAsync).
		private LoadStatus request;
		public virtual void Dispose()
		{
			if (AssetBundle != null)
			{
				AssetBundle.Unload(false);
			}
		}

		/// <summary>
		/// On the first call this queues a load through the instance LoadAsync and keeps the
		/// returned request; each later call copies that request's name, bundle and done flag, and
		/// ignores bundleName.
		/// </summary>
		internal bool Follow(string bundleName)
		{
			if (request == null)
			{
				request = SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAsync(bundleName);
			}
			BundleName = request.BundleName;
			AssetBundle = request.AssetBundle;
			IsDone = request.IsDone;
			return IsDone;
		}
	}

	/// <summary>
	/// Starts the load of a bundle into the given status on the first call, and tells on each
	/// call whether it has finished (then status.assetBundle holds the bundle).
	/// </summary>
	public static bool LoadAsync(string bundleName, LoadStatus status)
	{
		return status.Follow(bundleName);
	}

	/// <summary>
	/// The bundle that holds an asset path "bundle@asset" (or "bundle@" for all its assets).
	/// </summary>
	public static string GetAssetBundleName(string assetPath)
	{
		// Everything before the first '@', e.g. "chara@face" gives "chara"; a path with no '@'
		// comes back whole.
		return assetPath.Split('@')[0];
	}

	/// <summary>
	/// Queued unit of work; LoadProcess calls OnComplete on success, and a failed request stays not
	/// done.
	/// </summary>
	private class LoadRequest : LoadStatus
	{
		public LoadRequest(string name)
		{
			BundleName = name;
			IsDone = false;
		}

		public void OnComplete(AssetBundle bundle)
		{
			IsDone = true;
			AssetBundle = bundle;
		}

		public override void Dispose()
		{
			if (AssetBundle != null)
			{
				AssetBundle.Unload(false);
			}
		}
	}
	#endregion

	#region Coroutine

	/// <summary>
	/// Kept so that Reset can stop the running loop before it starts a new one.
	/// </summary>
	private Coroutine LoadProcessCoroutine;
	#endregion

	int updateTargetCount;				// 更新対象となる総数
	int activeSessionNum;				// 現在のセッション数
	bool isErrorCoroutineRunning;		// エラー処理中フラグ(エラー処理を直列化)

	protected override void Awake()
	{
		base.Awake();

		//　シーンをまたいで削除されない
		this.InstanceObjectOnAwake(gameObject);
	}

	protected override void Start()
	{
		base.Start();

		// Starts the LoadProcess loop; until then, queued loads are not processed.
		Reset();
	}

	public string[] GetAllAssetBundleNames()
	{
		if (Manifest != null)
		{
			return Manifest.GetAllAssetBundles();
		}
		// Returns null until a manifest has been loaded.
		return null;
	}

	public void Reset()
	{
		// Stopping the loop drops every queued request, and those requests never become done; the
		// session count and update flag are cleared so the new loop does not wait on downloads
		// that were abandoned.
		if (LoadProcessCoroutine != null)
		{
			StopCoroutine(LoadProcessCoroutine);
			RequestQueue.Clear();
			activeSessionNum = 0;
			isCoroutineRunning = false;
		}
		LoadProcessCoroutine = StartCoroutine(LoadProcess());
	}

	float WaitTime
	{
		get
		{
			// Timeout handed to every NetworkRequest, read from the game properties on each use.
			return GameManager.Instance.GameProperties.DownloadWaitTime;
		}
	}

	public bool IsUpdating
	{
		get { return isCoroutineRunning; }
	}

	/// <summary>
	/// Stores the URL and manifest name used for all later bundle URLs and clears the counters and
	/// flags. The coroutine ends quietly on failure, so a caller that yields on it must check
	/// IsTimeOut and IsError afterwards.
	/// </summary>
	public Coroutine UpdateCache(string url, string manifestName)
	{
		URL = url;
		ManifestName = manifestName;

		UpdatedCount = 0;
		IsTimeOut = false;
		IsError = false;

		return StartCoroutine(updateCache());
	}

	private IEnumerator updateCache()
	{
		using (new CoroutineScope(this))
		{
			// Downloads go through Caching, so nothing starts until the cache is ready and
			// enabled.
			while (!Caching.ready || !Caching.enabled)
			{
				yield return null;
			}

			// マニフェストファイル取得
			var url = string.Format("{0}{1}?datetime={2}", URL, ManifestName, DateTime.Now.ToFileTime());

			// The datetime query holds the current file time, so each manifest request uses a
			// different URL.
			using (NetworkRequest req = new NetworkRequest(new WWW(url), WaitTime))
			{
				// Resumes once the request finishes or times out.
				yield return req;

				if (req.IsTimeOut)
				{
					IsTimeOut = true;
					yield break;
				}

				if (!string.IsNullOrEmpty(req.www.error))
				{
					IsError = true;
					yield break;
				}

				// The manifest bundle holds its AssetBundleManifest under that asset name;
				// Unload(false) frees the bundle but keeps the loaded manifest object.
				Manifest = req.www.assetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
				req.www.assetBundle.Unload(false);

				// マニフェストに従ってダウンロード
				updateTargetCount = Manifest.GetAllAssetBundles().Count(e => !isCached(e));
			}

			// Bundles are handled in manifest order, and a full session count holds back the next
			// one until a download ends.
			foreach (var bundleName in Manifest.GetAllAssetBundles())
			{
				// 接続中セッション数が上限に達している場合は待機
				while (activeSessionNum >= MAX_SESSION_NUM)
				{
					// エラー時は待機を抜ける
					if (IsTimeOut || IsError) yield break;
					yield return null;
				}

				// キャッシュ済みでなければダウンロード開始
				if (!isCached(bundleName))
				{
					// Not awaited. StartCoroutine runs updateBundle up to its first yield, so its
					// SessionScope has already raised activeSessionNum when the next loop pass
					// checks it.
					StartCoroutine(updateBundle(bundleName));
				}
			}

			// 更新対象が完了するまで待機
			while (UpdateTargetCount > UpdatedCount)
			{
				// エラー時は待機を抜ける
				if (IsTimeOut || IsError) yield break;
				yield return null;
			}

			yield return null;
		}
	}

	/// <summary>
	/// データ更新状況検知用リビジョン取得
	/// </summary>
	public Coroutine LoadRevision()
	{
		return StartCoroutine(loadRevision());
	}

	private IEnumerator loadRevision()
	{
		// Bundle "revision", asset "revision" in the bundle@asset form; Revision keeps its old
		// value if the asset comes back null, and the resource is always unloaded.
		string res_name = "revision@revision";
		ResourceManager.Instance.LoadAsync<TextAsset>(res_name, ResourceGroup.Title);
		while (!ResourceManager.Instance.IsDone(res_name))
		{
			yield return null;
		}
		TextAsset asset = ResourceManager.Instance.GetResource<TextAsset>(res_name);
		if (asset != null)
		{
			Revision = asset.text;
		}
		ResourceManager.Instance.Unload(res_name);
	}

	/// <summary>
	/// Puts one bundle into the cache; on a timeout or network error it sets the flag that makes
	/// updateCache stop waiting.
	/// </summary>
	private IEnumerator updateBundle(string bundleName)
	{
		using (new SessionScope(this))
		{
			using (NetworkRequest req = new NetworkRequest(LoadFromCacheOrDownload(bundleName), WaitTime))
			{
				yield return req;

				if (req.IsTimeOut)
				{
					IsTimeOut = true;
					yield break;
				}
				else if (req.IsNetworkError)
				{
					IsError = true;
					yield break;
				}
				else
				{
					// The bundle is only needed in the cache, so it is unloaded along with all its
					// assets; UpdatedCount is what updateCache waits on.
					req.www.assetBundle.Unload(true);
					UpdatedCount++;
					yield break;
				}
			}
		}
	}

	/// <summary>
	/// アセットバンドルのロード開始
	/// 読み込み進捗管理用の LoadStatus インスタンスを返す
	/// </summary>
	public LoadStatus LoadAsync(string bundleName)
	{
		// Lower-cased, so "Chara" and "chara" give the same URL and manifest lookup; each call
		// queues a new request, even for a name already queued.
		LoadRequest request = new LoadRequest(bundleName.ToLower());
		RequestQueue.Enqueue(request);

		return request;
	}

	private IEnumerator LoadProcess()
	{
		while (true)
		{
			// Waits while nothing is queued or while UpdateCache is running, so loads and the
			// update do not share the network.
			if (RequestQueue.Count == 0 || IsUpdating)
			{
				yield return null;
				continue;
			}

			// One request at a time; the next is not dequeued until this one finishes or its error
			// handling ends.
			LoadRequest load_req = RequestQueue.Dequeue();

			using (NetworkRequest req = new NetworkRequest(LoadFromCacheOrDownload(load_req.BundleName), WaitTime))
			{
				yield return req;

				if (req.IsTimeOut)
				{
					// Yielding here makes the loop wait until the error dialog has been handled.
					yield return OnLoadError(req, load_req);
				}
				else if (req.IsNetworkError)
				{
					yield return OnLoadError(req, load_req);
				}
				else
				{
					// ロード完了時
					load_req.OnComplete(req.www.assetBundle);
				}
			}
		}

	}

	string GetBundleURL(string bundleName)
	{
		// No separator is added, so URL must end with one, e.g. a URL ending in "bundles/" plus
		// "chara".
		return URL + bundleName;
	}

	bool isCached(string bundleName)
	{
		// True when the version matching the manifest's hash for this bundle is in the cache;
		// Manifest must already be loaded.
		return Caching.IsVersionCached(GetBundleURL(bundleName), Manifest.GetAssetBundleHash(bundleName));
	}

	WWW LoadFromCacheOrDownload(string bundleName)
	{

		// The datetime query changes the URL on every call; the manifest hash passed alongside
		// decides which cached version is used.
		var url_temp = string.Format("{0}?datetime={1}", GetBundleURL(bundleName), DateTime.Now.ToFileTime());

		return WWW.LoadFromCacheOrDownload(url_temp, Manifest.GetAssetBundleHash(bundleName));
	}

	IEnumerator OnLoadError(NetworkRequest req, LoadRequest load_req)
	{
		// Only one error is handled at a time; a second failure that arrives while the dialog is
		// open returns at once without setting flags.
		if (!isErrorCoroutineRunning)
		{
			isErrorCoroutineRunning = true;

			string caption = null;
			string message = null;

			if (req.IsTimeOut)
			{
				caption = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION);
				message = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_RETRY_CONTENT);
				IsTimeOut = true;
			}
			else if (req.IsNetworkError)
			{
				caption = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION);
				message = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_RETRY_CONTENT);
				IsError = true;
			}

			// The dialog and the return to the title screen happen only when both strings were
			// found.
			if (!string.IsNullOrEmpty(caption) && !string.IsNullOrEmpty(message))
			{
				// TimeOutダイアログ表示
				var dialog = DialogManager.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, caption, message);

				// ダイアログが終了するまで待機
				while (!dialog.IsFinished)
				{
					yield return null;
				}
				// ダイアログを閉じる
				DialogManager.Instance.CloseDialog();

				// Titleに飛ばす
				Reset();
				// Both managers are reset before the scene change, so queued loads from the old
				// scene are dropped.
				ResourceManager.Instance.Reset();
				GameManager.Instance.LoadLevel("Title", false);
			}

			isErrorCoroutineRunning = false;
		}
	}
}
