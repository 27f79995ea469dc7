/*
 * Puts the dialogs that DialogManager stacks on screen. SetDialog reads the top of the manager's
 * stack and activates this object, the DialogPanel root and the Fade background. It then
 * instantiates the prefab for the dialog's type, or reuses the one resident dialog created in
 * Start, parents it under the panel and opens it with a depth derived from the stack size. Tapped
 * results reach OnReceiver and then the receiver stored in the current DialogInfo. The manager's
 * events drive the rest: ChangedCurrentDialog refreshes the dialog now on top, and ClosedAllDialog
 * hides the controller and panel again.
 */
using UnityEngine;
using JALLELIX;

namespace JALLELIX {
	// ダイアログ制御コントローラー
	public class DialogController : JallelixBehaviour {

		// 定数
		const string dialogRootPath					= "Dialog";
		/// <summary>
		/// Resource paths read by loadDialog; RESIDENT has no path of its own and uses the common
		/// dialog prefab.
		/// </summary>
		const string commonDialogPath				= "Dialog/CommonDialog";
		const string staminaDialogPath				= "Dialog/StaminaDialog";
		const string sortDialogPath					= "Dialog/SortDialog";
		const string webViewDialogPath				= "Dialog/WebViewDialog";
		const string optionDialogPath				= "Dialog/OptionDialog";
		const string tutorialDialogPath				= "Dialog/TutorialDialog";
		const string inputNameDialogPath			= "Dialog/InputNameDialog";
		const string userPolicyDialogPath			= "Dialog/UserPolicyDialog";
		const string battleMenuDialogPath			= "Dialog/BattleMenuDialog";
		const string rewardIconDialogPath			= "Dialog/RewardIconDialog";
		const string missionRankUPDialogPath		= "Dialog/MissionRankUPDialog";
		const string battleRetireDialogPath			= "Dialog/BattleRetireDialog";
		const string battleWeaponInfoDialogPath		= "Dialog/BattleWeaponInfoDialog";
		const string weaponCardDialogPath			= "Dialog/WeaponCardDialog";
		const string cardReceiptErrorDialogPath		= "Dialog/CardReceiptErrorDialog";
		const string cardReceiptErrorDialog2Path	= "Dialog/CardReceiptErrorDialog2";
		const string ageVerificationDialogPath		= "Dialog/AgeVerificationDialog";
		const string shopDialogPath					= "Dialog/ShopDialog";
		const string takeOverDialogPath				= "Dialog/TakeOverDialog";
		const string maintenanceDialogPath			= "Dialog/MaintenanceDialog";
		const string threeButtonDialogPath			= "Dialog/3ButtonDialog";
		const string loginBonusDialogPath			= "Dialog/LoginBonusDialog";

		// フィールド
		[SerializeField]
		GameObject					residentDialog			= null;

		/// <summary>
		/// The DialogPanel child that every dialog is parented to; it is shown and hidden along
		/// with this object.
		/// </summary>
		GameObject					dialogRoot				= null;
		/// <summary>
		/// The panel's Fade child, if present; SetBGActive does nothing when it is missing.
		/// </summary>
		GameObject					dialogBG				= null;


		// プロパティ
		public DialogManager.DialogInfo CurrentDialogInfo {
			get; set; 
		}


		// シューティングメソッド
		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Awake() {
			base.Awake();

			dialogRoot = transform.FindChild( "DialogPanel" ).gameObject;
		
			if( dialogRoot != null ){
				Transform fade = dialogRoot.transform.FindChild( "Fade" );

				if( fade != null ){
					dialogBG = fade.gameObject;
				}
			}
		}
		
		/// <summary>
		/// 初期化後、初回のUpdateの前
		/// </summary>
		protected override void Start(){
			base.Start();

			// Subscribing reads Instance after the null check below, which creates the manager
			// when none exists yet.
			if( SingletonMonoBehaviour<DialogManager>.Instance == null ) {
				// ダイアログマネージャー生成
				var dialogManager = new GameObject();
				dialogManager.AddComponent<DialogManager>();
				dialogManager.name = "DialogManager";
			}

			// Subscribed once here; both events come from DialogManager.CloseDialog after it pops
			// a dialog.
			SingletonMonoBehaviour<DialogManager>.Instance.ClosedAllDialog		+= ClosedAllDialog;
			SingletonMonoBehaviour<DialogManager>.Instance.ChangedCurrentDialog	+= ChangedCurrentDialog;			

			// The resident dialog is built once and kept for reuse: SetDialog hands it out for
			// RESIDENT requests and Delete only hides it.
			residentDialog	= loadDialog( DialogManager.DIALOG_TYPE.RESIDENT );
			attachDialog( residentDialog );
			
			residentDialog.SetActive( false );

			// The controller starts hidden; SetDialog activates it and the panel when a dialog is
			// added.
			gameObject.SetActive( false );
			dialogRoot.SetActive( false );
		}
		
		// GameObjectまたはComponentが破棄される直前に呼ばれます
		protected override void OnDestroy() {
			base.OnDestroy();

			// Unsubscribes so the manager no longer calls into this destroyed controller.
			if( SingletonMonoBehaviour<DialogManager>.Instance != null ) {
				SingletonMonoBehaviour<DialogManager>.Instance.ClosedAllDialog			-= ClosedAllDialog;
				SingletonMonoBehaviour<DialogManager>.Instance.ChangedCurrentDialog	-= ChangedCurrentDialog;

			}
		}


		// 状態変化した時のダイアログ
		void ChangedCurrentDialog( DialogManager.DialogInfo nextDialogInfo ) {
			// Called after a pop with the new top of the stack. Refresh lets the revealed dialog
			// take taps again, for example by restoring button colliders in CommonDialogBase.
			CurrentDialogInfo = nextDialogInfo;

			CurrentDialogInfo.DialogObject.GetComponent< DialogBase >().Refresh();
		}
		
		// 削除
		public void Delete(DialogManager.DialogInfo dialogInfo){
			// 常時開きっぱなしならダイアログを閉じるだけ
			if( dialogInfo.Type == DialogManager.DIALOG_TYPE.RESIDENT ){
				// Kept so that Start's single instance can be reused by the next RESIDENT request.
				dialogInfo.DialogObject.SetActive( false );
				
				return;
			}
		
			// Any other dialog is a fresh instance from loadDialog, so it is destroyed rather than
			// kept.
			Destroy( dialogInfo.DialogObject );
		}
		
		// 解放
		void release(){
			// Clearing this makes the manager's GetCurrentDialog return null until the next
			// SetDialog.
			CurrentDialogInfo	= null;

			gameObject.SetActive( false );
			dialogRoot.SetActive( false );
		}
		
		// すべてのダイアログが閉じられた
		void ClosedAllDialog(){
			release();
		}

		// レシーバー (cur_dialog紐付け用)
		public void OnReceiver( DialogManager.DIALOG_RESULT _result ) {
			// デバッグ用 多重押し対応
			DialogBase dialog = CurrentDialogInfo.DialogObject.GetComponent< DialogBase >();
			// Turning off the button colliders first means a second tap cannot reach the receiver
			// again while the dialog closes.
			dialog.SetButtonAcitive( false );
			
			// コールバックあり
			if( CurrentDialogInfo.Receiver != null ){
				// This is the receiver passed to AddDialog; when it is null the result goes no
				// further than here.
				CurrentDialogInfo.Receiver( _result );
			}
		}

		// ダイアログ設定
		public bool SetDialog( DialogManager.DialogInfo dialogInfo, int depth ){
			// スタック最上層にあるダイアログを取得
			CurrentDialogInfo = SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo();
			
			// スタックに何もなかったらダイアログを解放するだけ
			if( CurrentDialogInfo == null ){
				// Only reached when the manager's stack is empty, which AddDialog does not cause
				// since it pushes first.
				release();
				
				// AddDialog ignores this false result and still returns GetCurrentDialog.
				return false;
			}
			
			// These were hidden in Start and in release, so every successful call turns the
			// controller, panel and background back on.
			gameObject.SetActive( true );
			dialogRoot.SetActive( true );
			SetBGActive(true);

			// ダイアログ生成
			CurrentDialogInfo.DialogObject	= ( dialogInfo.Type == DialogManager.DIALOG_TYPE.RESIDENT ) ? residentDialog : loadDialog( dialogInfo.Type );
		
			// ダイアログローカル設定
			attachDialog( CurrentDialogInfo.DialogObject );
			
			// ダイアログ表示
			openDialog( CurrentDialogInfo, depth );
			
			// True means a dialog object was chosen and opened; false means the stack was empty.
			return true;
		}
		
		// モーダルダイアログローカル設定
		GameObject loadDialog( DialogManager.DIALOG_TYPE type ){
			ResourceManager rsm = ResourceManager.Instance;
			
			GameObject dialogObject = null;
			// COMMON and RESIDENT load the common prefab into ResourceGroup.Regident and leave it
			// loaded. Every other type loads into ResourceGroup.Dialog and calls Unload on its
			// path right after instantiating. NUM or any unmatched type returns null.
			switch( type ){
				case DialogManager.DIALOG_TYPE.RESIDENT:
				case DialogManager.DIALOG_TYPE.COMMON: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( commonDialogPath, ResourceGroup.Regident ) ) as GameObject;
					break;
				}
					
				case DialogManager.DIALOG_TYPE.STAMINA: {					
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( staminaDialogPath ,ResourceGroup.Dialog) ) as GameObject;
					// The same load, instantiate and unload pattern repeats for each following
					// case.
					rsm.Unload(staminaDialogPath);
					break;
				}
					
				case DialogManager.DIALOG_TYPE.SORT: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( sortDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(sortDialogPath);
					break;
				}
				
				case DialogManager.DIALOG_TYPE.WEBVIEW: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( webViewDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(webViewDialogPath);
					break;
				}
					
				case DialogManager.DIALOG_TYPE.OPTION: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( optionDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(optionDialogPath);
					break;
				}
					
				case DialogManager.DIALOG_TYPE.TUTORIAL: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( tutorialDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(tutorialDialogPath);
					break;
				}
				
				case DialogManager.DIALOG_TYPE.INPUT_NAME: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( inputNameDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(inputNameDialogPath);
					break;
				}
					
				case DialogManager.DIALOG_TYPE.USER_POLICY: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( userPolicyDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(userPolicyDialogPath);
					break;
				}
					
				case DialogManager.DIALOG_TYPE.BATTLE_MENU: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( battleMenuDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(battleMenuDialogPath);
					break;
				}
					
				case DialogManager.DIALOG_TYPE.BATTLE_RETIRE: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( battleRetireDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(battleRetireDialogPath);
					break;
				}
					
				case DialogManager.DIALOG_TYPE.BATTLE_WEAPON_INFO: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( battleWeaponInfoDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(battleWeaponInfoDialogPath);
					break;
				}
				
				case DialogManager.DIALOG_TYPE.REWARD_ICON: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( rewardIconDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(rewardIconDialogPath);
					break;
				}

				case DialogManager.DIALOG_TYPE.MISSION_RANKUP: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( missionRankUPDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(missionRankUPDialogPath);
					break;
				}
				
				case DialogManager.DIALOG_TYPE.WEAPON_CARD: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( weaponCardDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(weaponCardDialogPath);
					break;
				}
					
				case DialogManager.DIALOG_TYPE.CARD_RECEIPT_ERROR: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( cardReceiptErrorDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(cardReceiptErrorDialogPath);
					break;
				}
					
				case DialogManager.DIALOG_TYPE.CARD_RECEIPT_ERROR_2: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( cardReceiptErrorDialog2Path, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(cardReceiptErrorDialog2Path);
					break;
				}
					
				case DialogManager.DIALOG_TYPE.AGE_VERIFICATION: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( ageVerificationDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(ageVerificationDialogPath);
					break;
				}
					
				case DialogManager.DIALOG_TYPE.SHOP: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( shopDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(shopDialogPath);
					break;
				}
					
				case DialogManager.DIALOG_TYPE.TAKE_OVER: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( takeOverDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(takeOverDialogPath);
					break;
				}
					
				case DialogManager.DIALOG_TYPE.MAINTENANCE: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( maintenanceDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(maintenanceDialogPath);
					break;
				}
					
				case DialogManager.DIALOG_TYPE.THREE_BUTTON: {
					dialogObject = GameObject.Instantiate( rsm.Load<GameObject>( threeButtonDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(threeButtonDialogPath);
					break;
				}

				case DialogManager.DIALOG_TYPE.LOGIN_BONUS: {
					dialogObject = 
						GameObject.Instantiate( 
							rsm.Load<GameObject>( loginBonusDialogPath, ResourceGroup.Dialog ) ) as GameObject;
					rsm.Unload(loginBonusDialogPath);
					break;
				}
					
				default:
					break;
			}
			
			return dialogObject;
		}
		
		// モーダルダイアログローカル設定
		void attachDialog(GameObject gameObject){
			// Passing false keeps the dialog's local position, rotation and scale relative to the
			// panel rather than its world placement.
			gameObject.transform.SetParent( dialogRoot.transform, false );
		}
		
		// ダイアログ表示
		void openDialog( DialogManager.DialogInfo dialogInfo, int depth ){
			// Each stack level is 100 depth units apart: the first dialog opens at 100 and the
			// third at 300. A dialog's child widgets therefore stay above those of the dialogs
			// below it, as long as their own depths stay under 100.
			int dialogDepth = depth * 100;

			switch(dialogInfo.Type){
				case DialogManager.DIALOG_TYPE.RESIDENT: {
					residentDialog.SetActive(true);
					
					DialogBase residentDialogBase = residentDialog.GetComponent< DialogBase >();
					// The resident dialog is configured from CurrentDialogInfo, as in the default
					// branch. It only needs reactivating first because Start and Delete hide it.
					residentDialogBase.DialogSetting( CurrentDialogInfo, dialogDepth );
					residentDialogBase.OpenDialog( OnReceiver );

					break;
				}
					
				default: {
					DialogBase dialog = CurrentDialogInfo.DialogObject.GetComponent< DialogBase >();
					dialog.DialogSetting( CurrentDialogInfo, dialogDepth );
					// OnReceiver becomes the dialog's result receiver, so results pass through
					// this controller before reaching the caller's callback.
					dialog.OpenDialog( OnReceiver );
					
					break;
				}
			}
		}

		/// <summary>
		/// Also exposed through DialogManager.SetBGActive, so callers can hide the background while
		/// a dialog stays open.
		/// </summary>
		public void SetBGActive(bool f){
			if( dialogBG != null ){
				dialogBG.SetActive( f );
			}
		}
	}
}
