/*
 * Base for every dialog: it stores the settings from DialogSetting, plays a 0.3 second scale
 * animation on open and close, and reports the tapped result. The expected order is DialogSetting,
 * then OpenDialog, then a tap in OnTapButton that sets Result and starts the close, whose
 * completion sets IsFinished. The temporary open and close pair reuse the same animation but only
 * toggle IsTemporarilyFinished. Buttons under the dialog are disabled while an animation runs and
 * enabled again when an opening animation completes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JALLELIX {
	// ダイアログ基底クラス
	[RequireComponent(typeof(UIWidget))]
	public abstract class DialogBase : JallelixBehaviour {
		// 定数
		const float DIALOG_ANIMATION_TIME = 0.3f;
		
		// フィールド
		[SerializeField]
		DialogManager.DIALOG_BUTTON_TYPE	type		= DialogManager.DIALOG_BUTTON_TYPE.OK;
		[SerializeField]
		string					header	= null;
		[SerializeField]
		string					body	= null;

		protected System.Action<DialogManager.DIALOG_RESULT>	OnResultReceiver	= null;
		
		protected List<GameObject>				buttonList			= null;
		protected int							openSE				= 0;
		protected UIWidget widget;
		// The offset that OpenDialog has already added to each child widget.
		Dictionary<UIWidget, int> openedDepths = new Dictionary<UIWidget, int>();

// プロパティ

		public event System.Action< GameObject > OpenComplete = delegate {};

		// ダイアログ結果
		public DialogManager.DIALOG_RESULT Result {
			get; protected set;
		}

		protected DialogManager.DIALOG_BUTTON_TYPE Type {
			get {
				return type;
			}
			
			set {
				type = value;
			}
		}
		

		// ダイアログのルートの深さ
		protected int RootDepth {
			get {
				return widget.depth;
			}
			
			set {
				widget.depth = value;
			}
		}
		

		// タイトル文言
		protected string Header {
			get {
				return header;
			}
			
			set {
				header = value;
			}
		}
		

		// 本体文言
		protected string Body {
			get {
				return body;
			}
			
			set {
				body = value;
			}
		}
		

		public bool IsFinished {
			get; 
			protected set;
		}

		public bool IsTemporarilyFinished {
			get; 
			protected set;
		}

		protected DialogManager.DialogInfo DialogInfo {
			get;
			private set;
		}

// シューティングメソッド

		/////////////////////////////////////////////////////////////////

		// 初期化
		protected override void Awake() {
			base.Awake();
			
			buttonList			= new List<GameObject>();
			// Every dialog plays this cue when an open or temporary open starts; subclasses can
			// change the protected field after this.
			openSE				= AtomCueList.BGM_SE_VC.SE_MENU_POPUP;

			// RequireComponent guarantees the root UIWidget that RootDepth reads and writes.
			widget = transform.GetComponent<UIWidget>();
		}

// インプリメンテーション

		/////////////////////////////////////////////////////////////////

		// ダイアログ設定
		public virtual void DialogSetting(
			DialogManager.DialogInfo info,
			int depth
		) {
			Type			= info.ButtonType;
			
			// Here depth is the controller's stack depth times 100, for example 200 for the second
			// dialog.
			RootDepth		= depth;

			Header			= info.Header;
			Body			= info.Body;

			DialogInfo		= info;
		}

		/// <summary>
		/// 再帰的に指定した子供にdepthを設定する
		/// </summary>
		protected void SetDepthAllChildrens( int depth ) {
			var children = transform.GetComponentsInChildren< UIWidget >();
			for( int i = 0; i < children.Length; ++i ) {
				// Adds the offset to each widget's own depth rather than replacing it. The root
				// widget keeps its own depth.
				if( children[ i ] == widget ) {
					continue;
				}
				children[ i ].depth += depth;
			}
		}

		// ダイアログ表示
		public virtual void OpenDialog( System.Action<DialogManager.DIALOG_RESULT> _receiver ) {
			IsFinished	= false;
			IsTemporarilyFinished = false;
			
			OnResultReceiver	= _receiver;

			openDialog( "OpenDialogComplete" );
			
			// This runs after openDialog. Each child widget ends at its own depth plus RootDepth: a
			// dialog that is opened again, such as the resident one, does not gain the offset
			// again, and widgets added since the last open get it once.
			foreach( UIWidget child in transform.GetComponentsInChildren< UIWidget >() ) {
				if( child == widget ) {
					continue;
				}
				int opened;
				openedDepths.TryGetValue( child, out opened );
				// Example: a child at depth 5 opened at RootDepth 300 becomes 305; opened again at
				// 200 it becomes 305 + 200 - 300 = 205.
				child.depth += RootDepth - opened;
				openedDepths[ child ] = RootDepth;
			}
		}
		
		// ダイアログ表示アニメーション
		protected virtual void OpenDialogHandler( float _value ){
			gameObject.transform.localScale = new Vector3( _value, _value, 1.0f );
		}
		
		// ダイアログオープン完了
		protected virtual void OpenDialogComplete(){
			// ダイアログボックス内のすべてのボタンをタッチ可に
			foreach( NGUIButtonBase button in GetComponentsInChildren< NGUIButtonBase >() ) {
				button.Enable = true;
			}

			SingletonMonoBehaviour< DialogManager >.Instance.OpenDialogCompleteNotice();
			// Fires after the manager notice, once the buttons are touchable.
			OpenComplete( gameObject );
		}
		
		// アイドルに戻る ボタンのイベントを戻す
		public virtual void Refresh() {
		}

		public void SetButtonAcitive( bool _active ) {
			foreach( GameObject button in buttonList ) {
				var box		= button.GetComponent<BoxCollider2D>();

				box.enabled		= _active;
			}
		}
		
		// ボタンタッチ
		protected virtual void OnTapButton( DialogManager.DIALOG_RESULT result ) {
			Result = result;

			// The close animation ends in CloseDialogComplete, which sets IsFinished; the dialog
			// object itself is not removed here.
			CloseDialog();
		}
		
		// ダイアログ　クローズ
		protected virtual void CloseDialog(){
			closeDialog( "CloseDialogComplete" );
		}
		
		// ダイアログクローズアニメーション
		protected virtual void CloseDialogHandler( float _value ){
			gameObject.transform.localScale = new Vector3( _value, _value, 1.0f );
		}
		
		// ダイアログクローズ完了
		protected virtual void CloseDialogComplete(){
			IsFinished		= true;
		}
		
		// ダイアログ一旦開く
		public void TemporarilyOpenDialog() {
			IsTemporarilyFinished	= false;

			// Unlike OpenDialog, this keeps the stored receiver and child depths and does not fire
			// OpenComplete.
			openDialog( "TemporarilyOpenDialogComplete" );
		}
		
		// ダイアログ一旦開く完了
		protected virtual void TemporarilyOpenDialogComplete() {
			// ダイアログボックス内のすべてのボタンをタッチ可に
			foreach( NGUIButtonBase button in GetComponentsInChildren< NGUIButtonBase >() ) {
				button.Enable		= true;
			}
		}
		
		// ダイアログ一旦閉じる
		public void TemporarilyCloseDialog() {
			// Leaves IsFinished untouched, so a temporarily closed dialog can be reopened with
			// TemporarilyOpenDialog.
			closeDialog( "TemporarilyCloseDialogComplete" );
		}
		
		// ダイアログクローズ完了
		protected virtual void TemporarilyCloseDialogComplete() {
			IsTemporarilyFinished = true;
		}
		
		// ダイアログクローズアニメーション
		void closeDialog( string on_complete) {
			// Buttons are disabled first so nothing can be tapped while the dialog shrinks from
			// scale 1 to 0.
			foreach( NGUIButtonBase button in GetComponentsInChildren< NGUIButtonBase >() ) {
				button.Enable			= false;
			}

			// iTween calls the update and completion methods by their string names, so renaming
			// any of them stops the update or completion without a compile error.
			iTween.ValueTo (gameObject, iTween.Hash(
					"from",			1.0f,
					"to",			0.0f,
					"time",			DIALOG_ANIMATION_TIME,
					"easetype",		iTween.EaseType.easeOutExpo,

					"onupdate",		"CloseDialogHandler",
					"onupdatetarget",	gameObject,

					"oncomplete",		on_complete
			));
		
		}
		
		// ダイアログ表示アニメーション
		void openDialog( string on_complete) {
			foreach( NGUIButtonBase button in GetComponentsInChildren< NGUIButtonBase >() ) {
				button.Enable			= false;
			}

			// Forces scale 0 before the tween so the grow always starts from nothing, even when
			// the dialog was left at another scale.
			gameObject.transform.localScale = new Vector3( 0.0f, 0.0f, 1.0f );

			iTween.ValueTo( gameObject, iTween.Hash(
					"from",			0.0f,
					"to",			1.0f,
					"time",			DIALOG_ANIMATION_TIME,
					"easetype",		iTween.EaseType.easeOutBack,

					"onupdate",		"OpenDialogHandler",
					"onupdatetarget",	gameObject,

					"oncomplete",		on_complete
			));

			AudioManager.Instance.PlaySE( openSE );
		}
	}
}
