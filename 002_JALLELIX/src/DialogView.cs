/*
 * A common dialog that fills its header and body labels from the DialogInfo strings on each open.
 * After the base closes the dialog on a tap, it passes the result to the receiver given to
 * OpenDialog.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JALLELIX {
	public class DialogView : CommonDialogBase {
		// フィールド
		[SerializeField]
		UILabel					headerLabel				= null;
		[SerializeField]
		UILabel					bodyLabel				= null;


	// シューティングメソッド
		
		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Awake(){
			base.Awake();
			
			// Starts at scale zero so it stays invisible until the open animation grows it.
			gameObject.transform.localScale = new Vector3( 0.0f, 0.0f, 1.0f );
			buttonList						= new List<GameObject>();
		}
		
		// 初期化後、初回のUpdateの前
		protected override void Start () {
			base.Start();
		}

		/// <summary>
		/// 毎フレーム呼ばれます
		/// </summary>
		protected override void Update () {
		}
	
	
	// インプリメンテーション

		// ダイアログ表示
		public override void OpenDialog( System.Action<DialogManager.DIALOG_RESULT> _receiver ){
			headerLabel.text = Header;
			bodyLabel.text   = Body;
			
			base.OpenDialog( _receiver );
		}
		
		// ボタンタッチ
		protected override void OnTapButton( DialogManager.DIALOG_RESULT sender ) {
			base.OnTapButton( sender );
			
			OnResultReceiver( sender );
		}
	}
}
