/*
 * Loads a Live2D costume's model data through ResourceManager and renders it offscreen into one
 * shared 1024x1024 RenderTexture that UI textures display. A load starts at LoadLive2D, which runs
 * StartLoad as a coroutine. StartLoad creates or reuses the model GameObject, waits for the
 * costume's resource request, parses the model JSON, then loads each file the JSON names through
 * child coroutines whose last yielded value is the result. After the files are assigned, a
 * non-null target makes this costume current and initializes it, every other costume entity is
 * terminated and destroyed, and the resource request is unloaded. live2DEntitys and
 * currentCostumeId are the state these steps share with CurrentModel and CurrentLive2D.
 */
using live2d;
using live2d.error;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace JALLELIX {

	/// <summary>
	/// Live2DModel実体を作るマネージャ
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class Live2DModelController : SingletonMonoBehaviour<Live2DModelController> {

		/// <summary>
		/// Pairs a formatted costume id such as "0012" with the Live2DModel component that PreLoad
		/// creates for it; the id is fixed at construction and equals the entity's dictionary key.
		/// </summary>
		private class Live2DEntity {

			public Live2DEntity(string _formed_id) {
				CostumeId = _formed_id;
			}

			public string CostumeId { get; private set; }
			public Live2DModel Model { get; set; }
		}

		/// <summary>
		/// USE_AREA is 0 and each later entry counts up by one, so TEXTURE_UV_H is 8 and
		/// ELEMENTS_NUM is 9, the number of entries before it.
		/// </summary>
		public enum RENDER_SETTING_ELEMENTS {
			USE_AREA = 0,
			MODEL_X,
			MODEL_Y,
			MODEL_W,
			MODEL_H,
			TEXTURE_UV_X,
			TEXTURE_UV_Y,
			TEXTURE_UV_W,
			TEXTURE_UV_H,
			ELEMENTS_NUM,
		}

		private const string Live2DPath = "Episode/Live2D/";
		/// <summary>
		/// With the prefix and suffix, costume "0012" maps to directory "live2d_0012@" and model
		/// file "live2d_0012@0012_model", before CorrectResourcePath adds an extension.
		/// </summary>
		private const string Live2DDirectoryPrefix = "live2d_";
		private const string Live2DModelSuffix = "_model";
		private const string HitAreaResourcesPath = "Episode/HitAreaNGUI";

		/// <summary>
		/// Canvas size sets the RenderTexture in Awake; the UI texture size sets the widget size in
		/// MakeRenderTarget.
		/// </summary>
		private const int CANVAS_SIZE_W = 1024;
		private const int CANVAS_SIZE_H = 1024;
		private const int UI_TEXTURE_SIZE_W = 1024;
		private const int UI_TEXTURE_SIZE_H = 1024;
		private const float LIVE2D_MODEL_SCALE_X = 1.0f;
		private const float LIVE2D_MODEL_SCALE_Y = 1.0f;
		private const float LIVE2D_MODEL_SCALE_Z = 1.0f;
		private const int CANVAS_NUM = 2;

		/// <summary>
		/// Holds the child coroutine StartLoad started most recently, so StopCoroutine can stop it;
		/// load is read only in StopCoroutine.
		/// </summary>
		private IEnumerator controll;
		private IEnumerator load;

		[SerializeField][Header("ループモーション")] private Live2DMotionSequence loopMotionSequence;
		[SerializeField] private bool debugHitArea;
		private RenderTexture renderTexture;
		/// <summary>
		/// Keyed by formatted costume id; after a StartLoad run completes, it holds only the
		/// costume that run loaded.
		/// </summary>
		private Dictionary<string, Live2DEntity> live2DEntitys;

		/// <summary>
		/// An empty currentCostumeId means no model is current; CurrentModel and CurrentLive2D
		/// throw KeyNotFoundException while it names no entity in live2DEntitys.
		/// </summary>
		[Header("確認用")]
		[SerializeField] private string currentCostumeId = string.Empty;

		public GameObject HitAreaObj {
			get { return SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<GameObject>(HitAreaResourcesPath); }
		}

		public bool DebugHitArea {
			get { return debugHitArea; }
		}

		public GameObject CurrentModel {
			get { return live2DEntitys[currentCostumeId].Model.gameObject; }
		}

		public Live2DModel CurrentLive2D {
			get { return live2DEntitys[currentCostumeId].Model; }
		}

		public Live2DMotionSequence LoopMotionSequence {
			get { return loopMotionSequence; }
		}


		/// <summary>
		/// Only the instance that passes InstanceCheckOnAwake initializes, so the dictionary,
		/// render texture and camera setup happen once.
		/// </summary>
		protected override void Awake() {
			base.Awake();

			if(InstanceCheckOnAwake()) {

				live2DEntitys = new Dictionary<string, Live2DEntity>();

				// Canvasサイズからあわせたrendertextureを作る
				renderTexture = new RenderTexture(
					CANVAS_SIZE_W,
					CANVAS_SIZE_H,
					0,
					RenderTextureFormat.ARGB32
				);

				// カメラの諸所の設定
				Camera thisCamera = gameObject.GetComponent<Camera>();
				// With cullingMask 0 the camera draws no scene layers, and it clears to
				// transparent before writing into renderTexture; it stays disabled until StartLoad
				// sets up a model for a target.
				thisCamera.cullingMask = 0;
				thisCamera.clearFlags = CameraClearFlags.SolidColor;
				thisCamera.backgroundColor = Color.clear;
				thisCamera.orthographic = true;
				thisCamera.orthographicSize = 1.0f;
				thisCamera.nearClipPlane = 0.0f;
				thisCamera.farClipPlane = 1.0f;
				thisCamera.useOcclusionCulling = false;
				thisCamera.targetTexture = renderTexture;
				thisCamera.enabled = false;

				currentCostumeId = string.Empty;

				// あたり判定用のモデルはリソース管理の対象外とする
				SingletonMonoBehaviour<ResourceManager>.Instance.Load<GameObject>(HitAreaResourcesPath, ResourceGroup.Live2D);

				// Initializes the Live2D library in Awake, before any load that LoadLive2D starts
				// can run.
				Live2D.init();
			}
		}

		/// <summary>
		/// Unity calls this in the editor when inspector values change; it pushes the debugHitArea
		/// flag to every loaded model.
		/// </summary>
		private void OnValidate() {
			if(live2DEntitys == null) { return; }
			foreach(KeyValuePair<string, Live2DEntity> _pair in live2DEntitys) {
				_pair.Value.Model.VisualizeHitArea(DebugHitArea);
			}
		}


		/// <summary>
		/// D4 pads to at least four digits: 12 becomes "0012", and 12345 stays "12345".
		/// </summary>
		private string GetFormedCostumeId(int _id) {
			return string.Format("{0:D4}", _id);
		}


		public GameObject PreLoad(int _formed_id) {
			return PreLoad(GetFormedCostumeId(_formed_id));
		}
		/// <summary>
		/// Returns the same GameObject on repeat calls for one id; the first call creates a child
		/// named, for example, "0012_Live2DModel" under this object and registers its entity.
		/// </summary>
		private GameObject PreLoad(string _formed_id) {

			Live2DEntity entity = null;
			live2DEntitys.TryGetValue(_formed_id, out entity);

			if(entity == null) {
				entity = new Live2DEntity(_formed_id);
				GameObject _go = new GameObject(_formed_id + "_Live2DModel");
				JallelixUtility.SetParent(gameObject, _go, true);
				entity.Model = _go.AddComponent<Live2DModel>();
				live2DEntitys.Add(_formed_id, entity);
			}
			return entity.Model.gameObject;
		}


		#region Loader

		/// <summary>
		/// Passes true for tap reaction.
		/// </summary>
		public void LoadLive2D(int _costume_id, UITexture _target, System.Action _onComplete = null) {
			string _formed_id = GetFormedCostumeId(_costume_id);
			LoadLive2D(_formed_id, _target, true, _onComplete);
		}

		public void LoadLive2D(int _costume_id, UITexture _target, bool _is_tap_reaction, System.Action _onComplete = null) {
			string _formed_id = GetFormedCostumeId(_costume_id);
			LoadLive2D(_formed_id, _target, _is_tap_reaction, _onComplete);
		}

		/// <summary>
		/// currentCostumeId changes only near the end of StartLoad, so this check does not skip a
		/// second call made while the same costume is still loading.
		/// </summary>
		public void LoadLive2D(string _formed_id, UITexture _target, bool _is_tap_reaction , System.Action _onComplete = null) {

			if(currentCostumeId == _formed_id) {
				return;
			}

			StartCoroutine(StartLoad(_formed_id, _target, _is_tap_reaction, _onComplete));
		}


		public string LoadLive2DAsync(int id, ResourceGroup grp = ResourceGroup.Live2D) {
			string _formed_id = GetFormedCostumeId(id);
			return LoadLive2DAsync(_formed_id, grp);
		}

		/// <summary>
		/// GetDirectoryName always ends in "@", so this branch is taken on every call; for "0012"
		/// it requests "live2d_0012@*" and returns that string as the key StartLoad polls and later
		/// unloads.
		/// </summary>
		public string LoadLive2DAsync(string id, ResourceGroup grp = ResourceGroup.Live2D) {
			string resPath = GetDirectoryName(id);

			if(resPath.EndsWith("@")) {
				resPath = resPath + "*"; //ファイルパスの囲いが * なので、
				SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(resPath, grp);
			}

			return resPath;
		}

		private IEnumerator StartLoad(string _formed_id, UITexture _target, bool _is_tap_reaction, System.Action _onComplete) {

			PreLoad(_formed_id);

			// PreLoad has just added this key if it was missing, so the indexer finds it.
			Live2DEntity entity = live2DEntitys[_formed_id];
			entity.Model.Live2DName = _formed_id;
			entity.Model.gameObject.transform.localScale = new Vector3(LIVE2D_MODEL_SCALE_X, LIVE2D_MODEL_SCALE_Y, LIVE2D_MODEL_SCALE_Z);


			//リソースの読み込み
			string req_id = LoadLive2DAsync(_formed_id);
			while(!SingletonMonoBehaviour<ResourceManager>.Instance.IsDone(req_id)) {
				yield return null;
			}

			//モデルファイルの呼び出し
			IEnumerator controll = this.controll = LoadModelJson(_formed_id);
			StartCoroutine(controll);
			while(controll.Current == null) { yield return null; }

			// The parsed model JSON; the steps below read its "model", "textures", "physics",
			// "pose", "expressions", "motions", "motion_param" and "setting" entries.
			live2d.Value jsonValue = controll.Current as live2d.Value;





			//mocファイルの呼び出し
			controll = this.controll = LoadFile<TextAsset>(_formed_id, jsonValue.get("model").toString());
			StartCoroutine(controll);
			while(controll.Current == null) { yield return null; }
			entity.Model.MocFile = controll.Current as TextAsset;

			//テクスチャの呼び出し
			controll = this.controll = LoadFiles<Texture2D>(_formed_id, jsonValue.get("textures").getVector(null));
			StartCoroutine(controll);
			while(controll.Current == null) { yield return null; }
			entity.Model.Textures = controll.Current as Texture2D[];

			//物理演算ファイル(揺れ)の呼び出し
			controll = this.controll = LoadFile<TextAsset>(_formed_id, jsonValue.get("physics").toString());
			StartCoroutine(controll);
			while(controll.Current == null) { yield return null; }
			entity.Model.PhysicsFile = controll.Current as TextAsset;

			//ポーズファイルの呼び出し(腕を上げるなど、ID絡みの演算を補佐する)
			controll = this.controll = LoadFile<TextAsset>(_formed_id, jsonValue.get("pose").toString());
			StartCoroutine(controll);
			while(controll.Current == null) { yield return null; }
			entity.Model.PoseFile = controll.Current as TextAsset;

			//表情ファイルの呼び出し(うれし顔など)
			controll = this.controll = LoadExpressions(_formed_id, jsonValue.get("expressions").getVector(null));
			StartCoroutine(controll);
			while(controll.Current == null) { yield return null; }
			entity.Model.Expressions = controll.Current as Dictionary<string, TextAsset>;

			//モーションファイル(動き)の呼び出し
			controll = this.controll = LoadMotions(_formed_id, jsonValue.get("motions"));
			StartCoroutine(controll);
			while(controll.Current == null) { yield return null; }
			entity.Model.Motions = controll.Current as Dictionary<string, List<TextAsset>>;

			//モーションパラメータファイル(モーションに付随する諸所の情報)の呼び出し
			controll = this.controll = LoadMotionParam(_formed_id, jsonValue.get("motion_param").toString());
			StartCoroutine(controll);
			while(controll.Current == null) { yield return null; }
			entity.Model.MotionParams = controll.Current as Dictionary<string, Live2DModel.Live2DMotionParam>;

			//セッティングファイル
			controll = this.controll = LoadSetting(_formed_id, jsonValue.get("setting").toString());
			StartCoroutine(controll);
			while(controll.Current == null) { yield return null; }
			entity.Model.Setting = controll.Current as Live2DModel.Live2DSetting;


			//モデルの設定
			if(_target != null) {
				currentCostumeId = _formed_id;

				Camera thisCamera = gameObject.GetComponent<Camera>();
				thisCamera.enabled = true;
				// Destroys the target's existing children before Initialize builds on the same
				// target object.
				ClearHitArea(_target.gameObject);


				//セットアップ
				entity.Model.SetUpValue(jsonValue);
				entity.Model.IsTapReaction = _is_tap_reaction;
				entity.Model.Initialize(_target.gameObject);
			}

			jsonValue = null;


			//メモリの開放
			List<string> removeList = new List<string>();
			var otherEntities = live2DEntitys.Where(_p => _p.Key != _formed_id);
			foreach(KeyValuePair<string, Live2DEntity> _pair in otherEntities) {
				_pair.Value.Model.Terminate();
				Destroy(_pair.Value.Model.gameObject);
				removeList.Add(_pair.Key);
			}

			foreach(var _id in removeList) {
				live2DEntitys.Remove(_id);
				if(_id == currentCostumeId) { currentCostumeId = string.Empty; }
            }


			// Releases the "live2d_…@*" request; the assets already assigned stay referenced by
			// the model.
			SingletonMonoBehaviour<ResourceManager>.Instance.Unload(req_id);

			// Destroy takes effect at the end of the frame, so this wait lets the removed models
			// go before UnloadUnusedAssets runs.
			yield return null;

			Resources.UnloadUnusedAssets();
			// The model is activated and _onComplete is called even when the target was null.
			entity.Model.gameObject.SetActive(true);
			if(_onComplete != null) {
				_onComplete();
			}
		}

		private int GetMemberId(string _formed_id) {
			// Parses the id's last character, so "0012" gives 2; a non-digit last character makes
			// int.Parse throw FormatException.
			return int.Parse(_formed_id.LastOrDefault().ToString());
		}

		private string GetDirectoryName(string _costume_id) {
			return Live2DDirectoryPrefix + _costume_id + "@";
		}

		/// <summary>
		/// 移行期間のプレースメント用
		/// </summary>
		private string CorrectResourcePath(string _path) {
			// Replace changes every ".json" in the path: "a.json" becomes "a.bytes", "tex.png" is
			// kept, and "pose" or "x.mtn" get ".bytes" appended.
			string ret = _path.Replace(".json", ".bytes");

			// .pngとピリオドbytes以外のファイルは拡張子を喰ってる可能性あり。
			if(!ret.EndsWith(".png") && !ret.EndsWith(".bytes")) {
				ret += ".bytes";
			}

			return ret;
		}

		private IEnumerator LoadModelJson(string _costume_id) {
			string path = CorrectResourcePath(GetDirectoryName(_costume_id) + _costume_id + Live2DModelSuffix);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<TextAsset>(path, ResourceGroup.Live2D);

			while(!SingletonMonoBehaviour<ResourceManager>.Instance.IsDone(path)) {
			yield return null;
		}

		TextAsset data = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<TextAsset>(path); 
		live2d.Value jsonvalue = Json.parseFromBytes(data.text.ToCharArray());
			yield return jsonvalue;
		}

		/// <summary>
		/// Loads one expression file after another; each entry needs "file" and "name", and a
		/// repeated name makes Dictionary.Add throw ArgumentException.
		/// </summary>
		private IEnumerator LoadExpressions(string _costume_id, List<live2d.Value> _list) {
			Dictionary<string, TextAsset> ret = new Dictionary<string, TextAsset>();

			foreach(live2d.Value _value in _list) {
				//表情モーションの呼び出し
				string path = CorrectResourcePath(GetDirectoryName(_costume_id) + _value.get("file").toString());

				SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<TextAsset>(path, ResourceGroup.Live2D);
				while(!SingletonMonoBehaviour<ResourceManager>.Instance.IsDone(path)) {
					yield return null;
				}

				ret.Add(_value.get("name").toString(), SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<TextAsset>(path));
			}

			yield return ret;
		}


		/// <summary>
		/// Builds a map from motion group name to that group's motion files, keeping the JSON array
		/// order; each array element supplies its path through "file".
		/// </summary>
		private IEnumerator LoadMotions(string _costume_id, live2d.Value _dic) {
			Dictionary<string, List<TextAsset>> ret = new Dictionary<string, List<TextAsset>>();

			string[] keyNames = _dic.keySet().ToArray();
			foreach(string motionName in keyNames) {
				live2d.Value mtnValue = _dic.get(motionName);

				//サイズの確定
				if(ret.ContainsKey(motionName)){
					//メモリの開放
					ret[motionName].Clear();
					ret[motionName] = null;
					ret.Remove(motionName);
				}

				List<TextAsset> list = new List<TextAsset>();
				ret.Add(motionName, list);


				int size = mtnValue.getVector(null).Count;

				//モーションファイルの呼び出し
				for(int j = 0; j < size; j++) {
					string path = CorrectResourcePath(GetDirectoryName(_costume_id) + mtnValue.get(j).get("file").toString());

					SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<TextAsset>(path, ResourceGroup.Live2D);
					while(!SingletonMonoBehaviour<ResourceManager>.Instance.IsDone(path)) {
						yield return null;
					}
					ret[motionName].Add(SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<TextAsset>(path));
				}
			}

			yield return ret;
		}

		/// <summary>
		/// Reads the "motion_param" array from the named file and keys each parameter by its
		/// "name"; a repeated name makes Add throw.
		/// </summary>
		private IEnumerator LoadMotionParam(string _costume_id, string _param_name) {
			Dictionary<string, Live2DModel.Live2DMotionParam> ret = new Dictionary<string, Live2DModel.Live2DMotionParam>();

			string path = CorrectResourcePath(GetDirectoryName(_costume_id) + _param_name);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<TextAsset>(path, ResourceGroup.Live2D);
			while(!SingletonMonoBehaviour<ResourceManager>.Instance.IsDone(path)) {
				yield return null;
			}
			TextAsset motionParam = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<TextAsset>(path);
			live2d.Value motionParamRootValue = Json.parseFromBytes(motionParam.text.ToCharArray());
			live2d.Value motionParamValue = motionParamRootValue.get("motion_param");

			int size = motionParamValue.getVector(null).Count;
			for(int i = 0; i < size; i++) {
				//パラメータの取得
				string targetName = motionParamValue.get(i).get("name").toString();
				int fadeIn = 1000;
				// If the text does not parse, TryParse writes 0 to the variable (false for loop),
				// replacing the value assigned before it.
				int.TryParse(motionParamValue.get(i).get("fade_in").toString(), out fadeIn);
				int fadeOut = 1000;
				int.TryParse(motionParamValue.get(i).get("fade_out").toString(), out fadeOut);
				bool loop = false;
				bool.TryParse(motionParamValue.get(i).get("loop").toString(), out loop);

				//パラメータクラスの作成
				Live2DModel.Live2DMotionParam param = new Live2DModel.Live2DMotionParam();
				param.FadeIn = fadeIn;
				param.FadeOut = fadeOut;
				param.IsLoop = loop;

				ret.Add(targetName, param);
			}

			yield return ret;
		}

		private IEnumerator LoadSetting(string _costume_id, string _setting_name) {

			Live2DModel.Live2DSetting ret = new Live2DModel.Live2DSetting();

			string path = CorrectResourcePath(GetDirectoryName(_costume_id) + _setting_name);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<TextAsset>(path, ResourceGroup.Live2D);
			while(!SingletonMonoBehaviour<ResourceManager>.Instance.IsDone(path)) {
				yield return null;
			}
			TextAsset setting = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<TextAsset>(path);
			live2d.Value settingRootValue = Json.parseFromBytes(setting.text.ToCharArray());
			// Invariant culture makes "1.5" parse the same on every device locale; a missing or
			// non-numeric value makes float.Parse throw.
			float x = float.Parse(settingRootValue.get("setting").get("x").toString(), System.Globalization.CultureInfo.InvariantCulture);
			float y = float.Parse(settingRootValue.get("setting").get("y").toString(), System.Globalization.CultureInfo.InvariantCulture);
			float scale = float.Parse(settingRootValue.get("setting").get("scale").toString(), System.Globalization.CultureInfo.InvariantCulture);
			ret.Position = new Vector3(x, y);
			ret.Scale = scale;

			yield return ret;
		}


		/// <summary>
		/// Waits for one asset of type T and yields it as its last value; the outer loop ends only
		/// when that value is non-null.
		/// </summary>
		private IEnumerator LoadFile<T>(string _costume_id, string _file_name) where T : UnityEngine.Object{

			string path = CorrectResourcePath(GetDirectoryName(_costume_id) + _file_name);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<T>(path, ResourceGroup.Live2D);
			while(!SingletonMonoBehaviour<ResourceManager>.Instance.IsDone(path)) {
				yield return null;
			}

			yield return SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<T>(path);
		}

		/// <summary>
		/// Loads the files one after another into an array in list order; an empty list yields an
		/// empty array, which is non-null, so StartLoad's wait still ends.
		/// </summary>
		private IEnumerator LoadFiles<T>(string _costume_id, List<live2d.Value> _file_names) where T : UnityEngine.Object {

			T[] ret = new T[_file_names.Count];

			for(int i = 0; i < _file_names.Count; i++) {
				string path = GetDirectoryName(_costume_id) + _file_names[i].toString();
				SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<T>(path, ResourceGroup.Live2D);
				while(!SingletonMonoBehaviour<ResourceManager>.Instance.IsDone(path)) {
					yield return null;
				}
				ret[i] = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<T>(path);
			}

			yield return ret;
		}

		#endregion

		/// <summary>
		/// Every target gets the same renderTexture with the full 0–1 UV rect and a 1024x1024
		/// widget size, so all of them show this controller's single camera output.
		/// </summary>
		public IUITextureProperty MakeRenderTarget(GameObject _target) {
			// デフォルトはcanvasサイズに併せる。
			Rect canvasSize = new Rect(
				0,
				0,
				1.0f,
				1.0f
			);

			IUITextureProperty textureProperty = _target.GetComponent<IUITextureProperty>();
			textureProperty.Texture = renderTexture;
			textureProperty.UvRect = canvasSize;
			IBaseProperty baseProperty = _target.GetComponent<IBaseProperty>();
			baseProperty.Width = UI_TEXTURE_SIZE_W;
			baseProperty.Height = UI_TEXTURE_SIZE_H;

			return textureProperty;
		}


		/// <summary>
		/// Destroys each GameObject that GetAllChildren returns for the target; the objects
		/// disappear at the end of the frame.
		/// </summary>
		private void ClearHitArea(GameObject _target) {
			GameObject[] children = _target.GetAllChildren(false);
			foreach(GameObject _child in children){
				Destroy(_child);
			}
		}


		/// <summary>
		/// Stops running child coroutines and releases the hit area resource; the null check covers
		/// a ResourceManager that is already gone.
		/// </summary>
		protected override void OnDestroy() {
			StopCoroutine();
			if(SingletonMonoBehaviour<ResourceManager>.Instance != null) {
				SingletonMonoBehaviour<ResourceManager>.Instance.Unload(HitAreaResourcesPath);
			}
		}

		public void StopCoroutine() {

			if(controll != null) {
				StopCoroutine(controll);
			}

			if(load != null) {
				StopCoroutine(load);
			}

		}


	}
}
