/*
 * Builds a scrolling list of StagePlateObj plates for a chapter. Initialize loads the plate prefab
 * from Resources, creates one plate per stage, parents each plate to gridObj and fills it through
 * SetParam. It keeps every plate in stagePlateList and moves the view back to its start. The
 * InitPosition overloads hand the plate count to ScrollListControl and put the view and its panel
 * at fixed offsets. ChangeDraggableState turns dragging and tapping on or off for every plate, and
 * Clear destroys the plates and then this object.
 */
using UnityEngine;
using System.Collections.Generic;
using JALLELIX;

namespace JALLELIX
{
	/// <summary>
	/// スクローラブル：スクロールするステージプレートと、コールバック
	/// </summary>
	public class StageScrollView : JallelixBehaviour
	{
		/// <summary>
		/// Numbered differently from StagePlateObj.STATE, so values cannot be cast from one enum to
		/// the other unchanged.
		/// </summary>
		public enum STATE : int
		{
			NONE = 0,
			CLEAR,
			NEW,
			EXCELLENT
		}

		// 内部用処理ステップ
		enum STEP : int
		{
			INIT = 0,		// 初期化
			IN_ANIM,		// 展開アニメ
			WAIT,			// 待機
			OUT_ANIM,		// 収束アニメ	
			END,			// 終了
		}

		// ID
		[SerializeField]
		[HeaderAttribute("チャプターID")]
		private int id;

		// グリッド
		[HeaderAttribute("Grid")]
		public GameObject gridObj;

		// スクロールリスト
		[HeaderAttribute("ScrollListControll")]
		[SerializeField]
		private ScrollListControl scrollListControl;

		// スクロールリスト
		[SerializeField]
		[HeaderAttribute("ScrollViewオブジェクト")]
		private GameObject scrollObj;

		// ステージプレート格納リスト
		[SerializeField]
		[HeaderAttribute("所持プレートリスト")]
		private List<GameObject> stagePlateList = new List<GameObject>();

		// ID
		public int ID 
		{
			get { return this.id; }
		}

		/// <summary>
		/// ScrollView返却
		/// </summary>
		public UIScrollView ScrollView
		{
			get
			{
				return this.scrollObj.GetComponent<UIScrollView>();
			}
		}

		/// <summary>
		/// Awake
		/// </summary>
		protected override void Awake()
		{
			// After the base Awake, scrollListControl is replaced with the component found on
			// scrollObj, so the serialized value does not matter.
			base.Awake();

			// コンポーネント取得
			this.scrollListControl = this.scrollObj.GetComponent<ScrollListControl>();
		}

		/// <summary>
		/// Start
		/// </summary>
		protected override void Start()
		{
			base.Start();

			// スクロールビュー初期化
			this.scrollObj.GetComponent<UIScrollView>().ResetPosition();
		}

		/// <summary>
		/// プレートデータをもとにステージ一覧作成
		/// </summary>
		public void Initialize(Data.Chapter chapter,System.Action<Data.Stage> _callback = null)
		{
			// プレハブ取得
			GameObject prefab = Resources.Load("Meta/ChapterSelect/StagePlateObj") as GameObject;
			// Stage order in the chapter decides the order of plates; the index passed on is
			// overwritten by the stage's ID inside StagePlateObj.
			int count = 0;
			foreach(Data.Stage stage in chapter.StageList)
			{
				// ステージプレートオブジェクト作成
				GameObject plateObj = GameObject.Instantiate(prefab);

				// ステージプレート情報登録
				AddStagePlate(count,plateObj,stage,_callback);

				// カウントアップ
				count++;
			}

			// Scrollviewの位置調整
			UIScrollView scroll = this.scrollObj.GetComponent<UIScrollView>();
			// The last argument makes the move take effect at once, and the 0, 0 drag amount is
			// the start of the list.
			scroll.SetDragAmount(0.0f, 0.0f, true);
		}

		/// <summary>
		/// Scrollviewクリア
		/// </summary>
		public void Clear()
		{
			// Plates are destroyed before this object; stagePlateList is not emptied because the
			// object itself goes too.
			foreach(GameObject gb in this.stagePlateList)
			{
				GameObject.Destroy(gb.gameObject);
			}

			GameObject.Destroy(this.gameObject);
		}

		/// <summary>
		/// プレート追加
		/// </summary>
		private void AddStagePlate(int _id,GameObject obj,Data.Stage _stage,System.Action<Data.Stage> _callback = null)
		{
			// The parent is set first, so the position and scale after it are relative to the
			// grid; every plate starts at the grid's origin.
			obj.transform.parent = this.gridObj.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.GetComponent<StagePlateObj>().SetParam(_id,_stage,_callback);
			this.stagePlateList.Add(obj);
		}

		/// <summary> 
		/// 初期位置を0に戻す
		/// </summary>
		public void InitPosition()
		{
			// ScrollListControl receives the current plate count, so this should run after
			// Initialize has added the plates.
			this.scrollListControl.Initialize(
				this.scrollObj.GetComponent<UIScrollView>(),
				this.stagePlateList.Count
			);
			// Only x is kept; y is fixed at -96, the scroll object at y 58, and the panel clip
			// offset is cleared so nothing remains of an earlier scroll.
			this.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, -96, 0);
			this.scrollObj.transform.localPosition = new Vector3(0, 58, 0);
			this.scrollObj.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);

		}

		/// <summary>
		/// 初期位置を0に戻す
		/// </summary>
		public void InitPosition(float x)
		{
			this.scrollListControl.Initialize(
				this.scrollObj.GetComponent<UIScrollView>(),
				this.stagePlateList.Count
			);
			// Same reset as the overload above, but x is also set from the argument.
			this.gameObject.transform.localPosition = new Vector3(x, -96, 0);
			this.scrollObj.transform.localPosition = new Vector3(0, 58, 0);
			this.scrollObj.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
		}

		/// <summary>
		/// プレート選択可否設定
		/// </summary>
		public void ChangeDraggableState(bool flg)
		{
			foreach(GameObject gObj in this.stagePlateList)
			{
				// Each plate must carry both a UIDragScrollView and a UISpriteButton; false stops
				// both dragging and tapping.
				gObj.GetComponent<UIDragScrollView>().enabled = flg;
				gObj.GetComponent<UISpriteButton>().Enable = flg;
			}
		}
	}
}
