/*
 * Holds the game's global settings, player data and session values, and passes fade and indicator
 * calls on to a FadeController found under a child object. Awake sets up the string list, the host
 * data, the player and the network manager. Start prepares the audio runtime object and hands it
 * to AudioManager, and Update advances stamina timing every frame. LoadLevel records the scene
 * being left before it loads the next one, either directly or through the Loading scene. The
 * deep-link check reads a code from the Android activity, redeems it through SerialCodeApi and
 * then clears the stored query.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Collections;
using System;
using System.Diagnostics;
using JALLELIX;
using JALLELIX.Data;
using JALLELIX.Api.Request;
using JALLELIX.Api.Response;

namespace JALLELIX
{
	public class GameManager : SingletonMonoBehaviour<GameManager>
	{
		/// <summary>
		/// Java class whose static methods return and clear the deep-link query.
		/// </summary>
		private const string JavaActivityClass = "com.unity.exactivity.ExActivity";
		private const string DeepLinkCodePrefix = "code=";

		[Header("ゲーム全体の設定ファイル")]
		[SerializeField]
		private GameProperties gameProperties = null;

		[Header("メタの設定ファイル")]
		[SerializeField]
		private MetaProperties metaProperties = null;

		/// <summary>
		/// Holds the latest async load; each LoadLevelAsync or LoadLevelAdditiveAsync call replaces
		/// it.
		/// </summary>
		private AsyncOperation asyncOperation;
		private FadeController fadeController;
		private JALLELIX.Data.Player player;
		/// <summary>
		/// Must be set with SetLockContainer before SetEnabledLockContainer or
		/// GetEnabledLockContainer is called, or those throw NullReferenceException.
		/// </summary>
		private GameObject lockContainer;

		private string mRevision = string.Empty;

		public string BeforeSceneName { get; private set; }
		public string CurrentSceneName { get { return SceneManager.GetActiveScene().name; } }
		public JALLELIX.Data.Player Player { get { return player; } }
		private int mLastLoadLevel = -1;
		public int LastLoadLevel { get { return mLastLoadLevel; } }
		public BattleData BattleData { get; set; }

		/// <summary>
		/// Names the target scene while the Loading scene is shown; it is empty after a direct
		/// load.
		/// </summary>
		private string mLoadingNextSceneName = string.Empty;
		public string LoadingNextSceneName { get { return mLoadingNextSceneName; } }

		public GameProperties GameProperties
		{
			get
			{
				return this.gameProperties;
			}
		}

		public MetaProperties MetaProperties
		{
			get
			{
				return this.metaProperties;
			}
		}

		public JALLELIX.Api.Response.GameStart GameState { get; set; }
		public string GameDate { get; set; }				// GAMESTARTでサーバーから返される時刻

		public string SessionID { get; set; }

		public string UUID { get; set; }
		public string SupportID { get; set; }
		public JallelixHost JallelixHost { get; set; }

		public string Revision
		{
			get
			{
				return this.mRevision;
			}
		}

		protected override void Awake()
		{
			// When this returns false the rest of Awake is skipped, so none of the fields below
			// are set on that object.
			if (!this.InstanceObjectOnAwake(gameObject))
			{
				return;
			}

			// Needs a direct child named FadeController; every fade and indicator method below
			// depends on this reference.
			var instance = gameObject.transform.FindChild("FadeController").gameObject;
			this.fadeController = instance.GetComponent<FadeController>();

			JallelixStringList.LoadFromResources();

			this.JallelixHost = UnityEngine.Resources.Load<JallelixHost>("Common/Data/Host/JallelixHost");
			this.player = new JALLELIX.Data.Player();
			SingletonMonoBehaviour<NetworkManager>.Instance.Initialize(new NetworkProperties());
		}

		//単体LoadLevel以外で使用できないかもしれない。別シーン遷移してたらダメかも
		public void SetLockContainer(GameObject target)
		{
			this.lockContainer = target;
		}

		public void SetEnabledLockContainer(bool enabled)
		{
			this.lockContainer.gameObject.SetActive(enabled);
		}

		public bool GetEnabledLockContainer()
		{
			return this.lockContainer.gameObject.activeSelf;
		}

		protected override void Start()
		{
			base.Start();

			// Init Cri-Ware
			var obj = UnityEngine.GameObject.Find("CRIWARE");
			// An object that already has this name is reused instead of a second one being
			// created.
			if (obj == null)
			{
				obj = new UnityEngine.GameObject("CRIWARE");
			}

			CriAtom criAtom = obj.AddComponent<CriAtom>();
			criAtom.dontDestroyOnLoad = true;
			criAtom.dontRemoveExistsCueSheet = true;
			UnityEngine.Object.DontDestroyOnLoad(obj);
			criAtom.acfFile = "JALLELIX.acf";

			// Init AudioManager
			AudioManager.Instance.CriWare = obj;
		}

		protected override void Update()
		{
			if (player == null)
				return;

			player.UpdateUserStaminaTime();
		}

		//****************************************
		// Scene
		//****************************************

		public void LoadLevel(string _scene_name, bool _loading = false)
		{
			// A direct load of the active scene is ignored, but a load through the Loading scene
			// goes ahead even for the same scene.
			if (!_loading)
			{
				if (_scene_name.Equals(SceneManager.GetActiveScene().name))
					return;
			}
			if (_loading)
			{
				mLoadingNextSceneName = _scene_name;
				// Example: LoadLevel("B", true) stores B in LoadingNextSceneName and loads the
				// Loading scene instead.
				_scene_name = "Loading";
			}
			else
			{
				mLoadingNextSceneName = string.Empty;
			}
			// Must run before LoadScene, while CurrentSceneName still names the scene being left.
			// For example, from scene A, LoadLevel("B") sets BeforeSceneName to A and
			// LastLoadLevel to A's build index.
			UpdateLoadLevel();
			SceneManager.LoadScene(_scene_name);
		}

		/// <summary>
		/// Additive and async loads leave BeforeSceneName, LastLoadLevel and LoadingNextSceneName
		/// unchanged.
		/// </summary>
		public void LoadLevelAdditive(string _scene_name)
		{
			if (_scene_name.Equals(SceneManager.GetActiveScene().name))
				return;

			SceneManager.LoadScene(_scene_name, LoadSceneMode.Additive);
		}

		public void LoadLevelAsync(string _scene_name, bool _allowSceneActivation = false)
		{
			if (_scene_name.Equals(SceneManager.GetActiveScene().name))
				return;

			asyncOperation = SceneManager.LoadSceneAsync(_scene_name);

			if (asyncOperation != null)
			{
				// With false, Unity holds the loaded scene at 0.9 progress until
				// allowSceneActivation is set to true.
				asyncOperation.allowSceneActivation = _allowSceneActivation;
				asyncOperation.priority = 4;//SyncOP>AsyncOP so, Async move top priority
			}
		}

		public void LoadLevelAdditiveAsync(string _scene_name, bool _allowSceneActivation = false)
		{
			if (_scene_name.Equals(SceneManager.GetActiveScene().name))
				return;

			asyncOperation = SceneManager.LoadSceneAsync(_scene_name, LoadSceneMode.Additive);

			if (asyncOperation != null)
			{
				asyncOperation.allowSceneActivation = _allowSceneActivation;
				asyncOperation.priority = 4;//SyncOP>AsyncOP so, Async move top priority
			}
		}

		private void UpdateLoadLevel()
		{
			if(string.IsNullOrEmpty(mLoadingNextSceneName))
			{
				// History is recorded only for direct loads. Going through the loading scene
				// leaves BeforeSceneName and LastLoadLevel unchanged.
				BeforeSceneName = CurrentSceneName;
				mLastLoadLevel = SceneManager.GetActiveScene().buildIndex;
			}
		}

		//****************************************
		// fadeController
		//****************************************

		public void FadeIn(Action _onComplete = null, float? _time = null, Color? _to = null)
		{
			// The wrapper gives FadeController a callback that is never null and checks the
			// caller's callback before invoking it.
			this.fadeController.FadeIn(() =>
			{
				if (_onComplete != null)
					_onComplete.Invoke();
			}, _time, _to);
		}

		public void FadeOut(Action _onComplete, float? _time = null, Color? _to = null)
		{
			// A null callback is accepted here because UpdateFade checks for null before invoking
			// it.
			this.fadeController.FadeOut(_onComplete, _time, _to);
		}

		public bool IsFade()
		{
			return this.fadeController.IsFade;
		}

		public bool IsFadeOut()
		{
			return this.fadeController.IsFadeOut;
		}

		public void FadeForceStop()
		{
			this.fadeController.ForceStop();
		}

		public void ResetIndicators ()
		{
			this.fadeController.ResetIndicators ();
		}

		public void ShowIndicator(INDICATOR_TYPE _type, float delay = 0f)
		{
			this.fadeController.ShowIndicator(_type, delay);
		}

		public void HideIndicator(INDICATOR_TYPE _type)
		{
			this.fadeController.HideIndicator(_type);
		}

		public void SetIndicatorLock(INDICATOR_TYPE type, bool f)
		{
			this.fadeController.SetIndicatorLock(type, f);
		}

		public bool GetIndicatorLock(INDICATOR_TYPE type)
		{
			return this.fadeController.GetIndicatorLock(type);
		}

		public void SetIndicatorEventMaskEnable(INDICATOR_TYPE type, bool f)
		{
			this.fadeController.SetIndicatorEventMaskEnable(type, f);
		}

		public bool GetIndicatorEventMaskEnable(INDICATOR_TYPE type)
		{
			return this.fadeController.GetIndicatorEventMaskEnable(type);
		}


		/// <summary>
		/// バトル中断データの削除
		/// </summary>
		public void DeleteBattleResumeData()
		{
			JallelixUtility.DeleteFile(JallelixUtility.XMLDirectory + "BattleSuspendData.bin");
			// Reads GameState through the singleton, so GameState must already be set or this
			// throws NullReferenceException.
			SingletonMonoBehaviour<GameManager>.Instance.GameState.battle_resume_flg = 0;
		}

		/// <summary>
		/// ディープリンクのチェック
		/// </summary>
		/// <returns>Coroutine</returns>
		public Coroutine CheckDeepLink()
		{
			// Returns the started coroutine so a caller can yield on it and wait for the whole
			// check, including the reward dialog.
			return this.StartCoroutine(this.CheckDeepLinkCoroutine());
		}

		/// <summary>
		/// ディープリンクのクエリを持っていればシリアルコード入力。
		/// </summary>
		/// <returns>coroutine</returns>
		private IEnumerator CheckDeepLinkCoroutine()
		{
			string query = this.GetDeepLinkQuery();

			// A null or empty query exits without calling DeleteDeepLinkQuery.
			if (string.IsNullOrEmpty(query))
			{
				yield break;
			}

			// Removes every occurrence of the prefix, so code=ABC123 becomes ABC123; a query
			// without the prefix is used whole.
			string code = query.Replace(DeepLinkCodePrefix, string.Empty);

			// A query that held only the prefix is deleted so it is not checked again.
			if (string.IsNullOrEmpty(code))
			{
				this.DeleteDeepLinkQuery();
				yield break;
			}

			// A temporary object hosts the API component for this one request and is destroyed
			// below.
			var apiObj = new GameObject("SerialCodeApi");
			var api = apiObj.AddComponent<SerialCodeApi>();
			var request = api.InputSerialCode(code);
			// Waits for the request to finish before IsSuccess is read.
			yield return request;

			if (request.IsSuccess)
			{
				var title = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.PRESENT_RECEIPT_CAPTION);
				var message = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.GET_DEEP_LINK_REWARD);
				DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, title, message);

				// Polls once per frame until the dialog reports that it has finished.
				while (!dialog.IsFinished)
				{
					yield return null;
				}

				SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			}

			// Runs whether or not redemption succeeded, so a failed code is cleared and not
			// retried on the next check.
			UnityEngine.Object.Destroy(apiObj);
			this.DeleteDeepLinkQuery();
		}

		/// <summary>
		/// ディープリンクのクエリを取得
		/// </summary>
		/// <returns>クエリ</returns>
		private string GetDeepLinkQuery()
		{
			string query = string.Empty;

			// The using block disposes the Java class reference after the single static call.
			using (AndroidJavaClass a = new AndroidJavaClass(JavaActivityClass))
			{
				query = a.CallStatic<string>("GetDeepLinkQuery");
			}

			return query;
		}

		/// <summary>
		/// ディープリンクのクエリを削除
		/// </summary>
		private void DeleteDeepLinkQuery()
		{
			using (AndroidJavaClass a = new AndroidJavaClass(JavaActivityClass))
			{
				a.CallStatic("DeleteDeepLinkQuery");
			}
		}

		//----------外部SVNからリビジョン取得----------
		[Conditional("DEBUG_TRACE")]
		private void GetSVNRevision()
		{
			// Because of the Conditional attribute, calls to this method compile only when
			// DEBUG_TRACE is defined; without it Revision keeps its empty initial value. The
			// revision asset is saved first and then loaded back from the same resource path.
			JallelixUtility.SaveLatestRevision("Common/Data/Property/RevisionProperty");
			var property = Resources.Load<RevisionProperty>("Common/Data/Property/RevisionProperty");

			if (property != null)
			{
				mRevision = property.Revision;
			}
			else
			{
				// A missing asset leaves Revision empty rather than null.
				mRevision = string.Empty;
			}
		}
	}
}
