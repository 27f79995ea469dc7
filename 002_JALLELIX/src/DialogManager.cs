/*
 * Keeps the stack of open dialogs and hands each change to the DialogController found under it.
 * AddDialog pushes a DialogInfo and asks the controller to show it at a depth equal to the new
 * stack size. CloseDialog pops the top and lets the controller delete it. It then raises
 * ClosedAllDialog when the stack is empty, or ChangedCurrentDialog with the new top otherwise. The
 * controller's CurrentDialogInfo, not the stack, backs GetCurrentDialog.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JALLELIX {
	public class DialogManager : SingletonMonoBehaviour<DialogManager> {
		// ダイアログ情報
		public class DialogInfo {
			// コンストラクタ
			public DialogInfo(
				DIALOG_TYPE												_type,
				DIALOG_BUTTON_TYPE										_buttonType,
				string													_header,
				string													_body,
				System.Action<DIALOG_RESULT>							_receiver,
				object[]												par
			) {
				DialogObject			= null;
				
				Type					= _type;

				ButtonType				= _buttonType;
				Header					= _header;
				Body					= _body;
				Receiver				= _receiver;

				Params = par;
			}

			// ダイアログオブジェクト
			public GameObject DialogObject {
				get; set;
			}
			
			// タイトル文言
			public string Header {
				get; set;
			}

			// 本体文言
			public string Body {
				get; set;
			}
			
			// モーダルボタンタイプ
			public DIALOG_BUTTON_TYPE ButtonType {
				get; set;
			}
			
			// リザルトレシーバー
			public System.Action<DIALOG_RESULT> Receiver {
				get; set;
			}
			
			// ダイアログ種別
			public DIALOG_TYPE Type {
				get; set;
			}

			// 追加パラメータ
			public object[] Params {get;protected set;}
		}

		// ダイアログ結果
		public enum DIALOG_RESULT {
			OK,
			YES,
			NO,
			CANCEL
		}
		
		// モーダルボタンタイプ
		public enum DIALOG_BUTTON_TYPE {
			OK,
			YES_NO,
			YES_NO_CANCEL
		}

		public enum DIALOG_TYPE {
			RESIDENT,
			COMMON,
			STAMINA,
			SORT,
			WEBVIEW,
			OPTION,
			TUTORIAL,
			INPUT_NAME,
			USER_POLICY,
			BATTLE_MENU,
			BATTLE_RETIRE,
			BATTLE_WEAPON_INFO,
			REWARD_ICON,
			MISSION_RANKUP,
			WEAPON_CARD,
			CARD_RECEIPT_ERROR,
			CARD_RECEIPT_ERROR_2,
			AGE_VERIFICATION,
			SHOP,
			TAKE_OVER,
			MAINTENANCE,
			THREE_BUTTON,
			LOGIN_BONUS,
			/// <summary>
			/// NUM has no case in loadDialog, so asking for it yields no dialog object.
			/// </summary>
			NUM
		}


		
// コントローラー分離フィールド
		DialogController dialogController;

// フィールド

		Stack<DialogInfo> dialogStack = new Stack<DialogInfo>();

// プロパティ


		// すべてのダイアログが閉じられた
		public event System.Action ClosedAllDialog = delegate {};

		// 状態変化した時のダイアログ
		public event System.Action< DialogInfo > ChangedCurrentDialog = delegate {};


// シューティングメソッド

		/////////////////////////////////////////////////////////////////
		
		// 初期化
		protected override void Awake () {
			base.Awake ();

			if(!this.InstanceCheckOnAwake()) {
				return;
			}
		}
		
		// 初期化後、初回のUpdateの前
		protected override void Start () {
			base.Start ();
			
			// Only looked up when not already set; the controller must be a child named
			// DialogController.
			if( dialogController == null ) { 
				dialogController = transform.FindChild( "DialogController" ).GetComponent< DialogController >();
			}
		}

		// シーン破棄
		public void Reset() {
			// Closes every stacked dialog, so the controller receives ClosedAllDialog at the end
			// if any were open.
			CloseAll();
		}

// インプリメンテーション

		
		/// <summary>
		/// ダイアログ追加
		/// </summary>
		public DialogBase AddDialog( DIALOG_TYPE _type, DIALOG_BUTTON_TYPE _buttonType, string _header = "", string _body = "" ) {
			// The shorter overload passes no receiver and no extra parameters, so Params is an
			// empty array.
			return AddDialog( _type, _buttonType, _header, _body, null );
		}
		
		// ダイアログ追加
		public DialogBase AddDialog( DIALOG_TYPE _type, DIALOG_BUTTON_TYPE _buttonType, string _header, string _body, System.Action<DIALOG_RESULT> _onReceiver, params object [] _params ) {
			// ダイアログスタック追加
			DialogInfo info = new DialogInfo( _type, _buttonType, _header, _body, _onReceiver, _params );
			// The push comes before SetDialog because the controller reads the new top from the
			// stack; the first dialog gets depth 1, the second 2.
			dialogStack.Push( info );
			
			// ダイアログ表示
			dialogController.SetDialog( info, dialogStack.Count );

			// 現在のアクティブなダイアログオブジェクトを返す
			return GetCurrentDialog();
		}
		
		// ダイアログオープン完了通知
		public void OpenDialogCompleteNotice(){
		}
		
		/// <summary>
		/// ダイアログ閉じる
		/// </summary>
		public void CloseDialog(){
			// Closing with an empty stack does nothing and raises no event.
			if (dialogStack.Count > 0) {
				DialogInfo dialogInfo	= dialogStack.Pop();

				dialogController.Delete(dialogInfo);
			
				// ダイアログが0なら制御コントローラーに破棄通知
				if (dialogStack.Count <= 0) { 
					ClosedAllDialog();
				}else{
					ChangedCurrentDialog( GetDialogInfo() );
				}
			}

		}
	
		/// <summary>
		/// 全てのダイアログを閉じる (デバッグ用)
		/// </summary>
		public void CloseAll(){
			// The count is taken once, so CloseDialog runs exactly that many times even as each
			// call shrinks the stack. With three dialogs it pops three times, and only the last
			// pop raises ClosedAllDialog.
			for(int i = dialogStack.Count, ii = 0; ii < i; ++ii){
				CloseDialog();
			}
		}
			
		/// <summary>
		/// 現在見えているダイアログの取得
		/// </summary>
		public DialogInfo GetDialogInfo() {
			if( dialogStack.Count > 0 ) {
				// 一番上のダイアログを取得
				return dialogStack.Peek();
			}
				
			return null;
		}
			
		
		/// <summary>
		/// スタックにある現在見えているダイアログの取得
		/// </summary>
		public DialogBase GetCurrentDialog(){

			// Returns null once all dialogs are closed, since release clears CurrentDialogInfo.
			if(dialogController.CurrentDialogInfo==null){
				return null;
			}

			return dialogController.CurrentDialogInfo.DialogObject.GetComponent< DialogBase >();
		}
			
		/// <summary>
		/// スタックにある現在見えているダイアログの取得
		/// </summary>
		public T GetCurrentDialog<T>(){
			// Same lookup as GetCurrentDialog, returning the component of type T.
			return dialogController.CurrentDialogInfo.DialogObject.GetComponent<T>();
		}
		
		/// <summary>
		/// ダイアログファイパーの表示モードセット
		/// </summary>
		public void SetBGActive(bool f){
			dialogController.SetBGActive( f );
		}
	}
}
