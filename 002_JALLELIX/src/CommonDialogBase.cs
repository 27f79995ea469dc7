/*
 * Builds the dialog's buttons from its button type just before each open, and restores them when
 * the dialog becomes current again. OpenDialog runs SetButton first, which creates one, two or
 * three DialogButton instances under buttonGrid and adds them to buttonList. Because the buttons
 * already exist, the base open sees them when it disables buttons and offsets child depths. Each
 * button's tap goes to OnTapButton, which closes the dialog and turns off all button colliders
 * until Refresh turns them back on.
 */
using UnityEngine;

namespace JALLELIX {
	public class CommonDialogBase : DialogBase {
		// フィールド

		[SerializeField]
		protected UIGrid buttonGrid = null;

// インプリメンテーション

		/////////////////////////////////////////////////////////////////

		// ダイアログ設定
		public override void DialogSetting(
			DialogManager.DialogInfo info,
			int depth
		) {
			base.DialogSetting( info, depth );
		}
		
		// ダイアログ表示
		public override void OpenDialog( System.Action<DialogManager.DIALOG_RESULT> _receiver ) {
			SetButton();
		
			base.OpenDialog( _receiver );
		}

		// ボタンのセット
		protected void SetButton() {
			// ボタンのタイプセット
			switch( Type ) {
				case DialogManager.DIALOG_BUTTON_TYPE.OK: {
					CreateButton( DialogManager.DIALOG_RESULT.OK );
					
					break;
				}
					
				case DialogManager.DIALOG_BUTTON_TYPE.YES_NO: {
					CreateButton( DialogManager.DIALOG_RESULT.YES );
					CreateButton( DialogManager.DIALOG_RESULT.NO );
					
					break;
				}

				case DialogManager.DIALOG_BUTTON_TYPE.YES_NO_CANCEL: {
					CreateButton( DialogManager.DIALOG_RESULT.YES );
					CreateButton( DialogManager.DIALOG_RESULT.NO );
					CreateButton( DialogManager.DIALOG_RESULT.CANCEL );
					
					break;
				}
			}

			// 個別指定子されている場合はその文言にセットする
			for(int i = 0; i < buttonList.Count; ++i) {
				if(this.DialogInfo.Params.Length > i) {
					var name = this.DialogInfo.Params[i] as string;
					if(string.IsNullOrEmpty(name) == false) {
						// ボタンのキャプションセット
						var label = this.buttonList[i].GetComponentInChildren<UILabel>();
						label.text = name;
					}
				}
			}

			// Lays out the buttons just added as children of the grid.
			buttonGrid.Reposition();
		}
		
		// ボタンの生成
		protected void CreateButton( DialogManager.DIALOG_RESULT _result ) {
			// ボタンのインスタンス化
			var obj = Instantiate( Resources.Load( "Dialog/DialogButton" ) ) as GameObject;
			
			// ボタン用グリッドを親にする。
			JallelixUtility.SetParent( buttonGrid.gameObject, obj, true );

			buttonList.Add( obj );
		
			var dialogButton = obj.GetComponent<DialogButton>();

			dialogButton.SetButtonType( _result );
			
			// IDセット
			dialogButton.Result = _result;
		
			dialogButton.OnTapedButton += OnTapButton;
		}
		
		// アイドルに戻る ボタンのイベントを戻す
		public override void Refresh() {
			base.Refresh();

			// Undoes the lock that DialogButton sets on itself after a tap, so each button accepts
			// one more tap.
			for(int i = 0; i < buttonList.Count; ++i) {
				var dialogButton = buttonList[i].GetComponent<DialogButton>();
				dialogButton.Enabled = true;
			}
			
			SetButtonAcitive( true );
		}
		
		// ボタンタッチ
		protected override void OnTapButton( DialogManager.DIALOG_RESULT result ) {
			base.OnTapButton( result );
			
			SetButtonAcitive( false );
		}
	}
}
