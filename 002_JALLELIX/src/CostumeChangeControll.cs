/*
 * Drives the costume-change panel for the character picked in the character list. On each enable
 * it rebuilds one icon for each of that member's costumes in the player's list, loads the worn
 * costume's Live2D portrait and marks the matching icon as worn. Tapping an unworn, owned icon
 * stores its user costume ID and posts the change through the episode selector. CostumeChange
 * updates the member, then closes the curtain, and only in the curtain-closed callback reloads the
 * portrait, which reopens the curtain and plays a voice. Open and Close slide the rail and name
 * label with iTween, and Close hands control back to the episode menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// コスチューム切り替え処理管理クラス.
	/// </summary>
	public class CostumeChangeControll : JallelixBehaviour 
	{
		
#region SerializeFields

		/// <summary>
		/// エピソードの選択管理クラス.
		/// </summary>
		[SerializeField] private EpisodeSelect episodeSelect;

		/// <summary>
		/// レールオブジェクト.
		/// </summary>
		[Header("レールオブジェクト")]
		[SerializeField] private GameObject railRoot;

		/// <summary>
		/// Holds the icons made by CreateCostumeIconList. IconClear destroys and empties it, and
		/// CostumeSet scans it to move the worn mark, so it must only ever contain icons of the
		/// current member.
		/// </summary>
		[Header("管理対象アイコン")]
		[SerializeField] private List<GameObject> iconList = new List<GameObject>();

		[Header("コスチュームアイコンプレハブ")]
		[SerializeField] private GameObject costumeIconPrefab;

		/// <summary>
		/// Grid.
		/// </summary>
		[Header("Grid")]
		[SerializeField] private GameObject gridObj;

		/// <summary>
		/// エピソードメニュー.
		/// </summary>
		[Header("エピソードメニュー")]
		[SerializeField] private GameObject episodeMenu;

		/// <summary>
		/// 戻るボタン.
		/// </summary>
		[SerializeField]
		[Header("戻るボタン")]
		private UISpriteButton closeButton;

		[SerializeField]
		[Header("キャラクターリスト")]
		private CharacterSelectControll characterSelectControll;

		/// <summary>
		/// Overwritten from the character list on every enable. CreateCostumeIcon filters costumes
		/// by it, and SetMemberCostume uses it as the key into the member dictionary.
		/// </summary>
		[SerializeField]
		[Header("現在選択中のキャラクタID")]
		private int member_id = 1;

		/// <summary>
		/// Live2Dを表示しているテクスチャ.
		/// </summary>
		[SerializeField]
		[Header("LIVE2Dオブジェクト")]
		private GameObject live2DTexture;

		[Header("カーテンオブジェクト")]
		[SerializeField]
		private CurtainObj curtain;

		/// <summary>
		/// 衣装名.
		/// </summary>
		[Header("コスチューム名オブジェクト")]
		[SerializeField]
		private GameObject costumeNameObj;

		[Header("コスチューム名ラベル")]
		[SerializeField]
		private UILabel costumeNameLabel;

		/// <summary>
		/// Turned on by CostumeChange and turned off only in the curtain-open callback inside
		/// CostumeSet, so input stays blocked for the whole close, load and reopen sequence.
		/// </summary>
		[Header("タッチ妨害")]
		[SerializeField]
		private GameObject touchDefender;
			
		/// <summary>
		/// 移動時間.
		/// </summary>
		[Header("移動時間")]
		[SerializeField]
		private float moveTime = 0.5f;

		/// <summary>
		/// Set after icons are rebuilt and consumed by Update on a later frame, so the scroll list
		/// is initialised after the new icons exist rather than in the same frame they were
		/// created.
		/// </summary>
		[SerializeField]
		[Header("再整列フラグ")]
		private bool repositionFlg = false;

#endregion // SerializeFileds
		
#region MemberArea

		/// <summary>
		/// 選択されている衣装ID.
		/// </summary>
		private int reservedCostumeID = -1;

		/// <summary>
		/// 座標保管用.
		/// </summary>
		private Vector3 railPosition = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// コスチューム名の座標.
		/// </summary>
		private Vector3 namePosition = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// 現在開放しているコスチュームの数.
		/// </summary>
		private int currentCostumeNum = 0;

#endregion //MemberArea

#region UnityFunction

		/// <summary>
		/// Captures the scene's rail and name label positions once. Open restores them before every
		/// slide-in, because Close leaves both objects parked at their off-screen x values.
		/// </summary>
		protected override void Awake()
		{
			// 生成座標保存
			this.railPosition = this.railRoot.transform.localPosition;
			this.namePosition = this.costumeNameObj.transform.localPosition;
		}

		/// <summary>
		/// The member ID is read before IconReset because both icon filtering and portrait
		/// selection depend on member_id.
		/// </summary>
		private void OnEnable()
		{
			// 戻るボタンイベントセット
			this.closeButton.ClearTapEvent(true, false, false, false);
			this.closeButton.SetTapEvent(CloseButton);

			// 選択されているキャラクタを取得取得
			this.member_id = this.characterSelectControll.SelectedMemberID;

			// アイコンリセット
			IconReset();
		}

		protected override void Start ()
		{
		}

		protected override void Update()
		{
			// スクロールの再セット
			if (this.repositionFlg == true)
			{
				// Passes currentCostumeNum, the count of icons actually created for this member,
				// so the scroll range matches the visible icons; the flag is cleared so this runs
				// once per rebuild.
				this.gridObj.GetComponent<ScrollListControl>().
					Initialize(this.gridObj.GetComponent<UIScrollView>(), this.currentCostumeNum);
				this.repositionFlg = false;
			} // if()
		}

#endregion // UnityFunction
		
#region public method

		/// <summary>
		/// レールを開く.
		/// </summary>
		public void Open()
		{
			// アクティブ化
			this.gameObject.SetActive(true);
			// The rail is activated and reset to its saved position before the tween, so MoveFrom
			// below always ends at the same resting place.
			this.railRoot.SetActive(true);

			// 座標設定
			this.railRoot.transform.localPosition = this.railPosition;

			// iTween処理
			Hashtable args = new Hashtable();
			args.Add("x",			-410);
			args.Add("time",		this.moveTime);
			args.Add("easetype",	iTween.EaseType.easeOutCubic);
			args.Add("islocal",		true);
			
			// MoveFrom jumps the rail to local x -410 and eases it back to the saved position over
			// moveTime; the name label below does the same from x 836.
			iTween.MoveFrom(this.railRoot, args);

			// 衣装名
			this.costumeNameObj.SetActive(true);
			this.costumeNameObj.transform.localPosition = this.namePosition;

			Hashtable args2 = new Hashtable();
			args2.Add("x",			836);
			args2.Add("time",		this.moveTime);
			args2.Add("easetype",	iTween.EaseType.easeOutCubic);
			args2.Add("islocal",	true);

			iTween.MoveFrom(this.costumeNameObj, args2);
		}

		/// <summary>
		/// レールを閉じる.
		/// </summary>
		public void Close()
		{
			// iTween処理
			Hashtable args = new Hashtable();
			// Close reverses Open's rail motion by easing to local x -410. The oncomplete entry
			// calls EndOutTween on this object when the rail arrives.
			args.Add("x",				-410);
			args.Add("time",			this.moveTime);
			args.Add("easetype",		iTween.EaseType.easeOutCubic);
			args.Add("islocal",			true);
			args.Add("oncomplete",		"EndOutTween");
			args.Add("oncompletetarget",	this.gameObject);

			iTween.MoveTo(this.railRoot, args);

			// The name label slides out to x 820 over the same moveTime with no callback, so both
			// tweens end together and only the rail's completion drives the hand-off.
			Hashtable args2 = new Hashtable();
			args2.Add("x",			820);
			args2.Add("time",		this.moveTime);
			args2.Add("easetype",	iTween.EaseType.easeOutCubic);
			args2.Add("islocal",	true);
			
			iTween.MoveTo(this.costumeNameObj, args2);

		}

		/// <summary>
		/// 退場終了処理.
		/// </summary>
		private void EndOutTween()
		{
			// 開いていたオブジェクトを非アクティブ化
			this.gameObject.SetActive(false);

			// エピソードメニューを開く
			this.episodeMenu.GetComponent<EpisodeMenuControll>().Open();
		}

		/// <summary>
		/// 戻るボタン押下処理
		/// </summary>
		/// <param name="sender">Sender.</param>
		public void CloseButton( GameObject sender )
		{
			// Taps are ignored while GameManager reports a fade, so the panel cannot start closing
			// during a scene transition.
			if( SingletonMonoBehaviour<GameManager>.Instance.IsFade() ) return;

			Close();
		}

		//----------------------------------------------------
		// 以下コスチューム関連
		//----------------------------------------------------
		/// <summary>
		/// キャラとLIVE2D設定
		/// </summary>
		/// <param name="_id"></param>
		private void CostumeSet(int _id = -1)
		{
			// A negative id means "whatever the member wears now". CostumeChange calls this with
			// no argument after ChangeCostume, so it reads the costume that was just set.
			int id = _id;
			// 指定がなければ装着中の物を読込
			if( _id < 0 ) id = this.characterSelectControll.SelectedMember.CostumeID;

			// 立ち絵のロード
			SingletonMonoBehaviour<Live2DModelController>.Instance.LoadLive2D(
			                id,
			                this.live2DTexture.GetComponent<UITexture>(),
							() => { this.curtain.Open(() =>
						  	{
								// ボイス再生
								SingletonMonoBehaviour<AudioManager>.Instance.AddVoiceCueSheet(
									this.characterSelectControll.SelectedMemberID, AudioManager.VoiceChannel.Leader);
								// The voice cue sheet is added for the selected member before the
								// costume-choice voice is played for the same member.
								SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_EP_CHOICE_COSTUME,
									this.characterSelectControll.SelectedMemberID);


								// Lowered last, after the curtain has finished opening, which ends
								// the input block that CostumeChange raised.
								this.touchDefender.SetActive(false);
							});
						});

			// デザイン処理
			foreach (var costumeObj in this.iconList)
			{
				// Exactly the icons whose CostumeID equals id get the worn mark and set the name
				// label. If none match, every icon is unworn and the label keeps its previous
				// text.
				CostumeIconObj costumeData = costumeObj.GetComponent<CostumeIconObj>();
				if (id == costumeData.CostumeID)
				{
					// コスチューム名設定
					this.costumeNameLabel.text = costumeData.CostumeName;

					// 着ているマークを表示したいデータ
					costumeData.Wear = true;
				}
				else
				{
					costumeData.Wear = false;
				}
			}
		}

		/// <summary>
		/// コスチュームアイコンタップ.
		/// </summary>
		/// <param name="sender">Sender.</param>
		public void TapCostumeIcon(GameObject sender)
		{
			// Only icons that sit in a drag scroll view are checked. A tap that ends a drag on the
			// parent scroll view is ignored rather than treated as a selection.
			var scrollView = sender.GetComponent<UIDragScrollView>();
			if ( scrollView != null )
			{
				// ドラッグ中の処理中止
				var parent = scrollView.scrollView;
				if ( parent != null && parent.isDragging ) return;
			}

			// コスチュームアイコン情報取得
			CostumeIconObj costumeObj = sender.GetComponent<CostumeIconObj>();

			// Worn icons do nothing; their button is also disabled by the Wear setter.
			if (costumeObj.IsWear == false)
			{
				if (costumeObj.IsExist)
				{
					// The user costume ID is kept so that CostumeChange, when called without an
					// argument, switches to this costume.
					this.reservedCostumeID = costumeObj.UserCostumeID;

					// ネットワーク経由で着替える
					this.episodeSelect.PostCostumeChange(
						this.characterSelectControll.SelectedMember.UserMemberID,
						costumeObj.UserCostumeID);
				}
				else
				{
					// Costumes the player does not own only show an unlock-condition dialog with
					// an OK button; DialogResult closes it.
					SingletonMonoBehaviour<DialogManager>
						.Instance.AddDialog(
							DialogManager.DIALOG_TYPE.COMMON, 
							DialogManager.DIALOG_BUTTON_TYPE.OK,
							"(衣装)解放条件",
							"エピソード「○○○○」を\nパーフェクトクリアすると解放する",
							DialogResult);
				}
			} // if()
		}

		/// <summary>
		/// コスチュームの変更.
		/// </summary>
		public void CostumeChange(int _id = -1)
		{
			// With the default -1, the id comes from reservedCostumeID as set by the last tap on
			// an owned icon.
			int id = _id;
			if( _id < 0 ) id = this.reservedCostumeID;

			// Input is blocked before the member's data changes, and it stays blocked until
			// CostumeSet's curtain-open callback.
			this.touchDefender.SetActive(true);
			
			// 設定情報の切替
			this.characterSelectControll.SelectedMember.ChangeCostume(id);


			// カーテンが閉じた時のコールバック
			this.curtain.Close(() =>
			{
				// これは外置きしてはいけない。
				// 処理が外れていた場合、設定していないコスチュームを表示する
				this.CostumeSet();
			});

		}
#endregion	// public method

#region private method

		/// <summary>
		/// ダイアログのコールバック
		/// </summary>
		/// <param name="_result"></param>
		private void DialogResult(DialogManager.DIALOG_RESULT _result)
		{
			// The dialog is closed whatever result it returns.
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
		}

		/// <summary>
		/// 指定のコスチュームが存在しているか判定.
		/// </summary>
		/// <returns><c>true</c>, if costume was checked, <c>false</c> otherwise.</returns>
		/// <param name="_id">Costume id.</param>
		private bool CheckExistCostume(int _id)
		{
			// A linear scan over the player's costumes by master costume_id. It returns true on
			// the first match and false for an empty list.
			foreach (var costume in
				SingletonMonoBehaviour<GameManager>.Instance.Player.CostumeList)
			{
				if (_id == costume.Data.costume_id) return true;
			}
			return false;
		}

		/// <summary>
		/// アイコン情報初期化
		/// </summary>
		public void IconReset()
		{
			// Old icons are cleared before new ones are built, so iconList and the scroll count
			// reflect only the current member.
			IconClear();
			CreateCostumeIconList();
			this.closeButton.SetTapEvent(CloseButton);
		}

		private void SetMemberCostume()
		{
			// キャラクターごとの装着情報取得
			Dictionary<int, Data.Member> member_list =
				SingletonMonoBehaviour<GameManager>.Instance.Player.GetJallelixMemberList();

			// The dictionary indexer throws KeyNotFoundException if member_id is not a key in the
			// player's member list.
			CostumeSet(member_list[this.member_id].CostumeID);
		}

		/// <summary>
		/// アイコンの作成
		/// </summary>
		private void CreateCostumeIconList()
		{
			// index counts only icons actually created, so the icons get dense indices. For
			// example, five player costumes with two belonging to this member give indices 0 and 1
			// and a currentCostumeNum of 2.
			int index = 0;
			foreach( var costume in SingletonMonoBehaviour<GameManager>.Instance.Player.CostumeList )
			{
				if ( CreateCostumeIcon(index, costume) ) index++;
			}

			this.currentCostumeNum = index;

			// 装着キャラによりLive2Dの立ち絵を読み込む
			SetMemberCostume();

			// ２フレームだとスクロールに反映されない時の処置
			this.repositionFlg = true;
		}

		/// <summary>
		/// 作成アイテムをクリアー
		/// </summary>
		public void IconClear()
		{
			foreach ( var costume in iconList )
			{
				// Unity's Destroy is deferred to the end of the frame, so the list is emptied
				// right away rather than relying on the objects being gone.
				Destroy( costume );
			}

			this.iconList.Clear();
		}

		/// <summary>
		/// コスチュームアイコン生成.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="data">Data.</param>
		/// <param name="exist"> 存在フラグ </param>
		private bool CreateCostumeIcon(int index, Data.Costume data, bool exist = true)
		{
			// Creates an icon, and returns true, only for costumes whose member_id matches the
			// current member. The caller uses the return value to advance its index.
			if ( this.member_id == data.Data.member_id )
			{
				// アイコン生成位置取得
				Transform gridTransform = this.gridObj.transform.FindChild("Grid");
				// The icon is parented under the "Grid" child of gridObj at local zero; the grid
				// and scroll list position it later.
				GameObject costumeIconObj = Instantiate( this.costumeIconPrefab );
				costumeIconObj.transform.parent = gridTransform;
				costumeIconObj.transform.localPosition = Vector3.zero;
				costumeIconObj.transform.localScale = Vector3.one * 0.9166667f;
				
				// Tap is routed to TapCostumeIcon and no hold handler is set. The exist flag
				// defaults to true here, so every generated icon counts as owned.
				costumeIconObj.GetComponent<CostumeIconObj>().SetParam(index, data, TapCostumeIcon, null, exist);
				
				this.iconList.Add( costumeIconObj );
				return true;
			}
			return false;
		}

		/// <summary>
		/// 立ち絵の状態取得.
		/// </summary>
		/// <param name="state">State.</param>
		private void CurtainAnimation(int state)
		{
		}

		/// <summary>
		/// 立ち絵のモーションイベント.
		/// </summary>
		private void CharaMotion()
		{
			// Queues the "glad" motion on the Live2D model that the controller currently holds.
			Live2DModel model = SingletonMonoBehaviour<Live2DModelController>.Instance.CurrentModel.GetComponent<Live2DModel>();
			model.ReserveMotion("glad");
		}
#endregion	// private method
	}
}
